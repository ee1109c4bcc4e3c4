/*
 * Shows one achievement at a time from an ordered list and lets the player claim a reward for it.
 * SetAchieve picks the first entry that is not both completed on the platform and recorded by
 * DataManager. LoadAchievement then fills the texts, progress bar and icon, and wires the reward
 * button. Claiming spawns gems, posts the completion, moves on to the next entry through
 * NextAchievement and records the id. Claiming the last entry ends the list through
 * EndAchievement. A coroutine downloads the icon, and the last texture is handed to GarbageManager
 * on destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AchievementController : MonoBehaviour {

    [SerializeField] private TextMeshProUGUI points, title, description;
    [SerializeField] private Image icon;
    [SerializeField] private Slider progressBar;
    [SerializeField] private Button rewardButton;
    [SerializeField] private TextMeshProUGUI completedText, rangeText;

    private Texture2D texture;
    /// <summary>
    /// The ordered list stored by SetAchieve; NextAchievement finds the current entry's position in
    /// it by reference.
    /// </summary>
    List<GameCenterController.AchievementInfo> m_infos;

    public void SetAchieve(List<GameCenterController.AchievementInfo> infos) {
        m_infos = infos;

        GameCenterController.AchievementInfo info = m_infos.Find(x => !(x.achievement != null && x.achievement.completed && SingletonScriptableObject<DataManager>.Instance.AchievementExist(x.description.id)));

        bool isCompleted = false;
        // Every entry has already been claimed, so the last one is shown and the panel switches
        // straight to its finished state.
        if (info == null) {
            info = m_infos[m_infos.Count - 1];
            isCompleted = true;
        }

        LoadAchievement(info, isCompleted);
    }

    private void EndAchievement() {
        rewardButton.interactable = false;
        rewardButton.gameObject.SetActive(false);
        progressBar.gameObject.SetActive(false);
        completedText.gameObject.SetActive(true);
    }

    private void NextAchievement(GameCenterController.AchievementInfo current) {
        int index = m_infos.IndexOf(current);

        // Claiming the last entry leaves nothing to load, so the panel shows its completed text
        // instead.
        if (index == m_infos.Count - 1) {
            EndAchievement();
            return;
        }
        var info = m_infos[++index];
        LoadAchievement(info, false);
    }

    private void LoadAchievement(GameCenterController.AchievementInfo info, bool isCompleted = false) {
        bool hidden = info.description.hidden;
        // Integer division of the platform points, so 250 points show 2. The reward button spawns
        // the same number of gems.
        points.text = (info.description.points / 100).ToString();
        title.text = hidden ? "???" : info.description.title;
        description.text = hidden ? "???" : (info.achievement != null && info.achievement.completed) ? info.description.achievedDescription : info.description.unachievedDescription;
        // This must run before the reward check below, which reads the slider value and maximum
        // that it sets.
        PercentCompleted(info.description);
        completedText.gameObject.SetActive(false);

        StartCoroutine(GetImageFromURL(info.description.id));

        if (!isCompleted) {
            if ((info.achievement != null && info.achievement.completed) || progressBar.value >= progressBar.maxValue) {
                rewardButton.interactable = true;

                // Clearing first keeps only this achievement's reward on the button, since
                // LoadAchievement runs again for each next entry.
                rewardButton.onClick.RemoveAllListeners();
                rewardButton.onClick.AddListener(() => {
                    CoinSpawner.Gems(info.description.points / 100, rewardButton.transform.position);
                    GameCenterManager.Instance.PostAchievementCompleted(info.description.id);
                    rewardButton.interactable = false;
                    NextAchievement(info);

                    SingletonScriptableObject<DataManager>.Instance.AddNewAchievement(info.description.id);
                });
            }
        }
        else EndAchievement();
    }

    private IEnumerator GetImageFromURL(string achievementID) {

        string achieveURL = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement(achievementID).UnlockedImageUrl;

        WWW www = new WWW(achieveURL);

        yield return www;

        if (www != null) {
            // This overwrites the previous texture, so OnDestroy releases only the latest one.
            texture = www.texture;
            // Counted after each finished request, whether or not a texture came back.
            GameCenterController.counter++;
            if (texture != null) {

                icon.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

            }
        }
    }

    private void PercentCompleted(UnityEngine.SocialPlatforms.IAchievementDescription description) {
        GameCenterManager.Achievement achieve = GameCenterManager.Achievement.NONE;

        achieve = GameCenterManager.Instance.GetAchievementByID(description.id);

        int max = GameCenterManager.Instance.GetAchievementMaxValueByID(description.id);
        int progres = GameCenterManager.Instance.GetAchievementProgress(achieve);

        progressBar.maxValue = max;
        progressBar.value = progres;

        rangeText.text = progres.ToString();
    }

    void OnDestroy() {
        GarbageManager.AddGarbage(texture);
    }
}
