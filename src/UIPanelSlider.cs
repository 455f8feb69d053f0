using UnityEngine;
using System.Collections;

public class UIPanelSlider: MonoBehaviour {
	public void ChangePanel(Transform panelTransform, bool instant) {
		if (!instant) {
			StartCoroutine(CoMovePanels(panelTransform));
		}
		else {
			// The slider moves opposite to the panel's offset, so the panel lands at the slider's
			// origin. For example, a panel at (10, 0) moves the slider to (-10, 0). A slide still
			// running is stopped first.
			iTween.Stop(gameObject);
			StopAllCoroutines();
			transform.localPosition = -panelTransform.localPosition;
            isDone = true;
		}
	}
    
    /// <summary>
    /// IsDone is false until the first ChangePanel call.
    /// </summary>
    private bool isDone = false;
    public bool IsDone {
        get { return  isDone; }
    }

	private IEnumerator CoMovePanels(Transform panelTransform) {
        isDone = false;
        
		iTween.MoveTo(gameObject, iTween.Hash("position", -panelTransform.localPosition, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad) );
					
		// Waits for the tween time plus one frame before reporting done.
		yield return new WaitForSeconds(0.5f);
        yield return null;
        
        isDone = true;
	}
}
