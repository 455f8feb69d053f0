// Stand-in for 2D Toolkit (written for this project from its callers): tk2dSprite, tk2dAnimatedSprite, tk2dButton (touches on its collider), tk2dSpriteCollectionData.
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

// A touch that begins and ends on the button's collider (seen through the main camera) sends messageName to targetObject.
public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = "";
	int pressedFinger = -1;

	void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began && Hit(touch.position)) pressedFinger = touch.fingerId;
			if (touch.phase != TouchPhase.Ended || touch.fingerId != pressedFinger) continue;
			pressedFinger = -1;
			if (Hit(touch.position) && targetObject != null) targetObject.SendMessage(messageName);
		}
	}

	bool Hit(Vector2 position)
	{
		float distance;
		return collider != null && collider.Intersect(Camera.main.ScreenPointToRay(position), out distance);
	}
}
