/*
 * Saves and restores player progress and settings through Unity PlayerPrefs. Each per-level,
 * per-item, mission, leaderboard and boost array is stored as a comma-separated string of
 * integers, and stars, currency and drop counters are stored as single integer keys. LoadStatus is
 * the entry path: it applies settings, and when both LevelSave and currencySave exist it parses
 * each string into fresh fixed-size arrays on the sibling managers and refreshes their views.
 * Otherwise it calls SaveStatus, whose seeding branch writes defaults and calls LoadStatus again.
 * A stored version that differs from _saveVersion triggers ResetProgress, which wipes every key
 * and re-enters that same seed-then-load cycle.
 */
using UnityEngine;
using System;

public class loadSaveManager : MonoBehaviour {
	/// <summary>
	/// Set to true only at the end of a LoadStatus that found saved progress; nothing here sets it
	/// back to false.
	/// </summary>
	public bool loaded;
	/// <summary>
	/// Written as saveVersion on every save. LoadStatus compares the stored value with this one,
	/// and a mismatch wipes all PlayerPrefs through ResetProgress, so raising it resets every
	/// existing player's progress.
	/// </summary>
	public int _saveVersion = 1;
	/// <summary>
	/// Holds the stored saveVersion after a load, or _saveVersion right after SaveStatus has seeded
	/// defaults.
	/// </summary>
	public int _loadedSaveVersion;
	private levelManager _lm;
	private shopManager _sm;
	private trophyManager _tm;
	private gameManager _gm;
	private soundManager _soundMan;
	private leaderboardsManager _lidman;

	/// <summary>
	/// Each row pairs a level index with the gold-star total that opens it. SaveStatus opens five
	/// consecutive levels for rows below index 49 (row {4, 12}: 12 stars opens levels 4 to 8) and a
	/// single level for 49, 50 and 51, so index plus four must stay inside levelStatus.
	/// </summary>
	public int[,] levelRequirements = new int[,]
	{{4, 12}, {9, 32}, {14, 52}, {19, 72}, {24, 92}, {29, 112}, {34, 132}, {39, 152}, {44, 172}, {49, 192}, {50, 196}, {51, 200}};

	public int[] _levelsThatUnlockBoosts = new int[]{4, 9, 14, 19, 24, 29, 34, 39, 44, 49, 50};
		
	/// <summary>
	/// Drop counters, saved one-to-one under the Special*dropped keys by SaveStatus and restored by
	/// LoadStatus.
	/// </summary>
	public int _special_0_ever_dropped;
	public int _special_0_ever_dropped_upgraded;
	public int _special_1_ever_dropped_upgraded;
	public int _special_1_ever_dropped;
	public int _special_2_ever_dropped;
	public int _special_3_ever_dropped;
	public int _special_4_ever_dropped;
    public int _special_5_ever_dropped;
    public int _special_10_ever_dropped;
    public int _special_11_ever_dropped;
    public int _special_12_ever_dropped;
    public int _special_13_ever_dropped;
    public int _special_balance_ever_dropped;

    private GameObject spawn;
	private Spawner spawnr;
		
	/// <summary>
	/// Caches the managers on this GameObject plus two objects found by name. Every other method
	/// dereferences these, so none may run before Awake. GameObject.Find returns null when no
	/// object matches, which makes the chained GetComponent calls throw; the Spawner lookup name
	/// includes its leading space and must match the scene object exactly.
	/// </summary>
	void Awake(){
		_lm = gameObject.GetComponent<levelManager>();
		_sm = gameObject.GetComponent<shopManager>();
		_tm = gameObject.GetComponent<trophyManager>();
		_gm = gameObject.GetComponent<gameManager>();
		_lidman = gameObject.GetComponent<leaderboardsManager>();
		
		_soundMan = GameObject.Find("SoundManager").GetComponent<soundManager>();
		
		spawn = GameObject.Find(" Spawner");
		spawnr = spawn.GetComponent<Spawner>();

		// Unity ignores targetFrameRate while vSyncCount is nonzero, so vSync is turned off first
		// for the 60 fps cap to apply.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
	}

	/// <summary>
	/// Writes language, volumes, bar colour, bar effect and background skin, then flushes. These
	/// are the same keys LoadSettings reads, so renaming one here needs the same change there.
	/// </summary>
	public void SaveSettings(){

		string _languageSave = "LanguageSave";
		string _musicSave = "MusicSave";
		string _sfxSave = "SFXSave";
		string _barColorSave = "BarColorSave";
		string _barEffectSave = "BarEffectSave";
		string _bgColorSave = "BgColorSave";
		
		PlayerPrefs.SetString(_languageSave, _gm._defaultLanguage);
		PlayerPrefs.SetFloat (_musicSave, _gm._music);
		PlayerPrefs.SetFloat (_sfxSave, _gm._sfx);
		PlayerPrefs.SetInt (_barColorSave, _gm._bar._currentBarColor);
		PlayerPrefs.SetInt (_barEffectSave, _gm._bar._currentParticleMaterial);
		PlayerPrefs.SetInt (_bgColorSave, _gm.smanager._currentSkin);
		PlayerPrefs.Save();
		
	}
	
