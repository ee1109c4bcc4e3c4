/*
 * Options screen. On enable it copies audio volumes, the player ID and cloud sign-in state into
 * its widgets. Slider handlers write the volumes back, and button handlers reset the game, open a
 * web page, drive cloud saves and switch between cloud settings and the delete confirmation panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class OptionsController : MonoBehaviour
{
    public Slider musicSlider;
    public Slider soundSlider;
    public TextMeshProUGUI cloudConnection;
    public GameObject cloudSettings;
    public TextMeshProUGUI forceSaveText;
    public Button forceSaveButton;
    public TextMeshProUGUI playerIDText;
    public GameObject deletePanel;

    private void OnEnable()
    {
        // Volumes are kept as fractions and shown scaled by each slider's maxValue, and the
        // setters divide back. For example, volume 0.5 on a slider with maxValue 10 shows 5.
        soundSlider.value = AudioManager.Instance.soundVolume * soundSlider.maxValue;
        musicSlider.value = AudioManager.Instance.musicVolume * musicSlider.maxValue;
        playerIDText.text = "Player ID: " + VelbetixServer.Login.playFabID;
        cloudConnection.text = "Activate Google Play Services to save and load your game in the cloud.";
        cloudConnection.enabled = !GameCenterManager.Instance.isAuthenticated();
    }
    
    public void SetMusicSlider()
    {
        AudioManager.Instance.SetMusicVolume(musicSlider.value / musicSlider.maxValue);
    }

    public void SetSoundSlider()
    {
        AudioManager.Instance.SetSoundVolume(soundSlider.value / soundSlider.maxValue);
    }

    public void ResetGame()
    {
        // Loads build index 0, the first scene in the build settings.
        SceneManager.LoadScene(0);
    }

    public void OpenVelbetixWeb()
    {
        Application.OpenURL("http://studio.example/");
    }
  
    //VelbetixServer
    public void ResetCloud()
    {
        GPG_CloudSaveSystem.Instance.DeleteGame();
        // Deleting the cloud game also returns the view to the cloud settings.
        HideDetelePanel();
    }

    public void SaveCloud()
    {
        GPG_CloudSaveSystem.Instance.SaveToCloud();
        forceSaveButton.interactable = false;
        forceSaveText.text = "Saved";
    }

    public void LoadCloud()
    {
        GPG_CloudSaveSystem.Instance.LoadFromCloud();
    }

    //DELETE CHARACTER
    public void ShowDeletePanel()
    {
        deletePanel.SetActive(true);
        cloudSettings.SetActive(false);
    }

    public void HideDetelePanel()
    {
        deletePanel.SetActive(false);
        cloudSettings.SetActive(true);
    }
}
