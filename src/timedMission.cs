/*
 * Runs one mission slot's daily cooldown or time limit, keeping the end time in PlayerPrefs under
 * _saveStringId so it survives restarts. Start restores that time through
 * CheckCooldownOnThisMission. Update then redraws an HH:MM:SS countdown from the wall clock. For
 * an ordinary daily mission, expiry while the cooldown panel is up renews the mission with fresh
 * details; for a timed mission, expiry shows the fail panel. The activation methods rename the
 * object, refresh the progress-based coin reward, load or generate the random mission variants,
 * restart the timer for timed missions and slide the cooldown panel away.
 */
using UnityEngine;
using System.Collections;

public class timedMission : MonoBehaviour
{
    //mode
    public bool _daily;
    public bool _rewardBasedOnProgress;
    public bool _randomMissionBool;
    public bool _randomMission2Bool;
    /// <summary>
    /// False means the timer is a cooldown before the mission returns; true means it is a limit for
    /// finishing the mission, and expiry shows the fail panel.
    /// </summary>
    public bool _timedMissionBool;

    //gameobjects
    public UILabel _coinRewardText;
    public UILabel _timeCounter;

    /// <summary>
    /// PlayerPrefs key holding the end time as a string; it is deleted when the mission is renewed
    /// with new details.
    /// </summary>
    public string _saveStringId;

    /// <summary>
    /// SetCooldownOnThisMission combines these into one TimeSpan, e.g. 1, 30, 0 gives an end time 1
    /// h 30 min from now.
    /// </summary>
    public int _cooldownHours;
    public int _cooldownMinutes;
    public int _cooldownSeconds;

    public GameObject _cooldownBg;
    /// <summary>
    /// Cover for a timed mission: shown while no end time is saved, and hidden on activation, which
    /// starts the timer.
    /// </summary>
    public GameObject _zaslonaBg;
    public GameObject _failBg;
    public GameObject _completedBg;

    public UIProgressBar _progressBar;

    //target time dat/time
    System.DateTime targetDateTime;
    System.TimeSpan cooldownDuration;
    /// <summary>
    /// Blocks repeated renewals while the cooldown panel is still sliding away;
    /// SetCooldownOnThisMission clears it.
    /// </summary>
    bool _renewing;

