// The start: scene1's popups, in its plainest working form. Panels rest where the scripts' own tweens send them
// when hidden; buttons carry the handler their NGUI onClick would run.
using System.Linq;
using UnityEngine;

public static partial class SceneBuilder
{
    /// <summary>
    /// Every panel built here sits under UI Root at x 1500 or y 2500. Both lie outside
    /// TextScreen.OnScreen's bounds of |x| &lt; 640 and |y| &lt; 1100, so these panels are left out
    /// of the printed screen until something moves them.
    /// </summary>
    static void BuildPopups()
    {
        // Popup gives the panel a caption label and then a content label, in that order, before
        // the close button is added.
        tm.PopupPanel = Popup("PopupPanel", 0, 2500);
        Btn("HidePopup", tm.PopupPanel, tm, "HidePopup");
        tm.PopupPanelNew = Popup("PopupPanelNew", 1500, 0);
        Btn("HidePopupNew", tm.PopupPanelNew, tm, "HidePopupNew");
        // The buy panel is built with O rather than Popup, so it has no caption or content labels.
        // Its first child is "views".
        GameObject buy = tm.PopupPanelBuy = O("PopupPanelBuy", ui, 1500, 0);
        GameObject views = O("views", buy);
        Btn("BuyPopupBackground", buy, tm, "HidePopupBuy"); // tapping beside the window closes it, the view-only lifebuoy window too
        // There is one view per consumable, each showing the sprite "item_" plus its number. These
        // are the same five numbers BuildShop uses for its buy buttons, whose five prices sit in
        // shop.consumablePrices.
        foreach (string n in new[] { "6", "7", "8", "9", "13" })
        {
            GameObject v = O("view" + n, views);
            Spr("icon", v, "item_" + n);
            Label("ulepszeniePrice", v);
            Label("Conusmable_owned_count", v);
        }
        // Btn returns the button's GameObject, so the same object serves as trophyManager's buy
        // button and, below, as the holder of the label gameManager writes to.
        tm.PopupPanelBuyButtonBuy = Btn("ResolveClickBuy", buy, gm, "ResolveClickBuy");
        tm.PopupPanelBuyButtonBack = Btn("HidePopupBuy", buy, tm, "HidePopupBuy");
        // The label sits on the button object itself and starts as "BUY".
        gm._consumableBuyButton = tm.PopupPanelBuyButtonBuy.AddComponent<UILabel>();
        gm._consumableBuyButton.text = "BUY";

        tm.PopupPanelModTutorial = O("PopupPanelModTutorial", ui, 1500, 0);
        tm.PopupPanelModTutorial.AddComponent<mod_tut>();
        Btn("HidePopupModTutorial", tm.PopupPanelModTutorial, tm, "HidePopupModTutorial");
        tm.PopupPanelSpecialTutorial = O("PopupPanelSpecialTutorial", ui, 1500, 0);
        tm.PopupPanelSpecialTutorial.AddComponent<mod_tut>();
        Btn("HidePopupSpecialTutorial", tm.PopupPanelSpecialTutorial, tm, "HidePopupSpecialTutorial");
        // In this chained assignment, trophyManager and gameManager share one panel object.
        tm.PopupPanelKolo = gm._koloRatunkowePopup = O("PopupPanelKolo", ui, 1500, 0);
        tm.PopupPanelKolo.AddComponent<mod_tut>();
        Btn("GameOverKoloRatunkoweUse", tm.PopupPanelKolo, gm, "GameOverKoloRatunkoweUse");
        Btn("GameOverYes", tm.PopupPanelKolo, gm, "GameOverYes");
        GameObject tut = tm.TutorialPopupPanel = O("TutorialPopupPanel", ui, 1500, 0);
        basic_tut bt = tut.AddComponent<basic_tut>();
        bt._okButton = Btn("HideBasicTutorialPopup", tut, tm, "HideBasicTutorialPopup");
        bt._skipButton = Btn("SkipTutorialFunction", tut, tm, "SkipTutorialFunction");
        // This button runs the same HideBasicTutorialPopup as the OK button but starts inactive.
        bt._okButtonLastTut = Btn("HideBasicTutorialPopupLast", tut, tm, "HideBasicTutorialPopup");
        bt._okButtonLastTut.SetActive(false);
        // This button's handler is on the Spawner, not on trophyManager.
        Btn("UnpauseTutorial", tut, sp, "UnpauseTutorial");
    }

    /// <summary>A popup whose first two children are its caption and content labels.</summary>
    static GameObject Popup(string name, float x, float y)
    {
        GameObject p = O(name, ui, x, y);
        Label("caption", p);
        Label("content", p);
        return p;
    }
}
