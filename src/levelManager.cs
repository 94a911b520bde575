/*
 * Tracks the player's progress on each level and each static, turns level results into gold and
 * silver star totals, and redraws the level and static selection entries to match. Awake creates
 * the status arrays and asks the sibling loadSaveManager to load them. UpdateLevelStatus and
 * UpdateStaticStatus raise a stored status, save through that same manager and then check two
 * achievements. UpdateLevels and UpdateStatics find each entry's child widgets by GameObject name
 * and set their colors and sprite names from its status. Every frame, Update moves the shown star
 * and currency counts toward their targets in steps and writes them into three labels.
 */
using UnityEngine;

/// <summary>
/// Uses GetComponent to reach loadSaveManager, achievementsManager and gameManager, so all three
/// must sit on the same GameObject as this one. The redraw methods work only if the UI children
/// carry the exact names they test, such as "01" to "04", "m01" to "m03", "0i", "lockedText",
/// "specialText" and "new_level_label".
/// </summary>
public class levelManager : MonoBehaviour {

    /// <summary>
    /// The array element at index i is the root of level i. UpdateLevels and the star totals in
    /// Update use the same index and length for levelStatus and bestLevelScore.
    /// </summary>
    [Header("Levels")]
    public Transform[] level;
    public int[] levelDrop;
    public int[] levelSpecialDrop;
    public int[] levelSpecialDropCurrent;
    public int[] levelMaxPoints;
    public int[] level1StarPoints;
    public int[] level2StarPoints;
    public int[] level3StarPoints;
    public int[] level4StarPoints;
    public int[] level5StarPoints;
    public int[] level6StarPoints;
    public int[] level7StarPoints;
    /// <summary>
    /// A negative level status means locked (see UpdateLevelStatus). 0 means unlocked with no gold
    /// stars, 1 to 4 is the number of gold stars, and 5 to 7 adds one, two or three master stars on
    /// top of four gold.
    /// </summary>
    public int[] levelStatus;
    public string levelStatusString;
    public int[] bestLevelScore;
    public string bestLevelScoreString;


    /// <summary>
    /// The element at index i is the root of static i, drawn by UpdateStatics from staticStatus[i].
    /// For statics, a negative status is locked, 0 shows no gold stars, and 1 to 4 fill that many
    /// star slots.
    /// </summary>
    [Header("Statics")]
    public Transform[] statics;
    public int[] staticLevelMaxPoints;
    public int[] staticLevel1StarPoints;
    public int[] staticLevel2StarPoints;
    public int[] staticLevel3StarPoints;
    public int[] staticStatus;
    public string staticStatusString;
    public int[] bestStaticScore;
    public string bestStaticScoreString;

    [Header("Master")]
    public Sprite _MasterGoldenSprite;
    public Sprite _MasterSilverSprite;

    /// <summary>
    /// silverStarsCount, goldStarsCount and currencyCount are the target values. The labels show
    /// the matching private "Current" fields, which Update moves toward these targets over several
    /// frames.
    /// </summary>
    [Header("Currency")]
    public UILabel silverStar;
    public UILabel goldStar;
    public UILabel currencyLabel;
    public int silverStarsCount;
    public int goldStarsCount;
    public int currencyCount;
    public int koniczynkasCount = 5;

    private loadSaveManager _lsm;
    private bool _updatedTrophies;
    private bool _updatedTrophies2;

    public Sprite _goldenStarSprite;
    public Sprite _silverStarSprite;
    /// <summary>
    /// Only the name of each of these sprites is used, as the spriteName of the statics' UISprite
    /// star slots.
    /// </summary>
    public Sprite _goldenStarSpriteStatics;
    public Sprite _silverStarSpriteStatics;

    public Sprite _specialTextSpriteEn;
    public Sprite _specialTextSpritePl;

    /// <summary>
    /// These are the values the labels show right now. They lag behind the public counts while
    /// Update steps them toward those counts.
    /// </summary>
    private int _silverStarsCurrent;
    private int _currencyCurrent;
    private int _goldStarsCurrent;

    /// <summary>
    /// Applied only to the "new_level_label" of a level whose status is 0.
    /// </summary>
    public Color _newLabelColor;

