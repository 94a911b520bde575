/*
 * Runs an in-game shop whose item ids index the itemPurchaseStatus array. Ids 0 to 5 and 10 to 12
 * are upgrades with a level from 0 to 3, or -1 while locked, and the other ids are consumables
 * whose status is an owned count. UpdateShop first calls CheckForUnlock to move upgrades unlocked
 * by level progress from -1 to 0, then redraws a small tile (item) and a large card (itemBig) for
 * each id. SelectUpgrade slides over to the card grid, where Update calls UpdateBuyButton each
 * frame to fade the buy label by affordability, and AreYouSure and PurchaseItem read that label's
 * alpha to decide whether a purchase may go ahead. PurchaseItem charges currency, saves, checks
 * achievements and redraws, and the same component also applies colour skins and forwards progress
 * resets to the save manager.
 */
using System.Globalization;
using UnityEngine;

public class shopManager : MonoBehaviour
{
    public Sprite _padlockSprite;
    public Sprite[] _itemSprites;
    public Sprite _silverStarSprite;
    public Sprite _goldStarSprite;
    /// <summary>
    /// Sibling components found in Awake. lmanager supplies currencyCount and levelStatus, which
    /// drive pricing and unlocks here.
    /// </summary>
    private levelManager lmanager;
    /// <summary>
    /// lsmanager.SaveStatus is called here after purchases and after gained consumables. Unlocks
    /// made by CheckForUnlock do not call it.
    /// </summary>
    private loadSaveManager lsmanager;
    /// <summary>
    /// _gm supplies the back and buy button objects, the video-ready query, the new-items flag and
    /// the challenge unlock.
    /// </summary>
    private gameManager _gm;
    private trophyManager _tm;
    /// <summary>
    /// Small tiles indexed by item id. UpdateShop loops to item.Length and reads itemPurchaseStatus
    /// at each index, so that array must be at least as long.
    /// </summary>
    public Transform[] item;
    /// <summary>
    /// Large cards indexed by item id. Child 1 of each card holds its icon sprite, and
    /// SelectUpgrade and HidePanel2 center the grid on these transforms.
    /// </summary>
    public Transform[] itemBig;

    /// <summary>
    /// Per-id state. -1 means locked. For ids 0 to 5 and 10 to 12, 0 to 3 is the bought level. For
    /// every other id the value is an owned count, and UpdateShop turns a -1 there into 0.
    /// </summary>
    public int[] itemPurchaseStatus;
    public string itemPurchaseStatusString;
    public GameObject _upgradePanel;
    /// <summary>
    /// The label's alpha doubles as the purchase state. UpdateBuyButton fades it to 1 when the item
    /// is affordable, fades it to 0.3 when it is unaffordable or locked, and sets it to 0 when the
    /// item is maxed. AreYouSure and PurchaseItem test these exact values.
    /// </summary>
    public UILabel _buyButton;
    public UILabel _backButton;
    /// <summary>
    /// Confirmation panel opened by AreYouSure and closed by AreYouSureNo or AreYouSureYes.
    /// </summary>
    public GameObject areYouSurePanel;
    /// <summary>
    /// Scroll grid of itemBig cards. Its UICenterOnChild's centered card name is parsed as the
    /// selected id.
    /// </summary>
    public GameObject upgradeGrid;
    private bool _newItems;
    /// <summary>
    /// True between SelectUpgrade and HidePanel2. Update picks between buy-label tracking and the
    /// video check on this flag.
    /// </summary>
    private bool _gridShown;

    /// <summary>
    /// Id the buy label was last evaluated for. Setting it to -1 makes the next UpdateBuyButton
    /// replay the fade, even if the same id is still centered.
    /// </summary>
    public int _lastSelectedItem;
    private int _selectedItemId;

    /// <summary>
    /// The row is the item id and the column is the level being bought, so column 0 buys the first
    /// star. Rows 6 to 9 and 13 and above are never read here, because those ids use
    /// consumablePrices.
    /// </summary>
    public int[,] itemPrices = new int[,]
    {
        {3000,10000,35000},
        {3000,10000,35000},
        {3000,10000,35000},
        {5000,15000,40000},
        {5000,15000,40000},
        {5000,15000,40000},
        {12356,12356,12356},
        {5000,5000,5000},
        {5000,5000,5000},
        {5000,5000,5000},
        {8000,25000,50000},
        {8000,25000,50000},
        {8000, 25000, 50000},
        {1000,1000,1000},
        {1000,1000,1000},
        {1000,1000,1000},
        {1000,1000,1000},
        {1000,1000,1000},
        {1000,1000,1000},
        {1000,1000,1000},
        {1000,1000,1000},
        {1000,1000,1000}
    };

    /// <summary>
    /// This is empty unless assigned in the scene, and any consumable lookup then throws. Ids 6 to
    /// 9 read index id - 6, and ids 13 and above read id - 9, so id 13 reads index 4.
    /// </summary>
    public int[] consumablePrices = new int[]{ };

    private void Awake()
    {
        // The lookups chain. levelManager and loadSaveManager must sit on this object, gameManager
        // on the levelManager's object, and trophyManager on the gameManager's object.
        lmanager = GetComponent<levelManager>();
        lsmanager = GetComponent<loadSaveManager>();
        _gm = lmanager.GetComponent<gameManager>();
        _tm = _gm.GetComponent<trophyManager>();
        // -1 matches no id, so the first UpdateBuyButton call always starts a fade.
        _lastSelectedItem = -1;
        
    }
    // Use this for initialization
    void Start()
    {

    }
    private void Update()
    {
        // One branch runs each frame. While the grid is open the buy label is tracked. Otherwise
        // the hidden grid is kept on the first card and the video button is refreshed.
        if (_gridShown)
        {
            UpdateBuyButton();
        }

        if (!_gridShown)
        {
            // Keeps the hidden grid resting on the first card. SelectUpgrade moves it to the
            // tapped card when the grid is opened.
            if (upgradeGrid.GetComponent<UICenterOnChild>().centeredObject != itemBig[0])
            {
                upgradeGrid.GetComponent<UICenterOnChild>().CenterOn(itemBig[0]);
            }

            // The exact (0, 0) test holds only while the panel is at rest in its home position,
            // not mid-slide and not while it sits at x -1080. So the video button is refreshed
            // only on the main shop view.
            if(_upgradePanel.transform.localPosition.x == 0)
            {
                if (_upgradePanel.transform.localPosition.y == 0)
                {
                    CheckForVideAd();
                }
            }
        }
    }

