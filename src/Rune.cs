/*
 * Drives one number tile for its whole life. Start reads the tile's value from the object name,
 * marks 201–225 as negative values, zeroes the points of effect tiles, and may add a cover overlay
 * or a random sprite. Other components change the live tile through MakeMeLotto, RandomWaga,
 * FreezeMe, UnhideMe and SetPresent. Update ends the game once a tile that has collided leaves the
 * vertical range, and it cycles lottery sprites. A click runs through guards and bookkeeping, then
 * either applies an effect picked by the object name or scores into the shared top and bottom
 * balances on gm (calling BalanceHit when they match), and finally spawns a hit effect and
 * destroys the tile.
 */
using UnityEngine;

public class Rune : MonoBehaviour
{
    /// <summary>
    /// ChooseAlternativeSprite picks from this array at random. Start calls it when the spawner's
    /// _boost_8 is set, and an empty array leaves the sprite as it is.
    /// </summary>
    public Sprite[] _alternativeSprites;

    /// <summary>
    /// This inspector flag asks for a covering overlay. Start keeps it only when the parsed points
    /// are neither 103 nor 114, and the first click or UnhideMe clears it.
    /// </summary>
    public bool _isHidden;
    /// <summary>
    /// True while the present overlay stands in for this tile's hidden sprite. SetPresent sets it
    /// and the first click clears it.
    /// </summary>
    public bool _isPresent;

    public GameObject _hiddenPrefab;
    public GameObject _presentPrefab;
    public GameObject _icePrefab;

    /// <summary>
    /// Each overlay is made a child of this transform, so it follows the tile and is destroyed
    /// along with it.
    /// </summary>
    GameObject _hiddenPrefabInstance;
    GameObject _presentPrefabInstance;
    GameObject _icePrefebInstance;

    /// <summary>
    /// collided is set by the first physics contact and arms the out-of-bounds check in Update.
    /// ended makes that check do its game-over work only once.
    /// </summary>
    bool collided;
    bool ended;

    /// <summary>
    /// The value this click scores. Start zeroes it for the effect names in its list, and a scoring
    /// click resets it to _pointsFromName before adding it to the score and balances.
    /// </summary>
    public int runePoints;

    public Transform balancePrefab;
    public Transform balanceFailedPrefab;

    public Transform textLabelPrefab;

    /// <summary>
    /// The number parsed from the object name. It stays 0 when the name is not an integer, and
    /// 201–225 fold down to 1–25.
    /// </summary>
    int _pointsFromName;

    gameManager gm;
    Spawner spawn;
    shopManager sm;
    Rigidbody2D _rb;

    float _boost456Multiplayer;
    float _boost1Multiplayer;
    float _boost2Multiplayer;
    float _boost3Multiplayer;

    public bool _isNegative;

    SpriteRenderer _sr;

    float _multiplayer;

    /// <summary>
    /// While true, Update swaps the sprite to a random number tile every 0.2 seconds. EndLotto
    /// clears it three seconds after MakeMeLotto.
    /// </summary>
    bool _isLotto;
    float _lottoStartTime;
    float _lottoChangeTimeCurrent;
    float _lottoChangeTime;
    Sprite _lottoBaseSprite;
    Sprite _baseSprite;

    /// <summary>
    /// For a tile named "108", this counts the clicks it still absorbs before it is consumed. It
    /// also indexes _wagaSprites.
    /// </summary>
    int _waga;
    public Sprite[] _wagaSprites;

    GameObject _loteriaEff;

