// The start: scene1's mission rows, in its plainest working form. Panels rest where the scripts' own tweens send them
// when hidden; buttons carry the handler their NGUI onClick would run.
using System.Linq;
using UnityEngine;

public static partial class SceneBuilder
{
    static void BuildMissions()
    {
        GameObject panel = gm._missionsPanel = O("_missionsPanel", ui, -1200, 0);
        tm._missionsPanel = panel.AddComponent<UIPanel>();
        // The list: rows from the top of the screen down, as many as the screen holds.
        tm._missionsGrid = O<UIGrid>("_missionsGrid", panel, 0, 1050);
        tm._missionsGrid.arrangement = UIGrid.Arrangement.Vertical;
        tm._missionsGrid.cellHeight = 50f;
        tm._czysciec = O("_czysciec", panel, 5000, 0).transform;
        tm._newLabelOnDailyButton = Spr("_newLabelOnDailyButton", gm._menuPanel.gameObject, "new_missions").gameObject;
        tm._newLabelOnDailyButton.SetActive(false);

        // Toasts: they slide in from off screen and back out.
        GameObject toasts = O("toasts", top, 1000, 0);
        tm._newCoinsPopup = Toast("_newCoinsPopup", toasts, -2000, -80, "coin");
        tm._newGreenShamrocksPopup = Toast("_newGreenShamrocksPopup", toasts, -2000, -200, "item_8");
        tm._newGoldenShamrocksPopup = Toast("_newGoldenShamrocksPopup", toasts, -2000, -200, "item_9");
        tm._newGuardsPopup = Toast("_newGuardsPopup", toasts, -2000, -200, "item_7");
        tm._newMissionPopup = Toast("_newMissionPopup", top, 1200, -80, "new_mission", "NEW MISSION");
        tm._newMissionsPopup = Toast("_newMissionsPopup", top, 1200, -80, "new_missions", "NEW MISSIONS");
        tm._missionCompletedPopup = Toast("_missionCompletedPopup", top, 1200, -80, "mission_completed", "MISSION COMPLETED");

        // The leaderboards hint on the summary: the first tap of its leaderboards button shows this icon for a while; a
        // second tap, on the button or the icon, opens the leaderboards panel.
        gm._leaderboardsSummaryIcon.AddComponent<UISprite>().spriteName = "leaderboards_icon";
        Btn(gm._leaderboardsSummaryIcon, gm, "GoToLeaderboardsSummary");

        int[] timed = { 8, 12, 13, 21, 25, 30, 31, 32, 35 };
        tm._missions = Enumerable.Range(0, 42).Select(i =>
        {
            string name = "Mission" + i.ToString("00");
            GameObject row = Btn(name, tm._missionsGrid.gameObject, tm, "ResolveClickOnMission");
            mission m = row.AddComponent<mission>();
            m.MissionID = i;
            m.MissionBaseName = name;
            m.MaximumProgressValue = i == 8 || i == 25 ? 3 : i == 12 || i == 13 ? 10 : i == 11 || i == 17 || i == 26 ? 5 : i == 14 || i == 18 || i == 27 ? 10
                : i == 15 || i == 19 || i == 28 ? 20 : i == 16 || i == 20 || i == 29 ? 40 : 1;
            m.CoinReward = 500;
            m.PresentReward = i == 8 ? 1 : 0;
            m.GreenShamrockReward = i == 12 ? 1 : 0;
            m.GoldShamrockReward = i == 13 ? 1 : 0;
            m.GuardReward = i == 25 ? 1 : 0;
            // Children: [0] the completed marker (tap to claim), [1] progress "n/max", [2] the cooldown cover of a
            // daily mission, or the reward on the others.
            Spr("claim", row, "claim_reward").gameObject.SetActive(false);
            Label("progress", row);
            if (!timed.Contains(i))
            {
                Label("reward", row, "+" + m.CoinReward);
                return row.transform;
            }
            GameObject cooldown = O("Cooldown", row, 0, 0, false);
            timedMission t = row.AddComponent<timedMission>();
            t._timeCounter = Label("timeCounter", cooldown);
            Btn("watchAd" + i, cooldown, tm, "ResolveWatchAdToActivate").GetComponent<Button>().argument = row;
            Btn("watchVideo" + i, cooldown, gm, "RequestRewardBasedVideoButton").GetComponent<Button>().argument = row;
            t._coinRewardText = Label("reward", row, "+" + m.CoinReward);
            t._progressBar = O<UIProgressBar>("progressBar", row);
            t._daily = true;
            t._rewardBasedOnProgress = i == 8;
            t._cooldownBg = cooldown;
            t._saveStringId = "mission_cooldown_" + i;
            t._cooldownHours = 24;
            t._lm = lm;
            t._mission = m;
            if (i >= 30 && i <= 32)
            {
                randomMission r = row.AddComponent<randomMission>();
                t._randomMissionBool = true;
                t._randomMission = r;
                r._oneBoost = i == 30;
                r._twoBoosts = i == 31;
                r._threeBoosts = i == 32;
                r._randomMissionStringID = "random_mission_" + i;
                r._chosenLevelStringID = "random_level_" + i;
                r._chosenBoost1StringID = "random_boost1_" + i;
                r._chosenBoost2StringID = "random_boost2_" + i;
                r._chosenBoost3StringID = "random_boost3_" + i;
                r._description = Label("description", row);
                r._boost1sprite = Spr("boost1", row);
                r._boost2sprite = Spr("boost2", row);
                r._boost3sprite = Spr("boost3", row);
                r._timedMission = t;
                r.lmanager = lm;
                r._tm = tm;
            }
            if (i == 35)
            {
                randomMission2 r = row.AddComponent<randomMission2>();
                t._randomMission2Bool = true;
                t._randomMission2 = r;
                r._randomMissionStringID = "random2_mission";
                r._chosenNumberStringID = "random2_number";
                r._chosenNomberofTimesStringID = "random2_times";
                r._description = Label("description", row);
                r._icon = Spr("icon", row);
                r._timedMission = t;
                r._mission = m;
                r.lmanager = lm;
                r._tm = tm;
                r._spawner = sp;
            }
            return row.transform;
        }).ToArray();
    }

    /// <summary>A toast: child 0 its icon, child 1 its label (the code writes "+n" there).</summary>
    static GameObject Toast(string name, GameObject parent, float x, float y, string icon, string text = "")
    {
        GameObject g = O(name, parent, x, y);
        Spr("icon", g, icon);
        Label("label", g, text);
        return g;
    }
}
