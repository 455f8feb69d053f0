/*
 * Shows a pulsing highlight sprite over a world object, projecting the target's position through
 * its own camera into the UI camera every frame so the sprite follows it. Highlight sets the
 * target and an optional delay before the sprite appears; RemoveHighlight hides it.
 */
using UnityEngine;

public class UITutorialController : MonoBehaviour {

    private static UITutorialController instance = null;
    public static UITutorialController Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<UITutorialController>();
            }
            return instance;
        }
    }

    private UnityEngine.Camera uiCamera;
    private UISprite sprite;

    private Vector3 spriteScale = Vector3.zero;
    private Vector3 highlightOffset = Vector3.zero;
    private float delay = 0;
    private bool delayActive;
    private float time = 0;

    private Transform highlightTransform = null;
    private UnityEngine.Camera highlightCamera = null;

    void Awake() {
        // A duplicate removes only this component, leaving its GameObject in place.
        if(instance != null && !this.Equals(instance)) {
            Destroy(this);
            return;
        }
        instance = this;
        
        sprite = gameObject.GetComponentInChildren<UISprite>();
        spriteScale = sprite.transform.localScale;
        uiCamera = transform.parent.camera;
        sprite.enabled = false;
    }

    void OnDestroy() {
        if(this.Equals(instance)) instance = null;
    }

    void Update() {
        if (delayActive) {
            delay -= Time.deltaTime;
            if (delay < 0) {
                sprite.enabled = true;
                delayActive = false;
            }
        }

        if (!sprite.enabled) return;

        // time wraps every second, so the scale falls from 1.1 to 0.7 of the stored size and jumps
        // back; time 0.5 gives 0.9.
        time = (time + Time.deltaTime) % 1f;
        var t = 1.1f - time * 0.4f;
        sprite.transform.localScale = spriteScale * t;
        RefreshPosition();
    }

    public void Highlight(Transform t, Vector3 offset, UnityEngine.Camera camera, float delay = 0f) {
        time = 0f;

        highlightTransform = t;
        highlightOffset = offset;
        highlightCamera = camera;

        this.delay = delay;
        // A zero delay shows the sprite at once; any other value hides it until Update counts the
        // delay down below zero.
        delayActive = !(delay == 0f);

        RefreshPosition();
        sprite.enabled = !delayActive;
    }

    public void RemoveHighlight() {
        sprite.enabled = false;
        delayActive = false;
        time = 0;
    }

    private void RefreshPosition() {
        Vector3 screenPosition = highlightCamera.WorldToScreenPoint(highlightTransform.position + highlightOffset);
        Vector3 uiPosition = uiCamera.ScreenToWorldPoint(screenPosition);
        sprite.transform.position = uiPosition;
        var spritePosition = sprite.transform.localPosition;
        // Local z is reset so the sprite stays on the UI plane whatever depth the unprojection
        // produced.
        spritePosition.z = 0;
        sprite.transform.localPosition = spritePosition;
    }
}
