/*
 * Schedules local notifications when the app goes to the background and cancels them at start and
 * when it returns to the foreground. Awake keeps the first instance in the static Instance and
 * destroys any later duplicate. On pause, three notifications are scheduled: job finished, daily
 * reward and a two-day reminder. Resuming cancels those same three, so they don't fire while the
 * game is open.
 */
using System;
using UnityEngine;

public class NotificationsManager : MonoBehaviour
{
    /// <summary>
    /// Each member's numeric value is the notification id, so scheduling and cancelling with the
    /// same member target the same notification.
    /// </summary>
    public enum NotificationID
    {
        UNA_MISION_NUEVA,
        TRABAJO_TERMINADO,
        DAILY_REWARD,
        DOS_DIAS_SIN_JUGAR,
    }

    public static NotificationsManager Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        CancelNotification(NotificationID.TRABAJO_TERMINADO);
        CancelNotification(NotificationID.DAILY_REWARD);
        CancelNotification(NotificationID.DOS_DIAS_SIN_JUGAR);
    }

    // cuando el juego está en segundo plano (minimizado) enviamos una notificación
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // workedTime is treated as hours and floored to seconds, e.g. 0.5 gives 1800.
            SendNotification(
                "Medieval Clicker",
                "Job done! Loads of gold are waiting for you!",
                Mathf.FloorToInt(GlobalManager.Instance.blacksmith.workedTime * 3600),
                NotificationID.TRABAJO_TERMINADO);

            // daily reward
            string lastRewardTimeString = SingletonScriptableObject<DataManager>.Instance.GetLastRewardTime();
            // An empty saved time counts as now, which schedules the reward a full 86400 seconds
            // ahead.
            DateTime lastRewardTime = lastRewardTimeString == string.Empty ? System.DateTime.Now : System.DateTime.Parse(lastRewardTimeString);
            DateTime currentTime = System.DateTime.Now;
            int compareTimes = System.DateTime.Compare(lastRewardTime, currentTime);
            // Skips the reward notification when the saved time is later than now.
            if (compareTimes <= 0)
            {
                TimeSpan diffOfTime = currentTime.Subtract(lastRewardTime);
                int secondsSinceReward = Mathf.RoundToInt((float)diffOfTime.TotalSeconds);
                // Example: reward claimed 10 hours ago gives 36000 seconds elapsed, so 50400
                // remain; after a day or more it fires in 100 seconds.
                long secondsUntilReward = diffOfTime.TotalDays < 1 ? 86400 - secondsSinceReward : 100; // 100 second after TimeToReward (for example: user close app at 11:59:50pm --> notification arrives at 00:00 and 00:00:50)
                SendNotification(
                    "Medieval Clicker",
                    "Your daily reward is ready to be opened!",
                    secondsUntilReward,
                    NotificationID.DAILY_REWARD);
            }

            // 172800 seconds is two days.
            SendNotification(
                "Medieval Clicker",
                "Lets forge some epic weapons!",
                172800L,
                NotificationID.DOS_DIAS_SIN_JUGAR);
        }
        else
        {
            // cuando el juego está en primer plano (abierto), cancelamos la notificación (si hay)
            CancelNotification(NotificationID.TRABAJO_TERMINADO);
            CancelNotification(NotificationID.DAILY_REWARD);
            CancelNotification(NotificationID.DOS_DIAS_SIN_JUGAR);
        }
    }

    public void RegisterNotification()
    {
    }

    public void SendNotification(string title, string text, long timeToAppear, NotificationID ID)
    {
        LocalNotification.SendNotification(
            (int)ID,
            timeToAppear,
            title,
            text,
            new Color32(79, 49, 47, 0),
            true,
            true,
            true,
            "app_icon",
            LocalNotification.NotificationExecuteMode.Inexact);
    }

    public void CancelNotification(NotificationID ID)
    {
        LocalNotification.CancelNotification((int)ID);
    }
}
