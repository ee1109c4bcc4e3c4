/*
 * Keeps at most one button in the list highlighted by swapping each button's Image between the
 * selected and unselected sprites. Choosing the highlighted button again clears the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonController : MonoBehaviour {

    [SerializeField]
    private List<ObjectInfo> buttons;
    public string startButton;
    private string selectedButton = string.Empty;
    [SerializeField] private Sprite selectedImage, unSelectedImage;

    private void Start() {
        if (startButton != string.Empty) ChooseButton(startButton);
    }

    public void ChooseButton(string name) {
        // Ignored while the loaded object's Animation is playing.
        if (ObjectLoader.Instance.objectLoaded != null && ObjectLoader.Instance.objectLoaded.GetComponent<Animation>().isPlaying) return;

        foreach (var button in buttons) {
            button.gameObject.GetComponent<Image>().sprite = (button.name == name && selectedButton != name) ? selectedImage : unSelectedImage;
        }
        // Choosing A lights A and stores it. Choosing A again unlights every button and empties
        // the selection.
        selectedButton = (name == selectedButton) ? string.Empty : name;
    }

    public void ResetButtons() {
        foreach (var button in buttons) {
            button.gameObject.GetComponent<Image>().sprite = unSelectedImage;
        }
        selectedButton = string.Empty;
    }
}
