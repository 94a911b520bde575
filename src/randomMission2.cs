using UnityEngine;

/// <summary>
/// Daily mission that asks the player to clear one number a set number of times. It is saved in
/// PlayerPrefs between sessions.
/// </summary>
public class randomMission2 : MonoBehaviour {

	public string _randomMissionStringID;
	
	//This string is used to save and load the random level number.
	public string _chosenNumberStringID;
	
	//This string is used to save and load the random times number.
	public string _chosenNomberofTimesStringID;
	
	public int _maxNumber;
	
	public UILabel _description;
	
	//This is the chosen level number.
	public int _chosenNumber;
	
	//This is the chosen number of times the player must successfully play the specified level.
	private int _chosenNumberOfTimes;
	
	public timedMission _timedMission;
	
	public mission _mission;
	
	//A reference to the levelManager script.
	public levelManager lmanager;
	
	//A reference to the trophyManager script.
	public trophyManager _tm; 
	
	public Spawner _spawner;
	
	public UISprite _icon;
	
	//This is an auxiliar list to deal with the internal choosing mechanism.
	private System.Collections.Generic.List<int> list;
	
	//The possible number of times the player must play the specified level.
	private int[] _times = new int[] {5,10,15,30};
	
	private void Start(){
		// Unlike randomMission, this class doesn't generate anything when no save exists.
		// GenerateRandomMission has to be called from outside.
		if (PlayerPrefs.HasKey(_randomMissionStringID)){
			_chosenNumber = PlayerPrefs.GetInt(_chosenNumberStringID);
			_chosenNumberOfTimes = PlayerPrefs.GetInt(_chosenNomberofTimesStringID);
			_mission.MaximumProgressValue = _chosenNumberOfTimes;
			LoadSavedMission();			
		}
	}
	
	//Returns the chosen level number.
	public int GetChosenNumber(){
		return _chosenNumber;
	}
	
	//Returns the chosen number of times.
	public int GetChosenNumberOfTimes(){
		return _chosenNumberOfTimes;
	}
	
	//Loads the saved random number and the respective number of times
	public void LoadSavedMission(){
		int shownNumber = _chosenNumber;
		// Numbers above 25 are shown as 25 minus the number, so 30 is displayed as -5. The
		// unchanged number is still used to pick the icon.
		if (_chosenNumber > 25){
			shownNumber = 25 - _chosenNumber;
		}
		_description.text = Localization.Get("random2_mission_desc_01") + " " + _chosenNumberOfTimes + " " + Localization.Get("random2_mission_desc_02") + " " + shownNumber;
		_icon.spriteName = _spawner.Numbers[_chosenNumber].GetComponent<SpriteRenderer>().sprite.name;
		_mission.MaximumProgressValue = _chosenNumberOfTimes;
		// The progress bar needs one more step than the number of clears, so a 5-times mission
		// gets 6 steps, counting an empty starting state.
		_timedMission._progressBar.numberOfSteps = (_chosenNumberOfTimes+1);
	}
	
	//Generates a random mission.
	public void GenerateRandomMission(){
		
		//Chooses a random number of times. 
		int _times_index = UnityEngine.Random.Range(0,_times.Length);
		_chosenNumberOfTimes = _times[_times_index];
		
		// The upper bound is exclusive, so with 10 unlocked levels the number is between 1 and 9.
		_chosenNumber = UnityEngine.Random.Range (1, _timedMission.CountUnlockedLevels());
		
		
		int shownNumber = Mathf.Min(_chosenNumber, 50);
		if (_chosenNumber > 25){
			shownNumber = 25 - shownNumber;
		}
		_description.text = Localization.Get("random2_mission_desc_01") + " " + _chosenNumberOfTimes + " " + Localization.Get("random2_mission_desc_02") + " " + shownNumber;
		
		// The cap keeps the description, the Spawner.Numbers lookup and the saved value at 50 or
		// below.
		if (_chosenNumber > 50){
			_chosenNumber = 50;
		}
		
		_icon.spriteName = _spawner.Numbers[_chosenNumber].GetComponent<SpriteRenderer>().sprite.name;
		_mission.MaximumProgressValue = _chosenNumberOfTimes;
		_timedMission._progressBar.numberOfSteps = (_chosenNumberOfTimes+1);
		
		PlayerPrefs.SetString(_randomMissionStringID, "mission2Ok");
		PlayerPrefs.SetInt(_chosenNumberStringID, _chosenNumber);
		PlayerPrefs.SetInt(_chosenNomberofTimesStringID, _chosenNumberOfTimes);
	}
}
