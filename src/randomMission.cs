/*
 * Picks a random unlocked level and up to three random unlocked boosts for a mission. It shows
 * them in a label and sprites, and stores the choice in PlayerPrefs so later runs reload it
 * instead of rolling again. Start chooses between the two paths by checking whether the marker key
 * exists. Generation first runs ChooseRandomBoosts, which fills the boost fields, then picks the
 * level, updates the UI and writes every key. Both paths turn each boost ID into a sprite name
 * through SetBoostSprite, which leaves its answer in the shared _currentBoostSprite field for the
 * caller to copy at once.
 */
using UnityEngine;

public class randomMission : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs key whose presence alone marks a saved mission; GenerateRandomMission writes a
	/// fixed string to it, and Start only calls HasKey and never reads the value.
	/// </summary>
	public string _randomMissionStringID;
	
	//These strings are used to save and load the level chosen for the mission.
	public string _chosenLevelStringID;
	
	//These strings are used to save and load the first, second and third randomly chosen boosts.
	public string _chosenBoost1StringID;
	public string _chosenBoost2StringID;
	public string _chosenBoost3StringID;
	
	/// <summary>
	/// Mode flags. ChooseRandomBoosts tests them in the order one, two, three and returns after the
	/// first true one. The UI blocks in LoadSavedMission and GenerateRandomMission run for every
	/// true flag, so with several set, the last block's description is the one left showing.
	/// </summary>
	public bool _oneBoost;
	public bool _twoBoosts;
	public bool _threeBoosts;
	
	/// <summary>
	/// Widgets written by LoadSavedMission and GenerateRandomMission; the second and third sprites
	/// are only touched in the modes that use them.
	/// </summary>
	public UILabel _description;
	public UISprite _boost1sprite;
	public UISprite _boost2sprite;
	public UISprite _boost3sprite;
	
	/// <summary>
	/// Scratch output of SetBoostSprite; each caller copies it right after the call, before the
	/// next call overwrites it.
	/// </summary>
	private string _currentBoostSprite;
	
	//The level that the player needs to reach.
	private int _chosenLevel;
	
	//The boosts (if any) chosen by the script.
	private int _chosenBoost1;
	/// <summary>
	/// These fields stay 0, or keep an earlier value, when the mode needs fewer boosts or too few
	/// boosts are unlocked; 0 matches no branch in SetBoostSprite.
	/// </summary>
	private int _chosenBoost2;
	private int _chosenBoost3;
	
	public timedMission _timedMission;
	
	//A reference to the levelManager script
	public levelManager lmanager;
	
	//A reference to the trophyManager script.
	public trophyManager _tm;
	
	//These flags are named according to the boost IDs. They are set when the corresponding boost is shown.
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
	
	//An auxiliar list to help in the generation of a random boost.
	private System.Collections.Generic.List<int> availableBoosts;
	
	//The initial indexes of the boosts in the levelManager list.
	private int[] _boostlevels = new int[] {0,1,2,3,5,6,7,8,10,11,12,13,15,16,17,18,20,21,22,23,25,26,27,28,30,31,32,33,35,36,37,38,40,41,42,43,45,46,47,48};
	
	private void Start(){
		// A saved mission exists, so the four ints are restored before LoadSavedMission, which
		// reads them to rebuild the UI.
		if (PlayerPrefs.HasKey(_randomMissionStringID)){
			_chosenLevel = PlayerPrefs.GetInt(_chosenLevelStringID);
			_chosenBoost1 = PlayerPrefs.GetInt(_chosenBoost1StringID);
			_chosenBoost2 = PlayerPrefs.GetInt(_chosenBoost2StringID);
			_chosenBoost3 = PlayerPrefs.GetInt(_chosenBoost3StringID);
			LoadSavedMission();			
		}
		else{
			// No saved mission yet, so one is rolled and saved, and later Starts take the load
			// branch instead.
			GenerateRandomMission();
		}
	}
	
	//Returns the chosen level.
	public int GetChosenLevel(){
		return _chosenLevel;
	}
	
	//Returns the chosen first boost.
	public int GetChosenBoost1(){
		return _chosenBoost1;
	}
	
	//Returns the chosen second boost.
	public int GetChosenBoost2(){
		return _chosenBoost2;
	}
	
	//Returns the chosen third boost.
	public int GetChosenBoost3(){
		return _chosenBoost3;
	}
	
	//Loads the saved random level and the (saved) respective boosts
	public void LoadSavedMission(){
		availableBoosts = new System.Collections.Generic.List<int>();
		
		// Each block sets the description and fills as many sprites as the mode has boosts. The
		// level is stored zero-based and shown one-based, so a saved level 6 is displayed as 7.
		if (_oneBoost){
			_description.text = Localization.Get("random_mission_desc_01") + " " + (_chosenLevel+1) + "\n" + Localization.Get("random_mission_desc_02");
			SetBoostSprite(_chosenBoost1);
			_boost1sprite.spriteName = _currentBoostSprite;
		}
		
		if (_twoBoosts){
			_description.text = Localization.Get("random_mission_desc_01") + " " + (_chosenLevel+1) + "\n" + Localization.Get("random_mission_desc_03");
			// Each SetBoostSprite call must be followed by its copy before the next call, because
			// both calls report through the same field.
			SetBoostSprite(_chosenBoost1);
			_boost1sprite.spriteName = _currentBoostSprite;
			SetBoostSprite(_chosenBoost2);
			_boost2sprite.spriteName = _currentBoostSprite;
		}
		
		if (_threeBoosts){
			_description.text = Localization.Get("random_mission_desc_01") + " " + (_chosenLevel+1) + "\n" + Localization.Get("random_mission_desc_04");
			SetBoostSprite(_chosenBoost1);
			_boost1sprite.spriteName = _currentBoostSprite;
			SetBoostSprite(_chosenBoost2);
			_boost2sprite.spriteName = _currentBoostSprite;
			SetBoostSprite(_chosenBoost3);
			_boost3sprite.spriteName = _currentBoostSprite;
		}
	}
	
	//Generates a random mission.
	public void GenerateRandomMission(){
		
		// Clears every boost flag so that only the flags set by the SetBoostSprite calls below end
		// up true.
		_boost_1 = _boost_2 = _boost_3 = _boost_4 = _boost_5 = _boost_6 = _boost_7 = _boost_8 = _boost_9 = _boost_10 = _boost_11 = _boost_12 = _boost_13 = _boost_14 = _boost_15 = false;
		
		//First, the random boosts are chosen. Then a random unlocked level is picked.
		ChooseRandomBoosts();
		
		// Collects levels whose levelStatus is above -1, skipping every fifth index from 4 to 49
		// and the indexes 50 to 53. Indexes 4 to 49 here are the same ones that ChooseRandomBoosts
		// reads to unlock boosts.
		System.Collections.Generic.List<int> eligibleLevels = new System.Collections.Generic.List<int>();
				
		// The loop bound comes from lmanager.level while the statuses come from
		// lmanager.levelStatus, so levelStatus needs at least as many entries as level.
		for (int i = 0; i < lmanager.level.Length; i++){
			if (lmanager.levelStatus[i] > -1){
				if (i!=4 && i!=9 && i!=14 && i!=19 && i!=24 && i!=29 && i!=34 && i!=39 && i!=44 && i!=49 && i!=50 && i!=51 && i!=52 && i!=53){
					eligibleLevels.Add(i);
				}
			}
		}

		
		// Unity's int Random.Range excludes the upper bound, so this always gives a valid index
		// into eligibleLevels. With 7 eligible levels it returns 0 to 6.
		int randomIndex = UnityEngine.Random.Range(0, eligibleLevels.Count);
		
		// If no level qualifies, Random.Range(0, 0) returns 0 and indexing the empty list throws
		// ArgumentOutOfRangeException, so at least one eligible level is a precondition.
		int chosenLevelAux = eligibleLevels[randomIndex];
		
		// Same display as LoadSavedMission but using the local pick, because _chosenLevel is only
		// updated after the UI is written.
		if (_oneBoost){
			_description.text = Localization.Get("random_mission_desc_01") + " " + (chosenLevelAux+1) + "\n" + Localization.Get("random_mission_desc_02");
			SetBoostSprite(_chosenBoost1);
			_boost1sprite.spriteName = _currentBoostSprite;
		}
		
		if (_twoBoosts){
			_description.text = Localization.Get("random_mission_desc_01") + " " + (chosenLevelAux+1) + "\n" + Localization.Get("random_mission_desc_03");
			SetBoostSprite(_chosenBoost1);
			_boost1sprite.spriteName = _currentBoostSprite;
			SetBoostSprite(_chosenBoost2);
			_boost2sprite.spriteName = _currentBoostSprite;
		}
		
		if (_threeBoosts){
			_description.text = Localization.Get("random_mission_desc_01") + " " + (chosenLevelAux+1) + "\n" + Localization.Get("random_mission_desc_04");
			SetBoostSprite(_chosenBoost1);
			_boost1sprite.spriteName = _currentBoostSprite;
			SetBoostSprite(_chosenBoost2);
			_boost2sprite.spriteName = _currentBoostSprite;
			SetBoostSprite(_chosenBoost3);
			_boost3sprite.spriteName = _currentBoostSprite;
		}
		
		_chosenLevel = chosenLevelAux;
		
		//The PlayerPrefs values of the mission are saved.
		PlayerPrefs.SetString(_randomMissionStringID, "missionOk");
		PlayerPrefs.SetInt(_chosenLevelStringID, chosenLevelAux);
		PlayerPrefs.SetInt(_chosenBoost1StringID, _chosenBoost1);
		PlayerPrefs.SetInt(_chosenBoost2StringID, _chosenBoost2);
		PlayerPrefs.SetInt(_chosenBoost3StringID, _chosenBoost3);
	}
	
	//Chooses random boosts excluding the boosts that the user didn't unlocked so far.
	private void ChooseRandomBoosts(){
		
		// A fresh list on each call, so the removals made while picking never carry over to the
		// next generation.
		availableBoosts = new System.Collections.Generic.List<int>();
		
		// A boost becomes available when its gate level's status is above 2. Level 4 gives boost
		// 4; level 9 gives 8 and 11; level 14 gives 1; level 19 gives 5; level 24 gives 2, 9 and
		// 14; level 29 gives 12 and 15; level 34 gives 3; level 39 gives 6; level 44 gives 10;
		// level 49 gives 13. Boost 7 has no gate, so it is never offered.
		if (lmanager.levelStatus[4] > 2){
			availableBoosts.Add(4);
		}
		
		if (lmanager.levelStatus[9] > 2){
			availableBoosts.Add(8);
		}
		
		if (lmanager.levelStatus[9] > 2){
			availableBoosts.Add(11);
		}
		
		if (lmanager.levelStatus[14] > 2){
			availableBoosts.Add(1);
		}
		
		if (lmanager.levelStatus[19] > 2){
			availableBoosts.Add(5);
		}
		
		if (lmanager.levelStatus[24] > 2){
			availableBoosts.Add(2);
		}
		
		if (lmanager.levelStatus[24] > 2){
			availableBoosts.Add(9);
		}
		
		if (lmanager.levelStatus[24] > 2){
			availableBoosts.Add(14);
		}
		
		if (lmanager.levelStatus[29] > 2){
			availableBoosts.Add(12);
		}
		
		if (lmanager.levelStatus[29] > 2){
			availableBoosts.Add(15);
		}
		
		if (lmanager.levelStatus[34] > 2){
			availableBoosts.Add(3);
		}
		
		if (lmanager.levelStatus[39] > 2){
			availableBoosts.Add(6);
		}
		
		if (lmanager.levelStatus[44] > 2){
			availableBoosts.Add(10);
		}
		
		if (lmanager.levelStatus[49] > 2){
			availableBoosts.Add(13);
		}
		
		// With nothing unlocked no branch runs, and the boost fields keep their earlier values.
		if (availableBoosts.Count > 0){
			if (_oneBoost){
				int indexOne = UnityEngine.Random.Range(0,availableBoosts.Count);
				_chosenBoost1 = availableBoosts[indexOne];
				return;
			}
			
			if (_twoBoosts){
				
				int indexOne = UnityEngine.Random.Range(0,availableBoosts.Count);
				int chosenOne = availableBoosts[indexOne];
				
				// Exclusion groups: 4, 5 and 6 exclude one another, as do 2 with 10 and 14 with
				// 15. Once the first pick falls in a group, its partners are removed so the next
				// draw cannot come from the same group.
				if (chosenOne == 4){
					if (availableBoosts.Contains(5)){
						availableBoosts.Remove(5);
					}
					if (availableBoosts.Contains(6)){
						availableBoosts.Remove(6);
					}
				}
				
				if (chosenOne == 5){
					if (availableBoosts.Contains(4)){
						availableBoosts.Remove(4);
					}
					if (availableBoosts.Contains(6)){
						availableBoosts.Remove(6);
					}
				}
				
				if (chosenOne == 6){
					if (availableBoosts.Contains(4)){
						availableBoosts.Remove(4);
					}
					if (availableBoosts.Contains(5)){
						availableBoosts.Remove(5);
					}
				}
				
				if (chosenOne == 10){
					if (availableBoosts.Contains(2)){
						availableBoosts.Remove(2);
					}
				}
				
				if (chosenOne == 2){
					if (availableBoosts.Contains(10)){
						availableBoosts.Remove(10);
					}
				}
				
				if (chosenOne == 14){
					if (availableBoosts.Contains(15)){
						availableBoosts.Remove(15);
					}
				}
				
				if (chosenOne == 15){
					if (availableBoosts.Contains(14)){
						availableBoosts.Remove(14);
					}
				}
				
				_chosenBoost1 = chosenOne;
				
				// The pick itself is removed last so the second draw can't repeat it. Example:
				// from [4,5,8], a first pick of 4 removes 5 and then 4, leaving [8], so the second
				// boost is 8.
				availableBoosts.Remove(chosenOne);
				
				// With an empty list Random.Range(0, 0) returns 0; the guard below then gives 0
				// instead of indexing the list.
				int indexTwo = UnityEngine.Random.Range(0,availableBoosts.Count);
				
				_chosenBoost2 = availableBoosts.Count > 0 ? availableBoosts[indexTwo] : 0;
				return;
			}
			
			if (_threeBoosts){
				
				// Same first pick and exclusion rules as in the two-boost branch.
				int indexOne = UnityEngine.Random.Range(0,availableBoosts.Count);
				int chosenOne = availableBoosts[indexOne];
				
				if (chosenOne == 4){
					if (availableBoosts.Contains(5)){
						availableBoosts.Remove(5);
					}
					if (availableBoosts.Contains(6)){
						availableBoosts.Remove(6);
					}
				}
				
				if (chosenOne == 5){
					if (availableBoosts.Contains(4)){
						availableBoosts.Remove(4);
					}
					if (availableBoosts.Contains(6)){
						availableBoosts.Remove(6);
					}
				}
				
				if (chosenOne == 6){
					if (availableBoosts.Contains(4)){
						availableBoosts.Remove(4);
					}
					if (availableBoosts.Contains(5)){
						availableBoosts.Remove(5);
					}
				}
				
				if (chosenOne == 10){
					if (availableBoosts.Contains(2)){
						availableBoosts.Remove(2);
					}
				}
				
				if (chosenOne == 2){
					if (availableBoosts.Contains(10)){
						availableBoosts.Remove(10);
					}
				}
				
				if (chosenOne == 14){
					if (availableBoosts.Contains(15)){
						availableBoosts.Remove(15);
					}
				}
				
				if (chosenOne == 15){
					if (availableBoosts.Contains(14)){
						availableBoosts.Remove(14);
					}
				}
				
				_chosenBoost1 = chosenOne;
				
				availableBoosts.Remove(chosenOne);
				
				int indexTwo = UnityEngine.Random.Range(0,availableBoosts.Count);
				
				// When the list is already empty, chosenTwo is 0; it matches no exclusion rule,
				// and the Remove below finds nothing.
				int chosenTwo = availableBoosts.Count > 0 ? availableBoosts[indexTwo] : 0;
				
				// The second pick applies the same exclusions, so the third draw can't share a
				// group with either earlier boost. Example: from [2,4,10,12], a first pick of 4
				// leaves [2,10,12]; a second pick of 2 removes 10 and then 2, leaving [12] for the
				// third.
				if (chosenTwo == 4){
					if (availableBoosts.Contains(5)){
						availableBoosts.Remove(5);
					}
					if (availableBoosts.Contains(6)){
						availableBoosts.Remove(6);
					}
				}
				
				if (chosenTwo == 5){
					if (availableBoosts.Contains(4)){
						availableBoosts.Remove(4);
					}
					if (availableBoosts.Contains(6)){
						availableBoosts.Remove(6);
					}
				}
				
				if (chosenTwo == 6){
					if (availableBoosts.Contains(4)){
						availableBoosts.Remove(4);
					}
					if (availableBoosts.Contains(5)){
						availableBoosts.Remove(5);
					}
				}
				
				if (chosenTwo == 10){
					if (availableBoosts.Contains(2)){
						availableBoosts.Remove(2);
					}
				}
				
				if (chosenTwo == 2){
					if (availableBoosts.Contains(10)){
						availableBoosts.Remove(10);
					}
				}
				
				if (chosenTwo == 14){
					if (availableBoosts.Contains(15)){
						availableBoosts.Remove(15);
					}
				}
				
				if (chosenTwo == 15){
					if (availableBoosts.Contains(14)){
						availableBoosts.Remove(14);
					}
				}
				
				_chosenBoost2 = chosenTwo;
				
				availableBoosts.Remove(chosenTwo);
				
				int indexThree = UnityEngine.Random.Range(0,availableBoosts.Count);
				// 0 when nothing is left, for instance when only two compatible boosts were
				// unlocked.
				_chosenBoost3 = availableBoosts.Count > 0 ? availableBoosts[indexThree] : 0;
			}
		}
	}
	
	//Given a boostID, sets the correct boost sprite.
	private void SetBoostSprite(int _boostID){
		// Boost ID n takes the sprite name at index n+5 of shopManager._itemSprites, so IDs 1 to
		// 15 use indexes 6 to 20; ID 4 reads index 9. The shopManager is fetched from the
		// levelManager's GameObject on each match, so it must sit on that object. An ID outside 1
		// to 15, such as 0, matches nothing and leaves _currentBoostSprite unchanged.
		if (_boostID == 1){
			_boost_1 = true;
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[6].name;
		}
		
		if (_boostID == 2){
			_boost_2 = true;
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[7].name;
		}
		
		if (_boostID == 3){
			_boost_3 = true;
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[8].name;
		}
		
		if (_boostID == 4){
			_boost_4 = true;
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[9].name;
		}
		
		if (_boostID == 5){
			_boost_5 = true;
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[10].name;
		}
		
		if (_boostID == 6){
			_boost_6 = true;
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[11].name;
		}
		
		if (_boostID == 7){
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[12].name;
		}
		
		if (_boostID == 8){
			_boost_8 = true;
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[13].name;
		}
		
		if (_boostID == 9){
			_boost_9 = true;
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[14].name;
		}
		
		if (_boostID == 10){
			_boost_10 = true;
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[15].name;
		}
		
		if (_boostID == 11){
			_boost_11 = true;
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[16].name;
		}
		
		if (_boostID == 12){
			_boost_12 = true;
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[17].name;
		}
		
		if (_boostID == 13){
			_boost_13 = true;
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[18].name;
		}
		
		if (_boostID == 14){
			_boost_14 = true;
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[19].name;
		}
		
		if (_boostID == 15){
			_boost_15 = true;
			_currentBoostSprite = lmanager.gameObject.GetComponent<shopManager>()._itemSprites[20].name;
		}
	}
}
