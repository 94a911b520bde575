// The start: scene1's level select, level tables, HUD, pause, summaries, tier selectors and boosts panel, in its plainest working form. Panels rest where the scripts' own tweens send them
// when hidden; buttons carry the handler their NGUI onClick would run.
using System.Linq;
using UnityEngine;

public static partial class SceneBuilder
{
    static void BuildLevels()
    {
        GameObject panel = O("levelsPanel", ui, 1280, 0);
        gm.levelsPanel = panel.transform;
        gm.levelsScrollView = O("levelsScrollView", panel).transform;
        gm.levelsScroller = gm.levelsScrollView;
        gm.grid = O("grid", gm.levelsScrollView.gameObject);
        UICenterOnChild center = gm.grid.AddComponent<UICenterOnChild>();
        center.enabled = false; // as BackToMenu leaves it: SelectLevel / BackToLevels switch it on with the grid
        lm.level = Enumerable.Range(0, 52).Select(i =>
        {
            GameObject t = O(i.ToString(), gm.grid, i * 400, 0);
            Btn(t, center, "CenterOn");
            UILabel locked = Label("lockedText", t);
            locked.gameObject.tag = "starDecount";
            Spr("0i", t, "level_" + i);
            foreach (string n in new[] { "01", "02", "03", "04", "m01", "m02", "m03", "specialText", "leaderboardsButton" }) Spr(n, t);
            Label("new_level_label", t, "NEW");
            Label("LevelBestScoreCount", t);
            return t.transform;
        }).ToArray();
        gm._leftButton = Btn("ScrollLeft", panel, gm, "ScrollLeft", -450, 0);
        gm._rightButton = Btn("ScrollRight", panel, gm, "ScrollRight", 450, 0);
        gm._leftButton.AddComponent<UILabel>().text = "<";
        gm._rightButton.AddComponent<UILabel>().text = ">";
        gm.startButton = Btn("StartGame", panel, gm, "StartGame", 0, -600).transform;
        gm.startButton.gameObject.AddComponent<UILabel>().text = "PLAY";
        lm._newLabelColor = Color.white;
        gm._MasterMode = true;   // master stars 5-7: the HUD, the summary, the silver-star counter and mission 25 show them
        gm.backButton_levels.SetActive(false);   // the boosts panel's back and play buttons: StartGame shows them
        gm.playButton_levels.SetActive(false);
        gm.backButton_upgrades.SetActive(false);   // the shop shows its own back button

        // The level tables: a level drops 36 + 4 per level of points (half on each side), so tapping one
        // side alone can push the bar past a line (1.55) even on level 0; level 50 drops 400, so its four
        // 30s and two 50s (scheme 11) fit in each side's share. Stars come at quarters of the total, the
        // master stars above it. Levels 2-49 take special-drop schemes 1-5, ten levels each (42-49 scheme 5):
        // item 6 doubles the scheme, and only 2, 4, 6, 8 and 10 (not under _level30) are schemes of a regular level.
        lm.levelStatus = new int[100];
        lm.levelDrop = Table(52, i => i == 50 ? 400 : 36 + 4 * i);
        lm.levelSpecialDrop = Table(52, i => i < 2 || i == 51 ? 0 : i == 50 ? 11 : 1 + (i - 2) / 10);
        lm.levelSpecialDropCurrent = (int[])lm.levelSpecialDrop.Clone();
        lm.levelMaxPoints = Table(52, i => lm.levelDrop[i] * 2);
        lm.level1StarPoints = Table(52, i => lm.levelDrop[i] / 4);
        lm.level2StarPoints = Table(52, i => lm.levelDrop[i] / 2);
        lm.level3StarPoints = Table(52, i => lm.levelDrop[i] * 3 / 4);
        lm.level4StarPoints = Table(52, i => lm.levelDrop[i]);
        lm.level5StarPoints = Table(52, i => lm.levelDrop[i] * 5 / 4);
        lm.level6StarPoints = Table(52, i => lm.levelDrop[i] * 3 / 2);
        lm.level7StarPoints = Table(52, i => lm.levelDrop[i] * 2);
    }

