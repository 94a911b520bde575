// The start: scene1's shop, in its plainest working form. Panels rest where the scripts' own tweens send them
// when hidden; buttons carry the handler their NGUI onClick would run.
using System.Linq;
using UnityEngine;

public static partial class SceneBuilder
{
    static void BuildShop()
    {
        GameObject panel = O("upgradePanel", ui, 0, 2500);
        gm.upgradePanel = panel.transform;
        shop._upgradePanel = panel;
        // The grid sits in its scroll view, whose centre is where CenterOn brings the chosen item.
        shop.upgradeGrid = O("upgradeGrid", O<UIScrollView>("scrollView", panel, 1080, 0).gameObject);
        UICenterOnChild center = shop.upgradeGrid.AddComponent<UICenterOnChild>();
        GameObject small = O("items", panel, 0, 300);
        shop.item = Enumerable.Range(0, 14).Select(i =>
        {
            GameObject t = Btn(i.ToString(), small, shop, "SelectUpgrade");
            t.AddComponent<UI2DSprite>();
            if (i > 5 && i < 10 || i > 12)
            {
                O("zero", Label("count", t).gameObject, 0, 0, false);
                return t.transform;
            }
            // An upgrade tile: while locked its "mysterious" cover tells which level unlocks it; once open its
            // "question" mark explains the upgrade.
            foreach (string n in new[] { "skillStar1", "skillStar2", "skillStar3", "mysteroious" }) O<UI2DSprite>(n, t);
            Btn(O<UI2DSprite>("mysterious", t).gameObject, lsm, "ItemLocked" + (i < 3 ? 5 : i < 5 ? 20 : i == 5 ? 15 : 25));
            Btn(O<UI2DSprite>("question", t).gameObject, tm, "ShowPopupSpecialTotorialMenu").GetComponent<Button>().argument = t;
            Label("unlock_text", t);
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
        GameObject buy = Btn("BUY", ui, shop, "AreYouSure", 320, -1282);
        buy.AddComponent<buyButton>();
        shop._buyButton = buy.AddComponent<UILabel>();
        gm.buyButton = buy;
        shop._backButton = gm.backButton_upgrades.AddComponent<UILabel>();
        GameObject sure = gm.areYouSurePanel = shop.areYouSurePanel = O("areYouSurePanel", ui, 0, 0, false);
        Btn("AreYouSureYes", sure, shop, "AreYouSureYes");
        Btn("AreYouSureNo", sure, shop, "AreYouSureNo");
        foreach (string n in new[] { "6", "7", "8", "9", "13" }) Btn("buy" + n, panel, tm, "ShowPopupBuyMenu").GetComponent<Button>().argument = shop.item[int.Parse(n)].gameObject;

        shop.consumablePrices = new[] { 2000, 3000, 1000, 2000, 1000 };
        shop._itemSprites = Sprites("item_", 22);
        shop._itemSprites[21] = S("hidden_v4_foreground"); // the locked boost slot's art, known by this name to SetLastUsedBoosts
        shop._speedLevelSprites = Sprites("speedB_", 4);
        shop._slowLevelSprites = Sprites("slowB_", 4);
        shop._hintLevelSprites = Sprites("lightBulb_", 4);
        foreach (int k in new[] { 4, 5, 6, 10, 11, 12, 13 })
            shop.GetType().GetField("_upgradable" + k + "LevelSprites").SetValue(shop, Sprites(k == 4 ? "enlarge_" : k == 5 ? "shrink_" : k == 6 ? "freezeB_" : "upgradable" + k + "_", 4));
    }
}