	// Use this for initialization
	void Start ()
    {
        // Runs before the component lookups below, so the members it can reach (_lm, _mission,
        // _randomMission, _randomMission2) must already be assigned in the inspector.
        CheckCooldownOnThisMission();

        _mission = gameObject.GetComponent<mission>();
        _randomMission = gameObject.GetComponent<randomMission>();
        _lm = GameObject.Find("GameManager").GetComponent<levelManager>();

        if (_rewardBasedOnProgress == true)
        {
            UpdateRewardBasedOnProgress();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {


        // Cooldown branch: it runs only while the cooldown panel is visible, so hiding the panel
        // stops both the countdown and the renewal check.
        if (_daily == true && _cooldownBg.activeSelf == true && _timedMissionBool == false)
        {
            //cooldown activated
            // Remaining time is recomputed from the wall clock every frame, so the countdown keeps
            // running while the game is closed.
            System.TimeSpan timeLeft = targetDateTime.Subtract(System.DateTime.Now);

            string _zero_hours = string.Empty;
            if (timeLeft.Hours < 10)
            {
                _zero_hours = "0";
            }
            string _zero_minutes = string.Empty;
            if (timeLeft.Minutes < 10)
            {
                _zero_minutes = "0";
            }
            string _zero_seconds = string.Empty;
            if (timeLeft.Seconds < 10)
            {
                _zero_seconds = "0";
            }

            // Each part is zero-padded to two digits, e.g. 1 h 5 min 9 s shows as 01:05:09;
            // TimeSpan.Hours leaves out whole days.
            _timeCounter.text = _zero_hours + timeLeft.Hours + ":" + _zero_minutes + timeLeft.Minutes + ":" + _zero_seconds + timeLeft.Seconds;


            // Checks the components rather than TotalSeconds, so a negative remainder also counts
            // as expired. The mission is renewed once; the cover hides about 1.5 s later.
            if (timeLeft.Hours <= 0 && timeLeft.Minutes <= 0 && timeLeft.Seconds <= 0 && !_renewing)
            {
                _renewing = true;
                ActivateThisMissionWithNewDetails();
                Debug.Log("activating");
            }
        }
        else if (_daily == true && _timedMissionBool == true && _zaslonaBg != null && _failBg != null && _completedBg != null && _zaslonaBg.activeSelf == false && _failBg.activeSelf == false && _completedBg.activeSelf == false)
        {
            //cooldown activated
            System.TimeSpan timeLeft = targetDateTime.Subtract(System.DateTime.Now);

            string _zero_hours = string.Empty;
            if (timeLeft.Hours < 10)
            {
                _zero_hours = "0";
            }
            string _zero_minutes = string.Empty;
            if (timeLeft.Minutes < 10)
            {
                _zero_minutes = "0";
            }
            string _zero_seconds = string.Empty;
            if (timeLeft.Seconds < 10)
            {
                _zero_seconds = "0";
            }

            _timeCounter.text = _zero_hours + timeLeft.Hours + ":" + _zero_minutes + timeLeft.Minutes + ":" + _zero_seconds + timeLeft.Seconds;


            // Once FailThisMission shows _failBg the branch condition no longer holds, so failure
            // fires only once.
            if (timeLeft.Hours <= 0 && timeLeft.Minutes <= 0 && timeLeft.Seconds <= 0)
            {
                FailThisMission();
            }
        }
	}

    void FailThisMission ()
    {
        _failBg.SetActive(true);
    }

    




    /// <summary>
    /// Unlike ActivateThisMissionWithNewDetails, this keeps a saved random mission whenever its
    /// string ID is already in PlayerPrefs.
    /// </summary>
    public void ActivateThisMission ()
    {
       

        gameObject.name = gameObject.GetComponent<mission>().GetMissionBaseName();

        if (_rewardBasedOnProgress == true)
        {
            UpdateRewardBasedOnProgress();
        }

        if (_randomMissionBool == true)
        {
            //random mission logic
            if (PlayerPrefs.HasKey(_randomMission._randomMissionStringID))
            {
                //mission is saved as default
                _randomMission.LoadSavedMission();
            }
            else
            {
                //mission is not saved as default
                _randomMission.GenerateRandomMission();

            }           
        }

        if (_randomMission2Bool == true)
        {
            //random mission 2 logic
            if (PlayerPrefs.HasKey(_randomMission2._randomMissionStringID))
            {
                //mission is saved as default
                _randomMission2.LoadSavedMission();
            }
            else
            {
                //mission is not saved as default
                _randomMission2.GenerateRandomMission();

            }          
        }

        if (_timedMissionBool == true)
        {
            //timed mission only logic
            _zaslonaBg.SetActive(false);
            // Hiding the cover and then saving a new end time makes Update's timed branch count
            // down from now.
            SetCooldownOnThisMission();
        }

        // The coroutine is started by name, so the method name must match this string.
        StartCoroutine("CooldownAnimation");
    }

    public void ActivateThisMissionWithNewDetails ()
    {
        gameObject.name = gameObject.GetComponent<mission>().GetMissionBaseName();
        // With the key deleted, CheckCooldownOnThisMission finds nothing until a new end time is
        // saved. The random missions below are always regenerated, never loaded.
        PlayerPrefs.DeleteKey(_saveStringId);

        if (_rewardBasedOnProgress == true)
        {
            UpdateRewardBasedOnProgress();
        }

        if (_randomMissionBool == true)
        {
            _randomMission.GenerateRandomMission();
        }

        if (_randomMission2Bool == true)
        {
            _randomMission2.GenerateRandomMission();
        }


        if (_timedMissionBool == true)
        {
            _zaslonaBg.SetActive(false);
            SetCooldownOnThisMission();
        }
        StartCoroutine("CooldownAnimationNewDetails");
    }

    /// <summary>
    /// Waits 1 s, slides the cooldown panel to x = -2000 over 0.5 s with a sound, hides it, then
    /// tweens it back to x = 0 so it is in place when shown again.
    /// </summary>
    IEnumerator CooldownAnimationNewDetails ()
    {
        soundManager _soundMan = GameObject.Find("SoundManager").GetComponent<soundManager>();

        yield return new WaitForSeconds(1.0f);

        TweenPosition _tp = TweenPosition.Begin(_cooldownBg, 0.5f, new Vector3(-2000f, _cooldownBg.transform.localPosition.y, 0f));
        _tp.method = UITweener.Method.EaseIn;

        _soundMan.PlaySelectedSound(16);

        yield return new WaitForSeconds(0.5f);

        _cooldownBg.SetActive(false);

        TweenPosition _tp2 = TweenPosition.Begin(_cooldownBg, 0.1f, new Vector3(0f, _cooldownBg.transform.localPosition.y, 0f));
        _tp2.method = UITweener.Method.EaseOut;

        

        yield return 0;
    }

    /// <summary>
    /// Same sequence as CooldownAnimationNewDetails; each activation method starts its own copy.
    /// </summary>
    IEnumerator CooldownAnimation()
    {
        soundManager _soundMan = GameObject.Find("SoundManager").GetComponent<soundManager>();

        yield return new WaitForSeconds(1.0f);

        TweenPosition _tp = TweenPosition.Begin(_cooldownBg, 0.5f, new Vector3(-2000f, _cooldownBg.transform.localPosition.y, 0f));
        _tp.method = UITweener.Method.EaseIn;

        _soundMan.PlaySelectedSound(16);

        yield return new WaitForSeconds(0.5f);

        _cooldownBg.SetActive(false);

        TweenPosition _tp2 = TweenPosition.Begin(_cooldownBg, 0.1f, new Vector3(0f, _cooldownBg.transform.localPosition.y, 0f));
        _tp2.method = UITweener.Method.EaseOut;



        yield return 0;
    }


    public levelManager _lm;
    public mission _mission;
    public randomMission _randomMission;
    public randomMission2 _randomMission2;

    public void UpdateRewardBasedOnProgress ()
    {
        System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
        nfi.NumberGroupSeparator = " ";
        nfi.NumberDecimalSeparator = ",";

        // Gives 200 coins per unlocked level, capped at 10000 from 50 levels on; e.g. 30 levels
        // give 6000, shown as "6 000" with the space group separator.
        int _reward = 200 * CountUnlockedLevels();
        if (_reward > 10000)
        {
            _reward = 10000;
        }
        
        _coinRewardText.text = _reward.ToString("N0", nfi);
        _mission.CoinReward = _reward;
        

    }

    public int CountUnlockedLevels ()
    {
        //find how many levels player has unlocked
        System.Collections.Generic.List<int> levelsUnlocked = new System.Collections.Generic.List<int>();

        // Loops up to _lm.level.Length but reads levelStatus, so levelStatus must be at least that
        // long; any status above 0 counts as unlocked.
        for (int i = 0; i < _lm.level.Length; i++)
        {
            if (_lm.levelStatus[i] > 0)
            {
                levelsUnlocked.Add(i);
            }
        }

        return levelsUnlocked.Count;
    }

    int PlayerProgressCount ()
    {
        //find how many levels player has unlocked
        int playerProgress = 0;

        for (int i = 0; i < _lm.levelStatus.Length; i++)
        {
            if (_lm.levelStatus[i] > 0)
            {
                playerProgress++;
            }
        }

        return playerProgress;
    }

    

    //cooldown logic
    public void SetCooldownOnThisMission ()
    {
        // A cooldown mission gets status 1001 in trophyManager and is covered at once; a timed
        // mission stays open while its limit runs.
        if (_timedMissionBool == false)
        {
            _lm.GetComponent<trophyManager>().missionCompleteStatus[_mission.MissionID] = 1001;
            _cooldownBg.SetActive(true);
        }
        // Re-arms the renewal check in Update for the next expiry.
        _renewing = false;
        
        cooldownDuration = new System.TimeSpan(_cooldownHours, _cooldownMinutes, _cooldownSeconds);
        targetDateTime = System.DateTime.Now + cooldownDuration;

        // The time is stored in the current culture's DateTime text format and read back with
        // Convert.ToDateTime, so saving and loading rely on the same culture.
        PlayerPrefs.SetString(_saveStringId, System.Convert.ToString(targetDateTime));
        PlayerPrefs.Save();
    }
	
	
	public void CheckCooldownOnThisMission ()
	{

        //check if mission is daily mission
        if (_daily == false)
        {
            return;
        }

		
        // Without a saved key nothing is restored; only a timed mission reacts, by showing its
        // cover until ActivateThisMission hides it.
        if (PlayerPrefs.HasKey(_saveStringId))
        {
            //get previously saved time
            string _getPrevTime = PlayerPrefs.GetString(_saveStringId);

            //covert it to datetime
            System.DateTime convertedTargetDateTime = System.Convert.ToDateTime(_getPrevTime);
            targetDateTime = convertedTargetDateTime;

            //calculate time until it passes
            System.TimeSpan timeLeft = convertedTargetDateTime.Subtract(System.DateTime.Now);
            

            if (_timedMissionBool == false)
            {
                // An expired cooldown renews the mission only if its panel is up. A pending one
                // shows the panel so Update resumes the countdown. An expired cooldown with the
                // panel hidden changes nothing.
                if (timeLeft.Hours <= 0 && timeLeft.Minutes <= 0 && timeLeft.Seconds <= 0 && _cooldownBg.activeSelf == true)
                {
                    ActivateThisMissionWithNewDetails();
                }
                else if (timeLeft.TotalSeconds > 0)
                {
                    //cooldown still not passed

                    _cooldownBg.SetActive(true); 

                }
            }
            else
            {
                // A timed mission past its limit fails on load. One still running gets status 1001
                // and has all three panels hidden, which lets Update's timed branch count down.
                if (timeLeft.Hours <= 0 && timeLeft.Minutes <= 0 && timeLeft.Seconds <= 0 && _failBg.activeSelf == false)
                {
                    FailThisMission();
                }
                else if (timeLeft.TotalSeconds > 0)
                {
                    //cooldown still not passed
                    _lm.GetComponent<trophyManager>().missionCompleteStatus[_mission.MissionID] = 1001;
                    _failBg.SetActive(false);
                    _zaslonaBg.SetActive(false);
                    _completedBg.SetActive(false);

                }
            }
            
        }
        else if (_timedMissionBool == true)
        {
            _zaslonaBg.SetActive(true);
            

        }
		
	}
}
