/*
 * A plain class, not a MonoBehaviour, that holds a tk2dSprite reference.
 */
using UnityEngine;

public class GroundSpriteController {
	public tk2dSprite	sprite;

	public GroundSpriteController() {
	}
	
	public void Init() {
	}
}