    /// <summary>
    /// Starts at 1, so the first refresh comes about one second after checking begins.
    /// CheckForVideAd resets it to 1 after each refresh.
    /// </summary>
    private float _videoAdCheckTimer = 1;
    private void CheckForVideAd()
    {
        // Counts down by frame time, so the isVideoLoaded query and the colour change happen
        // roughly once a second rather than every frame. At 60 fps that is about every 60 calls.
        _videoAdCheckTimer -= Time.deltaTime;
        if (_videoAdCheckTimer < 0)
        {
            if (_gm.isVideoLoaded())
            { 
                // Both video button sprites go fully opaque when a video is ready and dim to alpha
                // 0.3 otherwise.
                _videoButtonSprite1.color = _videoButtonSprite2.color = new Color(1,1,1,1);
            }
            else
            {
                _videoButtonSprite1.color = _videoButtonSprite2.color = new Color(1, 1, 1, 0.3f);
            }
            _videoAdCheckTimer = 1;
        }
    }

    void UpdateBuyButton()
    {
        // The centered card's name is parsed as the id, so every card in upgradeGrid must be named
        // by its number. A name that fails to parse sets the id to 0.
        int.TryParse(upgradeGrid.GetComponentInChildren<UICenterOnChild>().centeredObject.name, out _selectedItemId);
        Debug.Log("selcected id = " + _selectedItemId);

        // Ids 6 to 9 and 13 and above are priced from consumablePrices, as UpdateShop shows them.
        // The other ids are priced from itemPrices.
        if (_selectedItemId < 6 || (_selectedItemId > 9 && _selectedItemId < 13))
        {
            // Levels 0 to 2 still have a next level to buy, priced at column status of itemPrices.
            // For example, id 3 at level 1 needs itemPrices[3, 1] = 15000.
            if (itemPurchaseStatus[_selectedItemId] < 3 && itemPurchaseStatus[_selectedItemId] > -1)
            {
                    if (lmanager.currencyCount >= itemPrices[_selectedItemId, itemPurchaseStatus[_selectedItemId]])
                    {
                        // This runs every frame, so the fade starts only when the centered id
                        // changes. Restarting it each frame would snap the label back to alpha 0
                        // every time, and it would never fade in.
                        if (_lastSelectedItem != _selectedItemId)
                        {
                            UpgradeButtonAnimation(1);
                        }
                        // The id is recorded in both branches. A change in currency alone, with
                        // the same id, does not re-fade until something sets _lastSelectedItem to
                        // -1, as PurchaseItem and SelectUpgrade do.
                        _lastSelectedItem = _selectedItemId;


                    }
                    else
                    {
                        if (_lastSelectedItem != _selectedItemId)
                        {
                            UpgradeButtonAnimation(0.3f);
                        }
                        _lastSelectedItem = _selectedItemId;
                    }
            }
            else if (itemPurchaseStatus[_selectedItemId] == 3)
            {
                // A maxed upgrade hides the label at once, every frame, with no tween. Alpha 0
                // makes PurchaseItem return without buying.
                _buyButton.color = new Color(_buyButton.color.r, _buyButton.color.g, _buyButton.color.b, 0);
                _lastSelectedItem = _selectedItemId;
            }
            else if (itemPurchaseStatus[_selectedItemId] == -1)
            {
                // A locked upgrade is dimmed like an unaffordable one, so the 0.3 guard in
                // AreYouSure and PurchaseItem blocks it too.
                if (_lastSelectedItem != _selectedItemId)
                {
                    UpgradeButtonAnimation(0.3f);
                }
                _lastSelectedItem = _selectedItemId;
            }
        }
        else
        {
            // Consumables have no level cap, so only the price is checked. Ids 6 to 9 map to
            // consumablePrices 0 to 3 and ids from 13 map to 4 upward; for example, id 8 reads
            // index 2 and id 15 reads index 6.
            if (lmanager.currencyCount >= consumablePrices[_selectedItemId < 13 ? _selectedItemId - 6 : _selectedItemId - 9])
            {
                if (_lastSelectedItem != _selectedItemId)
                {
                    UpgradeButtonAnimation(1);
                }
                _lastSelectedItem = _selectedItemId;
            }
            else
            {
                if (_lastSelectedItem != _selectedItemId)
                {
                    UpgradeButtonAnimation(0.3f);
                }
                _lastSelectedItem = _selectedItemId;
            }
        }
    }

    void UpgradeButtonAnimation(float _targetOpacity)
    {
        // Alpha is zeroed before the tween, so every fade runs from invisible to the target over
        // 0.2 seconds, whatever the previous target was.
        _buyButton.GetComponent<UILabel>().color = new Color(_buyButton.GetComponent<UILabel>().color.r, _buyButton.GetComponent<UILabel>().color.g,
                _buyButton.GetComponent<UILabel>().color.b, 0);
        TweenAlpha.Begin(_buyButton.gameObject, 0.2f, _targetOpacity);
    }

    public void ResetPlayerProgress()
    {
        // Forwarded to the save manager. This method does not redraw the shop afterwards.
        lsmanager.ResetProgress();
    }

    public void UnlockAllLevels()
    {
        lsmanager.UnlockAllLevels();
    }

    public void SelectUpgrade(GameObject _upgradeSelected)
    {
        // Reset so that UpdateBuyButton re-evaluates the newly shown card on the first frame of
        // the grid.
        _lastSelectedItem = -1;
        // The tapped tile's name is the id, as with the grid cards. A failed parse gives 0.
        int.TryParse(_upgradeSelected.name, out _selectedItemId);
        // Slides the shop panel 1080 units left over 0.5 seconds to reveal the card grid.
        // HidePanel2 tweens it back to (0, 0).
        TweenPosition.Begin(_upgradePanel, 0.5f, new Vector3(-1080, 0, 0)).method = UITweener.Method.EaseOut;

        // Centering is switched on and moved to the card for the tapped id. From then on
        // UpdateBuyButton reads the id back from whichever card is centered, so swiping changes
        // the selection.
        upgradeGrid.GetComponent<UICenterOnChild>().enabled = true;
        upgradeGrid.GetComponent<UICenterOnChild>().CenterOn(itemBig[_selectedItemId]);
        
        _gridShown = true;
        // The upgrades back button replaces the main one, and the buy button rises to y -882.
        // HidePanel2 undoes each of these, lowering the buy button to -1282.
        _gm.backButton_upgrades.SetActive(true);
        _gm.backButton.SetActive(false);
        TweenPosition.Begin(_gm.buyButton, 0.5f, new Vector3(320, -882, 0)).method = UITweener.Method.EaseOut;
    }

