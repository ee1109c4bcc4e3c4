/*
 * Shows the rewardedVideo placement of Unity Ads and passes the outcome to per-call callbacks and
 * to shared events. RewardVideo stores the reward and skipped actions and a tag in fields, which
 * HandleShowResult reads when the ad ends, so only the latest request's callbacks are kept. If the
 * placement is not ready, nothing is shown and neither callback runs.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

[CreateAssetMenu(fileName = "UnityAdsManager", menuName = "ScriptableObjects/Managers/UnityAdsManager")]
public class UnityAdsManager : SingletonScriptableObject<UnityAdsManager>
{
    public delegate void OnAdsEvent(string id);
    private System.Action reward;
    private System.Action skipped;
    private string tag;

    public OnAdsEvent onAdRequested;
    public OnAdsEvent onAdCompleted;
    public OnAdsEvent onAdSkipped;
    public OnAdsEvent onAdFailed;

    public void RewardVideo(Action reward, Action skipped, string tag)
    {
        // A null or whitespace tag becomes "default"; for example "  " trims to length 0 and is
        // replaced.
        if(tag == null || tag.Trim().Length == 0)
        {
            tag = "default";
        }
        this.tag = tag;
        this.reward = reward;
        this.skipped = skipped;
        ShowRewardedAd(tag);
    }

    private void ShowRewardedAd(string tag)
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            if(onAdRequested != null)
            {
                onAdRequested.Invoke(tag);
            }
            var options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        // Finished raises onAdCompleted and then calls reward. Skipped and Failed each raise their
        // own event and then call skipped, so a failed ad reaches the caller the same way as a
        // skip.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if(onAdCompleted != null)
                {
                    onAdCompleted.Invoke(tag);
                }
                reward();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                if (onAdSkipped != null)
                {
                    onAdSkipped.Invoke(tag);
                }
                skipped();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                if (onAdFailed != null)
                {
                    onAdFailed.Invoke(tag);
                }
                skipped();
                break;
        }
    }

    public bool isVideoReady()
    {
        // The same readiness check ShowRewardedAd makes, so callers can test it before calling
        // RewardVideo.
        return Advertisement.IsReady("rewardedVideo");
    }
}