    /// <summary>
    /// Runs before Start. It gets the save manager, clears the gold total and creates all four
    /// status and score arrays with 100 entries. It then calls LoadStatus, so any index that the
    /// load or the redraw code touches must be below that size.
    /// </summary>
    void Awake () {
        _lsm = GetComponent<loadSaveManager>();

        goldStarsCount = 0;

        // These arrays must exist before _lsm.LoadStatus() runs below, so the load has somewhere
        // to write.
        levelStatus = new int[100];
        bestLevelScore = new int[100];
        bestStaticScore = new int[100];
        staticStatus = new int[100];

        _lsm.LoadStatus();
	}

    /// <summary>
    /// Copies the counts into the display values so the labels start at the loaded totals. Without
    /// this, Update would animate up from zero after every scene load.
    /// </summary>
    void Start()
    {
        _silverStarsCurrent = silverStarsCount;
        _currencyCurrent = currencyCount;
        _goldStarsCurrent = goldStarsCount;
    }
    /// <summary>
    /// On each frame, each display value moves one step toward its target, and then all three
    /// labels are rewritten. Stars move one unit per frame and snap once they are within 1. For
    /// example, a gold count going from 10 to 14 shows 11, 12, 13 and then 14.
    /// </summary>
    void Update()
    {
        if (_silverStarsCurrent != silverStarsCount)
        {
            // The checks use "- 1" and "+ 1" instead of checking for equality directly. Within one
            // unit of the target, the else branch snaps straight to the target.
            if (_silverStarsCurrent < silverStarsCount - 1)
            {
                _silverStarsCurrent++;
            }
            else if (_silverStarsCurrent > silverStarsCount + 1)
            {
                _silverStarsCurrent--;
            }
            else
            {
                _silverStarsCurrent = silverStarsCount;
            }
        }
        // The currency moves by the largest of 1000, 100, 10 or 1 that does not overshoot by more
        // than the step, and then snaps when it is within 1. For example, from 0 to 2345 the shown
        // values are 1000, 2000, 2100, 2200, 2300, 2310, 2320, 2330, 2340, 2341, 2342, 2343, 2344
        // and then 2345.
        if (_currencyCurrent != currencyCount)
        {
            if (_currencyCurrent < currencyCount - 1000)
            {
                _currencyCurrent += 1000;
            }
            else if (_currencyCurrent > currencyCount + 1000)
            {
                _currencyCurrent -= 1000;
            }

            else if (_currencyCurrent < currencyCount - 100)
            {
                _currencyCurrent += 100;
            }
            else if (_currencyCurrent > currencyCount + 100)
            {
                _currencyCurrent -= 100;
            }

            else if (_currencyCurrent < currencyCount - 10)
            {
                _currencyCurrent += 10;
            }
            else if (_currencyCurrent > currencyCount + 10)
            {
                _currencyCurrent -= 10;
            }

            else if (_currencyCurrent < currencyCount - 1)
            {
                _currencyCurrent += 1;
            }
            else if (_currencyCurrent > currencyCount + 1)
            {
                _currencyCurrent -= 1;
            }
            else
            {
                _currencyCurrent = currencyCount;
            }
        }
        if (_goldStarsCurrent != goldStarsCount)
        {
            if (_goldStarsCurrent < goldStarsCount - 1)
            {
                _goldStarsCurrent++;
            }
            else if (_goldStarsCurrent > goldStarsCount + 1)
            {
                _goldStarsCurrent--;
            }
            else
            {
                _goldStarsCurrent = goldStarsCount;
            }
        }
        // The denominators are the highest totals UpdateLevelStatus can give: four gold per level
        // and three silver per level. With 10 levels the labels read "x/40" and "y/30".
        goldStar.text = "" + _goldStarsCurrent + "/" + level.Length*4 + "";
        silverStar.text = "" + _silverStarsCurrent + "/" + level.Length * 3 + "";
        currencyLabel.text = "" + _currencyCurrent + "";
    }

    /// <summary>
    /// Only runs the achievement check. The currency and star labels are refreshed by Update on the
    /// next frame, not here.
    /// </summary>
    public void UpdateCurrency()
    {
        CheckForTrophies();
    }

    /// <summary>
    /// The counts must equal the maximums exactly. If a total ends up above level.Length times 4 or
    /// 3, the matching achievement call is skipped.
    /// </summary>
    void CheckForTrophies()
    {
        if (goldStarsCount == level.Length * 4)
        {
            // Achievement 15 is tied to the gold total reaching level.Length * 4.
            GetComponent<achievementsManager>().UnlockAchievement(15);
        }
        if (silverStarsCount == level.Length * 3)
        {
            // Achievement 28 is tied to the silver total reaching level.Length * 3.
            GetComponent<achievementsManager>().UnlockAchievement(28);
        }
    }

