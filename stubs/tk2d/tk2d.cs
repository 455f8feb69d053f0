// Stand-in for 2D Toolkit (written for this project from its callers): tk2dSprite, tk2dAnimatedSprite, tk2dButton, tk2dSpriteCollectionData.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData
{
	public List<string> spriteNames = new List<string>();

	public int GetSpriteIdByName(string name)
	{
		int id = spriteNames.IndexOf(name);
		return id < 0 ? 0 : id;
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public int GetSpriteIdByName(string name) { return collection.GetSpriteIdByName(name); }
	public void Build() { }
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public int clipId;
	bool playing;

	public bool Playing { get { return playing; } }
	public void Play(int id) { clipId = id; playing = true; }
	public void Pause() { playing = false; }
	public void Resume() { playing = true; }
}

public class tk2dButton : MonoBehaviour { }
