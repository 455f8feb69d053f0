// Stand-in for GoKit (written for this project from its callers): Go, GoTweenConfig, AbstractGoTween, GoSpline, GoEaseType, GoUpdateType.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum GoEaseType { Linear, SineIn, QuadIn, QuadOut, QuartOut, ExpoIn, CircOut, BackIn, BackOut, BackInOut, ElasticOut }

// The two unscaled kinds advance on Time.unscaledDeltaTime, so they run while Time.timeScale is 0.
public enum GoUpdateType { Update, TimeScaleIndependentUpdate, OnUnscaledFixedTimeStep }

public static class Go
{
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();
	static GameObject runner;

	class Runner : MonoBehaviour
	{
		void Update() { Step(); }
	}

	public static AbstractGoTween to(object target, float duration, GoTweenConfig config) { return Add(target, duration, config, false); }
	public static AbstractGoTween from(object target, float duration, GoTweenConfig config) { return Add(target, duration, config, true); }

	public static void killAllTweensWithTarget(object target) { tweens.RemoveAll(t => Equals(t.target, target)); }

	static AbstractGoTween Add(object target, float duration, GoTweenConfig config, bool isFrom)
	{
		if (runner == null)
		{
			tweens.Clear();
			runner = new GameObject("Go", typeof(Runner));
			UnityEngine.Object.DontDestroyOnLoad(runner);
		}
		AbstractGoTween tween = new AbstractGoTween { target = target, duration = duration, config = config };
		foreach (Func<object, bool, Action<float>> prop in config.props) tween.setters.Add(prop(target, isFrom));
		if (isFrom) tween.Apply(0f);
		tweens.Add(tween);
		return tween;
	}

	static void Step()
	{
		foreach (AbstractGoTween tween in tweens.ToArray())
		{
			if (!tweens.Contains(tween)) continue;
			UnityEngine.Object obj = tween.target as UnityEngine.Object;
			if (!ReferenceEquals(obj, null) && obj == null) { tweens.Remove(tween); continue; }
			tween.elapsed += tween.config.updateType == GoUpdateType.Update ? Time.deltaTime : Time.unscaledDeltaTime;
			bool done = tween.elapsed >= tween.duration - 0.0001f;
			tween.Apply(done ? 1f : Ease(tween.config.easeType, tween.elapsed / tween.duration));
			if (!done) continue;
			tweens.Remove(tween);
			if (tween.config.onCompleteAction != null) tween.config.onCompleteAction(tween);
		}
	}

	static float BackIn(float t, float s) { return t * t * ((s + 1f) * t - s); }

	static float Ease(GoEaseType type, float t)
	{
		switch (type)
		{
			case GoEaseType.SineIn: return 1f - MathF.Cos(t * MathF.PI / 2f);
			case GoEaseType.QuadIn: return t * t;
			case GoEaseType.QuadOut: return t * (2f - t);
			case GoEaseType.QuartOut: return 1f - MathF.Pow(1f - t, 4f);
			case GoEaseType.ExpoIn: return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
			case GoEaseType.CircOut: return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
			case GoEaseType.BackIn: return BackIn(t, 1.70158f);
			case GoEaseType.BackOut: return 1f - BackIn(1f - t, 1.70158f);
			case GoEaseType.BackInOut: return t < 0.5f ? BackIn(2f * t, 2.5949f) / 2f : 1f - BackIn(2f - 2f * t, 2.5949f) / 2f;
			case GoEaseType.ElasticOut: return t <= 0f ? 0f : MathF.Pow(2f, -10f * t) * MathF.Sin((t - 0.075f) * 2f * MathF.PI / 0.3f) + 1f;
			default: return t;
		}
	}
}

/// <summary>
/// Only target, timing, config and setters are held here; GoKit's own tween classes have public
/// play, pause and complete controls, which this stub lacks.
/// </summary>
public class AbstractGoTween
{
	internal object target;
	internal float duration, elapsed;
	internal GoTweenConfig config;
	internal readonly List<Action<float>> setters = new List<Action<float>>();

	internal void Apply(float eased) { foreach (Action<float> set in setters) set(eased); }
}

public class GoTweenConfig
{
	// Each property reads its start when the tween is made and returns the setter for an eased time.
	internal readonly List<Func<object, bool, Action<float>>> props = new List<Func<object, bool, Action<float>>>();
	internal GoEaseType easeType;
	internal GoUpdateType updateType;
	internal Action<AbstractGoTween> onCompleteAction;

	GoTweenConfig Vector(Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 value, bool isRelative)
	{
		props.Add((target, isFrom) =>
		{
			Transform t = (Transform)target;
			Vector3 now = get(t), start = now, end = isRelative ? now + value : value;
			if (isFrom) { start = end; end = now; }
			return e => set(t, start + (end - start) * e);
		});
		return this;
	}

