/*
 * Spawns number runes that fall from the top or rise from the bottom, and runs the session around
 * them. Update paces spawns with nextSpawnTime and alternates state 0 (top, y 6) with state 1
 * (bottom, y -6), adding each value to spadnieteRunesTop or spadnieteRunesBottom until each
 * counter reaches its share of levelDrop. It also animates HUD labels, awards stars, checks the
 * bar against two limit lines and calls GameOver. Timed modifiers start through public methods and
 * end through Invoke callbacks or Update countdowns. Boost flags placed in slots a, b and c change
 * columns, looks, totals, pace and the GetCurrentBoost multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : MonoBehaviour
{
    
    
    /// <summary>
    /// Rune prefabs indexed by the drawn number. Indices 1 to 25 spawn as positive values and 26 to
    /// 50 as negative values worth index minus 25, so Numbers[_runeWartosc + 25] is the negative
    /// prefab of a value. Clipping a value to the room left picks an entry here again. The tutorial
    /// also reads fixed indices from it, up to 10.
    /// </summary>
    public Transform[] Numbers;
    /// <summary>
    /// Special prefabs that replace a drawn rune when the level's special-drop countdown fires.
    /// Random picks use Random.Range with int bounds over 0 to 3, 0 to 5 or 0 to 8. The present
    /// rule at spawn compares against indices 0 to 9, so the array needs at least ten entries.
    /// CheckForSpecialPopup also reads it by index.
    /// </summary>
    public Transform[] SpecialUpgradableNumbers;
    /// <summary>
    /// Further special prefabs read by fixed index: 1 under _boost_3, 8 as the closing drop of a
    /// level, 9 under _boost_12, and 10 and 11 in the _level30 countdowns, where they count 30 and
    /// 50 toward a side instead of 0.
    /// </summary>
    public Transform[] SpecialNumbers;
    /// <summary>
    /// Scratch array refilled by FindGameObjectsWithTag("Rune") wherever live runes are needed. Its
    /// contents are only current right after such a call; Restart sets it to null after destroying
    /// the runes.
    /// </summary>
    public GameObject[] runes;
    /// <summary>
    /// Instantiated at the bar's position by Unbalance, which then sets the clone's balance_bonus
    /// score to 999.
    /// </summary>
    public GameObject balanceFailedPrefab;
    
    
    public GameObject _cleanupPrefab;
    
    private float balance = 100f;
    /// <summary>
    /// Base spawn interval in seconds before _speedModifier and _globalSpeedMultiplayer scale it.
    /// Update recomputes it every frame from the level and from finalScore, so values written from
    /// elsewhere last at most one frame.
    /// </summary>
    private float speed = 1.5f;
    /// <summary>
    /// Extra factor on the spawn interval, set by ChangeSpeedModifier and put back to 1 by the two
    /// reset methods. Above 1 lengthens the gap and counts as slowed; 1 or below counts as speeded.
    /// GetCurrentBoost multiplies the score multiplier only for the exact values 0.75, 0.6, 0.45
    /// and 0.35.
    /// </summary>
    public float _speedModifier = 1f;
    
    /// <summary>
    /// Gate for the normal spawn tick. A freeze, a static level and the level-end check clear it;
    /// StopStopModifier sets it again. While it is false, the level-select code at the end of
    /// Update may run.
    /// </summary>
    public bool spawning = false;
    
    /// <summary>
    /// Read together with the end-of-level check, which only fires while it is true; this class
    /// never sets it.
    /// </summary>
    public bool started = false;
    
    /// <summary>
    /// Side of the next spawn. 0 spawns at y 6 with gravity 1 so the rune falls; 1 spawns at y -6
    /// with gravity -1 so it rises. The spawn code flips it after each burst or when a side has no
    /// room for the drawn sign.
    /// </summary>
    int state = 0;
    
    public int score = 0;
    
    /// <summary>
    /// Running score compared against 40, 60 and 80 percent of the level target to shorten the
    /// spawn interval and against the star thresholds. It is only reset here; the increases come
    /// from outside this class.
    /// </summary>
    public float finalScore = 0;
    
    public int _comboCount = 0;
    /// <summary>
    /// Prefab chosen for the current spawn tick. It passes through the number draw, the
    /// special-drop countdown, the boost-driven random specials, the closing-drop check and value
    /// clipping; the last step to assign it decides what spawns. CheckForSpecialPopup also reads it
    /// after the spawn.
    /// </summary>
    private Transform RuneActual;
    
    /// <summary>
    /// Time.time at which the next spawn tick may run. Setting it to Time.time lets the next tick
    /// run on the following frame, which is how bursts and side changes chain without waiting.
    /// </summary>
    private float nextSpawnTime;
    
    /// <summary>
    /// Column of the current spawn, 1 to 4 from Random.Range(1, 5); row holds the matching x
    /// position and rune the drawn index into Numbers.
    /// </summary>
    private int rowR;
    private float row;
    private int rune;
    
    /// <summary>
    /// Zero-based level index into every levelManager table and shown as lvl + 1. Normal levels
    /// copy it from gmanager.currentLevelInt each frame, static levels force it to 0 and endless
    /// mode steps it through 0 to 49. Restart treats 999 as a special value.
    /// </summary>
    public int lvl;			
	
    /// <summary>
    /// Hit counters that this class only clears, in Restart.
    /// </summary>
    public int bhits_combo, bhits, speedhits, slowhits, hinthits, enlargehits, freezehits, bshits;
	/// <summary>
	/// Amount the current spawn adds to its side's total: the drawn number, minus 25 for negative
	/// runes, clipped to the room left, and 0 for special prefabs apart from the 30 and 50 ones.
	/// </summary>
	private int _runeWartosc;
    /// <summary>
    /// Sums already spawned toward each side. A positive rune from the top and a negative rune from
    /// the bottom add to spadnieteRunesTop; a positive rune from the bottom and a negative rune
    /// from the top add to spadnieteRunesBottom.
    /// </summary>
    public int spadnieteRunesTop, spadnieteRunesBottom;
    /// <summary>
    /// Room each side still has: levelDrop[lvl] * _dropMultiplayer / 2 minus the matching sum, or
    /// levelDrop[lvl] / 4 minus it in endless mode. With levelDrop 200 and no drop boost each side
    /// starts at 100; after a positive 7 from the top, the top room is 93.
    /// </summary>
    public float remainingRunesTop, remainingRunesBottom;
    private float balanceFactor;
    private float balanceTime;
    private levelManager lmanager;
    private loadSaveManager _lsm;
    private gameManager gmanager;
    private shopManager smanager;
    
    /// <summary>
    /// Materials that _boost_2 and _boost_10 put on spawned runes. _boost_10 is applied after
    /// _boost_2, so it decides the material if both are set, and the hint light leaves the material
    /// alone while _boost_2 is set.
    /// </summary>
    public Material _GreyScaleMaterial;
    public Material _RandomColorMaterial;
    
    /// <summary>
    /// Tints used by the hint light: the 0.5 alpha dims a rune that cannot level the balances, the
    /// full alpha shows one that can.
    /// </summary>
    Color _notActiveDuringLight = new Color(255, 255, 255, 0.5f);
    Color _activeDuringLight = new Color(255, 255, 255, 1f);

    /// <summary>
    /// Exclusive upper bound for the number draw: lvl + 2, and 50 once lvl passes 48. Level index 0
    /// can only draw 1; level index 10 draws 1 to 11.
    /// </summary>
    public int _currentMaxNumber;
    int _zeroNumber;
    /// <summary>
    /// Window for the zero rule in the spawn tick: below level index 10 a drawn 0 is kept at most
    /// once per _zeroTimeOut seconds, which Start sets to 10.
    /// </summary>
    float _zeroTime;
    float _zeroTimeOut;
    /// <summary>
    /// Spawns made so far in the current top burst. The column boosts use it to chain extra top
    /// spawns and _boost_6 uses it as the column itself; it is zeroed whenever the side changes.
    /// </summary>
    int _topX = 0;
    /// <summary>
    /// Columns of the last one and two spawns in the current burst, read by _boost_4 and _boost_5
    /// to avoid repeats. Zero means none and is set at every side change.
    /// </summary>
    int previousRowR = 0;
    int previousPreviousRowR = 0;
    /// <summary>
    /// Bottom counterpart of _topX.
    /// </summary>
    int _bottomX = 0;
    /// <summary>
    /// Last column used on each side across bursts. Without a column boost, a new draw repeats
    /// until it differs from the last column of the side about to spawn.
    /// </summary>
    int _previousRowTop;
    int _previousRowBottom;
    /// <summary>
    /// True while the hint light runs; Update then calls lightModifierUpdate every frame, which
    /// both counts down and recolours runes.
    /// </summary>
    public bool lightModifier;
    /// <summary>
    /// Active flags of the timed modifiers. Every reset method tests these together with
    /// lightModifier and stops looped sound 0 only when all are false, so the sound keeps playing
    /// while any effect remains.
    /// </summary>
    bool slowed;
    bool speeded;
    bool extended;
    public bool shrinked;
    bool frozen;
    bool shaking;
    bool shielded;
    /// <summary>
    /// Hint-light materials: the glow one marks dimmed runes and the default one restores the
    /// normal look. The tutorial also uses glow to mark its scripted runes.
    /// </summary>
    public Material _glowMaterial, _defaultMaterial;
    public UILabel _debugTitle;

    /// <summary>
    /// Buff icons moved between the visible _gridBuffs and the parking object _gridUnusedBuffs by
    /// AddToBoostGrid and RemoveFromBoostGrid.
    /// </summary>
    public GameObject _lightBuffIcon, _freezeBuffIcon, _shrinkBuffIcon, _speedBuffIcon, _shakeBuffIcon, _shieldBuffIcon, _slowBuffIcon, _extendBuffIcon;
    
    
    /// <summary>
    /// Each pair holds a modifier's full length and its remaining time. Update or
    /// lightModifierUpdate subtract Time.deltaTime from the remaining time and set the icon
    /// fillAmount to remaining divided by full, so 3 of 6 seconds shows half an icon. Only the icon
    /// follows these countdowns; the effects end through Invoke callbacks, or for the light through
    /// _lightModifierTime.
    /// </summary>
    float _lightBuffDuration, _lightBuffTimeLeft;
    float _freezeBuffDuration, _freezeBuffTimeLeft;
    float _shrinkBuffDuration, _shrinkBuffTimeLeft;
    float _speedBuffDuration, _speedBuffTimeLeft;
    float _shakeBuffDuration, _shakeBuffTimeLeft;
    float _shieldBuffDuration, _shieldBuffTimeLeft;
    float _slowBuffDuration, _slowBuffTimeLeft;
    float _extendBuffDuration, _extendBuffTimeLeft;

    /// <summary>
    /// _endless switches to the looping level mode; _level30 allows the specials worth 30 and 50
    /// and skips the high-level number remap; _speedBonus doubles the score multiplier while set.
    /// </summary>
    public bool _endless, _level30, _speedBonus;

    /// <summary>
    /// Seconds left of the hint light. lightModifierUpdate counts it down and calls
    /// ResetLightModifier once it is 0 or less.
    /// </summary>
    float _lightModifierTime;

    /// <summary>
    /// Limit lines the bar is tested against. Their positions ease toward _topYtargetPos and
    /// _bottomYtargetPos each frame, always at x 0.
    /// </summary>
    public Transform _lineTop, _lineBottom;
	
    /// <summary>
    /// Default heights of the two limit lines. StartExtendBonus offsets the targets from these, and
    /// StopExtendBonus and ResetExtendModifier return the targets to them.
    /// </summary>
    static float _topUnbalanceValue = 1.55f;
    static float _bottomUnbalanceValue = -1.55f;
    /// <summary>
    /// Current height targets of the limit lines; Start sets them to the defaults.
    /// </summary>
    float _topYtargetPos, _bottomYtargetPos;


    public float _topUnbalanceValueCurrent;
    public float _bottomUnbalanceValueCurrent;
    /// <summary>
    /// Seconds StartSpeedBonus keeps _speedBonus set.
    /// </summary>
    float _speedBonusTime = 1f;
    /// <summary>
    /// Chain state for CheckForTrophy: entry k holds k + 1 once the counts 1 to k + 1 have arrived
    /// in order. Start and counts 0, 1 or above 20 replace the array.
    /// </summary>
    public int[] _trophyCounter;
    private int _lastLevelSelected;
    /// <summary>
    /// Only index 4 is read in this class. It is set once the closing SpecialNumbers[8] has
    /// spawned, or every frame on a static level, and the end-of-level check requires it. Restart
    /// replaces the array.
    /// </summary>
    public bool[] _spawnedStars;
    /// <summary>
    /// Set together with the closing drop so that drop spawns even when the chosen side has no room
    /// left.
    /// </summary>
    public bool _lastSpawn = false;
    float progressDuration = 2f;

    float progressLerp;
    /// <summary>
    /// Shown progress percentage, eased toward the real share of spawned values and capped at 100.
    /// The special-drop thresholds test this eased value, so specials trail the real progress
    /// slightly.
    /// </summary>
    float progressCurrent;
    /// <summary>
    /// Shown score, eased toward finalScore each frame.
    /// </summary>
    float wynikCurrent;
    /// <summary>
    /// Specials still to drop this level, loaded from levelSpecialDropCurrent[lvl]. Each special
    /// the countdown spawns lowers it by one, and the pair of configured count and current value
    /// picks the next threshold. 1001 starts a separate four-step sequence that runs 1001, 1000,
    /// 999, 998 and then 0.
    /// </summary>
    public int _currentLevelSpecialDrop;
    
    /// <summary>
    /// Boost flags by id. In this class 1 sets Rune._isHidden, 2 and 10 change the rune material, 3
    /// and 12 swap in random specials, 4 to 6 pick column patterns, 11 raises the drop target by
    /// half, 13 calls MakeMeLotto and skips the number remap, 14 and 15 replace the global spawn
    /// factor. 7 is never set to true; 8 and 9 only feed GetCurrentBoost or CountAciveBoosts.
    /// </summary>
    public bool _boost_1;
    
    public bool _boost_2;
    
    public bool _boost_3;
    
    public bool _boost_4;
    
    public bool _boost_5;
    
    public bool _boost_6;
    
    public bool _boost_7;
    
    public bool _boost_8;
    
    public bool _boost_9;
    
    public bool _boost_10;
    
    public bool _boost_11;
    
    public bool _boost_12;
    
    public bool _boost_13;
    
    public bool _boost_14;
    
    public bool _boost_15;
    
    /// <summary>
    /// Of the item flags only _item_1_active is read here: with it, an upgradable special spawned
    /// while _spawnedSpecials is 2, 4, 6, 8 or 10 gets SetPresent.
    /// </summary>
    public bool _item_1_active;
    
    public bool _item_2_active;
    
    public bool _item_3_active;
    
    public bool _item_4_active;
    
    public bool _item_5_active;
    
    /// <summary>
    /// Last value computed by GetCurrentBoost.
    /// </summary>
    public float _currentBoostMultiplayer;
    /// <summary>
    /// Number shown in _sumaLiczbLabel; it steps each frame toward levelDrop[lvl] *
    /// _dropMultiplayer.
    /// </summary>
    float _sumaDoZabalansowaniaCurrent;
    public UILabel _currentBoostMultiplayerLabel;
    public UISprite _boostSlotA, _boostSlotB, _boostSlotC;
    /// <summary>
    /// _boostBaseSprite marks an empty closed slot and _boostOpenSprite the slot whose picker is
    /// open; several methods read slot state back from these sprite names.
    /// </summary>
    public Sprite _boostBaseSprite, _boostOpenSprite;
    /// <summary>
    /// The three slot widgets in the order a, b, c. Child 1 is switched on together with the earn
    /// sprite while a slot is locked, and child 2 marks slots while a new boost is waiting.
    /// </summary>
    public GameObject[] _slots;
    public GameObject _namesContainer;
    public UILabel _slotAname, _slotBname, _slotCname;

    public UIGrid _gridBuffs;
    public GameObject _gridUnusedBuffs;

    /// <summary>
    /// Shown multiplier, moved toward GetCurrentBoost at 1 unit per second and snapped when within
    /// 0.05.
    /// </summary>
    float _multiplayerCurrentValue = 1f;
    /// <summary>
    /// _globalSpeedBase is the factor set by SetGlobalSpeedMultiplayer; _globalSpeedMultiplayer
    /// scales the spawn interval and is replaced each frame by 1.5 under _boost_14 or 0.7 under
    /// _boost_15.
    /// </summary>
    float _globalSpeedMultiplayer = 1f, _globalSpeedBase = 1f;

    float _lastDropCounter = 0.5f;
    /// <summary>
    /// Boost icons in the picker. Each object's name parses to its boost id, which indexes
    /// _boostUnlockStatus, _newBoostElement and the shop item sprite 5 + id.
    /// </summary>
    public GameObject[] _boosts;
    public GameObject _boostsContainer;
    /// <summary>
    /// Slot that SetBoost and RemoveBoost write to. OpenSlot assigns it, so OpenSlot has to run
    /// before either of them.
    /// </summary>
    private GameObject _currentBoostSlot;
    /// <summary>
    /// Boost id held by each slot, 0 for empty.
    /// </summary>
    public int _slot_a_boost, _slot_b_boost, _slot_c_boost;
    /// <summary>
    /// Boost ids from a previous play per slot, reapplied by SetLastUsedBoosts; this class only
    /// reads them.
    /// </summary>
    public int _lastUsedSlotA, _lastUsedSlotB, _lastUsedSlotC;
    public GameObject _lastUsedContainer, _lastUsedContainerRandom, _lastUsedContainerLast;
    /// <summary>
    /// True when the current spawn counts as negative, which sends its value to the opposite side's
    /// total.
    /// </summary>
    bool _negative;
    /// <summary>
    /// Set by Unbalance so the limit-line checks trigger it at most once per play; Restart clears
    /// it.
    /// </summary>
    public bool _unbalanced;
    /// <summary>
    /// Ordinal of the last special the countdown dropped in this level, 1 for the first; the
    /// present rule reads it.
    /// </summary>
    public int _spawnedSpecials;
    /// <summary>
    /// 1.5 under _boost_11, else 1. It scales the level target, each side's share, the progress
    /// percentage and the shown target; endless shares leave it out.
    /// </summary>
    public float _dropMultiplayer;
    public UILabel _sumaLiczbLabel;
    /// <summary>
    /// Lucky draws in a row, counted by CheckForTrophyLuckyDraw.
    /// </summary>
    int _luckyDrawCount;
    public UILabel _staticScoreLabel, _staticLevelLabel;
    /// <summary>
    /// Start time of a static level, set outside this class. 0 means the timer has not begun, which
    /// stops the time label update and zeroes the time bonus.
    /// </summary>
    public float _staticStartTime, _staticEndTime;
    public UILabel _levelNumberLabel;
    /// <summary>
    /// Boost objects indexed directly by boost id, so entry n has to be the object named n for
    /// SetBoost to receive the right one.
    /// </summary>
    public GameObject[] _boostsGO;
    public Sprite _randomButtonSprite;
    /// <summary>
    /// Makes endless mode jump to level index 0 once per play; Restart clears it.
    /// </summary>
    bool _endlessStarted = false;
    /// <summary>
    /// Set on the first tick after the target is reached so the closing drop waits 0.6 seconds; the
    /// next tick then spawns it. Only Restart clears it.
    /// </summary>
    bool _waitingToDropB;
    /// <summary>
    /// True when the previous tick spawned. A side that then has no room for the drawn sign still
    /// costs one full interval; a second skip in a row retries on the next frame.
    /// </summary>
    bool _thisTimeWaited;
    /// <summary>
    /// Per boost id, 1 while the boost is newly unlocked and its icon shows the new marker.
    /// SetupBoostsContainer replaces the array with zeros after drawing, so markers last until the
    /// picker is next rebuilt.
    /// </summary>
    public int[] _newBoostElement;
    public string _newBoostElementString;
    /// <summary>
    /// Per boost id, 1 once unlocked. It is indexed up to id 15, so it needs at least 16 entries.
    /// </summary>
    public int[] _boostUnlockStatus;
    public string _boostUnlockStatusString;
    public bool _isTutorialActive;
    /// <summary>
    /// Runes spawned by the tutorial, stored by tutorial state; states up to 8 write here, so at
    /// least nine entries are needed.
    /// </summary>
    public GameObject[] _stateRunes;
    public bool _tutorialPaused;
    public bool _tutorialInLevelPaused;
    public bool _popupPaused;
    public bool _koloPaused;
    /// <summary>
    /// Scripted tutorial step; -2 means not started, and each tutorial spawn tick advances it by
    /// one.
    /// </summary>
    public int _tutorialState = -2;
    /// <summary>
    /// True after SetRandomBoosts. SetLastUsedBoostsAuto then rolls again instead of restoring the
    /// last boosts. Every SetBoost clears it.
    /// </summary>
    public bool _boostsAreRandom;

    /// <summary>
    /// Unity runs Awake before any Start, so the 20-entry new-boost array exists before any other
    /// component's Start can reach CheckForNewItem or SetupBoostsContainer.
    /// </summary>
    void Awake()
    {
        _newBoostElement = new int[20];
    }

    /// <summary>
    /// Finds the scene object named GameManager and caches its gameManager, levelManager,
    /// shopManager and loadSaveManager components; nearly every other method reads these caches. It
    /// also clears the session values, loads the special-drop countdown for the current lvl and
    /// puts the limit-line targets at their defaults.
    /// </summary>
    void Start()
    {
        gmanager = GameObject.Find("GameManager").GetComponent<gameManager>();
        lmanager = gmanager.GetComponent<levelManager>();		
		smanager = gmanager.GetComponent<shopManager>();
        _lsm = gmanager.GetComponent<loadSaveManager>();
        balance = 100;
        spawning = false;
        
        score = 0;
        finalScore = 0;
        
        state = 0;

        _trophyCounter = new int[20];
        _spawnedStars = new bool[5];
        _currentLevelSpecialDrop = lmanager.levelSpecialDropCurrent[lvl];
        
        // Minimum seconds between two kept zero runes below level index 10.
        _zeroTimeOut = 10f;

        _topYtargetPos = _topUnbalanceValue;
        _bottomYtargetPos = _bottomUnbalanceValue;
    }

    /// <summary>
    /// Sets both the base and the live global spawn factor and returns it. Update copies the base
    /// into the live value every frame unless _boost_14 or _boost_15 replaces it, so a value set
    /// here lasts only while neither is on.
    /// </summary>
    public float SetGlobalSpeedMultiplayer(float _multiplier)
    {
        _globalSpeedMultiplayer = _globalSpeedBase = _multiplier;

        return _globalSpeedMultiplayer;
    }

    /// <summary>
    /// Counts lucky draws in a row; any unlucky call starts again from 0.
    /// </summary>
    public void CheckForTrophyLuckyDraw(bool _isLucky)
    {
        if (_isLucky)
        {
            _luckyDrawCount++;
        }
        else
        {
            _luckyDrawCount = 0;
        }
        
        // From the fifth lucky draw in a row on, every further lucky call unlocks achievement 17
        // again.
        if (_luckyDrawCount >= 5)
        {
            gmanager.GetComponent<achievementsManager>().UnlockAchievement(17);
        }
    }
    
    /// <summary>
    /// Tracks counts that must arrive as 1, 2, 3 and onward. 1 starts a fresh chain, each later
    /// count is recorded only if the one before it was, and 0 or anything above 20 clears the
    /// chain. A count out of order is ignored without clearing it, so 1, 2, 3, 5, 4 still records
    /// 4.
    /// </summary>
    public void CheckForTrophy(int count)
    {
        if (count == 0 || count > 20)
        {
            _trophyCounter = new int[20];
        }
        
        if (count == 1)
        {
            _trophyCounter = new int[20];
            _trophyCounter[0] = 1;
        }

        if (count == 2 && _trophyCounter[0] == 1)
        {
            _trophyCounter[1] = 2;
        }

        if (count == 3 && _trophyCounter[1] == 2)
        {
            _trophyCounter[2] = 3;
        }

        if (count == 4 && _trophyCounter[2] == 3)
        {
            _trophyCounter[3] = 4;
        }

        if (count == 5 && _trophyCounter[3] == 4)
        {
            _trophyCounter[4] = 5;
        }

        if (count == 6 && _trophyCounter[4] == 5)
        {
            _trophyCounter[5] = 6;
        }

        if (count == 7 && _trophyCounter[5] == 6)
        {
            _trophyCounter[6] = 7;
        }

        if (count == 8 && _trophyCounter[6] == 7)
        {
            _trophyCounter[7] = 8;
        }

        if (count == 9 && _trophyCounter[7] == 8)
        {
            _trophyCounter[8] = 9;
        }

        // Reaching 10 in order unlocks achievement 14 and unhides 26; reaching 15 in order unlocks
        // 26.
        if (count == 10 && _trophyCounter[8] == 9)
        {
            _trophyCounter[9] = 10;

            gmanager.GetComponent<achievementsManager>().UnlockAchievement(14);
            gmanager.GetComponent<achievementsManager>().UnhideAchievement(26);
        }
        
        if (count == 11 && _trophyCounter[9] == 10)
        {
            _trophyCounter[10] = 11;
        }

        if (count == 12 && _trophyCounter[10] == 11)
        {
            _trophyCounter[11] = 12;
        }

        if (count == 13 && _trophyCounter[11] == 12)
        {
            _trophyCounter[12] = 13;
        }

        if (count == 14 && _trophyCounter[12] == 13)
        {
            _trophyCounter[13] = 14;
        }

        if (count == 15 && _trophyCounter[13] == 14)
        {
            _trophyCounter[14] = 15;

            gmanager.GetComponent<achievementsManager>().UnlockAchievement(26);
        }
    }

    public void UnpauseTutorial()
    {
        _tutorialPaused = false;
    }

    /// <summary>
    /// Runs the whole session each frame. Nothing happens while time is stopped or while
    /// _popupPaused, _koloPaused or _tutorialInLevelPaused is set. The tutorial path always returns
    /// on its own; the normal path updates boosts, labels, modifiers, limit lines, stars and
    /// progress before the spawn tick, and the level-select code at the end only runs when the
    /// normal path did not return.
    /// </summary>
    void Update()
    {
        if (Time.timeScale == 0)
        {
            return;
        }

        if (_popupPaused || _koloPaused || _tutorialInLevelPaused)
        {
            return;
        }

        // Tutorial path: the base interval is 1.5 times 0.5, 0.75 seconds before the speed
        // factors, and both level labels read 1.
        if (_isTutorialActive)
        {
            float _tSpeed = 0.5f;
            speed = 1.5f * _tSpeed;
            _debugTitle.text = _levelNumberLabel.text = (1).ToString();
            // The bar fails the play once it passes a limit line by more than 0.03 units, unless a
            // shield is active or Unbalance already ran this play.
            if ((gmanager.Bar).transform.position.y >= _lineTop.position.y + 0.03f && !_unbalanced && !shielded)
            {
                Unbalance();
            }
            if ((gmanager.Bar).transform.position.y <= _lineBottom.position.y - 0.03f && !_unbalanced && !shielded)
            {
                Unbalance();
            }
            if (Time.time > nextSpawnTime && (spawning == true) && _tutorialPaused == false)
            {
                // The first tutorial tick only shows the opening popup and moves to -1.
                // nextSpawnTime is not advanced here, so the state-0 rune can follow on the next
                // tick that passes the checks.
                if (_tutorialState == -2)
                {
                    _tutorialState++;
                    gmanager.GetComponent<trophyManager>().ShowBasicTutorialPopup(1, 0);
                }
                else
                {
                _tutorialState++;
                // Every scripted state waits one normal interval before the next one.
                nextSpawnTime = Time.time + speed * _speedModifier * _globalSpeedMultiplayer;
                if (_tutorialState == 0)
                {
                    // State 0: Numbers[5] falls in column 2 at x -0.66 and glows.
                    row = -0.66f;
                     
                    rune = 5;

                    RuneActual = Numbers[rune];
                    RuneActual.GetComponent<Rigidbody2D>().gravityScale = 1;
                    Transform _cR = Instantiate(RuneActual, new Vector3(row, 6, 0), Quaternion.identity) as Transform;
                    _stateRunes[0] = _cR.gameObject;
                    _stateRunes[0].GetComponent<SpriteRenderer>().material = _glowMaterial;
                    _cR.name = RuneActual.name;
                }

                // State 1: Numbers[2] rises in column 3 at x 0.66 and glows.
                if (_tutorialState == 1)
                {
                    row = 0.66f;

                    rune = 2;

                    RuneActual = Numbers[rune];
                    RuneActual.GetComponent<Rigidbody2D>().gravityScale = -1;
                    Transform _cR = Instantiate(RuneActual, new Vector3(row, -6, 0), Quaternion.identity) as Transform;
                    _stateRunes[_tutorialState] = _cR.gameObject;
                    _stateRunes[1].GetComponent<SpriteRenderer>().material = _glowMaterial;

                    _cR.name = RuneActual.name;
                }

                // State 2: Numbers[3] rises in column 4 and glows while the state-0 rune returns
                // to the default material; then spawning pauses until UnpauseTutorial.
                if (_tutorialState == 2)
                {
                    row = 2f;


                    rune = 3;

 

                    RuneActual = Numbers[rune];
                    RuneActual.GetComponent<Rigidbody2D>().gravityScale = -1;
                    Transform _cR = Instantiate(RuneActual, new Vector3(row, -6, 0), Quaternion.identity) as Transform;
                    _stateRunes[_tutorialState] = _cR.gameObject;
                    _cR.name = RuneActual.name;
                    _stateRunes[2].GetComponent<SpriteRenderer>().material = _glowMaterial;
                    _stateRunes[0].GetComponent<SpriteRenderer>().material = _defaultMaterial;

                    _tutorialPaused = true;
                }

                // State 3: Numbers[4] falls in column 1 and glows.
                if (_tutorialState == 3)
                {
                    row = -2f;
                    
                    rune = 4;

                    RuneActual = Numbers[rune];
                    RuneActual.GetComponent<Rigidbody2D>().gravityScale = 1;
                    Transform _cR = Instantiate(RuneActual, new Vector3(row, 6, 0), Quaternion.identity) as Transform;
                    _stateRunes[3] = _cR.gameObject;
                    _stateRunes[3].GetComponent<SpriteRenderer>().material = _glowMaterial;
                    _cR.name = RuneActual.name;
                }

                // State 4: Numbers[6] also falls in column 1 and glows.
                if (_tutorialState == 4)
                {

                    row = -2f;
                    rune = 6;

                    RuneActual = Numbers[rune];
                    RuneActual.GetComponent<Rigidbody2D>().gravityScale = 1;
                    Transform _cR = Instantiate(RuneActual, new Vector3(row, 6, 0), Quaternion.identity) as Transform;
                    _stateRunes[4] = _cR.gameObject;
                    _stateRunes[4].GetComponent<SpriteRenderer>().material = _glowMaterial;
                    _cR.name = RuneActual.name;
                }
                
                // State 5 spawns nothing and clears the wait, so state 6 follows on the next
                // frame.
                if (_tutorialState == 5)
                {
                    nextSpawnTime = Time.time;
                }

                // State 6: Numbers[10] rises in column 4 without glow, and spawning pauses again.
                if (_tutorialState == 6)
                {
                    row = 2f;
                    rune = 10;

                    RuneActual = Numbers[rune];
                    RuneActual.GetComponent<Rigidbody2D>().gravityScale = -1;
                    Transform _cR = Instantiate(RuneActual, new Vector3(row, -6, 0), Quaternion.identity) as Transform;
                    _stateRunes[6] = _cR.gameObject;
                    _cR.name = RuneActual.name;

                    _tutorialPaused = true;
                }
                
                // State 7: Numbers[1] falls in column 4 and glows.
                if (_tutorialState == 7)
                {
                    row = 2;
                    rune = 1;

                    RuneActual = Numbers[rune];
                    RuneActual.GetComponent<Rigidbody2D>().gravityScale = 1;
                    Transform _cR = Instantiate(RuneActual, new Vector3(row, 6, 0), Quaternion.identity) as Transform;
                    _stateRunes[7] = _cR.gameObject;
                    _stateRunes[7].GetComponent<SpriteRenderer>().material = _glowMaterial;
                    _cR.name = RuneActual.name;
                }

                // State 8: Numbers[1] rises in column 1 and spawning pauses; states after 8 match
                // no branch and spawn nothing.
                if (_tutorialState == 8)
                {
                    row = -2;
                    rune = 1;

                    RuneActual = Numbers[rune];
                    RuneActual.GetComponent<Rigidbody2D>().gravityScale = -1;
                    Transform _cR = Instantiate(RuneActual, new Vector3(row, -6, 0), Quaternion.identity) as Transform;
                    _stateRunes[8] = _cR.gameObject;

                    _cR.name = RuneActual.name;

                    _tutorialPaused = true;
                }
                }
                
                
            }

            
            
            // While paused, the next spawn keeps being pushed one interval ahead every frame, so
            // after UnpauseTutorial the next rune waits a full interval instead of appearing at
            // once.
            if (_tutorialPaused)
            {
                nextSpawnTime = Time.time + speed * _speedModifier * _globalSpeedMultiplayer;
            }

            return;
        }
        else
        {
            // Leaving the tutorial puts its step back to -2, so a later tutorial starts from the
            // opening popup again.
            if (_tutorialState != -2)
            {
                _tutorialState = -2;
            }
            #region Boosts

            // Global spawn factor for this frame: _boost_15 is tested last and wins if both speed
            // boosts are set, giving 0.7; with neither, the base from SetGlobalSpeedMultiplayer
            // applies.
            if (!_boost_14 && !_boost_15)
            {
                _globalSpeedMultiplayer = _globalSpeedBase;
            }

            if (_boost_14)
            {
                _globalSpeedMultiplayer = 1.5f;
            }

            if (_boost_15)
            {
                _globalSpeedMultiplayer = 0.7f;
            }

            // _boost_11 raises the target total by half, for example 200 to 300; each side's
            // share, the progress percentage and the closing-drop check all follow the raised
            // value.
            if (_boost_11)
            {
                _dropMultiplayer = 1.5f;
            }
            else
            {
                _dropMultiplayer = 1f;
            }

            #endregion
            // ANIMATE MULTIPLAYER CHANGES

            #region Animation

            if (_multiplayerCurrentValue < GetCurrentBoost() - 0.05f)
            {
                // The shown multiplier moves 1 unit per second toward GetCurrentBoost, so going
                // from 1 to 2.5 takes about 1.5 seconds, and it snaps to the exact value once
                // within 0.05 either way.
                _multiplayerCurrentValue += Time.deltaTime;
            }
            else if (_multiplayerCurrentValue > GetCurrentBoost() + 0.05f)
            {
                _multiplayerCurrentValue -= Time.deltaTime;
            }
            else
            {
                _multiplayerCurrentValue = GetCurrentBoost();
            }


            // The label shows the percentage and its difference from 100 inside an NGUI colour
            // tag, then returns to the default colour: 1.5 shows 150% (+50%), while 0.7 shows 70%
            // (-30%), the minus coming from the number itself.
            if (_multiplayerCurrentValue > 1)
            {
                _currentBoostMultiplayerLabel.text = Mathf.RoundToInt(_multiplayerCurrentValue * 100) + "% ([73a149]+" +
                                                     (Mathf.RoundToInt(_multiplayerCurrentValue * 100) - 100) +
                                                     "%[ffffff])";
            }
            else if (_multiplayerCurrentValue < 1)
            {
                _currentBoostMultiplayerLabel.text = Mathf.RoundToInt(_multiplayerCurrentValue * 100) + "% ([ab3251]" +
                                                     (Mathf.RoundToInt(_multiplayerCurrentValue * 100) - 100) +
                                                     "%[ffffff])";
            }
            else
            {
                _currentBoostMultiplayerLabel.text = Mathf.RoundToInt(_multiplayerCurrentValue * 100) + "%";
            }

            // Steps the shown target toward levelDrop[lvl] * _dropMultiplayer by 100 while more
            // than 100 away, then by 10, then by 1, then snaps. From 0 to 450 it shows 100, 200,
            // 300, 400, then 410 to 440, then 441 to 449, then 450.
            if (_sumaDoZabalansowaniaCurrent <
                lmanager.levelDrop[lvl] * _dropMultiplayer - 100)
            {
                _sumaDoZabalansowaniaCurrent += 100;
            }
            else if (_sumaDoZabalansowaniaCurrent >
                     lmanager.levelDrop[lvl] * _dropMultiplayer + 100)
            {
                _sumaDoZabalansowaniaCurrent -= 100;
            }
            else if (_sumaDoZabalansowaniaCurrent <
                     lmanager.levelDrop[lvl] * _dropMultiplayer - 10)
            {
                _sumaDoZabalansowaniaCurrent += 10;
            }
            else if (_sumaDoZabalansowaniaCurrent >
                     lmanager.levelDrop[lvl] * _dropMultiplayer + 10)
            {
                _sumaDoZabalansowaniaCurrent -= 10;
            }
            else if (_sumaDoZabalansowaniaCurrent <
                     lmanager.levelDrop[lvl] * _dropMultiplayer - 1)
            {
                _sumaDoZabalansowaniaCurrent += 1;
            }
            else if (_sumaDoZabalansowaniaCurrent >
                     lmanager.levelDrop[lvl] * _dropMultiplayer + 1)
            {
                _sumaDoZabalansowaniaCurrent -= 1;
            }
            else
            {
                _sumaDoZabalansowaniaCurrent =
                    lmanager.levelDrop[lvl] * _dropMultiplayer;
            }

            // With a drop boost the label adds the raise over the plain target in a colour tag,
            // for example 300 (+100) for a target of 200 raised by half.
            if (_dropMultiplayer == 1)
            {
                _sumaLiczbLabel.text = "" + Mathf.RoundToInt(_sumaDoZabalansowaniaCurrent);
            }
            else
            {
                _sumaLiczbLabel.text = Mathf.RoundToInt(_sumaDoZabalansowaniaCurrent) + " ([73a149]+" +
                                       Mathf.RoundToInt(_sumaDoZabalansowaniaCurrent -
                                                        lmanager.levelDrop[lvl]) +
                                       "[ffffff])";
            }

            // While any slot shows the random-roll sprite, both labels read ??? instead of the
            // multiplier and the target.
            if (_slots[2].GetComponent<UISprite>().spriteName == _randomButtonSprite.name ||
                _slots[1].GetComponent<UISprite>().spriteName == _randomButtonSprite.name ||
                _slots[0].GetComponent<UISprite>().spriteName == _randomButtonSprite.name)
            {
                _currentBoostMultiplayerLabel.text = "???";
                _sumaLiczbLabel.text = "???";
            }

            #endregion
            
            // The hint light runs its own countdown and recolouring inside lightModifierUpdate.
            if (lightModifier)
            {
                lightModifierUpdate();
            }

            #region Buffy & Nerfy

            // Modifier icons drain as remaining time over full time; the effects themselves end
            // through their Invoke callbacks.
            if (slowed)
            {
                _slowBuffTimeLeft -= Time.deltaTime;
                _slowBuffIcon.GetComponent<UISprite>().fillAmount = _slowBuffTimeLeft / _slowBuffDuration;
            }

            if (speeded)
            {
                _speedBuffTimeLeft -= Time.deltaTime;
                _speedBuffIcon.GetComponent<UISprite>().fillAmount = _speedBuffTimeLeft / _speedBuffDuration;
            }
           

            #endregion

            // The lines cover Time.deltaTime * 2 of the remaining gap each frame, about 3 percent
            // at 60 frames per second, so they approach their targets gradually rather than
            // jumping.
            _lineTop.transform.position = Vector3.Lerp(_lineTop.transform.position, new Vector3(0f, _topYtargetPos, 0f), Time.deltaTime * 2);
            _lineBottom.transform.position = Vector3.Lerp(_lineBottom.transform.position, new Vector3(0f, _bottomYtargetPos, 0f), Time.deltaTime * 2);
            
            // The bar checks use the eased line positions, so a shrink only narrows the allowed
            // range as the lines move in.
            if ((gmanager.Bar).transform.position.y >= _lineTop.position.y + 0.03f && !_unbalanced && !shielded)
            {
                Unbalance();
            }
            if ((gmanager.Bar).transform.position.y <= _lineBottom.position.y - 0.03f && !_unbalanced && !shielded)
            {
                Unbalance();
            }
            if (extended)
            {
                _extendBuffTimeLeft -= Time.deltaTime;
                _extendBuffIcon.GetComponent<UISprite>().fillAmount = _extendBuffTimeLeft / _extendBuffDuration;
            }

            if (shrinked)
            {
                _shrinkBuffTimeLeft -= Time.deltaTime;
                _shrinkBuffIcon.GetComponent<UISprite>().fillAmount = _shrinkBuffTimeLeft / _shrinkBuffDuration;
            }

            if (frozen)
            {
                _freezeBuffTimeLeft -= Time.deltaTime;
                _freezeBuffIcon.GetComponent<UISprite>().fillAmount = _freezeBuffTimeLeft / _freezeBuffDuration;
            }

            if (shaking)
            {
                _shakeBuffTimeLeft -= Time.deltaTime;
                _shakeBuffIcon.GetComponent<UISprite>().fillAmount = _shakeBuffTimeLeft / _shakeBuffDuration;
            }

            if (shielded)
            {
                _shieldBuffTimeLeft -= Time.deltaTime;
                _shieldBuffIcon.GetComponent<UISprite>().fillAmount = _shieldBuffTimeLeft / _shieldBuffDuration;
            }


            // Normal levels follow the selected level and recompute each side's room every frame.
            // Static levels spawn nothing, keep both rooms at 0 and mark the closing drop as done,
            // which lets the end check pass once no rune is left.
            if (!_endless && !(gmanager._StaticLevel))
            {
                lvl = gmanager.currentLevelInt;                
                remainingRunesTop = lmanager.levelDrop[lvl] * _dropMultiplayer / 2 - spadnieteRunesTop;
                remainingRunesBottom = lmanager.levelDrop[lvl] * _dropMultiplayer / 2 - spadnieteRunesBottom;


            }
            else if (!_endless && (gmanager._StaticLevel))
            {
                lvl = 0;
                remainingRunesTop = 0;
                remainingRunesBottom = 0;
                spawning = false;
                _spawnedStars[4] = true;
            }
            // Endless mode starts from level index 0 once per play and each sub-level asks a
            // quarter of levelDrop per side, without the drop boost.
            if (_endless)
            {
                if (!_endlessStarted)
                {
                    _endlessStarted = true;
                    lvl = 0;
                }

                if (lvl == 50)
                {
                    lvl = 0;
                }

                remainingRunesTop = lmanager.levelDrop[lvl] / 4 - spadnieteRunesTop;
                remainingRunesBottom = lmanager.levelDrop[lvl] / 4 - spadnieteRunesBottom;

                // Both rooms must be exactly 0 to advance; the index then wraps from 49 back to 0,
                // the counters, the eased progress and the global factor reset, and ten boosts are
                // cleared.
                if (remainingRunesBottom == 0 && remainingRunesTop == 0)
                {
                    lvl = (lvl + 1) % 50;
                    progressCurrent = 0f;
                        _currentLevelSpecialDrop = lmanager.levelSpecialDropCurrent[lvl];
                    spadnieteRunesTop = spadnieteRunesBottom = 0;

                    SetGlobalSpeedMultiplayer(1);
                    
                    _boost_4 = _boost_8 = _boost_1 = _boost_5 = _boost_2 = _boost_12 = _boost_3 = _boost_6 = _boost_10 = _boost_13 = false;

                    // Every fifth sub-level forces one boost, using the same level-to-boost pairs
                    // that unlock boosts in the picker: 4 gives boost 4, 9 gives 8, 14 gives 1, 19
                    // gives 5, 24 gives 2, 29 gives 12, 34 gives 3, 39 gives 6 with a 1.3 global
                    // factor, 44 gives 10 and 49 gives 13.
                    if (lvl == 4)
                    {
                        _boost_4 = true;
                    }

                    if (lvl == 9)
                    {
                        _boost_8 = true;
                    }

                    if (lvl == 14)
                    {
                        _boost_1 = true;
                    }

                    if (lvl == 19)
                    {
                        _boost_5 = true;
                    }

                    if (lvl == 24)
                    {
                        _boost_2 = true;
                    }

                    if (lvl == 29)
                    {
                        _boost_12 = true;
                    }

                    if (lvl == 34)
                    {
                        _boost_3 = true;
                    }

                    if (lvl == 39)
                    {
                        _boost_6 = true;
                        SetGlobalSpeedMultiplayer(1.3f);
                    }

                    if (lvl == 44)
                    {
                        _boost_10 = true;
                    }

                    if (lvl == 49)
                    {
                        _boost_13 = true;
                    }


                }
            }
            
            // Spawn interval: 1.5 seconds, times 0.75 below level index 9 (read from
            // gmanager.currentLevelInt, not lvl), shortened to 1.4, 1.35 and 1.3 once finalScore
            // passes 40, 60 and 80 percent of the target. Level index 12 at 70 percent waits 1.35
            // seconds; under _boost_15 that becomes 0.945.
            float _tSpeed = 1f;
            if (gmanager.currentLevelInt < 9)
            {
                _tSpeed = 0.75f;
            }
            
            
            speed = 1.5f * _tSpeed;
            if (finalScore > lmanager.levelDrop[lvl] * _dropMultiplayer * 0.4f)
            {
                speed = 1.4f * _tSpeed;
            }
            if (finalScore > lmanager.levelDrop[lvl] * _dropMultiplayer * 0.6f)
            {
                speed = 1.35f * _tSpeed;
            }
            if (finalScore > lmanager.levelDrop[lvl] * _dropMultiplayer * 0.8f)
            {
                speed = 1.3f * _tSpeed;
            }
            
            // On normal levels stars are only ever added: each threshold lifts _starsFound by one
            // step and lights its HUD star, several can light in one frame, and stars 5 to 7 also
            // require _MasterMode.
            if (!(gmanager._StaticLevel))
            {

                if (finalScore >= lmanager.level1StarPoints[gmanager.currentLevelInt] && gmanager._starsFound < 1)
                {
                        gmanager._starsFound = 1;  
                    
                    gmanager._starsHud[0].ActivateStar();
                }

                if (finalScore >= lmanager.level2StarPoints[gmanager.currentLevelInt] && gmanager._starsFound < 2)
                {
                        gmanager._starsFound = 2;  
                    
                    gmanager._starsHud[1].ActivateStar();
                }


                if (finalScore >= lmanager.level3StarPoints[gmanager.currentLevelInt] && gmanager._starsFound < 3)
                {
                        gmanager._starsFound = 3; 
                    
                    gmanager._starsHud[2].ActivateStar();
                }

                if (finalScore >= lmanager.level4StarPoints[gmanager.currentLevelInt] && gmanager._starsFound < 4)
                {
                        gmanager._starsFound = 4; 
                    
                    gmanager._starsHud[3].ActivateStar();
                }

                if (finalScore >= lmanager.level5StarPoints[gmanager.currentLevelInt] && gmanager._MasterMode && gmanager._starsFound < 5)
                {
                        gmanager._starsFound = 5; 
                    
                    gmanager._starsHud[4].ActivateStar();
                }
                
                 if (finalScore >= lmanager.level6StarPoints[gmanager.currentLevelInt] && gmanager._MasterMode && gmanager._starsFound < 6)
                {
                        gmanager._starsFound = 6; 
                    
                    gmanager._starsHud[5].ActivateStar();
                }
                 if (finalScore >= lmanager.level7StarPoints[gmanager.currentLevelInt] && gmanager._MasterMode && gmanager._starsFound < 7)
                {
                        gmanager._starsFound = 7; 
                    
                    gmanager._starsHud[6].ActivateStar();
                }


            }
            else if (gmanager._StaticLevel && !gmanager.TheGameIsOver)
            {
                // Static levels show the running time once the start time is set, and only score
                // stars while the level balance is at 100; otherwise the star count is set to 0.
                if (_staticStartTime != 0)
                {
                    gmanager._timeLabel.text = gmanager.FormatTime(Time.time - _staticStartTime);
                }
                if (gmanager.overallLevelBalance == 100)
                {
                    
                    
                    // Time bonus: the whole seconds since the start, taken modulo 60, give (10 -
                    // seconds) * (static index + 1) while below 10. Three seconds on static index
                    // 2 gives 7 * 3 = 21; from 10 seconds on it is 0.
                    int _secs = (int) (Time.time - _staticStartTime) % 60;
                    
                    if (_secs < 10 && _staticStartTime != 0)
                    {
                        gmanager._timeBonus = Mathf.RoundToInt((10-_secs))*(gmanager.currentStaticInt+1);
                    }
                    else
                    {
                        gmanager._timeBonus = 0;
                    }
                    

                    //GENERATE STARS STATIC-------------------------------
                    //-----------------------------------------------------
                    //-----------------------------------------------------

                    if (finalScore + gmanager._timeBonus >=
                        lmanager.staticLevel1StarPoints[gmanager.currentStaticInt] && gmanager._starsFound < 1)
                    {
                        gmanager._starsFound = 1;

                        gmanager._starsStaticHud[0].ActivateStar();
                    }

                    // Unlike normal levels, a static star is taken back when score plus the
                    // shrinking time bonus falls below its threshold, so the count can drop while
                    // the seconds pass.
                    if (finalScore + gmanager._timeBonus <
                        lmanager.staticLevel1StarPoints[gmanager.currentStaticInt] && gmanager._starsFound == 1)
                    {
                        gmanager._starsFound = 0;

                        gmanager._starsStaticHud[0].ResetMe();
                    }

                    if (finalScore + gmanager._timeBonus >=
                        lmanager.staticLevel2StarPoints[gmanager.currentStaticInt] && gmanager._starsFound < 2)
                    {
                        gmanager._starsFound = 2;

                        gmanager._starsStaticHud[1].ActivateStar();
                    }

                    if (finalScore + gmanager._timeBonus <
                        lmanager.staticLevel2StarPoints[gmanager.currentStaticInt] && gmanager._starsFound == 2)
                    {
                        gmanager._starsFound = 1;

                        gmanager._starsStaticHud[1].ResetMe();
                    }

                    if (finalScore + gmanager._timeBonus >=
                        lmanager.staticLevel3StarPoints[gmanager.currentStaticInt] && gmanager._starsFound < 3)
                    {
                        gmanager._starsFound = 3;

                        gmanager._starsStaticHud[2].ActivateStar();
                    }

                    if (finalScore + gmanager._timeBonus <
                        lmanager.staticLevel3StarPoints[gmanager.currentStaticInt] && gmanager._starsFound == 3)
                    {
                        gmanager._starsFound = 2;

                        gmanager._starsStaticHud[2].ResetMe();
                    }
                }
                else
                {
                    gmanager._starsFound = 0;
                }
            }

            
            // Both labels are one-based versions of their zero-based indices.
            _debugTitle.text = _levelNumberLabel.text = (lvl+1).ToString();
            
            _staticLevelLabel.text = (gmanager.currentStaticInt+1).ToString();
            
            
            // PROGRESS
            
            int _progressMultiplayer = 30;
            int _progressAndScoreBouceMultipayler = 30;

            // Real progress is the spawned share of the target: 50 spawned out of 200 is 25
            // percent. Endless mode divides by half of levelDrop, the sum of its two quarter
            // shares.
            float _wartoscOsiagnieta = 0;

            if (!_endless)
            {
                _wartoscOsiagnieta = ((spadnieteRunesBottom + spadnieteRunesTop) / (lmanager.levelDrop[lvl]*_dropMultiplayer)) * 100;
            }
            else
            {
                _wartoscOsiagnieta = ((spadnieteRunesBottom + spadnieteRunesTop) / (lmanager.levelDrop[lvl]/2f*_dropMultiplayer)) * 100;
            }



            // Shown progress rises 150 percent per second while more than 10 behind and 30 per
            // second within 10, and never overshoots; if the real value falls, the shown one drops
            // to it at once.
            if (progressCurrent < _wartoscOsiagnieta - 10f)
            {
                progressCurrent += Time.deltaTime * (_progressMultiplayer * 5);
            }
            else if(progressCurrent < _wartoscOsiagnieta)
            {
                progressCurrent += Time.deltaTime * _progressMultiplayer;
            }

            if(progressCurrent > _wartoscOsiagnieta)
            {
                progressCurrent = _wartoscOsiagnieta;
            }

            // The shown score eases toward finalScore at the same rates, and follows a lower
            // finalScore at once.
            if (wynikCurrent < finalScore - 10f)
            {
                wynikCurrent += Time.deltaTime * (_progressAndScoreBouceMultipayler * 5);
            }
            else if(wynikCurrent < finalScore)
            {
                wynikCurrent += Time.deltaTime * _progressAndScoreBouceMultipayler;
            }

            if(wynikCurrent >= finalScore)
            {
                wynikCurrent = finalScore;
            }


            _staticScoreLabel.text = gmanager.scoreCounter.GetComponent<UILabel>().text = Mathf.RoundToInt(wynikCurrent).ToString();

            if (progressCurrent > 100f)
            {
                progressCurrent = 100f;
            }
            
            gmanager.balanceCounter.GetComponent<UILabel>().text = Mathf.RoundToInt(progressCurrent) + "%";
            
            // A normal level ends only after both rooms are used up and the closing drop has
            // spawned; spawning then stops, and GameOver(1) fires on the first frame without any
            // Rune-tagged object and before the game is already over.
            if (started && remainingRunesTop + remainingRunesBottom <= 0 && !_endless && _spawnedStars[4])
            {
                spawning = false;
                //After All drop waiting for all runes to score. 
                runes = GameObject.FindGameObjectsWithTag("Rune");
                if (runes.Length == 0 && !gmanager.TheGameIsOver)
                {

                    gmanager.GameOver(1);
                }
            }

            // Spawn tick. The normal interval is set first, so any early return below keeps the
            // normal pace unless that branch overrides nextSpawnTime itself.
            if (Time.time > nextSpawnTime && spawning == true)
            {
                nextSpawnTime = Time.time + speed * _speedModifier * _globalSpeedMultiplayer;

                // Random.Range with int bounds excludes the upper one, so the column is 1 to 4.
                rowR = UnityEngine.Random.Range(1, 5);

                // _boost_4: repeating the previous column in the burst moves one column right,
                // with 4 wrapping to 1. The tests are chained but at most one fires, because after
                // a move the column no longer equals the previous one.
                if (_boost_4)
                {
                    if (previousRowR == rowR && rowR == 1)
                    {
                        rowR = 2;
                    }

                    if (previousRowR == rowR && rowR == 2)
                    {
                        rowR = 3;
                    }
                    if (previousRowR == rowR && rowR == 3)
                    {
                        rowR = 4;
                    }
                    if (previousRowR == rowR && rowR == 4)
                    {
                        rowR = 1;
                    }
                }

                // _boost_5: redraws until the column differs from the last two in the burst, so
                // three spawns in a row use three different columns.
                if (_boost_5)
                {
                    while (previousRowR == rowR || previousPreviousRowR == rowR)
                    {
                        rowR = UnityEngine.Random.Range(1, 5);
                    }
                }

                // _boost_6: the column follows the burst count, giving columns 1, 2, 3 and 4 in
                // order.
                if (_boost_6)
                {
                    if (state == 0)
                    {
                        rowR = _topX + 1;
                    }

                    if (state == 1)
                    {
                        rowR = _bottomX + 1;
                    }
                }

                // Without a column boost a side never repeats its own last column: with the top
                // last in column 3, the draw repeats until it gives 1, 2 or 4.
                if (!_boost_4 && !_boost_5 && !_boost_6)
                {
                    if (state == 0)
                    {
                        while (_previousRowTop == rowR)
                        {
                            rowR = UnityEngine.Random.Range(1, 5);
                        }
                    }

                    if (state == 1)
                    {
                        while (_previousRowBottom == rowR)
                        {
                            rowR = UnityEngine.Random.Range(1, 5);
                        }

                    }
                }

                  

                // Column to x position: 1 to -2, 2 to -0.66, 3 to 0.66 and 4 to 2.
                if (rowR == 1 )
                {
                    row = -2f;
                }

                if (rowR == 2)
                {
                    row = -0.66f;
                }

                if (rowR == 3)
                {
                    row = 0.66f;
                }

                if (rowR == 4)
                {
                    row = 2f;
                }

                // Numbers 1 to lvl + 1 can be drawn; from level index 48 on that is 1 to 49.
                _currentMaxNumber= (lvl+2);
                
                if (lvl > 48)
                {
                    _currentMaxNumber = 50;
                }
                
                rune = UnityEngine.Random.Range(1, _currentMaxNumber);

                // From level index 25 on, the highest positive numbers turn into negative ones one
                // step per level: above index 24, 25 becomes 26; above 25, 24 becomes 27; and so
                // on until above 48, 1 becomes 50. At level index 30 a drawn 22 becomes 29, a
                // negative 4. _level30 or _boost_13 skips the remap.
                if (!_level30 && !_boost_13)
                {
                    if (lvl > 24 && rune == 25)
                    {
                        rune = 26;
                    }

                    if (lvl > 25 && rune == 24)
                    {
                        rune = 27;
                    }

                    if (lvl > 26 && rune == 23)
                    {
                        rune = 28;
                    }

                    if (lvl > 27 && rune == 22)
                    {
                        rune = 29;
                    }

                    if (lvl > 28 && rune == 21)
                    {
                        rune = 30;
                    }

                    if (lvl > 29 && rune == 20)
                    {
                        rune = 31;
                    }

                    if (lvl > 30 && rune == 19)
                    {
                        rune = 32;
                    }

                    if (lvl > 31 && rune == 18)
                    {
                        rune = 33;
                    }

                    if (lvl > 32 && rune == 17)
                    {
                        rune = 34;
                    }

                    if (lvl > 33 && rune == 16)
                    {
                        rune = 35;
                    }
                    if (lvl > 34 && rune == 15)
                    {
                        rune = 36;
                    }

                    if (lvl > 35 && rune == 14)
                    {
                        rune = 37;
                    }

                    if (lvl > 36 && rune == 13)
                    {
                        rune = 38;
                    }

                    if (lvl > 37 && rune == 12)
                    {
                        rune = 39;
                    }

                    if (lvl > 38 && rune == 11)
                    {
                        rune = 40;
                    }

                    if (lvl > 39 && rune == 10)
                    {
                        rune = 41;
                    }

                    if (lvl > 40 && rune == 9)
                    {
                        rune = 42;
                    }

                    if (lvl > 41 && rune == 8)
                    {
                        rune = 43;
                    }

                    if (lvl > 42 && rune == 7)
                    {
                        rune = 44;
                    }

                    if (lvl > 43 && rune == 6)
                    {
                        rune = 45;
                    }

                    if (lvl > 44 && rune == 5)
                    {
                        rune = 46;
                    }

                    if (lvl > 45 && rune == 4)
                    {
                        rune = 47;
                    }

                    if (lvl > 46 && rune == 3)
                    {
                        rune = 48;
                    }

                    if (lvl > 47 && rune == 2)
                    {
                        rune = 49;
                    }

                    if (lvl > 48 && rune == 1)
                    {
                        rune = 50;
                    }
                }


                // A 0 below level index 10 is kept at most once per _zeroTimeOut seconds and then
                // restarts that window; inside the window it is redrawn, and the redraw is
                // remapped again only when _level30 is off.
                if (rune == 0 && lvl < 10)
                {
                    if (Time.time > (_zeroTime + _zeroTimeOut))
                    {
                        _zeroTime = Time.time;
                    }
                    else
                    {
                        rune = UnityEngine.Random.Range(1, _currentMaxNumber);
                        if (!_level30)
                        {
                            if (lvl > 24 && rune == 25)
                            {
                                rune = 26;
                            }

                            if (lvl > 25 && rune == 24)
                            {
                                rune = 27;
                            }

                            if (lvl > 26 && rune == 23)
                            {
                                rune = 28;
                            }

                            if (lvl > 27 && rune == 22)
                            {
                                rune = 29;
                            }

                            if (lvl > 28 && rune == 21)
                            {
                                rune = 30;
                            }

                            if (lvl > 29 && rune == 20)
                            {
                                rune = 31;
                            }

                            if (lvl > 30 && rune == 19)
                            {
                                rune = 32;
                            }

                            if (lvl > 31 && rune == 18)
                            {
                                rune = 33;
                            }

                            if (lvl > 32 && rune == 17)
                            {
                                rune = 34;
                            }

                            if (lvl > 33 && rune == 16)
                            {
                                rune = 35;
                            }

                            if (lvl > 34 && rune == 15)
                            {
                                rune = 36;
                            }

                            if (lvl > 35 && rune == 14)
                            {
                                rune = 37;
                            }

                            if (lvl > 36 && rune == 13)
                            {
                                rune = 38;
                            }

                            if (lvl > 37 && rune == 12)
                            {
                                rune = 39;
                            }

                            if (lvl > 38 && rune == 11)
                            {
                                rune = 40;
                            }

                            if (lvl > 39 && rune == 10)
                            {
                                rune = 41;
                            }

                            if (lvl > 40 && rune == 9)
                            {
                                rune = 42;
                            }

                            if (lvl > 41 && rune == 8)
                            {
                                rune = 43;
                            }

                            if (lvl > 42 && rune == 7)
                            {
                                rune = 44;
                            }

                            if (lvl > 43 && rune == 6)
                            {
                                rune = 45;
                            }

                            if (lvl > 44 && rune == 5)
                            {
                                rune = 46;
                            }

                            if (lvl > 45 && rune == 4)
                            {
                                rune = 47;
                            }

                            if (lvl > 46 && rune == 3)
                            {
                                rune = 48;
                            }

                            if (lvl > 47 && rune == 2)
                            {
                                rune = 49;
                            }

                            if (lvl > 48 && rune == 1)
                            {
                                rune = 50;
                            }
                        }

                    }
                }

                // Numbers above 25 count as negative values of number minus 25, so 29 counts as 4
                // on the negative side.
                RuneActual = Numbers[rune];
                _runeWartosc = rune;
                _negative = false;
                if (_runeWartosc > 25)
                {
                    _runeWartosc -= 25;
                    _negative = true;
                }


                // Special-drop countdown. At most one special replaces the drawn rune per tick,
                // picked by the level's configured count and the countdown's current value once
                // progressCurrent passes that step's threshold. Specials count 0 toward the totals
                // except the 30 and 50 ones.
                if (_currentLevelSpecialDrop > 0)
                {
                    // Sequence 1001 drops upgradable indices 6, 7, 8 and 4 once progress passes
                    // 10, 20, 30 and 35 percent, and the countdown then stays at 0.
                    if (lmanager.levelSpecialDropCurrent[lvl] ==
                        1001)
                    {
                        if (progressCurrent > 10f && _currentLevelSpecialDrop == 1001)
                        {
                            RuneActual = SpecialUpgradableNumbers[6];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 1000;
                            _negative = false;
                        }
                        else if (progressCurrent > 20f && _currentLevelSpecialDrop == 1000)
                        {
                            RuneActual = SpecialUpgradableNumbers[7];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 999;
                            _negative = false;
                        }
                        else if (progressCurrent > 30f && _currentLevelSpecialDrop == 999)
                        {
                            RuneActual = SpecialUpgradableNumbers[8];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 998;
                            _negative = false;
                        }
                        else if (progressCurrent > 35f && _currentLevelSpecialDrop == 998)
                        {
                            RuneActual = SpecialUpgradableNumbers[4];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 0;
                            _negative = false;
                        }
                    }

                    // A count of 1 drops index 0 once progress passes 50 percent.
                    if (lmanager.levelSpecialDropCurrent[lvl] == 1 && progressCurrent > 50f &&
                        _currentLevelSpecialDrop == 1)
                    {

                        RuneActual = SpecialUpgradableNumbers[0];
                        _runeWartosc = 0;
                        _currentLevelSpecialDrop = 0;
                        _negative = false;
                    }

                    // A count of 2 drops index 0 past 33 percent and index 1 past 66. Because each
                    // step also needs the matching countdown value, a jump from 30 to 70 percent
                    // drops them on two consecutive ticks.
                    if (lmanager.levelSpecialDropCurrent[lvl] == 2)
                    {
                        if (progressCurrent > 33f && _currentLevelSpecialDrop == 2)
                        {
                            RuneActual = SpecialUpgradableNumbers[0];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 1;
                            _spawnedSpecials = 1;
                            _negative = false;
                        }
                        else if (progressCurrent > 66f && _currentLevelSpecialDrop == 1)
                        {
                            RuneActual = SpecialUpgradableNumbers[1];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 0;
                            _spawnedSpecials = 2;
                            _negative = false;
                        }
                    }

                    // A count of 3 drops index 0 past 25 percent, then a random index 0 to 3 past
                    // 50 and again past 75.
                    if (lmanager.levelSpecialDropCurrent[lvl] == 3)
                    {
                        if (progressCurrent > 25f && _currentLevelSpecialDrop == 3)
                        {
                            RuneActual = SpecialUpgradableNumbers[0];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 2;
                            _spawnedSpecials = 1;
                            _negative = false;
                        }
                        else if (progressCurrent > 50f && _currentLevelSpecialDrop == 2)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 4)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 1;
                            _spawnedSpecials = 2;
                            _negative = false;
                        }
                        else if (progressCurrent > 75f && _currentLevelSpecialDrop == 1)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 4)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 0;
                            _spawnedSpecials = 3;
                            _negative = false;
                        }
                    }

                    // A count of 4 drops index 0 past 20 percent, then a random index 0 to 5 past
                    // 40, 60 and 80.
                    if (lmanager.levelSpecialDropCurrent[lvl] == 4)
                    {
                        if (progressCurrent > 20f && _currentLevelSpecialDrop == 4)
                        {
                            RuneActual = SpecialUpgradableNumbers[0];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 3;
                            _spawnedSpecials = 1;
                            _negative = false;
                        }
                        else if (progressCurrent > 40f && _currentLevelSpecialDrop == 3)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 6)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 2;
                            _spawnedSpecials = 2;
                            _negative = false;
                        }
                        else if (progressCurrent > 60f && _currentLevelSpecialDrop == 2)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 6)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 1;
                            _spawnedSpecials = 3;
                            _negative = false;
                        }
                        else if (progressCurrent > 80f && _currentLevelSpecialDrop == 1)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 6)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 0;
                            _spawnedSpecials = 4;
                            _negative = false;
                        }
                    }

                    // Counts 5 to 10 use random indices 0 to 8 with one fixed index 0 somewhere in
                    // the sequence. Count 5 fires past 15, 30, 45, 60 and 75 percent, index 0 at
                    // 30.
                    if (lmanager.levelSpecialDropCurrent[lvl] == 5)
                    {
                        if (progressCurrent > 15f && _currentLevelSpecialDrop == 5)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 4;
                            _spawnedSpecials = 1;
                            _negative = false;
                        }
                        else if (progressCurrent > 30f && _currentLevelSpecialDrop == 4)
                        {
                            RuneActual = SpecialUpgradableNumbers[0];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 3;
                            _spawnedSpecials = 2;
                            _negative = false;
                        }
                        else if (progressCurrent > 45f && _currentLevelSpecialDrop == 3)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 2;
                            _spawnedSpecials = 3;
                            _negative = false;
                        }
                        else if (progressCurrent > 60f && _currentLevelSpecialDrop == 2)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 1;
                            _spawnedSpecials = 4;
                            _negative = false;
                        }
                        else if (progressCurrent > 75f && _currentLevelSpecialDrop == 1)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 0;
                            _spawnedSpecials = 5;
                            _negative = false;
                        }
                    }

                    // Count 6 fires past 10, 25, 45, 60, 75 and 85 percent, index 0 at 25.
                    if (lmanager.levelSpecialDropCurrent[lvl] == 6)
                    {
                        if (progressCurrent > 10f && _currentLevelSpecialDrop == 6)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 5;
                            _spawnedSpecials = 1;
                            _negative = false;
                        }
                        else if (progressCurrent > 25f && _currentLevelSpecialDrop == 5)
                        {
                            RuneActual = SpecialUpgradableNumbers[0];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 4;
                            _spawnedSpecials = 2;
                            _negative = false;
                        }
                        else if (progressCurrent > 45f && _currentLevelSpecialDrop == 4)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 3;
                            _spawnedSpecials = 3;
                            _negative = false;
                        }
                        else if (progressCurrent > 60f && _currentLevelSpecialDrop == 3)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 2;
                            _spawnedSpecials = 4;
                            _negative = false;
                        }
                        else if (progressCurrent > 75f && _currentLevelSpecialDrop == 2)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 1;
                            _spawnedSpecials = 5;
                            _negative = false;
                        }
                        else if (progressCurrent > 85f && _currentLevelSpecialDrop == 1)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 0;
                            _spawnedSpecials = 6;
                            _negative = false;
                        }
                    }

                    // Count 7 fires past 10, 20, 30, 40, 55, 70 and 80 percent, index 0 at 20.
                    if (lmanager.levelSpecialDropCurrent[lvl] == 7)
                    {
                        if (progressCurrent > 10f && _currentLevelSpecialDrop == 7)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 6;
                            _spawnedSpecials = 1;
                            _negative = false;
                        }
                        else if (progressCurrent > 20f && _currentLevelSpecialDrop == 6)
                        {
                            RuneActual = SpecialUpgradableNumbers[0];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 5;
                            _spawnedSpecials = 2;
                            _negative = false;
                        }
                        else if (progressCurrent > 30f && _currentLevelSpecialDrop == 5)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 4;
                            _spawnedSpecials = 3;
                            _negative = false;
                        }
                        else if (progressCurrent > 40f && _currentLevelSpecialDrop == 4)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 3;
                            _spawnedSpecials = 4;
                            _negative = false;
                        }
                        else if (progressCurrent > 55f && _currentLevelSpecialDrop == 3)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 2;
                            _spawnedSpecials = 5;
                            _negative = false;
                        }
                        else if (progressCurrent > 70f && _currentLevelSpecialDrop == 2)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 1;
                            _spawnedSpecials = 6;
                            _negative = false;
                        }
                        else if (progressCurrent > 80f && _currentLevelSpecialDrop == 1)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 0;
                            _spawnedSpecials = 7;
                            _negative = false;
                        }
                    }

                    // Count 8 fires past 8, 16, 36, 45, 55, 65, 75 and 85 percent, index 0 at 36.
                    if (lmanager.levelSpecialDropCurrent[lvl] == 8)
                    {
                        if (progressCurrent > 8f && _currentLevelSpecialDrop == 8)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 7;
                            _spawnedSpecials = 1;
                            _negative = false;
                        }
                        else if (progressCurrent > 16f && _currentLevelSpecialDrop == 7)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 6;
                            _spawnedSpecials = 2;
                            _negative = false;
                        }
                        else if (progressCurrent > 36f && _currentLevelSpecialDrop == 6)
                        {
                            RuneActual = SpecialUpgradableNumbers[0];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 5;
                            _spawnedSpecials = 3;
                            _negative = false;
                        }
                        else if (progressCurrent > 45f && _currentLevelSpecialDrop == 5)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 4;
                            _spawnedSpecials = 4;
                            _negative = false;
                        }
                        else if (progressCurrent > 55f && _currentLevelSpecialDrop == 4)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 3;
                            _spawnedSpecials = 5;
                            _negative = false;
                        }
                        else if (progressCurrent > 65f && _currentLevelSpecialDrop == 3)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 2;
                            _spawnedSpecials = 6;
                            _negative = false;
                        }
                        else if (progressCurrent > 75f && _currentLevelSpecialDrop == 2)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 1;
                            _spawnedSpecials = 7;
                            _negative = false;
                        }
                        else if (progressCurrent > 85f && _currentLevelSpecialDrop == 1)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 0;
                            _spawnedSpecials = 8;
                            _negative = false;
                        }
                    }

                    // Count 9 fires past 5, 12, 20, 30, 40, 50, 60, 70 and 80 percent, index 0 at
                    // 30.
                    if (lmanager.levelSpecialDropCurrent[lvl] == 9)
                    {
                        if (progressCurrent > 5f && _currentLevelSpecialDrop == 9)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 8;
                            _spawnedSpecials = 1;
                            _negative = false;
                        }
                        else if (progressCurrent > 12f && _currentLevelSpecialDrop == 8)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 7;
                            _spawnedSpecials = 2;
                            _negative = false;
                        }
                        else if (progressCurrent > 20f && _currentLevelSpecialDrop == 7)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 6;
                            _spawnedSpecials = 3;
                            _negative = false;
                        }
                        else if (progressCurrent > 30f && _currentLevelSpecialDrop == 6)
                        {
                            RuneActual = SpecialUpgradableNumbers[0];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 5;
                            _spawnedSpecials = 4;
                            _negative = false;
                        }
                        else if (progressCurrent > 40f && _currentLevelSpecialDrop == 5)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 4;
                            _spawnedSpecials = 5;
                            _negative = false;
                        }
                        else if (progressCurrent > 50f && _currentLevelSpecialDrop == 4)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 3;
                            _spawnedSpecials = 6;
                            _negative = false;
                        }
                        else if (progressCurrent > 60f && _currentLevelSpecialDrop == 3)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 2;
                            _spawnedSpecials = 7;
                            _negative = false;
                        }
                        else if (progressCurrent > 70f && _currentLevelSpecialDrop == 2)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 1;
                            _spawnedSpecials = 8;
                            _negative = false;
                        }
                        else if (progressCurrent > 80f && _currentLevelSpecialDrop == 1)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 0;
                            _spawnedSpecials = 9;
                            _negative = false;
                        }
                    }

                    // Count 10 without _level30 fires past 5, 12 and 20 percent and then every 10
                    // up to 90, index 0 at 30.
                    if (lmanager.levelSpecialDropCurrent[lvl] == 10 && !_level30)
                    {
                        if (progressCurrent > 5f && _currentLevelSpecialDrop == 10)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 9;
                            _spawnedSpecials = 1;
                            _negative = false;
                        }
                        else if (progressCurrent > 12f && _currentLevelSpecialDrop == 9)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 8;
                            _spawnedSpecials = 2;
                            _negative = false;
                        }
                        else if (progressCurrent > 20f && _currentLevelSpecialDrop == 8)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 7;
                            _spawnedSpecials = 3;
                            _negative = false;
                        }
                        else if (progressCurrent > 30f && _currentLevelSpecialDrop == 7)
                        {
                            RuneActual = SpecialUpgradableNumbers[0];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 6;
                            _spawnedSpecials = 4;
                            _negative = false;
                        }
                        else if (progressCurrent > 40f && _currentLevelSpecialDrop == 6)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 5;
                            _spawnedSpecials = 5;
                            _negative = false;
                        }
                        else if (progressCurrent > 50f && _currentLevelSpecialDrop == 5)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 4;
                            _spawnedSpecials = 6;
                            _negative = false;
                        }
                        else if (progressCurrent > 60f && _currentLevelSpecialDrop == 4)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 3;
                            _spawnedSpecials = 7;
                            _negative = false;
                        }
                        else if (progressCurrent > 70f && _currentLevelSpecialDrop == 3)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 2;
                            _spawnedSpecials = 8;
                            _negative = false;
                        }
                        else if (progressCurrent > 80f && _currentLevelSpecialDrop == 2)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 1;
                            _spawnedSpecials = 9;
                            _negative = false;
                        }
                        else if (progressCurrent > 90f && _currentLevelSpecialDrop == 1)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 0;
                            _spawnedSpecials = 10;
                            _negative = false;
                        }
                    }

                    // With _level30, count 10 mixes in SpecialNumbers[10], worth 30 on the
                    // positive side. Those steps also require a given side (state 0 or 1); while
                    // the side is wrong the step waits, and every later step waits with it because
                    // each needs the previous countdown value.
                    if (lmanager.levelSpecialDropCurrent[lvl] == 10 && _level30)
                    {
                        if (progressCurrent > 5f && _currentLevelSpecialDrop == 10 && state == 0)
                        {
                            RuneActual = SpecialNumbers[10];
                            _runeWartosc = 30;
                            _currentLevelSpecialDrop = 9;
                            _spawnedSpecials = 1;
                            _negative = false;
                        }
                        else if (progressCurrent > 10f && _currentLevelSpecialDrop == 9)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 8;
                            _spawnedSpecials = 2;
                            _negative = false;
                        }
                        else if (progressCurrent > 15f && _currentLevelSpecialDrop == 8 && state == 1)
                        {
                            RuneActual = SpecialNumbers[10];
                            _runeWartosc = 30;
                            _currentLevelSpecialDrop = 7;
                            _spawnedSpecials = 3;
                            _negative = false;
                        }
                        else if (progressCurrent > 30f && _currentLevelSpecialDrop == 7)
                        {
                            RuneActual = SpecialUpgradableNumbers[0];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 6;
                            _spawnedSpecials = 4;
                            _negative = false;
                        }
                        else if (progressCurrent > 35f && _currentLevelSpecialDrop == 6 && state == 0)
                        {
                            RuneActual = SpecialNumbers[10];
                            _runeWartosc = 30;
                            _currentLevelSpecialDrop = 5;
                            _spawnedSpecials = 5;
                            _negative = false;
                        }
                        else if (progressCurrent > 40f && _currentLevelSpecialDrop == 5)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 4;
                            _spawnedSpecials = 6;
                            _negative = false;
                        }
                        else if (progressCurrent > 50f && _currentLevelSpecialDrop == 4 && state == 1)
                        {
                            RuneActual = SpecialNumbers[10];
                            _runeWartosc = 30;
                            _currentLevelSpecialDrop = 3;
                            _spawnedSpecials = 7;
                            _negative = false;
                        }
                        else if (progressCurrent > 70f && _currentLevelSpecialDrop == 3)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 2;
                            _spawnedSpecials = 8;
                            _negative = false;
                        }
                        else if (progressCurrent > 80f && _currentLevelSpecialDrop == 2)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 1;
                            _spawnedSpecials = 9;
                            _negative = false;
                        }
                        else if (progressCurrent > 90f && _currentLevelSpecialDrop == 1)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 0;
                            _spawnedSpecials = 10;
                            _negative = false;
                        }
                    }

                    // Count 11 with _level30 adds, besides the 30 ones, two SpecialNumbers[11]
                    // drops worth 50 past 45 and 55 percent, each tied to a side.
                    if (lmanager.levelSpecialDropCurrent[lvl] == 11 && _level30)
                    {
                        if (progressCurrent > 5f && _currentLevelSpecialDrop == 11 && state == 0)
                        {
                            RuneActual = SpecialNumbers[10];
                            _runeWartosc = 30;
                            _currentLevelSpecialDrop = 10;
                            _spawnedSpecials = 1;
                            _negative = false;
                        }
                        else if (progressCurrent > 10f && _currentLevelSpecialDrop == 10)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 9;
                            _spawnedSpecials = 2;
                            _negative = false;
                        }
                        else if (progressCurrent > 15f && _currentLevelSpecialDrop == 9 && state == 1)
                        {
                            RuneActual = SpecialNumbers[10];
                            _runeWartosc = 30;
                            _currentLevelSpecialDrop = 8;
                            _spawnedSpecials = 3;
                            _negative = false;
                        }
                        else if (progressCurrent > 20f && _currentLevelSpecialDrop == 8)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 7;
                            _spawnedSpecials = 4;
                            _negative = false;
                        }
                        else if (progressCurrent > 25f && _currentLevelSpecialDrop == 7 && state == 0)
                        {
                            RuneActual = SpecialNumbers[10];
                            _runeWartosc = 30;
                            _currentLevelSpecialDrop = 6;
                            _spawnedSpecials = 5;
                            _negative = false;
                        }
                        else if (progressCurrent > 30f && _currentLevelSpecialDrop == 6)
                        {
                            RuneActual = SpecialUpgradableNumbers[0];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 5;
                            _spawnedSpecials = 6;
                            _negative = false;
                        }
                        else if (progressCurrent > 35f && _currentLevelSpecialDrop == 5 && state == 1)
                        {
                            RuneActual = SpecialNumbers[10];
                            _runeWartosc = 30;
                            _currentLevelSpecialDrop = 4;
                            _spawnedSpecials = 7;
                            _negative = false;
                        }
                        else if (progressCurrent > 40f && _currentLevelSpecialDrop == 4)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 3;
                            _spawnedSpecials = 8;
                            _negative = false;
                        }
                        else if (progressCurrent > 45f && _currentLevelSpecialDrop == 3 && state == 1)
                        {
                            RuneActual = SpecialNumbers[11];
                            _runeWartosc = 50;
                            _currentLevelSpecialDrop = 2;
                            _spawnedSpecials = 9;
                            _negative = false;
                        }
                        else if (progressCurrent > 50f && _currentLevelSpecialDrop == 2)
                        {
                            RuneActual = SpecialUpgradableNumbers[UnityEngine.Random.Range(0, 9)];
                            _runeWartosc = 0;
                            _currentLevelSpecialDrop = 1;
                            _spawnedSpecials = 10;
                            _negative = false;
                        }
                        else if (progressCurrent > 55f && _currentLevelSpecialDrop == 1 && state == 0)
                        {
                            RuneActual = SpecialNumbers[11];
                            _runeWartosc = 50;
                            _currentLevelSpecialDrop = 0;
                            _spawnedSpecials = 11;
                            _negative = false;
                        }
                    }
                }

                // A roll from 0 to 100: 71 to 85 under _boost_3 and 86 to 100 under _boost_12 swap
                // in a special worth 0, each about 15 in 101 per tick. It runs after the
                // countdown, so it overrides what the countdown chose.
                int _r = UnityEngine.Random.Range(0, 101);

                //balans
                if (_r > 70 && _r <= 85)
                {
                    if (_boost_3)
                    {
                        RuneActual = SpecialNumbers[1];
                        _runeWartosc = 0;
                        _negative = false;
                    }
                }

                //misteryk
                if (_r > 85 && _r <= 100)
                {
                    if (_boost_12)
                    {
                        RuneActual = SpecialNumbers[9];
                        _runeWartosc = 0;
                        _negative = false;
                    }
                }

                // Once the spawned sums reach the full target, one closing drop is due: the first
                // tick only sets a 0.6 second wait and returns, the next spawns SpecialNumbers[8]
                // with _lastSpawn set so it passes the room checks.
                if (spadnieteRunesBottom + spadnieteRunesTop >=
                    lmanager.levelDrop[lvl] * _dropMultiplayer * 1f)
                {
                    if (!_spawnedStars[4])
                    {
                        if (!_waitingToDropB)
                        {
                            _waitingToDropB = true;

                            nextSpawnTime = Time.time + 0.6f;
                            return;
                        }
                        else
                        {
                            RuneActual = SpecialNumbers[8];
                            _runeWartosc = 0;
                            _spawnedStars[4] = true;
                            _lastSpawn = true;
                            _negative = false;
                        }
                    }
                }

                // A top spawn needs room for the drawn sign: positives need top room, negatives
                // need bottom room. The closing drop always passes.
                if (state == 0)
                {
                    if ((!_negative && remainingRunesTop > 0) ||
                        (_negative && remainingRunesBottom > 0) || _lastSpawn)
                    {
                        // A value above the room left is clipped to it and the prefab swapped:
                        // needing 3 on top with a drawn positive 7 spawns Numbers[3] worth 3. The
                        // same clipping turns a 30 or 50 special into a plain number when the room
                        // is smaller.
                        if (!_negative && _runeWartosc > remainingRunesTop && remainingRunesTop > 0)
                        {
                            _runeWartosc = (int) remainingRunesTop;
                            RuneActual = Numbers[_runeWartosc];
                        }

                        if (_negative && _runeWartosc > remainingRunesBottom &&
                            remainingRunesBottom > 0)
                        {
                            _runeWartosc = (int) remainingRunesBottom;
                            RuneActual = Numbers[_runeWartosc + 25];
                        }


                        // Top spawns start at y 6 with gravity 1 and fall; gravity is set on the
                        // prefab just before Instantiate, and the clone is renamed to the prefab's
                        // name.
                        RuneActual.GetComponent<Rigidbody2D>().gravityScale = 1;
                        Transform _cR = Instantiate(RuneActual, new Vector3(row, 6, 0),
                            Quaternion.identity) as Transform;
                        _cR.name = RuneActual.name;

                        // Hidden runes are also skipped by the hint light.
                        if (_boost_1)
                        {
                            _cR.GetComponent<Rune>()._isHidden = true;
                        }

                        if (_boost_2)
                        {
                            _cR.GetComponent<SpriteRenderer>().material = _GreyScaleMaterial;
                        }

                        // _boost_10 gives each rune the random-colour material with a random first
                        // component of _HSLAAdjust between 0 and 1.
                        if (_boost_10)
                        {
                            _cR.GetComponent<SpriteRenderer>().material = _RandomColorMaterial;
                            _cR.GetComponent<SpriteRenderer>().material.SetVector("_HSLAAdjust", new Vector4(UnityEngine.Random.Range(0f, 1f), 0, 0, 0));
                        }

                        
                        
                        // With _item_1_active, an upgradable special spawned while
                        // _spawnedSpecials is even, from 2 to 10, is made present, so every second
                        // special of the countdown qualifies.
                        if (_item_1_active)
                        {
                            if(RuneActual == SpecialUpgradableNumbers[0] ||
                               RuneActual == SpecialUpgradableNumbers[1] ||
                               RuneActual == SpecialUpgradableNumbers[2] ||
                               RuneActual == SpecialUpgradableNumbers[3] ||
                               RuneActual == SpecialUpgradableNumbers[4] ||
                               RuneActual == SpecialUpgradableNumbers[5] ||
                               RuneActual == SpecialUpgradableNumbers[6] ||
                               RuneActual == SpecialUpgradableNumbers[7] ||
                               RuneActual == SpecialUpgradableNumbers[8] ||
                               RuneActual == SpecialUpgradableNumbers[9])
                            {
                                if (_spawnedSpecials == 2)
                                {
                                    _cR.GetComponent<Rune>().SetPresent();
                                }

                                if (_spawnedSpecials == 4)
                                {
                                    _cR.GetComponent<Rune>().SetPresent();
                                }

                                if (_spawnedSpecials == 6)
                                {
                                    _cR.GetComponent<Rune>().SetPresent();
                                }

                                if (_spawnedSpecials == 8)
                                {
                                    _cR.GetComponent<Rune>().SetPresent();
                                }

                                if (_spawnedSpecials == 10)
                                {
                                    _cR.GetComponent<Rune>().SetPresent();
                                }
                            }
                        }

                        // Only runes that are not present can show a first-drop popup.
                        if (_cR.GetComponent<Rune>() &&
                            _cR.GetComponent<Rune>()._isPresent == false)
                        {
                            CheckForSpecialPopup();
                        }


                        if (_boost_12 && RuneActual == SpecialNumbers[9])
                        {
                            _cR.GetComponent<Rune>().RandomWaga();
                        }
                        
                        if (_boost_13)
                        {
                            _cR.GetComponent<Rune>().MakeMeLotto();
                        }


                        // Top spawns add positives to the top sum and negatives to the bottom sum.
                        if (!_negative)
                        {
                            spadnieteRunesTop += _runeWartosc;
                        }
                        else
                        {
                            spadnieteRunesBottom += _runeWartosc;
                        }

                        _previousRowTop = rowR;

                        // Rooms are recomputed at once, so the next tick of the same burst sees
                        // the new room.
                        remainingRunesTop = lmanager.levelDrop[lvl] * _dropMultiplayer / 2 -
                                            spadnieteRunesTop;
                        remainingRunesBottom = lmanager.levelDrop[lvl] * _dropMultiplayer / 2 -
                                               spadnieteRunesBottom;

                        _thisTimeWaited = true;

                        // _boost_4 adds one more top spawn on the next frame before switching
                        // sides, remembering this column to avoid a repeat.
                        if (_boost_4 && _topX == 0)
                        {
                            _topX++;
                            _bottomX = 0;
                            previousRowR = rowR;
                            nextSpawnTime = Time.time + 0;
                            return;
                        }

                        // _boost_5 adds two more top spawns, remembering the first two columns so
                        // the third avoids both.
                        if (_boost_5 && _topX < 2)
                        {
                            if (_topX == 0)
                            {
                                previousRowR = rowR;
                            }

                            if (_topX == 1)
                            {
                                previousPreviousRowR = rowR;
                            }

                            _topX++;
                            _bottomX = 0;
                            nextSpawnTime = Time.time + 0;
                            return;
                        }

                        // _boost_6 adds three more top spawns, walking the columns in order.
                        if (_boost_6 && _topX < 3)
                        {
                            _topX++;
                            _bottomX = 0;
                            nextSpawnTime = Time.time + 0;
                            return;
                        }

                        // Burst finished: the history clears and the bottom spawns after the
                        // normal interval.
                        previousRowR = 0;
                        previousPreviousRowR = 0;
                        _topX = 0;
                        state = 1;
                        return;
                    }
                }

                // When the top has no room for the drawn sign it hands over to the bottom without
                // spawning. Right after a spawn that hand-over still costs one full interval;
                // otherwise the bottom is tried on the next frame.
                if (state == 0)
                {
                    if ((!_negative && remainingRunesTop == 0) || (_negative && remainingRunesBottom == 0))
                    {
                        state = 1;
                        previousRowR = 0;
                        previousPreviousRowR = 0;
                        nextSpawnTime = Time.time + 0;
                        if (_thisTimeWaited)
                        {
                            nextSpawnTime = Time.time + speed * _speedModifier * _globalSpeedMultiplayer;
                            _thisTimeWaited = false;
                        }

                        _topX = _bottomX = 0;
                        return;
                    }
                }

                // The bottom mirrors the top: y -6 with gravity -1 so runes rise, positives
                // needing bottom room and negatives top room.
                if (state == 1)
                {
                    if ((!_negative && remainingRunesBottom > 0) || (_negative && remainingRunesTop > 0) || _lastSpawn)
                    {
                        // Same clipping as on top, against the bottom room for positives and the
                        // top room for negatives.
                        if (!_negative && _runeWartosc > remainingRunesBottom && remainingRunesBottom > 0)
                        {
                            _runeWartosc = (int) remainingRunesBottom;
                            RuneActual = Numbers[_runeWartosc];
                        }

                        if (_negative && _runeWartosc > remainingRunesTop && remainingRunesTop > 0)
                        {
                            _runeWartosc = (int) remainingRunesTop;
                            RuneActual = Numbers[_runeWartosc + 25];
                        }


                        RuneActual.GetComponent<Rigidbody2D>().gravityScale = -1;
                        Transform _cR = Instantiate(RuneActual, new Vector3(row, -6f, 0),
                            Quaternion.identity) as Transform;
                        _cR.name = RuneActual.name;

                        if (_boost_1)
                        {
                            _cR.GetComponent<Rune>()._isHidden = true;
                        }

                        if (_boost_2)
                        {
                            _cR.GetComponent<SpriteRenderer>().material = _GreyScaleMaterial;
                        }

                        if (_boost_10)
                        {
                            _cR.GetComponent<SpriteRenderer>().material = _RandomColorMaterial;
                            _cR.GetComponent<SpriteRenderer>().material.SetVector("_HSLAAdjust", new Vector4(UnityEngine.Random.Range(0f, 1f), 0, 0, 0));
                        }

                        
                        
                        if (_item_1_active)
                        {
                            if(RuneActual == SpecialUpgradableNumbers[0] ||
                               RuneActual == SpecialUpgradableNumbers[1] ||
                               RuneActual == SpecialUpgradableNumbers[2] ||
                               RuneActual == SpecialUpgradableNumbers[3] ||
                               RuneActual == SpecialUpgradableNumbers[4] ||
                               RuneActual == SpecialUpgradableNumbers[5] ||
                               RuneActual == SpecialUpgradableNumbers[6] ||
                               RuneActual == SpecialUpgradableNumbers[7] ||
                               RuneActual == SpecialUpgradableNumbers[8] ||
                               RuneActual == SpecialUpgradableNumbers[9])
                            {
                                if (_spawnedSpecials == 2)
                                {
                                    _cR.GetComponent<Rune>().SetPresent();
                                }

                                if (_spawnedSpecials == 4)
                                {
                                    _cR.GetComponent<Rune>().SetPresent();
                                }

                                if (_spawnedSpecials == 6)
                                {
                                    _cR.GetComponent<Rune>().SetPresent();
                                }

                                if (_spawnedSpecials == 8)
                                {
                                    _cR.GetComponent<Rune>().SetPresent();
                                }

                                if (_spawnedSpecials == 10)
                                {
                                    _cR.GetComponent<Rune>().SetPresent();
                                }
                            }
                        }

                        if (_cR.GetComponent<Rune>() &&
                            _cR.GetComponent<Rune>()._isPresent == false)
                        {
                            CheckForSpecialPopup();
                        }


                        if (_boost_12 && RuneActual == SpecialNumbers[9])
                        {
                            _cR.GetComponent<Rune>().RandomWaga();
                        }
                        
                        if (_boost_13)
                        {
                            _cR.GetComponent<Rune>().MakeMeLotto();
                        }


                        // Bottom spawns add positives to the bottom sum and negatives to the top
                        // sum.
                        if (!_negative)
                        {
                            spadnieteRunesBottom += _runeWartosc;
                        }
                        else
                        {
                            spadnieteRunesTop += _runeWartosc;
                        }

                        remainingRunesTop = lmanager.levelDrop[lvl] * _dropMultiplayer / 2 -
                                            spadnieteRunesTop;
                        remainingRunesBottom = lmanager.levelDrop[lvl] * _dropMultiplayer / 2 -
                                               spadnieteRunesBottom;

                        _previousRowBottom = rowR;

                        _thisTimeWaited = true;

                        // Bottom bursts follow the same boost rules as top bursts and then hand
                        // over to the top.
                        if (_boost_4 && _bottomX == 0)
                        {
                            _bottomX++;
                            _topX = 0;
                            previousRowR = rowR;
                            nextSpawnTime = Time.time + 0;
                            return;
                        }

                        if (_boost_5 && _bottomX < 2)
                        {
                            if (_bottomX == 0)
                            {
                                previousRowR = rowR;
                            }

                            if (_bottomX == 1)
                            {
                                previousPreviousRowR = rowR;
                            }

                            _bottomX++;
                            _topX = 0;
                            nextSpawnTime = Time.time + 0;
                            return;
                        }

                        previousRowR = 0;
                        previousPreviousRowR = 0;

                        if (_boost_6 && _bottomX < 3)
                        {
                            _bottomX++;
                            _topX = 0;
                            previousRowR = rowR;
                            nextSpawnTime = Time.time + 0;
                            return;
                        }

                        _bottomX = 0;
                        state = 0;
                        return;
                    }
                }

                // Mirror of the top hand-over, switching back to the top side.
                if (state == 1)
                {
                    if ((!_negative && remainingRunesBottom == 0) || (_negative && remainingRunesTop == 0))
                    {
                        state = 0;
                        previousRowR = 0;
                        previousPreviousRowR = 0;
                        nextSpawnTime = Time.time + 0;
                        if (_thisTimeWaited)
                        {
                            nextSpawnTime = Time.time + speed * _speedModifier * _globalSpeedMultiplayer;
                            _thisTimeWaited = false;
                        }
                        _topX = _bottomX = 0;
                        return;
                    }
                }
            }
        }

        // Level selection, reached only while not spawning with the level list open and centring.
        // The centred item's name is parsed as the level index; a name that does not parse gives
        // 0.
        if (!spawning && gmanager.levelsPanel.gameObject.activeSelf && gmanager._activeLevels &&
            gmanager.levelsPanel.GetComponentInChildren<UICenterOnChild>().enabled)
        {
            if (gmanager.grid.GetComponent<UICenterOnChild>().centeredObject == null)
            {
                return;
            }
            
            gmanager.currentLevel = gmanager.grid.GetComponent<UICenterOnChild>().centeredObject.name;
            int.TryParse(gmanager.grid.GetComponentInChildren<UICenterOnChild>().centeredObject.name, out gmanager.currentLevelInt);

            if (!_endless)
            {
                lvl = gmanager.currentLevelInt;
            }

            // The start button is enabled first and disabled again below when the level's status
            // is -1 or lower; level index 0 is never checked.
            gmanager.startButton.gameObject.GetComponent<BoxCollider>().enabled = true;

            if (lvl != 0)
            {
                if (gmanager.GetComponent<levelManager>().levelStatus[lvl] > -1)
                {
                    gmanager.startButton.gameObject.GetComponent<BoxCollider>().enabled = true;
                    // The fade replays only when the centred level changes, to full opacity for
                    // playable levels and to 0.3 for blocked ones.
                    if (_lastLevelSelected != lvl)
                    {
                        StartButtonAnimation(1);
                    }
                }
                else
                {
                    gmanager.startButton.gameObject.GetComponent<BoxCollider>().enabled = false;
                    if (_lastLevelSelected != lvl)
                    {
                        StartButtonAnimation(0.3f);
                    }
                }
            }

            if (lvl == 0 && _lastLevelSelected != lvl)
            {
                StartButtonAnimation(1);
            }


            // Remembering the level stops the start button fade from replaying every frame.
            _lastLevelSelected = lvl;
        }
    }

    /// <summary>
    /// Shows each special type's first-drop popup once, half a second later, and records that in
    /// gmanager._lsm flags. It tests RuneActual, the prefab of the spawn just made.
    /// </summary>
    private void CheckForSpecialPopup()
    {
        
        float _delay = 0.5f;

        // Popup 101 belongs to the closing drop SpecialNumbers[8].
        if (RuneActual == SpecialNumbers[8] && gmanager._lsm._special_balance_ever_dropped == 0)
        {
            gmanager.GetComponent<trophyManager>().ShowPopupSpecialTotorial(101, _delay);
            gmanager._lsm._special_balance_ever_dropped = 1;       
        }
       
        
        if (RuneActual == SpecialUpgradableNumbers[0] && gmanager._lsm._special_0_ever_dropped == 0)
        {
            gmanager.GetComponent<trophyManager>().ShowPopupSpecialTotorial(0, _delay);
            gmanager._lsm._special_0_ever_dropped = 1;
        }
        
        // Upgraded variants have their own popup once the matching shop item is bought; on a first
        // drop with the item bought both the plain and the upgraded popup fire in one call.
        if (RuneActual == SpecialUpgradableNumbers[0] && smanager.itemPurchaseStatus[0] > 0 && gmanager._lsm._special_0_ever_dropped_upgraded == 0)
        {
            gmanager.GetComponent<trophyManager>().ShowPopupSpecialTotorial(8, _delay);
            gmanager._lsm._special_0_ever_dropped_upgraded = 1;
        }
        
        if (RuneActual == SpecialUpgradableNumbers[1] && smanager.itemPurchaseStatus[1] > 0 && gmanager._lsm._special_1_ever_dropped_upgraded == 0)
        {
            gmanager.GetComponent<trophyManager>().ShowPopupSpecialTotorial(9, _delay);
            gmanager._lsm._special_1_ever_dropped_upgraded = 1;
        }

        if (RuneActual == SpecialUpgradableNumbers[1] && gmanager._lsm._special_1_ever_dropped == 0)
        {
            gmanager.GetComponent<trophyManager>().ShowPopupSpecialTotorial(1, _delay);
            gmanager._lsm._special_1_ever_dropped = 1;
        }
        
        if (RuneActual == SpecialUpgradableNumbers[2] && gmanager._lsm._special_2_ever_dropped == 0)
        {
            gmanager.GetComponent<trophyManager>().ShowPopupSpecialTotorial(2, _delay);
            gmanager._lsm._special_2_ever_dropped = 1;
        }
        
        // Popup and flag numbers are not the array indices here: upgradable index 4 uses 3, index
        // 5 uses 4, index 3 uses 5, and indices 6 to 9 use 10 to 13.
        if (RuneActual == SpecialUpgradableNumbers[4] && gmanager._lsm._special_3_ever_dropped == 0)
        {
            gmanager.GetComponent<trophyManager>().ShowPopupSpecialTotorial(3, _delay);
            gmanager._lsm._special_3_ever_dropped = 1;
        }
        
        if (RuneActual == SpecialUpgradableNumbers[5] && gmanager._lsm._special_4_ever_dropped == 0)
        {
            gmanager.GetComponent<trophyManager>().ShowPopupSpecialTotorial(4, _delay);
            gmanager._lsm._special_4_ever_dropped = 1;
        }
        
        if (RuneActual == SpecialUpgradableNumbers[3] && gmanager._lsm._special_5_ever_dropped == 0)
        {
            gmanager.GetComponent<trophyManager>().ShowPopupSpecialTotorial(5, _delay);
            gmanager._lsm._special_5_ever_dropped = 1;
        }
        
        if (RuneActual == SpecialUpgradableNumbers[6] && gmanager._lsm._special_10_ever_dropped == 0)
        {
            gmanager.GetComponent<trophyManager>().ShowPopupSpecialTotorial(10, _delay);
            gmanager._lsm._special_10_ever_dropped = 1;
        }
        
        if (RuneActual == SpecialUpgradableNumbers[7] && gmanager._lsm._special_11_ever_dropped == 0)
        {
            gmanager.GetComponent<trophyManager>().ShowPopupSpecialTotorial(11, _delay);
            gmanager._lsm._special_11_ever_dropped = 1;
        }
        
        if (RuneActual == SpecialUpgradableNumbers[8] && gmanager._lsm._special_12_ever_dropped == 0)
        {
            gmanager.GetComponent<trophyManager>().ShowPopupSpecialTotorial(12, _delay);
            gmanager._lsm._special_12_ever_dropped = 1;
        }
        
        if (RuneActual == SpecialUpgradableNumbers[9] && gmanager._lsm._special_13_ever_dropped == 0)
        {
            gmanager.GetComponent<trophyManager>().ShowPopupSpecialTotorial(13, _delay);
            gmanager._lsm._special_13_ever_dropped = 1;
        }

        
        
    }

    /// <summary>
    /// Sets the start label's alpha to 0 and tweens it to the target over 0.2 seconds, so every
    /// call replays the fade from invisible.
    /// </summary>
    public void StartButtonAnimation(float _targetOpacity)
    {
        gmanager.startButton.GetComponent<UILabel>().color = new Color(gmanager.startButton.GetComponent<UILabel>().color.r, gmanager.startButton.GetComponent<UILabel>().color.g,gmanager.startButton.GetComponent<UILabel>().color.b, 0);
        TweenAlpha.Begin(gmanager.startButton.gameObject, 0.2f, _targetOpacity);
    }

    /// <summary>
    /// Same fade for the back label.
    /// </summary>
    public void BackButtonAnimation(float _targetOpacity)
    {
        gmanager.backButton.GetComponent<UILabel>().color = new Color(gmanager.backButton.GetComponent<UILabel>().color.r, gmanager.backButton.GetComponent<UILabel>().color.g, gmanager.backButton.GetComponent<UILabel>().color.b, 0);
        TweenAlpha.Begin(gmanager.backButton.gameObject, 0.2f, _targetOpacity);
    }


    /// <summary>
    /// Applies a spawn-interval factor for _time seconds. Above 1 counts as slowed, otherwise
    /// speeded; either one cancels both pending resets, so the two replace each other and a repeat
    /// call restarts the full duration.
    /// </summary>
    public void ChangeSpeedModifier(float _newModifier, float _time, int _id)
    {
        _speedModifier = _newModifier;

        if (_newModifier > 1f)
        {
            slowed = true;
            speeded = false;
            CancelInvoke("ResetSlowModifier");
            CancelInvoke("ResetSpeedModifier");
            Invoke("ResetSlowModifier", _time);

            RemoveFromBoostGrid(_speedBuffIcon);
            AddToBoostGrid(_slowBuffIcon);

            // _id selects the icon sprite of the item's level in the shop's slow or speed sprite
            // list.
            var _spriteComps = _slowBuffIcon.GetComponentsInChildren<UISprite>();

            foreach (UISprite _sprite in _spriteComps)
            {
                _sprite.spriteName = smanager._slowLevelSprites[_id].name;
            }

            // The icon countdown restarts at the full time.
            _slowBuffDuration = _slowBuffTimeLeft = _time;
        }
        else
        {
            slowed = false;
            speeded = true;
            CancelInvoke("ResetSpeedModifier");
            CancelInvoke("ResetSlowModifier");
            Invoke("ResetSpeedModifier", _time);
            AddToBoostGrid(_speedBuffIcon);
            RemoveFromBoostGrid(_slowBuffIcon);

            var _spriteComps = _speedBuffIcon.GetComponentsInChildren<UISprite>();
            foreach (UISprite _sprite in _spriteComps)
            {
                _sprite.spriteName = smanager._speedLevelSprites[_id].name;
            }

            _speedBuffDuration = _speedBuffTimeLeft = _time;
        }

        gmanager._sm.PlaySelectedSound(8);
        gmanager._sm.PlayLoopedSound(0);
    }

    /// <summary>
    /// Freeze for _time seconds: spawning stops, every Rune and RuneSpecial object with a Rune
    /// component freezes, and the pending StopStopModifier is cancelled first so a repeat freeze
    /// lasts its full time from now.
    /// </summary>
    public void StartStopModifier(float _time, Sprite _sprite)
    {
        
        CancelInvoke("StopStopModifier");
        spawning = false;

        var _spriteComps = _freezeBuffIcon.GetComponentsInChildren<UISprite>();

        foreach (UISprite _iconSprite in _spriteComps)
        {
            _iconSprite.spriteName = _sprite.name;
        }

        runes = GameObject.FindGameObjectsWithTag("Rune");
        for (int i = 0; i < runes.Length; i++)
        {
            if (runes[i].GetComponent<Rune>())
            {
                runes[i].GetComponent<Rune>().FreezeMe();
            }
        }

        GameObject[] runesSpecial = GameObject.FindGameObjectsWithTag("RuneSpecial");
        for (int i = 0; i < runesSpecial.Length; i++)
        {
            if (runesSpecial[i].GetComponent<Rune>())
            {
                runesSpecial[i].GetComponent<Rune>().FreezeMe();
            }
        }

        AddToBoostGrid(_freezeBuffIcon);
        frozen = true;

        _freezeBuffDuration = _freezeBuffTimeLeft = _time;
       

        Invoke("StopStopModifier", _time);
        gmanager._sm.PlaySelectedSound(8);
        gmanager._sm.PlayLoopedSound(0);
    }

    /// <summary>
    /// Ends a freeze: unfreezes every rune and removes the icon. Spawning and the frozen flag
    /// return only while the game is not over.
    /// </summary>
    void StopStopModifier()
    {
        GameObject[] runes = GameObject.FindGameObjectsWithTag("Rune");
        for (int i = 0; i < runes.Length; i++)
        {
            if (runes[i].GetComponent<Rune>())
            {
                runes[i].GetComponent<Rune>().UnfreezeMe();
            }
        }

        GameObject[] runesSpecial = GameObject.FindGameObjectsWithTag("RuneSpecial");
        for (int i = 0; i < runesSpecial.Length; i++)
        {
            if (runesSpecial[i].GetComponent<Rune>())
            {
                runesSpecial[i].GetComponent<Rune>().UnfreezeMe();
            }
        }

        RemoveFromBoostGrid(_freezeBuffIcon);

        if (!gmanager.TheGameIsOver)
        {
            frozen = false;
            spawning = true;
            
            if (!gmanager.TheGameIsOver && spawning)
            {
                gmanager._sm.PlaySelectedSound(8);
            }
        }

        // Looped sound 0 stops only when no modifier flag remains.
        if (!lightModifier && !slowed && !speeded && !extended && !shrinked && !frozen && !shielded && !shaking)
        {
            gmanager._sm.StopLoopedSound(0);
        }
    }

    /// <summary>
    /// Ends a speed-up: clears both speed flags, sets the factor back to 1 and removes the icon.
    /// Restart also calls it.
    /// </summary>
    void ResetSpeedModifier()
    {
        slowed = false;
        speeded = false;

        _speedModifier = 1;
                
        RemoveFromBoostGrid(_speedBuffIcon);

        if (!gmanager.TheGameIsOver && !gmanager.TheGameIsOver && spawning)
        {
            gmanager._sm.PlaySelectedSound(8);
        }

        if (!lightModifier && !slowed && !speeded && !extended && !shrinked && !frozen && !shielded && !shaking)
        {
            gmanager._sm.StopLoopedSound(0);
        }
    }

    /// <summary>
    /// Ends a slow-down the same way; ChangeSpeedModifier cancels its pending call when a speed-up
    /// starts.
    /// </summary>
    void ResetSlowModifier()
    {
        slowed = false;
        speeded = false;

        _speedModifier = 1;
        
            
        RemoveFromBoostGrid(_slowBuffIcon);
        
        if (!gmanager.TheGameIsOver && !gmanager.TheGameIsOver && spawning)
        {
            gmanager._sm.PlaySelectedSound(8);
        }

        if (!lightModifier && !slowed && !speeded && !extended && !shrinked && !frozen && !shielded && !shaking)
        {
            gmanager._sm.StopLoopedSound(0);
        }
    }


    /// <summary>
    /// Restart's reset for extend and shrink: clears both flags and icons and returns the line
    /// targets to the defaults.
    /// </summary>
    void ResetExtendModifier()
    {
        extended = false;
        shrinked = false;

       
        RemoveFromBoostGrid(_extendBuffIcon);
        RemoveFromBoostGrid(_shrinkBuffIcon);

        _topYtargetPos = _topUnbalanceValue;
        _bottomYtargetPos = _bottomUnbalanceValue;
        
        if (!gmanager.TheGameIsOver && !gmanager.TheGameIsOver && spawning)
        {
            gmanager._sm.PlaySelectedSound(8);
        }

        if (!lightModifier && !slowed && !speeded && !extended && !shrinked && !frozen && !shielded && !shaking)
        {
            gmanager._sm.StopLoopedSound(0);
        }
    }

    /// <summary>
    /// Starts the hint light for _time seconds. No Invoke is scheduled; lightModifierUpdate counts
    /// _lightModifierTime down and ends it.
    /// </summary>
    public void AddLightModifier(float _time)
    {
        _lightModifierTime = _time;
        lightModifier = true;

        AddToBoostGrid(_lightBuffIcon);

        _lightBuffDuration = _lightBuffTimeLeft = _time;

        var _spriteComps = _lightBuffIcon.GetComponentsInChildren<UISprite>();
        foreach (UISprite _sprite in _spriteComps)
        {
            // The icon shows the level in itemPurchaseStatus[2], or level 0 when that is -1.
            if (smanager.itemPurchaseStatus[2] != -1)
            {
                _sprite.spriteName = smanager._hintLevelSprites[smanager.itemPurchaseStatus[2]].name;
            }
            else
            {
                _sprite.spriteName = smanager._hintLevelSprites[0].name;
            }
        }

        gmanager._sm.PlaySelectedSound(8);
        gmanager._sm.PlayLoopedSound(0);
    }

    /// <summary>
    /// Undoes the hint colouring: full tint on every Rune and RuneSpecial object and, unless
    /// _boost_2 controls the material, the default material.
    /// </summary>
    void ResetLightModifier()
    {
        RemoveFromBoostGrid(_lightBuffIcon);

        lightModifier = false;

        runes = GameObject.FindGameObjectsWithTag("Rune");
        for (int i = 0; i < runes.Length; i++)
        {
            runes[i].GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1f);
            if (!_boost_2)
            {
                runes[i].GetComponent<SpriteRenderer>().material = _defaultMaterial;
            }
        }

        GameObject[] runesSpecial = GameObject.FindGameObjectsWithTag("RuneSpecial");
        for (int i = 0; i < runesSpecial.Length; i++)
        {
            SpriteRenderer _runeSprite = runesSpecial[i].GetComponent<SpriteRenderer>();
            _runeSprite.color = new Color(255, 255, 255, 1f);
            if (!_boost_2)
            {
                _runeSprite.material = _defaultMaterial;
            }
        }

        if (!gmanager.TheGameIsOver && !gmanager.TheGameIsOver && spawning)
        {
            gmanager._sm.PlaySelectedSound(8);
        }

        if (!lightModifier && !slowed && !speeded && !extended && !shrinked && !frozen && !shielded && !shaking)
        {
            gmanager._sm.StopLoopedSound(0);
        }
    }

    /// <summary>
    /// Shakes the bar for _time seconds; a repeat call cancels the pending reset so the full time
    /// restarts. The icon level comes from itemPurchaseStatus[11], with -1 meaning level 0.
    /// </summary>
    public void AddShakeModifier(float _time)
    {
        shaking = true;
        
        gmanager._sm.PlaySelectedSound(8);
        gmanager._sm.PlayLoopedSound(0);
        
        CancelInvoke("ResetShakeModifier");
        Invoke("ResetShakeModifier", _time);
        
        
        AddToBoostGrid(_shakeBuffIcon);

        gmanager._bar.StartShaking(_time);

        _shakeBuffDuration = _shakeBuffTimeLeft = _time;

        var _spriteComps = _shakeBuffIcon.GetComponentsInChildren<UISprite>();
        foreach (UISprite _sprite in _spriteComps)
        {
            if (smanager.itemPurchaseStatus[11] != -1)
            {
                _sprite.spriteName = smanager._upgradable11LevelSprites[smanager.itemPurchaseStatus[11]].name;
            }
            else
            {
                _sprite.spriteName = smanager._upgradable11LevelSprites[0].name;
            }
        }
    }

    /// <summary>
    /// Ends the shake, checks the shared sound, removes the icon and stops the bar shaking.
    /// </summary>
    void ResetShakeModifier()
    {
        shaking = false;

        if (!gmanager.TheGameIsOver && !gmanager.TheGameIsOver && spawning)
        {
            gmanager._sm.PlaySelectedSound(8);
        }

        if (!lightModifier && !slowed && !speeded && !extended && !shrinked && !frozen && !shielded && !shaking)
        {
            gmanager._sm.StopLoopedSound(0);
        }
        
        RemoveFromBoostGrid(_shakeBuffIcon);
        gmanager._bar.StopShaking();
    }

    /// <summary>
    /// Shield for _time seconds: while shielded, the limit-line checks in Update cannot call
    /// Unbalance. A repeat call restarts the time; the icon level comes from
    /// itemPurchaseStatus[10].
    /// </summary>
    public void AddShieldModifier(float _time)
    {
        shielded = true;
        
        gmanager._sm.PlaySelectedSound(8);
        gmanager._sm.PlayLoopedSound(0);
        
        CancelInvoke("ResetShieldModifier");
        Invoke("ResetShieldModifier", _time);
        
        AddToBoostGrid(_shieldBuffIcon);

        _shieldBuffDuration = _shieldBuffTimeLeft = _time;

        var _spriteComps = _shieldBuffIcon.GetComponentsInChildren<UISprite>();
        foreach (UISprite _sprite in _spriteComps)
        {
            if (smanager.itemPurchaseStatus[10] != -1)
            {
                _sprite.spriteName = smanager._upgradable10LevelSprites[smanager.itemPurchaseStatus[10]].name;
            }
            else
            {
                _sprite.spriteName = smanager._upgradable10LevelSprites[0].name;
            }
        }
        
        gmanager._bar.StartShield(_time);
    }

    /// <summary>
    /// Ends the shield, checks the shared sound, removes the icon and stops the bar's shield.
    /// </summary>
    void ResetShieldModifier()
    {
        shielded = false;

        if (!gmanager.TheGameIsOver && !gmanager.TheGameIsOver && spawning)
        {
            gmanager._sm.PlaySelectedSound(8);
        }

        if (!lightModifier && !slowed && !speeded && !extended && !shrinked && !frozen && !shielded && !shaking)
        {
            gmanager._sm.StopLoopedSound(0);
        }
        
        RemoveFromBoostGrid(_shieldBuffIcon);
        gmanager._bar.StopShield();
    }

    /// <summary>
    /// Hint light per frame. Specials dim and glow while the balances differ and show normally when
    /// equal. Every other rune, except the listed object names, hidden ones and ones tinted red, is
    /// dimmed by default and shown normally only if it can level the balances alone or together
    /// with one more rune moving the same way.
    /// </summary>
    public void lightModifierUpdate()
    {
        if (lightModifier)
        {
            _lightModifierTime -= Time.deltaTime;
            if (_lightModifierTime <= 0)
            {
                ResetLightModifier();
                lightModifier = false;
            }
            else
            {

                GameObject[] runesSpecial = GameObject.FindGameObjectsWithTag("RuneSpecial");
                for (int i = 0; i < runesSpecial.Length; i++)
                {
                    SpriteRenderer _runeSprite = runesSpecial[i].GetComponent<SpriteRenderer>();
                    if ((gmanager.topBalance != gmanager.bottomBalance))
                    {
                        _runeSprite.color = _notActiveDuringLight;
                        if (!_boost_2)
                        {
                            _runeSprite.material = _glowMaterial;
                        }
                    }
                    else
                    {
                        _runeSprite.color = _activeDuringLight;

                        if (!_boost_2)
                        {
                            _runeSprite.material = _defaultMaterial;
                        }
                    }
                }

                runes = GameObject.FindGameObjectsWithTag("Rune");
                for (int i = 0; i < runes.Length; i++)
                {
                    // These object names are left untouched by the hint.
                    if (runes[i].gameObject.name == "103(Clone)" || runes[i].gameObject.name == "102" ||
                        runes[i].gameObject.name == "104" || runes[i].gameObject.name == "106" ||
                        runes[i].gameObject.name == "112" || runes[i].gameObject.name == "113" ||
                        runes[i].gameObject.name == "114(Clone)" || runes[i].gameObject.name == "115(Clone)")
                        continue;

                    Rune _r = runes[i].GetComponent<Rune>();

                    if (_r._isHidden)
                    {
                        continue;
                    }
                    
                    Rigidbody2D _rigibody = runes[i].GetComponent<Rigidbody2D>();
                    SpriteRenderer _runeSprite = runes[i].GetComponent<SpriteRenderer>();

                    if (_runeSprite.color == Color.red)
                    {
                        continue;
                    }

                    _runeSprite.color = _notActiveDuringLight;
                    if (!_boost_2)
                    {
                        _runeSprite.material = _glowMaterial;
                    }

                    // Rising runes (gravity -1) are judged against top minus bottom for positives
                    // and bottom minus top for negatives. With top 12 and bottom 5 the difference
                    // is 7: a rising positive 7 lights up alone, and a rising positive 3 lights up
                    // together with a rising positive 4.
                    if (_rigibody.gravityScale == -1)
                    {
                        if ((gmanager.topBalance > gmanager.bottomBalance && !_r._isNegative) ||
                            (gmanager.bottomBalance > gmanager.topBalance && _r._isNegative))
                        {
                            if ((_r.runePoints == gmanager.topBalance - gmanager.bottomBalance && !_r._isNegative) ||
                                (_r.runePoints == gmanager.bottomBalance - gmanager.topBalance && _r._isNegative))
                            {
                                _runeSprite.color = _activeDuringLight;
                                if (!_boost_2)
                                {
                                    _runeSprite.material = _defaultMaterial;
                                }
                            }
                            else if (_r.runePoints < (gmanager.topBalance - gmanager.bottomBalance) && !_r._isNegative)
                            {
                                // The pair search scans all Rune objects again with the same
                                // exclusions and lights both runes of every pair that sums to the
                                // difference; only positive runes take part in pairs.
                                GameObject[] _otherRunes = GameObject.FindGameObjectsWithTag("Rune");
                                for (int j = 0; j < _otherRunes.Length; j++)
                                {
                                    SpriteRenderer _tRS = _otherRunes[j].GetComponent<SpriteRenderer>();
                                    Rune _otherRune = _otherRunes[j].GetComponent<Rune>();
                                    Rigidbody2D _tRB = _otherRunes[j].GetComponent<Rigidbody2D>();

                                    if (_otherRunes[j].gameObject.name == "103(Clone)" || _otherRunes[j].gameObject.name == "102" ||
                                        _otherRunes[j].gameObject.name == "104" || _otherRunes[j].gameObject.name == "106" ||
                                        _otherRunes[j].gameObject.name == "112" || _otherRunes[j].gameObject.name == "113" ||
                                        _otherRunes[j].gameObject.name == "114(Clone)" ||
                                        _otherRunes[j].gameObject.name == "115(Clone)")
                                        continue;

                                    if (_tRS.color == Color.red)
                                    {
                                        continue;
                                    }

                                    if (_tRB.gravityScale == -1)
                                    {
                                        if ((_otherRune.runePoints < (gmanager.topBalance - gmanager.bottomBalance) &&
                                             _otherRunes[j].gameObject != _r.gameObject) && !_otherRune._isNegative)
                                        {
                                            if ((_otherRune.runePoints + _r.runePoints) ==
                                                (gmanager.topBalance - gmanager.bottomBalance))
                                            {
                                                _runeSprite.color = _tRS.color = _activeDuringLight;
                                                if (!_boost_2)
                                                {
                                                    _tRS.material = _runeSprite.material = _defaultMaterial;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Once its side's condition matched, a rune skips the balanced step
                            // below whether or not it lit up.
                            continue;
                        }
                    }

                    // Falling runes (gravity 1) mirror this, using bottom minus top for positives
                    // and top minus bottom for negatives.
                    if (_rigibody.gravityScale == 1)
                    {
                        if ((gmanager.bottomBalance > gmanager.topBalance && !_r._isNegative) ||
                            (gmanager.topBalance > gmanager.bottomBalance && _r._isNegative))
                        {
                            if ((_r.runePoints == gmanager.bottomBalance - gmanager.topBalance && !_r._isNegative) ||
                                (_r.runePoints == gmanager.topBalance - gmanager.bottomBalance && _r._isNegative))
                            {
                                _runeSprite.color = _activeDuringLight;
                                if (!_boost_2)
                                {
                                    _runeSprite.material = _defaultMaterial;
                                }
                            }
                            else if ((runes[i].GetComponent<Rune>().runePoints <
                                      (gmanager.bottomBalance - gmanager.topBalance)) && !_r._isNegative)
                            {
                                GameObject[] _otherRunes = GameObject.FindGameObjectsWithTag("Rune");
                                for (int j = 0; j < _otherRunes.Length; j++)
                                {
                                    SpriteRenderer _tRS = _otherRunes[j].GetComponent<SpriteRenderer>();
                                    Rune _otherRune = _otherRunes[j].GetComponent<Rune>();
                                    Rigidbody2D _tRB = _otherRunes[j].GetComponent<Rigidbody2D>();

                                    if (_otherRunes[j].gameObject.name == "103(Clone)" || _otherRunes[j].gameObject.name == "102" ||
                                        _otherRunes[j].gameObject.name == "104" || _otherRunes[j].gameObject.name == "106" ||
                                        _otherRunes[j].gameObject.name == "112" || _otherRunes[j].gameObject.name == "113" ||
                                        _otherRunes[j].gameObject.name == "114(Clone)" ||
                                        _otherRunes[j].gameObject.name == "115(Clone)")
                                        continue;

                                    if (_tRS.color == Color.red)
                                    {
                                        continue;
                                    }

                                    if (_tRB.gravityScale == 1)
                                    {
                                        if ((_otherRune.runePoints < (gmanager.bottomBalance - gmanager.topBalance) &&
                                             _otherRunes[j].gameObject != _r.gameObject) && !_otherRune._isNegative)
                                        {
                                            if ((_otherRune.runePoints + _r.runePoints) ==
                                                (gmanager.bottomBalance - gmanager.topBalance))
                                            {
                                                _runeSprite.color = _tRS.color = _activeDuringLight;
                                                if (!_boost_2)
                                                {
                                                    _tRS.material = _runeSprite.material = _defaultMaterial;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            continue;
                        }
                    }

                    // With equal balances every remaining rune shows normally.
                    if (gmanager.bottomBalance == gmanager.topBalance)
                    {
                        if (!_boost_2)
                        {
                            _runeSprite.material = _defaultMaterial;
                        }

                        _runeSprite.color = _activeDuringLight;
                    }
                }

                // The icon drains only on frames where the light keeps running.
                _lightBuffTimeLeft -= Time.deltaTime;
                _lightBuffIcon.GetComponent<UISprite>().fillAmount = _lightBuffTimeLeft / _lightBuffDuration;
            }
        }
    }

    /// <summary>
    /// Returns the spawner to its pre-play state: clears counters, flags and sums, destroys every
    /// Rune and RuneSpecial object, ends the speed and extend modifiers, clears boosts and the buff
    /// grid, and reloads the special-drop countdown.
    /// </summary>
    public void Restart()
    {
        _boostsAreRandom = false;
        
        _waitingToDropB = false;
        _endlessStarted = false;
        _lastDropCounter = 0.5f;
        gmanager._timeBonus = 0;
        _boostsContainer.SetActive(false);

        spadnieteRunesBottom = spadnieteRunesTop = 0;
        spawning = false;
        
        _spawnedStars = new bool[5];

        _lastSpawn = false;
        _spawnedSpecials = 0;

        runes = GameObject.FindGameObjectsWithTag("Rune");
        for (int i = 0; i < runes.Length; i++)
        {
            Destroy(runes[i]);
        }

        GameObject[] runesSpecial = GameObject.FindGameObjectsWithTag("RuneSpecial");
        for (int i = 0; i < runesSpecial.Length; i++)
        {
            Destroy(runesSpecial[i]);
        }

        runes = null;


        score = 0;
        finalScore = 0;

        state = 0;



        previousRowR = 0;
        previousPreviousRowR = 0;
        
        spadnieteRunesBottom = 0;
        spadnieteRunesTop = 0;
        remainingRunesBottom = remainingRunesTop = 0;
        _bottomX = 0;
        _topX = 0;

        progressCurrent = 0;
        wynikCurrent = 0;


        lightModifier = false;
        
        // Spawning is already false here, so these resets skip their sound.
        ResetSlowModifier();
        ResetSpeedModifier();
        ResetExtendModifier();
        Debug.Log("lvl = " + lvl);
        // lvl 999 reads the countdown of level index 0 instead of indexing with 999.
        if (lvl != 999)
        {
            _currentLevelSpecialDrop = lmanager.levelSpecialDropCurrent[lvl];
        }
        else
        {
            _currentLevelSpecialDrop = lmanager.levelSpecialDropCurrent[0];
        }



        ResetAllBoosts();

        SetGlobalSpeedMultiplayer(1);

        _unbalanced = false;

        frozen = false;

        _namesContainer.SetActive(false);

        _level30 = false;

        _luckyDrawCount = 0;

        // The shown multiplier is set straight to GetCurrentBoost after the boosts and the speed
        // factor were cleared, so it starts at its new value without easing.
        _multiplayerCurrentValue = GetCurrentBoost();

        bshits = 0;
        bhits = 0;
        bhits_combo = 0;
        speedhits = 0;
        slowhits = 0;
        enlargehits = 0;
        freezehits = 0;
        hinthits = 0;


        // Also stops the bar's shield and shake effects.
        RemoveAllFromBoostGrid();
    }

    /// <summary>
    /// Doubles the score multiplier for _speedBonusTime seconds; a repeat call cancels the pending
    /// stop and restarts the full time.
    /// </summary>
    public void StartSpeedBonus()
    {
        _speedBonus = true;
        CancelInvoke("StopSpeedBonus");
        Invoke("StopSpeedBonus", _speedBonusTime);
    }

    public void StopSpeedBonus()
    {
        _speedBonus = false;
    }

    #region Boosts

    /// <summary>
    /// Clears every boost and item flag and all three slots, redraws the slots, and shows the
    /// repeat-last button only when levelStatus[4] is above 2 and the random button only when more
    /// than one boost is unlocked.
    /// </summary>
    public void ResetAllBoosts()
    {
        _boost_1 =
            _boost_2 =
                _boost_3 =
                    _boost_4 =
                        _boost_5 =
                            _boost_6 =
                                _boost_7 =
                                    _boost_8 =
                                        _boost_9 =
                                            _boost_10 =
                                                _boost_11 =
                                                    _boost_12 =
                                                        _boost_13 =
                                                            _boost_14 =
                                                                _boost_15 = false;

        _item_1_active = _item_2_active = _item_3_active = _item_4_active = _item_5_active = false;

        _slot_a_boost = _slot_b_boost = _slot_c_boost = 0;

        _slotAname.text = _slotBname.text = _slotCname.text = "";
        _boostSlotA.spriteName = _boostSlotB.spriteName = _boostSlotC.spriteName = _boostBaseSprite.name;

        SetupBoostSlots();

        if (lmanager.levelStatus[4] > 2)
        {
            _lastUsedContainerLast.SetActive(true);
        }
        else
        {
            _lastUsedContainerLast.SetActive(false);
        }

        if (NumberOfUnlockedBoosts() > 1)
        {
            _lastUsedContainerRandom.SetActive(true);
        }
        else
        {
            _lastUsedContainerRandom.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes each picker icon's lock and new markers and reports whether any boost is marked
    /// new. A boost unlocks once levelStatus of its level is above 2: id 4 at level index 4; 8 and
    /// 11 at 9; 1 at 14; 5 at 19; 2, 9 and 14 at 24; 12 and 15 at 29; 3 at 34; 6 at 39; 10 at 44;
    /// 13 at 49. A first unlock marks it new and saves.
    /// </summary>
    bool CheckForNewItem()
    {
        for (int i = 0; i < _boosts.Length; i++)
        {
            int _boostID = 0;
            int.TryParse(_boosts[i].name, out _boostID);
            UISprite _boostIcon = _boosts[i].GetComponent<UISprite>();
            BoxCollider _boostBoxCollider = _boosts[i].GetComponent<BoxCollider>();
            // Child 0 is the lock overlay and is shown again here before the unlock tests decide.
            _boostIcon.transform.GetChild(0).gameObject.SetActive(true);
            _boostBoxCollider.enabled = true;


            if (_boostID == 4)
            {
                if (lmanager.levelStatus[4] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    // Icon sprites sit at 5 + id in the shop's item sprites, the same offset
                    // SetBoost uses for slot sprites.
                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 8)
            {
                if (lmanager.levelStatus[9] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 11)
            {
                if (lmanager.levelStatus[9] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 1)
            {
                if (lmanager.levelStatus[14] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 5)
            {
                if (lmanager.levelStatus[19] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 2)
            {
                if (lmanager.levelStatus[24] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 9)
            {
                if (lmanager.levelStatus[24] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 14)
            {
                if (lmanager.levelStatus[24] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 12)
            {
                if (lmanager.levelStatus[29] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 15)
            {
                if (lmanager.levelStatus[29] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 3)
            {
                if (lmanager.levelStatus[34] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 6)
            {
                if (lmanager.levelStatus[39] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 10)
            {
                if (lmanager.levelStatus[44] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 13)
            {
                if (lmanager.levelStatus[49] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostUnlockStatus[_boostID] == 1)
            {
                _boostIcon.transform.GetChild(0).gameObject.SetActive(false);//sprite locka
                _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
            }
            
            if (_newBoostElement[_boostID] == 1)
            {
                _boostIcon.transform.GetChild(1).gameObject.SetActive(true);//sprite nowe
            }
            else
            {
                _boostIcon.transform.GetChild(1).gameObject.SetActive(false);//sprite nowe
            }
        }


        // Any marked entry across all 20 counts as new.
        bool _tAreNewItems = false;

        for (int i = 0; i < _newBoostElement.Length; i++)
        {
            if (_newBoostElement[i] == 1)
            {
                _tAreNewItems = true;
            }
        }

        return _tAreNewItems;
    }

    /// <summary>
    /// Draws the three slots: new-boost markers on all slots when CheckForNewItem reports any, the
    /// earn sprite with child 1 while a slot is locked (levelStatus[4], [14] or [29] at 0 or below,
    /// which also hides the marker), and _itemSprites[12] when unlocked but empty. A filled slot
    /// keeps its boost sprite.
    /// </summary>
    public void SetupBoostSlots()
    {
        _slots[0].transform.GetChild(2).gameObject.SetActive(false);
        _slots[1].transform.GetChild(2).gameObject.SetActive(false);
        _slots[2].transform.GetChild(2).gameObject.SetActive(false);

        if (CheckForNewItem())
        {
            _slots[0].transform.GetChild(2).gameObject.SetActive(true);
            _slots[1].transform.GetChild(2).gameObject.SetActive(true);
            _slots[2].transform.GetChild(2).gameObject.SetActive(true);
        }

        if (_slot_a_boost == 0 && lmanager.levelStatus[4] <= 0)
        {
            _slots[0].transform.GetChild(1).gameObject.SetActive(true);
            _slots[0].GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[21].name; //slot_earn
            _slots[0].transform.GetChild(2).gameObject.SetActive(false);
        }
        if (_slot_b_boost == 0 && lmanager.levelStatus[14] <= 0)
        {
            _slots[1].transform.GetChild(1).gameObject.SetActive(true);
            _slots[1].GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[21].name; //slot_earn
            _slots[1].transform.GetChild(2).gameObject.SetActive(false);
        }
        if (_slot_c_boost == 0 && lmanager.levelStatus[29] <= 0)
        {
            _slots[2].transform.GetChild(1).gameObject.SetActive(true);
            _slots[2].GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[21].name; //slot_earn
            _slots[2].transform.GetChild(2).gameObject.SetActive(false);
        }


        if (lmanager.levelStatus[4] > 0 && _slot_a_boost == 0)
        {
            _slots[0].GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[12].name;
            _slots[0].transform.GetChild(1).gameObject.SetActive(false);
        }
        if (lmanager.levelStatus[14] > 0 && _slot_b_boost == 0)
        {
            _slots[1].GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[12].name;
            _slots[1].transform.GetChild(1).gameObject.SetActive(false);
        }
        if (lmanager.levelStatus[29] > 0 && _slot_c_boost == 0)
        {
            _slots[2].GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[12].name;
            _slots[2].transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the picker for one slot. A locked slot shows its lock message and stops. If the
    /// picker is open it closes and empty slots return to the base sprite; otherwise the slot's
    /// current boost is removed and the picker opens with this slot drawn open.
    /// </summary>
    public void OpenSlot(GameObject _currentSlot)
    {
        _boostsAreRandom = false;
        
        // Assigned before the lock test, so SetBoost and RemoveBoost act on this slot afterwards
        // even when it is locked.
        _currentBoostSlot = _currentSlot;
        if (_currentSlot.name == "a" && lmanager.levelStatus[4] < 1)
        {
            _lsm.ItemLocked5();
            return;
        }

        if (_currentSlot.name == "b" && lmanager.levelStatus[14] < 1)
        {
            _lsm.ItemLocked15();
            return;
        }

        if (_currentSlot.name == "c" && lmanager.levelStatus[29] < 1)
        {
            _lsm.ItemLocked30();
            return;
        }

        // The picker icons are rebuilt first so the open or close step works on current slot
        // contents.
        SetupBoostsContainer();

        if (_boostsContainer.activeSelf)
        {
            _boostsContainer.SetActive(false);
            if (lmanager.levelStatus[4] > 2)
            {
                _lastUsedContainerLast.SetActive(true);
            }

            if (NumberOfUnlockedBoosts() > 1)
            {
                _lastUsedContainerRandom.SetActive(true);
            }

            if (_currentSlot.GetComponent<UISprite>().spriteName == _boostOpenSprite.name)
            {
                _currentSlot.GetComponent<UISprite>().spriteName = _boostBaseSprite.name;
            }

            if (_slot_a_boost == 0)
            {
                _boostSlotA.GetComponent<UISprite>().spriteName = _boostBaseSprite.name;
            }

            if (_slot_b_boost == 0)
            {
                _boostSlotB.GetComponent<UISprite>().spriteName = _boostBaseSprite.name;
            }

            if (_slot_c_boost == 0)
            {
                _boostSlotC.GetComponent<UISprite>().spriteName = _boostBaseSprite.name;
            }

            SetupBoostSlots();
            return;
        }
        else
        {
            // Opening a filled slot removes its boost first, so picking again replaces it.
            if (_currentSlot.name == "a" && _slot_a_boost != 0)
            {
                RemoveBoost(_slot_a_boost);
            }

            if (_currentSlot.name == "b" && _slot_b_boost != 0)
            {
                RemoveBoost(_slot_b_boost);
            }

            if (_currentSlot.name == "c" && _slot_c_boost != 0)
            {
                RemoveBoost(_slot_c_boost);
            }


            _boostsContainer.SetActive(true);
            _lastUsedContainerLast.SetActive(false);
            _lastUsedContainerRandom.SetActive(false);
            _currentSlot.GetComponent<UISprite>().spriteName = _boostOpenSprite.name;
        }

        if (_currentSlot.GetComponent<UISprite>().spriteName == _boostBaseSprite.name)
        {
            _currentSlot.GetComponent<UISprite>().spriteName = _boostOpenSprite.name;
        }
        _boostsContainer.SetActive(true);

        _namesContainer.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the picker: lock and new markers as in CheckForNewItem, then alpha 0.3 with input
    /// off for boosts already in a slot and for boosts that conflict with one. 4, 5 and 6 exclude
    /// each other, 2 and 10 exclude each other, 14 and 15 exclude each other. Id 7 can fill several
    /// slots and an icon named kwiat is never dimmed.
    /// </summary>
    void SetupBoostsContainer()
    {
        SetupBoostSlots();

        for (int i = 0; i < _boosts.Length; i++)
        {
            int _boostID = 0;
            int.TryParse(_boosts[i].name, out _boostID);
            UISprite _boostIcon = _boosts[i].GetComponent<UISprite>();
            BoxCollider _boostBoxCollider = _boosts[i].GetComponent<BoxCollider>();
            _boostIcon.transform.GetChild(0).gameObject.SetActive(true); 
            _boostBoxCollider.enabled = true;
            
            if (_boostID == 4)
            {
                if (lmanager.levelStatus[4] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 8)
            {
                if (lmanager.levelStatus[9] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 11)
            {
                if (lmanager.levelStatus[9] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 1)
            {
                if (lmanager.levelStatus[14] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 5)
            {
                if (lmanager.levelStatus[19] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 2)
            {
                if (lmanager.levelStatus[24] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 9)
            {
                if (lmanager.levelStatus[24] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 14)
            {
                if (lmanager.levelStatus[24] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 12)
            {
                if (lmanager.levelStatus[29] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 15)
            {
                if (lmanager.levelStatus[29] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 3)
            {
                if (lmanager.levelStatus[34] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 6)
            {
                if (lmanager.levelStatus[39] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 10)
            {
                if (lmanager.levelStatus[44] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }

            if (_boostID == 13)
            {
                if (lmanager.levelStatus[49] > 2 && _boostUnlockStatus[_boostID] == 0)
                {
                    _boostUnlockStatus[_boostID] = 1;
                    _newBoostElement[_boostID] = 1;

                    _boostIcon.spriteName = smanager._itemSprites[5 + _boostID].name;
                    _boostIcon.transform.GetChild(0).gameObject.SetActive(false);

                    _lsm.SaveStatus();
                }
            }
            if (_boostUnlockStatus[_boostID] == 1)
            {
                _boostIcon.transform.GetChild(0).gameObject.SetActive(false);//sprite locka
            }
            
            if (_newBoostElement[_boostID] == 1)
            {
                _boostIcon.transform.GetChild(1).gameObject.SetActive(true);//sprite nowe
            }
            else
            {
                _boostIcon.transform.GetChild(1).gameObject.SetActive(false);//sprite nowe
            }

            // Alpha is reset first so the dimming reflects only the current slots.
            _boostIcon.color = new Color(_boostIcon.color.r, _boostIcon.color.g, _boostIcon.color.b, 1f);
            if (_boostID != 7)
            {
                if ((_boostID == _slot_a_boost || _boostID == _slot_b_boost || _boostID == _slot_c_boost))
                {
                    if (_boostIcon.spriteName != "kwiat")
                    {
                        _boostIcon.color = new Color(_boostIcon.color.r, _boostIcon.color.g, _boostIcon.color.b, 0.3f);
                        _boostBoxCollider.enabled = false;
                    }
                }
            }

            if (_slot_a_boost == 4 || _slot_b_boost == 4 || _slot_c_boost == 4)
            {
                if (_boostID == 5 || _boostID == 6)
                {
                    if (_boostIcon.spriteName != "kwiat")
                    {
                        _boostIcon.color = new Color(_boostIcon.color.r, _boostIcon.color.g, _boostIcon.color.b, 0.3f);
                        _boostBoxCollider.enabled = false;
                    }
                }
            }

            if (_slot_a_boost == 5 || _slot_b_boost == 5 || _slot_c_boost == 5)
            {
                if (_boostID == 4 || _boostID == 6)
                {
                    if (_boostIcon.spriteName != "kwiat")
                    {
                        _boostIcon.color = new Color(_boostIcon.color.r, _boostIcon.color.g, _boostIcon.color.b, 0.3f);
                        _boostBoxCollider.enabled = false;
                    }
                }
            }

            if (_slot_a_boost == 6 || _slot_b_boost == 6 || _slot_c_boost == 6)
            {
                if (_boostID == 5 || _boostID == 4)
                {
                    if (_boostIcon.spriteName != "kwiat")
                    {
                        _boostIcon.color = new Color(_boostIcon.color.r, _boostIcon.color.g, _boostIcon.color.b, 0.3f);
                        _boostBoxCollider.enabled = false;
                    }
                }
            }

            if (_slot_a_boost == 10 || _slot_b_boost == 10 || _slot_c_boost == 10)
            {
                if (_boostID == 2)
                {
                    if (_boostIcon.spriteName != "kwiat")
                    {
                        _boostIcon.color = new Color(_boostIcon.color.r, _boostIcon.color.g, _boostIcon.color.b, 0.3f);
                        _boostBoxCollider.enabled = false;
                    }
                }
            }

            if (_slot_a_boost == 2 || _slot_b_boost == 2 || _slot_c_boost == 2)
            {
                if (_boostID == 10)
                {
                    if (_boostIcon.spriteName != "kwiat")
                    {
                        _boostIcon.color = new Color(_boostIcon.color.r, _boostIcon.color.g, _boostIcon.color.b, 0.3f);
                        _boostBoxCollider.enabled = false;
                    }
                }
            }

            if (_slot_a_boost == 14 || _slot_b_boost == 14 || _slot_c_boost == 14)
            {
                if (_boostID == 15)
                {
                    if (_boostIcon.spriteName != "kwiat")
                    {
                        _boostIcon.color = new Color(_boostIcon.color.r, _boostIcon.color.g, _boostIcon.color.b, 0.3f);
                        _boostBoxCollider.enabled = false;
                    }
                }
            }

            if (_slot_a_boost == 15 || _slot_b_boost == 15 || _slot_c_boost == 15)
            {
                if (_boostID == 14)
                {
                    if (_boostIcon.spriteName != "kwiat")
                    {
                        _boostIcon.color = new Color(_boostIcon.color.r, _boostIcon.color.g, _boostIcon.color.b, 0.3f);
                        _boostBoxCollider.enabled = false;
                    }
                }
            }

            if (_boostID == 7)
            {
                if (_boostIcon.spriteName != "kwiat")
                {
                    _boostBoxCollider.enabled = true;
                }
            }
        }
        
        
        // The new markers are drawn once per rebuild; replacing the array with zeros clears them
        // for the next one.
        _newBoostElement = new int[20];
    }    

    /// <summary>
    /// Clears one boost flag, empties the slot named by _currentBoostSlot and rebuilds the picker,
    /// so callers pass that slot's own id.
    /// </summary>
    void RemoveBoost(int _boostID)
    {
        if (_boostID == 1)
        {
            _boost_1 = false;
        }

        if (_boostID == 2)
        {
            _boost_2 = false;
        }

        if (_boostID == 3)
        {
            _boost_3 = false;
        }

        if (_boostID == 4)
        {
            _boost_4 = false;
        }

        if (_boostID == 5)
        {
            _boost_5 = false;
        }

        if (_boostID == 6)
        {
            _boost_6 = false;
        }

        if (_boostID == 7)
        {
            _boost_7 = false;
        }

        if (_boostID == 8)
        {
            _boost_8 = false;
        }

        if (_boostID == 9)
        {
            _boost_9 = false;
        }

        if (_boostID == 10)
        {
            _boost_10 = false;
        }

        if (_boostID == 11)
        {
            _boost_11 = false;
        }

        if (_boostID == 12)
        {
            _boost_12 = false;
        }

        if (_boostID == 13)
        {
            _boost_13 = false;
        }

        if (_boostID == 14)
        {
            _boost_14 = false;
        }

        if (_boostID == 15)
        {
            _boost_15 = false;
        }


        if (_currentBoostSlot.name == "a")
        {
            _slot_a_boost = 0;
        }

        if (_currentBoostSlot.name == "b")
        {
            _slot_b_boost = 0;
        }

        if (_currentBoostSlot.name == "c")
        {
            _slot_c_boost = 0;
        }

        SetupBoostsContainer();
    }

    /// <summary>
    /// Counts unlocked boosts with the same level table; level 9 unlocks two and level 24 three, so
    /// the result ranges from 0 to 14.
    /// </summary>
    private int NumberOfUnlockedBoosts()
    {
        List<int> _unlockedBoosts = new List<int>();
        if (lmanager.levelStatus[4] > 2)
        {
            _unlockedBoosts.Add(4);
        }

        if (lmanager.levelStatus[9] > 2)
        {
            _unlockedBoosts.Add(8);
        }

        if (lmanager.levelStatus[9] > 2)
        {
            _unlockedBoosts.Add(11);
        }

        if (lmanager.levelStatus[14] > 2)
        {
            _unlockedBoosts.Add(1);
        }

        if (lmanager.levelStatus[19] > 2)
        {
            _unlockedBoosts.Add(5);
        }

        if (lmanager.levelStatus[24] > 2)
        {
            _unlockedBoosts.Add(2);
        }

        if (lmanager.levelStatus[24] > 2)
        {
            _unlockedBoosts.Add(9);
        }

        if (lmanager.levelStatus[24] > 2)
        {
            _unlockedBoosts.Add(14);
        }

        if (lmanager.levelStatus[29] > 2)
        {
            _unlockedBoosts.Add(12);
        }

        if (lmanager.levelStatus[29] > 2)
        {
            _unlockedBoosts.Add(15);
        }

        if (lmanager.levelStatus[34] > 2)
        {
            _unlockedBoosts.Add(3);
        }

        if (lmanager.levelStatus[39] > 2)
        {
            _unlockedBoosts.Add(6);
        }

        if (lmanager.levelStatus[44] > 2)
        {
            _unlockedBoosts.Add(10);
        }

        if (lmanager.levelStatus[49] > 2)
        {
            _unlockedBoosts.Add(13);
        }

        return _unlockedBoosts.Count;
    }

    /// <summary>
    /// Fills each unlocked slot with a random unlocked boost. After each pick, the pick and its
    /// conflicts leave the pool, so later slots get neither duplicates nor conflicting boosts, and
    /// a slot is skipped once the pool is empty. Each filled slot then shows the random-roll sprite
    /// with a 0.6 second spin and ??? as its name.
    /// </summary>
    public void SetRandomBoosts()
    {
        // A re-roll first drops the column boosts of the previous roll, else SetBoost's safeguard turns the new one off.
        _boost_4 = _boost_5 = _boost_6 = false;
        List<int> _unlockedBoosts = new List<int>();

        if (lmanager.levelStatus[4] > 2)
        {
            _unlockedBoosts.Add(4);
        }

        if (lmanager.levelStatus[9] > 2)
        {
            _unlockedBoosts.Add(8);
        }

        if (lmanager.levelStatus[9] > 2)
        {
            _unlockedBoosts.Add(11);
        }

        if (lmanager.levelStatus[14] > 2)
        {
            _unlockedBoosts.Add(1);
        }

        if (lmanager.levelStatus[19] > 2)
        {
            _unlockedBoosts.Add(5);
        }

        if (lmanager.levelStatus[24] > 2)
        {
            _unlockedBoosts.Add(2);
        }

        if (lmanager.levelStatus[24] > 2)
        {
            _unlockedBoosts.Add(9);
        }

        if (lmanager.levelStatus[24] > 2)
        {
            _unlockedBoosts.Add(14);
        }

        if (lmanager.levelStatus[29] > 2)
        {
            _unlockedBoosts.Add(12);
        }

        if (lmanager.levelStatus[29] > 2)
        {
            _unlockedBoosts.Add(15);
        }

        if (lmanager.levelStatus[34] > 2)
        {
            _unlockedBoosts.Add(3);
        }

        if (lmanager.levelStatus[39] > 2)
        {
            _unlockedBoosts.Add(6);
        }

        if (lmanager.levelStatus[44] > 2)
        {
            _unlockedBoosts.Add(10);
        }

        if (lmanager.levelStatus[49] > 2)
        {
            _unlockedBoosts.Add(13);
        }

        if (_unlockedBoosts.Count > 0)
        {
            // OpenSlot selects the slot for SetBoost; when the picker was open it closes instead,
            // which still leaves the slot selected.
            if (lmanager.levelStatus[4] > 0 && _unlockedBoosts.Count > 0)
            {
                OpenSlot(_slots[0]);
                // Uniform pick over the remaining pool: with five boosts left each has a one in
                // five chance.
                int _boostID = _unlockedBoosts[UnityEngine.Random.Range(0, _unlockedBoosts.Count)];
                SetBoost(_boostsGO[_boostID]);

                if (_boostID == 4)
                {
                    if (_unlockedBoosts.Contains(5))
                    {
                        _unlockedBoosts.Remove(5);
                    }

                    if (_unlockedBoosts.Contains(6))
                    {
                        _unlockedBoosts.Remove(6);
                    }
                }

                if (_boostID == 5)
                {
                    if (_unlockedBoosts.Contains(4))
                    {
                        _unlockedBoosts.Remove(4);
                    }

                    if (_unlockedBoosts.Contains(6))
                    {
                        _unlockedBoosts.Remove(6);
                    }
                }

                if (_boostID == 6)
                {
                    if (_unlockedBoosts.Contains(4))
                    {
                        _unlockedBoosts.Remove(4);
                    }

                    if (_unlockedBoosts.Contains(5))
                    {
                        _unlockedBoosts.Remove(5);
                    }
                }

                if (_boostID == 10)
                {
                    if (_unlockedBoosts.Contains(2))
                    {
                        _unlockedBoosts.Remove(2);
                    }
                }

                if (_boostID == 2)
                {
                    if (_unlockedBoosts.Contains(10))
                    {
                        _unlockedBoosts.Remove(10);
                    }
                }

                if (_boostID == 14)
                {
                    if (_unlockedBoosts.Contains(15))
                    {
                        _unlockedBoosts.Remove(15);
                    }
                }

                if (_boostID == 15)
                {
                    if (_unlockedBoosts.Contains(14))
                    {
                        _unlockedBoosts.Remove(14);
                    }
                }

                // Removing the pick itself stops the next slot from drawing the same boost.
                _unlockedBoosts.Remove(_boostID);

                _slots[0].GetComponent<UISprite>().spriteName = _randomButtonSprite.name;

                TweenRotation _tr = NGUITools.AddMissingComponent<TweenRotation>(_slots[0]);
                _tr.from = new Vector3(0f, 0f, 0f);
                _tr.to = new Vector3(0f, 0f, -360f);
                _tr.duration = 0.6f;
                _tr.ResetToBeginning();
                _tr.PlayForward();


                _slotAname.text = "???";
            }

            if (lmanager.levelStatus[14] > 0 && _unlockedBoosts.Count > 0)
            {
                OpenSlot(_slots[1]);
                int _boostID = _unlockedBoosts[UnityEngine.Random.Range(0, _unlockedBoosts.Count)];
                SetBoost(_boostsGO[_boostID]);

                if (_boostID == 4)
                {
                    if (_unlockedBoosts.Contains(5))
                    {
                        _unlockedBoosts.Remove(5);
                    }

                    if (_unlockedBoosts.Contains(6))
                    {
                        _unlockedBoosts.Remove(6);
                    }
                }

                if (_boostID == 5)
                {
                    if (_unlockedBoosts.Contains(4))
                    {
                        _unlockedBoosts.Remove(4);
                    }

                    if (_unlockedBoosts.Contains(6))
                    {
                        _unlockedBoosts.Remove(6);
                    }
                }

                if (_boostID == 6)
                {
                    if (_unlockedBoosts.Contains(4))
                    {
                        _unlockedBoosts.Remove(4);
                    }

                    if (_unlockedBoosts.Contains(5))
                    {
                        _unlockedBoosts.Remove(5);
                    }
                }

                if (_boostID == 10)
                {
                    if (_unlockedBoosts.Contains(2))
                    {
                        _unlockedBoosts.Remove(2);
                    }
                }

                if (_boostID == 2)
                {
                    if (_unlockedBoosts.Contains(10))
                    {
                        _unlockedBoosts.Remove(10);
                    }
                }

                if (_boostID == 14)
                {
                    if (_unlockedBoosts.Contains(15))
                    {
                        _unlockedBoosts.Remove(15);
                    }
                }

                if (_boostID == 15)
                {
                    if (_unlockedBoosts.Contains(14))
                    {
                        _unlockedBoosts.Remove(14);
                    }
                }

                _unlockedBoosts.Remove(_boostID);

                _slots[1].GetComponent<UISprite>().spriteName = _randomButtonSprite.name;

                TweenRotation _tr = NGUITools.AddMissingComponent<TweenRotation>(_slots[1]);
                _tr.from = new Vector3(0f, 0f, 0f);
                _tr.to = new Vector3(0f, 0f, -360f);
                _tr.duration = 0.6f;
                _tr.ResetToBeginning();
                _tr.PlayForward();

                _slotBname.text = "???";
            }

            if (lmanager.levelStatus[29] > 0 && _unlockedBoosts.Count > 0)
            {
                OpenSlot(_slots[2]);
                int _boostID = _unlockedBoosts[UnityEngine.Random.Range(0, _unlockedBoosts.Count)];
                SetBoost(_boostsGO[_boostID]);

                if (_boostID == 4)
                {
                    if (_unlockedBoosts.Contains(5))
                    {
                        _unlockedBoosts.Remove(5);
                    }

                    if (_unlockedBoosts.Contains(6))
                    {
                        _unlockedBoosts.Remove(6);
                    }
                }

                if (_boostID == 5)
                {
                    if (_unlockedBoosts.Contains(4))
                    {
                        _unlockedBoosts.Remove(4);
                    }

                    if (_unlockedBoosts.Contains(6))
                    {
                        _unlockedBoosts.Remove(6);
                    }
                }

                if (_boostID == 6)
                {
                    if (_unlockedBoosts.Contains(4))
                    {
                        _unlockedBoosts.Remove(4);
                    }

                    if (_unlockedBoosts.Contains(5))
                    {
                        _unlockedBoosts.Remove(5);
                    }
                }

                if (_boostID == 10)
                {
                    if (_unlockedBoosts.Contains(2))
                    {
                        _unlockedBoosts.Remove(2);
                    }
                }

                if (_boostID == 2)
                {
                    if (_unlockedBoosts.Contains(10))
                    {
                        _unlockedBoosts.Remove(10);
                    }
                }

                if (_boostID == 14)
                {
                    if (_unlockedBoosts.Contains(15))
                    {
                        _unlockedBoosts.Remove(15);
                    }
                }

                if (_boostID == 15)
                {
                    if (_unlockedBoosts.Contains(14))
                    {
                        _unlockedBoosts.Remove(14);
                    }
                }

                _unlockedBoosts.Remove(_boostID);

                _slots[2].GetComponent<UISprite>().spriteName = _randomButtonSprite.name;

                TweenRotation _tr = NGUITools.AddMissingComponent<TweenRotation>(_slots[2]);
                _tr.from = new Vector3(0f, 0f, 0f);
                _tr.to = new Vector3(0f, 0f, -360f);
                _tr.duration = 0.6f;
                _tr.ResetToBeginning();
                _tr.PlayForward();

                _slotCname.text = "???";
            }
        }
        
        // Set after the SetBoost calls, because each of them clears it.
        _boostsAreRandom = true;
    }

    /// <summary>
    /// Works as a toggle: if any slot already shows a boost, all boosts are cleared and nothing
    /// else happens; otherwise the last-used ids are reapplied to unlocked slots. In the test
    /// &amp;&amp; binds tighter than ||, so the hidden_v4_foreground exception covers slots b and c
    /// only.
    /// </summary>
    public void SetLastUsedBoosts()
    {
        if (_boostSlotA.spriteName != _boostBaseSprite.name ||
            _boostSlotB.spriteName != _boostBaseSprite.name && _boostSlotB.spriteName != "hidden_v4_foreground" ||
            _boostSlotC.spriteName != _boostBaseSprite.name && _boostSlotC.spriteName != "hidden_v4_foreground")
        {
            ResetAllBoosts();
            return;
        }

        if (_lastUsedSlotA != 0)
        {
            if (lmanager.levelStatus[4] > 0)
            {
                OpenSlot(_slots[0]);
                SetBoost(_boostsGO[_lastUsedSlotA]);
            }
        }
        if (_lastUsedSlotB != 0)
        {
            if (lmanager.levelStatus[14] > 0)
            {
                OpenSlot(_slots[1]);
                SetBoost(_boostsGO[_lastUsedSlotB]);
            }
        }
        if (_lastUsedSlotC != 0)
        {
            if (lmanager.levelStatus[29] > 0)
            {
                OpenSlot(_slots[2]);
                SetBoost(_boostsGO[_lastUsedSlotC]);
            }
        }

        _boostsAreRandom = false;
    }

    /// <summary>
    /// Repeat button: rolls again when the current set came from SetRandomBoosts, otherwise behaves
    /// like SetLastUsedBoosts.
    /// </summary>
    public void SetLastUsedBoostsAuto()
    {
        if (_boostsAreRandom)
        {
            SetRandomBoosts();
        }
        else
        {
            if (_boostSlotA.spriteName != _boostBaseSprite.name ||
                _boostSlotB.spriteName != _boostBaseSprite.name && _boostSlotB.spriteName != "hidden_v4_foreground" ||
                _boostSlotC.spriteName != _boostBaseSprite.name && _boostSlotC.spriteName != "hidden_v4_foreground")
            {
                ResetAllBoosts();
                return;
            }

            if (_lastUsedSlotA != 0)
            {
                if (lmanager.levelStatus[4] > 0)
                {
                    OpenSlot(_slots[0]);
                    SetBoost(_boostsGO[_lastUsedSlotA]);
                }

            }
            if (_lastUsedSlotB != 0)
            {
                if (lmanager.levelStatus[14] > 0)
                {
                    OpenSlot(_slots[1]);
                    SetBoost(_boostsGO[_lastUsedSlotB]);
                }

            }
            if (_lastUsedSlotC != 0)
            {
                if (lmanager.levelStatus[29] > 0)
                {
                    OpenSlot(_slots[2]);
                    SetBoost(_boostsGO[_lastUsedSlotC]);
                }
            }

            _boostsAreRandom = false;
        }
    }

    /// <summary>
    /// Puts a boost into _currentBoostSlot. A boost still locked for its level shows its message
    /// and changes nothing. Otherwise any boost already in the slot is removed, the flag is set,
    /// the slot gets sprite 5 + id and the localized name mods_ followed by the id, the picker
    /// closes, conflicting column boosts are cleared, the picker is rebuilt and the slot pulses.
    /// </summary>
    public void SetBoost(GameObject _boostObject)
    {
        _boostsAreRandom = false;
        
        if (_boostObject.name == "4" && lmanager.levelStatus[4] <= 2)
        {
            _lsm.ItemLocked5_4stars();
            return;
        }

        if (_boostObject.name == "8" && lmanager.levelStatus[9] <= 2)
        {
            _lsm.ItemLocked10_4stars();
            return;
        }

        if (_boostObject.name == "11" && lmanager.levelStatus[9] <= 2)
        {
            _lsm.ItemLocked10_4stars();
            return;
        }

        if (_boostObject.name == "1" && lmanager.levelStatus[14] <= 2)
        {
            _lsm.ItemLocked15_4stars();
            return;
        }

        if (_boostObject.name == "5" && lmanager.levelStatus[19] <= 2)
        {
            _lsm.ItemLocked20_4stars();
            return;
        }

        if (_boostObject.name == "2" && lmanager.levelStatus[24] <= 2)
        {
            _lsm.ItemLocked25_4stars();
            return;
        }

        if (_boostObject.name == "9" && lmanager.levelStatus[24] <= 2)
        {
            _lsm.ItemLocked25_4stars();
            return;
        }

        if (_boostObject.name == "14" && lmanager.levelStatus[24] <= 2)
        {
            _lsm.ItemLocked25_4stars();
            return;
        }

        if (_boostObject.name == "12" && lmanager.levelStatus[29] <= 2)
        {
            _lsm.ItemLocked30_4stars();
            return;
        }

        if (_boostObject.name == "15" && lmanager.levelStatus[29] <= 2)
        {
            _lsm.ItemLocked30_4stars();
            return;
        }

        if (_boostObject.name == "3" && lmanager.levelStatus[34] <= 2)
        {
            _lsm.ItemLocked35_4stars();
            return;
        }

        if (_boostObject.name == "6" && lmanager.levelStatus[39] <= 2)
        {
            _lsm.ItemLocked40_4stars();
            return;
        }

        if (_boostObject.name == "10" && lmanager.levelStatus[44] <= 2)
        {
            _lsm.ItemLocked45_4stars();
            return;
        }

        if (_boostObject.name == "13" && lmanager.levelStatus[49] <= 2)
        {
            _lsm.ItemLocked50_4stars();
            return;
        }

        _namesContainer.SetActive(true);

        // A name that does not parse leaves id 0, which sets no flag.
        int _boostID = 0;
        int.TryParse(_boostObject.name, out _boostID);


        if (_currentBoostSlot.name == "a" && _slot_a_boost != 0)
        {
            RemoveBoost(_slot_a_boost);
            _slotAname.text = string.Empty;
        }

        if (_currentBoostSlot.name == "b" && _slot_b_boost != 0)
        {
            RemoveBoost(_slot_b_boost);
            _slotBname.text = string.Empty;
        }

        if (_currentBoostSlot.name == "c" && _slot_c_boost != 0)
        {
            RemoveBoost(_slot_c_boost);
            _slotCname.text = string.Empty;
        }

        if (_boostID == 1)
        {
            _boost_1 = true;
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[6].name;
        }

        if (_boostID == 2)
        {
            _boost_2 = true;
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[7].name;
        }

        if (_boostID == 3)
        {
            _boost_3 = true;
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[8].name;
        }

        if (_boostID == 4)
        {
            _boost_4 = true;
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[9].name;
        }

        if (_boostID == 5)
        {
            _boost_5 = true;
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[10].name;
        }

        if (_boostID == 6)
        {
            _boost_6 = true;
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[11].name;
        }

        // Id 7 sets no flag; its slot shows _itemSprites[12], the sprite SetupBoostSlots gives an
        // empty unlocked slot, and its name key is empty.
        if (_boostID == 7)
        {
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[12].name;
        }

        if (_boostID == 8)
        {
            _boost_8 = true;
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[13].name;
        }

        if (_boostID == 9)
        {
            _boost_9 = true;
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[14].name;
        }

        if (_boostID == 10)
        {
            _boost_10 = true;
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[15].name;
        }

        if (_boostID == 11)
        {
            _boost_11 = true;
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[16].name;
        }

        if (_boostID == 12)
        {
            _boost_12 = true;
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[17].name;
        }

        if (_boostID == 13)
        {
            _boost_13 = true;
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[18].name;
        }

        if (_boostID == 14)
        {
            _boost_14 = true;
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[19].name;
        }

        if (_boostID == 15)
        {
            _boost_15 = true;
            _currentBoostSlot.GetComponent<UISprite>().spriteName =
                gmanager.GetComponent<shopManager>()._itemSprites[20].name;
        }


        string _nameKey = "mods_" + _boostID;
        if (_boostID == 7)
        {
            _nameKey = string.Empty;
        }

        if (_currentBoostSlot.name == "a")
        {
            _slot_a_boost = _boostID;
            _slotAname.text = Localization.Get(_nameKey);
        }

        if (_currentBoostSlot.name == "b")
        {
            _slot_b_boost = _boostID;
            _slotBname.text = Localization.Get(_nameKey);
        }

        if (_currentBoostSlot.name == "c")
        {
            _slot_c_boost = _boostID;
            _slotCname.text = Localization.Get(_nameKey);
        }

        // Closing the picker brings back the repeat and random buttons under the same rules as
        // ResetAllBoosts.
        _boostsContainer.SetActive(false);
        if (lmanager.levelStatus[4] > 2)
        {
            _lastUsedContainerLast.SetActive(true);
        }

        if (NumberOfUnlockedBoosts() > 1)
        {
            _lastUsedContainerRandom.SetActive(true);
        }

        // Only one column pattern stays on: with 4 and 5 the 4 is cleared, with 4 and 6 the 4,
        // with 5 and 6 the 5. The slot keeps the cleared id and sprite.
        if (_boost_4 && _boost_5)
        {
            _boost_4 = false;
        }

        if (_boost_4 && _boost_6)
        {
            _boost_4 = false;
        }

        if (_boost_5 && _boost_6)
        {
            _boost_5 = false;
        }

        if (_boost_4 && _boost_5 && _boost_6)
        {
            _boost_4 = _boost_5 = false;
        }

        SetupBoostsContainer();

        // Pulses the slot up to 1.1 times its size over 0.2 seconds and back over 0.1 seconds
        // after a 0.2 second delay.
        TweenScale _ts = NGUITools.AddMissingComponent<TweenScale>(_currentBoostSlot);
        _ts.from = new Vector3(1, 1, 1);
        _ts.to = new Vector3(1.1f, 1.1f, 1.1f);
        _ts.duration = 0.2f;
        _ts.ResetToBeginning();
        _ts.PlayForward();

        TweenScale _ts2 = NGUITools.AddMissingComponent<TweenScale>(_currentBoostSlot);
        _ts2.from = new Vector3(1.1f, 1.1f, 1.1f);
        _ts2.to = new Vector3(1, 1, 1);
        _ts2.duration = 0.1f;
        _ts2.delay = 0.2f;
        _ts2.ResetToBeginning();
        _ts2.PlayForward();
    }

    /// <summary>
    /// Score multiplier: 1 plus a fixed amount per boost, then doubled by the speed bonus and
    /// multiplied 2 to 5 times for the exact speed factors 0.75, 0.6, 0.45 and 0.35. Boosts 5 and
    /// 12 give 2.5, 5 with the speed bonus, and 15 with factor 0.6 as well. Boosts 7, 9 and 11 add
    /// nothing and _boost_14 subtracts 0.5.
    /// </summary>
    public float GetCurrentBoost()
    {
        float _multiplier = 1.0f;

        if (_boost_1)
        {
            _multiplier += 0.5f;
        }

        if (_boost_2)
        {
            _multiplier += 0.25f;
        }

        if (_boost_3)
        {
            _multiplier += 0.25f;
        }

        if (_boost_4)
        {
            _multiplier += 0.5f;
        }

        if (_boost_5)
        {
            _multiplier += 1.0f;
        }

        if (_boost_6)
        {
            _multiplier += 2f;
        }

        if (_boost_8)
        {
            _multiplier += 3f;
        }

        if (_boost_10)
        {
            _multiplier += 1;
        }

        if (_boost_12)
        {
            _multiplier += 0.5f;
        }

        if (_boost_13)
        {
            _multiplier += 1f;
        }

        if (_boost_14)
        {
            _multiplier -= 0.5f;
        }

        if (_boost_15)
        {
            _multiplier += 2f;
        }

        // earn when effect
        
        if (_speedBonus)
        {
            _multiplier *= 2f;
        }

        if (_speedModifier == 0.75f)
        {
            _multiplier *= 2f;
        }

        if (_speedModifier == 0.6f)
        {
            _multiplier *= 3f;
        }

        if (_speedModifier == 0.45f)
        {
            _multiplier *= 4f;
        }

        if (_speedModifier == 0.35f)
        {
            _multiplier *= 5f;
        }

        // The result is also kept in _currentBoostMultiplayer.
        _currentBoostMultiplayer = _multiplier;

        return _currentBoostMultiplayer;
    }

    /// <summary>
    /// Counts 13 of the 15 flags; 7 and 11 are not counted.
    /// </summary>
    public int CountAciveBoosts()
    {
        int _tCount = 0;

        if (_boost_1)
        {
            _tCount++;
        }

        if (_boost_2)
        {
            _tCount++;
        }

        if (_boost_3)
        {
            _tCount++;
        }

        if (_boost_4)
        {
            _tCount++;
        }

        if (_boost_5)
        {
            _tCount++;
        }

        if (_boost_6)
        {
            _tCount++;
        }

        if (_boost_8)
        {
            _tCount++;
        }

        if (_boost_9)
        {
            _tCount++;
        }

        if (_boost_10)
        {
            _tCount++;
        }

        if (_boost_12)
        {
            _tCount++;
        }

        if (_boost_13)
        {
            _tCount++;
        }

        if (_boost_14)
        {
            _tCount++;
        }

        if (_boost_15)
        {
            _tCount++;
        }

        return _tCount;
    }

    /// <summary>
    /// Moves both limit-line targets out by _value from their defaults, or in for a negative value:
    /// 0.3 gives 1.85 and -1.85, -0.3 gives 1.25 and -1.25. Extend and shrink replace each other, a
    /// new call restarts the full time, and 0 counts as a shrink.
    /// </summary>
    public void StartExtendBonus(float _value, float _bonusTime, Sprite _sprite)
    {
        _topYtargetPos = _topUnbalanceValue;
        _bottomYtargetPos = _bottomUnbalanceValue;
        _topYtargetPos += _value;
        _bottomYtargetPos -= _value;
        
        CancelInvoke("StopExtendBonus");
        Invoke("StopExtendBonus", _bonusTime);

        if (_value > 0)
        {
            AddToBoostGrid(_extendBuffIcon);
            RemoveFromBoostGrid(_shrinkBuffIcon);

            var _spriteComps = _extendBuffIcon.GetComponentsInChildren<UISprite>();
            foreach (UISprite _iconSprite in _spriteComps)
            {
                _iconSprite.spriteName = _sprite.name;
            }

            _extendBuffDuration = _extendBuffTimeLeft = _bonusTime;
            extended = true;
        }
        else
        {
            AddToBoostGrid(_shrinkBuffIcon);
            RemoveFromBoostGrid(_extendBuffIcon);

            var _spriteComps = _shrinkBuffIcon.GetComponentsInChildren<UISprite>();
            foreach (UISprite _iconSprite in _spriteComps)
            {
                _iconSprite.spriteName = _sprite.name;
            }

            _shrinkBuffDuration = _shrinkBuffTimeLeft = _bonusTime;
            shrinked = true;
        }

        gmanager._sm.PlaySelectedSound(8);
        gmanager._sm.PlayLoopedSound(0);
    }

    /// <summary>
    /// Puts the line targets back to the defaults; Update eases the lines there over the following
    /// frames.
    /// </summary>
    public void StopExtendBonus()
    {
        _topYtargetPos = _topUnbalanceValue;
        _bottomYtargetPos = _bottomUnbalanceValue;
        
        extended = false;
        shrinked = false;
        
        RemoveFromBoostGrid(_extendBuffIcon);
        RemoveFromBoostGrid(_shrinkBuffIcon);

        if (!gmanager.TheGameIsOver && !gmanager.TheGameIsOver && spawning)
        {
            gmanager._sm.PlaySelectedSound(8);
        }

        if (!lightModifier && !slowed && !speeded && !extended && !shrinked && !frozen && !shielded && !shaking)
        {
            gmanager._sm.StopLoopedSound(0);
        }
    }

    #endregion

    /// <summary>
    /// Fails the play: spawns the failure effect at the bar with balance score 999, sets
    /// overallLevelBalance to 0 and calls GameOver(2). Nothing happens once the game is over.
    /// </summary>
    public void Unbalance()
    {
        if (!gmanager.TheGameIsOver)
        {
            gmanager._sm.PlaySelectedSound(6);
            _unbalanced = true;

            GameObject Explode = Instantiate(balanceFailedPrefab,
                new Vector3(gmanager.Bar.transform.position.x, gmanager.Bar.transform.position.y, 0),
                Quaternion.identity) as GameObject;
            Explode.GetComponent<balance_bonus>()._balanceScore = 999;
            gmanager.overallLevelBalance = 0;
            gmanager.GameOver(2);
        }
    }

    /// <summary>
    /// Clears all eight modifier flags without touching icons, timers or pending callbacks.
    /// </summary>
    public void ResetSpecials()
    {
        frozen = speeded = slowed = extended = shrinked = lightModifier = shielded = shaking = false;
    }

    /// <summary>
    /// Shows an icon by moving it under the visible buff grid and repositioning the grid.
    /// </summary>
    public void AddToBoostGrid(GameObject _go)
    {
        _go.transform.parent = _gridBuffs.transform;
        _gridBuffs.Reposition();
    }

    /// <summary>
    /// Hides an icon by moving it under the parking object and repositioning the visible grid.
    /// </summary>
    public void RemoveFromBoostGrid(GameObject _go)
    {
        _go.transform.parent = _gridUnusedBuffs.transform;
        _gridBuffs.Reposition();
    }

    /// <summary>
    /// Parks all eight buff icons at once and stops the bar's shield and shake effects.
    /// </summary>
    public void RemoveAllFromBoostGrid()
    {
        _speedBuffIcon.transform.parent = _gridUnusedBuffs.transform;
        _slowBuffIcon.transform.parent = _gridUnusedBuffs.transform;
        _lightBuffIcon.transform.parent = _gridUnusedBuffs.transform;
        _extendBuffIcon.transform.parent = _gridUnusedBuffs.transform;
        _shrinkBuffIcon.transform.parent = _gridUnusedBuffs.transform;
        _shieldBuffIcon.transform.parent = _gridUnusedBuffs.transform;
        _shakeBuffIcon.transform.parent = _gridUnusedBuffs.transform;
        _freezeBuffIcon.transform.parent = _gridUnusedBuffs.transform;

        gmanager._bar.StopShield();
        gmanager._bar.StopShaking();

        _gridBuffs.Reposition();
    }
}
