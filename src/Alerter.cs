/*
 * Shows an alert panel at a chosen height and size, with an optional title, and hides it again on
 * request. ActivateAlert clears canHide and schedules CanHide after hideDelay seconds, so a
 * HideAlert call made within that window after opening does nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Alerter : MonoBehaviour
{
    public enum Position { Down, Middle }

    [SerializeField] TextMeshProUGUI text;
    [SerializeField] TextMeshProUGUI title;
    [SerializeField] VerticalLayoutGroup vlg;

    [Header("Positions")]
    [SerializeField] RectTransform panel;
    public float downPos;
    public float middlePos;

    [Header("Delay")]
    bool canHide = true;
    public float hideDelay = 0.2f;

    public void ActivateAlert(Position pos, string alertText, string title, float verticalSize)
    {
        gameObject.SetActive(true);
        panel.anchoredPosition = new Vector2(panel.anchoredPosition.x, GetPos(pos));
        panel.sizeDelta = new Vector2(panel.sizeDelta.x, verticalSize);
        // The title object is shown only when a non-empty title is passed.
        this.title.gameObject.SetActive(!string.IsNullOrEmpty(title));
        vlg.padding.top = string.IsNullOrEmpty(title) ? 130 : 130;
        this.title.text = title;
        text.text = alertText;
        canHide = false;
        Invoke("CanHide", hideDelay);
    }

    public void HideAlert()
    {
        if (gameObject.activeSelf && canHide)
        {
            gameObject.SetActive(false);
            vlg.padding.top = 0;

            // The sound plays only when the hide actually happens, not when the call is ignored.
            AudioManager.Instance.Play("TutorialPanel");
        }
    }

    void CanHide()
    {
        canHide = true;
    }

    float GetPos(Position pos)
    {
        switch (pos)
        {
            case Position.Down:
                return downPos;
            case Position.Middle:
                return middlePos;
            // Any value other than the two listed falls back to downPos.
            default:
                return downPos;
        }
    }
}
