/*
 * Drives the game's popup panels and its mission list, and grants achievements from level
 * progress. Each Show method fills a panel's labels and icon, stores a sound index in _soundInt
 * and schedules a matching Tween...In method through Invoke; that method slides the panel to the
 * origin and plays the sound unless it is -1. Most Hide methods slide their panel off to x 1500.
 * Tutorial popups raise pause flags on _gm.spawnr that the matching Hide or follow-up method
 * clears. Missions are indexed by id in both _missions and missionCompleteStatus, and
 * UpdateMissionProgress, CompleteMission, ClaimReward and FailMission move a mission between
 * states, save through _gm._lsm, and move its row in or out of _missionsGrid.
 */
using UnityEngine;

public class trophyManager : MonoBehaviour
{
	public GameObject PopupPanel;
	public GameObject PopupPanelNew;
	public GameObject PopupPanelBuy;
	public GameObject PopupPanelBuyButtonBuy;
	public GameObject PopupPanelBuyButtonBack;
	public GameObject PopupPanelModTutorial;
	public GameObject TutorialPopupPanel;
	public GameObject PopupPanelSpecialTutorial;
	public GameObject PopupPanelKolo;

	/// <summary>
	/// Fixed icons for special tutorial ids 7 and 99, used by both special tutorial methods.
	/// </summary>
	public Sprite _ujemneSprite;
	public Sprite _wysokieSprite;

	public UIGrid _missionsGrid;
	/// <summary>
	/// Indexed by mission id. Element i must be the row whose mission.MissionID is i, because
	/// ResolveClickOnMission reads the id from the clicked row and ClaimReward then indexes this
	/// array with it.
	/// </summary>
	public Transform[] _missions;
	/// <summary>
	/// Parent for hidden rows. HideMission moves a row here so that it leaves _missionsGrid and
	/// Reposition no longer lays it out.
	/// </summary>
	public Transform _czysciec;

	/// <summary>
	/// Turned on whenever a mission becomes visible or completable, and turned off by
	/// RefreshMissionsScreen.
	/// </summary>
	public GameObject _newLabelOnDailyButton;

	/// <summary>
	/// Runs parallel to _missions and must be at least as long. The values are -1 while hidden, 0
	/// up to the maximum as progress, 999 when complete but unclaimed, 1000 when claimed and 1001
	/// when failed.
	/// </summary>
	public int[] missionCompleteStatus;	
	public string missionCompleteStatusString;

	public GameObject _newCoinsPopup;
	public GameObject _newGreenShamrocksPopup;
	public GameObject _newGoldenShamrocksPopup;
	public GameObject _newGuardsPopup;
	public GameObject _newMissionPopup;
	public GameObject _newMissionsPopup;
	public GameObject _missionCompletedPopup;
	/// <summary>
	/// Flags for the mission-completed toast. OnMissionCompletedPopup sets them, and they are read
	/// when the toast slides out to decide whether a new-mission toast follows and which one.
	/// </summary>
	bool _tempPopupAfterPopup;
	bool _tempMultipleMissionsUnlocked;

	soundManager _soundMan;
	gameManager _gm;
	/// <summary>
	/// Sound index shared by every Tween...In method. It is read when the Invoke fires, not when
	/// the Show method ran, so a second Show call made before the delay ends changes the sound of
	/// the first. A value of -1 means silent.
	/// </summary>
	int _soundInt;
	/// <summary>
	/// State for the mod tutorial chain, kept between ShowPopupModTotorial, HidePopupModTutorial
	/// and ShowSecondModTut.
	/// </summary>
	int _nextIDTemp;
	int _nextNextIDTemp;
	bool _unlockedTemp;
	bool _showHowToUnlockTemp;

	/// <summary>
	/// The mission HideMission acts on. ClaimReward, FailMission and RefreshMissionsScreen set it
	/// just before HideMission runs or is scheduled.
	/// </summary>
	int currentMissionID;

	/// <summary>
	/// Y rows chosen when the golden shamrock and guard toasts slide in. They are kept so that each
	/// slide-out leaves on the same row.
	/// </summary>
	int goldenY;
	int guardsY;

	public UIPanel _missionsPanel;

	void Awake ()
	{
		// Found by name once here. Most Show methods look it up again before their delayed tween
		// plays a sound through it.
		_soundMan = GameObject.Find ("SoundManager").GetComponent<soundManager>();
		// gameManager, achievementsManager and levelManager must sit on this same GameObject,
		// since a GetComponent call with no target searches only this object.
		_gm = GetComponent<gameManager>();
	}

	void Start ()
	{
		// Clips the mission rows to the panel's bounds with softened edges.
		_missionsPanel.clipping = UIDrawCall.Clipping.SoftClip;
		UnhideMissionsAtStart();
	}

	void UnhideMissionsAtStart ()
	{
	}

	/// <summary>
	/// Maps reached levels to achievements, each granted when its status is above 0: achievement 1
	/// uses levelStatus index 9, 2 uses 19, 3 uses 14, 4 uses 4, 5 through 10 use 24, 29, 34, 39,
	/// 44 and 49, and 11 uses 50. Achievement 12 instead needs levelStatus[51] above -1, so a
	/// status of 0 counts. Each call asks again for every met achievement; nothing here records
	/// which were already granted.
	/// </summary>
	public void CheckTrophyStatus ()
	{
		// Achievement 1 is unhidden on each call, before any unlock.
		GetComponent<achievementsManager>().UnhideAchievement(1);

		if (GetComponent<levelManager>().levelStatus[9] > 0)
		{
			GetComponent<achievementsManager>().UnlockAchievement(1);
		}

		if (GetComponent<levelManager>().levelStatus[19] > 0)
		{
			GetComponent<achievementsManager>().UnlockAchievement(2);
		}

		if (GetComponent<levelManager>().levelStatus[14] > 0)
		{
			GetComponent<achievementsManager>().UnlockAchievement(3);
		}

		if (GetComponent<levelManager>().levelStatus[4] > 0)
		{
			GetComponent<achievementsManager>().UnlockAchievement(4);
		}

		if (GetComponent<levelManager>().levelStatus[24] > 0)
		{
			GetComponent<achievementsManager>().UnlockAchievement(5);
		}

		if (GetComponent<levelManager>().levelStatus[29] > 0)
		{
			GetComponent<achievementsManager>().UnlockAchievement(6);
		}

		if (GetComponent<levelManager>().levelStatus[34] > 0)
		{
			GetComponent<achievementsManager>().UnlockAchievement(7);
		}

		if (GetComponent<levelManager>().levelStatus[39] > 0)
		{
			GetComponent<achievementsManager>().UnlockAchievement(8);
		}

		if (GetComponent<levelManager>().levelStatus[44] > 0)
		{
			GetComponent<achievementsManager>().UnlockAchievement(9);
		}

		if (GetComponent<levelManager>().levelStatus[49] > 0)
		{
			GetComponent<achievementsManager>().UnlockAchievement(10);
		}

		if (GetComponent<levelManager>().levelStatus[50] > 0)
		{
			GetComponent<achievementsManager>().UnlockAchievement(11);
		}

		if (GetComponent<levelManager>().levelStatus[51] > -1)
		{
			GetComponent<achievementsManager>().UnlockAchievement(12);
		}
	}

	/// <summary>
	/// Plays sound 0 at once rather than after the slide. Children 0 and 1 of PopupPanel must carry
	/// the caption and content UILabels.
	/// </summary>
	public void ShowPopup (string _captionString, string _contentString)
	{
		_soundMan = GameObject.Find ("SoundManager").GetComponent<soundManager>();
		_soundMan.PlaySelectedSound(0);

		UILabel _caption = PopupPanel.transform.GetChild(0).GetComponent<UILabel>();
		UILabel _content = PopupPanel.transform.GetChild(1).GetComponent<UILabel>();

		_caption.text = _captionString;
		_content.text = _contentString;

		TweenPosition.Begin (PopupPanel, 0.2f, new Vector3 (0, 0, 0)).method = UITweener.Method.EaseOut;
	}