	/// <summary>
	/// Rebuilds itemPurchaseStatusString from itemPurchaseStatus, one integer per shop item, and
	/// stores only that key. itemPurchaseStatus must be at least as long as item or the loop
	/// throws.
	/// </summary>
	public void SaveItemPurchaseStatus(){
		string _itemPurchaseSave = "ItemPurchaseSave";
		_sm.itemPurchaseStatusString = string.Empty;
		for(int i = 0; i < _sm.item.Length; i++){
			if(i == 0){
				_sm.itemPurchaseStatusString = _sm.itemPurchaseStatusString + _sm.itemPurchaseStatus[i].ToString();
			}
			else{
				_sm.itemPurchaseStatusString = _sm.itemPurchaseStatusString + "," + _sm.itemPurchaseStatus[i].ToString();
			}
		}
		PlayerPrefs.SetString(_itemPurchaseSave, _sm.itemPurchaseStatusString);
		PlayerPrefs.Save();
	}


	
	/// <summary>
	/// Every key is optional. Missing music and sfx keep their current values, while missing bar
	/// colour, effect and background skin reset to 0.
	/// </summary>
	public void LoadSettings(){
		string _languageSave = "LanguageSave";
		string _musicSave = "MusicSave";
		string _sfxSave = "SFXSave";
		string _barColorSave = "BarColorSave";
		string _barEffectSave = "BarEffectSave";
		
		// A stored language wins. Otherwise the device language picks between the two built-in
		// names; the choice is applied but not written back.
		if(PlayerPrefs.HasKey(_languageSave))
		{
			_gm._defaultLanguage = PlayerPrefs.GetString(_languageSave);
			Localization.language = _gm._defaultLanguage;
		}
		else
		{
			_gm._defaultLanguage = "ENGLISH";
				
			if (Application.systemLanguage == SystemLanguage.Polish)
			{
				_gm._defaultLanguage = "POLSKI";
			}
		
			Localization.language = _gm._defaultLanguage;
		}
		if(PlayerPrefs.HasKey(_musicSave))
		{
			_gm._music = PlayerPrefs.GetFloat(_musicSave);
		}
		if(PlayerPrefs.HasKey(_sfxSave))
		{
			_gm._sfx = PlayerPrefs.GetFloat(_sfxSave);
		}
		if(PlayerPrefs.HasKey(_barColorSave))
		{
			_gm._bar._currentBarColor = PlayerPrefs.GetInt(_barColorSave);
		}
		else
		{
			_gm._bar._currentBarColor = 0;
		}
		if(PlayerPrefs.HasKey(_barEffectSave))
		{
			_gm._bar._currentParticleMaterial = PlayerPrefs.GetInt(_barEffectSave);
		}
		else
		{
			_gm._bar._currentParticleMaterial = 0;
		}
		// Uses GetInt's default of 0 rather than a HasKey check, unlike the keys above.
		_sm.ApplySkin(PlayerPrefs.GetInt("BgColorSave"));
	}
	
