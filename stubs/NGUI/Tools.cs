// Stand-in for NGUI (written for this project from its callers and scenes): TweenAlpha, NGUITools, UIButtonMessage.
using UnityEngine;

// Fades the widget's alpha linearly, time-scale independent, then disables itself.
public class TweenAlpha : MonoBehaviour
{
	float from, to, duration, factor;

	public static void Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha t = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		t.from = go.GetComponent<UIWidget>().alpha;
		t.to = alpha;
		t.duration = duration;
		t.factor = 0f;
		t.enabled = true;
	}

	void Update()
	{
		factor = duration > 0f ? Mathf.Clamp01(factor + Time.unscaledDeltaTime / duration) : 1f;
		GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, factor);
		if (factor >= 1f) enabled = false;
	}
}

public static class NGUITools
{
	static AudioSource source;

	public static void PlaySound(AudioClip clip)
	{
		if (source == null) source = new GameObject("NGUI Sound").AddComponent<AudioSource>();
		source.clip = clip;
		source.Play();
	}
}

// Sends the scene's chosen message, with the object, to the target when the object is clicked (or pressed, or released).
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger;

	void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	void OnPress(bool isPressed) { if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send(); }
	void Send() { if (enabled) target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); }
}
