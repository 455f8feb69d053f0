// Stand-in for the Unity engine (written for this project from its callers): Animation and AudioSource keeping what plays and for how long, and the particle components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default, Once, Loop = 2 }

	// Made by the host: a clip only has a name, a length in seconds and a wrap mode.
	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode;
	}

	[Serializable]
	public class AnimationState
	{
		internal Animation owner;
		internal AnimationClip clip;
		internal string stateName;
		internal bool playing;
		internal float timeValue, speedValue = 1f, stopAt = float.MaxValue;

		public float length { get { return clip.length; } }
		public float time { get { owner.Sync(); return timeValue; } set { owner.Sync(); timeValue = value; } }

		public float speed { get { owner.Sync(); return speedValue; } set { owner.Sync(); speedValue = value; } }
		internal bool Playing { get { return playing && Time.time < stopAt && (clip.wrapMode == WrapMode.Loop || timeValue < clip.length); } }
	}

	// Time runs on Time.time times each state's speed; it is brought up to date whenever the animation is used.
	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		float syncedAt;

		public AnimationClip clip;

		internal void Sync()
		{
			foreach (AnimationState s in states) if (s.playing) s.timeValue += (Time.time - syncedAt) * s.speedValue;
			syncedAt = Time.time;
		}

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.stateName == name); } }
		public bool isPlaying { get { Sync(); return states.Any(s => s.Playing); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			Sync();
			states.Add(new AnimationState { owner = this, clip = clip, stateName = newName });
		}

		public void Play() { Play(clip.name); }
		// Stops the others; a clip already playing goes on without rewinding.
		public void Play(string name) { Start(name, 0f); }
		// As Play, but the others play on for the fade's length.
		public void CrossFade(string name, float fadeLength = 0.3f) { Start(name, fadeLength); }

		void Start(string name, float fade)
		{
			AnimationState state = this[name];
			if (state == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return; }
			Sync();
			foreach (AnimationState s in states.Where(s => s != state && s.Playing)) s.stopAt = Mathf.Min(s.stopAt, Time.time + fade);
			if (!state.Playing) state.timeValue = 0f;
			state.playing = true;
			state.stopAt = float.MaxValue;
		}

		public void Stop()
		{
			foreach (AnimationState s in states) { s.playing = false; s.timeValue = 0f; }
		}
	}

	// Made by the host: a clip only has a name and a length in seconds.
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	// Playback runs on real time (as audio ignores Time.timeScale) times the pitch.
	public class AudioSource : Behaviour
	{
		bool playing;
		float position, syncedAt, pitchValue = 1f;

		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume { get; set; } = 1f;
		public float pitch { get { return pitchValue; } set { Sync(); pitchValue = value; } }
		public bool isPlaying { get { Sync(); return playing && clip != null && (loop || position < clip.length); } }

		void Sync()
		{
			if (playing) position += (Time.realtimeSinceStartup - syncedAt) * Mathf.Abs(pitchValue);
			syncedAt = Time.realtimeSinceStartup;
		}

		public void Play() { Sync(); position = 0f; playing = true; }
		public void Stop() { playing = false; }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public void Emit(int count) { }
		public void Clear() { }
		public void Simulate(float t, bool withChildren, bool restart) { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
