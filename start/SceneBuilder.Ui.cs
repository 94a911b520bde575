// The start: scene1's interface (panels, buttons and their handlers, grids, mission rows, popups) and the level
// tables, in their plainest working form. Panels rest where the scripts' own tweens send them when hidden.
using System.Linq;
using UnityEngine;

public static partial class SceneBuilder
{
    static GameObject top, bottom;

    static void BuildMenu()
    {
        top = O("top", ui, 0, 960);
        bottom = O("bottom", ui, 0, -960);
        GameObject title = O("_TitleScreen", ui);
        gm._TitleScreen = title;
        Btn("proceedFromTitle", title, gm, "proceedFromTitle");

        GameObject start = O("_startPanel", ui, 1300, 0);
        gm._startPanel = start;
        GameObject menu = O("_menuPanel", start);
        gm._menuPanel = menu.transform;
        Btn("SelectLevel", menu, gm, "SelectLevel");
        Btn("GoToShop", menu, gm, "GoToShop");
        Btn("GoToOptions", menu, gm, "GoToOptions");
        Btn("GoToMissions", menu, gm, "GoToMissions");
        Btn("GoToCustomization", menu, gm, "GoToCustomization");
        Btn("OpenDebugConsole", menu, gm, "OpenDebugConsole");
        gm._challengeProperButton = Btn("GoToStatiLevels", menu, gm, "GoToStatiLevels");
        gm._challengeLockedButton = Btn("ChallengesLocked", menu, lsm, "ChallengesLocked");
        gm._connectedButtons = new[] { Btn("ShowAchievements", menu, am, "ShowAchievements"), Btn("ShowLeaderboardsAll", menu, am, "ShowLeaderboardsAll") };
        gm._notConnectedButtons = new[] { Btn("SignIn", menu, am, "ShowAchievements") };
        foreach (GameObject b in gm._connectedButtons) b.SetActive(false);
        gm._startButtonSprite = O<UISprite>("_startButtonSprite", menu);

        gm.currencyContainer = O("currencyContainer", top, 0, 400);
        lm.silverStar = Label("silverStar", gm.currencyContainer);
        lm.goldStar = Label("goldStar", gm.currencyContainer);
        lm.currencyLabel = Label("currencyLabel", gm.currencyContainer);

        GameObject buttons = gm.buttonContainer = O("buttonContainer", bottom, 0, -400);
        gm.backButton = Btn("BackToMenu", buttons, gm, "BackToMenu");
        gm.backButton_upgrades = Btn("backButton_upgrades", buttons, gm, "BackToMenu");
        gm.backButton_levels = Btn("BackToLevels", buttons, gm, "BackToLevels");
        gm.playButton_levels = Btn("StartGamePartTwo", buttons, gm, "StartGamePartTwo");

        GameObject options = O("_optionsPanel", ui, 0, -2400);
        gm._optionsPanel = options.transform;
        Btn("SwitchLanguage", options, gm, "SwitchLanguage");
        Btn("SwitchMusicUp", options, gm, "SwitchMusicUp");
        Btn("SwitchMusicDown", options, gm, "SwitchMusicDown");
        Btn("SwitchSFXUp", options, gm, "SwitchSFXUp");
        Btn("SwitchSFXDown", options, gm, "SwitchSFXDown");
        Btn("GoToHowToPlay", options, gm, "GoToHowToPlay");
        Btn("ResetPlayerProgress", options, shop, "ResetPlayerProgress");
        gm._languageLabel = Label("_languageLabel", options);
        gm._musicLabel = Label("_musicLabel", options);
        gm._sfxLabel = Label("_sfxLabel", options);
        gm._sfx = 5;
        gm._music = 5;
        GameObject howTo = O("_howToPlayPanel", ui, 0, -2400);
        gm._howToPlayPanel = howTo.transform;
        Btn("BackToSettings", howTo, gm, "BackToSettings");

        GameObject leaders = gm._leaderboardsSummaryPanel = O("_leaderboardsSummaryPanel", ui, -1080, 0);
        Btn("ShowLeaderboards", leaders, am, "ShowLeaderboards");
        gm._leaderboardsSummaryIcon = O("_leaderboardsSummaryIcon", ui, 0, -2200);

        GameObject debug = gm._debugConsole = O("_debugConsole", ui, 1500, 0);
        Btn("DebugCompleteThisLevel", debug, gm, "DebugCompleteThisLevel");
        Btn("UnlockAllLevels", debug, lsm, "UnlockAllLevels");
        Btn("UnlockAllLevelsToFull", debug, lsm, "UnlockAllLevelsToFull");
        Btn("UnlockAllUpgrades", debug, lsm, "UnlockAllUpgrades");
        Btn("AddSilverStars", debug, lsm, "AddSilverStars");
        Btn("ResetProgress", debug, lsm, "ResetProgress");
        Btn("DebugUnhideAllMissions", debug, tm, "DebugUnhideAllMissions");
        Btn("ShopUnlockAllLevels", debug, shop, "UnlockAllLevels");
        Btn("CloseDebugConsole", debug, gm, "CloseDebugConsole");

        GameObject custom = gm._customizationPanel = O("_customizationPanel", ui, 0, 2500);
        gm._colorsView = Picker("_colorsView", custom, bar._barColors.Length, p => p._barColorAutoChange = true, null);
        gm._effectsView = Picker("_effectsView", custom, bar._particleMaterials.Length, p => p._barEffectAutoChange = true, null);
        gm._BgColorView = Picker("_BgColorView", custom, 3, p => p._bgColorAutoChange = true, "SkinChoose");
        shop._cameraColors = new[] { Color.black, new Color(0.1f, 0.1f, 0.3f), new Color(0.3f, 0.1f, 0.1f) };
        shop._barSprites = Sprites("skin_", 3);
    }

