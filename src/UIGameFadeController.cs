/*
 * Shows or hides a fading overlay texture through a static Instance by tweening its alpha between
 * fadeOff and fadeOn over 0.3 seconds. The texture starts disabled and is disabled again after a
 * fade-off ends.
 */
using UnityEngine;
using System.Collections;

public class UIGameFadeController : MonoBehaviour 
{
    private static UIGameFadeController instance;
    public static UIGameFadeController Instance
    {
        get
        {
            return instance;
        }
    }
    
	private UITexture texture;
	
	public float fadeOn;
	public float fadeOff;
	
	private void Awake()
	{
		instance = this;
	}
	
	private void Start()
	{
		texture = GetComponent<UITexture>();
		texture.enabled = false;
	}
	
	private void OnDestroy()
	{
		if(this.Equals(instance))
		{
			instance = null;
		}
	}
	
	public void FadeOn()
	{
		texture.enabled = true;
		texture.alpha = fadeOff;
		TweenAlpha.Begin(gameObject, 0.3f, fadeOn);
	}
	
	public void FadeOff()
	{
		StartCoroutine(CoFadeOff());
	}
	
	private IEnumerator CoFadeOff()
	{
		texture.enabled = true;
		texture.alpha = fadeOn;
		TweenAlpha.Begin(gameObject, 0.3f, fadeOff);
		yield return new WaitForSeconds(0.3f);
		// Waits one more frame after the tween's duration before the texture is switched off.
		yield return null;
		texture.enabled = false;
	}
}
