// The start: scene1's title, menu, options, debug console and customization pickers, in its plainest working form. Panels rest where the scripts' own tweens send them
// when hidden; buttons carry the handler their NGUI onClick would run.
using System.Linq;
using UnityEngine;

public static partial class SceneBuilder
{
    /// <summary>
    /// BuildMenu has to run before the other builders, because they hang their containers on top
    /// and bottom and read objects made here, such as gm._menuPanel, gm._leaderboardsSummaryIcon
    /// and gm.backButton_levels.
    /// </summary>
    static GameObject top, bottom;

    static void BuildMenu()
    {
        // The anchors sit 960 above and below the centre, and the containers made on them sit a
        // further 400 out.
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
        // Challenges start locked: the real button is hidden, so the menu shows only the
        // ChallengesLocked button.
        gm._challengeProperButton = Btn("GoToStatiLevels", menu, gm, "GoToStatiLevels");
        gm._challengeProperButton.SetActive(false);
        gm._challengeLockedButton = Btn("ChallengesLocked", menu, lsm, "ChallengesLocked");
        // Only the sign-in button shows at first, since the connected buttons are hidden below.
        // Sign-in runs the same ShowAchievements handler as the connected achievements button.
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
        gm.backButton_upgrades = Btn("HidePanel2", buttons, shop, "HidePanel2");
        gm.backButton_levels = Btn("BackToLevels", buttons, gm, "BackToLevels");
        gm.playButton_levels = Btn("StartGamePartTwo", buttons, gm, "StartGamePartTwo");
        foreach (GameObject b in new[] { gm.backButton_upgrades, gm.backButton_levels, gm.playButton_levels }) b.SetActive(false);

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
        // Music and sound effects both start at level 5, and the Switch*Up and Switch*Down buttons
        // change them from there.
        gm._sfx = 5;
        gm._music = 5;
        GameObject howTo = O("_howToPlayPanel", ui, 0, -2400);
        gm._howToPlayPanel = howTo.transform;
        Btn("BackToSettings", howTo, gm, "BackToSettings");

        // The panel rests off screen to the left. BuildMissions later gives the summary icon its
        // sprite and its GoToLeaderboardsSummary handler.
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
        // Hand.Tap finds a button by its object name, so this shop handler needs a name other than
        // "UnlockAllLevels", which the loadSaveManager button above already uses.
        Btn("ShopUnlockAllLevels", debug, shop, "UnlockAllLevels");
        Btn("CloseDebugConsole", debug, gm, "CloseDebugConsole");

        GameObject custom = gm._customizationPanel = O("_customizationPanel", ui, 0, 2500);
        // Each flag callback sets the auto-change flag that matches its picker on that picker's
        // gridCenterAction. The colour and effect pickers get one choice per entry in the bar's
        // arrays.
        gm._colorsView = Picker("_colorsView", custom, 300, bar._barColors.Length, p => p._barColorAutoChange = true, null);
        gm._effectsView = Picker("_effectsView", custom, 0, bar._particleMaterials.Length, p => p._barEffectAutoChange = true, null);
        // The background picker has 3 choices, matching the 3 camera colours and 3 skin sprites
        // set just below.
        gm._BgColorView = Picker("_BgColorView", custom, -300, 3, p => p._bgColorAutoChange = true, "SkinChoose");
        shop._cameraColors = new[] { Color.black, new Color(0.1f, 0.1f, 0.3f), new Color(0.3f, 0.1f, 0.1f) };
        shop._barSprites = Sprites("skin_", 3);
    }

    /// <summary>A customization picker: children "0".."n-1"; a bar picker's child has a lock marker as its first child
    /// (shown while locked, the first choice always open); a skin picker's child is a SkinChoose button.</summary>
    static UIGrid Picker(string name, GameObject parent, float y, int n, System.Action<gridCenterAction> flag, string skinHandler)
    {
        UIGrid grid = O<UIGrid>(name, parent, 0, y);
        UICenterOnChild center = grid.gameObject.AddComponent<UICenterOnChild>();
        gridCenterAction action = grid.gameObject.AddComponent<gridCenterAction>();
        action._sm = shop;
        flag(action);
        for (int i = 0; i < n; i++)
        {
            // The sprite name drops the leading "_" and the 4-letter "View" from the picker name.
            // For example, "_colorsView" (11 characters) gives Substring(1, 6) = "colors", so
            // child 0 shows "colors_0".
            GameObject c = Spr(i.ToString(), grid.gameObject, name.Substring(1, name.Length - 5) + "_" + i).gameObject;
            // The choices are laid out 200 units apart along x, and UICenterOnChild scrolls
            // between them.
            c.transform.localPosition = new Vector3(i * 200, 0, 0);
            // SkinChoose gets the tapped child through Hand.Tap: a GameObject, or its transform if
            // the handler takes a Transform.
            if (skinHandler != null) Btn(c, shop, skinHandler);
            else
            {
                // The first choice is always unlocked, so its padlock starts hidden.
                Spr("locked", c, "padlock").gameObject.SetActive(i != 0);
                // Tapping a bar choice centres the grid on it. CenterOn is handed the child's
                // transform when its parameter is a Transform.
                Btn(c, center, "CenterOn");
            }
        }
        return grid;
    }
}
