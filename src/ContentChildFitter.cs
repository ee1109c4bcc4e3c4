/*
 * Resizes its RectTransform along the chosen axis to the summed size of its active listed children
 * plus an offset. Update repeats this every frame for duration seconds after Reset, or
 * indefinitely when always is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContentChildFitter : MonoBehaviour {

    public List<GameObject> childs;
    public float offset;
    private RectTransform rectTrans;
    public bool horizontal, vertical, always;
    public float duration = 1f;
    private float timePassed;



    private void Start() {
        if (rectTrans == null) rectTrans = GetComponent<RectTransform>();

        Reset();
        UpdateUI();
    }

    private void UpdateUI() {
        // With neither axis flag set, the size is left untouched.
        if (!horizontal && !vertical) return;

        if (rectTrans == null) rectTrans = GetComponent<RectTransform>();
        float total = offset;
        foreach (GameObject child in childs) {
            if (child.activeSelf) {
                RectTransform trans = child.GetComponent<RectTransform>();
                // Horizontal takes precedence: when both flags are set, widths are summed and
                // applied to both axes. For example, an offset of 10 with widths 100 and 50 gives
                // 160.
                total += horizontal ? trans.sizeDelta.x : vertical ? trans.sizeDelta.y : 0;
            }
        }
        Vector2 sizeD = new Vector2(horizontal ? total : rectTrans.sizeDelta.x, vertical ? total : rectTrans.sizeDelta.y);
        rectTrans.sizeDelta = sizeD;
    }

    public void Reset() {
        timePassed = 0;
    }

    private void Update() {
        if (always || timePassed < duration) {
            timePassed += Time.deltaTime;
            UpdateUI();

        }
    }

}