    /// <summary>
    /// Records a new result for level index `level` only if it is higher than the stored one. It
    /// adds the gained gold and silver stars, stores the uncapped status and saves. A result that
    /// is not an improvement changes nothing, but the achievements are still checked. For example,
    /// going from 3 to 6 adds 1 gold (4 - 3) and 2 silver.
    /// </summary>
    public void UpdateLevelStatus(int level, int levelStat)
    {
        int _updatedLevelStatus = levelStat;

        // Gold stars stop at 4 per level. Statuses 5 to 7 count as 4 here, so only the silver
        // rules below reward those higher values.
        if (levelStat > 4)
        {
            _updatedLevelStatus = 4;
        }
        if (levelStatus[level] < levelStat)
        {
            // The gold gain is the capped new value minus the old status, a locked (negative) one
            // counting as 0. For example, going from 2 to 6 adds 2 gold. Once the old status is
            // already 4 or more, this never adds gold.
            if (_updatedLevelStatus - Mathf.Max(levelStatus[level], 0) > 0)
            {
                goldStarsCount += _updatedLevelStatus - Mathf.Max(levelStatus[level], 0);
            }

            // Taken together, these six cases add levelStat minus max(old, 4) silver stars for a
            // new status of 5 to 7. A status above 7 is stored but adds no silver.
            if (levelStatus[level] <= 4 && levelStat == 5)
            {
                silverStarsCount++;
            }
            if (levelStatus[level] <= 4 && levelStat == 6)
            {
                silverStarsCount += 2;
            }
            if (levelStatus[level] <= 4 && levelStat == 7)
            {
                silverStarsCount += 3;
            }

            if (levelStatus[level] == 5 && levelStat == 6)
            {
                silverStarsCount++;
            }
            if (levelStatus[level] == 5 && levelStat == 7)
            {
                silverStarsCount += 2;
            }
            if (levelStatus[level] == 6 && levelStat == 7)
            {
                silverStarsCount++;
            }

            // The raw levelStat is stored, not the capped value. This keeps 5 to 7 available so
            // UpdateLevels can draw the master stars.
            levelStatus[level] = levelStat;
            // Saves only when the status actually rose. A repeat or lower result never triggers a
            // save.
            _lsm.SaveStatus();
        }
        UpdateCurrency();
    }

    /// <summary>
    /// Works like UpdateLevelStatus but for statics. The stored status only ever rises, and it is
    /// saved when it does. No star totals change for statics.
    /// </summary>
    public void UpdateStaticStatus(int statics, int staticStat)
    {
        if (staticStatus[statics] < staticStat)
        {
            staticStatus[statics] = staticStat;
            _lsm.SaveStatus();
        }
        UpdateCurrency();
    }

