/*
 * Shows a horizontal, scrollable row of picker items and raises OnItemPicked once per Show. The
 * first click on an active picker disables every item collider, moves the picker out and forwards
 * the clicked item. Show takes ownership of the items it is given, destroys any previous set
 * first, and lays the new ones out left to right from the left edge of the clip region.
 */
using System;
using UnityEngine;

public class UIItemPickerController : MonoBehaviour
{
    public delegate void EventHandler(UIItemPickerElementController item);

	public event EventHandler OnItemPicked;
	
	public AudioClip clickSound;

	private UIItemPickerElementController[] items;
	private UIScrollView draggablePanel;
	/// <summary>
	/// Stops a further click from being reported after a pick or after MoveOut.
	/// </summary>
	private bool isActive = false;

	public void Show(UIItemPickerElementController[] items)
	{
		CleanUp();

		this.items = items;
		InitItems();
		UITweenMoveController.StaticMoveIn(gameObject);
		ToggleCollidersOnItems(true);
		isActive = true;
	}

	public void CleanUp()
	{
		if ( items == null || items.Length == 0 ) {
			return;
		}

		for ( int i = 0; i < items.Length; i++ ) {
			items[i].OnItemClicked -= OnItemClicked;
			// Items are destroyed here, so any array passed to Show belongs to the picker from
			// then on.
			Destroy(items[i].gameObject);
		}
		items = null;
	}

	public void MoveOut()
	{
		UITweenMoveController.StaticMoveOut(gameObject);
		isActive = false;
	}

	void Awake()
	{
		draggablePanel = GetComponentInChildren<UIScrollView>();
	}

	private void InitItems()
	{
		draggablePanel.ResetPosition();
		if ( items == null || items.Length == 0 ) {
			return;
		}

		// The first item's centre sits half an item in from the clip's left edge. For example, a
		// clip 1000 wide with 200-wide items gives x = -400, then -200, 0, 200 and so on.
		float startXOffset = -(draggablePanel.panel.baseClipRegion.z * 0.5f) + (items[0].Width * 0.5f);
		for ( int i = 0; i < items.Length; i++ ) {
			UIItemPickerElementController currItem = items[i];
			currItem.transform.parent = draggablePanel.transform;
			currItem.transform.localScale = Vector3.one;
			// Every item sits at the same height, 90 units up.
			currItem.transform.localPosition = Vector3.right * startXOffset + Vector3.up * 90f;
			currItem.OnItemClicked += OnItemClicked;
			startXOffset += currItem.Width;
		}
		draggablePanel.panel.clipOffset = Vector2.zero;
		draggablePanel.transform.localPosition = Vector2.zero;
	}

	private void OnItemClicked(UIItemPickerElementController item)
	{
		if ( !isActive ) {
			return;
		}

		if ( clickSound != null ) {
			NGUITools.PlaySound(clickSound);
		}
		ToggleCollidersOnItems(false);
		UITweenMoveController.StaticMoveOut(gameObject);
		isActive = false;
		// The picker is already inactive when listeners run, so a handler may call Show again to
		// present a new set.
		OnItemPicked(item);
	}

	private void ToggleCollidersOnItems(bool toggleBool)
	{
		foreach ( UIItemPickerElementController item in items ) {
			item.collider.enabled = toggleBool;
		}
	}
}