	public GoTweenConfig position(Vector3 endValue, bool isRelative = false) { return Vector(t => t.position, (t, v) => t.position = v, endValue, isRelative); }
	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return Vector(t => t.localPosition, (t, v) => t.localPosition = v, endValue, isRelative); }
	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return Vector(t => t.localScale, (t, v) => t.localScale = v, endValue, isRelative); }
	public GoTweenConfig scale(float endValue, bool isRelative = false) { return scale(Vector3.one * endValue, isRelative); }
	public GoTweenConfig localEulerAngles(Vector3 endValue, bool isRelative = false) { return Vector(t => t.localEulerAngles, (t, v) => t.localEulerAngles = v, endValue, isRelative); }
	public GoTweenConfig localRotation(Vector3 endValue, bool isRelative = false) { return localEulerAngles(endValue, isRelative); }

	public GoTweenConfig localRotation(Quaternion endValue, bool isRelative = false)
	{
		props.Add((target, isFrom) =>
		{
			Transform t = (Transform)target;
			Quaternion now = t.localRotation, start = now, end = isRelative ? now * endValue : endValue;
			if (isFrom) { start = end; end = now; }
			return e => t.localRotation = Quaternion.Slerp(start, end, e);
		});
		return this;
	}

	public GoTweenConfig positionPath(GoSpline path)
	{
		props.Add((target, isFrom) => e => ((Transform)target).position = path.getPointOnPath(isFrom ? 1f - e : e));
		return this;
	}

	// Tweens a property or field of the target found by name.
	GoTweenConfig Member<T>(string name, T endValue, Func<T, T> relative, Func<T, T, float, T> lerp)
	{
		props.Add((target, isFrom) =>
		{
			PropertyInfo p = target.GetType().GetProperty(name);
			FieldInfo f = p == null ? target.GetType().GetField(name) : null;
			T now = (T)(p != null ? p.GetValue(target) : f.GetValue(target));
			T start = now, end = relative == null ? endValue : relative(now);
			if (isFrom) { start = end; end = now; }
			return e =>
			{
				object v = lerp(start, end, e);
				if (p != null) p.SetValue(target, v); else f.SetValue(target, v);
			};
		});
		return this;
	}

	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		return Member(propertyName, endValue, isRelative ? now => now + endValue : null, (a, b, e) => a + (b - a) * e);
	}
	public GoTweenConfig colorProp(string propertyName, Color endValue) { return Member(propertyName, endValue, null, Color.Lerp); }

	public GoTweenConfig setEaseType(GoEaseType easeType) { this.easeType = easeType; return this; }
	public GoTweenConfig setUpdateType(GoUpdateType updateType) { this.updateType = updateType; return this; }
	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete) { onCompleteAction = onComplete; return this; }
}

// A Catmull-Rom curve through the nodes (or straight lines between them), walked at constant speed.
public class GoSpline
{
	const int Steps = 20;
	readonly List<Vector3> nodes;
	readonly bool straight;
	float[] lengths;

	public GoSpline(Vector3[] nodes) : this(new List<Vector3>(nodes), false) { }
	public GoSpline(List<Vector3> nodes, bool useStraightLines)
	{
		this.nodes = new List<Vector3>(nodes);
		straight = useStraightLines;
	}

	// s runs from 0 at the first node to nodes.Count - 1 at the last.
	Vector3 Point(float s)
	{
		int n = nodes.Count, i = Math.Clamp((int)s, 0, Math.Max(n - 2, 0));
		if (n < 2) return nodes[0];
		float u = s - i;
		Vector3 p1 = nodes[i], p2 = nodes[i + 1];
		if (straight) return p1 + (p2 - p1) * u;
		Vector3 p0 = i > 0 ? nodes[i - 1] : 2f * p1 - p2, p3 = i + 2 < n ? nodes[i + 2] : 2f * p2 - p1;
		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
	}

	// Measures the arc length at fixed steps of the curve so points can be found by distance.
	public void buildPath()
	{
		int count = Math.Max(nodes.Count - 1, 0) * Steps;
		lengths = new float[count + 1];
		for (int k = 1; k <= count; k++)
			lengths[k] = lengths[k - 1] + (Point((float)k / Steps) - Point((float)(k - 1) / Steps)).magnitude;
	}

	public Vector3 getPointOnPath(float t)
	{
		if (lengths == null) buildPath();
		int last = lengths.Length - 1;
		if (last < 1 || lengths[last] <= 0f) return Point(last * Mathf.Clamp01(t) / Steps);
		float d = Mathf.Clamp01(t) * lengths[last];
		int lo = 0, hi = last;
		while (hi - lo > 1)
		{
			int mid = (lo + hi) / 2;
			if (lengths[mid] < d) lo = mid; else hi = mid;
		}
		float span = lengths[hi] - lengths[lo];
		return Point((lo + (span > 0f ? (d - lengths[lo]) / span : 0f)) / Steps);
	}
}