    static void BuildPlay()
    {
        GameObject hud = O("ingameHUD", ui);
        gm.ingameHUD = hud.transform;
        gm._hudContainer = O("_hudContainer", top, 0, 400);
        gm._hudContainerStatic = O("_hudContainerStatic", top, 0, 400);
        Btn("TogglePause", gm._hudContainer, gm, "TogglePause");
        Btn("TogglePause", gm._hudContainerStatic, gm, "TogglePause");
        gm._topNumber = Label("_topNumber", gm._hudContainer);
        gm._bottomNumber = Label("_bottomNumber", gm._hudContainer);
        gm._hudConsumablesContainer = O("_hudConsumablesContainer", hud, -660, -135, false);
        O<UIGrid>("consumablesGrid", gm._hudConsumablesContainer);
        gm.HudConsumableSprites = new[] { "6", "7", "8", "9", "13" }.Select(n => Spr("hudItem" + n, gm._hudConsumablesContainer, "item_" + n)).ToArray();
        gm._starsHud = Stars(gm._hudContainer, new[] { "star1", "star2", "star3", "star4", "m01", "m02", "m03" }, false);
        gm._starsStaticHud = Stars(gm._hudContainerStatic, new[] { "star1s", "star2s", "star3s" }, false);

        GameObject pause = gm.pauseScreen = O("pauseScreen", ui, 0, -2400);
        Spr("pauseTitle", pause, "pause_title");
        gm._pauseContainer = O("_pauseContainer", bottom, 0, -400);
        Btn("RestartLevel", gm._pauseContainer, gm, "RestartLevel");
        Btn("BackToLevels", gm._pauseContainer, gm, "BackToLevels");
        Btn("OpenDebugConsole", pause, gm, "OpenDebugConsole");   // DebugCompleteThisLevel unpauses and completes the level

        GameObject summary = gm.summaryScreen = O("summaryScreen", ui, 0, -2400);
        gm._summaryContainer = O("_summaryContainer", bottom, 0, -400);
        gm._summaryNextLevelButton = Btn("NextLevel", gm._summaryContainer, gm, "NextLevel");
        Btn("RestartLevel", gm._summaryContainer, gm, "RestartLevel");
        Btn("BackToLevels", gm._summaryContainer, gm, "BackToLevels");
        Btn("GoToLeaderboardsSummary", gm._summaryContainer, gm, "GoToLeaderboardsSummary");
        gm._starsSummary = Stars(summary, new[] { "star1", "star2", "star3", "star4", "m01", "m02", "m03" }, true);

        GameObject summaryStatic = gm.summaryScreenStatic = O("summaryScreenStatic", ui, 0, -2400);
        gm._summaryContainerStatic = O("_summaryContainerStatic", bottom, 0, -400);
        gm._summaryNextLevelButtonStatic = Btn("NextStaticLevel", gm._summaryContainerStatic, gm, "NextStaticLevel");
        Btn("BackToStatics", gm._summaryContainerStatic, gm, "BackToStatics");
        gm._starsStaticSummary = Stars(summaryStatic, new[] { "star1s", "star2s", "star3s" }, false);
        gm._spriteLost = new[] { O<UI2DSprite>("lost", summary), O<UI2DSprite>("lostStatic", summaryStatic) };
        gm._lostEn = S("lost_en");
        gm._lostPl = S("lost_pl");

        gm._SpecialLevelSelector_Speed = Selector("_SpecialLevelSelector_Speed", "StartSpeedBonus");
        gm._SpecialLevelSelector_Slow = Selector("_SpecialLevelSelector_Slow", "StartSlowBonus");

        // The boosts panel: slots a, b, c; boost icons named by their id; the consumables named by item id.
        GameObject boosts = gm._boostsPanel = O("_boostsPanel", ui, 1080, 0);
        sp._lastUsedContainer = O("_lastUsedContainer", boosts);
        sp._lastUsedContainerRandom = Btn("SetRandomBoosts", sp._lastUsedContainer, sp, "SetRandomBoosts");
        sp._lastUsedContainerLast = Btn("SetLastUsedBoosts", sp._lastUsedContainer, sp, "SetLastUsedBoosts");
        sp._slots = new[] { "a", "b", "c" }.Select(n =>
        {
            GameObject s = Btn(n, boosts, sp, "OpenSlot");
            s.AddComponent<UISprite>();
            O("frame", s);
            Spr("earn", s, "slot_earn_marker").gameObject.SetActive(false);
            Spr("new", s, "new_badge").gameObject.SetActive(false);
            return s;
        }).ToArray();
        // The slot sprites are the slots' own; an empty open slot shows the shop's item sprite 12, which is the base art.
        sp._boostSlotA = sp._slots[0].GetComponent<UISprite>();
        sp._boostSlotB = sp._slots[1].GetComponent<UISprite>();
        sp._boostSlotC = sp._slots[2].GetComponent<UISprite>();
        sp._boostBaseSprite = S("item_12");
        sp._boostOpenSprite = S("slot_open");
        sp._randomButtonSprite = S("slot_random");
        sp._namesContainer = O("_namesContainer", boosts);
        sp._slotAname = Label("_slotAname", sp._namesContainer);
        sp._slotBname = Label("_slotBname", sp._namesContainer);
        sp._slotCname = Label("_slotCname", sp._namesContainer);
        GameObject icons = sp._boostsContainer = O("_boostsContainer", boosts);
        sp._boosts = Enumerable.Range(1, 15).Select(i =>
        {
            GameObject b = Btn(i.ToString(), icons, sp, "SetBoost");
            b.AddComponent<UISprite>().spriteName = i == 7 ? "item_12" : "";
            Spr(i == 7 ? "clear" : "lock", b, i == 7 ? "clear_slot" : "padlock").gameObject.SetActive(false);
            Spr("new", b, "new_badge").gameObject.SetActive(false);
            return b;
        }).ToArray();
        sp._boostsGO = new[] { O("0", icons, 0, 0, false) }.Concat(sp._boosts).ToArray();
        gm.ConsumableCountOnBoosts = new[] { "6", "7", "8", "9", "13" }.Select(n =>
        {
            GameObject c = Btn(n, boosts, gm, "ResolveClickOnConsumable");
            c.AddComponent<UISprite>().spriteName = "item_" + n;
            // The count label is the button's child 0; its children are the in-use mark (0) and the none-owned sign (1).
            UILabel count = Label("count" + n, c);
            Spr("inUse", count.gameObject, "checkmark").gameObject.SetActive(false);
            Spr("noneOwned", count.gameObject, "buy_plus").gameObject.SetActive(false);
            return count;
        }).ToArray();
        sp._stateRunes = new GameObject[9];
        // The tier selectors' 4 s timer sprites.
        gm._timers = new[] { gm._SpecialLevelSelector_Speed, gm._SpecialLevelSelector_Slow }.Select(s => O<UI2DSprite>("timer", s)).ToArray();
        foreach (UI2DSprite t in gm._timers) t.sprite2D = S("timer");
    }

    static ingameStars[] Stars(GameObject parent, string[] names, bool summary)
    {
        return names.Select(n =>
        {
            ingameStars s = O<ingameStars>(n, parent);
            s.gameObject.AddComponent<UISprite>();
            s._masterOnSummary = summary && n.StartsWith("m");
            return s;
        }).ToArray();
    }

    static GameObject Selector(string name, string handler)
    {
        GameObject s = O(name, ui, 0, -1200);
        for (int i = 0; i < 4; i++) Btn(i.ToString(), s, gm, handler).AddComponent<UI2DSprite>();
        return s;
    }
}
