// The host: does the engine player's part and no more. It registers the scenes the game loads by name (built
// in code from the game's own components), loads the first one, runs frames and reads a player's input as
// commands on standard input, printing the game's log and what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Register();
		Engine.LoadScene(args.Length > 0 ? args[0] : "Load");
		Player player = new Player();
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (!player.Do(line)) Console.WriteLine("unknown command or object: " + line);
		}
		if (!Engine.HasQuit) { Application.Quit(); player.Frames(1); }
		return 0;
	}
}

// Plays the player's fingers and the screen: runs frames and prints what changes on screen.
public class Player
{
	const float FrameTime = 1f / 30f;
	readonly HashSet<AudioSource> playing = new HashSet<AudioSource>();
	readonly HashSet<UIWidget> hidden = new HashSet<UIWidget>();
	string shown = "";

	public bool Do(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "wait": Frames((int)Math.Round(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) / FrameTime)); return true;
			case "quit": Application.Quit(); Frames(1); return true;
			case "pause": Engine.SendToAll("OnApplicationPause", words.Length < 2 || words[1] != "off"); Frames(1); return true;
			case "key":
				KeyCode key;
				if (words.Length < 2 || !Enum.TryParse(words[1], out key)) return false;
				Input.SetKey(key, true); Frames(1); Input.SetKey(key, false); Frames(1);
				return true;
			case "click":
			case "press":
			case "release":
				GameObject target = words.Length > 1 ? Find(string.Join(" ", words.Skip(1))) : null;
				Vector2 point;
				if (!Touchable(target, out point)) return false;
				if (words[0] != "release") target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				if (words[0] != "press") target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				if (words[0] == "click") target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				Frames(1);
				return true;
			case "trigger":
				GameObject other = words.Length == 3 ? Find(words[2]) : null;
				target = words.Length == 3 ? Find(words[1]) : null;
				if (target == null || other == null) return false;
				// Physics would have brought the body into the trigger.
				Rigidbody body = other.GetComponentInParent<Rigidbody>();
				if (body != null) body.transform.position = target.transform.position;
				target.SendMessage("OnTriggerEnter", other.collider, SendMessageOptions.DontRequireReceiver);
				other.SendMessage("OnTriggerEnter", target.collider, SendMessageOptions.DontRequireReceiver);
				Frames(1);
				return true;
			case "tap":
				Vector2 at;
				if (!ScreenPoint(words, 1, out at)) return false;
				Touch(at, TouchPhase.Began);
				Touch(at, TouchPhase.Ended);
				return true;
			case "drag":
				Vector2 from, to;
				if (words.Length != 3 || !ScreenPoint(words, 1, out from) || !ScreenPoint(words, 2, out to)) return false;
				Touch(from, TouchPhase.Began);
				for (int i = 1; i <= 10; i++) Touch(new Vector2(from.x + (to.x - from.x) * i / 10f, from.y + (to.y - from.y) * i / 10f), TouchPhase.Moved);
				Touch(to, TouchPhase.Ended);
				return true;
		}
		return false;
	}

	// One finger on the screen for a frame.
	void Touch(Vector2 at, TouchPhase phase)
	{
		Input.SetTouches(new Touch { fingerId = 0, position = at, phase = phase });
		Frames(1);
	}

	// The screen point of an object a finger can reach, or "x,y" in pixels.
	static bool ScreenPoint(string[] words, int index, out Vector2 point)
	{
		point = Vector2.zero;
		string[] xy = words.Length > index ? words[index].Split(',') : new string[0];
		float x, y;
		if (xy.Length == 2 && float.TryParse(xy[0], out x) && float.TryParse(xy[1], out y)) { point = new Vector2(x, y); return true; }
		return xy.Length == 1 && Touchable(Find(words[index]), out point);
	}

	// An active object that is not scaled to nothing, whose collider (if any) is on and whose screen point (through
	// its UI root's camera, or the camera that draws its layer) is on the screen: NGUI's camera and a finger reach only those.
	static bool Touchable(GameObject go, out Vector2 point)
	{
		point = Vector2.zero;
		if (go == null || (go.collider != null && !go.collider.enabled) || go.transform.lossyScale.x == 0f || go.transform.lossyScale.y == 0f) return false;
		UIRoot root = go.GetComponentInParent<UIRoot>();
		Camera camera = (root != null ? root.GetComponentInChildren<Camera>() : null)
			?? UnityEngine.Object.FindObjectsOfType<Camera>().FirstOrDefault(c => (c.cullingMask & (1 << go.layer)) != 0) ?? Camera.main;
		point = camera.WorldToScreenPoint(go.transform.position);
		return point.x >= 0f && point.x <= Screen.width && point.y >= 0f && point.y <= Screen.height;
	}

	// The active object of that name, or the one at that path ("Panel/Button"); "name#3" is the third of that name.
	public static GameObject Find(string name)
	{
		int hash = name.LastIndexOf('#'), index;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
			return Engine.SceneObjects().Where(g => g.activeInHierarchy && Path(g.transform).EndsWith("/" + name.Substring(0, hash))).ElementAtOrDefault(index - 1);
		return GameObject.Find(name) ?? Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && Path(g.transform).EndsWith("/" + name));
	}

	static string Path(Transform t) { return t.parent == null ? "/" + t.name : Path(t.parent) + "/" + t.name; }

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.HasQuit; i++)
		{
			Engine.Step(FrameTime);
			Show();
		}
	}

	static UnityEngine.Object Private(object target, string field)
	{
		return (UnityEngine.Object)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
	}

	// Prints the panel now shown, each widget that is switched on and each sound that starts.
	void Show()
	{
		foreach (GameObject go in Engine.SceneObjects())
			foreach (UIWidget widget in go.GetComponents<UIWidget>())
				if (!widget.enabled) hidden.Add(widget);
				else if (go.activeInHierarchy && hidden.Remove(widget)) Console.WriteLine("[shown] " + widget.name);
		hidden.RemoveWhere(w => w == null);
		UnityEngine.Object current = UIManager.Instance != null ? UIManager.Instance.CurrentPanel : null;
		if (UILegacyManager.Instance != null) current = Private(UILegacyManager.Instance, "currentPanel");
		MenuSceneController menu = UnityEngine.Object.FindObjectOfType<MenuSceneController>();
		if (menu != null) current = Private(menu, "curMenu");
		string panel = current != null ? current.name : "";
		if (panel != shown && panel != "") Console.WriteLine("[panel] " + panel);
		shown = panel;
		foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
		{
			if (source.isPlaying && playing.Add(source) && source.clip != null) Console.WriteLine("[sound] " + source.clip.name);
			if (!source.isPlaying) playing.Remove(source);
		}
		playing.RemoveWhere(s => s == null);
	}
}