    void Start()
    {
        // Both lookups depend on exact scene object names, including the leading space in "
        // Spawner". If either object is absent, GetComponent is called on null and throws.
        gm = GameObject.Find("GameManager").GetComponent<gameManager>();
        spawn = GameObject.Find(" Spawner").GetComponent<Spawner>();
        sm = gm.GetComponent<shopManager>();
        _rb = GetComponent<Rigidbody2D>();
        _sr = GetComponent<SpriteRenderer>();

        // TryParse writes 0 on failure, so a non-numeric name gives 0 points. Example: a tile
        // named "7" gets 7.
        int.TryParse(transform.name, out _pointsFromName);

        // Names 201 to 225 become the negative versions of 1 to 25. Example: "207" yields 7 with
        // _isNegative set. A value above 225 keeps its number but is still flagged negative.
        if(_pointsFromName > 200)
        {
            if (_pointsFromName == 201) _pointsFromName = 1;
            if (_pointsFromName == 202) _pointsFromName = 2;
            if (_pointsFromName == 203) _pointsFromName = 3;
            if (_pointsFromName == 204) _pointsFromName = 4;
            if (_pointsFromName == 205) _pointsFromName = 5;
            if (_pointsFromName == 206) _pointsFromName = 6;
            if (_pointsFromName == 207) _pointsFromName = 7;
            if (_pointsFromName == 208) _pointsFromName = 8;
            if (_pointsFromName == 209) _pointsFromName = 9;
            if (_pointsFromName == 210) _pointsFromName = 10;
            if (_pointsFromName == 211) _pointsFromName = 11;
            if (_pointsFromName == 212) _pointsFromName = 12;
            if (_pointsFromName == 213) _pointsFromName = 13;
            if (_pointsFromName == 214) _pointsFromName = 14;
            if (_pointsFromName == 215) _pointsFromName = 15;
            if (_pointsFromName == 216) _pointsFromName = 16;
            if (_pointsFromName == 217) _pointsFromName = 17;
            if (_pointsFromName == 218) _pointsFromName = 18;
            if (_pointsFromName == 219) _pointsFromName = 19;
            if (_pointsFromName == 220) _pointsFromName = 20;
            if (_pointsFromName == 221) _pointsFromName = 21;
            if (_pointsFromName == 222) _pointsFromName = 22;
            if (_pointsFromName == 223) _pointsFromName = 23;
            if (_pointsFromName == 224) _pointsFromName = 24;
            if (_pointsFromName == 225) _pointsFromName = 25;
            _isNegative = true;
        }

        // Names outside the list below keep their parsed number here. Example: "104" starts with
        // runePoints 104.
        runePoints = _pointsFromName;

        // These names score nothing. Their click branches in OnMouseDown apply an effect instead,
        // and "108" and "101" simply score 0.
        if (gameObject.name == "111" || gameObject.name == "108" || gameObject.name == "101" || gameObject.name == "102" || gameObject.name == "106" || gameObject.name == "107" || gameObject.name == "113" || gameObject.name == "112"
        || gameObject.name == "100" || gameObject.name == "116" || gameObject.name == "117" || gameObject.name == "118" || gameObject.name == "119")
        {
            runePoints = 0;
        }

        // The overlay is created only when it was requested and the points are not 103 or 114.
        // Otherwise the flag is forced off, so a click never waits on an overlay that was never
        // created.
        if (_isHidden && _pointsFromName != 103 && _pointsFromName != 114)
        {
            _hiddenPrefabInstance = Instantiate(_hiddenPrefab, new Vector3(transform.position.x, transform.position.y, 0), transform.rotation);
            _hiddenPrefabInstance.transform.parent = transform;
        }
        else
        {
            _isHidden = false;
        }

        if(spawn._boost_8)
        {
            ChooseAlternativeSprite();
        }

    }

    /// <summary>
    /// Starts the three-second lottery cycle. It saves the current sprite so EndLotto can restore
    /// it, schedules EndLotto, and attaches the lottery effect as a child so the effect follows the
    /// tile.
    /// </summary>
    public void MakeMeLotto()
    {
        _isLotto = true;

        // _sr and gm are fetched again here so this works even when called before Start has
        // assigned them.
        _sr = GetComponent<SpriteRenderer>();
        _lottoBaseSprite = _sr.sprite;

        _lottoStartTime = Time.time;
        // Invoke looks the method up by its name string, so renaming EndLotto would keep the cycle
        // from ever ending.
        Invoke("EndLotto", 3f);

        gm = GameObject.Find("GameManager").GetComponent<gameManager>();
        _loteriaEff = Instantiate(gm._loteriaEffect, new Vector3(transform.position.x, transform.position.y, 0), transform.rotation);
        _loteriaEff.transform.parent = transform;


        gm._sm.PlaySelectedSoundSilently(17);
    }

    void EndLotto()
    {
        Destroy(_loteriaEff);
        _isLotto = false;
        _sr.sprite = _lottoBaseSprite;

        //correct boost sprite
        if (gameObject.GetComponent<upgradableNumber>())
        {
            gameObject.GetComponent<upgradableNumber>().CorrectSpriteAfterLotto();
        }
        
    }

    public void RandomWaga()
    {
        // The int overload of Random.Range excludes the top value, so _waga is 2 to 9 and
        // _wagaSprites needs at least ten entries. Example: 3 means three clicks step the sprite
        // down 3→2→1→0, and the fourth click consumes the tile.
        _waga = Random.Range(2, 10);
        _sr = GetComponent<SpriteRenderer>();
        _sr.sprite = _wagaSprites[_waga];
    }

    public void FreezeMe()
    {
        // Only one ice overlay exists at a time. Once Unity has destroyed it, the reference
        // compares equal to null, so a later FreezeMe creates a new one.
        if (_icePrefebInstance == null)
        {
            _icePrefebInstance = Instantiate(_icePrefab, new Vector3(transform.position.x, transform.position.y, 0), transform.rotation);
            _icePrefebInstance.transform.parent = transform;
        }
    }

    public void UnfreezeMe()
    {
        if (_icePrefebInstance != null)
        {
            Destroy(_icePrefebInstance);
        }
    }

    /// <summary>
    /// Uncovers the tile without the sound that a clicked uncover plays. It does nothing when the
    /// tile is not hidden.
    /// </summary>
    public void UnhideMe()
    {
        if (_isHidden)
        {
            Destroy(_hiddenPrefabInstance);
            _isHidden = false;
            return;
        }
    }

    public void ChooseAlternativeSprite()
    {
        // With an empty array, Random.Range(0, 0) returns 0, which would index past the end.
        if (_alternativeSprites.Length == 0)
        {
            return;
        }

        _sr.sprite = _alternativeSprites[Random.Range(0, _alternativeSprites.Length)];
    }