    private void UpdateSecondScreen()
    {
    }

    public void HidePanel2()
    {
        // Reverses SelectUpgrade. Clearing _gridShown stops UpdateBuyButton and lets Update resume
        // the video check once the panel is back at (0, 0).
        _gm.backButton_upgrades.SetActive(false);
        _gm.backButton.SetActive(true);
        TweenPosition.Begin(_gm.buyButton, 0.5f, new Vector3(320, -1282, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(_upgradePanel, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseIn;
        upgradeGrid.GetComponent<UICenterOnChild>().CenterOn(itemBig[0]);
        _gridShown = false;
    }

    public void PurchaseItem()
    {
        // The purchase goes ahead unless the label's alpha is exactly 0.3, set for unaffordable or
        // locked items, or exactly 0, set for maxed ones.
        if ((_buyButton.color.a == 0.3f) || (_buyButton.color.a == 0))
            return;

        // The status is raised before the price lookup, so for upgrades the charged column is the
        // new level minus one. For consumables the raise is one more owned unit.
        itemPurchaseStatus[_selectedItemId] += 1;

        if (_selectedItemId < 6 || (_selectedItemId > 9 && _selectedItemId < 13))
        {
            // The clamp keeps the level within 0 to 3, the largest value a later column lookup of
            // level minus one can use.
            if (itemPurchaseStatus[_selectedItemId] > 3)
                itemPurchaseStatus[_selectedItemId] = 3;
            // Charges the level just bought; for example, id 0 going from 1 to 2 pays
            // itemPrices[0, 1] = 10000. The balance itself was checked by UpdateBuyButton, whose
            // result the alpha guard reflects.
            lmanager.currencyCount -= itemPrices[_selectedItemId, itemPurchaseStatus[_selectedItemId] - 1];


            // Buying any level of id 0 completes mission 9 with a popup. CheckForUnlock also
            // completes it while the mission status is still 0 and id 0 is above level 0.
            if (_selectedItemId == 0)
            {
                _gm._tm.CompleteMissionWithAutoPopup(9);
            }
        }
        else
        {
            // For ids 6 to 9 and 13 and above the status is an owned count, so each purchase adds
            // one unit. Ids 6 to 9 index consumablePrices from 0, ids 13 and above from 4.
            lmanager.currencyCount -= consumablePrices[_selectedItemId < 13 ? _selectedItemId - 6 : _selectedItemId - 9];
            
        }
        // Saving comes after both the status and the currency changes. Resetting _lastSelectedItem
        // to -1 makes the buy label re-fade against the new balance on the next frame.
        lsmanager.SaveStatus();
        lmanager.UpdateCurrency();
        _lastSelectedItem = -1;
        // CheckForTrophy and UpdateShop run last, so the achievements and the redrawn tiles see
        // the new level.
        CheckForTrophy();
        UpdateShop();
    }

    public void GainConsumableItem(int _id, int _count)
    {
        // Adds _count units without charging currency, then saves. Nothing is redrawn here, so the
        // counts on the tiles change on the next UpdateShop. A negative count lowers the stored
        // number.
        itemPurchaseStatus[_id] += _count;
        lsmanager.SaveStatus();
    }

    void ScaleLabel(UILabel lab)
    {
        // Pops the label to double size over 0.1 seconds. ScaleBack then returns it to normal
        // size, starting 0.3 seconds after the call.
        TweenScale.Begin(lab.gameObject, 0.1f, new Vector3(2, 2, 2)).method = UITweener.Method.EaseIn;
        _tempScaleObject = lab.gameObject;
        Invoke("ScaleBack", 0.3f);
    }
    /// <summary>
    /// Holds only the label from the latest ScaleLabel call. A second call within 0.3 seconds
    /// replaces it, and both pending ScaleBack calls then act on the newer label.
    /// </summary>
    GameObject _tempScaleObject;
    void ScaleBack()
    {
        TweenScale.Begin(_tempScaleObject, 0.3f, new Vector3(1, 1, 1)).method = UITweener.Method.EaseInOut;
    }

    void CheckForTrophy()
    {
        // Each upgrade id from 0 to 5 at level 3 unlocks its own achievement. The check runs after
        // every purchase, so already-maxed items request their unlock again each time.
        if (itemPurchaseStatus[0] == 3)
        {
            GetComponent<achievementsManager>().UnlockAchievement(22);
        }
        if (itemPurchaseStatus[1] == 3)
        {
            GetComponent<achievementsManager>().UnlockAchievement(20);
        }
        if (itemPurchaseStatus[2] == 3)
        {
            GetComponent<achievementsManager>().UnlockAchievement(23);
        }
        if (itemPurchaseStatus[3] == 3)
        {
            GetComponent<achievementsManager>().UnlockAchievement(21);
        }
        if (itemPurchaseStatus[4] == 3)
        {
            GetComponent<achievementsManager>().UnlockAchievement(19);
        }
        if (itemPurchaseStatus[5] == 3)
        {
            GetComponent<achievementsManager>().UnlockAchievement(24);
        }
        // All six of ids 0 to 5 maxed unlocks achievement 18. Ids 10 to 12 take part in no
        // achievement here.
        if (itemPurchaseStatus[0] == 3 && itemPurchaseStatus[1] == 3 &&
            itemPurchaseStatus[2] == 3 && itemPurchaseStatus[3] == 3
            && itemPurchaseStatus[4] == 3 && itemPurchaseStatus[5] == 3)
        {
            GetComponent<achievementsManager>().UnlockAchievement(18);
        }
    }

    public void UpdateShop()
    {
        // Runs first, so items unlocked by level progress move from -1 to 0 and are drawn as
        // available in this same pass.
        CheckForUnlock();

        // Prices are formatted with "N0" and a space as the thousands separator, with no decimals.
        // For example, 12356 becomes "12 356" and 35000 becomes "35 000".
        NumberFormatInfo _priceNumberFormat = new NumberFormatInfo();
        _priceNumberFormat.NumberGroupSeparator = " ";
        _priceNumberFormat.NumberDecimalSeparator = ",";

        // Each small tile is drawn from its id's status. Upgrade ids take the long branch, and all
        // other ids take the consumable branch at the end.
        for (int i = 0; i < item.Length; i++)
        {
            if (i < 6 || (i > 9 && i < 13))
            {
                // The tap collider is turned on first, and only the locked case turns it back off.
                item[i].GetComponent<BoxCollider>().enabled = true;

                if (itemPurchaseStatus[i] == -1)
                {
                    item[i].GetComponent<UI2DSprite>().sprite2D = null;
                    item[i].GetComponent<BoxCollider>().enabled = false;

                    UI2DSprite[] _sprites = item[i].GetComponentsInChildren<UI2DSprite>();
                    UILabel[] _labels = item[i].GetComponentsInChildren<UILabel>();


                    // Children are matched by exact name, and "mysteroious" and "mysterious" are
                    // two different children treated differently. A renamed child is silently
                    // skipped.
                    foreach (UI2DSprite Item in _sprites)
                    {
                        if (Item.name == "mysteroious")
                        {
                            Item.color = new Color(Item.color.r, Item.color.g, Item.color.b, 1);
                        }
                        if (Item.name == "mysterious")
                        {
                            Item.color = new Color(Item.color.r, Item.color.g, Item.color.b, 0.3f);
                        }
                        if (Item.name == "question")
                        {
                            if (Item.GetComponent<BoxCollider>())
                            {
                                Item.color = new Color(Item.color.r, Item.color.g, Item.color.b, 0);
                                Item.GetComponent<BoxCollider>().enabled = false;
                            }
                        }
                    }
                    foreach (UILabel Item in _labels)
                    {
                        if (Item.name == "unlock_text")
                        {
                            Item.color = new Color(Item.color.r, Item.color.g, Item.color.b, 1);
                        }
                    }

                }

                // Levels 0 to 3 share one layout. The icon comes from that id's level sprite
                // array, indexed by the level, so each array needs an entry for every level
                // reached, up to index 3.
                if (itemPurchaseStatus[i] == 0)
                {
                    if (i == 0)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _speedLevelSprites[itemPurchaseStatus[i]];
                    if (i == 1)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _slowLevelSprites[itemPurchaseStatus[i]];
                    if (i == 2)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _hintLevelSprites[itemPurchaseStatus[i]];
                    if (i == 3)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable4LevelSprites[itemPurchaseStatus[i]];
                    if (i == 4)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable5LevelSprites[itemPurchaseStatus[i]];
                    if (i == 5)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable6LevelSprites[itemPurchaseStatus[i]];
                    if (i == 10)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable10LevelSprites[itemPurchaseStatus[i]];
                    if (i == 11)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable11LevelSprites[itemPurchaseStatus[i]];
                    if (i == 12)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable12LevelSprites[itemPurchaseStatus[i]];

                    UI2DSprite[] _sprites = item[i].GetComponentsInChildren<UI2DSprite>();
                    UILabel[] _labels = item[i].GetComponentsInChildren<UILabel>();


                    foreach (UI2DSprite Item in _sprites)
                    {
                        // Every child sprite is made opaque first, undoing the locked layout.
                        // Stars up to the level are then set gold and the rest dimmed to 0.3,
                        // "mysterious" loses its collider and "question" gets it back.
                        Item.color = new Color(255, 255, 255, 1);

                        if (Item.name == "skillStar1" || Item.name == "skillStar2" || Item.name == "skillStar3")
                        {
                            Item.color = new Color(255, 255, 255, 0.3f);
                            Item.sprite2D = _silverStarSprite;
                        }
                        if (Item.name == "mysterious")
                        {
                            if (Item.GetComponent<BoxCollider>())
                            {
                                Item.GetComponent<BoxCollider>().enabled = false;
                            }
                        }
                        if (Item.name == "question")
                        {
                            if (Item.GetComponent<BoxCollider>())
                            {
                                Item.GetComponent<BoxCollider>().enabled = true;
                            }
                        }
                    }
                    foreach (UILabel Item in _labels)
                    {
                        // All labels except "unlock_text" become opaque, and "unlock_text" is
                        // hidden, the reverse of the locked layout.
                        if (Item.name != "unlock_text")
                        {
                            Item.color = new Color(255, 255, 255, 1);
                        }
                        if (Item.name == "unlock_text")
                        {
                            Item.color = new Color(Item.color.r, Item.color.g, Item.color.b, 0);
                        }
                    }
                }

                // Level 1: the first star turns gold while stars 2 and 3 stay dimmed.
                if (itemPurchaseStatus[i] == 1)
                {
                    if (i == 0)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _speedLevelSprites[itemPurchaseStatus[i]];
                    if (i == 1)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _slowLevelSprites[itemPurchaseStatus[i]];
                    if (i == 2)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _hintLevelSprites[itemPurchaseStatus[i]];
                    if (i == 3)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable4LevelSprites[itemPurchaseStatus[i]];

                    if (i == 4)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable5LevelSprites[itemPurchaseStatus[i]];

                    if (i == 5)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable6LevelSprites[itemPurchaseStatus[i]];

                    if (i == 10)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable10LevelSprites[itemPurchaseStatus[i]];

                    if (i == 11)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable11LevelSprites[itemPurchaseStatus[i]];

                    if (i == 12)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable12LevelSprites[itemPurchaseStatus[i]];

                    UI2DSprite[] _sprites = item[i].GetComponentsInChildren<UI2DSprite>();
                    UILabel[] _labels = item[i].GetComponentsInChildren<UILabel>();


                    foreach (UI2DSprite Item in _sprites)
                    {
                        Item.color = new Color(255, 255, 255, 1);

                        if (Item.name == "skillStar1")
                        {
                            Item.sprite2D = _goldStarSprite;
                        }
                        if (Item.name == "skillStar2" || Item.name == "skillStar3")
                        {
                            Item.color = new Color(255, 255, 255, 0.3f);

                        }
                        if (Item.name == "mysterious")
                        {
                            if (Item.gameObject.GetComponent<BoxCollider>())
                            {
                                Item.gameObject.GetComponent<BoxCollider>().enabled = false;
                            }
                        }
                        if (Item.name == "question")
                        {
                            if (Item.GetComponent<BoxCollider>())
                            {
                                Item.GetComponent<BoxCollider>().enabled = true;
                            }
                        }
                    }
                    foreach (UILabel Item in _labels)
                    {
                        if (Item.name != "unlock_text")
                        {
                            Item.color = new Color(255, 255, 255, 1);
                        }
                        if (Item.name == "unlock_text")
                        {
                            Item.color = new Color(Item.color.r, Item.color.g, Item.color.b, 0);
                        }
                    }
                }

                // Level 2: stars 1 and 2 are gold, and star 3 is dimmed.
                if (itemPurchaseStatus[i] == 2)
                {
                    if (i == 0)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _speedLevelSprites[itemPurchaseStatus[i]];
                    if (i == 1)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _slowLevelSprites[itemPurchaseStatus[i]];
                    if (i == 2)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _hintLevelSprites[itemPurchaseStatus[i]];
                    if (i == 3)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable4LevelSprites[itemPurchaseStatus[i]];

                    if (i == 4)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable5LevelSprites[itemPurchaseStatus[i]];

                    if (i == 5)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable6LevelSprites[itemPurchaseStatus[i]];

                    if (i == 10)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable10LevelSprites[itemPurchaseStatus[i]];

                    if (i == 11)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable11LevelSprites[itemPurchaseStatus[i]];

                    if (i == 12)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable12LevelSprites[itemPurchaseStatus[i]];

                    UI2DSprite[] _sprites = item[i].GetComponentsInChildren<UI2DSprite>();
                    UILabel[] _labels = item[i].GetComponentsInChildren<UILabel>();


                    foreach (UI2DSprite Item in _sprites)
                    {
                        Item.color = new Color(255, 255, 255, 1);

                        if (Item.name == "skillStar1" || Item.name == "skillStar2")
                        {
                            Item.sprite2D = _goldStarSprite;
                        }
                        if (Item.name == "skillStar3")
                        {
                            Item.color = new Color(255, 255, 255, 0.3f);
                        }
                        if (Item.name == "mysterious")
                        {
                            if (Item.gameObject.GetComponent<BoxCollider>())
                            {
                                Item.gameObject.GetComponent<BoxCollider>().enabled = false;
                            }
                        }
                        if (Item.name == "question")
                        {
                            if (Item.GetComponent<BoxCollider>())
                            {
                                Item.GetComponent<BoxCollider>().enabled = true;
                            }
                        }
                    }
                    foreach (UILabel Item in _labels)
                    {
                        if (Item.name != "unlock_text")
                        {
                            Item.color = new Color(255, 255, 255, 1);
                        }
                        if (Item.name == "unlock_text")
                        {
                            Item.color = new Color(Item.color.r, Item.color.g, Item.color.b, 0);
                        }
                    }
                }

                // Level 3 is the cap, so all three stars are gold.
                if (itemPurchaseStatus[i] == 3)
                {
                    if (i == 0)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _speedLevelSprites[itemPurchaseStatus[i]];
                    if (i == 1)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _slowLevelSprites[itemPurchaseStatus[i]];
                    if (i == 2)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _hintLevelSprites[itemPurchaseStatus[i]];
                    if (i == 3)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable4LevelSprites[itemPurchaseStatus[i]];

                    if (i == 4)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable5LevelSprites[itemPurchaseStatus[i]];

                    if (i == 5)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable6LevelSprites[itemPurchaseStatus[i]];

                    if (i == 10)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable10LevelSprites[itemPurchaseStatus[i]];

                    if (i == 11)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable11LevelSprites[itemPurchaseStatus[i]];

                    if (i == 12)
                        item[i].GetComponent<UI2DSprite>().sprite2D = _upgradable12LevelSprites[itemPurchaseStatus[i]];

                    UI2DSprite[] _sprites = item[i].GetComponentsInChildren<UI2DSprite>();
                    UILabel[] _labels = item[i].GetComponentsInChildren<UILabel>();


                    foreach (UI2DSprite Item in _sprites)
                    {
                        Item.color = new Color(255, 255, 255, 1);

                        if (Item.name == "skillStar1" || Item.name == "skillStar2" || Item.name == "skillStar3")
                        {
                            Item.sprite2D = _goldStarSprite;
                        }
                        if (Item.name == "mysterious")
                        {
                            if (Item.gameObject.GetComponent<BoxCollider>())
                            {
                                Item.gameObject.GetComponent<BoxCollider>().enabled = false;
                            }
                        }
                        if (Item.name == "question")
                        {
                            if (Item.GetComponent<BoxCollider>())
                            {
                                Item.GetComponent<BoxCollider>().enabled = true;
                            }
                        }
                    }
                    foreach (UILabel Item in _labels)
                    {
                        if (Item.name != "unlock_text")
                        {
                            Item.color = new Color(255, 255, 255, 1);
                        }
                        if (Item.name == "unlock_text")
                        {
                            Item.color = new Color(Item.color.r, Item.color.g, Item.color.b, 0);
                        }
                    }
                }
            }
            else
            {
                // Consumable tiles: every UILabel under the tile gets the owned count and needs a
                // child at index 0, which is shown only when the count is zero.
                UILabel[] _labels = item[i].GetComponentsInChildren<UILabel>();

                foreach (UILabel Item in _labels)
                {
                    // A -1 is written back as 0 into itemPurchaseStatus itself, so consumables
                    // read as owning nothing rather than as locked.
                    if (itemPurchaseStatus[i] == -1)
                    {
                        itemPurchaseStatus[i] = 0;
                    }
                    Item.text = itemPurchaseStatus[i] + string.Empty;

                    if (itemPurchaseStatus[i] == 0)
                    {
                        Item.transform.GetChild(0).gameObject.SetActive(true);
                    }
                    else
                    {
                        Item.transform.GetChild(0).gameObject.SetActive(false);
                    }
                }   
            }
        }

        // The second pass draws the large cards with the same split of ids. Here child 1 of each
        // card holds the icon, and the price label shows the cost of the next level.
        for (int i = 0; i < itemBig.Length; i++)
        {
            if (i < 6 || (i > 9 && i < 13))
            {
                if (itemPurchaseStatus[i] == -1)
                {
                    // A locked card shows the padlock and dims every sprite and label to 0.3. It
                    // hides the stars, the price icon, the price, both descriptions and the title.
                    itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _padlockSprite;

                    UI2DSprite[] _sprites = itemBig[i].GetComponentsInChildren<UI2DSprite>();
                    UILabel[] _labels = itemBig[i].GetComponentsInChildren<UILabel>();


                    foreach (UI2DSprite Item in _sprites)
                    {
                        Item.color = new Color(255, 255, 255, 0.3f);

                        if (Item.name == "aktualneStar1" || Item.name == "aktualneStar2" || Item.name == "aktualneStar3"
                            || Item.name == "priceIcon")
                        {
                            Item.color = new Color(255, 255, 255, 0);
                        }
                    }
                    foreach (UILabel Item in _labels)
                    {
                        Item.color = new Color(255, 255, 255, 0.3f);

                        if (Item.name == "ulepszeniePrice" || Item.name == "aktualneDescription" 
                            || Item.name == "aktualneDescription2" || Item.name == "coTitle")
                        {
                            Item.color = new Color(255, 255, 255, 0);
                        }
                    }
                }

                if (itemPurchaseStatus[i] == 0)
                {
                    if (i == 0)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _speedLevelSprites[itemPurchaseStatus[i]];
                    if (i == 1)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _slowLevelSprites[itemPurchaseStatus[i]];
                    if (i == 2)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _hintLevelSprites[itemPurchaseStatus[i]];
                    if (i == 3)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable4LevelSprites[itemPurchaseStatus[i]];

                    if (i == 4)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable5LevelSprites[itemPurchaseStatus[i]];

                    if (i == 5)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable6LevelSprites[itemPurchaseStatus[i]];

                    if (i == 10)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable10LevelSprites[itemPurchaseStatus[i]];

                    if (i == 11)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable11LevelSprites[itemPurchaseStatus[i]];

                    if (i == 12)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable12LevelSprites[itemPurchaseStatus[i]];

                    UI2DSprite[] _sprites = itemBig[i].GetComponentsInChildren<UI2DSprite>();
                    UILabel[] _labels = itemBig[i].GetComponentsInChildren<UILabel>();


                    // Everything starts at 0.3, and only "skill" and "priceIcon" are raised to
                    // opaque, so at level 0 all three silver stars stay dim.
                    foreach (UI2DSprite Item in _sprites)
                    {
                        Item.color = new Color(255, 255, 255, 0.3f);

                        if (Item.name == "skill" || Item.name == "priceIcon")
                        {
                            Item.color = new Color(255, 255, 255, 1);
                        }
                        if (Item.name == "aktualneStar1" || Item.name == "aktualneStar2" ||
                            Item.name == "aktualneStar3")
                        {
                            Item.sprite2D = _silverStarSprite;
                        }
                    }
                    foreach (UILabel Item in _labels)
                    {
                        Item.color = new Color(255, 255, 255, 1);

                        if (Item.name == "lockedText")
                        {
                            Item.color = new Color(255, 255, 255, 0);
                        }

                        // Text comes from localization keys built from the id and the level. For
                        // example, id 10 at level 1 reads "upgrades_10_desc_vars" and
                        // "upgrades_10_desc_1".
                        if (Item.name == "aktualneDescription")
                        {
                            Item.text = Localization.Get("upgrades_" + i + "_desc_vars");
                        }

                        if (Item.name == "aktualneDescription2")
                        {
                            Item.color = new Color(255,255,255,0.5f);
                            Item.text = Localization.Get("upgrades_" + i + "_desc_" + itemPurchaseStatus[i]);
                        }

                        if (Item.name == "ulepszeniePrice")
                        {
                            // At level 0 the price shown is column 0, the first star's cost; for
                            // example, id 3 shows "5 000".
                            Item.text = itemPrices[i, 0].ToString("N0", _priceNumberFormat);
                        }
                    }
                }

                if (itemPurchaseStatus[i] == 1)
                {
                    if (i == 0)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _speedLevelSprites[itemPurchaseStatus[i]];
                    if (i == 1)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _slowLevelSprites[itemPurchaseStatus[i]];
                    if (i == 2)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _hintLevelSprites[itemPurchaseStatus[i]];
                    if (i == 3)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable4LevelSprites[itemPurchaseStatus[i]];

                    if (i == 4)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable5LevelSprites[itemPurchaseStatus[i]];

                    if (i == 5)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable6LevelSprites[itemPurchaseStatus[i]];

                    if (i == 10)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable10LevelSprites[itemPurchaseStatus[i]];

                    if (i == 11)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable11LevelSprites[itemPurchaseStatus[i]];

                    if (i == 12)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable12LevelSprites[itemPurchaseStatus[i]];

                    UI2DSprite[] _sprites = itemBig[i].GetComponentsInChildren<UI2DSprite>();
                    UILabel[] _labels = itemBig[i].GetComponentsInChildren<UILabel>();


                    foreach (UI2DSprite Item in _sprites)
                    {
                        Item.color = new Color(255, 255, 255, 0.3f);

                        // Level 1: only the first star is raised to opaque and made gold, and
                        // stars 2 and 3 are silver at 0.3.
                        if (Item.name == "skill" || Item.name == "priceIcon" || Item.name == "aktualneStar1")
                        {
                            Item.color = new Color(255, 255, 255, 1);
                        }
                        if (Item.name == "aktualneStar1")
                        {
                            Item.sprite2D = _goldStarSprite;
                        }
                        if (Item.name == "aktualneStar2" ||
                            Item.name == "aktualneStar3")
                        {
                            Item.sprite2D = _silverStarSprite;
                        }
                    }
                    foreach (UILabel Item in _labels)
                    {
                        Item.color = new Color(255, 255, 255, 1);

                        if (Item.name == "lockedText")
                        {
                            Item.color = new Color(255, 255, 255, 0);
                        }
                        if (Item.name == "aktualneDescription")
                        {
                            Item.text = Localization.Get("upgrades_" + i + "_desc_vars");
                        }

                        if (Item.name == "aktualneDescription2")
                        {
                            Item.color = new Color(255, 255, 255, 0.5f);
                            Item.text = Localization.Get("upgrades_" + i + "_desc_" + itemPurchaseStatus[i]);
                        }

                        if (Item.name == "ulepszeniePrice")
                        {
                            // Shows the next level's price from column 1; for example, id 10 shows
                            // "25 000".
                            Item.text = itemPrices[i, 1].ToString("N0", _priceNumberFormat);
                        }
                    }
                }

                if (itemPurchaseStatus[i] == 2)
                {
                    if (i == 0)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _speedLevelSprites[itemPurchaseStatus[i]];
                    if (i == 1)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _slowLevelSprites[itemPurchaseStatus[i]];
                    if (i == 2)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _hintLevelSprites[itemPurchaseStatus[i]];
                    if (i == 3)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable4LevelSprites[itemPurchaseStatus[i]];

                    if (i == 4)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable5LevelSprites[itemPurchaseStatus[i]];

                    if (i == 5)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable6LevelSprites[itemPurchaseStatus[i]];

                    if (i == 10)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable10LevelSprites[itemPurchaseStatus[i]];

                    if (i == 11)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable11LevelSprites[itemPurchaseStatus[i]];

                    if (i == 12)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable12LevelSprites[itemPurchaseStatus[i]];

                    UI2DSprite[] _sprites = itemBig[i].GetComponentsInChildren<UI2DSprite>();
                    UILabel[] _labels = itemBig[i].GetComponentsInChildren<UILabel>();


                    foreach (UI2DSprite Item in _sprites)
                    {
                        Item.color = new Color(255, 255, 255, 0.3f);

                        if (Item.name == "skill" || Item.name == "priceIcon" || Item.name == "aktualneStar1" || 
                            Item.name == "aktualneStar2")
                        {
                            Item.color = new Color(255, 255, 255, 1);
                        }
                        if (Item.name == "aktualneStar1" ||
                            Item.name == "aktualneStar2")
                        {
                            Item.sprite2D = _goldStarSprite;
                        }
                        if (Item.name == "aktualneStar3")
                        {
                            Item.sprite2D = _silverStarSprite;
                        }
                    }
                    foreach (UILabel Item in _labels)
                    {
                        Item.color = new Color(255, 255, 255, 1);

                        if (Item.name == "lockedText")
                        {
                            Item.color = new Color(255, 255, 255, 0);
                        }
                        if (Item.name == "aktualneDescription")
                        {
                            Item.text = Localization.Get("upgrades_" + i + "_desc_vars");
                        }

                        if (Item.name == "aktualneDescription2")
                        {
                            Item.color = new Color(255, 255, 255, 0.5f);
                            Item.text = Localization.Get("upgrades_" + i + "_desc_" + itemPurchaseStatus[i]);
                        }

                        if (Item.name == "ulepszeniePrice")
                        {
                            // Column 2 is the last level that can be bought; for example, id 0
                            // shows "35 000".
                            Item.text = itemPrices[i, 2].ToString("N0", _priceNumberFormat);
                        }
                    }
                }

                if (itemPurchaseStatus[i] == 3)
                {
                    if (i == 0)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _speedLevelSprites[itemPurchaseStatus[i]];
                    if (i == 1)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _slowLevelSprites[itemPurchaseStatus[i]];
                    if (i == 2)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _hintLevelSprites[itemPurchaseStatus[i]];
                    if (i == 3)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable4LevelSprites[itemPurchaseStatus[i]];

                    if (i == 4)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable5LevelSprites[itemPurchaseStatus[i]];

                    if (i == 5)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable6LevelSprites[itemPurchaseStatus[i]];

                    if (i == 10)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable10LevelSprites[itemPurchaseStatus[i]];

                    if (i == 11)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable11LevelSprites[itemPurchaseStatus[i]];

                    if (i == 12)
                        itemBig[i].GetChild(1).GetComponent<UI2DSprite>().sprite2D = _upgradable12LevelSprites[itemPurchaseStatus[i]];

                    UI2DSprite[] _sprites = itemBig[i].GetComponentsInChildren<UI2DSprite>();
                    UILabel[] _labels = itemBig[i].GetComponentsInChildren<UILabel>();


                    foreach (UI2DSprite Item in _sprites)
                    {
                        Item.color = new Color(255, 255, 255, 0.3f);

                        if (Item.name == "skill" || Item.name == "priceIcon" || Item.name == "aktualneStar1" 
                            || Item.name == "aktualneStar2" || Item.name == "aktualneStar3")
                        {
                            Item.color = new Color(255, 255, 255, 1);
                        }
                        if (Item.name == "aktualneStar1" ||
                            Item.name == "aktualneStar2" || Item.name == "aktualneStar3")
                        {
                            Item.sprite2D = _goldStarSprite;
                        }
                        // At level 3 nothing is left to buy. The price icon is hidden after the
                        // opaque pass above, and the price text is cleared below.
                        if (Item.name == "priceIcon")
                        {
                            Item.color = new Color(255, 255, 255, 0);
                        }
                    }
                    foreach (UILabel Item in _labels)
                    {
                        Item.color = new Color(255, 255, 255, 1);

                        if (Item.name == "lockedText")
                        {
                            Item.color = new Color(255, 255, 255, 0);
                        }
                        if (Item.name == "aktualneDescription")
                        {
                            Item.text = Localization.Get("upgrades_" + i + "_desc_vars");
                        }

                        if (Item.name == "aktualneDescription2")
                        {
                            Item.color = new Color(255, 255, 255, 0.5f);
                            Item.text = Localization.Get("upgrades_" + i + "_desc_" + itemPurchaseStatus[i]);
                        }

                        if (Item.name == "ulepszeniePrice")
                        {
                            Item.text = string.Empty;
                        }
                    }
                }
            }
            else
            {
                // Consumable cards show the unit price from consumablePrices, using the same
                // id-to-index mapping as UpdateBuyButton, and the owned count, which is red at
                // zero and white otherwise.
                UILabel[] _labels = itemBig[i].GetComponentsInChildren<UILabel>();

                foreach (UILabel Item in _labels)
                {
                    if (Item.name == "ulepszeniePrice")
                    {
                        // For example, id 7 reads index 1 and id 14 reads index 5.
                        if(i < 13)
                        Item.text = consumablePrices[i - 6].ToString("N0", _priceNumberFormat);
                        else
                            Item.text = consumablePrices[i - 9].ToString("N0", _priceNumberFormat);
                    }
                    // Matched by this exact label name. The -1 to 0 write mirrors the small-tile
                    // pass.
                    if (Item.name == "Conusmable_owned_count")
                    {
                        if (itemPurchaseStatus[i] == -1)
                        {
                            itemPurchaseStatus[i] = 0;
                        }
                        Item.text = itemPurchaseStatus[i].ToString();

                        if (itemPurchaseStatus[i] == 0)
                        {
                            Item.color = Color.red;
                        }
                        else
                        {
                            Item.color = Color.white;
                        }
                    }
                }
            }
        }
    }

    public void CheckForUnlock()
    {
        // Completes mission 9 whenever the mission status is still 0 and id 0 is above level 0,
        // independent of PurchaseItem.
        if (_tm.missionCompleteStatus[9] == 0)
        {
            if (itemPurchaseStatus[0] > 0)
                _tm.CompleteMissionWithAutoPopup(9);
        }
        // Each upgrade unlocks once its gate level has status above 0: index 4 gates ids 0 to 2,
        // 19 gates ids 3 and 4, 14 gates id 5, and 24 gates ids 10 to 12. Only -1 entries change,
        // so repeated calls raise the new-items flag once per unlock.
        if (lmanager.levelStatus[4] > 0 && itemPurchaseStatus[0] == -1)
        {
            itemPurchaseStatus[0] = 0;
            // The flag lives on gameManager. This method sets it but never clears it.
            _gm._newItemsInShop = true;
        }
        if (lmanager.levelStatus[4] > 0 && itemPurchaseStatus[1] == -1)
        {
            itemPurchaseStatus[1] = 0;
            _gm._newItemsInShop = true;
        }
        if (lmanager.levelStatus[4] > 0 && itemPurchaseStatus[2] == -1)
        {
            itemPurchaseStatus[2] = 0;
            _gm._newItemsInShop = true;
        }
        if (lmanager.levelStatus[19] > 0 && itemPurchaseStatus[3] == -1)
        {
            itemPurchaseStatus[3] = 0;
            _gm._newItemsInShop = true;
        }
        if (lmanager.levelStatus[19] > 0 && itemPurchaseStatus[4] == -1)
        {
            itemPurchaseStatus[4] = 0;
            _gm._newItemsInShop = true;
        }
        if (lmanager.levelStatus[14] > 0 && itemPurchaseStatus[5] == -1)
        {
            itemPurchaseStatus[5] = 0;

            _gm._newItemsInShop = true;
        }

        if (lmanager.levelStatus[24] > 0 && itemPurchaseStatus[10] == -1)
        {
            itemPurchaseStatus[10] = 0;

            _gm._newItemsInShop = true;
        }
        if (lmanager.levelStatus[24] > 0 && itemPurchaseStatus[11] == -1)
        {
            itemPurchaseStatus[11] = 0;

            _gm._newItemsInShop = true;
        }
        if (lmanager.levelStatus[24] > 0 && itemPurchaseStatus[12] == -1)
        {
            itemPurchaseStatus[12] = 0;

            _gm._newItemsInShop = true;
        }
        // UnlockChallenges is called on every pass once level index 24 has status above 0, not
        // only when ids 10 to 12 first unlock.
        if (lmanager.levelStatus[24] > 0)
        {
            _gm.UnlockChallenges();
        }
    }

    public void AreYouSure()
    {
        // Blocks the confirmation only at alpha 0.3. A maxed item at alpha 0 still opens the
        // panel, and PurchaseItem's own guard then refuses the purchase.
        if (_buyButton.color.a == 0.3f)
            return;

        areYouSurePanel.SetActive(true);
        // The buy and back labels are hidden while the panel is open, so neither can be pressed.
        // AreYouSureNo and AreYouSureYes bring both back.
        _buyButton.gameObject.SetActive(false);
        _backButton.gameObject.SetActive(false);
    }
    public void AreYouSureNo()
    {
        areYouSurePanel.SetActive(false);
        _buyButton.gameObject.SetActive(true);
        _backButton.gameObject.SetActive(true);
    }
    public void AreYouSureYes()
    {
        areYouSurePanel.SetActive(false);
        // The purchase runs before the buttons are shown again. Its alpha guard reads the label's
        // last colour.
        PurchaseItem();
        _buyButton.gameObject.SetActive(true);
        _backButton.gameObject.SetActive(true);
    }

    public void SkinChoose(GameObject _skinButton)
    {
        // The button name is the skin id, and a name that fails to parse falls back to 0. The
        // choice is persisted through _gm._lsm.SaveSettings after it is applied.
        int _skinId = 0;
        int.TryParse(_skinButton.name, out _skinId);
        ApplySkin(_skinId);
        _gm._lsm.SaveSettings();
    }

    /// <summary>
    /// Skin arrays are indexed by skin id. _cameraColors sets the main camera background, and
    /// _barSprites sets the sprite on _barSprite.
    /// </summary>
    [Header("SKIN")]
    public Color[] _cameraColors;
    public Sprite[] _barSprites;
    public SpriteRenderer _barSprite;
    public int _currentSkin;
    public UI2DSprite[] _spritesToColorize;
    public UILabel[] _labelsToColorize;

    /// <summary>
    /// Per-upgrade icon arrays indexed by level 0 to 3. Speed, slow and hint serve ids 0 to 2. The
    /// arrays numbered 4 to 6 serve the id one below their number, and those numbered 10 to 12
    /// serve the same id.
    /// </summary>
    public Sprite[] _speedLevelSprites;
    public Sprite[] _slowLevelSprites;
    public Sprite[] _hintLevelSprites;
    public Sprite[] _upgradable4LevelSprites;
    public Sprite[] _upgradable5LevelSprites;
    public Sprite[] _upgradable6LevelSprites;
    public Sprite[] _upgradable10LevelSprites;
    public Sprite[] _upgradable11LevelSprites;
    public Sprite[] _upgradable12LevelSprites;
    public Sprite[] _upgradable13LevelSprites;
    /// <summary>
    /// Both video button sprites are coloured together by CheckForVideAd.
    /// </summary>
    public UI2DSprite _videoButtonSprite1;
    public UI2DSprite _videoButtonSprite2;




    public void ApplySkin(int _skinId)
    {
        // _currentSkin is stored before the array reads, so an id out of range for _cameraColors
        // or _barSprites throws after it has already changed. Camera.main must exist.
        _currentSkin = _skinId;
        Camera.main.backgroundColor = _cameraColors[_skinId];
        _barSprite.sprite = _barSprites[_skinId];
    }
}
