/*
 * Shows one coin slot as empty or full. Activate fills it and pops it from 1.5 times its size back
 * to normal over 0.3 seconds.
 */
using UnityEngine;

public class UILegacyCoinController : MonoBehaviour
{
	public UISprite empty;
	public UISprite full;

	public void Deactivate()
	{
		empty.enabled = true;
		full.enabled = false;
	}

	public void Activate()
	{
		full.enabled = true;
		empty.enabled = false;
		transform.localScale = Vector3.one * 1.5f;
		iTween.ScaleTo(gameObject, Vector3.one, 0.3f);
	}

	void Awake()
	{
		Deactivate();
	}
}
