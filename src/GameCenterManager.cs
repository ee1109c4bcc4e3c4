/*
 * Connects the game to Google Play Games through Unity's Social API and tracks tiered
 * achievements. One second after Awake it fills a table of achievement thresholds, activates the
 * Play Games platform with saved games enabled, signs in unless the player chose offline play, and
 * checks the story achievement. Other code calls it to load or show leaderboards and achievements
 * and to report the fame score. CheckAchievement gets current progress from game managers through
 * GetAchievementProgress, compares it with each tier's threshold, and on a new tier shows a
 * mission-panel notice and the alert object. While that alert is active, further checks report
 * nothing.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using System.Collections.Generic;
using ValdaTro;

public class GameCenterManager : MonoBehaviour
{
    /// <summary>
    /// While this object is active, CheckAchievement returns false at once; HideAlert turns it off
    /// so checks can report again.
    /// </summary>
    public Transform alert;
    /// <summary>
    /// The first instance to wake claims this; any later copy destroys its own GameObject.
    /// </summary>
    public static GameCenterManager Instance { get; private set; }
    public GameCenterController GameCenterController;
    public enum Achievement
    {
        NONE,
        TUTORIAL,
        LEGENDARY_WEAPON,
        MATERIAL,
        PRESTIGE,
        UNLOCK_WEAPONS,
        HISTORY,
        HAMMER,
        WEAPONS,
        SHARE
    };
    /// <summary>
    /// Maps each achievement type to its tiers, lowest threshold first. It is filled only by
    /// InitialiceGameCenter, so before that delayed call every lookup misses and returns NONE, 0 or
    /// false. NONE never gets an entry. A second run of InitialiceGameCenter would throw, because
    /// Dictionary.Add rejects duplicate keys.
    /// </summary>
    private Dictionary<Achievement, AchievementCollection> achievementsID = new Dictionary<Achievement, AchievementCollection>();

    public const string FAME_LEADERBOARD = "YOUR_LEADERBOARD_ID_FAME";

    static Action<bool> authenticateCallback;
    static Action<bool> cloudInitCallback;
    static Action<bool> cloudLoadCallback;
    static Action cloudReloadCallback;

    private void Awake()
    {
        if(Instance == null)
            Instance = this;
        else
            Destroy(gameObject);

        // Runs setup one second after Awake, and calls it by name; renaming InitialiceGameCenter
        // would stop this call silently.
        Invoke("InitialiceGameCenter", 1);
    }
    void Start()
    {

    }

    #region GoogleCloud
    private void InitialiceGameCenter()
    {
        // Each AchievementID pairs a Play Games ID with the progress value that unlocks it.
        // Example: a HAMMER level of 80 meets the tiers at 20 and 75 but not 200. Tiers must stay
        // in ascending order, because isAchievementLast treats the final entry as the top tier.
        achievementsID.Add(Achievement.TUTORIAL, new AchievementCollection(new AchievementID[] {
            new AchievementID("YOUR_ACHIEVEMENT_ID_TUTORIAL_1", 1)
        }));
        achievementsID.Add(Achievement.LEGENDARY_WEAPON, new AchievementCollection(new AchievementID[] {
            new AchievementID("YOUR_ACHIEVEMENT_ID_LEGENDARY_WEAPON_1", 1),
            new AchievementID("YOUR_ACHIEVEMENT_ID_LEGENDARY_WEAPON_2", 5),
            new AchievementID("YOUR_ACHIEVEMENT_ID_LEGENDARY_WEAPON_3", 15)
        }));
        achievementsID.Add(Achievement.MATERIAL, new AchievementCollection(new AchievementID[] {
            new AchievementID("YOUR_ACHIEVEMENT_ID_MATERIAL_1", 1),
            new AchievementID("YOUR_ACHIEVEMENT_ID_MATERIAL_2", 5),
            new AchievementID("YOUR_ACHIEVEMENT_ID_MATERIAL_3", 15),
        }));
        achievementsID.Add(Achievement.PRESTIGE, new AchievementCollection(new AchievementID[] {
            new AchievementID("YOUR_ACHIEVEMENT_ID_PRESTIGE_1", 1),
            new AchievementID("YOUR_ACHIEVEMENT_ID_PRESTIGE_2", 2),
            new AchievementID("YOUR_ACHIEVEMENT_ID_PRESTIGE_3", 3),
        }));
        achievementsID.Add(Achievement.UNLOCK_WEAPONS, new AchievementCollection(new AchievementID[] {
            new AchievementID("YOUR_ACHIEVEMENT_ID_UNLOCK_WEAPONS_1", 5),
            new AchievementID("YOUR_ACHIEVEMENT_ID_UNLOCK_WEAPONS_2", 12),
            new AchievementID("YOUR_ACHIEVEMENT_ID_UNLOCK_WEAPONS_3", 35),
            new AchievementID("YOUR_ACHIEVEMENT_ID_UNLOCK_WEAPONS_4", 70),
            new AchievementID("YOUR_ACHIEVEMENT_ID_UNLOCK_WEAPONS_5", 108),
        }));

        achievementsID.Add(Achievement.HISTORY, new AchievementCollection(new AchievementID[] {
            new AchievementID("YOUR_ACHIEVEMENT_ID_HISTORY_1", 1),
            new AchievementID("YOUR_ACHIEVEMENT_ID_HISTORY_2", 3),
            new AchievementID("YOUR_ACHIEVEMENT_ID_HISTORY_3", 7),
            new AchievementID("YOUR_ACHIEVEMENT_ID_HISTORY_4", 13),
            new AchievementID("YOUR_ACHIEVEMENT_ID_HISTORY_5", 18),
        }));
        achievementsID.Add(Achievement.HAMMER, new AchievementCollection(new AchievementID[] {
            new AchievementID("YOUR_ACHIEVEMENT_ID_HAMMER_1", 20),
            new AchievementID("YOUR_ACHIEVEMENT_ID_HAMMER_2", 75),
            new AchievementID("YOUR_ACHIEVEMENT_ID_HAMMER_3", 200),
            new AchievementID("YOUR_ACHIEVEMENT_ID_HAMMER_4", 500),
            new AchievementID("YOUR_ACHIEVEMENT_ID_HAMMER_5", 700),
        }));
        achievementsID.Add(Achievement.WEAPONS, new AchievementCollection(new AchievementID[] {
            new AchievementID("YOUR_ACHIEVEMENT_ID_WEAPONS_1", 50),
            new AchievementID("YOUR_ACHIEVEMENT_ID_WEAPONS_2", 1000),
            new AchievementID("YOUR_ACHIEVEMENT_ID_WEAPONS_3", 5000),
            new AchievementID("YOUR_ACHIEVEMENT_ID_WEAPONS_4", 20000),
            new AchievementID("YOUR_ACHIEVEMENT_ID_WEAPONS_5", 100000),
        }));
        achievementsID.Add(Achievement.SHARE, new AchievementCollection(new AchievementID[] {
            new AchievementID("YOUR_ACHIEVEMENT_ID_SHARE_1", 1),
            new AchievementID("YOUR_ACHIEVEMENT_ID_SHARE_2", 3),
            new AchievementID("YOUR_ACHIEVEMENT_ID_SHARE_3", 10),
            new AchievementID("YOUR_ACHIEVEMENT_ID_SHARE_4", 20)
        }));

        // Google Play client configuration
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .EnableSavedGames()
        .Build();

        // The config must be passed before Activate. Activate makes Play Games the Social.Active
        // platform that every other method here calls.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true; // if set to true then debug infos will be shown
        PlayGamesPlatform.Activate();

        // A failed sign-in in LogIn sets this flag, so sign-in is skipped while it stays true.
        if(!DataManager.Instance.PlayOffline)
            LogIn();

        // Sign-in completes asynchronously, so isAuthenticated may still be false here; the check
        // then returns false without notice.
        CheckAchievement(Achievement.HISTORY);
    }

    public void Authenticate(Action<bool> callback = null)
    {
        // If the user is already signed in, nothing is requested and the callback never runs.
        if (!Social.Active.localUser.authenticated)
            Social.Active.localUser.Authenticate(callback);
    }

    /// <summary>
    /// Builds a new leaderboard object bound to the fame ID on each call, so queries share no
    /// state.
    /// </summary>
    private ILeaderboard CreateLeaderBoard()
    {
        ILeaderboard leaderboard = Social.Active.CreateLeaderboard();
        leaderboard.id = FAME_LEADERBOARD;

        return leaderboard;
    }

    public void LoadLeaderboardFameScores(UnityEngine.SocialPlatforms.Range range, bool checkRange, UserScope scope, Action<IScore[]> callback)
    {
        ILeaderboard leaderboard = CreateLeaderBoard();

        // When checkRange is false, the range passed in is ignored and the platform default stays.
        if(checkRange)
        {
            leaderboard.range = range;
        }

        leaderboard.userScope = scope;
        leaderboard.timeScope = TimeScope.AllTime;
        leaderboard.LoadScores(result =>
        {
            // The callback gets leaderboard.scores whatever the load result, so after a failed
            // load it receives whatever the object holds.
            callback?.Invoke(leaderboard.scores);
        });
    }
    public void GetUserLeaderboardFameScore(Action<IScore> callback)
    {
        ILeaderboard leaderboard = CreateLeaderBoard();
        // Limits the query to the local player's name and hands back only localUserScore, without
        // looking at the load result.
        leaderboard.SetUserFilter(new string[] { Social.localUser.userName });
        leaderboard.LoadScores(result =>
        {
            callback?.Invoke(leaderboard.localUserScore);
        });

    }

    public void LoadAchievements(Action<IAchievement[]> callback)
    {
        //Ya te muestra el Porcentaje de compleción
        if (callback != null)
        {
            Social.Active.LoadAchievements(callback);
        }
    }

    public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
    {
        // An empty ID list or a null callback skips the request; a null array would throw on
        // Length.
        if (userIDs.Length == 0 || callback == null)
            return;

        Social.Active.LoadUsers(userIDs, callback);
    }

    public void LoadAchievementsDescriptions(Action<IAchievementDescription[]> callback)
    {
        if (callback != null)
        {
            Social.Active.LoadAchievementDescriptions(callback);
        }
    }
    #endregion

    public void LogIn()
    {
        // Unlike Authenticate, this asks to sign in even if the user already is. A refusal or
        // failure switches the game to offline play.
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                MobileDebug.Log("Login Sucess");
            }
            else
            {
                MobileDebug.Log("Login failed o el usuario no ha querido loguear");
                DataManager.Instance.PlayOffline = true;
            }
        });
    }

    private void CheckCloudGame()
    {

    }

    public void AddFameScore(int amount)
    {
        // Changes only the local total; the leaderboard sees it only when PostScoreFameLeaderboard
        // runs.
        DataManager.Instance.AddFame(amount);
    }

    public void PostScoreFameLeaderboard()
    {
        // Sends the whole current fame total as the score; the outcome is only logged.
        Social.ReportScore(DataManager.Instance.Fame, FAME_LEADERBOARD, (bool success) => {
            if (success)
            {
                MobileDebug.Log("Update Score Success");
            }
            else
            {
                MobileDebug.Log("Update Score Fail");
            }
        });
    }

    public bool isAuthenticated()
    {
        // All four conditions must hold, so a signed-in player without network reachability counts
        // as not authenticated, and CheckAchievement stays silent.
        return Social.Active != null && Social.Active.localUser != null && Social.Active.localUser.authenticated && Application.internetReachability != NetworkReachability.NotReachable;
    }

    public void PostAchievementCompleted(string id)
    {
        // A progress of 100 marks the achievement fully complete; the result is ignored.
        Social.Active.ReportProgress(id, 100, (bool result) =>
        {
        });
    }

    public void PostIncrementalAchievement(string id, int value)
    {
    }

    public void ShowAchievements()
    {
        Social.Active.ShowAchievementsUI();
    }

    /// <summary>
    /// The cast throws InvalidCastException if Social.Active is not the Play Games platform, for
    /// example before Activate has run.
    /// </summary>
    public void ShowLeaderBoard()
    {
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
    }


    public void LogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }


    public void Reset()
    {

    }

    /// <summary>
    /// Returns the first type whose tiers contain this ID, or NONE for an unknown ID.
    /// </summary>
    public Achievement GetAchievementByID(string id)
    {
        foreach (Achievement key in achievementsID.Keys)
            if (achievementsID[key].achievements.Find(x => x.id == id) != null)
                return key;

        return Achievement.NONE;
    }

    /// <summary>
    /// Returns the unlock threshold of the tier with this ID, or 0 if none matches;
    /// "YOUR_ACHIEVEMENT_ID_HAMMER_2" gives 75.
    /// </summary>
    public int GetAchievementMaxValueByID(string id)
    {
        foreach (Achievement key in achievementsID.Keys)
        {
            AchievementID achievementID = achievementsID[key].achievements.Find(x => x.id == id);

            if (achievementID != null)
                return achievementID.value;
        }

        return 0;
    }

    /// <summary>
    /// True only when the ID is the final tier of its type; for UNLOCK_WEAPONS that is the tier at
    /// 108.
    /// </summary>
    public bool isAchievementLast(Achievement type, string id)
    {
        if (!achievementsID.ContainsKey(type))
            return false;

        return achievementsID[type].achievements[achievementsID[type].achievements.Count - 1].id == id;
    }

    public bool CheckAchievement(Achievement achievement)
    {
        // Bails out when there is no singleton, no sign-in or network, no tiers for the type, or
        // an alert already showing.
        if (Instance == null || !isAuthenticated() || !achievementsID.ContainsKey(achievement) || (alert != null && alert.gameObject.activeSelf))
            return false;

        int progress = GetAchievementProgress(achievement);

        // Stops at the first tier that is reached but not yet recorded in DataManager, so one call
        // raises at most one notice. Example: with 1200 weapons forged and only the 50 tier
        // recorded, the 1000 tier triggers it.
        foreach (AchievementID achievementID in achievementsID[achievement].achievements)
            if (!DataManager.Instance.AchievementExist(achievementID.id) && achievementID.value <= progress)
            {
                // Tapping the notice loads the "GameCenterPanel" scene object.
                MissionsManager.Instance.MissionPanelInfo("New Achievement!", () => {
                    ObjectLoader.Instance.LoadSceneObject("GameCenterPanel");
                });

                if (alert != null)
                    alert.gameObject.SetActive(true);
                return true;
            }

        return false;
    }

    public void HideAlert()
    {
        // Hiding the alert lets CheckAchievement report again.
        if (alert != null && alert.gameObject.activeSelf)
            alert.gameObject.SetActive(false);
    }

    public int GetAchievementProgress(Achievement achievement)
    {
        if (!achievementsID.ContainsKey(achievement))
            return 0;

        int progress = 0;

        switch (achievement)
        {
            case Achievement.TUTORIAL:
                // The tutorial counts as 1 once finished, meeting its single tier at 1.
                progress = ValdaTro.TutorialManager.Instance.isFinished ? 1 : 0;
                break;
            case Achievement.HAMMER:
                progress = DataManager.Instance.HammerLvl;
                break;
            case Achievement.HISTORY:
                MissionsInfo missionsInfo = GlobalManager.Instance.missionsInfo;
                int phase = GlobalManager.Instance.phase;
                // Progress is the phase number, plus one when the phase is 22 or more and its
                // missions are all done. Example: phase 22, totalMissions[22] = 10 and
                // completedMissions 10 gives 10 > 9, so progress is 23; phase 7 gives 7.
                bool phaseComplete = phase >= 22 && missionsInfo.completedMissions > missionsInfo.totalMissions[phase] - 1;
                progress = phaseComplete ? phase + 1 : phase;
                break;
            case Achievement.LEGENDARY_WEAPON:
                progress = DataManager.Instance.LegendaryWeapon;
                break;
            case Achievement.MATERIAL:
                progress = DataManager.Instance.MaterialMaxLvl;
                break;
            case Achievement.PRESTIGE:
                // Level 1 gives 0, so the first PRESTIGE tier, at 1, is reached at level 2.
                progress = GlobalManager.Instance.evolution.lvl - 1;
                break;
            case Achievement.UNLOCK_WEAPONS:
                progress = DataManager.Instance.WeaponsUnlock;
                break;
            case Achievement.WEAPONS:
                progress = DataManager.Instance.WeaponsForged;
                break;
            case Achievement.SHARE:
                progress = DataManager.Instance.SharesDone;
                break;
        }

        return progress;
    }

    /// <summary>
    /// Holds one type's tiers as a list, in the order of the array passed in.
    /// </summary>
    class AchievementCollection
    {
        public List<AchievementID> achievements = new List<AchievementID>();

        public AchievementCollection(AchievementID[] achievements)
        {
            this.achievements = new List<AchievementID>(achievements);
        }
    }

    /// <summary>
    /// One tier: its Play Games ID and the progress value needed to reach it.
    /// </summary>
    class AchievementID
    {
        public string id;
        public int value;

        public AchievementID(string id, int value)
        {
            this.id = id;
            this.value = value;
        }
    }
}
