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
        tm._missionsGrid = O<UIGrid>("_missionsGrid", panel);
        tm._missionsGrid.arrangement = UIGrid.Arrangement.Vertical;
        tm._missionsGrid.cellHeight = 100f;
        tm._czysciec = O("_czysciec", panel, 5000, 0).transform;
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
            O("claim", row, 0, 0, false);
            Label("progress", row);
            if (!timed.Contains(i)) return row.transform;
            GameObject cooldown = O("Cooldown", row, 0, 0, false);
            Btn("watchAd" + i, cooldown, tm, "ResolveWatchAdToActivate").GetComponent<Button>().argument = row;
            timedMission t = row.AddComponent<timedMission>();
            t._daily = true;
            t._cooldownBg = cooldown;
            t._saveStringId = "mission_cooldown_" + i;
            t._cooldownHours = 24;
            t._lm = lm;
            t.GetType().GetField("_mission", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)?.SetValue(t, m);
            if (i >= 30 && i <= 32)
            {
                randomMission r = row.AddComponent<randomMission>();
                t._randomMissionBool = true;
                r._oneBoost = i == 30;
                r._twoBoosts = i == 31;
                r._threeBoosts = i == 32;
                r._randomMissionStringID = "random_mission_" + i;
                r._chosenLevelStringID = "random_level_" + i;
                r._chosenBoost1StringID = "random_boost1_" + i;
                r._chosenBoost2StringID = "random_boost2_" + i;
                r._chosenBoost3StringID = "random_boost3_" + i;
                r._timedMission = t;
                r.lmanager = lm;
                r._tm = tm;
            }
            if (i == 35)
            {
                randomMission2 r = row.AddComponent<randomMission2>();
                t._randomMission2Bool = true;
                r._randomMissionStringID = "random2_mission";
                r._chosenNumberStringID = "random2_number";
                r._chosenNomberofTimesStringID = "random2_times";
                r._timedMission = t;
                r._mission = m;
                r.lmanager = lm;
                r._tm = tm;
                r._spawner = sp;
            }
            return row.transform;
        }).ToArray();
    }
}
