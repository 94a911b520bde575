using UnityEngine;

/// <summary>
/// Sits on the upgradable power-up tiles. The tile's name says which shop item it belongs to, and
/// the level bought in the shop picks its sprite from the matching *LevelSprites array.
/// </summary>
public class upgradableNumber : MonoBehaviour
{
    /// <summary>A spawned tile shows the level bought in the shop.</summary>
    void Start()
    {
        CorrectSpriteAfterLotto();
    }

    /// <summary>
    /// Rune.EndLotto puts back the sprite the tile had when the lotto began, which is the prefab's
    /// level 0 sprite when the lotto started at spawn. This sets the bought level again. -1 (never
    /// bought) and 0 both show level 0.
    /// </summary>
    public void CorrectSpriteAfterLotto()
    {
        gameManager gm = GameObject.Find("GameManager").GetComponent<gameManager>();

        // In static levels the sprite name is the level of the power-up, so it stays as placed.
        if (gm._StaticLevel)
        {
            return;
        }

        shopManager sm = gm.GetComponent<shopManager>();
        int itemNo = -1;
        Sprite[] sprites = null;

        // Same tile to item pairs as Rune.OnMouseDown reads itemPurchaseStatus with.
        if (gameObject.name == "104") { itemNo = 0; sprites = sm._speedLevelSprites; }
        else if (gameObject.name == "102") { itemNo = 1; sprites = sm._slowLevelSprites; }
        else if (gameObject.name == "106") { itemNo = 2; sprites = sm._hintLevelSprites; }
        else if (gameObject.name == "112") { itemNo = 3; sprites = sm._upgradable4LevelSprites; }
        else if (gameObject.name == "113") { itemNo = 4; sprites = sm._upgradable5LevelSprites; }
        else if (gameObject.name == "107") { itemNo = 5; sprites = sm._upgradable6LevelSprites; }
        else if (gameObject.name == "116") { itemNo = 10; sprites = sm._upgradable10LevelSprites; }
        else if (gameObject.name == "117") { itemNo = 11; sprites = sm._upgradable11LevelSprites; }
        else if (gameObject.name == "118") { itemNo = 12; sprites = sm._upgradable12LevelSprites; }

        if (sprites == null)
        {
            return;
        }

        int itemLevel = sm.itemPurchaseStatus[itemNo];
        if (itemLevel < 0)
        {
            itemLevel = 0;
        }

        GetComponent<SpriteRenderer>().sprite = sprites[itemLevel];
    }
}
