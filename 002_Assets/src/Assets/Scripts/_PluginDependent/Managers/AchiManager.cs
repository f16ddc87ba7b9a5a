/*
 * Tracks achievement progress, saves it in PlayerPrefs and reports it to the gaming network chosen
 * by AppManager.gamingNetwork. Awake builds a fixed table of fifteen entries, indexes it by keyId
 * and restores saved progress. Gameplay changes progress through SetAchi, AddAchi and AddCounter.
 * CheckAchi turns the current level's results into progress and then calls CheckStateAchi, which
 * reports active entries whose progress rose since their last report. SendAchi sends a percentage,
 * stops sending once an entry is complete and saves the state. The static SendScore and ResetAchi
 * need no instance, and _OnAchievementsLoaded pushes local progress the network's loaded list
 * lacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[AddComponentMenu("Black Fox/Managers/Achievement Manager")]
public partial class AchiManager : MonoBehaviour
{
    /// <summary>
    /// stateComplete is current progress and stateCompleteBefore the progress last reported or
    /// loaded. isSubActive tells whether SendAchi may still send the entry. Entries flagged
    /// multiAchievement form a series keyed base_1, base_2 and so on, which ModAchi updates
    /// together when called with the base name.
    /// </summary>
    [Serializable]
    class Achievement
    {
        public bool isActive;
        public string name;
        public string keyId;
        public string gameCenterId;
        public string crystalId;
        public string description;
        public int stateCompleteMax;
        public bool multiAchievement;

        [HideInInspector]
        public int stateComplete;
        [HideInInspector]
        public int stateCompleteBefore;
        [HideInInspector]
        public bool isSubActive;

        [System.NonSerialized]
        private static bool __doReset;

        /// <summary>
        /// New entries start with zero progress and sending enabled.
        /// </summary>
        public Achievement(bool isActive, string name, string keyId, string gameCenterId, string crystalId, string description, int stateCompleteMax, bool multiAchievement)
        {
            isSubActive = true;

            this.isActive = isActive;
            this.name = name;
            this.keyId = keyId;
            this.gameCenterId = gameCenterId;
            this.crystalId = crystalId;
            this.description = description;
            this.stateCompleteMax = stateCompleteMax;
            this.multiAchievement = multiAchievement;
        }

        /// <summary>
        /// Example: with stateCompleteMax 1000, a stateComplete of 1200 counts as complete. Setting
        /// true jumps progress to the maximum; setting false zeroes it.
        /// </summary>
        public virtual bool isComplete
        {
            get
            {
                return (stateComplete >= stateCompleteMax);
            }
            set
            {
                if (value)
                    stateComplete = stateCompleteMax;
                else
                    stateComplete = 0;
            }
        }
    }

    /// <summary>
    /// Set only in Start for the two GAME_CENTER networks; otherwise it stays null, and SendScore
    /// skips null ids.
    /// </summary>
    [NonSerialized]
    public static string summaryLeaderboardId;

    /// <summary>
    /// These initializers call GetAchiPrefix when the type is first initialized, before any Awake
    /// runs.
    /// </summary>
    [NonSerialized]
    public static string location1LeaderboardId = PluginTools.GetAchiPrefix() + "score_location_1";
    [NonSerialized]
    public static string location2LeaderboardId = PluginTools.GetAchiPrefix() + "score_location_2";
    [NonSerialized]
    public static string location3LeaderboardId = PluginTools.GetAchiPrefix() + "score_location_3";
    [NonSerialized]
    public static string location4LeaderboardId = PluginTools.GetAchiPrefix() + "score_location_4";

    [Serializable]
    public class SummaryLeaderboard
    {
        [NonSerialized]
        public static string gameCenterId = "score_total";
        [NonSerialized]
        public static string crystalId = "2834609686";
    }

    /// <summary>
    /// Saved keys have the form "Achievements/&lt;keyId&gt;/state", for example
    /// "Achievements/score_1/state".
    /// </summary>
    private string saveKey = "Achievements/";

    /// <summary>
    /// Holds the table of the instance whose Awake ran last, so the static ResetAchi can reach it.
    /// </summary>
    [NonSerialized]
    private static Achievement[] static_achi;

    private Achievement[] achi;
    private Dictionary<string, Achievement> achiDict;

    private float explosiveTime;

    /// <summary>
    /// Per-key tallies filled by AddCounter. Only destroyExplosiveWoodBox is registered, and
    /// CheckAchi adds its value to the achievement of the same key.
    /// </summary>
    private Dictionary<string, int> counter;

    public virtual void Awake()
    {
        string achiPrefix = PluginTools.GetAchiPrefix();

        achi = new Achievement[15];
        // The four score entries share the base "score" and are all multiAchievement, so
        // SetAchi("score", n) writes n into each one not yet complete.
        achi[0] = new Achievement(true, "takeOff", "score_1", achiPrefix + "score_1", "2841555285", "You have got 1,000 points", 1000, true);
        achi[1] = new Achievement(true, "flyingWindmill", "score_2", achiPrefix + "score_2", "2841584775", "You have got 10,000 points", 10000, true);
        achi[2] = new Achievement(true, "gyrocopter", "score_3", achiPrefix + "score_3", "2841607352", "You have got 50,000 points", 50000, true);
        achi[3] = new Achievement(true, "masterOfSkies", "score_4", achiPrefix + "score_4", "2841694002", "You have got 70,000 points", 70000, true);
        achi[4] = new Achievement(true, "rookie", "catch_1", achiPrefix + "catch_1", "2860583357", "You have caught 10 targets", 10, true);
        achi[5] = new Achievement(true, "clever", "catch_2", achiPrefix + "catch_2", "2860699058", "You have caught 50 targets", 50, true);
        achi[6] = new Achievement(true, "masterful", "catch_3", achiPrefix + "catch_3", "2860679294", "You have caught 100 targets", 100, true);
        achi[7] = new Achievement(true, "sly", "catch_4", achiPrefix + "catch_4", "2860580628", "You have caught 200 targets", 200, true);

        achi[8] = new Achievement(true, "bombsAway", "destroyExplosiveWoodBox", achiPrefix + "destroy_explosive", "3681022976", "You have detonated 30 crates of explosives!", 30, false);


        // These keyIds embed the location name exactly, spaces included, because CheckAchi builds
        // "locationComplete_" and "star_" plus the name from the levels table.
        achi[9] = new Achievement(true, "forestFlightComplete", "locationComplete_Forest glade", achiPrefix + "location_1_complete", "3050308742", "You have completed the Forest", 1, false);
        achi[10] = new Achievement(true, "stealthBomberComplete", "locationComplete_Chickyard", achiPrefix + "location_2_complete", "3050274893", "You have completed the Chickyard", 1, false);
        achi[11] = new Achievement(true, "waterWingsComplete", "locationComplete_Pond", achiPrefix + "location_3_complete", "3050421097", "You have completed the Pond", 1, false);


        achi[12] = new Achievement(true, "forestFlightPerfect", "star_Forest glade", achiPrefix + "location_1_perfect", "2878256094", "You have got three stars in all levels of Forest Glade", 63, false);
        achi[13] = new Achievement(true, "stealthBomberPerfect", "star_Chickyard", achiPrefix + "location_2_perfect", "2878497224", "You have got three stars in all levels of Chickyard", 63, false);
        achi[14] = new Achievement(true, "waterWingsPerfect", "star_Pond", achiPrefix + "location_3_perfect", "2878492400", "You have got three stars in all levels of Pond", 63, false);



        achiDict = new Dictionary<string, Achievement>();
        counter = new Dictionary<string, int>();
        static_achi = achi;

        counter.Add("destroyExplosiveWoodBox", 0);

        // Dictionary.Add throws on a repeated keyId, so every keyId must be unique.
        for (int i = 0; i < achi.Length; i++)
            achiDict.Add(achi[i].keyId, achi[i]);

        for (int i = 0; i < achi.Length; i++)
        {
            // stateCompleteBefore is set to the loaded value, so only progress gained after
            // loading gets reported.
            if (PlayerPrefs.HasKey(saveKey + achi[i].keyId + "/state"))
            {
                achi[i].stateComplete = PlayerPrefs.GetInt(saveKey + achi[i].keyId + "/state");
                achi[i].stateCompleteBefore = achi[i].stateComplete;
            }

            // Entries already complete from saved data are never sent again.
            if (achi[i].isComplete)
                achi[i].isSubActive = false;
        }
    }

    public virtual void Start()
    {
        Messenger.instance.Listen("ui", this);

        GamingNetwork gamingNetwork = AppManager.gamingNetwork;
        if (gamingNetwork == GamingNetwork.GAME_CENTER || gamingNetwork == GamingNetwork.GAME_CENTER_2)
            summaryLeaderboardId = PluginTools.GetAchiPrefix() + SummaryLeaderboard.gameCenterId;
    }

    /// <summary>
    /// Example: score_3 has max 50000. If its progress rose to 12000, it is reported as 24%. Values
    /// above the maximum are clamped to 100.
    /// </summary>
    public virtual void CheckStateAchi()
    {
        float stateComplete = 0f;
        float stateCompleteMax = 0f;

        for (int i = 0; i < achi.Length; i++)
            if (achi[i].isActive && achi[i].stateComplete > achi[i].stateCompleteBefore)
            {
                achi[i].stateCompleteBefore = achi[i].stateComplete;

                stateComplete = achi[i].stateComplete;
                stateCompleteMax = achi[i].stateCompleteMax;

                // An entry with a zero maximum still gets stateCompleteBefore updated but is never
                // sent.
                if (achi[i].stateCompleteMax != 0)
                    SendAchi(achi[i], Mathf.Clamp(stateComplete / stateCompleteMax * 100, 0, 100));
            }
    }

    public virtual void SetAchi(string achiName, int val)
    {
        ModAchi(achiName, val, false);
    }

    public virtual void AddAchi(string achiName)
    {
        ModAchi(achiName, 1, true);
    }

    public virtual void AddAchi(string achiName, int plusValue)
    {
        ModAchi(achiName, plusValue, true);
    }

    /// <summary>
    /// Looks up the exact key first, then the key with "_1" appended. add=false overwrites progress
    /// and add=true increments it. Complete or inactive entries are left unchanged. A name found
    /// under neither form, such as one with no table entry, is ignored.
    /// </summary>
    private void ModAchi(string achiName, int plusValue, bool add)
    {
        Achievement ar = null;
        if (achiDict.TryGetValue(achiName, out ar))
        {
            if (!ar.isComplete && ar.isActive)
                if (add)
                    ar.stateComplete = ar.stateComplete + plusValue;
                else
                    ar.stateComplete = plusValue;
        }
        else
            if (achiDict.TryGetValue(achiName + "_1", out ar))
            {
                if (!ar.isComplete && ar.isActive)
                    if (add)
                        ar.stateComplete = ar.stateComplete + plusValue;
                    else
                        ar.stateComplete = plusValue;

                if (ar.multiAchievement)
                {
                    // Walks base_2 through base_9 and stops at the first missing key. Example:
                    // "score" updates score_1 to score_4, then stops at score_5.
                    for (int i = 2; i < 10; i++)
                        if (achiDict.TryGetValue(achiName + "_" + i, out ar))
                        {
                            // A non-multi entry ends the whole update at that point, leaving later
                            // entries in the series untouched.
                            if (!ar.multiAchievement)
                                return;

                            if (!ar.isComplete && ar.isActive)
                                if (add)
                                    ar.stateComplete = ar.stateComplete + plusValue;
                                else
                                    ar.stateComplete = plusValue;
                        }
                        else
                            break;
                }
            }
    }

    public virtual void CheckAchi()
    {
        // When isGameHipstarized is set, no achievement progress is recorded.
        if (AppManager.isGameHipstarized)
            return;

        string locationName = Managers.GetApp().GetNameLocationByNumber(Managers.GetApp().targetLoadLocationNum);

        GameObject fox = null;
        int starsInLocation = 0;

        // Example: a current time of 12.7 adds (int)17.3 = 17 to antiTimeExtra. A time of 45.2
        // adds 15 to timeExtra.
        if (Managers.GetLevel().GetCurrentTime() - 30 <= 0)
            AddAchi("antiTimeExtra", (int)(30 - Managers.GetLevel().GetCurrentTime()));
        else
            AddAchi("timeExtra", (int)(Managers.GetLevel().GetCurrentTime() - 30));

        if (Managers.GetApp().IsLocationComplete(Managers.GetApp().targetLoadLocationNum))
            AddAchi("locationComplete_" + locationName);

        if (Managers.GetLevel().isNoise && Managers.GetLevel().noiseSummary < 0.001f)
            AddAchi("zeroNoise");

        if (Managers.GetLevel().GetCurrentTime() < 1)
            AddAchi("lastSecond");

        fox = GameObject.FindWithTag("Fox");
        FoxAI foxAI;
        if (fox != null)
        {
            foxAI = fox.GetComponent<FoxAI>();
            if (foxAI.isPedantAchi)
                AddAchi("pedant");
        }

        // explosiveTime starts at 0 and is set by SetExplosiveTime. The bonus applies if that call
        // happened within the last second of level time.
        if (Time.timeSinceLevelLoad - explosiveTime <= 1)
            AddAchi("secondExplosive");


        SetAchi("score", (int)Managers.GetApp().GetTotalScore());
        // The counter is added as is; nothing here resets it, so repeated CheckAchi calls add the
        // running tally again.
        AddAchi("destroyExplosiveWoodBox", counter["destroyExplosiveWoodBox"]);

        Achievement ar = null;
        int starCounter = 0;
        int locationCompleteCounter = 0;

        // Each key of the levels table is a location name. A location counts when its star_ or
        // locationComplete_ entry is complete; a missing entry is logged and not counted.
        foreach (KeyValuePair<string, List<LevelInfoStruct>> keyPair in Managers.GetApp().levels)
        {
            if (achiDict.TryGetValue("star_" + keyPair.Key, out ar))
                starCounter += (ar.isComplete ? 1 : 0);
            else
                D.Log("error: achiDict.TryGetValue('star_' + keyPair.Key, ar) " + keyPair.Key);

            if (achiDict.TryGetValue("locationComplete_" + keyPair.Key, out ar))
                locationCompleteCounter += (ar.isComplete ? 1 : 0);
            else
                D.Log("error: achiDict.TryGetValue('locationComplete_' + keyPair.Key, ar) " + keyPair.Key);
        }

        // Only when every location in the levels table has its entry complete.
        if (starCounter >= Managers.GetApp().levels.Count)
            AddAchi("starAll");
        if (locationCompleteCounter >= Managers.GetApp().levels.Count)
            AddAchi("locationCompleteAll");

        CheckStateAchi();
    }

    /// <summary>
    /// Does the same as CheckStateAchi for a single key, and does nothing for unknown or inactive
    /// keys.
    /// </summary>
    public virtual void ChekOnlyAchi(string achiName)
    {
        float stateComplete = 0f;
        float stateCompleteMax = 0f;

        Achievement ar = null;
        if (achiDict.TryGetValue(achiName, out ar) && ar.isActive && ar.stateComplete > ar.stateCompleteBefore)
        {
            ar.stateCompleteBefore = ar.stateComplete;

            stateComplete = ar.stateComplete;
            stateCompleteMax = ar.stateCompleteMax;

            if (ar.stateCompleteMax != 0)
                SendAchi(ar, Mathf.Clamp(stateComplete / stateCompleteMax * 100, 0, 100));
        }
    }

    /// <summary>
    /// Saves stateComplete under the entry's key after each send, whatever the network. Entries
    /// with isSubActive false are neither sent nor saved.
    /// </summary>
    private void SendAchi(Achievement achievement, float percent)
    {
        if (achievement.isSubActive)
        {
            // Once a send carries a complete entry, this closes it to later sends.
            achievement.isSubActive = !achievement.isComplete;

            D.Log("[AchiManager] Send achi: " + achievement.name + " | " + achievement.gameCenterId + " | " + achievement.stateComplete + " of " + achievement.stateCompleteMax + " (" + percent + "%)");

            GamingNetwork gamingNetwork = AppManager.gamingNetwork;
            if (gamingNetwork == GamingNetwork.GAME_CENTER)
                GCManager.ReportProgress(achievement.gameCenterId, percent);
            else
                if (gamingNetwork == GamingNetwork.GAME_CENTER_2)
                {
                    GameCenterPlugin.PostAchievement(achievement.gameCenterId, percent);
                    if (achievement.isComplete)
                        new MessageOnAchievement(achievement.name, "newAchievement", string.Empty, "achi");
                }

            PlayerPrefs.SetInt(saveKey + achievement.keyId + "/state", achievement.stateComplete);
        }
    }

    /// <summary>
    /// Does nothing when isGameHipstarized is set or the id is null or empty. Networks other than
    /// the two GAME_CENTER values get nothing.
    /// </summary>
    public static void SendScore(string leaderboardId, long score)
    {
        if (AppManager.isGameHipstarized)
        {
            D.Log("[AchiManager] Sending score canceled. Reason: app is pirated");
            return;
        }

        if (!string.IsNullOrEmpty(leaderboardId))
        {
            D.Log("[AchiManager] Send " + score + " score points to " + leaderboardId + " leaderboard");

            GamingNetwork gamingNetwork = AppManager.gamingNetwork;
            if (gamingNetwork == GamingNetwork.GAME_CENTER)
                GCManager.ReportScore(leaderboardId, score);
            else if (gamingNetwork == GamingNetwork.GAME_CENTER_2)
                GameCenterPlugin.PostLocationScore(leaderboardId, score);
        }
    }

    /// <summary>
    /// Zeroes progress through isComplete = false, clears stateCompleteBefore and re-enables
    /// sending for each entry in static_achi, if Awake has filled it. It then asks the active
    /// network to reset its achievements.
    /// </summary>
    public static void ResetAchi()
    {
        if (static_achi != null)
            for (int i = 0; i < static_achi.Length; i++)
            {
                static_achi[i].isComplete = false;
                static_achi[i].stateCompleteBefore = 0;
                static_achi[i].isSubActive = true;
            }

        GamingNetwork gamingNetwork = AppManager.gamingNetwork;
        if (gamingNetwork == GamingNetwork.GAME_CENTER)
            GCManager.ResetAllAchievements();
        else if (gamingNetwork == GamingNetwork.GAME_CENTER_2)
            GameCenterPlugin.ResetAchievements();
    }

    public virtual void SetExplosiveTime()
    {
        explosiveTime = Time.timeSinceLevelLoad;
    }

    /// <summary>
    /// Keys not registered in counter are ignored.
    /// </summary>
    public virtual void AddCounter(string key)
    {
        int value = 0;
        if (counter.TryGetValue(key, out value))
        {
            counter[key] = value + 1;
            D.Log("Counter: " + key + "  :" + counter[key]);
        }
    }

    /// <summary>
    /// Matches each local entry to the loaded list by gameCenterId and never lowers remote
    /// progress. A remotely incomplete entry that is complete locally is posted as completed. A
    /// locally incomplete entry is posted only if its percentage beats the remote one.
    /// </summary>
    public virtual void _OnAchievementsLoaded(MessageOnAchievementsLoaded msg)
    {
        D.Log("[AchiManager] GameCenter achievements synchronized with in-game achievements");
        List<GameCenterAchievement> achievements = msg.achievements;

        foreach (Achievement a in achi)
        {
            bool isPaired = false;

            foreach (GameCenterAchievement gcA in achievements)
            {
                if (a.gameCenterId == gcA.identifier)
                {
                    isPaired = true;

                    if (a.isComplete && !gcA.completed)
                    {
                        GameCenterPlugin.PostAchievement(gcA.identifier);
                        D.Log("--[AchiManager] achievement " + gcA.identifier + " marked as completed.");
                    }
                    else if (!a.isComplete)
                    {
                        float percent = 0f;
                        // Example: 30 of 200 catches gives 15%, which is posted only if the remote
                        // value is below 15.
                        if (a.stateCompleteMax > 0)
                            percent = Mathf.Clamp((float)a.stateComplete / a.stateCompleteMax * 100, 0, 100);

                        if (percent > gcA.percentComplete)
                        {
                            GameCenterPlugin.PostAchievement(gcA.identifier, percent);
                            D.Log("--[AchiManager] achievement " + gcA.identifier + " updated to " + percent + "%");
                        }
                    }
                }
            }

            // A locally complete entry missing from the loaded list is posted as completed.
            if (!isPaired && a.isComplete)
            {
                GameCenterPlugin.PostAchievement(a.gameCenterId);
                D.Log("--[AchiManager] achievement (not paired) " + a.gameCenterId + " marked as completed.");
            }
        }
    }
}