	public void HidePopup ()
	{
		_soundMan = GameObject.Find ("SoundManager").GetComponent<soundManager>();
		// PopupPanel leaves upward to y 2500, unlike the other panels, which leave sideways.
		TweenPosition.Begin (PopupPanel, 0.2f, new Vector3 (0, 2500, 0)).method = UITweener.Method.EaseOut;
	}

	/// <summary>
	/// The panel is activated and its text set at once, and it slides in after _delay seconds.
	/// _sound is stored in _soundInt and played by TweenPopupIn; pass -1 for silence.
	/// </summary>
	public void ShowPopupNew (string _captionString, string _contentString, float _delay, int _sound)
	{
		_soundMan = GameObject.Find ("SoundManager").GetComponent<soundManager>();
		_soundInt = _sound;

		PopupPanelNew.SetActive(true);

		UILabel _caption = PopupPanelNew.transform.GetChild(0).GetComponent<UILabel>();
		UILabel _content = PopupPanelNew.transform.GetChild(1).GetComponent<UILabel>();

		_caption.text = _captionString;
		_content.text = _contentString;

		Invoke ("TweenPopupIn", _delay);
	}

	void TweenPopupIn ()
	{
		TweenPosition.Begin (PopupPanelNew, 0.2f, new Vector3 (0, 0, 0)).method = UITweener.Method.EaseOut;
		if (_soundInt != -1)
		{
			_soundMan.PlaySelectedSound(_soundInt);
		}
	}

	public void HidePopupNew ()
	{
		TweenPosition.Begin (PopupPanelNew, 0.2f, new Vector3 (1500, 0, 0)).method = UITweener.Method.EaseIn;
	}

	/// <summary>
	/// The id picks which one of the five children under child 0 of PopupPanelBuy is shown: 6 shows
	/// child 0, 7 child 1, 8 child 2, 9 child 3 and 13 child 4. Any other id leaves those children
	/// as they were. The panel opens silently, and _currentOpenConsumableBuyWindow is recorded only
	/// for id 13.
	/// </summary>
	public void ShowPopupBuy (int _id)
	{
		PopupPanelBuy.SetActive(true);

		// Both buttons are shown first, so only id 7 ends with them hidden.
		PopupPanelBuyButtonBuy.SetActive(true);
		PopupPanelBuyButtonBack.SetActive(true);

		_soundMan = GameObject.Find ("SoundManager").GetComponent<soundManager>();
		_soundInt = -1;

		PopupPanelBuy.SetActive(true);

		if (_id == 6)
		{
			PopupPanelBuy.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
			PopupPanelBuy.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
		}
		if (_id == 7)
		{
			PopupPanelBuyButtonBuy.SetActive(false);
			PopupPanelBuyButtonBack.SetActive(false);

			PopupPanelBuy.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
			PopupPanelBuy.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
		}
		if (_id == 8)
		{
			PopupPanelBuy.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
			PopupPanelBuy.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
		}
		if (_id == 9)
		{
			PopupPanelBuy.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
			PopupPanelBuy.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
		}
		if (_id == 13)
		{
			PopupPanelBuy.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);

			_gm._currentOpenConsumableBuyWindow = 13;
		}

