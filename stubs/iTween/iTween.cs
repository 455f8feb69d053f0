// Stand-in for iTween (written for this project from its callers): the tween is an iTween component on the target that removes itself at the end.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeInExpo, easeOutExpo, easeInBack, easeOutBack, easeOutBounce }

	static GameObject cameraFade;
	static float fadeAlpha;

	// The screen dim of the camera fade: 0 clear, 1 fully dark; the fade goes with its scene.
	public static float cameraFadeAlpha { get { return cameraFade == null ? 0f : fadeAlpha; } }

	string method;
	Hashtable args;
	float time, delay, elapsed;
	bool running, ignoreTimeScale;
	EaseType easeType;
	Func<iTween, Action<float>> begin;
	Action<float> apply;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	static float Float(Hashtable args, string key, float otherwise)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	static bool Flag(Hashtable args, string key) { return args.Contains(key) && (bool)args[key]; }

	// begin runs when the tween starts (after its delay): it reads the start values and returns the setter for a time 0..1.
	static void Launch(GameObject target, string method, Hashtable args, Func<iTween, Action<float>> begin)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.method = method;
		tween.args = args;
		tween.begin = begin;
		tween.time = Float(args, "time", 1f);
		tween.delay = Float(args, "delay", 0f);
		tween.ignoreTimeScale = Flag(args, "ignoretimescale");
		tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
	}

	Action<float> Eased(Action<float> set) { return t => set(Ease(easeType, t)); }

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "MoveTo", args, tween =>
		{
			Transform tr = tween.transform;
			bool local = Flag(args, "islocal");
			Vector3 from = local ? tr.localPosition : tr.position, to = (Vector3)args["position"];
			if (args.Contains("speed")) tween.time = Vector3.Distance(from, to) / Float(args, "speed", 1f);
			return tween.Eased(e =>
			{
				if (local) tr.localPosition = from + (to - from) * e;
				else tr.position = from + (to - from) * e;
			});
		});
	}

	// Moves by the amount along the object's own axes, step by step, as Transform.Translate does.
	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, "MoveBy", args, tween =>
		{
			Vector3 amount = (Vector3)args["amount"];
			float done = 0f;
			return tween.Eased(e =>
			{
				tween.transform.Translate(amount * (e - done));
				done = e;
			});
		});
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, "ScaleTo", args, tween =>
		{
			Vector3 from = tween.transform.localScale, to = (Vector3)args["scale"];
			return tween.Eased(e => tween.transform.localScale = from + (to - from) * e);
		});
	}

	// A damped wobble around the start scale, back at the start when it ends.
	public static void PunchScale(GameObject target, Vector3 amount, float time) { PunchScale(target, Hash("amount", amount, "time", time)); }
	public static void PunchScale(GameObject target, Hashtable args)
	{
		Launch(target, "PunchScale", args, tween =>
		{
			Vector3 from = tween.transform.localScale, amount = (Vector3)args["amount"];
			return t => tween.transform.localScale = from + amount * (t >= 1f ? 0f : MathF.Pow(2f, -10f * t) * MathF.Sin(t * 2f * MathF.PI / 0.3f));
		});
	}

	// Random turns up to the amount (degrees) that shrink to nothing, back at the start rotation when it ends.
	public static void ShakeRotation(GameObject target, Vector3 amount, float time)
	{
		Launch(target, "ShakeRotation", Hash("amount", amount, "time", time), tween =>
		{
			Quaternion from = tween.transform.localRotation;
			return t =>
			{
				Vector3 shake = Vector3.Scale(amount, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))) * (1f - t);
				tween.transform.localRotation = from * Quaternion.Euler(shake);
			};
		});
	}

	// Fades the volume of the target's AudioSource.
	public static void AudioTo(GameObject target, Hashtable args)
	{
		Launch(target, "AudioTo", args, tween =>
		{
			AudioSource source = tween.GetComponent<AudioSource>();
			float from = source.volume, to = Float(args, "volume", from);
			return tween.Eased(e => source.volume = from + (to - from) * e);
		});
	}

	public static void CameraFadeTo(float amount, float time) { CameraFadeTo(Hash("amount", amount, "time", time)); }
	public static void CameraFadeTo(Hashtable args)
	{
		if (cameraFade == null) cameraFade = new GameObject("iTween Camera Fade");
		Launch(cameraFade, "CameraFadeTo", args, tween =>
		{
			float from = cameraFadeAlpha, to = Float(args, "amount", 0f);
			return tween.Eased(e => fadeAlpha = from + (to - from) * e);
		});
	}

	// Stops the tweens on the target without their oncomplete.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) DestroyImmediate(tween);
	}

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!running)
		{
			delay -= dt;
			if (delay > 0f) return;
			running = true;
			// A newer tween of the same kind on the object replaces the one running.
			foreach (iTween other in GetComponents<iTween>())
				if (other != this && other.running && other.method == method) DestroyImmediate(other);
			apply = begin(this);
			elapsed = -delay;
		}
		else elapsed += dt;
		bool done = elapsed >= time - 0.0001f;
		apply(done ? 1f : elapsed / time);
		if (!done) return;
		DestroyImmediate(this);
		if (args.Contains("oncomplete"))
		{
			GameObject receiver = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			if (receiver != null) receiver.SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
		}
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeInExpo: return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
			case EaseType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
			case EaseType.easeOutBack: return 1f - Ease(EaseType.easeInBack, 1f - t);
			case EaseType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default: return t;
		}
	}
}