    /// <summary>
    /// Covers the tile with an upright present overlay and turns off its own renderer. The first
    /// click afterwards removes the overlay and shows the tile again.
    /// </summary>
    public void SetPresent()
    {
        _presentPrefabInstance = Instantiate(_presentPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
        _presentPrefabInstance.transform.parent = transform;

        spawn = GameObject.Find(" Spawner").GetComponent<Spawner>();
        _sr = GetComponent<SpriteRenderer>();

        // Under _boost_2 the present takes the tile's current material, so the overlay looks the
        // same as the tile.
        if(spawn._boost_2)
        {
            _presentPrefabInstance.GetComponent<SpriteRenderer>().material = _sr.material;
        }

        _sr.enabled = false;
        _isPresent = true;
    }


    void Update()
    {
        // Beyond 4.9 up or down the tile has left the play area. This counts only after it has
        // touched something, and ended limits it to one time.
        if (transform.position.y >= 4.9f || transform.position.y <= -4.9f)
        {
            if (collided)
            {
                if (!ended)
                {
                    _sr.color = Color.red;
                    if (_isHidden && _hiddenPrefabInstance != null)
                    {
                        _hiddenPrefabInstance.GetComponent<SpriteRenderer>().color = Color.red;
                    }
                    
                    // Falls back to the default material when the spawner has no grayscale
                    // material set.
                    Material grayscale = spawn._GreyScaleMaterial;
                    _sr.material = grayscale;
                    if(grayscale == null)
                    {
                        _sr.material = spawn._defaultMaterial;
                    }

                    gm._sm.PlaySelectedSound(11);

                    // GameOver runs once per game even if several tiles go out of range, while
                    // each tile still turns red and plays its own sound.
                    if (!gm.TheGameIsOver)
                    {
                        gm.GameOver(0);
                        gm._sm.PlaySelectedSound(6);
                    }
                    ended = true;
                }
            }
        }

        if(_isLotto)
        {
            // Limits lottery swaps to one every 0.2 seconds. The timer starts at 0, so the first
            // Update after MakeMeLotto swaps at once.
            if(_lottoChangeTimeCurrent > Time.time)
            {
                return;
            }

            // The index lies in [0, _currentMaxNumber), so the cycle shows only sprites from the
            // spawner's current number range.
            int index = Random.Range(0, spawn._currentMaxNumber);
            _sr.sprite = spawn.Numbers[index].GetComponent<SpriteRenderer>().sprite;
            _lottoChangeTimeCurrent = Time.time + 0.2f;
        }
    }

    /// <summary>
    /// Handles a click in a fixed order: tutorial guard, mission and tutorial bookkeeping, then the
    /// pause and game-over guards, then uncovering a hidden or present tile. After that it runs an
    /// effect chosen by the object name or the normal scoring, and it ends with the trophy check,
    /// the hit effect and destroying the tile.
    /// </summary>
    public void OnMouseDown()
    {

        // In the tutorial, a tile still showing the glow material can't be clicked. Unity appends
        // " (Instance)" to a material copied for one renderer, and this check matches that copied
        // name.
        if(spawn._isTutorialActive &&  _sr.material.name == "SpritesGlow (Instance)")
        {
            return;
        }
    

        //mission update
        int tileNumber = 0;
        int.TryParse(transform.name, out tileNumber);

        // Mission 35 counts clicks on its chosen number while its status is between -1 and 999
        // exclusive. This runs before the pause, game-over and cover checks, so any click that
        // passes the tutorial guard is counted.
        if (gm._tm.missionCompleteStatus[35] > -1 && gm._tm.missionCompleteStatus[35] < 999)
        {
            var currentNumber = gm._tm._missions[35].GetComponent<randomMission2>()._chosenNumber;

            if (tileNumber== currentNumber)
            {
                gm._tm.UpdateMissionProgress(35, 1);
            }
        }



        //tutorial

        if (spawn._isTutorialActive  && spawn._tutorialState < 3)
        {
            // Early tutorial steps reset the highlighted guide tile back to the default material
            // when a tile with the matching points is clicked.
            if (runePoints == 5)
            {
                spawn._stateRunes[1].GetComponent<SpriteRenderer>().material = spawn._defaultMaterial;
            }

            if (runePoints == 2)
            {
                spawn._stateRunes[2].GetComponent<SpriteRenderer>().material = spawn._defaultMaterial;
            }
        }

        if (spawn._isTutorialActive && spawn._tutorialState >= 3)
        {
            if (runePoints == 10)
            {
                spawn._stateRunes[4].GetComponent<SpriteRenderer>().material = spawn._defaultMaterial;
            }

            if (runePoints == 6)
            {
                spawn._stateRunes[3].GetComponent<SpriteRenderer>().material = spawn._defaultMaterial;
            }

            if (runePoints == 1)
            {
                spawn._stateRunes[7].GetComponent<SpriteRenderer>().material = spawn._defaultMaterial;
            }
        }








        // A time scale of 0 means the game is paused. Everything below changes game state, so it
        // is skipped.
        if (Time.timeScale == 0)
        {
            return;
        }

        if (gm.TheGameIsOver)
        {
            return;
        }

        if(spawn._tutorialInLevelPaused)
        {
            return;
        }

        // A hidden tile's first click only removes the cover and returns, so the tile survives to
        // be clicked again.
        if (_isHidden)
        {
            Destroy(_hiddenPrefabInstance);
            _isHidden = false;
            gm._sm.PlaySelectedSound(14);
            return;
        }

        // Opening a present also shows any first-time special popups, and then the tile waits for
        // another click.
        if (_isPresent)
        {
            Destroy(_presentPrefabInstance);
            CheckForSpecialAfterPrezentPopup();
            gm._sm.PlaySelectedSound(16);
            _sr.enabled = true;
            _isPresent = false;
            return;
        }


        // Records the clicked tile on gm. gravityScale is truncated to an int, so 1 and -1 are the
        // values the scoring below reacts to.
        gm._lastRunePoints = runePoints;
        gm._lastRuneGravityScale = (int)_rb.gravityScale;
        gm._lastRuneNegative = _isNegative;

        spawn.CheckForTrophyLuckyDraw(_isLotto);




        // While _waga is above zero, the click is absorbed and the sprite steps down one stage.
        if (gameObject.name == "108" && _waga >= 1)
        {
            _waga--;
            _sr.sprite = _wagaSprites[_waga];
            gm._sm.PlaySelectedSound(15);


            return;
        }
        // Once _waga is 0 the tile scores nothing. Sound 1 plays here when the balances are equal,
        // and the general check after the branches plays it when they differ, so it plays either
        // way.
        if (gameObject.name == "108" && _waga == 0)
        {
            if (gm.topBalance == gm.bottomBalance)
            {
                gm._sm.PlaySelectedSound(1);
            }
            runePoints = 0;
        } else
        
        if (gameObject.name == "101")
        {
            if (gm.topBalance == gm.bottomBalance)
            { 
            gm._sm.PlaySelectedSound(1);
            }
            runePoints = 0;
        }
        else if (gameObject.name == "102")
        {
            // Outside static levels, the tier comes from shop item 1, where -1 and 0 both mean the
            // base tier. In static levels it comes from the sprite name, and ChangeSpeedModifier
            // is started here with that tier's duration. Example: slowB_2 gives 2.5 for 13 seconds
            // as item 2.
            spawn.slowhits++;
            // The label shows the chosen factor through speedModifierNumber. A sprite name that
            // matches no tier leaves the factor at 0.
            Transform speedModifier = Instantiate(textLabelPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            float speedModif = 0;
            float time = 0;
            int itemNo = 0;
            if (!gm._StaticLevel)
            {
                if (sm.itemPurchaseStatus[1] == -1 || sm.itemPurchaseStatus[1] == 0)
                {
                    speedModif = 1.5f;
                }
                if (sm.itemPurchaseStatus[1] == 1)
                {
                    speedModif = 2.0f;
                }
                if (sm.itemPurchaseStatus[1] == 2)
                {
                    speedModif = 2.5f;
                }
                if (sm.itemPurchaseStatus[1] == 3)
                {
                    speedModif = 3.0f;
                }
                gm.HideSpecialSpeedLevelSelector();
                gm.ShowSpecialSlowLevelSelector();
            } else
            {
                if (_sr.sprite.name == "slowB_0")
                {
                    speedModif = 1.5f;
                    time = 5f;
                    itemNo = 0;
                }

                if (_sr.sprite.name == "slowB_1")
                {
                    speedModif = 2.0f;
                    time = 8f;
                    itemNo = 1;
                }

                if (_sr.sprite.name == "slowB_2")
                {
                    speedModif = 2.5f;
                    time = 13f;
                    itemNo = 2;
                }

                if (_sr.sprite.name == "slowB_3")
                {
                    speedModif = 3.0f;
                    time = 15f;
                    itemNo = 3;
                }
                 spawn.ChangeSpeedModifier(speedModif, time, itemNo);
            }

            

            speedModifier.GetComponent<speedModifierNumber>()._speedModifier = speedModif;
            runePoints = 0;
        }
        else if (gameObject.name == "110")
        {
            // Adds one found star on gm and shows a fixed text label.
            Transform starLabel = Instantiate(textLabelPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            starLabel.GetComponent<textLabelPrefab>()._text = "GWIAZDKA +1";
            gm._starsFound++;
            runePoints = 0;
        }
        else if (gameObject.name == "111")
        {
            // Flags on gm that the balance tile was collected.
            Transform balaceLabel = Instantiate(textLabelPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            balaceLabel.GetComponent<textLabelPrefab>()._text = Localization.Get("hud_balance");
            gm._balaceCollected = true;
            runePoints = 0;

            gm._sm.PlaySelectedSound(1);

        }
        else if (gameObject.name == "104")
        {
            // Mirrors the slow branch, with factors from 0.75 down to 0.35 read from shop item 0
            // or from the speedB_* sprite names. Example: speedB_1 gives 0.6 for 10 seconds.
            spawn.speedhits++;
            Transform speedModifier = Instantiate(textLabelPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            float speedModif = 0;
            int itemNo = 0;
            float time = 0;
            if (!gm._StaticLevel)
            {
                if (sm.itemPurchaseStatus[0] == -1 || sm.itemPurchaseStatus[0] == 0)
                {
                    speedModif = 0.75f;
                }
                if (sm.itemPurchaseStatus[0] == 1)
                {
                    speedModif = 0.6f;
                }
                if (sm.itemPurchaseStatus[0] == 2)
                {
                    speedModif = 0.45f;
                }
                if (sm.itemPurchaseStatus[0] == 3)
                {
                    speedModif = 0.35f;
                }
                gm.HideSpecialSlowLevelSelector();
                gm.ShowSpecialSpeedLevelSelector();

            }  else
            {
                if (_sr.sprite.name == "speedB_0")
                {
                    speedModif = 0.75f;
                    time = 5f;
                    itemNo = 0;
                }

                if (_sr.sprite.name == "speedB_1")
                {
                    speedModif = 0.6f;
                    time = 10f;
                    itemNo = 1;
                }

                if (_sr.sprite.name == "speedB_2")
                {
                    speedModif = 0.45f;
                    time = 15f;
                    itemNo = 2;
                }

                if (_sr.sprite.name == "speedB_3")
                {
                    speedModif = 0.35f;
                    time = 20f;
                    itemNo = 3;
                }
                spawn.ChangeSpeedModifier(speedModif, time, itemNo);


            }
           
            speedModifier.GetComponent<speedModifierNumber>()._speedModifier = speedModif;
            runePoints = 0;
        }

        //lightbulb
        else if (gameObject.name == "106")
        {
            // The hint amount is 10, 15, 20 or 30 by tier. _item_5_active doubles it, so tier 3
            // gives 60.
            spawn.hinthits++;
            Transform titleLabel = Instantiate(textLabelPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            titleLabel.GetComponent<textLabelPrefab>()._text = Localization.Get("upgrades_2_title");
            var hintModif = 0f;
            if (!gm._StaticLevel)
            {
                if (sm.itemPurchaseStatus[2] == -1 || sm.itemPurchaseStatus[2] == 0)
                {
                    hintModif = 10f;
                }
                if (sm.itemPurchaseStatus[2] == 1)
                {
                    hintModif = 15f;
                }
                if (sm.itemPurchaseStatus[2] == 2)
                {
                    hintModif = 20f;
                }
                if (sm.itemPurchaseStatus[2] == 3)
                {
                    hintModif = 30f;
                }
            } else
            {
                if (_sr.sprite.name == "lightBulb_0")
                {
                    hintModif = 10f;
                }

                if (_sr.sprite.name == "lightBulb_1")
                {
                    hintModif = 15f;
                }

                if (_sr.sprite.name == "lightBulb_2")
                {
                    hintModif = 20f;
                }

                if (_sr.sprite.name == "lightBulb_3")
                {
                    hintModif = 30f;
                }
            }
            

            if(spawn._item_5_active)
            {
                hintModif = hintModif * 2;
            }

            spawn.AddLightModifier(hintModif);
            runePoints = 0;
        }
        //enlarge
        else if (gameObject.name == "112")
        {
            // The tier sets the duration, and _item_5_active doubles it. StartExtendBonus receives
            // a fixed 2.0 along with that time and the current sprite. Example: enlarge_2 gives 15
            // seconds, or 30 when doubled.
            Transform titleLabel = Instantiate(textLabelPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            titleLabel.GetComponent<textLabelPrefab>()._text = Localization.Get("upgrades_3_title");
            var boost = 0f;
            var time = 0f;
            if (!gm._StaticLevel)
            {
                if (sm.itemPurchaseStatus[3] == -1 || sm.itemPurchaseStatus[3] == 0)
                {
                    boost = 0.5f;
                    time = 5f;
                }
                if (sm.itemPurchaseStatus[3] == 1)
                {
                    boost = 0.5f;
                    time = 10f;
                }
                if (sm.itemPurchaseStatus[3] == 2)
                {
                    boost = 1.5f;
                    time = 15f;
                }
                if (sm.itemPurchaseStatus[3] == 3)
                {
                    boost = 2f;
                    time = 20f;
                }
            } else
            {
                if (_sr.sprite.name == "enlarge_0")
                {
                    boost = 0.5f;
                    time = 5f;
                }

                if (_sr.sprite.name == "enlarge_1")
                {
                    boost = 0.5f;
                    time = 10f;
                }

                if (_sr.sprite.name == "enlarge_2")
                {
                    boost = 1.5f;
                    time = 15f;
                }

                if (_sr.sprite.name == "enlarge_3")
                {
                    boost = 2f;
                    time = 20f;
                }
            }

            if (spawn._item_5_active)
            {
                time = time * 2;
            }
                spawn.StartExtendBonus(2.0f, time, _sr.sprite);
            runePoints = 0;
        }
        //shrink
        else if (gameObject.name == "113")
        {
            // Higher tiers shorten the duration here, from 6 down to 3 seconds, and
            // StartExtendBonus receives a fixed -1.0.
            Transform titleLabel = Instantiate(textLabelPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            titleLabel.GetComponent<textLabelPrefab>()._text = Localization.Get("upgrades_4_title");
            var boost = 0f;
            var time = 0f;
            if (!gm._StaticLevel)
            {
                if (sm.itemPurchaseStatus[4] == -1 || sm.itemPurchaseStatus[4] == 0)
                {
                    boost = -1f;
                    time = 6f;
                }
                if (sm.itemPurchaseStatus[4] == 1)
                {
                    boost = -0.8f;
                    time = 5f;
                }
                if (sm.itemPurchaseStatus[4] == 2)
                {
                    boost = -0.6f;
                    time = 4f;
                }
                if (sm.itemPurchaseStatus[4] == 3)
                {
                    boost = -0.5f;
                    time = 3f;
                }
            } else
            {
                if (_sr.sprite.name == "shrink_0")
                {
                    boost = -1f;
                    time = 6f;
                }

                if (_sr.sprite.name == "shrink_1")
                {
                    boost = -0.8f;
                    time = 5f;
                }

                if (_sr.sprite.name == "shrink_2")
                {
                    boost = -0.6f;
                    time = 4f;
                }

                if (_sr.sprite.name == "shrink_3")
                {
                    boost = -0.5f;
                    time = 3f;
                }
            }

            if (spawn._item_5_active)
            {
                time = time * 2;
            }

            spawn.StartExtendBonus(-1.0f, time, _sr.sprite);
            runePoints = 0;
        }
        //stop
        else if (gameObject.name == "107")
        {
            // The stop lasts 5, 7, 9 or 12 seconds by tier. Example: tier 2 with _item_5_active
            // gives 18 seconds.
            Transform titleLabel = Instantiate(textLabelPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            titleLabel.GetComponent<textLabelPrefab>()._text = Localization.Get("upgrades_5_title");
            var time = 0f;
            if (!gm._StaticLevel)
            {
                if (sm.itemPurchaseStatus[5] == -1 || sm.itemPurchaseStatus[5] == 0)
                {
                    time = 5f;
                }
                if (sm.itemPurchaseStatus[5] == 1)
                {
                    time = 7f;
                }
                if (sm.itemPurchaseStatus[5] == 2)
                {
                    time = 9f;
                }
                if (sm.itemPurchaseStatus[5] == 3)
                {
                    time = 12f;
                }
            } else
            {
                if (_sr.sprite.name == "freezeB_0")
                {
                    time = 5f;
                }

                if (_sr.sprite.name == "freezeB_1")
                {
                    time = 7f;
                }

                if (_sr.sprite.name == "freezeB_2")
                {
                    time = 9f;
                }

                if (_sr.sprite.name == "freezeB_3")
                {
                    time = 12f;
                }
            }

            if (spawn._item_5_active)
            {
                time = time * 2;
            }
            spawn.StartStopModifier(time, _sr.sprite);
            runePoints = 0;
        }
        //shield
        else if (gameObject.name == "116")
        {
            // Shield time always comes from shop item 10 and never from the sprite name, whatever
            // the level type.
            Transform titleLabel = Instantiate(textLabelPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            titleLabel.GetComponent<textLabelPrefab>()._text = Localization.Get("upgrades_10_title");
            var time = 0f;
            if (sm.itemPurchaseStatus[10] == -1 || sm.itemPurchaseStatus[10] == 0)
            {
                time = 5f;
            }
            if (sm.itemPurchaseStatus[10] == 1)
            {
                time = 7f;
            }
            if (sm.itemPurchaseStatus[10] == 2)
            {
                time = 9f;
            }
            if (sm.itemPurchaseStatus[10] == 3)
            {
                time = 12f;
            }

            if (spawn._item_5_active)
            {
                time = time * 2;
            }
            spawn.AddShieldModifier(time);
            runePoints = 0;
        }
        //shake rumble
        else if (gameObject.name == "117")
        {
            Transform titleLabel = Instantiate(textLabelPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            // Higher tiers shorten the duration, from 10 down to 4 seconds, and _item_5_active
            // still doubles it.
            titleLabel.GetComponent<textLabelPrefab>()._text = Localization.Get("upgrades_11_title");
            var time = 0f;
            if (sm.itemPurchaseStatus[11] == -1 || sm.itemPurchaseStatus[11] == 0)
            {
                time = 10f;
            }
            if (sm.itemPurchaseStatus[11] == 1)
            {
                time = 8f;
            }
            if (sm.itemPurchaseStatus[11] == 2)
            {
                time = 6f;
            }
            if (sm.itemPurchaseStatus[11] == 3)
            {
                time = 4f;
            }
            if (spawn._item_5_active)
            {
                time = time * 2;
            }
            spawn.AddShakeModifier(time);
            runePoints = 0;
        }
        //pet
        else if (gameObject.name == "118")
        {
            // Each tier adds 0.25 to the load up to 1, which is passed to CleanUpUse.
            // _item_5_active does not change it.
            Transform titleLabel = Instantiate(textLabelPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            titleLabel.GetComponent<textLabelPrefab>()._text = Localization.Get("upgrades_12_title");
            var load = 0f;
            if (sm.itemPurchaseStatus[12] == -1 || sm.itemPurchaseStatus[12] == 0)
            {
                load = 0.25f;
            }
            if (sm.itemPurchaseStatus[12] == 1)
            {
                load = 0.50f;
            }
            if (sm.itemPurchaseStatus[12] == 2)
            {
                load = 0.75f;
            }
            if (sm.itemPurchaseStatus[12] == 3)
            {
                load = 1f;
            }

            gm.CleanUpUse(load);
            runePoints = 0;
        }
        //languageupgrade
        else if (gameObject.name == "119")
        {
            // Shows only its title label and scores 0.
            Transform titleLabel = Instantiate(textLabelPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            titleLabel.GetComponent<textLabelPrefab>()._text = Localization.Get("upgrades_13_title");
            runePoints = 0;
        }



        else
        {
            //SCORING WHEN NUMBERS WILL BE -
            if (_isNegative)
            {
                // The bar moves by a tenth of the points, signed by gravity direction and flipped
                // for negative tiles. Example: "7" with gravity 1 gives +0.7, and "207" with
                // gravity 1 gives -0.7. Gravity other than ±1 leaves the bar unchanged.
                if (GetComponent<Rigidbody2D>().gravityScale == 1)
                {
                    gm.UpdateBar(-((float)_pointsFromName / 10));
                }
                else if (GetComponent<Rigidbody2D>().gravityScale == -1)
                {
                    gm.UpdateBar(((float)_pointsFromName / 10));
                }
            }
            else
            {
                if (GetComponent<Rigidbody2D>().gravityScale == 1)
                {
                    gm.UpdateBar(((float)_pointsFromName / 10));
                }
                else if (GetComponent<Rigidbody2D>().gravityScale == -1)
                {
                    gm.UpdateBar(-((float)_pointsFromName / 10));
                }
            }

            //SCORING
            runePoints = _pointsFromName;
            // Both score totals take the points even when gravity is neither 1 nor -1 and no
            // balance changes.
            spawn.score += runePoints;
            spawn.finalScore += runePoints;

            // Positive tiles under gravity 1 and negative tiles under gravity -1 add to
            // topBalance; the other two cases add to bottomBalance. Example: top 5 plus "7" under
            // gravity 1 makes 12, so a bottom of 12 triggers BalanceHit.
            if (GetComponent<Rigidbody2D>().gravityScale == 1)
            {
                if (!_isNegative)
                {
                    gm.topBalance = gm.topBalance + runePoints;
                }
                else
                {
                    gm.bottomBalance = gm.bottomBalance + runePoints; ;
                }
            }
            else if (GetComponent<Rigidbody2D>().gravityScale == -1)
            {
                if (!_isNegative)
                {
                    gm.bottomBalance = gm.bottomBalance + runePoints;
                }
                else
                {
                    gm.topBalance = gm.topBalance + runePoints; ;
                }
            }

            // Matching sides pay out only for a scoring tile, so a 0-point tile can't fire the
            // bonus even when the sides are already equal.
            if (gm.topBalance == gm.bottomBalance && runePoints != 0)
            {
                BalanceHit();
            }
        }

        //Score sound
        
        spawn.CheckForTrophy(runePoints);
        // After BalanceHit both balances are 0, so this sound is skipped and the bonus plays its
        // own.
        if (gm.topBalance != gm.bottomBalance)
        {
            gm._sm.PlaySelectedSound(1);
        }

        // The hit effect copies the final sprite. It copies the material only when _boost_10 is
        // off.
        GameObject hit = Instantiate(gm._hitEffect, transform.position, transform.rotation);
        hit.GetComponent<SpriteRenderer>().sprite = _sr.sprite;
        if(!spawn._boost_10)
        {
        hit.GetComponent<SpriteRenderer>().material = _sr.material;
        }

        // Destroying the tile also removes the child overlays attached to it.
        Destroy(gameObject);
    }






    /// <summary>
    /// Pays the balance bonus. It spawns the bonus label, works out a level value, rolls for a
    /// doubled award, and adds the rounded award to finalScore and the label. It then counts the
    /// hit, resets both balances, restarts the speed bonus and moves the tutorial on.
    /// </summary>
    void BalanceHit()
    {
        Transform balanceScore = Instantiate(balancePrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);

        var lvl = 0f;


        if (!gm._StaticLevel)
        {
            // Outside static levels, spawn.lvl 1 to 50 gives lvl + 1, 0 gives 1, and any other
            // value gives 100. Example: 7 gives 8 and 60 gives 100.
            if (spawn.lvl > 0 && spawn.lvl < 51)
            {
                lvl = spawn.lvl + 1;
            }
            else
            {
                lvl = 100;
            }
            if (spawn.lvl == 0)
            {
                lvl = 1;
            }
        } else
        {

            // In static levels, currentStaticInt 0 maps to 1, which equals the +1 rule. Example: 4
            // gives 5.
            if(gm.currentStaticInt == 0)
            {
                lvl = 1;
            } else
            {
                lvl = gm.currentStaticInt + 1;
            }


        }




        //additional points

        var r = UnityEngine.Random.Range(0, 100);
        // r is 0 to 99. Item 3 alone doubles when r is below 30 (30%), item 4 alone when it is
        // below 70 (70%), and both together always double, since every r is below 101. Neither
        // item never doubles. Each case shows its own shamrock sprite.
        var doubleBonus = false;
        if (spawn._item_3_active && !spawn._item_4_active)
        {

            if (r < 30)
            {
                doubleBonus = true;
                balanceScore.GetComponent<SpriteRenderer>().sprite = balanceScore.GetComponent<balance_bonus>()._shamrockGreen;
            }
        } else if (!spawn._item_3_active && spawn._item_4_active)
        {
            if (r < 70)
            {
                doubleBonus = true;
                balanceScore.GetComponent<SpriteRenderer>().sprite = balanceScore.GetComponent<balance_bonus>()._shamrockGolden;
            }
        } else if(spawn._item_3_active && spawn._item_4_active)
        {
            if (r < 101)
            {
                doubleBonus = true;
                balanceScore.GetComponent<SpriteRenderer>().sprite = balanceScore.GetComponent<balance_bonus>()._shamrockDouble;
            }
        }

        if (doubleBonus)
        {
            balanceScore.GetComponent<balance_bonus>()._doubleScoreKoniczynka = true;
            // The award is lvl times GetCurrentBoost, rounded. Example: lvl 8 with boost 1.5 gives
            // 12, or 24 when doubled. The label below repeats the same expression, so the two must
            // change together.
            spawn.finalScore += Mathf.RoundToInt((lvl * spawn.GetCurrentBoost())*2);
        } else
        {
            spawn.finalScore += Mathf.RoundToInt(lvl * spawn.GetCurrentBoost());
        }




        balanceScore.GetComponent<balance_bonus>()._currentMultiplayer = spawn.GetCurrentBoost();




        if (doubleBonus)
        {
            balanceScore.GetComponent<balance_bonus>()._balanceScore = Mathf.RoundToInt(lvl * spawn.GetCurrentBoost()*2);
        } else
        {
            balanceScore.GetComponent<balance_bonus>()._balanceScore = Mathf.RoundToInt(lvl * spawn.GetCurrentBoost());
        }


        // With the speed bonus active, bshits is also counted and a different sound plays. bhits
        // is counted in both cases.
        if (spawn._speedBonus)
        {
            balanceScore.GetComponent<balance_bonus>()._speedBonus = true;
            spawn.bshits++;
            gm._sm.PlaySelectedSound(9);
            spawn.bhits = spawn.bhits + 1;
        }
        else
        {
            gm._sm.PlayStarSound(1);
            balanceScore.GetComponent<balance_bonus>()._speedBonus = false;
            spawn.bhits = spawn.bhits + 1;
        }



        // The reset must follow the award, since the scoring path called this because the two
        // sides were equal. StartSpeedBonus then opens the next bonus window.
        gm.bottomBalance = gm.topBalance = 0;
        spawn.StartSpeedBonus();

        // Tutorial states 2 and 6 show a popup and unpause the tutorial. State 8 shows its popup
        // without unpausing.
        if(spawn._isTutorialActive)
        {
            if(spawn._tutorialState == 2)
            {
                gm.GetComponent<trophyManager>().ShowBasicTutorialPopup(2, 2);
                spawn.UnpauseTutorial();
            }
            if (spawn._tutorialState == 6)
            {
                gm.GetComponent<trophyManager>().ShowBasicTutorialPopup(3, 2);
                spawn.UnpauseTutorial();
            }
            if (spawn._tutorialState == 8)
            {
                gm.GetComponent<trophyManager>().ShowBasicTutorialPopup(4, 2);
            }
        }



    }






    /// <summary>
    /// Only the first contact matters: it plays the landing sound and arms the out-of-bounds game
    /// over in Update.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        if (!collided)
        {
            collided = true;
            gm._sm.PlaySelectedSound(3);
        }
    }

    /// <summary>
    /// Shows each special's intro popup the first time a present hiding it is opened, tracked by
    /// flags on gm._lsm. The upgraded popup appears when the shop tier is above 0. For "104" the
    /// base popup runs first and for "102" the upgraded one does, and both can show on the same
    /// click.
    /// </summary>
    private void CheckForSpecialAfterPrezentPopup()
    {
        if (gameObject.name == "104" && gm._lsm._special_0_ever_dropped == 0)
        {
            gm.GetComponent<trophyManager>().ShowPopupSpecialTotorial(0, 1);
            gm._lsm._special_0_ever_dropped = 1;
        }

        if (gameObject.name == "104" && gm.smanager.itemPurchaseStatus[0] > 0 && gm._lsm._special_0_ever_dropped_upgraded == 0)
        {
            gm.GetComponent<trophyManager>().ShowPopupSpecialTotorial(8,1);
            gm._lsm._special_0_ever_dropped_upgraded = 1;
        }

        if (gameObject.name == "102" && gm.smanager.itemPurchaseStatus[1] > 0 && gm._lsm._special_1_ever_dropped_upgraded == 0)
        {
            gm.GetComponent<trophyManager>().ShowPopupSpecialTotorial(9,1);
            gm._lsm._special_1_ever_dropped_upgraded = 1;
        }

        if (gameObject.name == "102" && gm._lsm._special_1_ever_dropped == 0)
        {
            gm.GetComponent<trophyManager>().ShowPopupSpecialTotorial(1, 1);
            gm._lsm._special_1_ever_dropped = 1;
        }

        if (gameObject.name == "106" && gm._lsm._special_2_ever_dropped == 0)
        {
            gm.GetComponent<trophyManager>().ShowPopupSpecialTotorial(2, 1);
            gm._lsm._special_2_ever_dropped = 1;
        }

        if (gameObject.name == "112" && gm._lsm._special_3_ever_dropped == 0)
        {
            gm.GetComponent<trophyManager>().ShowPopupSpecialTotorial(3, 1);
            gm._lsm._special_3_ever_dropped = 1;
        }

        if (gameObject.name == "113" && gm._lsm._special_4_ever_dropped == 0)
        {
            gm.GetComponent<trophyManager>().ShowPopupSpecialTotorial(4, 1);
            gm._lsm._special_4_ever_dropped = 1;
        }

        if (gameObject.name == "107" && gm._lsm._special_5_ever_dropped == 0)
        {
            gm.GetComponent<trophyManager>().ShowPopupSpecialTotorial(5, 1);
            gm._lsm._special_5_ever_dropped = 1;
        }



    }
}