		Invoke ("TweenPopupBuyIn", 0);
	}

	/// <summary>
	/// Menu variant of ShowPopupBuy, which opens with sound 20. The id comes from the clicked
	/// object's name: a button named "8" shows child 2 and sets window 8. If the name does not
	/// parse, TryParse leaves 0 and no branch matches, so the update calls below use the window id
	/// left over from the previous opening.
	/// </summary>
	public void ShowPopupBuyMenu (GameObject _go)
	{
		int _id = 0;

		int.TryParse(_go.name, out _id);

		PopupPanelBuyButtonBuy.SetActive(true);
		PopupPanelBuyButtonBack.SetActive(true);

		_soundMan = GameObject.Find ("SoundManager").GetComponent<soundManager>();
		_soundInt = 20;

		PopupPanelBuy.SetActive(true);

		if (_id == 6)
		{
			PopupPanelBuy.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
			PopupPanelBuy.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
			_gm._currentOpenConsumableBuyWindow = 6;
		}
		if (_id == 7)
		{
			PopupPanelBuyButtonBuy.SetActive(false);
			PopupPanelBuyButtonBack.SetActive(false);

			PopupPanelBuy.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
			PopupPanelBuy.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
			_gm._currentOpenConsumableBuyWindow = 7;
		}
		if (_id == 8)
		{
			PopupPanelBuy.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
			PopupPanelBuy.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
			_gm._currentOpenConsumableBuyWindow = 8;
		}
		if (_id == 9)
		{
			PopupPanelBuy.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
			PopupPanelBuy.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
			_gm._currentOpenConsumableBuyWindow = 9;
		}
		if (_id == 13)
		{
			PopupPanelBuy.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
			PopupPanelBuy.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
			_gm._currentOpenConsumableBuyWindow = 13;
		}

		// Refreshes the buy button and window for the chosen consumable before the panel slides
		// in.
		_gm.UpdateConsumableBuyButton(_gm._currentOpenConsumableBuyWindow);
		_gm.UpdateConsumableBuyWindow();

		Invoke ("TweenPopupBuyIn", 0);
	}

	/// <summary>
	/// Shared by both buy variants. ShowPopupBuy opens silently with -1, and the menu variant plays
	/// sound 20.
	/// </summary>
	void TweenPopupBuyIn ()
	{
		TweenPosition.Begin (PopupPanelBuy, 0.2f, new Vector3 (0, 0, 0)).method = UITweener.Method.EaseOut;
		if (_soundInt != -1)
		{
			_soundMan.PlaySelectedSound(_soundInt);
		}
	}

	public void HidePopupBuy ()
	{
		TweenPosition.Begin (PopupPanelBuy, 0.2f, new Vector3 (1500, 0, 0)).method = UITweener.Method.EaseIn;
	}

	/// <summary>
	/// Shows one mod tutorial and queues the next. Keys and icon come from _id: for _id 3 the title
	/// key is "mods_3", the text key "mods_3_DESC" and the icon _itemSprites[8]. _nextId 99 queues
	/// the same mod again with the how-to-unlock text. Any other nonzero _nextId queues that mod
	/// next, with _nextNextId after it. The spawner stays paused until HidePopupModTutorial finds
	/// no queued id.
	/// </summary>
	public void ShowPopupModTotorial (bool _unlocked, bool _showHowTo, int _id, int _nextId, int _nextNextId)
	{
		_unlockedTemp = _unlocked;
		_nextNextIDTemp = _nextNextId;
		int _iconIndex = _id+5;

		string _captionString = "mods_"+_id;
		string _contentString = "mods_"+_id+"_DESC";

		mod_tut _pa = PopupPanelModTutorial.GetComponent<mod_tut>();
		// The how-to label is reset first, so it shows only when the branch below turns it on.
		_pa._descriptionTextHowToUnlock.gameObject.SetActive(false);


		_soundMan = GameObject.Find ("SoundManager").GetComponent<soundManager>();
		_soundInt = 0;

		PopupPanelModTutorial.SetActive(true);

		_pa._titleText.text = Localization.Get(_captionString);

		if (_unlockedTemp)
		{
			// Both branches show the description; only the subtitle key differs.
			_pa._subTitleText.text = Localization.Get("tut_mods_text_unlocked");
			_pa._descriptionText.gameObject.SetActive(true);
		}
		else
		{
			_pa._subTitleText.text = Localization.Get("tut_mods_text");
			_pa._descriptionText.gameObject.SetActive(true);
		}

		// This flag was set by the previous call, just below, not by the _showHowTo argument,
		// which is never read. The "how to unlock" text therefore belongs to the tutorial that was
		// chained from the earlier popup.
		if (_showHowToUnlockTemp)
		{
			_pa._descriptionTextHowToUnlock.gameObject.SetActive(true);
			_pa._descriptionTextHowToUnlock.text = Localization.Get("tut_mods_text_howToUnlock");
			_pa._descriptionText.gameObject.SetActive(false);
		}

		// Example: a first call with _id 2 and _nextId 99 shows the plain text, sets the flag and
		// queues id 2 again. That second call shows the how-to text and takes _nextNextIDTemp as
		// its _nextId; if that value is 0, the chain ends. With _id 0, the 99 case queues 0, which
		// ends the chain at once.
		if (_nextId == 99)
		{
			_nextId = 0;

			_nextId = _id;
			_showHowToUnlockTemp = true;
		}
		else
		{
			_showHowToUnlockTemp = false;
		}

		// A value of 0 means nothing follows; HidePopupModTutorial checks for it.
		_nextIDTemp = _nextId;





		_pa._descriptionText.text = Localization.Get(_contentString);
		_pa._mainIcon.sprite2D = _gm.smanager._itemSprites[_iconIndex];

		Invoke ("TweenPopupModTutorialIn", 0.1f);

		// Only HidePopupModTutorial clears this, once the chain ends.
		_gm.spawnr._popupPaused = true;
	}

	void TweenPopupModTutorialIn ()
	{
		TweenPosition.Begin (PopupPanelModTutorial, 0.2f, new Vector3 (0, 0, 0)).method = UITweener.Method.EaseOut;
		if (_soundInt != -1)
		{
			_soundMan.PlaySelectedSound(_soundInt);
		}
	}

	/// <summary>
	/// The 0.3 s delay lets the 0.2 s slide-out finish before the next tutorial reuses the same
	/// panel. The spawner stays paused through the gap.
	/// </summary>
	public void HidePopupModTutorial ()
	{
		TweenPosition.Begin (PopupPanelModTutorial, 0.2f, new Vector3 (1500, 0, 0)).method = UITweener.Method.EaseIn;
		if (_nextIDTemp != 0)
		{
			Invoke("ShowSecondModTut", 0.3f);
		}
		else
		{
			_gm.spawnr._popupPaused = false;
		}
	}

	/// <summary>
	/// Moves the saved state one step forward: the queued id becomes _id, the stored follow-up
	/// becomes _nextId, and 0 closes the chain after that.
	/// </summary>
	void ShowSecondModTut ()
	{
		ShowPopupModTotorial(_unlockedTemp, _showHowToUnlockTemp, _nextIDTemp, _nextNextIDTemp, 0);
	}


	/// <summary>
	/// The text key is "tut_" plus _id, for example "tut_2". Skip and OK buttons are made visible
	/// on each call, and id 4 swaps them for _okButtonLastTut. The integer _delay is the number of
	/// seconds before the slide-in.
	/// </summary>
	public void ShowBasicTutorialPopup (int _id, int _delay)
	{
		_soundMan = GameObject.Find ("SoundManager").GetComponent<soundManager>();
		_soundInt = 0;

		TutorialPopupPanel.SetActive(true);

		string _contentString = "tut_"+_id;
		basic_tut _pa = TutorialPopupPanel.GetComponent<basic_tut>();

		_pa._skipButton.SetActive(true);
		_pa._okButton.SetActive(true);

		_pa._titleText.text = Localization.Get("tut_basic_title");
		_pa._subTitleText.text = Localization.Get("tut_basic_text");
		_pa._descriptionText.text = Localization.Get(_contentString);


		Invoke ("TweenBasicTutorialPopup", _delay);
		// Pauses the spawner at once, before the delayed slide-in.
		_gm.spawnr._popupPaused = true;

		if (_id == 4)
		{
			_pa._skipButton.SetActive(false);
			_pa._okButton.SetActive(false);
			_pa._okButtonLastTut.SetActive(true);
		}
	}

	void TweenBasicTutorialPopup ()
	{
		TweenPosition.Begin (TutorialPopupPanel, 0.2f, new Vector3 (0, 0, 0)).method = UITweener.Method.EaseOut;
		if (_soundInt != -1)
		{
			_soundMan.PlaySelectedSound(_soundInt);
		}
	}

	public void HideBasicTutorialPopup ()
	{
		TweenPosition.Begin (TutorialPopupPanel, 0.2f, new Vector3 (1500, 0, 0)).method = UITweener.Method.EaseIn;
		_gm.spawnr._popupPaused = false;

		// Closing the popup at tutorial state 8 starts level 0, the same way skipping does.
		if (_gm.spawnr._tutorialState == 8)
		{
			Invoke("StartLevelAfterSkipping", 0f);
		}
	}

	public void SkipTutorialFunction ()
	{
		TweenPosition.Begin (TutorialPopupPanel, 0.2f, new Vector3 (1500, 0, 0)).method = UITweener.Method.EaseIn;
		Invoke("StartLevelAfterSkipping", 0f);
	}

	/// <summary>
	/// Starts level 0 and lifts the tutorial pause. Used both by the skip button and after tutorial
	/// state 8.
	/// </summary>
	void StartLevelAfterSkipping ()
	{
		_gm.StartLevel0(0);
		_gm.spawnr._tutorialPaused = false;
	}

	/// <summary>
	/// In-level help for a special. Ids below 7 and from 10 to 98 share one layout built from the
	/// keys "upgrades_&lt;id&gt;_title" and "upgrades_&lt;id&gt;_title_desc". The icon is set only
	/// for 0 to 5 and 10 to 13, so other ids in that range keep the last icon. Ids 7, 99, 101, 8
	/// and 9 each have a fixed layout, and ids 100 and above 101 set no text. Every id still
	/// schedules the slide-in and sets both pause flags.
	/// </summary>
	public void ShowPopupSpecialTotorial (int _id, float _delay)
	{
		_soundMan = GameObject.Find ("SoundManager").GetComponent<soundManager>();
		_soundInt = 0;

		// Ids 7, 8, 9 and 99 have their own layouts.
		if ((_id<7) || (_id>9&&_id<99))
		{
			string _captionString = "upgrades_"+_id+"_title";
			string _contentString = "upgrades_"+_id+"_title_desc";

			mod_tut _pa = PopupPanelSpecialTutorial.GetComponent<mod_tut>();

			PopupPanelSpecialTutorial.SetActive(true);

			_pa._titleText.text = Localization.Get(_captionString);
			_pa._subTitleText.text = Localization.Get("tut_specials_01");
			_pa._descriptionText.text = Localization.Get(_contentString);

			_pa._mainIcon.gameObject.SetActive(true);
			_pa._spped4Icon.gameObject.SetActive(false);
			_pa._slow4Icon.gameObject.SetActive(false);
			if (_id == 0)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._speedLevelSprites[0];
			}
			if (_id == 1)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._slowLevelSprites[0];
			}
			if (_id == 2)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._hintLevelSprites[0];
			}
			if (_id == 3)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._upgradable4LevelSprites[0];
			}
			if (_id == 4)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._upgradable5LevelSprites[0];
			}
			if (_id == 5)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._upgradable6LevelSprites[0];
			}
			if (_id == 10)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._upgradable10LevelSprites[0];
			}
			if (_id == 11)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._upgradable11LevelSprites[0];
			}
			if (_id == 12)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._upgradable12LevelSprites[0];
			}
			if (_id == 13)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._upgradable13LevelSprites[0];
			}
		}
		else if (_id == 7)
		{
			mod_tut _pa = PopupPanelSpecialTutorial.GetComponent<mod_tut>();

			PopupPanelSpecialTutorial.SetActive(true);

			_pa._titleText.text = Localization.Get("tut_ujemne_01");
			_pa._subTitleText.text = Localization.Get("tut_ujemne_01_subTitle");
			_pa._descriptionText.text = Localization.Get("tut_ujemne_01_desc");

			_pa._mainIcon.gameObject.SetActive(true);
			_pa._spped4Icon.gameObject.SetActive(false);
			_pa._slow4Icon.gameObject.SetActive(false);
			_pa._mainIcon.sprite2D = _ujemneSprite;
		}
		else if (_id == 99)
		{
			mod_tut _pa = PopupPanelSpecialTutorial.GetComponent<mod_tut>();

			PopupPanelSpecialTutorial.SetActive(true);

			_pa._titleText.text = Localization.Get("tut_wysokie_01");
			_pa._subTitleText.text = Localization.Get("tut_wysokie_01_subTitle");
			_pa._descriptionText.text = Localization.Get("tut_wysokie_01_desc");

			_pa._mainIcon.gameObject.SetActive(true);
			_pa._spped4Icon.gameObject.SetActive(false);
			_pa._slow4Icon.gameObject.SetActive(false);
			_pa._mainIcon.sprite2D = _wysokieSprite;
		}
		else if (_id == 101)
		{
			mod_tut _pa = PopupPanelSpecialTutorial.GetComponent<mod_tut>();

			PopupPanelSpecialTutorial.SetActive(true);

			_pa._titleText.text = Localization.Get("balance_title");
			_pa._subTitleText.text = Localization.Get("tut_specials_01");
			_pa._descriptionText.text = Localization.Get("balance_desc");

			_pa._mainIcon.gameObject.SetActive(true);
			_pa._spped4Icon.gameObject.SetActive(false);
			_pa._slow4Icon.gameObject.SetActive(false);
			// The balance icon is copied from the sprite of the first entry in
			// spawnr.SpecialNumbers.
			_pa._mainIcon.sprite2D = _gm.spawnr.SpecialNumbers[0].GetComponent<SpriteRenderer>().sprite;
		}
		else if (_id == 8)
		{
			mod_tut _pa = PopupPanelSpecialTutorial.GetComponent<mod_tut>();

			PopupPanelSpecialTutorial.SetActive(true);

			_pa._titleText.text = Localization.Get("tut_upgraded_speed_title");
			_pa._subTitleText.text = Localization.Get("tut_upgraded_speed_subtitle");
			_pa._descriptionText.text = Localization.Get("tut_upgraded_speed_desc");

			// Ids 8 and 9 hide the main icon and show a dedicated icon object instead.
			_pa._mainIcon.gameObject.SetActive(false);
			_pa._spped4Icon.gameObject.SetActive(true);
			_pa._slow4Icon.gameObject.SetActive(false);
		}
		else if (_id == 9)
		{
			mod_tut _pa = PopupPanelSpecialTutorial.GetComponent<mod_tut>();

			PopupPanelSpecialTutorial.SetActive(true);

			_pa._titleText.text = Localization.Get("tut_upgraded_slow_title");
			_pa._subTitleText.text = Localization.Get("tut_upgraded_speed_subtitle");
			_pa._descriptionText.text = Localization.Get("tut_upgraded_slow_desc");

			_pa._mainIcon.gameObject.SetActive(false);
			_pa._spped4Icon.gameObject.SetActive(false);
			_pa._slow4Icon.gameObject.SetActive(true);
		}

		Invoke ("TweenPopupSpecialTutorialIn", _delay);

		_gm.spawnr._popupPaused = true;
		_gm.spawnr._tutorialInLevelPaused = true;
	}

	/// <summary>
	/// Menu variant of the special tutorial. The id is parsed from the clicked object's name, and
	/// an unparsable name gives id 0. The slide-in has no delay. Its shared branch takes every id
	/// other than 7, 8, 9 and 99, so 101 gets the upgrade layout here instead of the balance one.
	/// It uses the "_menu" subtitle key and still sets both spawner pause flags.
	/// </summary>
	public void ShowPopupSpecialTotorialMenu (GameObject _go)
	{
		int _id = 0;
		float _delay=0f;

		int.TryParse(_go.name, out _id);

		// Id 99 has its own branch below, as in the in-level version. Id 13 here has no icon
		// case, so the previous sprite stays.
		if ((_id<7) || (_id>9&&_id!=99))
		{
			string _captionString = "upgrades_"+_id+"_title";
			string _contentString = "upgrades_"+_id+"_title_desc";

			mod_tut _pa = PopupPanelSpecialTutorial.GetComponent<mod_tut>();

			PopupPanelSpecialTutorial.SetActive(true);

			_pa._titleText.text = Localization.Get(_captionString);
			_pa._subTitleText.text = Localization.Get("tut_specials_01_menu");
			_pa._descriptionText.text = Localization.Get(_contentString);

			_pa._mainIcon.gameObject.SetActive(true);
			_pa._spped4Icon.gameObject.SetActive(false);
			_pa._slow4Icon.gameObject.SetActive(false);

			if (_id == 0)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._speedLevelSprites[0];
			}
			if (_id == 1)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._slowLevelSprites[0];
			}
			if (_id == 2)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._hintLevelSprites[0];
			}
			if (_id == 3)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._upgradable4LevelSprites[0];
			}
			if (_id == 4)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._upgradable5LevelSprites[0];
			}
			if (_id == 5)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._upgradable6LevelSprites[0];
			}
			if (_id == 10)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._upgradable10LevelSprites[0];
			}
			if (_id == 11)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._upgradable11LevelSprites[0];
			}
			if (_id == 12)
			{
				_pa._mainIcon.sprite2D = _gm.smanager._upgradable12LevelSprites[0];
			}
		}
		else if (_id == 7)
		{
			mod_tut _pa = PopupPanelSpecialTutorial.GetComponent<mod_tut>();

			PopupPanelSpecialTutorial.SetActive(true);

			_pa._titleText.text = Localization.Get("tut_ujemne_01");
			_pa._subTitleText.text = Localization.Get("tut_ujemne_01_subTitle");
			_pa._descriptionText.text = Localization.Get("tut_ujemne_01_desc");

			_pa._mainIcon.gameObject.SetActive(true);
			_pa._spped4Icon.gameObject.SetActive(false);
			_pa._slow4Icon.gameObject.SetActive(false);
			_pa._mainIcon.sprite2D = _ujemneSprite;
		}
		else if (_id == 99)
		{
			mod_tut _pa = PopupPanelSpecialTutorial.GetComponent<mod_tut>();

			PopupPanelSpecialTutorial.SetActive(true);

			_pa._titleText.text = Localization.Get("tut_wysokie_01");
			_pa._subTitleText.text = Localization.Get("tut_wysokie_01_subTitle");
			_pa._descriptionText.text = Localization.Get("tut_wysokie_01_desc");

			_pa._mainIcon.gameObject.SetActive(true);
			_pa._spped4Icon.gameObject.SetActive(false);
			_pa._slow4Icon.gameObject.SetActive(false);
			_pa._mainIcon.sprite2D = _wysokieSprite;
		}
		else if (_id == 8)
		{
			mod_tut _pa = PopupPanelSpecialTutorial.GetComponent<mod_tut>();

			PopupPanelSpecialTutorial.SetActive(true);

			_pa._titleText.text = Localization.Get("tut_upgraded_speed_title");
			_pa._subTitleText.text = Localization.Get("tut_upgraded_speed_subtitle");
			_pa._descriptionText.text = Localization.Get("tut_upgraded_speed_desc");

			_pa._mainIcon.gameObject.SetActive(false);
			_pa._spped4Icon.gameObject.SetActive(true);
			_pa._slow4Icon.gameObject.SetActive(false);
		}
		else if (_id == 9)
		{
			mod_tut _pa = PopupPanelSpecialTutorial.GetComponent<mod_tut>();

			PopupPanelSpecialTutorial.SetActive(true);

			_pa._titleText.text = Localization.Get("tut_upgraded_slow_title");
			_pa._subTitleText.text = Localization.Get("tut_upgraded_speed_subtitle");
			_pa._descriptionText.text = Localization.Get("tut_upgraded_slow_desc");

			_pa._mainIcon.gameObject.SetActive(false);
			_pa._spped4Icon.gameObject.SetActive(false);
			_pa._slow4Icon.gameObject.SetActive(true);
		}

		Invoke ("TweenPopupSpecialTutorialIn", _delay);

		_gm.spawnr._popupPaused = true;
		_gm.spawnr._tutorialInLevelPaused = true;
	}

	void TweenPopupSpecialTutorialIn ()
	{
		TweenPosition.Begin (PopupPanelSpecialTutorial, 0.2f, new Vector3 (0, 0, 0)).method = UITweener.Method.EaseOut;
		if (_soundInt != -1)
		{
			_soundMan.PlaySelectedSound(_soundInt);
		}
	}

	/// <summary>
	/// The pause flags are lifted after 0.2 s, the length of the slide-out.
	/// </summary>
	public void HidePopupSpecialTutorial ()
	{
		TweenPosition.Begin (PopupPanelSpecialTutorial, 0.2f, new Vector3 (1500, 0, 0)).method = UITweener.Method.EaseIn;
		Invoke ("UnpauseAfterPopupIngame", 0.2f);
	}

	void UnpauseAfterPopupIngame ()
	{
		_gm.spawnr._popupPaused = false;
		_gm.spawnr._tutorialInLevelPaused = false;
	}

	/// <summary>
	/// Sets the spawner's _koloPaused flag and shows itemPurchaseStatus[7] as text. The label shows
	/// the count at the time the panel opens.
	/// </summary>
	public void ShowPopupKolo ()
	{
		_soundMan = GameObject.Find ("SoundManager").GetComponent<soundManager>();
		_soundInt = 0;

		_gm.spawnr._koloPaused = true;

		PopupPanelKolo.SetActive(true);
		mod_tut _pa = PopupPanelKolo.GetComponent<mod_tut>();

		_pa._kolo_Count.text = _gm.smanager.itemPurchaseStatus[7].ToString();

		Invoke ("TweenPopupKoloIn", 0.1f);
	}

	void TweenPopupKoloIn ()
	{
		TweenPosition.Begin (PopupPanelKolo, 0.2f, new Vector3 (0, 0, 0)).method = UITweener.Method.EaseOut;
		if (_soundInt != -1)
		{
			_soundMan.PlaySelectedSound(_soundInt);
		}
	}

	public void HidePopupKolo ()
	{
		TweenPosition.Begin (PopupPanelKolo, 0.2f, new Vector3 (1500, 0, 0)).method = UITweener.Method.EaseIn;
	}

	/// <summary>
	/// Decides what a click on a mission row does, going by which child objects are active. Child 0
	/// active means the mission is complete, so the reward is claimed. Otherwise the id picks a
	/// shortcut: start a mission level, open the shop, open the market listing, or go to a level.
	/// Ids 0 to 7 and 22 to 24 lead to level indexes 4 through 50, and ids 8, 12, 13 and 25 lead to
	/// 999.
	/// </summary>
	public void ResolveClickOnMission (GameObject _go)
	{
		int _id = _go.GetComponent<mission>().MissionID;

		// Checked first, so a row on cooldown goes to the ad flow even when its completion marker
		// is also on.
		if (_go.transform.GetChild(2).gameObject.activeSelf && _go.transform.GetChild(2).gameObject.name == "Cooldown")
		{
			_gm.ResolveShowAdAndGiveReward(_go);
		}
		else
		{
			if (_go.transform.GetChild(0).gameObject.activeSelf)
			{
				ClaimReward(_id);
			}
			else
			{
				if (_id == 21  && !_go.transform.GetChild(0).gameObject.activeSelf) {
					_gm.PreStartLevelFromMission(_id);
				}
				else if (_id == 30  && !_go.transform.GetChild(0).gameObject.activeSelf) {
					_gm.PreStartLevelFromMission(_id);
				}
				else if (_id == 31  && !_go.transform.GetChild(0).gameObject.activeSelf) {
					_gm.PreStartLevelFromMission(_id);
				}
				else if (_id == 32  && !_go.transform.GetChild(0).gameObject.activeSelf) {
					_gm.PreStartLevelFromMission(_id);
				}
				else if (_id == 9) 
				{
					_gm.PreShopFromMission(_id);
				}
				else if (_id == 10)
				{
					_gm.PreShopFromMission(_id);
				}
				else if (_id == 36 || _id == 37 || _id == 38 || _id == 39)
				{
					_gm.PreShopFromMission(_id);
				}
				else if (_id == 40)
				{
					// Opens the market listing for this app's identifier and completes mission 40
					// at once. CompleteMission does nothing if that mission is hidden, claimed or
					// failed.
					Application.OpenURL("market://details?id=" + Application.identifier);
					CompleteMission(40);
				}
				else if (_id == 41)
				{
					// Mission 41 leads to level index 0.
					_gm.GoToSpecificLevelFromMission(0);
				}

				else if (_id == 0)
				{
					_gm.GoToSpecificLevelFromMission(4);
				}
				else if (_id == 1)
				{
					_gm.GoToSpecificLevelFromMission(9);
				}
				else if (_id == 2)
				{
					_gm.GoToSpecificLevelFromMission(14);
				}
				else if (_id == 3)
				{
					_gm.GoToSpecificLevelFromMission(19);
				}
				else if (_id == 22)
				{
					_gm.GoToSpecificLevelFromMission(24);
				}
				else if (_id == 4)
				{
					_gm.GoToSpecificLevelFromMission(29);
				}
				else if (_id == 23)
				{
					_gm.GoToSpecificLevelFromMission(34);
				}
				else if (_id == 5)
				{
					_gm.GoToSpecificLevelFromMission(39);
				}
				else if (_id == 24)
				{
					_gm.GoToSpecificLevelFromMission(44);
				}
				else if (_id == 6)
				{
					_gm.GoToSpecificLevelFromMission(49);
				}
				else if (_id == 7)
				{
					_gm.GoToSpecificLevelFromMission(50);
				}
				else if (_id == 8 || _id == 12 || _id == 13 || _id == 25)
				{
					_gm.GoToSpecificLevelFromMission(999);
				}

				else if (_go.GetComponent<timedMission>() && !_go.transform.GetChild(0).gameObject.activeSelf)
				{
					timedMission _timedMissionComponent = _go.GetComponent<timedMission>();

					if (_timedMissionComponent._timedMissionBool)
					{
						if (_timedMissionComponent._zaslonaBg.activeSelf)
						{
							_timedMissionComponent.ActivateThisMissionWithNewDetails();
						}
						else if (_timedMissionComponent._failBg.activeSelf)
						{
							FailMission(_id);
						}
					}
				}
			}
		}
	}

	public void ResolveWatchAdToActivate (GameObject _go)
	{
		_gm.ResolveShowAdAndGiveReward(_go);
	}

	/// <summary>
	/// Marks the mission claimed (1000) and saves, then pays each reward field of its mission
	/// component. Coins go into currencyCount, presents become item 6, green shamrocks item 8,
	/// golden shamrocks item 9 and guards item 7. Coins, shamrocks and guards get toasts; presents
	/// do not.
	/// </summary>
	public void ClaimReward (int _id)
	{
		// A mission still waiting for HideMission is hidden now, before currentMissionID changes.
		if (IsInvoking("HideMission"))
		{
			CancelInvoke("HideMission");
			HideMission();
		}
		currentMissionID = _id;

		Debug.Log("claim reward "+_id);
		
		missionCompleteStatus[currentMissionID] = 1000;
		_gm._lsm.SaveOnlyMissionStatus();

		int _coinCount = _missions[_id].GetComponent<mission>().CoinReward;
		if (_coinCount > 0)
		{
			_gm.lmanager.currencyCount += _coinCount;
			// Coins are saved separately with SaveStatus, while item grants go through
			// GainConsumableItem.
			_gm._lsm.SaveStatus();
			OnCoinsAddedPopup(_coinCount);
		}

		int _presentCount = _missions[_id].GetComponent<mission>().PresentReward;
		if (_presentCount > 0)
		{
			_gm.smanager.GainConsumableItem(6, _presentCount);
		}

		int _greenShamrockCount = _missions[_id].GetComponent<mission>().GreenShamrockReward;
		if (_greenShamrockCount > 0)
		{
			_gm.smanager.GainConsumableItem(8, _greenShamrockCount);
		}

		int _goldShamrockCount = _missions[_id].GetComponent<mission>().GoldShamrockReward;
		if (_goldShamrockCount > 0)
		{
			_gm.smanager.GainConsumableItem(9, _goldShamrockCount);
		}

		int _guardCount = _missions[_id].GetComponent<mission>().GuardReward;
		if (_guardCount > 0)
		{
			_gm.smanager.GainConsumableItem(7, _guardCount);
		}

		// Called with all three counts; it shows toasts only for those above 0.
		OnConsumablesAddedPopup(_greenShamrockCount, _goldShamrockCount, _guardCount);

		_gm._sm.PlaySelectedSound(19);
		
		// Restores the row's base name in place of the "000" that CompleteMission set.
		_missions[_id].gameObject.name = _missions[_id].GetComponent<mission>().GetMissionBaseName();
		

		
		// Repeating missions stay in the list. They start a cooldown and drop back to progress 0,
		// so their status ends at 0 instead of 1000. These ids need a timedMission component,
		// which is read here and in ResetMissionProgress without a check.
		if (_id == 8 || _id == 12 || _id == 13 || _id == 25 || _id == 21 || _id == 30 || _id == 31 || _id == 32 || _id == 35) {
			_missions[_id].GetComponent<timedMission>().SetCooldownOnThisMission();
			ResetMissionProgress(_id);
			_missionsGrid.Reposition();
		}
		else
		{
			// HideMission reads currentMissionID when it fires, 0.5 s later. A second claim or
			// fail inside that window hides this mission first.
			Invoke("HideMission", 0.5f);
			// Slides the row off to x -1200 over 0.3 s, which finishes before HideMission runs at
			// 0.5 s.
			TweenPosition.Begin (_missions[_id].gameObject, 0.3f, new Vector3 (-1200, _missions[_id].localPosition.y, 0)).method = UITweener.Method.EaseIn;
		}
	}

	/// <summary>
	/// Marks the mission failed (1001) and saves. Its row is then removed the same way as a
	/// one-time claim, but no reward is paid.
	/// </summary>
	public void FailMission (int _id)
	{
		if (IsInvoking("HideMission"))
		{
			CancelInvoke("HideMission");
			HideMission();
		}
		currentMissionID = _id;

		missionCompleteStatus[currentMissionID] = 1001;
		_gm._lsm.SaveOnlyMissionStatus();

		// The row slides out now and is detached from the grid after 0.5 s.
		Invoke("HideMission", 0.5f);
		TweenPosition.Begin (_missions[_id].gameObject, 0.3f, new Vector3 (-1200, _missions[_id].localPosition.y, 0)).method = UITweener.Method.EaseIn;
	}


	/// <summary>
	/// Reparenting to _czysciec takes the row out of the grid, and Reposition then closes the gap.
	/// </summary>
	void HideMission ()
	{
		_missions[currentMissionID].parent = _czysciec;
		_missions[currentMissionID].gameObject.SetActive(false);
		_missionsGrid.Reposition();
	}

	/// <summary>
	/// Marks a visible, unclaimed, unfailed mission complete (999). It shows the child 0 marker
	/// that ResolveClickOnMission checks, renames the row "000", saves and lights the daily label.
	/// A timed mission whose _cooldownBg is active is left alone. A status already at 999 passes
	/// the check, and RefreshMissionsScreen calls this for 999 to restore the marker.
	/// </summary>
	public void CompleteMission (int _id)
	{
		if (missionCompleteStatus[_id] != -1 && missionCompleteStatus[_id] != 1000 && missionCompleteStatus[_id] != 1001)
		{

			if (_missions[_id].GetComponent<timedMission>() && _missions[_id].GetComponent<timedMission>()._cooldownBg.activeSelf)
			{
				return;
			}
			else
			{
				_missions[_id].transform.GetChild(0).gameObject.SetActive(true);
				missionCompleteStatus[_id] = 999;
				_missions[_id].gameObject.name = "000";

				_gm._lsm.SaveOnlyMissionStatus();

				_newLabelOnDailyButton.SetActive(true);

				Debug.Log("CompleteMission");
			}
		}
	}

	/// <summary>
	/// Unhides every row in _missions. Rows that are already unhidden are only re-attached and
	/// relabelled. The notice appears with no delay and no sound.
	/// </summary>
	public void DebugUnhideAllMissions()
	{
		for (int i=0; i<_missions.Length; i++)
		{
			UnhideMission(i);
		}

		ShowPopupNew("UWAGA", "WSZYSTKIE ZADANIA ZOSTAŁY ODBLOKOWANE", 0f, -1);
	}

	/// <summary>
	/// Like CompleteMission, but it shows the completed toast and does no cooldown check or rename.
	/// It skips statuses -1, 999 and 1000.
	/// </summary>
	public void CompleteMissionWithAutoPopup (int _id)
	{
		if (missionCompleteStatus[_id] != -1 && missionCompleteStatus[_id] != 999 && missionCompleteStatus[_id] != 1000) {
			// Shows the toast with no follow-up. UpdateMissionProgress calls it again with a
			// follow-up for chained missions.
			OnMissionCompletedPopup(false, false);

			_missions[_id].transform.GetChild(0).gameObject.SetActive(true);
			missionCompleteStatus[_id] = 999;
			_gm._lsm.SaveOnlyMissionStatus();

			_newLabelOnDailyButton.SetActive(true);
		}
	}

	/// <summary>
	/// Only a hidden mission (-1) is reset to 0, saved and announced with sound 20. For a timed
	/// mission, its target is also regenerated through randomMission or randomMission2 when its
	/// flags ask for it, or _zaslonaBg is shown. Every call then re-attaches the row to the grid,
	/// restores its base name and writes the "progress/maximum" label, such as "0/5".
	/// </summary>
	public void UnhideMission (int _id)
	{
		if (missionCompleteStatus[_id] == -1)
		{
			missionCompleteStatus[_id] = 0;
			_gm._lsm.SaveOnlyMissionStatus();
			_newLabelOnDailyButton.SetActive(true);
			_gm._sm.PlaySelectedSound(20);

			if (_missions[_id].GetComponent<timedMission>())
			{
				timedMission _timedMissionComponent = _missions[_id].GetComponent<timedMission>();

				if (_timedMissionComponent._randomMissionBool) {
					_missions[_id].GetComponent<randomMission>().GenerateRandomMission();
				}
				if (_timedMissionComponent._randomMission2Bool) {
					_missions[_id].GetComponent<randomMission2>().GenerateRandomMission();
				}
				if (_timedMissionComponent._timedMissionBool)
				{
					_timedMissionComponent._zaslonaBg.SetActive(true);
					_timedMissionComponent._failBg.SetActive(false);
				}
			}

			_missions[_id].transform.GetChild(0).gameObject.SetActive(false);
		}

		_missions[_id].gameObject.name = _missions[_id].GetComponent<mission>().GetMissionBaseName();
		_missions[_id].parent = _missionsGrid.transform;
		_missions[_id].gameObject.SetActive(true);
		_missions[_id].transform.GetChild(1).GetComponent<UILabel>().text = missionCompleteStatus[_id]+"/"+_missions[_id].GetComponent<mission>().MaximumProgressValue;
		
		_missionsGrid.Reposition();
	}

	/// <summary>
	/// Returns a repeating mission to progress 0: base name, empty progress bar, "0/max" label and
	/// hidden completion marker, then saves. The row needs a timedMission component.
	/// </summary>
	public void ResetMissionProgress (int _id)
	{
		missionCompleteStatus[_id] = 0;

		_missions[_id].gameObject.name = _missions[_id].GetComponent<mission>().GetMissionBaseName();
		_missions[_id].GetComponent<timedMission>()._progressBar.value = 0;
		_missions[_id].transform.GetChild(1).GetComponent<UILabel>().text = missionCompleteStatus[_id]+"/"+_missions[_id].GetComponent<mission>().MaximumProgressValue;
		_missions[_id].transform.GetChild(0).gameObject.SetActive(false);
		_gm._lsm.SaveOnlyMissionStatus();
	}

	/// <summary>
	/// Adds _count to an active mission's progress. It skips missions that are hidden, complete,
	/// claimed or failed, and timed missions on cooldown. Example: with a maximum of 10, progress 8
	/// and _count 3, the total is 11, the bar value 1.1 and the label "11/10". Since 11 &gt;= 10,
	/// the mission completes and its status becomes 999.
	/// </summary>
	public void UpdateMissionProgress (int _id, int _count)
	{
		if (missionCompleteStatus[_id] != -1 && missionCompleteStatus[_id] != 999 && missionCompleteStatus[_id] != 1000 && missionCompleteStatus[_id] != 1001)
		{
			if (_missions[_id].GetComponent<timedMission>() && _missions[_id].GetComponent<timedMission>()._cooldownBg != null && _missions[_id].GetComponent<timedMission>()._cooldownBg.activeSelf)
			{
				return;
			}
			else
			{
				mission _missionComponent = _missions[_id].GetComponent<mission>();
				missionCompleteStatus[_id]+=_count;

				if (_missions[_id].GetComponent<timedMission>())
				{
					// The integer status is cast to float, so 3 of 4 gives 0.75 instead of 0.
					_missions[_id].GetComponent<timedMission>()._progressBar.value = (float)missionCompleteStatus[_id]/_missionComponent.MaximumProgressValue;
				}

				_missions[_id].transform.GetChild(1).GetComponent<UILabel>().text = missionCompleteStatus[_id]+"/"+_missionComponent.MaximumProgressValue;

				// Chained missions: completing 11, 14 or 15, then 17, 18 or 19, then 26, 27 or 28
				// unhides the next id in that chain, ending at 16, 20 and 29. The toast is then
				// reissued with a follow-up, and its flags override the ones
				// CompleteMissionWithAutoPopup set.
				if (_id == 11)
				{
					if (missionCompleteStatus[_id] >= _missionComponent.MaximumProgressValue && missionCompleteStatus[_id] != 999)
					{
						CompleteMissionWithAutoPopup(_id);
						UnhideMission(14);
						OnMissionCompletedPopup(true, false); // 14
					}

				}
				else if (_id == 14)
				{
					if (missionCompleteStatus[_id] >= _missionComponent.MaximumProgressValue && missionCompleteStatus[_id] != 999)
					{
						CompleteMissionWithAutoPopup(_id);
						UnhideMission(15);
						OnMissionCompletedPopup(true, false); // 15
					}

				}
				else if (_id == 15)
				{
					if (missionCompleteStatus[_id] >= _missionComponent.MaximumProgressValue && missionCompleteStatus[_id] != 999)
					{
						CompleteMissionWithAutoPopup(_id);
						UnhideMission(16);
						OnMissionCompletedPopup(true, false); // 16
					}

				}
				else if (_id == 17)
				{
					if (missionCompleteStatus[_id] >= _missionComponent.MaximumProgressValue && missionCompleteStatus[_id] != 999)
					{
						CompleteMissionWithAutoPopup(_id);
						UnhideMission(18);
						OnMissionCompletedPopup(true, false); // 18
					}

				}
				else if (_id == 18)
				{
					if (missionCompleteStatus[_id] >= _missionComponent.MaximumProgressValue && missionCompleteStatus[_id] != 999)
					{
						CompleteMissionWithAutoPopup(_id);
						UnhideMission(19);
						OnMissionCompletedPopup(true, false); // 19
					}

				}
				else if (_id == 19)
				{
					if (missionCompleteStatus[_id] >= _missionComponent.MaximumProgressValue && missionCompleteStatus[_id] != 999)
					{
						CompleteMissionWithAutoPopup(_id);
						UnhideMission(20);
						OnMissionCompletedPopup(true, false); // 20
					}

				}
				else if (_id == 26)
				{
					if (missionCompleteStatus[_id] >= _missionComponent.MaximumProgressValue && missionCompleteStatus[_id] != 999)
					{
						CompleteMissionWithAutoPopup(_id);
						UnhideMission(27);
						OnMissionCompletedPopup(true, false); // 27
					}

				}
				else if (_id == 27)
				{
					if (missionCompleteStatus[_id] >= _missionComponent.MaximumProgressValue && missionCompleteStatus[_id] != 999)
					{
						CompleteMissionWithAutoPopup(_id);
						UnhideMission(28);
						OnMissionCompletedPopup(true, false); // 28
					}

				}
				else if (_id == 28)
				{
					if (missionCompleteStatus[_id] >= _missionComponent.MaximumProgressValue && missionCompleteStatus[_id] != 999)
					{
						CompleteMissionWithAutoPopup(_id);
						UnhideMission(29);
						OnMissionCompletedPopup(true, false); // 29
					}

				}
				else
				{
					if (missionCompleteStatus[_id] >= _missionComponent.MaximumProgressValue && missionCompleteStatus[_id] != 999)
					{
						CompleteMissionWithAutoPopup(_id);
					}
				}

				// Saved again after any completion save, so plain progress that did not complete
				// anything is stored too.
				_gm._lsm.SaveOnlyMissionStatus();
			}
		}
	}

	/// <summary>
	/// Rebuilds the list from saved statuses. Rows at 1000, 1001 or -1 are hidden, and rows at 999
	/// get their completion marker back. Rows from 0 upward get their label, progress bar and,
	/// where enabled, their progress-based reward refreshed. Statuses below -1 match no branch. The
	/// daily label is cleared at the start and again after each 999 row, so this pass leaves it
	/// off.
	/// </summary>
	public void RefreshMissionsScreen ()
	{
		Debug.Log("Refreshing missions screen");

		UnhideMissionsAtStart();

		_newLabelOnDailyButton.SetActive(false);

		for (int i=0; i<_missions.Length; i++)
		{
			if (missionCompleteStatus[i] > 999)
			{
				currentMissionID = i;
				HideMission();
			}
			else if (missionCompleteStatus[i] == -1)
			{
				currentMissionID = i;
				HideMission();
			}
			else if (missionCompleteStatus[i] == 999)
			{
				CompleteMission(i);
				_newLabelOnDailyButton.SetActive(false);
			}
			else if (missionCompleteStatus[i] >= 0)
			{
				_missions[i].gameObject.SetActive(true);
				_missions[i].transform.GetChild(1).GetComponent<UILabel>().text = missionCompleteStatus[i]+"/"+_missions[i].GetComponent<mission>().MaximumProgressValue;

				if (_missions[i].GetComponent<timedMission>())
				{
					_missions[i].GetComponent<timedMission>()._progressBar.value = (float)missionCompleteStatus[i]/_missions[i].GetComponent<mission>().MaximumProgressValue;
					if (_missions[i].GetComponent<timedMission>()._rewardBasedOnProgress)
					{
						// Only rows with _rewardBasedOnProgress set recompute their reward from
						// the current progress.
						_missions[i].GetComponent<timedMission>().UpdateRewardBasedOnProgress();
					}
				}

				_missions[i].transform.GetChild(0).gameObject.SetActive(false);
			}
		}

		_missionsGrid.Reposition();
	}

	public void OnNewMissionPopup()
	{
		// Slides the toast to (155, -80) and plays sound 20. After 2 s it slides back out to x
		// 1200.
		TweenPosition.Begin (_newMissionPopup, 0.2f, new Vector3 (155, -80, 0)).method = UITweener.Method.EaseOut;
		Invoke ("TweenNewMissionPopupOut", 2f);
		Debug.Log("new mission popup");
		_gm._sm.PlaySelectedSound(20);
	}

	public void OnNewMissionsPopup()
	{
		TweenPosition.Begin (_newMissionsPopup, 0.2f, new Vector3 (155, -80, 0)).method = UITweener.Method.EaseOut;
		Invoke ("TweenNewMissionsPopupOut", 2f);
		_gm._sm.PlaySelectedSound(20);
	}


	public void OnMissionCompletedPopup(bool _newMission, bool _multiple)
	{
		TweenPosition.Begin (_missionCompletedPopup, 0.2f, new Vector3 (155, -80, 0)).method = UITweener.Method.EaseOut;
		_tempPopupAfterPopup = _newMission;
		_tempMultipleMissionsUnlocked = _multiple;
		Invoke ("TweenMissionCompletedPopupOut", 2f);
		_gm._sm.PlaySelectedSound(20);
	}

	/// <summary>
	/// Runs 2 s after OnMissionCompletedPopup. If that call asked for a follow-up, the new-mission
	/// or new-missions toast starts 0.2 s later, once this one has left.
	/// </summary>
	void TweenMissionCompletedPopupOut()
	{
		TweenPosition.Begin (_missionCompletedPopup, 0.2f, new Vector3 (1200, -80, 0)).method = UITweener.Method.EaseIn;
		if (_tempPopupAfterPopup)
		{
			if (_tempMultipleMissionsUnlocked)
			{
				Invoke("OnNewMissionsPopup", 0.2f);
			}
			else
			{
				Invoke("OnNewMissionPopup", 0.2f);
			}
		}
	}

	void TweenNewMissionPopupOut()
	{
		TweenPosition.Begin (_newMissionPopup, 0.2f, new Vector3 (1200, -80, 0)).method = UITweener.Method.EaseIn;
	}

	void TweenNewMissionsPopupOut()
	{
		TweenPosition.Begin (_newMissionsPopup, 0.2f, new Vector3 (1200, -80, 0)).method = UITweener.Method.EaseIn;
	}

	/// <summary>
	/// The coin toast enters at x -1000 on row -80 and leaves to x -2000 after 2 s.
	/// </summary>
	public void OnCoinsAddedPopup(int _count)
	{
		_newCoinsPopup.transform.GetChild(1).GetComponent<UILabel>().text = "+"+_count;
		TweenPosition.Begin (_newCoinsPopup, 0.2f, new Vector3 (-1000, -80, 0)).method = UITweener.Method.EaseOut;
		Invoke ("TweenNewCoinsPopupOut", 2f);
	}

	void TweenNewCoinsPopupOut()
	{
		TweenPosition.Begin (_newCoinsPopup, 0.2f, new Vector3 (-2000, -80, 0)).method = UITweener.Method.EaseIn;
	}


	/// <summary>
	/// Stacks up to three toasts in rows 120 units apart, starting at y -200, and each leaves after
	/// 2 s. Example: green 0, golden 2 and guards 1 puts golden at -200 and guards at -320.
	/// </summary>
	public void OnConsumablesAddedPopup(int _greenShamrocks, int _goldenShamrocks, int _guards)
	{
		if (_greenShamrocks > 0)
		{
			_newGreenShamrocksPopup.transform.GetChild(1).GetComponent<UILabel>().text = "+"+_greenShamrocks;
			TweenPosition.Begin (_newGreenShamrocksPopup, 0.25f, new Vector3 (-1000, -200, 0)).method = UITweener.Method.EaseOut;
			Invoke ("TweenConsumablesPopupsOutGreenShamrocks", 2f);
		}
		
		if (_goldenShamrocks > 0)
		{
			_newGoldenShamrocksPopup.transform.GetChild(1).GetComponent<UILabel>().text = "+"+_goldenShamrocks;

			if (_greenShamrocks>0) {
				// Golden takes the second row only when the green toast is shown.
				goldenY = -320;
			} else {
				goldenY = -200;
			}

			TweenPosition.Begin (_newGoldenShamrocksPopup, 0.25f, new Vector3 (-1000, goldenY, 0)).method = UITweener.Method.EaseOut;
			Invoke ("TweenConsumablesPopupsOutGoldenShamrocks", 2f);
		}
		
		if (_guards > 0)
		{
			_newGuardsPopup.transform.GetChild(1).GetComponent<UILabel>().text = "+"+_guards;

			// Guards sit at -440 below both shamrocks, at -320 below green or gold alone, and
			// otherwise at -200.
			if (_greenShamrocks > 0)
			{
				if(_goldenShamrocks >0) {
					guardsY = -440;
				} else {
					guardsY = -320;
				}
			} else {
				guardsY = _goldenShamrocks > 0 ? -320 : -200;
			}

			TweenPosition.Begin (_newGuardsPopup, 0.25f, new Vector3 (-1000, guardsY, 0)).method = UITweener.Method.EaseOut;
			Invoke ("TweenConsumablesPopupsOutGuards", 2f);
		}
	}

	void TweenConsumablesPopupsOutGreenShamrocks()
	{
		// Green leaves from the first row, -200, the same row it entered on.
		TweenPosition.Begin (_newGreenShamrocksPopup, 0.2f, new Vector3 (-2000, -200, 0)).method = UITweener.Method.EaseIn;
	}

	void TweenConsumablesPopupsOutGoldenShamrocks()
	{
		TweenPosition.Begin (_newGoldenShamrocksPopup, 0.2f, new Vector3 (-2000, goldenY, 0)).method = UITweener.Method.EaseIn;
	}

	void TweenConsumablesPopupsOutGuards()
	{
		TweenPosition.Begin (_newGuardsPopup, 0.2f, new Vector3 (-2000, guardsY, 0)).method = UITweener.Method.EaseIn;
	}

}
