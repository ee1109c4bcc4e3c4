using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using TMPro;
using System;

public class GameCenterController : MonoBehaviour
{
    [SerializeField] CanvasGroup cg;

    [SerializeField] Transform leaderboardContainer;
    [SerializeField] Transform friendsContainer;
    [SerializeField] Transform achievementsContainer;

    [SerializeField] GameObject leaderboardPrefab;
    [SerializeField] GameObject achievementPrefab;

    [SerializeField] Transform loadRank;
    [SerializeField] Transform loadFriends;
    [SerializeField] Transform loadAchievements;

    [SerializeField] TextMeshProUGUI alertText;
    [SerializeField] CanvasGroup leaderboardCanvasGroup, friendsCanvasGroup, achievementsCanvasGroup;

    [Header("Buttons")]
    [SerializeField] TextMeshProUGUI title;
    [SerializeField] Button achievementsButton, rankingButton;
    [SerializeField] ButtonInfo[] buttons;

    [SerializeField] Sprite selectedButton, unselectedButton;
    [SerializeField] UnityEngine.Material selectedFont, unselectedFont;

    private Animation menuAnimation;

    public class AchievementInfo
    {
        public IAchievementDescription description;
        public IAchievement achievement;

        public AchievementInfo(IAchievementDescription description, IAchievement achievement)
        {
            this.description = description;
            this.achievement = achievement;
        }
    }
    private List<IScore> m_scores = new List<IScore>();
    private List<IScore> m_scoresFriends = new List<IScore>();
    private List<IAchievement> m_achievements = new List<IAchievement>();

    private int localUserRank = 1;
    public static int counter = 0;

    [Serializable]
    public class ButtonInfo
    {
        public string id;
        public Button button;
        public Image image;
        public TextMeshProUGUI text;
    }


    void StartPanel()
    {
        counter = 0;
        if (GameCenterManager.Instance != null && !GameCenterManager.Instance.isAuthenticated())
        {
            alertText.gameObject.SetActive(true);
            alertText.text = "Unable to connect to Google Play Games";
        }

        if (GameCenterManager.Instance != null && GameCenterManager.Instance.alert.gameObject.activeSelf)
        {
            achievementsButton.onClick.Invoke();
        }
        else
        {
            rankingButton.onClick.Invoke();
        }

        GetLocalUserRank();
    }

