/*
 * Makes a sprite flash by switching between its original color and flashColor, holding each for
 * timeOn or timeOff seconds, for as long as the component is enabled.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UISprite))]
public class UIFlashSpriteController : MonoBehaviour 
{
	public Color flashColor;
	private Color orgColor;
	public float timeOn = 0.1f;
	public float timeOff = 0.1f;
	private bool isOn;
	
	private UISprite sprite;
   
	private void OnEnable ()
	{
		// The original color is recorded only once, so re-enabling after a disable mid-flash does
		// not record flashColor as the original.
		if(sprite==null)
		{
			sprite = GetComponent<UISprite>();
			orgColor = sprite.color;
		}
        StartCoroutine("CoFlashButton");
	}
	
	private void OnDisable ()
	{
        StopCoroutine("CoFlashButton");
	}
	
	private IEnumerator CoFlashButton ()
	{
		while(true)
		{
			isOn = !isOn;
			sprite.color = isOn ? orgColor : flashColor;
			if(isOn)
			{
				yield return new WaitForSeconds(timeOn);
			}
			else
			{
				yield return new WaitForSeconds(timeOff);
			}
		}
	}
}
