/*
 * Creates one collider row per trophy part and sets each part's start point from its row.
 */
using UnityEngine;

public class UITrophyPartPickerController : MonoBehaviour {

    [SerializeField]
    private UIRoot root;
    [SerializeField]
    private Camera uiCamera;
    [SerializeField]
    private UITrophyPartItemController itemPrefab;
    [SerializeField]
    private float width;
    
    private UITrophyPartItemController[] items;

    public void Init(Camera trophyCamera, TrophyPartController[] parts) {
        CleanUp();

        float height = root.activeHeight;
        int count = parts.Length;
        // Splits the root's active height into equal rows, bottom to top: height 768 and 4 parts
        // give rows of 192 centred at -288, -96, 96 and 288.
        float itemHeight = height / count;
        float start = -height * 0.5f + itemHeight * 0.5f;

        items = new UITrophyPartItemController[parts.Length];
        for(int i = 0; i < count; ++i) {
            UITrophyPartItemController item = Instantiate(itemPrefab) as UITrophyPartItemController;
            item.transform.parent = transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(-width * 0.5f, start + i * itemHeight, 0.0f);
            item.Init(uiCamera, width, itemHeight);

            Vector3 uiPosition = item.GetScreenPosition();
            // Depth 20 unprojects the row's screen point to 20 units in front of the trophy
            // camera, so each part starts lined up with its row on screen.
            uiPosition.z = 20.0f;
            Vector3 trophyPosition = trophyCamera.ScreenToWorldPoint(uiPosition);
            parts[i].SetStartPoint(trophyPosition);

            items[i] = item;
        }
    }

    public void CleanUp() {
        if(items != null) {
            for(int i = 0; i < items.Length; ++i) {
                Destroy(items[i].gameObject);
            }
            items = null;
        }
    }
}