	/// <summary>
	/// Has two paths. With a save present, it re-derives level unlocks from goldStarsCount,
	/// serializes the live arrays and writes every key. Without one, it writes a fresh default save
	/// and hands off to LoadStatus to parse it. Either path flushes once after its writes.
	/// </summary>
	public void SaveStatus(){
		string _levelSave = "LevelSave";
		string _staticSave = "StaticSave";
		string _positionSave = "positionSave";
		string _itemPurchaseSave = "ItemPurchaseSave";
		string _missionCompleteSave = "missionCompleteSave";
		string _goldStarsSave = "goldStarsSave";
		string _silverStarsSave = "silverStarsSave";
		string _currencySave = "currencySave";
		string _lastPlayedLevelSave = "lastPlayedLevel";
		string _saveVersionSave = "saveVersion";		
		string _boostUnlockSave = "boostUnlockSave";

		string _special_0_dropped_save = "Special0dropped";
		string _special_0_dropped_upgraded_save = "Special0droppedUpgraded";
		string _special_1_dropped_upgraded_save = "Special1droppedUpgraded";
		string _special_1_dropped_save = "Special1dropped";
		string _special_2_dropped_save = "Special2dropped";
		string _special_3_dropped_save = "Special3dropped";
		string _special_4_dropped_save = "Special4dropped";
		string _special_5_dropped_save = "Special5dropped";
		string _special_10_dropped_save = "Special10dropped";
		string _special_11_dropped_save = "Special11dropped";
		string _special_12_dropped_save = "Special12dropped";
		string _special_13_dropped_save = "Special13dropped";
		string _special_balance_dropped_save = "SpecialBalanceDropped";

		// The seeding branch writes both of these keys before calling LoadStatus. LoadStatus uses
		// the same test, so that call takes its parsing branch instead of coming back here.
		if(PlayerPrefs.HasKey(_levelSave) && PlayerPrefs.HasKey (_currencySave))
		{
			_lm.levelStatusString = string.Empty;
			_lm.staticStatusString = string.Empty;
			
			// Walks every threshold row. With enough stars, a still-negative level opens. With too
			// few, a status of exactly 0 turns back to -1. Only the row's first index is relocked,
			// not the rest of its block, and values above 0, such as the 7 from
			// UnlockAllLevelsToFull, are left alone.
			for(int i = 0; i < levelRequirements.GetLength(0); i++){
				if(_lm.goldStarsCount >= levelRequirements[i, 1]){

					Debug.Log("checking unlocks " + levelRequirements[i, 1]);

					if(_lm.levelStatus[levelRequirements[i, 0]] < 0)
					{
						// Rows below 49 open the indexed level and the four after it. The popup
						// appears only when the first level is exactly -1; any other negative
						// value opens the block silently.
						if(levelRequirements[i, 0] < 49)
						{
							if (_lm.levelStatus[levelRequirements[i, 0]] == -1)
							{
								_tm.ShowPopupNew(Localization.Get("popup_new_levels_caption"), Localization.Get("popup_new_levels_text"), 0.5f, 4);
							}
							_lm.levelStatus[levelRequirements[i, 0]] = 0;
							_lm.levelStatus[levelRequirements[i, 0]+1] = 0;
							_lm.levelStatus[levelRequirements[i, 0]+2] = 0;
							_lm.levelStatus[levelRequirements[i, 0]+3] = 0;
							_lm.levelStatus[levelRequirements[i, 0]+4] = 0;
						}
						else if (levelRequirements[i, 0] == 49 || levelRequirements[i, 0] == 50 || levelRequirements[i, 0] == 51)
						{
							if (_lm.levelStatus[levelRequirements[i, 0]] == -1)
							{
								_tm.ShowPopupNew(Localization.Get("popup_new_levels_caption"), Localization.Get("popup_new_level_text"), 0.5f, 4);
								_lm.levelStatus[levelRequirements[i, 0]] = 0;
							}
						}
					}
				}
				else if (_lm.levelStatus[levelRequirements[i, 0]] == 0)
				{
					_lm.levelStatus[levelRequirements[i, 0]] = -1;
				}
			}
			
			// Level, static and item lists are sized by level, statics and item, while position
			// and boost lists use their own lengths. The status arrays must be at least as long as
			// the arrays that size them.
			for(int i = 0; i < _lm.level.Length; i++){
				if(i == 0){
					_lm.levelStatusString = _lm.levelStatusString + _lm.levelStatus[i].ToString();
				}
				else{
					_lm.levelStatusString = _lm.levelStatusString + "," + _lm.levelStatus[i].ToString();
				}
			}

			for(int i = 0; i < _lm.statics.Length; i++){
				if(i == 0){
					_lm.staticStatusString = _lm.staticStatusString + _lm.staticStatus[i].ToString();
				}
				else{
					_lm.staticStatusString = _lm.staticStatusString + "," + _lm.staticStatus[i].ToString();
				}
			}

			spawnr._boostUnlockStatusString = string.Empty;
			for(int i = 0; i < spawnr._boostUnlockStatus.Length; i++){
				if(i == 0){
					spawnr._boostUnlockStatusString = spawnr._boostUnlockStatusString + spawnr._boostUnlockStatus[i].ToString();
				}
				else{
					spawnr._boostUnlockStatusString = spawnr._boostUnlockStatusString + "," + spawnr._boostUnlockStatus[i].ToString();
				}
			}
			
			_lidman.positionStatusString = string.Empty;
			for(int i = 0; i < _lidman.positionStatus.Length; i++){
				if(i == 0){
					_lidman.positionStatusString = _lidman.positionStatusString + _lidman.positionStatus[i].ToString();
				}
				else{
					_lidman.positionStatusString = _lidman.positionStatusString + "," + _lidman.positionStatus[i].ToString();
				}
			}
			
			_sm.itemPurchaseStatusString = string.Empty;
			for(int i = 0; i < _sm.item.Length; i++){
				if(i == 0){
					_sm.itemPurchaseStatusString = _sm.itemPurchaseStatusString + _sm.itemPurchaseStatus[i].ToString();
				}
				else{
					_sm.itemPurchaseStatusString = _sm.itemPurchaseStatusString + "," + _sm.itemPurchaseStatus[i].ToString();
				}
			}
			
			// Always writes 100 mission entries, so missionCompleteStatus must hold 100;
			// LoadStatus guarantees this by allocating it at that size.
			_tm.missionCompleteStatusString = string.Empty;
			for(int i = 0; i < 100; i++){
				if(i == 0){
					_tm.missionCompleteStatusString = _tm.missionCompleteStatusString + _tm.missionCompleteStatus[i].ToString();
				}
				else{
					_tm.missionCompleteStatusString = _tm.missionCompleteStatusString + "," + _tm.missionCompleteStatus[i].ToString();
				}
			}
			
			PlayerPrefs.SetString(_levelSave, _lm.levelStatusString);
			PlayerPrefs.SetString(_staticSave, _lm.staticStatusString);
			PlayerPrefs.SetString(_positionSave, _lidman.positionStatusString);
			PlayerPrefs.SetString(_itemPurchaseSave, _sm.itemPurchaseStatusString);
			PlayerPrefs.SetString(_missionCompleteSave, _tm.missionCompleteStatusString);
			PlayerPrefs.SetInt(_goldStarsSave, _lm.goldStarsCount);
			PlayerPrefs.SetInt(_silverStarsSave, _lm.silverStarsCount);
			PlayerPrefs.SetInt(_currencySave, _lm.currencyCount);
			PlayerPrefs.SetInt(_lastPlayedLevelSave, _gm._lastPlayedLevel);
			// Stamps the current version for the check on the next load.
			PlayerPrefs.SetInt(_saveVersionSave, _saveVersion);
			PlayerPrefs.SetString (_boostUnlockSave, spawnr._boostUnlockStatusString);
			PlayerPrefs.SetInt(_special_0_dropped_save, _special_0_ever_dropped);
			PlayerPrefs.SetInt(_special_0_dropped_upgraded_save, _special_0_ever_dropped_upgraded);
			PlayerPrefs.SetInt(_special_1_dropped_upgraded_save, _special_1_ever_dropped_upgraded);
			PlayerPrefs.SetInt(_special_1_dropped_save, _special_1_ever_dropped);
			PlayerPrefs.SetInt(_special_2_dropped_save, _special_2_ever_dropped);
			PlayerPrefs.SetInt(_special_3_dropped_save, _special_3_ever_dropped);
			PlayerPrefs.SetInt(_special_4_dropped_save, _special_4_ever_dropped);
			PlayerPrefs.SetInt(_special_5_dropped_save, _special_5_ever_dropped);
			PlayerPrefs.SetInt(_special_10_dropped_save, _special_10_ever_dropped);
			PlayerPrefs.SetInt(_special_11_dropped_save, _special_11_ever_dropped);
			PlayerPrefs.SetInt(_special_12_dropped_save, _special_12_ever_dropped);
			PlayerPrefs.SetInt(_special_13_dropped_save, _special_13_ever_dropped);
			PlayerPrefs.SetInt(_special_balance_dropped_save, _special_balance_ever_dropped);
			PlayerPrefs.Save();
			
			// Refreshes the views so levels opened by the star check show without a reload.
			_sm.UpdateShop();
			_lm.UpdateCurrency();
			_lm.UpdateLevels();
			
		}
		else
		{
			// Seeds a first save. The level list has 100 entries, with indices 0 to 3 at 0 and 4
			// to 99 at -1, giving "0,0,0,0,-1,...,-1". Index 4 is the first levelRequirements row,
			// so later star checks open levels from there.
			_lm.levelStatusString = string.Empty;
			for(int i = 0; i < 100; i++){
				if(i == 0){
					_lm.levelStatusString = _lm.levelStatusString + "0";
				}
				else if (i > 0 && i < 4){
					_lm.levelStatusString = _lm.levelStatusString + ",0";
				}
				else{
					_lm.levelStatusString = _lm.levelStatusString + ",-1";
				}
			}
			
			// Leaderboard positions start as 100 zeros; statics start with the first at 0 and the
			// other 99 at -1.
			_lidman.positionStatusString = string.Empty;
			for(int i = 0; i < 100; i++){
				if(i == 0){
					_lidman.positionStatusString = _lidman.positionStatusString + "0";
				}
				else{
					_lidman.positionStatusString = _lidman.positionStatusString + ",0";
				}
			}

			_lm.staticStatusString = string.Empty;
			for(int i = 0; i < 100; i++){
				if(i == 0){
					_lm.staticStatusString = _lm.staticStatusString + "0";
				}
				else{
					_lm.staticStatusString = _lm.staticStatusString + ",-1";
				}
			}

			// Items and missions all start at -1. Boosts get 20 zeros, matching the array size
			// LoadStatus allocates for them.
			_sm.itemPurchaseStatusString = string.Empty;
			for(int i = 0; i < 100; i++){
				if(i == 0){
					_sm.itemPurchaseStatusString = _sm.itemPurchaseStatusString + "-1";
				}
				else{
					_sm.itemPurchaseStatusString = _sm.itemPurchaseStatusString + ",-1";
				}
			}
			
			_tm.missionCompleteStatusString = string.Empty;
			for(int i = 0; i < 100; i++){
				if(i == 0){
					_tm.missionCompleteStatusString = _tm.missionCompleteStatusString + "-1";
				}
				else{
					_tm.missionCompleteStatusString = _tm.missionCompleteStatusString + ",-1";
				}
			}
			
			spawnr._boostUnlockStatusString = string.Empty;
			for(int i = 0; i < 20; i++){
				if(i == 0){
					spawnr._boostUnlockStatusString = spawnr._boostUnlockStatusString + "0";
				}
				else{
					spawnr._boostUnlockStatusString = spawnr._boostUnlockStatusString + ",0";
				}
			}
			
			PlayerPrefs.SetString(_levelSave, _lm.levelStatusString);
			PlayerPrefs.SetString(_staticSave, _lm.staticStatusString);
			PlayerPrefs.SetString(_positionSave, _lidman.positionStatusString);
			PlayerPrefs.SetString(_itemPurchaseSave, _sm.itemPurchaseStatusString);
			PlayerPrefs.SetString(_missionCompleteSave, _tm.missionCompleteStatusString);
			// Counts and drop counters start at 0, and the version stamp uses the current value so
			// the next load passes its version check.
			PlayerPrefs.SetInt(_goldStarsSave, 0);
			PlayerPrefs.SetInt(_silverStarsSave, 0);
			PlayerPrefs.SetInt(_currencySave, 0);
			PlayerPrefs.SetInt(_lastPlayedLevelSave, 0);
			PlayerPrefs.SetInt(_saveVersionSave, _saveVersion);
			PlayerPrefs.SetString (_boostUnlockSave, spawnr._boostUnlockStatusString);
			
			PlayerPrefs.SetInt(_special_0_dropped_save, 0);
			PlayerPrefs.SetInt(_special_0_dropped_upgraded_save, 0);
			PlayerPrefs.SetInt(_special_1_dropped_upgraded_save, 0);
			PlayerPrefs.SetInt(_special_1_dropped_save, 0);
			PlayerPrefs.SetInt(_special_2_dropped_save, 0);
			PlayerPrefs.SetInt(_special_3_dropped_save, 0);
			PlayerPrefs.SetInt(_special_4_dropped_save, 0);
			PlayerPrefs.SetInt(_special_5_dropped_save, 0);
			PlayerPrefs.SetInt(_special_10_dropped_save, 0);
			PlayerPrefs.SetInt(_special_11_dropped_save, 0);
			PlayerPrefs.SetInt(_special_12_dropped_save, 0);
			PlayerPrefs.SetInt(_special_13_dropped_save, 0);
			PlayerPrefs.SetInt(_special_balance_dropped_save, 0);
			PlayerPrefs.Save();
			
		        	// Every key now exists, so this LoadStatus parses the defaults into the
		        	// managers and sets loaded, ending the seed-then-load cycle.
		        	_loadedSaveVersion = _saveVersion;
        			LoadStatus();
		}
	}
	