    private void Start()
    {
        menuAnimation = GetComponent<Animation>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HidePanel();
        }
    }

    public void ShowRanks()
    {
        SetCanvasGroup(leaderboardCanvasGroup, true);
        SetCanvasGroup(friendsCanvasGroup, false);
        SetCanvasGroup(achievementsCanvasGroup, false);

        CheckAutentication(() => 
        {
            if (leaderboardContainer.childCount > 0)
            {
                EndLoadRank();
                return;
            }
            if (loadRank.gameObject.activeSelf) return;

            StartLoadRank();
            GameCenterManager.Instance.LoadLeaderboardFameScores(new UnityEngine.SocialPlatforms.Range(1, 100), true, UserScope.Global, LoadLeaderboardUI);
        });        
    }

    public void ShowFriends()
    {
        SetCanvasGroup(leaderboardCanvasGroup, false);
        SetCanvasGroup(friendsCanvasGroup, true);
        SetCanvasGroup(achievementsCanvasGroup, false);

        CheckAutentication(() => 
        {
            if (friendsContainer.childCount > 0)
            {
                EndLoadFriends();
                return;
            }
            if (loadFriends.gameObject.activeSelf) return;

            StartLoadFriends();
            GameCenterManager.Instance.LoadLeaderboardFameScores(new UnityEngine.SocialPlatforms.Range(1, 200), false, UserScope.FriendsOnly, LoadLeaderboardFriendsUI);
        });        
    }

    public void ShowAchievements()
    {
        SetCanvasGroup(leaderboardCanvasGroup, false);
        SetCanvasGroup(friendsCanvasGroup, false);
        SetCanvasGroup(achievementsCanvasGroup, true);

        CheckAutentication(() =>
        {
            if (achievementsContainer.childCount > 0)
            {
                EndLoadAchievements();
                return;
            }
            if (loadAchievements.gameObject.activeSelf) return;

            StartLoadAchievements();
            GameCenterManager.Instance.LoadAchievements(LoadAchievementsUI);
        });
    }

    public void OpenGameCenter()
    {
        GameCenterManager.Instance.ShowLeaderBoard();
    }

    void StartLoadRank()
    {
        if (loadRank != null && !loadRank.gameObject.activeSelf)
            loadRank.gameObject.SetActive(true);
    }

    void EndLoadRank()
    {
        if (loadRank != null && loadRank.gameObject.activeSelf)
            loadRank.gameObject.SetActive(false);
    }

    void StartLoadFriends()
    {
        if (loadFriends != null && !loadFriends.gameObject.activeSelf)
            loadFriends.gameObject.SetActive(true);
    }

    void EndLoadFriends()
    {
        if (loadFriends != null && loadFriends.gameObject.activeSelf)
            loadFriends.gameObject.SetActive(false);
    }

    void StartLoadAchievements()
    {
        if (loadAchievements != null && !loadAchievements.gameObject.activeSelf)
            loadAchievements.gameObject.SetActive(true);
    }

    void EndLoadAchievements()
    {
        if (loadAchievements != null && loadAchievements.gameObject.activeSelf)
            loadAchievements.gameObject.SetActive(false);
    }

    public void ShowPanel()
    {
        if (cg.alpha > 0)
        {
            HidePanel();
            return;
        }

        if (ObjectLoader.Instance.objectLoaded != null)
            ObjectLoader.Instance.LoadSceneObject("GamePanel");

        if (menuAnimation != null)
            menuAnimation.Play();

        cg.alpha = 1;
        cg.blocksRaycasts = cg.interactable = true;
        StartPanel();
    }

    public void HidePanel()
    {
        cg.alpha = 0;
        cg.blocksRaycasts = cg.interactable = false;
        DeleteAllObjects();
    }

    public bool IsGameCenterPanelHiden()
    {
        return cg.alpha == 0;
    }

    void DeleteAllObjects()
    {
        DestroyRanking();
        DestroyFriends();
        DestroyAchievements();
    }

    void DestroyRanking()
    {
        if (leaderboardContainer != null && leaderboardContainer.childCount > 0)
        {
            for (int i = 0; i < leaderboardContainer.childCount; i++)
            {
                Destroy(leaderboardContainer.GetChild(i).gameObject);
            }
        }
    }

    void DestroyFriends()
    {
        if (friendsContainer != null && friendsContainer.childCount > 0)
        {
            for (int i = 0; i < friendsContainer.childCount; i++)
            {
                Destroy(friendsContainer.GetChild(i).gameObject);
            }
        }
    }

    void DestroyAchievements()
    {
        if (achievementsContainer != null && achievementsContainer.childCount > 0)
        {
            for (int i = 0; i < achievementsContainer.childCount; i++)
            {
                Destroy(achievementsContainer.GetChild(i).gameObject);
            }
        }
    }

    public void ActivateButton(string id)
    {
        Array.ForEach(buttons, x => 
        {
            bool active = string.Equals(x.id, id, StringComparison.Ordinal);
            x.button.interactable = !active;
            x.image.sprite = active ? selectedButton : unselectedButton;
            x.text.fontMaterial = active ? selectedFont : unselectedFont;
        });
        title.text = id;
        AudioManager.Instance.Play("PressedButton", false, false);
    }

    void LoadLeaderboardUI(IScore[] scores)
    {
        if (this == null) return;

        if (scores == null || scores.Length == 0)
        {
            EndLoadRank();
            return;
        }

        m_scores.Clear();
        m_scores = new List<IScore>(scores);

        List<string> usersID = new List<string>();
        int limit = 0;
        foreach (IScore score in m_scores)
        {
            usersID.Add(score.userID);
            if (++limit >= 100) break;
        }

        GameCenterManager.Instance.LoadUsers(usersID.ToArray(), LoadUsersUI);
    } 
    
    void LoadLeaderboardFriendsUI(IScore[] scores)
    {
        if (this == null) return;

        if (scores == null || scores.Length == 0)
        {
            EndLoadFriends();
            return;
        }

        m_scoresFriends.Clear();
        m_scoresFriends = new List<IScore>(scores);

        List<string> usersID = new List<string>();
        int limit = 0;
        foreach (IScore score in m_scoresFriends)
        {
            usersID.Add(score.userID);
            if (++limit >= 200) break;
        }

        GameCenterManager.Instance.LoadUsers(usersID.ToArray(), LoadFriendsUI);
    }

    void LoadUsersUI(IUserProfile[] users)
    {
        if (this == null) return;

        if (users == null || users.Length == 0)
        {
            EndLoadRank();
            return;
        }

        DestroyRanking();
        m_scores.Sort((score1, score2) => { return score1.rank.CompareTo(score2.rank); });

        foreach (IScore score in m_scores)
        {
            IUserProfile user = Array.Find(users, x => { return x.id == score.userID; });
            GameObject leaderboard = Instantiate(leaderboardPrefab, leaderboardContainer, false);
            leaderboard.GetComponent<LeaderboardController>().SetUser(user, score);
        }

        EndLoadRank();
    }
   
    void LoadFriendsUI(IUserProfile[] users)
    {
        if (this == null) return;

        if (users == null || users.Length == 0)
        {
            EndLoadFriends();
            return;
        }

        DestroyFriends();

        bool userCurrentIsInFriends = false;
        foreach (IUserProfile user in users)
        {
            GameObject leaderboard = Instantiate(leaderboardPrefab, friendsContainer, false);
            IScore userScore = m_scoresFriends.Find(x => { return x.userID == user.id; });
            leaderboard.GetComponent<LeaderboardController>().SetUser(user, userScore, localUserRank, true);

            if (!userCurrentIsInFriends && user.id == Social.localUser.id)
            {
                userCurrentIsInFriends = true;
                leaderboard.transform.SetAsFirstSibling();
            }
        }

        if (!userCurrentIsInFriends && GameCenterManager.Instance != null && GameCenterManager.Instance.isAuthenticated())
        {
            GameCenterManager.Instance.GetUserLeaderboardFameScore((IScore userScore) =>
            {
                GameObject leaderboard = Instantiate(leaderboardPrefab, friendsContainer, false);
                leaderboard.GetComponent<LeaderboardController>().SetUser(Social.Active.localUser, userScore, true);
                leaderboard.transform.SetAsFirstSibling();
            });
        }

        EndLoadFriends();
    }

    void GetLocalUserRank()
    {
        if (gameObject == null) return;

        #if UNITY_ANDROID            
            if (GooglePlayGames.PlayGamesPlatform.Instance != null)
            {
                GooglePlayGames.PlayGamesPlatform.Instance.LoadScores("YOUR_LEADERBOARD_ID", GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered, 1,
                GooglePlayGames.BasicApi.LeaderboardCollection.Public, GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime, (data) =>
                {
                    if (data != null && data.PlayerScore != null)
                    {
                        localUserRank = data.PlayerScore.rank;
                    }
                });
            }        
        #endif
    }

    void LoadAchievementsUI(IAchievement[] achievements)
    {
        if (this == null) return;

        if (achievements == null || achievements.Length == 0)
        {
            GameCenterManager.Instance.LoadAchievementsDescriptions(LoadAchievementsDescriptionsUI);
            return;
        }

        m_achievements.Clear();
        m_achievements = new List<IAchievement>(achievements);

        GameCenterManager.Instance.LoadAchievementsDescriptions(LoadAchievementsDescriptionsUI);
    }

    void LoadAchievementsDescriptionsUI(IAchievementDescription[] achievementsDescriptions)
    {
        if (this == null) return;

        if (achievementsDescriptions == null || achievementsDescriptions.Length == 0)
        {
            EndLoadAchievements();
            return;
        }

        DestroyAchievements();

        Dictionary<GameCenterManager.Achievement, List<AchievementInfo>> achievements = new Dictionary<GameCenterManager.Achievement, List<AchievementInfo>>();
        foreach (IAchievementDescription descrip in achievementsDescriptions)
        {
            GameCenterManager.Achievement type = GameCenterManager.Instance.GetAchievementByID(descrip.id);
            if (type == GameCenterManager.Achievement.NONE) continue;

            if (SingletonScriptableObject<DataManager>.Instance.AchievementExist(descrip.id) && !GameCenterManager.Instance.isAchievementLast(type, descrip.id)) continue;

            IAchievement achieve = m_achievements.Find(x => { return x.id == descrip.id; });

            if (!achievements.ContainsKey(type))
            {
                achievements.Add(type, new List<AchievementInfo>());
            }
            achievements[type].Add(new AchievementInfo(descrip, achieve));
        }

        foreach (GameCenterManager.Achievement type in achievements.Keys)
        {
            GameObject achievement = Instantiate(achievementPrefab, achievementsContainer, false);
            achievement.GetComponent<AchievementController>().SetAchieve(achievements[type]);
        }

        EndLoadAchievements();
    }

    void CheckAutentication(Action callback)
    {
        if (GameCenterManager.Instance != null && !GameCenterManager.Instance.isAuthenticated())
        {
            GameCenterManager.Instance.Authenticate((result) =>
            {
                if (result && callback != null)
                {
                    callback();
                    SingletonScriptableObject<DataManager>.Instance.PlayOffline = false;
                    alertText.gameObject.SetActive(false);
                }
                else
                {
                    Debug.LogWarning("No estas conectado al GameCenter");
                }
            });
        }
        else if (callback != null)
        {
            callback();
            SingletonScriptableObject<DataManager>.Instance.PlayOffline = false;
            alertText.gameObject.SetActive(false);
        }
    }

    public bool CanClosePanel()
    {
        return counter >= (leaderboardContainer.childCount + friendsContainer.childCount + achievementsContainer.childCount);
    }

    public void ClosePanel()
    {
        if (CanClosePanel())
        {
            ObjectLoader.Instance.LoadSceneObject("GamePanel");
        }
    }

    void SetCanvasGroup(CanvasGroup canvas, bool active)
    {
        canvas.interactable = active;
        canvas.alpha = active ? 1 : 0;
        canvas.blocksRaycasts = active;
    }
}
