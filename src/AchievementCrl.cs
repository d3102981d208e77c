/*
 * Awake registers one listener for each configured mission and achievement that names an event,
 * plus an answer to the notification request and listeners for the two claim events. Each game
 * event raises a saved count, schedules a save and recomputes both "something to claim" flags. The
 * last pair of flags is cached, so OnUpdateNotify fires only on a change, never on every event.
 * The progress and reward getters read the config and the save on each call and hold no state of
 * their own.
 */
using System.Collections.Generic;
using UnityEngine;
using ZMCConst;

/// <summary>
/// Counts the missions and achievements: each one counts the game event its config names
/// (eventName), a mission up to its target. Answers AskForNotification with
/// {achievementNotify, missionNotify} (something to claim) and fires OnUpdateNotify when that
/// changes. Made on demand.
/// </summary>
public class AchievementCrl : MonoBehaviour
{
    public static AchievementCrl Ins
    {
        get { return AutoGenManagers<AchievementCrl>.Ins; }
    }

    /// <summary>
    /// Both start false, so the first OnUpdateNotify fires only once a flag first turns true.
    /// </summary>
    bool lastAchievementNotify;
    bool lastMissionNotify;

    void Awake()
    {
        // The handler builds a new array on each request, so it never returns the cached flags.
        Req.Ins.RegisterHandle(GameEvent.AskForNotification.ToString(), (data) => GetNotification(), gameObject);
        foreach (Mission mission in GetMissionCfg().listMission)
        {
            if (string.IsNullOrEmpty(mission.eventName))
            {
                continue;
            }
            // The ID and target are copied into locals so the listener uses them without looking
            // the mission up again.
            MissionID missionID = mission.missionID;
            int target = mission.target;
            Evt.Ins.AutoRegister(mission.eventName, (obj) =>
            {
                MissionSave missionSave = PlayerSave.Ins.GetPlayerMission(missionID);
                // Missions stop counting at their target. With a target of 5 and a count of 5,
                // later events change nothing and save nothing.
                if (missionSave.GetCount() < target)
                {
                    missionSave.IncreaseCount(1);
                    OnProgress();
                }
            }, gameObject);
        }
        foreach (Achievement achievement in GetAchievementCfg().listAchievements)
        {
            if (string.IsNullOrEmpty(achievement.eventName))
            {
                continue;
            }
            AchievementID achieveID = achievement.achieveID;
            Evt.Ins.AutoRegister(achievement.eventName, (obj) =>
            {
                // Achievements have no cap, because later tiers may need higher counts.
                PlayerSave.Ins.GetPlayerAchievement(achieveID).IncreaseCount(1);
                OnProgress();
            }, gameObject);
        }
        // A claim can clear a flag, so both are recomputed after a claim even though no count
        // changed.
        Evt.Ins.AutoRegister(GameEvent.OnClaimedMission.ToString(), (obj) => UpdateNotify(), gameObject);
        Evt.Ins.AutoRegister(GameEvent.OnClaimedAchievement.ToString(), (obj) => UpdateNotify(), gameObject);
    }

    MissionCfg GetMissionCfg()
    {
        return GameUtil.Ins.GetCfg<MissionCfg>(ObjID.MissionCfg);
    }

    AchievementCfg GetAchievementCfg()
    {
        return GameUtil.Ins.GetCfg<AchievementCfg>(ObjID.AchievementCfg);
    }

    void OnProgress()
    {
        PlayerSave.Ins.ScheduleSave();
        UpdateNotify();
    }

    void UpdateNotify()
    {
        object[] notify = GetNotification();
        bool achievementNotify = (bool)notify[0];
        bool missionNotify = (bool)notify[1];
        // For example, with both flags false, a mission that reaches its target gives (false,
        // true), which differs, so the event fires once. The next event gives the same pair and
        // fires nothing.
        if (achievementNotify != lastAchievementNotify || missionNotify != lastMissionNotify)
        {
            lastAchievementNotify = achievementNotify;
            lastMissionNotify = missionNotify;
            Evt.Ins.Fire(GameEvent.OnUpdateNotify.ToString(), notify);
        }
    }

    object[] GetNotification()
    {
        bool achievementNotify = false;
        foreach (Achievement achievement in GetAchievementCfg().listAchievements)
        {
            AchievementSave save = PlayerSave.Ins.GetPlayerAchievement(achievement.achieveID);
            // With |=, the flag is true when any achievement has a claimable next tier.
            achievementNotify |= achievement.IsCanClaim(save.GetCount(), save.GetReceiveCount());
        }
        bool missionNotify = false;
        foreach (Mission mission in GetMissionCfg().listMission)
        {
            missionNotify |= IsClaimable(mission.missionID);
        }
        return new object[] { achievementNotify, missionNotify };
    }

    public float GetCompleteRatio(MissionID missionID)
    {
        Mission mission = GetMissionCfg().GetMission(missionID);
        int count = PlayerSave.Ins.GetPlayerMission(missionID).GetCount();
        // A target of zero or less counts as complete, which also avoids dividing by zero. With a
        // count of 3 and a target of 4, the ratio is 0.75.
        return mission.target <= 0 ? 1f : Mathf.Clamp01(count / (float)mission.target);
    }

    public bool IsClaimable(MissionID missionID)
    {
        Mission mission = GetMissionCfg().GetMission(missionID);
        MissionSave missionSave = PlayerSave.Ins.GetPlayerMission(missionID);
        // Once a mission is claimed, it is never claimable again, whatever its count.
        return !missionSave.IsClaim() && missionSave.GetCount() >= mission.target;
    }

    /// <summary>
    /// x: the count so far, y: the count of the next tier to claim (the last tier once all are
    /// claimed).
    /// </summary>
    public Vector2Int GetAchievementProgress(AchievementID achieveID)
    {
        Achievement achievement = GetAchievementCfg().GetAchievement(achieveID);
        AchievementSave save = PlayerSave.Ins.GetPlayerAchievement(achieveID);
        // With 3 tiers and all 3 claimed, min(3, 2) gives tier 2, the last one. With no tiers, the
        // result is -1, and the next line turns that into a target of 0.
        int tier = Mathf.Min(save.GetReceiveCount(), achievement.listBonusGold.Count - 1);
        int target = tier < 0 ? 0 : achievement.listBonusGold[tier].x;
        return new Vector2Int(save.GetCount(), target);
    }

    public float GetCompleteRatio(AchievementID achieveID)
    {
        Vector2Int progress = GetAchievementProgress(achieveID);
        // A target of zero, which happens when there are no tiers, gives 1. With a count of 7 and
        // a next tier at 10, the ratio is 0.7.
        return progress.y <= 0 ? 1f : Mathf.Clamp01(progress.x / (float)progress.y);
    }

    /// <summary>
    /// The coin of the next tier to claim, -1 when every tier is claimed.
    /// </summary>
    public int GetCurAchiRewardCoin(AchievementID achieveID)
    {
        Achievement achievement = GetAchievementCfg().GetAchievement(achieveID);
        // The claimed count is also the index of the next tier to pay, since tiers are claimed in
        // order.
        int claimed = PlayerSave.Ins.GetPlayerAchievement(achieveID).GetReceiveCount();
        if (achievement.IsClaimedAll(claimed))
        {
            return -1;
        }
        return achievement.listBonusGold[claimed].y;
    }
}