    /// <summary>
    /// Redraws every static entry from staticStatus[i]. It takes all UISprite and UILabel
    /// components under statics[i] and recolors them by GameObject name. Status values above 4 skip
    /// the per-status passes and only hide "lockedText".
    /// </summary>
    public void UpdateStatics()
    {
        for(int i = 0; i < statics.Length; i++)
        {
            UISprite[] _chilrenOfStatics = statics[i].GetComponentsInChildren<UISprite>();
            UILabel[] _labelsOfStatics = statics[i].GetComponentsInChildren<UILabel>();

            // A locked static shows only its "lockedText" sprite and its four star slots, at 0.2
            // alpha. Every other sprite gets alpha 0, and the star slots get the silver statics
            // sprite.
            if (staticStatus[i] < 0)
            {
                foreach (UISprite child in _chilrenOfStatics)
                {
                    // This 0.2 alpha is set on every sprite first. The next check then hides every
                    // sprite except "lockedText" and the star slots.
                    child.color = new Color(255f, 255f, 255f, 0.2f);

                    if (child.gameObject.name != "lockedText" && child.gameObject.name != "01" && child.gameObject.name != "02" && child.gameObject.name != "03" && child.gameObject.name != "04")
                    {
                        child.color = new Color(255f, 255f, 255f, 0f);
                    }
                    if (child.gameObject.name == "01" || child.gameObject.name == "02" || child.gameObject.name == "03" || child.gameObject.name == "04")
                    {
                        child.spriteName = _silverStarSpriteStatics.name;
                    }
                }
            }
            else
            {
                // For statuses 0 to 4, the same pattern runs. Everything except "lockedText" is
                // dimmed to 0.2, "0i" goes back to full alpha, and then the star slots are set.
                // Status 0 turns all four slots silver.
                if (staticStatus[i] == 0)
                {
                    foreach (UISprite child in _chilrenOfStatics)
                    {
                        if (child.gameObject.name != "lockedText")
                        {
                            child.color = new Color(255f, 255f, 255f, 0.2f);
                        }
                        if (child.gameObject.name == "0i")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }
                        if (child.gameObject.name == "01" || child.gameObject.name == "02" || child.gameObject.name == "03" || child.gameObject.name == "04")
                        {
                            child.spriteName = _silverStarSpriteStatics.name;
                        }
                    }
                }

                // For statuses 1 to 4, the first N star slots ("01" up to "0N") get full alpha and
                // the golden statics sprite. The remaining slots keep the dimmed color from the
                // pass above and whatever sprite name they already had.
                if (staticStatus[i] == 1)
                {
                    foreach (UISprite child in _chilrenOfStatics)
                    {
                        if (child.gameObject.name != "lockedText")
                        {
                            child.color = new Color(255f, 255f, 255f, 0.2f);
                        }
                        if (child.gameObject.name == "0i")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }
                        if (child.gameObject.name == "01")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                            child.spriteName = _goldenStarSpriteStatics.name;
                        }
                    }
                }
                if (staticStatus[i] == 2)
                {
                    foreach (UISprite child in _chilrenOfStatics)
                    {
                        if (child.gameObject.name != "lockedText")
                        {
                            child.color = new Color(255f, 255f, 255f, 0.2f);
                        }
                        if (child.gameObject.name == "0i")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }
                        if (child.gameObject.name == "01" || child.gameObject.name == "02")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                            child.spriteName = _goldenStarSpriteStatics.name;
                        }
                    }
                }
                if (staticStatus[i] == 3)
                {
                    foreach (UISprite child in _chilrenOfStatics)
                    {
                        if (child.gameObject.name != "lockedText")
                        {
                            child.color = new Color(255f, 255f, 255f, 0.2f);
                        }
                        if (child.gameObject.name == "0i")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }
                        if (child.gameObject.name == "01" || child.gameObject.name == "02" || child.gameObject.name == "03")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                            child.spriteName = _goldenStarSpriteStatics.name;
                        }
                    }
                }
                if (staticStatus[i] == 4)
                {
                    foreach (UISprite child in _chilrenOfStatics)
                    {
                        if (child.gameObject.name != "lockedText")
                        {
                            child.color = new Color(255f, 255f, 255f, 0.2f);
                        }
                        if (child.gameObject.name == "0i")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }
                        if (child.gameObject.name == "01" || child.gameObject.name == "02" || child.gameObject.name == "03" || child.gameObject.name == "04")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                            child.spriteName = _goldenStarSpriteStatics.name;
                        }
                    }
                }

                // Any static that is not locked has its "lockedText" hidden, both as a sprite and
                // as a label. This runs after the per-status passes, because those dim
                // "lockedText" sprites they do not skip.
                foreach (UISprite child in _chilrenOfStatics)
                {
                    if(child.gameObject.name == "lockedText")
                    {
                        child.color = new Color(255f, 255f, 255f, 0f);
                    }
                }
                foreach (UILabel child in _labelsOfStatics)
                {
                    if (child.gameObject.name == "lockedText")
                    {
                        child.color = new Color(255f, 255f, 255f, 0f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Redraws every level entry from levelStatus[i] and gathers UI2DSprite, UISprite and UILabel
    /// children separately. Locked levels are dimmed, and their "lockedText" label can show how
    /// many gold stars are still needed. Unlocked levels get their star slots filled. Last, a
    /// common pass hides "lockedText" and clears the master star slots when master mode is off.
    /// </summary>
    public void UpdateLevels()
    {
        for(int i = 0; i < level.Length; i++)
        {
            UI2DSprite[] _chilrenOfLevels = level[i].GetComponentsInChildren<UI2DSprite>();
            UISprite[] _spritesOfLevels = level[i].GetComponentsInChildren<UISprite>();
            UILabel[] _labelsOfLevels = level[i].GetComponentsInChildren<UILabel>();


            // A locked level keeps only its "lockedText" sprite and label visible, at 0.2 alpha.
            // Every other sprite and label, including "new_level_label", gets alpha 0.
            if (levelStatus[i] < 0)
            {
                foreach (UISprite child in _spritesOfLevels)
                {
                    child.color = new Color(255f, 255f, 255f, 0.2f);

                    if (child.gameObject.name != "lockedText")
                    {
                        child.color = new Color(255f, 255f, 255f, 0f);
                    }
                }
                foreach (UILabel child in _labelsOfLevels)
                {
                    if (child.gameObject.name == "new_level_label")
                    {
                        child.color = new Color(255f, 255f, 255f, 0f);
                    }
                    if (child.gameObject.name != "new_level_label")
                    {
                        child.color = new Color(255f, 255f, 255f, 0.2f);
                    }


                    if (child.gameObject.name != "lockedText" && child.gameObject.name != "new_level_label")
                    {
                        child.color = new Color(255f, 255f, 255f, 0f);
                    }

                    // Only a "lockedText" label with the tag "starDecount" gets the remaining-star
                    // message. Other "lockedText" labels keep their current text.
                    if (child.gameObject.name == "lockedText" && child.tag == "starDecount")
                    {
                        // Looks for requirement rows whose first column is this level index or one
                        // of the four indices before it. The second column is the gold total
                        // needed. If several rows match, each one overwrites the text, so the last
                        // matching row wins.
                        for (int x = 0; x < _lsm.levelRequirements.GetLength(0); x++)
                        {
                            if (_lsm.levelRequirements[x, 0] == i || _lsm.levelRequirements[x, 0] == i - 1 || _lsm.levelRequirements[x, 0] == i - 2 || _lsm.levelRequirements[x, 0] == i - 3 || _lsm.levelRequirements[x, 0] == i - 4)
                            {
                                // The number of gold stars still missing. For example, a
                                // requirement of 20 with 13 gold gives 7.
                                int _starDecount = _lsm.levelRequirements[x, 1] - goldStarsCount;

                                // Exactly 1 star missing uses the "ui_earn_stars" word key.
                                if (_starDecount == 1)
                                {
                                    child.text = "" + (Localization.Get("ui_earn")) + " " + (_starDecount) + " " + (Localization.Get("ui_earn_stars")) + "" + (Localization.Get("ui_earn_stars_4")) + "";
                                }
                                
                                // Uses the "ui_earn_stars_3" key for counts of 2 to 4, and for
                                // counts whose last digit is 2 to 4 from 22 to 204, except 112 to
                                // 114. For example, 23 and 154 match here, but 13 and 113 do not.
                                if(_starDecount == 2 || _starDecount == 3 || _starDecount == 4
                                || _starDecount == 22 || _starDecount == 23 || _starDecount == 24
                                || _starDecount == 32 || _starDecount == 33 || _starDecount == 34
                                || _starDecount == 42 || _starDecount == 43 || _starDecount == 44
                                || _starDecount == 52 || _starDecount == 53 || _starDecount == 54
                                || _starDecount == 62 || _starDecount == 63 || _starDecount == 64
                                || _starDecount == 72 || _starDecount == 73 || _starDecount == 74
                                || _starDecount == 82 || _starDecount == 83 || _starDecount == 84
                                || _starDecount == 92 || _starDecount == 93 || _starDecount == 94
                                || _starDecount == 102 || _starDecount == 103 || _starDecount == 104
                                
                                || _starDecount == 122 || _starDecount == 123 || _starDecount == 124
                                || _starDecount == 132 || _starDecount == 133 || _starDecount == 134
                                || _starDecount == 142 || _starDecount == 143 || _starDecount == 144
                                || _starDecount == 152 || _starDecount == 153 || _starDecount == 154
                                || _starDecount == 162 || _starDecount == 163 || _starDecount == 164
                                || _starDecount == 172 || _starDecount == 173 || _starDecount == 174
                                || _starDecount == 182 || _starDecount == 183 || _starDecount == 184
                                || _starDecount == 192 || _starDecount == 193 || _starDecount == 194
                                || _starDecount == 202 || _starDecount == 203 || _starDecount == 204)
                                {
                                    child.text = "" + (Localization.Get("ui_earn")) + " " + (_starDecount) + " " + (Localization.Get("ui_earn_stars_3")) + "" + (Localization.Get("ui_earn_stars_4")) + "";
                                }
                                
                                // Uses the "ui_earn_stars_2" key for every other count from 5 to
                                // 201, which includes 12 to 14 and 112 to 114. A count of 0 or
                                // less, or above 204, matches none of the three checks, and the
                                // label keeps its earlier text.
                                if((_starDecount > 4 && _starDecount < 22)|| (_starDecount > 24 && _starDecount < 32)
                                || (_starDecount > 34 && _starDecount < 42) || (_starDecount > 44 && _starDecount < 52)
                                || (_starDecount > 54 && _starDecount < 62) || (_starDecount > 64 && _starDecount < 72)
                                || (_starDecount > 74 && _starDecount < 82) || (_starDecount > 84 && _starDecount < 92)
                                || (_starDecount > 94 && _starDecount < 102) || (_starDecount > 104 && _starDecount < 122)

                                || (_starDecount > 124 && _starDecount < 132) || (_starDecount > 134 && _starDecount < 142)
                                || (_starDecount > 144 && _starDecount < 152) || (_starDecount > 154 && _starDecount < 162)
                                || (_starDecount > 164 && _starDecount < 172) || (_starDecount > 174 && _starDecount < 182)
                                || (_starDecount > 184 && _starDecount < 192) || (_starDecount > 194 && _starDecount < 202))
                                {
                                    child.text = "" + (Localization.Get("ui_earn")) + " " + (_starDecount) + " " + (Localization.Get("ui_earn_stars_2")) + "" + (Localization.Get("ui_earn_stars_4")) + "";
                                }
                            }
                        }
                    }
                }
            } else
            {
                // An unlocked level with no stars: sprites are dimmed to 0.2 and the four slots
                // show "silverStar". The master slots show "masterSilverStar2". "0i",
                // "specialText" and "leaderboardsButton" go back to full alpha.
                if(levelStatus[i] == 0)
                {
                    foreach (UISprite child in _spritesOfLevels)
                    {
                        child.color = new Color(255f, 255f, 255f, 0.2f);

                        // The specialText sprite is chosen from Localization.language. "POLSKI"
                        // gets "special_text_pl", and any other language gets "special_text_en".
                        // Every unlocked status below repeats this step.
                        if (child.gameObject.name == "specialText" && Localization.language != "POLSKI")
                        {
                            child.spriteName = "special_text_en";
                        }
                        else if(child.gameObject.name == "specialText" && Localization.language == "POLSKI")
                        {
                            child.spriteName = "special_text_pl";
                        }

                        if (child.gameObject.name == "01" || child.gameObject.name == "02" || child.gameObject.name == "03" || child.gameObject.name == "04")
                        {
                            child.spriteName = "silverStar";
                        }

                        if (child.gameObject.name == "m01" || child.gameObject.name == "m02" || child.gameObject.name == "m03")
                        {
                            child.spriteName = "masterSilverStar2";
                        }

                        if (child.gameObject.name == "0i" || child.gameObject.name == "specialText")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }


                        if (child.gameObject.name == "leaderboardsButton")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }
                    }
                    // For status 0 only, "new_level_label" gets _newLabelColor, and
                    // "LevelBestScoreCount" is hidden. Every other label is set to full white.
                    foreach (UILabel child in _labelsOfLevels)
                    {

                        if (child.gameObject.name == "new_level_label")
                        {
                            child.color = _newLabelColor;
                        }

                        if (child.gameObject.name != "new_level_label")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }

                        if (child.gameObject.name == "LevelBestScoreCount")
                        {
                            child.color = new Color(255f, 255f, 255f, 0f);
                        }

                        if (child.gameObject.name == "leaderboardsButton")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }
                    }
                }

                // For status 1, everything except "lockedText" is dimmed first, and then only slot
                // "01" becomes a full golden star.
                if(levelStatus[i] == 1)
                {
                    foreach (UISprite child in _spritesOfLevels)
                    {
                        if (child.gameObject.name != "lockedText")
                        {
                            child.color = new Color(255f, 255f, 255f, 0.2f);
                        }

                        if (child.gameObject.name == "0i" || child.gameObject.name == "specialText")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }

                        if (child.gameObject.name == "specialText" && Localization.language != "POLSKI")
                        {
                            child.spriteName = "special_text_en";
                        }
                        else if (child.gameObject.name == "specialText" && Localization.language == "POLSKI")
                        {
                            child.spriteName = "special_text_pl";
                        }

                        if (child.gameObject.name == "01")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                            child.spriteName = "goldenStar";
                        }
                    }
                    foreach (UILabel child in _labelsOfLevels)
                    {
                        child.color = new Color(255f, 255f, 255f, 1f);

                        // This label is turned off instead of made transparent. Its GameObject is
                        // now inactive, so later GetComponentsInChildren<UILabel>() calls will not
                        // return it, and nothing in this method turns it back on.
                        if (child.gameObject.name == "new_level_label")
                        {
                            child.gameObject.SetActive(false);
                        }
                    }
                }
                // Statuses 2, 3 and 4 fill that many slots, "01" up to "0N", with full golden
                // stars. These blocks have no dimming pass, so other sprites keep whatever color
                // they already had.
                if (levelStatus[i] == 2)
                {
                    foreach (UISprite child in _spritesOfLevels)
                    {
                        if (child.gameObject.name == "0i" || child.gameObject.name == "specialText")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }

                        if (child.gameObject.name == "specialText" && Localization.language != "POLSKI")
                        {
                            child.spriteName = "special_text_en";
                        }
                        else if (child.gameObject.name == "specialText" && Localization.language == "POLSKI")
                        {
                            child.spriteName = "special_text_pl";
                        }

                        if (child.gameObject.name == "01" || child.gameObject.name == "02")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                            child.spriteName = "goldenStar";
                        }
                    }
                    foreach (UILabel child in _labelsOfLevels)
                    {
                        child.color = new Color(255f, 255f, 255f, 1f);
                        if (child.gameObject.name == "new_level_label")
                        {
                            child.color = new Color(255f, 255f, 255f, 0f);
                        }
                    }
                }
                if (levelStatus[i] == 3)
                {
                    foreach (UISprite child in _spritesOfLevels)
                    {
                        if (child.gameObject.name == "0i" || child.gameObject.name == "specialText")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }

                        if (child.gameObject.name == "specialText" && Localization.language != "POLSKI")
                        {
                            child.spriteName = "special_text_en";
                        }
                        else if (child.gameObject.name == "specialText" && Localization.language == "POLSKI")
                        {
                            child.spriteName = "special_text_pl";
                        }

                        if (child.gameObject.name == "01" || child.gameObject.name == "02" || child.gameObject.name == "03")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                            child.spriteName = "goldenStar";
                        }
                    }
                    foreach (UILabel child in _labelsOfLevels)
                    {
                        child.color = new Color(255f, 255f, 255f, 1f);
                        if (child.gameObject.name == "new_level_label")
                        {
                            child.color = new Color(255f, 255f, 255f, 0f);
                        }
                    }
                }
                if (levelStatus[i] == 4)
                {
                    foreach (UISprite child in _spritesOfLevels)
                    {
                        if (child.gameObject.name == "0i" || child.gameObject.name == "specialText")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }

                        if (child.gameObject.name == "specialText" && Localization.language != "POLSKI")
                        {
                            child.spriteName = "special_text_en";
                        }
                        else if (child.gameObject.name == "specialText" && Localization.language == "POLSKI")
                        {
                            child.spriteName = "special_text_pl";
                        }

                        if (child.gameObject.name == "01" || child.gameObject.name == "02" || child.gameObject.name == "03" || child.gameObject.name == "04")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                            child.spriteName = "goldenStar";
                        }
                    }
                    foreach (UILabel child in _labelsOfLevels)
                    {
                        child.color = new Color(255f, 255f, 255f, 1f);
                        if (child.gameObject.name == "new_level_label")
                        {
                            child.color = new Color(255f, 255f, 255f, 0f);
                        }
                    }
                }
                // Statuses 5 to 7 show all four golden stars. They also show status minus 4 master
                // slots as "masterGreenStar". For example, status 6 lights "m01" and "m02".
                if (levelStatus[i] == 5)
                {
                    foreach (UISprite child in _spritesOfLevels)
                    {
                        if (child.gameObject.name == "0i" || child.gameObject.name == "specialText")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }

                        if (child.gameObject.name == "specialText" && Localization.language != "POLSKI")
                        {
                            child.spriteName = "special_text_en";
                        }
                        else if (child.gameObject.name == "specialText" && Localization.language == "POLSKI")
                        {
                            child.spriteName = "special_text_pl";
                        }

                        if (child.gameObject.name == "01" || child.gameObject.name == "02" || child.gameObject.name == "03" || child.gameObject.name == "04")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                            child.spriteName = "goldenStar";
                        }

                        if (child.gameObject.name == "m01")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                            child.spriteName = "masterGreenStar";
                        }
                    }
                    foreach (UILabel child in _labelsOfLevels)
                    {
                        child.color = new Color(255f, 255f, 255f, 1f);
                        if (child.gameObject.name == "new_level_label")
                        {
                            child.color = new Color(255f, 255f, 255f, 0f);
                        }
                    }
                }
                if (levelStatus[i] == 6)
                {
                    foreach (UISprite child in _spritesOfLevels)
                    {
                        if (child.gameObject.name == "0i" || child.gameObject.name == "specialText")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }

                        if (child.gameObject.name == "specialText" && Localization.language != "POLSKI")
                        {
                            child.spriteName = "special_text_en";
                        }
                        else if (child.gameObject.name == "specialText" && Localization.language == "POLSKI")
                        {
                            child.spriteName = "special_text_pl";
                        }

                        if (child.gameObject.name == "01" || child.gameObject.name == "02" || child.gameObject.name == "03" || child.gameObject.name == "04")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                            child.spriteName = "goldenStar";
                        }

                        if (child.gameObject.name == "m01" || child.gameObject.name == "m02")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                            child.spriteName = "masterGreenStar";
                        }
                    }
                    foreach (UILabel child in _labelsOfLevels)
                    {
                        child.color = new Color(255f, 255f, 255f, 1f);
                        if (child.gameObject.name == "new_level_label")
                        {
                            child.color = new Color(255f, 255f, 255f, 0f);
                        }
                    }
                }
                if (levelStatus[i] == 7)
                {
                    foreach (UISprite child in _spritesOfLevels)
                    {
                        if (child.gameObject.name == "0i" || child.gameObject.name == "specialText")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                        }

                        if (child.gameObject.name == "specialText" && Localization.language != "POLSKI")
                        {
                            child.spriteName = "special_text_en";
                        }
                        else if (child.gameObject.name == "specialText" && Localization.language == "POLSKI")
                        {
                            child.spriteName = "special_text_pl";
                        }

                        if (child.gameObject.name == "01" || child.gameObject.name == "02" || child.gameObject.name == "03" || child.gameObject.name == "04")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                            child.spriteName = "goldenStar";
                        }

                        if (child.gameObject.name == "m01" || child.gameObject.name == "m02" || child.gameObject.name == "m03")
                        {
                            child.color = new Color(255f, 255f, 255f, 1f);
                            child.spriteName = "masterGreenStar";
                        }
                    }
                    foreach (UILabel child in _labelsOfLevels)
                    {
                        child.color = new Color(255f, 255f, 255f, 1f);
                        if (child.gameObject.name == "new_level_label")
                        {
                            child.color = new Color(255f, 255f, 255f, 0f);
                        }
                    }
                }

                // This pass runs for every unlocked level after the per-status block, so it
                // overrides that block. When gameManager._MasterMode is false, the master slots
                // lose their sprite, even the green ones set above for statuses 5 to 7.
                foreach (UI2DSprite child in _chilrenOfLevels)
                {
                    if (child.gameObject.name == "lockedText")
                    {
                        child.color = new Color(255f, 255f, 255f, 0f);
                    }

                    if (child.gameObject.name == "m01" || child.gameObject.name == "m02" || child.gameObject.name == "m03")
                    {
                        if(!GetComponent<gameManager>()._MasterMode)
                        {
                            child.sprite2D = null;
                        }
                    }
                }
                // Does the same for UISprite children: "lockedText" is hidden, and the master
                // slots get a null spriteName when master mode is off.
                foreach (UISprite child in _spritesOfLevels)
                {
                    if (child.gameObject.name == "lockedText")
                    {
                        child.color = new Color(255f, 255f, 255f, 0f);
                    }

                    if (child.gameObject.name == "m01" || child.gameObject.name == "m02" || child.gameObject.name == "m03")
                    {
                        if (!GetComponent<gameManager>()._MasterMode)
                        {
                            child.spriteName = null;
                        }
                    }
                }
                // Hides any "lockedText" label on an unlocked level. This also covers one that was
                // left at 0.2 alpha from a time when the level was locked.
                foreach (UILabel child in _labelsOfLevels)
                {
                    if (child.gameObject.name == "lockedText")
                    {
                        
                        child.color = new Color(255f, 255f, 255f, 0f);
                    }
                }
            }
        }
    }
}