    /// <summary>A customization picker: children "0".."n-1", each with a lock marker as its first child.</summary>
    static UIGrid Picker(string name, GameObject parent, int n, System.Action<gridCenterAction> flag, string skinHandler)
    {
        UIGrid grid = O<UIGrid>(name, parent);
        UICenterOnChild center = grid.gameObject.AddComponent<UICenterOnChild>();
        gridCenterAction action = grid.gameObject.AddComponent<gridCenterAction>();
        action._sm = shop;
        flag(action);
        for (int i = 0; i < n; i++)
        {
            GameObject c = O(i.ToString(), grid.gameObject, i * 200, 0);
            O("locked", c, 0, 0, i == 0);
            if (skinHandler != null) Btn(c, shop, skinHandler);
            else Btn(c, center, "CenterOn");
        }
        return grid;
    }

    static void BuildLevels()
    {
        GameObject panel = O("levelsPanel", ui, 1280, 0);
        gm.levelsPanel = panel.transform;
        gm.levelsScrollView = O("levelsScrollView", panel).transform;
        gm.levelsScroller = gm.levelsScrollView;
        gm.grid = O("grid", gm.levelsScrollView.gameObject);
        UICenterOnChild center = gm.grid.AddComponent<UICenterOnChild>();
        lm.level = Enumerable.Range(0, 52).Select(i =>
        {
            GameObject t = O(i.ToString(), gm.grid, i * 400, 0);
            Btn(t, center, "CenterOn");
            UILabel locked = Label("lockedText", t);
            locked.gameObject.tag = "starDecount";
            Spr("0i", t, "level_" + i);
            foreach (string n in new[] { "01", "02", "03", "04", "m01", "m02", "m03", "specialText", "leaderboardsButton" }) Spr(n, t);
            Label("new_level_label", t);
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

        // The level tables: a level drops 20 + 4 per level of points on each side's share; stars come at
        // quarters of that total, the master stars above it.
        lm.levelStatus = new int[100];
        lm.levelDrop = Table(52, i => 20 + 4 * i);
        lm.levelSpecialDrop = Table(52, i => i < 2 || i == 51 ? 0 : i == 50 ? 10 : System.Math.Min(1 + (i - 2) / 6, 8));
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
        gm._pauseContainer = O("_pauseContainer", bottom, 0, -400);
        Btn("RestartLevel", gm._pauseContainer, gm, "RestartLevel");
        Btn("BackToLevels", gm._pauseContainer, gm, "BackToLevels");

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

        gm._SpecialLevelSelector_Speed = Selector("_SpecialLevelSelector_Speed", "StartSpeedBonus");
        gm._SpecialLevelSelector_Slow = Selector("_SpecialLevelSelector_Slow", "StartSlowBonus");

        // The boosts panel: slots a, b, c; boost icons named by their id; the consumables named by item id.
        GameObject boosts = gm._boostsPanel = O("_boostsPanel", ui, 1080, 0);
        Btn("SetRandomBoosts", boosts, sp, "SetRandomBoosts");
        Btn("SetLastUsedBoosts", boosts, sp, "SetLastUsedBoosts");
        sp._slots = new[] { "a", "b", "c" }.Select(n =>
        {
            GameObject s = Btn(n, boosts, sp, "OpenSlot");
            s.AddComponent<UISprite>();
            O("child0", s);
            O("earn", s, 0, 0, false);
            O("new", s, 0, 0, false);
            return s;
        }).ToArray();
        GameObject icons = sp._boostsContainer = O("_boostsContainer", boosts);
        sp._boosts = Enumerable.Range(1, 15).Select(i =>
        {
            GameObject b = Btn(i.ToString(), icons, sp, "SetBoost");
            b.AddComponent<UISprite>();
            O("lock", b, 0, 0, false);
            O("new", b, 0, 0, false);
            return b;
        }).ToArray();
        sp._boostsGO = new[] { O("0", icons, 0, 0, false) }.Concat(sp._boosts).ToArray();
        gm.ConsumableCountOnBoosts = new[] { "6", "7", "8", "9", "13" }.Select(n =>
        {
            GameObject c = Btn(n, boosts, gm, "ResolveClickOnConsumable");
            GameObject mark = O("button", c);
            O("checkmark", mark, 0, 0, false);
            UILabel count = Label("count" + n, c);
            O("zero", count.gameObject, 0, 0, false);
            O("owned", count.gameObject, 0, 0, false);
            return count;
        }).ToArray();
        sp._stateRunes = new GameObject[9];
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

    static void BuildShop()
    {
        GameObject panel = O("upgradePanel", ui, 0, 2500);
        gm.upgradePanel = panel.transform;
        shop._upgradePanel = panel;
        O<UIScrollView>("scrollView", panel);
        shop.upgradeGrid = O("upgradeGrid", panel);
        UICenterOnChild center = shop.upgradeGrid.AddComponent<UICenterOnChild>();
        GameObject small = O("items", panel, 0, 300);
        shop.item = Enumerable.Range(0, 14).Select(i =>
        {
            GameObject t = Btn(i.ToString(), small, shop, "SelectUpgrade");
            t.AddComponent<UI2DSprite>();
            foreach (string n in new[] { "skillStar1", "skillStar2", "skillStar3", "mysterious", "mysteroious" }) O<UI2DSprite>(n, t);
            O<UI2DSprite>("question", t).gameObject.AddComponent<BoxCollider>();
            UILabel unlock = Label("unlock_text", t);
            O("zero", unlock.gameObject, 0, 0, false);
            return t.transform;
        }).ToArray();
        shop.itemBig = Enumerable.Range(0, 14).Select(i =>
        {
            GameObject t = O(i.ToString(), shop.upgradeGrid, i * 800, 0);
            Label("lockedText", t);
            O<UI2DSprite>("skill", t);
            foreach (string n in new[] { "priceIcon", "aktualneStar1", "aktualneStar2", "aktualneStar3" }) O<UI2DSprite>(n, t);
            foreach (string n in new[] { "aktualneDescription", "aktualneDescription2", "ulepszeniePrice", "coTitle", "Conusmable_owned_count" }) Label(n, t);
            return t.transform;
        }).ToArray();
        GameObject buy = Btn("BUY", panel, gm, "AreYouSure", 320, -700);
        buy.AddComponent<buyButton>();
        shop._buyButton = buy.AddComponent<UILabel>();
        gm.buyButton = buy;
        Btn("HidePanel2", panel, shop, "HidePanel2");
        shop._backButton = Label("shopBack", panel);
        GameObject sure = gm.areYouSurePanel = shop.areYouSurePanel = O("areYouSurePanel", ui, 0, 2500);
        Btn("AreYouSureYes", sure, gm, "AreYouSureYes");
        Btn("AreYouSureNo", sure, gm, "AreYouSureNo");
        foreach (string n in new[] { "6", "7", "8", "9", "13" }) Btn("buy" + n, panel, tm, "ShowPopupBuyMenu").GetComponent<Button>().argument = shop.item[int.Parse(n)].gameObject;

        shop.consumablePrices = new[] { 2000, 3000, 1000, 2000, 2500 };
        shop._itemSprites = Sprites("item_", 22);
        shop._speedLevelSprites = Sprites("speedB_", 4);
        shop._slowLevelSprites = Sprites("slowB_", 4);
        shop._hintLevelSprites = Sprites("lightBulb_", 4);
        foreach (int k in new[] { 4, 5, 6, 10, 11, 12, 13 })
            shop.GetType().GetField("_upgradable" + k + "LevelSprites").SetValue(shop, Sprites("upgradable" + k + "_", 4));
    }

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

    static void BuildPopups()
    {
        tm.PopupPanel = Popup("PopupPanel", 0, 2500);
        Btn("HidePopup", tm.PopupPanel, tm, "HidePopup");
        tm.PopupPanelNew = Popup("PopupPanelNew", 1500, 0);
        Btn("HidePopupNew", tm.PopupPanelNew, tm, "HidePopupNew");
        GameObject buy = tm.PopupPanelBuy = O("PopupPanelBuy", ui, 1500, 0);
        GameObject views = O("views", buy);
        foreach (string n in new[] { "6", "7", "8", "9", "13" })
        {
            GameObject v = O("view" + n, views);
            Label("ulepszeniePrice", v);
            Label("Conusmable_owned_count", v);
        }
        tm.PopupPanelBuyButtonBuy = Btn("ResolveClickBuy", buy, gm, "ResolveClickBuy");
        tm.PopupPanelBuyButtonBack = Btn("HidePopupBuy", buy, tm, "HidePopupBuy");
        gm._consumableBuyButton = tm.PopupPanelBuyButtonBuy.AddComponent<UILabel>();

        tm.PopupPanelModTutorial = O("PopupPanelModTutorial", ui, 1500, 0);
        tm.PopupPanelModTutorial.AddComponent<mod_tut>();
        Btn("HidePopupModTutorial", tm.PopupPanelModTutorial, tm, "HidePopupModTutorial");
        tm.PopupPanelSpecialTutorial = O("PopupPanelSpecialTutorial", ui, 1500, 0);
        tm.PopupPanelSpecialTutorial.AddComponent<mod_tut>();
        Btn("HidePopupSpecialTutorial", tm.PopupPanelSpecialTutorial, tm, "HidePopupSpecialTutorial");
        tm.PopupPanelKolo = gm._koloRatunkowePopup = O("PopupPanelKolo", ui, 1500, 0);
        tm.PopupPanelKolo.AddComponent<mod_tut>();
        Btn("GameOverKoloRatunkoweUse", tm.PopupPanelKolo, gm, "GameOverKoloRatunkoweUse");
        Btn("GameOverYes", tm.PopupPanelKolo, gm, "GameOverYes");
        GameObject tut = tm.TutorialPopupPanel = O("TutorialPopupPanel", ui, 1500, 0);
        basic_tut bt = tut.AddComponent<basic_tut>();
        bt._okButton = Btn("HideBasicTutorialPopup", tut, tm, "HideBasicTutorialPopup");
        bt._skipButton = Btn("SkipTutorialFunction", tut, tm, "SkipTutorialFunction");
        bt._okButtonLastTut = Btn("HideBasicTutorialPopupLast", tut, tm, "HideBasicTutorialPopup");
        Btn("UnpauseTutorial", tut, sp, "UnpauseTutorial");
        GameObject specials = O("specials", gm._menuPanel.gameObject);
        foreach (string n in new[] { "104", "102", "106", "107", "112", "113", "116", "117", "118", "119" })
            Btn("special" + n, specials, tm, "ShowPopupSpecialTotorialMenu").GetComponent<Button>().argument = O(n, ui, 0, 0, false);
    }

    /// <summary>A popup whose first two children are its caption and content labels.</summary>
    static GameObject Popup(string name, float x, float y)
    {
        GameObject p = O(name, ui, x, y);
        Label("caption", p);
        Label("content", p);
        return p;
    }

    static void BuildChallenges()
    {
        GameObject panel = gm._challengesPanel = O("_challengesPanel", ui, 1080, 0);
        gm._challengesContainer = O("_challengesContainer", bottom, 0, -400);
        lm.statics = Enumerable.Range(0, 16).Select(i =>
        {
            GameObject t = Btn(i.ToString(), panel, gm, "StartStaticGame");
            Spr("0i", t, "challenge_" + i);
            foreach (string n in new[] { "01", "02", "03", "04" }) Spr(n, t);
            Label("lockedText", t);
            return t.transform;
        }).ToArray();
        int[] sums = new int[16];
        gm._staticLevels = Enumerable.Range(0, 16).Select(i =>
        {
            GameObject level = Prefab("challenge" + i);
            // Two to five columns of tiles above and below the bar, top and bottom equal in sum.
            int cols = 2 + i % 4, sum = 0;
            for (int c = 0; c < cols; c++)
            {
                int v = 1 + (i + c * 3) % 9;
                sum += 2 * v;
                StaticTile(level, v.ToString(), -2f + c * 1.33f, 0.45f, 1f);
                StaticTile(level, (200 + v).ToString(), -2f + c * 1.33f, -0.45f, -1f);
            }
            sums[i] = sum;
            return level;
        }).ToArray();
        lm.staticLevelMaxPoints = sums;
        lm.staticLevel1StarPoints = sums.Select(s => s / 3).ToArray();
        lm.staticLevel2StarPoints = sums.Select(s => s * 2 / 3).ToArray();
        lm.staticLevel3StarPoints = sums;
    }

    static void StaticTile(GameObject level, string name, float x, float y, float gravity)
    {
        Transform prefab = sp.Numbers.First(n => n.name == name);
        GameObject t = Object.Instantiate(prefab.gameObject);
        t.name = name;
        t.transform.SetParent(level.transform, false);
        t.transform.localPosition = new Vector3(x, y, 0);
        Object.DestroyImmediate(t.GetComponent<BoxCollider2D>());
        t.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.6f, -0.35f), new Vector2(0.6f, -0.35f), new Vector2(0.6f, 0.35f), new Vector2(-0.6f, 0.35f) };
        t.GetComponent<Rigidbody2D>().gravityScale = gravity;
        t.SetActive(false);
    }
}
