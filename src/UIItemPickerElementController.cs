/*
 * One tile in the item picker. Init sets its ID, icon, layout width and whether it can be clicked.
 * NGUI's press, drag and click messages swap the background between its resting sprite and
 * blueSpriteName. A click on a clickable tile raises OnItemClicked and then blinks the background.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIItemPickerElementController : MonoBehaviour
{
	public delegate void EventHandler(UIItemPickerElementController item);

	public event EventHandler OnItemClicked;

	public UISprite foreground;
	public UISprite background;
	public UISprite newSticker;

	public string blueSpriteName;
	private string itemID;
	private bool isClickable;

	/// <summary>
	/// The width is stored only for the picker's layout; it is never applied to the sprites.
	/// </summary>
	private float width;
	/// <summary>
	/// Captured in Awake, before any highlight, so it holds the resting background sprite.
	/// </summary>
	private string currentSpriteName;

	public string ItemID
	{
		get
		{
			return itemID;
		}
	}

	public float Width
	{
		get
		{
			return width;
		}
	}

	public void Init(string itemID, string foregroundName, float width, bool showBackground, bool isClickable, bool showNewsSticker)
	{
		this.itemID = itemID;
		this.width = width;
		this.isClickable = isClickable;
		foreground.spriteName = foregroundName;
		foreground.MakePixelPerfect();
		background.enabled = showBackground;
		if ( newSticker != null ) {
			newSticker.enabled = showNewsSticker;
		}
	}

	private void OnPress(bool isPressed)
	{
		if ( isPressed ) {
			background.spriteName = blueSpriteName;
		}
		else {
			background.spriteName = currentSpriteName;
		}
	}

	/// <summary>
	/// A drag cancels the pressed highlight, so scrolling the row does not leave a tile blue.
	/// </summary>
	private void OnDrag()
	{
		background.spriteName = currentSpriteName;
	}

	void Awake()
	{
		currentSpriteName = background.spriteName;
	}

	private void OnClick()
	{
		if ( !isClickable ) {
			return;
		}
		
		OnItemClicked(this);
		StartCoroutine(CoBlink());
	}

	private IEnumerator CoBlink()
	{
		// Six steps alternate resting (0.08 s) and blue (0.15 s), starting with resting. That
		// gives three blue flashes, 3 × 0.08 + 3 × 0.15 = 0.69 seconds in total.
		for ( int i = 0; i < 6; i++ ) {
			if ( i % 2 != 0 ) {
				background.spriteName = blueSpriteName;
				yield return new WaitForSeconds(0.15f);
			}
			else {
				background.spriteName = currentSpriteName;
				yield return new WaitForSeconds(0.08f);
			}
		}
		
		// The blink ends on the resting sprite after the last blue flash.
		background.spriteName = currentSpriteName;
		yield return null;
	}
}
