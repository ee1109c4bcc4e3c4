/*
 * Static helpers that each build a dictionary of named parameters and send it as one Unity
 * Analytics custom event through LogCustomEvent. Each helper fixes both the event name and the
 * parameter keys, so whoever reads the collected data depends on these exact strings. Callers
 * supply only the values, and no method keeps any state between calls.
 */
using UnityEngine.Analytics;
using System.Collections.Generic;

public class AnalyticsHelper : UnityEngine.MonoBehaviour {

    public static void TutorialStepCompleted(int step) {
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("phase_tutorial", step);
        LogCustomEvent("TutorialStepCompleted", data);
    }

    /// <summary>
    /// Ten parameters go into a single event. Phase and prestige are sent as given. The upgrade
    /// values are sent under keys ending in _lvl, and gems is the only float.
    /// </summary>
    public static void PhaseCompleted(int phase, int prestige, int material, int hammer, int criticalProb, int criticalMult, int warehouse, int goldPerHour, int workedTime, float gems) {
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("phase", phase);
        data.Add("prestige", prestige);
        data.Add("material_lvl", material);
        data.Add("hammer_lvl", hammer);
        data.Add("critical_prob_lvl", criticalProb);
        data.Add("critical_mult_lvl", criticalMult);
        data.Add("warehouse_lvl", warehouse);
        data.Add("gold_per_hour_lvl", goldPerHour);
        data.Add("worked_time_lvl", workedTime);
        data.Add("gems", gems);
        LogCustomEvent("PhaseCompleted", data);
    }

    public static void BossMissionFailed(int phase) {
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("phase", phase);
        LogCustomEvent("BossMissionFailed", data);
    }

    /// <summary>
    /// A null name is still added to the dictionary as-is, because Dictionary.Add accepts null
    /// values.
    /// </summary>
    public static void MissionCompleted(string name, bool read) {
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("mission_name", name);
        data.Add("read", read);
        LogCustomEvent("MissionCompleted", data);
    }

    public static void PotionUsed(string name) {
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("potion_name", name);
        LogCustomEvent("PotionUsed", data);
    }

    public static void LegendaryUnlocked(int phase) {
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("phase", phase);
        LogCustomEvent("LegendaryUnlocked", data);
    }

    public static void GoldPerHourDuplicated(bool videoCompleted) {
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("video_completed", videoCompleted);
        LogCustomEvent("GoldPerHourDuplicated", data);
    }

    /// <summary>
    /// The event is logged as "SoundAndMusicVolumes", not under this method's name, so search for
    /// that string when reading the data.
    /// </summary>
    public static void SoundAndMusicAfterPhase(int phase, float soundVolume, float musicVolume) {
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("phase", phase);
        data.Add("sound_volume", soundVolume);
        data.Add("music_volume", musicVolume);
        LogCustomEvent("SoundAndMusicVolumes", data);
    }

    /// <summary>
    /// The key "withGems" is camel case, unlike the snake case keys used by most other events.
    /// SkinBought uses the same key.
    /// </summary>
    public static void RouletteUsed(int phase, bool withGems){
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("phase", phase);
        data.Add("withGems", withGems);
        LogCustomEvent("RouletteUsed", data);
    }

    public static void VideoRequested(string videoType) {
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("video_type", videoType);
        LogCustomEvent("VideoRequested", data);
    }

    public static void SkinBought(string skinName, bool withGems){
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("skin_name", skinName);
        data.Add("withGems", withGems);
        LogCustomEvent("SkinBought", data);
    }

    public static void GameRated(bool value) {
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("value", value);
        LogCustomEvent("GameRated", data);
    }

    /// <summary>
    /// There are no arguments, so the event carries a constant "value" of true.
    /// WeaponUnlockedWithGems follows the same pattern.
    /// </summary>
    public static void TwitterClicked() {
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("value", true);
        LogCustomEvent("TwitterClicked", data);
    }

    public static void WeaponUnlockedWithGems() {
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("value", true);
        LogCustomEvent("WeaponUnlockedWithGems", data);
    }

    public static void SpecialMaterialDiscovered(string name) {
        Dictionary<string, System.Object> data = new Dictionary<string, object>();
        data.Add("special_name", name);
        LogCustomEvent("SpecialMaterialDiscovered", data);
    }

    /// <summary>
    /// Every helper reaches Analytics.CustomEvent only through here. The AnalyticsResult it returns
    /// is discarded, so callers never learn whether the event was accepted.
    /// </summary>
    private static void LogCustomEvent(string eventName, Dictionary<string, System.Object> eventData) {
        Analytics.CustomEvent(eventName, eventData);
    }
}