	/// <summary>
	/// Stores only the mission list, sized by _tm._missions rather than the fixed 100 that
	/// SaveStatus uses. A shorter list loads back with its remaining slots at 0, because LoadStatus
	/// fills a fresh 100-slot array.
	/// </summary>
	public void SaveOnlyMissionStatus(){
		string _missionCompleteSave = "missionCompleteSave";
		
		_tm.missionCompleteStatusString = string.Empty;
		for(int i = 0; i < _tm._missions.Length; i++){
			if(i == 0){
				_tm.missionCompleteStatusString = _tm.missionCompleteStatusString + _tm.missionCompleteStatus[i].ToString();
			}
			else{
				_tm.missionCompleteStatusString = _tm.missionCompleteStatusString + "," + _tm.missionCompleteStatus[i].ToString();
			}
		}
		
		PlayerPrefs.SetString(_missionCompleteSave, _tm.missionCompleteStatusString);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Writes just lastPlayedLevel and flushes.
	/// </summary>
	public void SaveLastPlayedLevel(){
		string _lastPlayedLevelSave = "lastPlayedLevel";
		
		PlayerPrefs.SetInt(_lastPlayedLevelSave, _gm._lastPlayedLevel);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Settings load first and are applied even when no save exists. Without both LevelSave and
	/// currencySave, control passes to SaveStatus to seed defaults and reload.
	/// </summary>
	public void LoadStatus(){
		string _levelSave = "LevelSave";
		string _staticSave = "StaticSave";
		string _positionSave = "positionSave";
		string _itemPurchaseSave = "ItemPurchaseSave";
		string _missionCompleteSave = "missionCompleteSave";
		string _goldStarsSave = "goldStarsSave";
		string _silverStarsSave = "silverStarsSave";
		string _currencySave = "currencySave";
		string _lastPlayedLevelSave = "lastPlayedLevel";
		string _saveVersionSave = "saveVersion";		
		string _boostUnlockSave = "boostUnlockSave";

		string _special_0_dropped_save = "Special0dropped";
		string _special_0_dropped_upgraded_save = "Special0droppedUpgraded";
		string _special_1_dropped_upgraded_save = "Special1droppedUpgraded";
		string _special_1_dropped_save = "Special1dropped";
		string _special_2_dropped_save = "Special2dropped";
		string _special_3_dropped_save = "Special3dropped";
		string _special_4_dropped_save = "Special4dropped";
		string _special_5_dropped_save = "Special5dropped";
		string _special_10_dropped_save = "Special10dropped";
		string _special_11_dropped_save = "Special11dropped";
		string _special_12_dropped_save = "Special12dropped";
		string _special_13_dropped_save = "Special13dropped";
		string _special_balance_dropped_save = "SpecialBalanceDropped";
        
		LoadSettings();
			
		if(PlayerPrefs.HasKey (_levelSave) && PlayerPrefs.HasKey (_currencySave))
		{
			// Drop counters load in three groups, each gated by one key, so saves made before a
			// group existed keep the fields' current values. Keys inside a group are read without
			// their own check, so a missing one would load as 0.
			if(PlayerPrefs.HasKey(_special_0_dropped_save))
			{
				_special_0_ever_dropped = PlayerPrefs.GetInt(_special_0_dropped_save);
				_special_0_ever_dropped_upgraded = PlayerPrefs.GetInt(_special_0_dropped_upgraded_save);
				_special_1_ever_dropped_upgraded = PlayerPrefs.GetInt(_special_1_dropped_upgraded_save);
				_special_1_ever_dropped = PlayerPrefs.GetInt(_special_1_dropped_save);
				_special_2_ever_dropped = PlayerPrefs.GetInt(_special_2_dropped_save);
				_special_3_ever_dropped = PlayerPrefs.GetInt(_special_3_dropped_save);
				_special_4_ever_dropped = PlayerPrefs.GetInt(_special_4_dropped_save);
				_special_5_ever_dropped = PlayerPrefs.GetInt(_special_5_dropped_save);
                
                if (PlayerPrefs.HasKey(_special_10_dropped_save))
                {
                    _special_10_ever_dropped = PlayerPrefs.GetInt(_special_10_dropped_save);
                    _special_11_ever_dropped = PlayerPrefs.GetInt(_special_11_dropped_save);
                    _special_12_ever_dropped = PlayerPrefs.GetInt(_special_12_dropped_save);
                    _special_13_ever_dropped = PlayerPrefs.GetInt(_special_13_dropped_save);
                }

                if (PlayerPrefs.HasKey(_special_balance_dropped_save))
                {
                    _special_balance_ever_dropped = PlayerPrefs.GetInt(_special_balance_dropped_save);
                }

            }
			

			// A mismatch runs ResetProgress, which seeds and loads defaults itself; execution then
			// continues here and reads those freshly written defaults. GetInt gives 0 for a
			// missing saveVersion key, which also mismatches while _saveVersion is 1.
			if(PlayerPrefs.GetInt(_saveVersionSave) != _saveVersion)
			{
				ResetProgress();
			}
				
			// Static and position lists may be absent from an older save. When one is missing, the
			// same defaults SaveStatus seeds are built and written back immediately.
			if(PlayerPrefs.HasKey(_staticSave)){
				_lm.staticStatusString = PlayerPrefs.GetString(_staticSave);
			}
			else
			{
				_lm.staticStatusString = string.Empty;
				for(int i = 0; i < 100; i++){
					if(i == 0){
						_lm.staticStatusString = _lm.staticStatusString + "0";
					}
					else{
						_lm.staticStatusString = _lm.staticStatusString + ",-1";
					}
				}
				
				PlayerPrefs.SetString(_staticSave, _lm.staticStatusString);
				PlayerPrefs.Save();
			}
				
			if(PlayerPrefs.HasKey(_positionSave)){
				_lidman.positionStatusString = PlayerPrefs.GetString(_positionSave);
			}
			else
			{
				_lidman.positionStatusString = string.Empty;
				for(int i = 0; i < 100; i++){
					if(i == 0){
						_lidman.positionStatusString = _lidman.positionStatusString + "0";
					}
					else{
						_lidman.positionStatusString = _lidman.positionStatusString + ",0";
					}
				}
				
				PlayerPrefs.SetString(_positionSave, _lidman.positionStatusString);
				PlayerPrefs.Save();
			}
				
			if(PlayerPrefs.HasKey(_lastPlayedLevelSave)){
				_gm._lastPlayedLevel = PlayerPrefs.GetInt(_lastPlayedLevelSave);
			}
			else
			{
				_gm._lastPlayedLevel = 0;
			}
				
			_lm.levelStatusString = PlayerPrefs.GetString(_levelSave);
			_sm.itemPurchaseStatusString = PlayerPrefs.GetString(_itemPurchaseSave);
			_lm.goldStarsCount = PlayerPrefs.GetInt(_goldStarsSave);
			_lm.silverStarsCount = PlayerPrefs.GetInt(_silverStarsSave);
			_lm.currencyCount = PlayerPrefs.GetInt(_currencySave);
			_loadedSaveVersion = PlayerPrefs.GetInt(_saveVersionSave);
			// Only the string is taken here; it is parsed further down under the same key check.
			if (PlayerPrefs.HasKey(_boostUnlockSave)){
				spawnr._boostUnlockStatusString = PlayerPrefs.GetString (_boostUnlockSave);
			}
			
			// Each list parses into a fresh 100-slot array. Entries fill slots in order, an entry
			// that int.TryParse rejects becomes 0, unfilled slots stay 0, and a list with more
			// than 100 entries would run past the array. Example: "0,-1,x" gives 0, -1, 0 and then
			// 97 zeros.
			_lm.staticStatus = new int[100];
			string[] _staticStatusResults = _lm.staticStatusString.Split(',');
			int parsed;
			for(int i = 0; i < _staticStatusResults.Length; i++){
				int.TryParse(_staticStatusResults[i], out parsed);
				_lm.staticStatus[i] = parsed;
			}

			_lidman.positionStatus = new int[100];
			string[] _positionStatusResults = _lidman.positionStatusString.Split(',');
			int parsedPosition;
			for(int i = 0; i < _positionStatusResults.Length; i++){
				int.TryParse(_positionStatusResults[i], out parsedPosition);
				_lidman.positionStatus[i] = parsedPosition;
			}
			
			_lm.levelStatus = new int[100];
			string[] _levelResults = _lm.levelStatusString.Split(',');
			int parsedLevel;
			for(int i = 0; i < _levelResults.Length; i++){
				int.TryParse(_levelResults[i], out parsedLevel);
				_lm.levelStatus[i] = parsedLevel;
			}
			
			_sm.itemPurchaseStatus = new int[100];
			string[] _purchaseResults = _sm.itemPurchaseStatusString.Split(',');
			int parsedPurchase;
			for(int i = 0; i < _purchaseResults.Length; i++){
				int.TryParse(_purchaseResults[i], out parsedPurchase);
				_sm.itemPurchaseStatus[i] = parsedPurchase;
				
				// Items 10, 11 and 12 fall back to -1 when stored as 0 while item 5 is -1. Item 5
				// is parsed earlier in this same loop, so the check sees its loaded value. For
				// example, item 5 = -1 and item 11 = 0 loads item 11 as -1, while item 5 = 0
				// leaves item 11 at 0.
				if (i == 10 || i == 11 || i == 12)
				{
					if (parsedPurchase == 0 && _sm.itemPurchaseStatus[5] == -1)
					{
						_sm.itemPurchaseStatus[i] = -1;
					}
				}
			}
				
			if(PlayerPrefs.HasKey(_missionCompleteSave)){
				_tm.missionCompleteStatusString = PlayerPrefs.GetString(_missionCompleteSave);
				_tm.missionCompleteStatus = new int[100];
				string[] _missionResults = _tm.missionCompleteStatusString.Split(',');
				int parsedMission;
				for(int i = 0; i < _missionResults.Length; i++){
					int.TryParse(_missionResults[i], out parsedMission);
					_tm.missionCompleteStatus[i] = parsedMission;
				}
			}
			else
			{
				// Without a stored mission list, every mission starts at -1 and the string is
				// rebuilt to match. Nothing is written to PlayerPrefs until a later save.
				_tm.missionCompleteStatus = new int[100];
				for(int i = 0; i < 100; i++){
					_tm.missionCompleteStatus[i] = -1;
				}
				
				_tm.missionCompleteStatusString = string.Empty;
				for(int i = 0; i < 100; i++){
					if(i == 0){
						_tm.missionCompleteStatusString = _tm.missionCompleteStatusString + "-1";
					}
					else{
						_tm.missionCompleteStatusString = _tm.missionCompleteStatusString + ",-1";
					}
				}
			}
				
			// Boost flags use a 20-slot array. With no stored key they are all 0, and
			// _boostUnlockStatusString keeps whatever value it already had.
			if(PlayerPrefs.HasKey(_boostUnlockSave)){
				spawnr._boostUnlockStatus = new int[20];
				string[] _boostUnlockResults = spawnr._boostUnlockStatusString.Split(',');
				int parsedBoost;
				for(int i = 0; i < _boostUnlockResults.Length; i++){
					int.TryParse(_boostUnlockResults[i], out parsedBoost);
					spawnr._boostUnlockStatus[i] = parsedBoost;
				}
			}
			else
			{
				spawnr._boostUnlockStatus = new int[20];
			}
			
			
			// Views refresh only after every array has been replaced, and then loaded marks a
			// completed restore.
			_sm.UpdateShop();
			_lm.UpdateLevels();
			_lm.UpdateStatics();
			_lm.UpdateCurrency();
			loaded = true;
		}
		else
		{
			// No save exists yet, so SaveStatus seeds defaults and calls back into LoadStatus.
			SaveStatus();
		}	
	}
	
	/// <summary>
	/// Opens every level by writing 0 for each entry in _lm.level and reloading. Because 0 is the
	/// value the star check relocks, the next SaveStatus returns each threshold index whose star
	/// total isn't met to -1.
	/// </summary>
	public void UnlockAllLevels(){
		_lm.levelStatusString = string.Empty;
		for(int i = 0; i < _lm.level.Length; i++){
			if(i == 0){
				_lm.levelStatusString = _lm.levelStatusString + "0";
			}
			else{
				_lm.levelStatusString = _lm.levelStatusString + ",0";
			}
		}
		
		string _levelSave = "LevelSave";
		PlayerPrefs.SetString(_levelSave, _lm.levelStatusString);
		PlayerPrefs.Save();
		LoadStatus();
		_tm.ShowPopupNew(Localization.Get("popup_unlock_caption"), Localization.Get("popup_unlock_text"), 0f, -1);
	}

	/// <summary>
	/// Works like UnlockAllLevels but writes 7 instead of 0. The star check relocks only 0, so
	/// these values survive later saves.
	/// </summary>
	public void UnlockAllLevelsToFull(){
		_lm.levelStatusString = string.Empty;
		for(int i = 0; i < _lm.level.Length; i++){
			if(i == 0){
				_lm.levelStatusString = _lm.levelStatusString + "7";
			}
			else{
				_lm.levelStatusString = _lm.levelStatusString + ",7";
			}
		}
		
		string _levelSave = "LevelSave";
		PlayerPrefs.SetString(_levelSave, _lm.levelStatusString);
		PlayerPrefs.Save();
		LoadStatus();
		_tm.ShowPopupNew(Localization.Get("popup_unlock_caption"), Localization.Get("popup_unlock_text"), 0f, -1);
		_gm.CloseDebugConsole();
	}

	/// <summary>
	/// Sets every item to 0 and reloads; with item 5 at 0, the fallback for items 10 to 12 does not
	/// apply.
	/// </summary>
	public void UnlockAllUpgrades(){
		_sm.itemPurchaseStatusString = string.Empty;
		for(int i = 0; i < _sm.item.Length; i++){
			if(i == 0){
				_sm.itemPurchaseStatusString = _sm.itemPurchaseStatusString + "0";
			}
			else{
				_sm.itemPurchaseStatusString = _sm.itemPurchaseStatusString + ",0";
			}
		}
		
		string _itemPurchaseSave = "ItemPurchaseSave";
		PlayerPrefs.SetString(_itemPurchaseSave, _sm.itemPurchaseStatusString);
		PlayerPrefs.Save();
		LoadStatus();
		_tm.ShowPopupNew(Localization.Get("popup_upgrades_unlock_caption"), Localization.Get("popup_upgrades_unlock_text"), 0f, -1);
	}

	/// <summary>
	/// The popup shows before the wipe. DeleteAll removes settings keys too, so the following
	/// LoadStatus reapplies default language, skin, bar colour and effect, keeps music and sfx at
	/// their in-memory values, and then seeds and loads fresh progress.
	/// </summary>
	public void ResetProgress(){
		_tm.ShowPopupNew(Localization.Get("popup_reset_caption"), Localization.Get("popup_reset_text"), 0f, -1);
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		LoadStatus();
		_gm.CloseDebugConsole();
	}

	public void ChallengesLocked(){
		_tm.ShowPopupNew(Localization.Get("popup_reset_caption"), Localization.Get("challenges_locked"), 0f, 18);
	}

	/// <summary>
	/// The bracketed hex value is NGUI colour markup, which tints the appended level ID inside the
	/// localized message.
	/// </summary>
	public void LeaderboardsBetterScore(string _levelID){
		_tm.ShowPopupNew(Localization.Get("popup_better_score_caption"), Localization.Get("popup_better_score_text_1") + "[F4B819] " + _levelID, 0f, 18);
	}
	
	/// <summary>
	/// Each wrapper fixes a level number and a wording choice and forwards to ItemLocked.
	/// </summary>
	public void ItemLocked5(){
		ItemLocked(5, false);
	}
	public void ItemLocked15(){
		ItemLocked(15, false);
	}
	public void ItemLocked20(){
		ItemLocked(20, false);
	}
	public void ItemLocked25(){
		ItemLocked(25, false);
	}
	public void ItemLocked30(){
		ItemLocked(30, false);
	}

	/// <summary>
	/// The _4stars variants pass true, which selects the item_locked_1a opening text.
	/// </summary>
	public void ItemLocked5_4stars(){
		ItemLocked(5, true);
	}
	public void ItemLocked10_4stars(){
		ItemLocked(10, true);
	}
	public void ItemLocked15_4stars(){
		ItemLocked(15, true);
	}
	public void ItemLocked20_4stars(){
		ItemLocked(20, true);
	}
	public void ItemLocked25_4stars(){
		ItemLocked(25, true);
	}
	public void ItemLocked30_4stars(){
		ItemLocked(30, true);
	}
	public void ItemLocked35_4stars(){
		ItemLocked(35, true);
	}
	public void ItemLocked40_4stars(){
		ItemLocked(40, true);
	}
	public void ItemLocked45_4stars(){
		ItemLocked(45, true);
	}
	public void ItemLocked50_4stars(){
		ItemLocked(50, true);
	}
	
	/// <summary>
	/// Builds the message as the opening text, the level number between spaces, then item_locked_2.
	/// For example, ItemLocked(15, false) shows Get("item_locked_1") + " 15 " +
	/// Get("item_locked_2").
	/// </summary>
	public void ItemLocked(int levelToUnlock, bool fourStars){
		string _message;
		
		if(!fourStars){
			_message = Localization.Get("item_locked_1") + " " + levelToUnlock + " " + Localization.Get("item_locked_2");
		}
		else{
			_message = Localization.Get("item_locked_1a") + " " + levelToUnlock + " " + Localization.Get("item_locked_2");
		}
		
		_tm.ShowPopupNew(Localization.Get("popup_reset_caption"), _message, 0f, 18);
	}

	/// <summary>
	/// Adds 10000 to currencyCount, not silverStarsCount, refreshes the display and persists
	/// through SaveStatus, which also reruns the star unlock check.
	/// </summary>
	public void AddSilverStars(){
		_lm.currencyCount = _lm.currencyCount + 10000;
		_lm.UpdateCurrency();
		SaveStatus();
	}

	/// <summary>
	/// Keeps only a higher score; ties and lower scores leave the best unchanged. The value stays
	/// in memory, nothing goes to PlayerPrefs here, and level must index bestLevelScore.
	/// </summary>
	public void SetBestLevelScore (int level, int score){
		if (_lm.bestLevelScore[level] < score){
			_lm.bestLevelScore[level] = score;
		}
	}

	/// <summary>
	/// Applies the same higher-only rule to statics, also in memory only.
	/// </summary>
	public void SetBestStaticsScore (int statics, int score){
		if (_lm.bestStaticScore[statics] < score){
			_lm.bestStaticScore[statics] = score;
		}
	}
}
