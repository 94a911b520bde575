/*
 * Runs the menu, round and summary flow of a level-based rune game, sliding NGUI panels with
 * TweenPosition. A round starts through StartGame or StartStaticGame, then StartGamePartTwo and
 * the StartingGame coroutine, which switches the Spawner to spawning. GameOver is guarded by
 * TheGameIsOver; it waits 1.5 s, may show an interstitial, then reaches GameOverQuestion or
 * GameOverContent, which runs once per round behind the gameover flag and starts a summary
 * coroutine. The class also handles AdMob ads, Play Games sign-in buttons, consumables in
 * shopManager.itemPurchaseStatus, timed speed and slow bonuses, and options. Most state sits in
 * public fields shared with Spawner, levelManager, shopManager and trophyManager, so the order of
 * resets before each round matters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class gameManager : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this to Localization.language, and SwitchLanguage rewrites both together.
    /// SwitchLanguage only toggles between "POLSKI" and "ENGLISH", so any other starting value is
    /// applied at start but leaves that toggle with nothing to switch.
    /// </summary>
    public string _defaultLanguage = "ENGLISH";

    /// <summary>
    /// Built once with the builder's default settings and handed to
    /// PlayGamesPlatform.InitializeInstance in Awake, before Activate makes Play Games the Social
    /// platform.
    /// </summary>
    private static readonly GooglePlayGames.BasicApi.PlayGamesClientConfiguration ClientConfiguration =
        new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();

    private float _currentBoostMultiplayer = 1f;	
    /// <summary>
    /// Seconds left before Update re-checks sign-in while the main menu is in place. It starts at 1
    /// and is reset to 3 after each check made while the user is signed out, so sign-in is polled
    /// about every three seconds there.
    /// </summary>
    private float _connectionInterval = 1f;
	

    [Header("INTERFACE")]
    public Transform Bar;
    public Transform ingameHUD;
    public Transform scoreCounter;
    public Transform balanceCounter;    

    public Transform _menuPanel;
    public Transform levelsPanel;
    public Transform levelsScrollView;
    public Transform upgradePanel;

    public Transform levelsScroller;
    public GameObject grid;

    public GameObject _TitleScreen;

    public Transform Balance321StartText;
    public Transform StartText3;
    public Transform StartText2;
    public Transform StartText1;
    public Transform BalancetartText;

    public Transform startText;

    public Transform startButton;
    public Transform levelBackButton;

    public GameObject buyButton;
    public GameObject backButton;
    public GameObject backButton_upgrades;
    public GameObject backButton_levels;
    public GameObject playButton_levels;
    public GameObject buttonContainer;
    public GameObject currencyContainer;

    public GameObject summaryScreen;
    public GameObject summaryScreenStatic;
    public GameObject pauseScreen;
    public GameObject areYouSurePanel;
    public GameObject _startPanel;
    public UISprite _startButtonSprite;

    public GameObject _lines;
    public GameObject _line1;
    public GameObject _line2;

    public Transform _howToPlayPanel;
    public Transform _optionsPanel;
    public UILabel _topNumber;
    public UILabel _bottomNumber;

    public GameObject _boostsPanel;
    public GameObject _leaderboardsSummaryPanel;
    public GameObject _leaderboardsSummaryIcon;
    public GameObject _missionsPanel;

    [Header("SUMMARY SCREEN")]
    public Transform summaryScoreCounter;
    public UILabel summaryBalanceHitsCount;
    public UILabel summarySumOfNumbersCount;

    public UILabel summaryLabel;
    public UISprite summaryLevelIcon;
    public GameObject _summaryNextLevelButton;
    /// <summary>
    /// Set when a regular or static summary is shown, and by RestartLevel and NextLevel, so that
    /// StartGame skips its check of the centered grid item. It is cleared when a new round starts
    /// or the player backs out to the levels; NextStaticLevel acts only while it is set.
    /// </summary>
    private bool _onSummaryScreen = false;

    [Header("SUMMARY STATIC SCREEN")]
    public Transform summaryScoreCounterStatic;
    public UILabel summaryBalanceHitsCountStatic;
    public UILabel summarySumOfNumbersCountStatic;

    public UILabel summaryLabelStatic;
    public UILabel summaryTimeLabelStatic;
    public UISprite summaryLevelIconStatic;
    public GameObject _summaryNextLevelButtonStatic;
    private bool _onSummaryScreenStatic = false;

    [Header("GAMEPLAY VARIABLES")]
    public string currentLevel;
    /// <summary>
    /// Index into the levelManager arrays for the regular level being played. 999 marks the
    /// first-run tutorial (see SelectLevel), 50 sets the Spawner's _level30 flag and 51 starts
    /// endless mode; ScrollLeft and ScrollRight also move it as a cursor between 0 and 51.
    /// </summary>
    public int currentLevelInt;
    /// <summary>
    /// Index of the current static challenge. StartStaticGame takes it from the button's name, so
    /// challenge buttons must be named by their numeric index.
    /// </summary>
    public int currentStaticInt;

    public GameObject _hudContainer;
    public GameObject _hudContainerStatic;
    public GameObject _pauseContainer;
    public GameObject _summaryContainer;
    public GameObject _summaryContainerStatic;

    public Camera _camera;

    GameObject spawn;
    public trophyManager _tm;
    public Spawner spawnr;
    public levelManager lmanager;
    public loadSaveManager _lsm;
    achievementsManager _am;

    shopManager _shopManager;
    public soundManager _sm;
    public shopManager smanager;

    /// <summary>
    /// Lets GameOverContent run only once per round, so a second call from HandleOnAdClosed,
    /// GameOverYes or GameOverEnumerator is ignored; StartGame and StartStaticGame clear it.
    /// </summary>
    bool gameover = false;

    public int overallLevelBalance = 100;

    /// <summary>
    /// True while the regular level-grid path is in use: SelectLevel and StartLevel0Final set it,
    /// and BackToMenu and BackToStatics clear it. GameOverContent builds the regular summary only
    /// when it is set.
    /// </summary>
    public bool _activeLevels = false;

    public int topBalance;
    public int bottomBalance;

    /// <summary>
    /// Guard for GameOver, so only the first end signal of a round counts. The bonus timeout
    /// coroutines also check it, so a selector that times out after the round ended does nothing.
    /// </summary>
    public bool TheGameIsOver = false;

    /// <summary>
    /// HUD and summary star widgets. The summary arrays need one entry per star a result can light:
    /// up to 7 for regular levels in master mode and 3 for challenges.
    /// </summary>
    public ingameStars[] _starsHud;
    public ingameStars[] _starsStaticHud;

    public ingameStars[] _starsSummary;
    public ingameStars[] _starsStaticSummary;
    /// <summary>
    /// Stars collected in the current round. GameOverContent turns it into the status stored for
    /// the level and into the next-star threshold shown on the summary.
    /// </summary>
    public int _starsFound = 0;
    public bool _balaceCollected = false;

    public float _sfx;
    public float _music;

    public GameObject _SpecialLevelSelector_Speed;
    public GameObject _SpecialLevelSelector_Slow;

    //OPTIONS
    public UILabel _languageLabel;
    public UILabel _musicLabel;
    public UILabel _sfxLabel;

    /// <summary>
    /// Unlocks results above four stars: GameOverContent maps a _starsFound of 5 to 7 to a status
    /// only when this is true.
    /// </summary>
    public bool _MasterMode = false;

    //STATIC LEVELS
    public bool _StaticLevel = false;

    public GameObject _staticLevel1;
    public GameObject[] _staticLevels;
    /// <summary>
    /// Clone of the current challenge prefab made by StartingGame. GameOverContent only drops the
    /// reference, and BackToLevels deactivates the clone if it still exists.
    /// </summary>
    private GameObject _staticLevelInstance;

    public UILabel _bhitsLabel;
    public UILabel _bshitsLabel;

    public GameObject _helpContainer;

    public UILabel _timeLabel;

    public GameObject _challengesPanel;
    public GameObject _challengesContainer;
    public GameObject _tutorialContainer;

    /// <summary>
    /// The challenge button last passed to StartStaticGame, kept so RestartLevel can start the same
    /// challenge again.
    /// </summary>
    private GameObject _lastStaticGame;

    /// <summary>
    /// Added to finalScore before rounding, both for coin rewards and for the static summary score;
    /// its value is set outside this class.
    /// </summary>
    public float _timeBonus;
    public UILabel _timeBonusLabel;

    public GameObject _NextStarContainer;
    public UILabel _NextStarCount;
    public GameObject _NextStarContainerStatic;
    public UILabel _NextStarCountStatic;

    public GameObject _challengeProperButton;
    public GameObject _challengeLockedButton;

    public int _currentSilverStarsGained;
    public GameObject _hitEffect;

    public Sprite _sprite_3;
    public Sprite _sprite_2;
    public Sprite _sprite_1;
    public Sprite _spriteBalance;

    private int _gameOverReason = 0;

    public UI2DSprite[] _spriteLost;

    public Sprite _lostEn;
    public Sprite _lostPl;

    public UILabel _bestScoreLevels;
    public UILabel _bestScoreStatics;

    public GameObject _loteriaEffect;

    /// <summary>
    /// Progress from 0 to 1 of the four-second bonus selector countdown. Update fills it while
    /// _updateTimer is true and copies it to both _timers sprites.
    /// </summary>
    private float _timerFillAmount;
    private bool _updateTimer = false;
    public UI2DSprite[] _timers;

    /// <summary>
    /// Handles of the running selector timeouts, kept so that choosing a tier, opening the other
    /// selector or ending the round can stop them.
    /// </summary>
    private Coroutine speedCoroutine;
    private Coroutine slowCoroutine;

    #region ADS

    private BannerView bannerView;
    private BannerView bannerViewPause;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    public GameObject _koloRatunkowePopup;
    private int _gameOverReasonForPopup;
    #endregion

    #region DEBUGS
    public GameObject _debugConsole;
    #endregion

    /// <summary>
    /// One-shot request: Update calls CenterForVideo on the next frame and clears the flag.
    /// </summary>
    public bool _videoCenterGrid = false;

    #region CONNECTION
    /// <summary>
    /// SetupButtonsDependingOnConnection swaps these two groups, but it looks only at element 0 of
    /// the group it would hide. Every element of a group should therefore start in the same active
    /// state as its first.
    /// </summary>
    public GameObject[] _notConnectedButtons;
    public GameObject[] _connectedButtons;
    #endregion

    /// <summary>
    /// The interstitial callbacks set and clear _adOpened, which decides whether GameOverEnumerator
    /// continues the game-over flow itself or leaves it to HandleOnAdClosed. While
    /// _interstitialIsReady is set, each summary waits one extra second.
    /// </summary>
    bool _adOpened = false;
    bool _videoIsReady = false;
    bool _interstitialIsReady = false;

    /// <summary>
    /// Saved through _lsm and used to center the level grid and to pick the start-button sprite.
    /// 999 is turned into 0 wherever it would otherwise be used as an index.
    /// </summary>
    public int _lastPlayedLevel;

    /// <summary>
    /// While false, Update keeps the level grid centered on level 0. While true, Update shows or
    /// hides the arrow buttons depending on whether the centered child is named "0" or "51".
    /// </summary>
    bool _gridShown = false;
    public GameObject _leftButton;
    public GameObject _rightButton;

    public bool _newItemsInShop = false;
    public bool _newChallenges = false;
    public UILabel _newItemsInShopLabel;
    public UILabel _newLabelChallenges;

    //CUSTOMIZATION
    public ParticleSystem _barParticle;
    public Sprite _tutorialIconSprite;
    public Bar _bar;
    public UIGrid _colorsView;
    public UIGrid _effectsView;
    public UIGrid _BgColorView;
    public GameObject _customizationPanel;

    //SHOP
    public UILabel[] ConsumableCountOnBoosts;
    public GameObject _hudConsumablesContainer;
    public UISprite[] HudConsumableSprites;
    public UILabel _consumableBuyButton;
    /// <summary>
    /// itemPurchaseStatus index of the item whose buy popup is open. Prices are looked up at index
    /// minus 6 for ids below 13 and minus 9 from 13 on, so ids 6 to 9 use prices 0 to 3 and id 13
    /// uses price 4.
    /// </summary>
    public int _currentOpenConsumableBuyWindow;
    private GameObject _tempScaleObject;

    /// <summary>
    /// Point totals of the runes removed by a continue or a cleanup, split by the side they count
    /// toward. Both are zeroed at the start of each of those methods.
    /// </summary>
    private int _spadnieteRunesTop_substract;
    private int _spadnieteRunesBottom_substract;

    /// <summary>
    /// Details of the last rune, set outside this class and read here only by UpdateBarAfterKolo.
    /// </summary>
    public int _lastRunePoints;
    public int _lastRuneGravityScale;
    public bool _lastRuneNegative;

    /// <summary>
    /// Counts game overs since the last interstitial was shown.
    /// </summary>
    private int _adCounter;

    /// <summary>
    /// Set by PreStartLevelFromMission so that StartGame skips its start-button and grid checks;
    /// StartGame and the Back methods clear it.
    /// </summary>
    private bool _goingStraightToLevel;

    /// <summary>
    /// Mission button stored before a rewarded video is shown, so that GiveRewardForVideo can tell
    /// which mission to refresh when the reward callback fires.
    /// </summary>
    private GameObject _tempObjectForVideoReward;

    private void Awake()
    {
        // Play Games must be initialized with the configuration before Activate makes it the
        // active Social platform. Start and SetupButtonsDependingOnConnection then query it
        // through Social.localUser.
        PlayGamesPlatform.InitializeInstance(ClientConfiguration);
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        //LOAD_GOOGLE_ADS
        string appId = "YOUR_ADMOB_APP_ID";
        // The Mobile Ads SDK is initialized here, before any ad request made in this class.
        MobileAds.Initialize(appId);

        // The reward handlers attach to the shared rewarded-video singleton, once.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // After a reward, GiveRewardForVideo runs and the next video is requested; after closing,
        // only the next video is requested. This keeps a video normally preloaded for the next
        // button press.
        rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        //LOAD_GOOGLE_ADS

        overallLevelBalance = 100;

        // The Spawner object is found by its exact name, including the leading space. If the name
        // does not match, Find returns null and the next line throws.
        spawn = GameObject.Find(" Spawner");
        spawnr = spawn.GetComponent<Spawner>();
        lmanager = GetComponent<levelManager>();

        // These managers must be components on this same GameObject. The soundManager is the
        // exception: it is looked up on the object named "SoundManager".
        _tm = GetComponent<trophyManager>();
        _lsm = GetComponent<loadSaveManager>();
        _am = GetComponent<achievementsManager>();
        smanager = GetComponent<shopManager>();
        _sm = GameObject.Find("SoundManager").GetComponent<soundManager>();

        _lines.SetActive(false);

        _TitleScreen.SetActive(true);
        _startPanel.SetActive(false);

        // Chooses the start-button icon from current level progress before the title screen is
        // left.
        UpdateStartButton();
        Localization.language = _defaultLanguage;

        // Taller screens get a larger orthographic size so more of the play area fits vertically.
        // For example 1080×2340 gives 0.46, below 0.52, so 5.5; 1080×1920 gives 0.5625, so 5.1.
        if (((float)Screen.width / (float)Screen.height) < 0.52f)
        {
            _camera.orthographicSize = 5.5f;
        }
        else
        {
            _camera.orthographicSize = 5.1f;
        }
    }

    private void Start()
    {
        // The callback refreshes the buttons whether sign-in succeeded or not, because
        // SetupButtonsDependingOnConnection reads Social.localUser.authenticated itself rather
        // than the success flag.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                SetupButtonsDependingOnConnection();
            }
            else
            {
                SetupButtonsDependingOnConnection();
            }
        });
    }

    /// <summary>
    /// Shows either the signed-in or the signed-out button group. A swap happens only when the
    /// first button of the group to hide is active, so repeated calls, such as the polling in
    /// Update, change nothing when the UI already matches.
    /// </summary>
    public void SetupButtonsDependingOnConnection()
    {
        if (Social.localUser.authenticated)
        {
            if (_notConnectedButtons[0].activeSelf)
            {
                NotConnectedButtonsDisable();
                ConnectedButtonsEnable();
            }
        }
        else
        {
            if (_connectedButtons[0].activeSelf)
            {
                ConnectedButtonsDisable();
                NotConnectedButtonsEnable();
            }
        }
    }

    private void ConnectedButtonsEnable()
    {
        for (int a = 0; a < _connectedButtons.Length; a++)
        {
            _connectedButtons[a].SetActive(true);
        }
    }

    private void ConnectedButtonsDisable()
    {
        for (int a = 0; a < _connectedButtons.Length; a++)
        {
            _connectedButtons[a].SetActive(false);
        }
    }

    private void NotConnectedButtonsEnable()
    {
        for (int a = 0; a < _notConnectedButtons.Length; a++)
        {
            _notConnectedButtons[a].SetActive(true);
        }
    }

    private void NotConnectedButtonsDisable()
    {
        for (int a = 0; a < _notConnectedButtons.Length; a++)
        {
            _notConnectedButtons[a].SetActive(false);
        }
    }

    #region ADS

    /// <summary>
    /// Each call builds a new bottom banner and replaces the reference in bannerView.
    /// </summary>
    private void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    /// <summary>
    /// Medium-rectangle banner centered on screen; DestroyBannerPause removes it.
    /// </summary>
    private void RequestBannerAtPause()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        bannerViewPause = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.Center);
        AdRequest request = new AdRequest.Builder().Build();
        bannerViewPause.LoadAd(request);
    }

    /// <summary>
    /// Reloads the shared rewarded-video singleton. The handlers attached in Awake stay attached
    /// because the same instance is reused.
    /// </summary>
    private void RequestRewardBasedVideo()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";

        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void HandleVideoLoaded(System.Object sender, EventArgs args)
    {
        // Detaches itself before showing, so one RequestRewardBasedVideoButton call that had to
        // wait for loading produces one automatic show.
        rewardBasedVideo.OnAdLoaded -= HandleVideoLoaded;
        rewardBasedVideo.Show();
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        GiveRewardForVideo();
        RequestRewardBasedVideo();
    }

    public bool isVideoLoaded()
    {
        return rewardBasedVideo.IsLoaded();
    }

    public void ResolveShowAdAndGiveReward(GameObject _go)
    {
        _tempObjectForVideoReward = _go;

        // The video is shown only if it is already loaded. Otherwise nothing is shown and no
        // reward can follow, though the log line still runs.
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }

        Debug.Log("video ad shown");
    }

    public void GiveRewardForVideo()
    {
        // Reads MissionID from the mission component of the stored button, then refreshes the
        // timedMission at that index in _tm._missions. _tempObjectForVideoReward must already have
        // been set by ResolveShowAdAndGiveReward or RequestRewardBasedVideoButton.
        int missionID = _tempObjectForVideoReward.GetComponent<mission>().MissionID;

        _tm._missions[missionID].GetComponent<timedMission>().ActivateThisMissionWithNewDetails();

        Debug.Log("reward given");
    }

    public void RequestRewardBasedVideoButton(GameObject _go)
    {
        _tempObjectForVideoReward = _go;

        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            // Unlike ResolveShowAdAndGiveReward, a video that is not loaded yet gets
            // HandleVideoLoaded subscribed, so it is shown as soon as loading finishes.
            rewardBasedVideo.OnAdLoaded += HandleVideoLoaded;
        }

    }

    private void DestroyBannerPause()
    {
        if (bannerViewPause != null)
        {
            bannerViewPause.Destroy();
        }
    }

    private void DestroyBanner()
    {
    }

    private void RequestInterstitial()
    {
        // Called from StartingGame at the start of every round, so each round gets a fresh
        // interstitial with its own handlers. The ready flag stays false until HandleOnAdLoaded
        // runs.
        _interstitialIsReady = false;
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        interstitial.OnAdOpening += HandleOnAdOpened;
        interstitial.OnAdClosed += HandleOnAdClosed;
        interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;


        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    //INTERSTITIAL
    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        // Marks the ad ready; while this flag is set, SummaryScreenEnum and
        // SummaryScreenStaticEnum wait one extra second before appearing.
        _adOpened = false;
        _interstitialIsReady = true;
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        _adOpened = false;
        _interstitialIsReady = false;
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
        // Tells GameOverEnumerator that the ad is on screen, so the rest of the game-over flow
        // waits for HandleOnAdClosed.
        _adOpened = true;
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        // Resumes the game-over flow that GameOverEnumerator skipped while the ad was open, using
        // the same rule. The continue popup is offered when at least one item 7 is owned, the
        // reason is not 1, 3 or 666, and the round is not a static challenge; otherwise the flow
        // goes straight to GameOverContent. The closed ad is destroyed because StartingGame
        // requests a new one each round.
        _adOpened = false;

        interstitial.Destroy();

        if(smanager.itemPurchaseStatus[7] > 0 && _gameOverReason != 1 && _gameOverReason != 3 && _gameOverReason != 666 && !_StaticLevel)
        {
            GameOverQuestion();
        }
        else
        {
            GameOverContent(_gameOverReason);
        }

        _interstitialIsReady = false;
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
        _adOpened = false;
    }
    #endregion

    private void Update()
    {
        if(_videoCenterGrid)
        {
            // Runs CenterForVideo once per request.
            CenterForVideo();
            _videoCenterGrid = false;
        }

        #region MISSIONS_TIMER

        if (_updateTimer)
        {
            // Dividing Time.deltaTime by 4 fills the bar over four seconds, matching the
            // WaitForSeconds(4f) in the selector timeouts; at 60 frames per second each frame adds
            // about 0.0042. Scaled time is used, so the fill stops while the game is paused.
            _timerFillAmount += Time.deltaTime / 4f;

            if (_timerFillAmount > 1f)
            {
                _timerFillAmount = 1f;
            }

            _timers[0].fillAmount = _timers[1].fillAmount = _timerFillAmount;
        }

        #endregion

        // The countdown runs only while the menu panel sits exactly at local (0, 0), that is,
        // while the main menu is in place. Once it drops below zero and the user is still signed
        // out, the buttons are refreshed and the countdown restarts at 3 seconds.
        if(_menuPanel.transform.localPosition.x == 0)
        {
            if (_menuPanel.transform.localPosition.y == 0)
            {
                _connectionInterval -= Time.deltaTime;

                if(_connectionInterval < 0 && !Social.localUser.authenticated)
                {
                    SetupButtonsDependingOnConnection();
                    _connectionInterval = 3;
                }
            }
        }
        if(!_gridShown)
        {
            // While the grid is not shown it is kept centered on level 0, so it opens there unless
            // SelectLevel or BackToLevels enables and recenters it first.
            if (grid.GetComponent<UICenterOnChild>().centeredObject != lmanager.level[0])
            {
                grid.GetComponent<UICenterOnChild>().CenterOn(GetComponent<levelManager>().level[0]);
            }
        }

        // The arrows are hidden at the ends of the grid, which are recognized by the centered
        // child's name; "0" and "51" must be the names of the first and last level objects.
        if(_gridShown && grid.GetComponent<UICenterOnChild>().centeredObject.name == "0")
        {
            _leftButton.SetActive(false);
        }
        else if (_gridShown && grid.GetComponent<UICenterOnChild>().centeredObject.name != "0")
        {
            _leftButton.SetActive(true);
        }

        if(_gridShown && grid.GetComponent<UICenterOnChild>().centeredObject.name == "51")
        {
            _rightButton.SetActive(false);
        }
        else if (_gridShown && grid.GetComponent<UICenterOnChild>().centeredObject.name != "51")
        {
            _rightButton.SetActive(true);
        }
       
    }

    public void proceedFromTitle()
    {
        // On a first run with no saved mission data, 100 mission entries are created, all set to
        // -1. Mission 41 is unhidden and announced only while its entry is still -1.
        if (_tm.missionCompleteStatus.Length == 0)
        {
            _tm.missionCompleteStatus = new int[100];

            for (int i = 0; i < 100; i++)
            {
                _tm.missionCompleteStatus[i] = -1;
            }
        }
        if (_tm.missionCompleteStatus[41] == -1)
        {
            _tm.UnhideMission(41);
            _tm.OnNewMissionsPopup();
            _tm._newLabelOnDailyButton.SetActive(true);
        }

        // Preloads a rewarded video so one can be ready when a mission button asks for it.
        RequestRewardBasedVideo();

        _startPanel.SetActive(true);
        _lines.SetActive(false);

        TweenPosition.Begin(_TitleScreen, 0.5f, new Vector3(-1300, 0f, 0)).method = UITweener.Method.EaseIn;
        // The title screen slides left over 0.5 s and is deactivated by an Invoke with the same
        // delay, once the tween ends.
        Invoke("DisableTitleScreen", 0.5f);

        TweenPosition.Begin(_startPanel, 0.5f, new Vector3(0f, 0f, 0)).method = UITweener.Method.EaseIn;

        UpdateStartButton();

        TweenPosition.Begin(currencyContainer, 0.5f, new Vector3(0, -20, 0)).method = UITweener.Method.EaseOut;
        SetupOptions();

        // Music starts only with a nonzero music setting. The 0–10 setting maps to volume in
        // tenths, so 7 gives 0.7.
        if (_music >0)
        {
            GetComponent<AudioSource>().Play();
            GetComponent<AudioSource>().volume = _music / 10f;
        }
        SetupButtonsDependingOnConnection();
        // Centers the customization carousels on the bar color and particle material currently
        // chosen.
        _colorsView.GetComponent<UICenterOnChild>().CenterOn(_colorsView.GetChild(_bar._currentBarColor).transform);
        _effectsView.GetComponent<UICenterOnChild>().CenterOn(_effectsView.GetChild(_bar._currentParticleMaterial).transform);
    }

    private void DisableTitleScreen()
    {
        _TitleScreen.SetActive(false);
    }

    public void GameOverQuestion()
    {
        // Shows the continue popup. GameOverYes declines it, and GameOverKoloRatunkoweUse spends
        // an item to carry on.
        _tm.ShowPopupKolo();
    }

    public void GameOverYes()
    {
        // Declining clears _koloPaused, hides the popup and builds the results with the stored
        // reason.
        spawnr._koloPaused = false;
        _tm.HidePopupKolo();
        GameOverContent(_gameOverReason);
    }

    public void GameOverKoloRatunkoweUse()
    {
        // Spends one item 7 to continue the round. Every rune and special on screen is removed,
        // the Spawner's counters are rebuilt from what remains, and spawning resumes after two
        // seconds.
        _spadnieteRunesTop_substract = 0;
        _spadnieteRunesBottom_substract = 0;

        // The item count is decremented and saved at once, so the spend persists even if the round
        // is abandoned afterward.
        smanager.itemPurchaseStatus[7] = smanager.itemPurchaseStatus[7] - 1;
        _lsm.SaveItemPurchaseStatus();

        if (smanager.itemPurchaseStatus[7] == 0)
        {
            // When the last unit is used, its HUD sprite is made transparent and moved from the
            // grid child back to the container root. The following Reposition then lays out only
            // the consumables still in the grid.
            HudConsumableSprites[1].color = new Color(1f,1f,1f,0f);
            _hudConsumablesContainer.SetActive(true);
            HudConsumableSprites[1].transform.parent = _hudConsumablesContainer.transform;
        }
        _hudConsumablesContainer.transform.GetChild(0).GetComponent<UIGrid>().Reposition();

        Debug.Log("Spadniete runes top count = " + spawnr.spadnieteRunesTop);
        Debug.Log("Spadniete runes bottom count = " + spawnr.spadnieteRunesBottom);

        // Both lists are collected before any Destroy. Destroy takes effect at the end of the
        // frame, so the objects stay findable until then.
        GameObject[] runesBefore = GameObject.FindGameObjectsWithTag("Rune");
        GameObject[] specialsBefore = GameObject.FindGameObjectsWithTag("RuneSpecial");

        for (int i = 0; i < runesBefore.Length; i++)
        {
            Rune r = runesBefore[i].GetComponent<Rune>();
            Rigidbody2D r2d = runesBefore[i].GetComponent<Rigidbody2D>();

            // Each rune's points are added to the side it counts toward. With gravityScale 1,
            // positive runes go to top and negative runes to bottom; with any other gravity scale
            // the sides are swapped.
            if (r2d.gravityScale == 1)
            {
                if (r._isNegative)
                {
                    _spadnieteRunesBottom_substract += r.runePoints;
                }
                else
                {
                    _spadnieteRunesTop_substract += r.runePoints;                    
                }
            }
            else
            {
                if (!r._isNegative)
                {
                    _spadnieteRunesBottom_substract += r.runePoints;
                }
                else
                {
                    _spadnieteRunesTop_substract += r.runePoints;
                    
                }
            }

            Destroy(runesBefore[i]);
        }

        Debug.Log("TOTAL TO SUBSTRACT FROM SPADNIETE TOP = " + _spadnieteRunesTop_substract);
        Debug.Log("TOTAL TO SUBSTRACT FROM SPADNIETE BOTTOM = " + _spadnieteRunesBottom_substract);

        // What remains is rounded up to an even number and split equally. For example, top 30 and
        // bottom 20 with 7 and 4 removed gives 50 - 11 = 39, made 40, so each side gets 20.
        int remainingSpadniete = (spawnr.spadnieteRunesTop + spawnr.spadnieteRunesBottom) - (_spadnieteRunesTop_substract + _spadnieteRunesBottom_substract);

        if (remainingSpadniete % 2 != 0)
        {
            remainingSpadniete = remainingSpadniete + 1;
        }

        spawnr.spadnieteRunesTop = remainingSpadniete / 2;
        spawnr.spadnieteRunesBottom = remainingSpadniete / 2;

        // Each removed special is returned to the drop budget and taken off the spawned count, so
        // the same number can spawn again later in the round.
        spawnr._currentLevelSpecialDrop = spawnr._currentLevelSpecialDrop + specialsBefore.Length;
        spawnr._spawnedSpecials -= specialsBefore.Length;
        spawnr._lastSpawn = false;
        // A fresh array of five false flags lets stars spawn again.
        spawnr._spawnedStars = new bool[5];

        for ( int j = 0; j < specialsBefore.Length; j++)
        {
            Destroy(specialsBefore[j]);
        }

        Debug.Log("FINAL NOWE SPADNIETE = " + (remainingSpadniete / 2));

        // Balance counters and the bar go back to their starting state; 999 is UpdateBar's value
        // for resetting the target to the center.
        bottomBalance = topBalance = 0;
        spawnr._unbalanced = false;
        spawnr.spawning = true;
        this.TheGameIsOver = false;
        overallLevelBalance = 100;
        UpdateBar(999f);

        _tm.HidePopupKolo();

        // Spawning is switched on above, but _koloPaused is cleared only two seconds later, by
        // StartSpawningAfterKolo.
        Invoke("StartSpawningAfterKolo", 2f);
    }

    public void CleanUpUse(float _level)
    {
        // Removes the share _level of the runes on screen, subtracts their points from the
        // Spawner's counters and returns all specials to the drop budget. The count is
        // Mathf.RoundToInt(runes × _level), which rounds halves to even: 12 runes at 0.25 remove
        // 3, while 10 runes at 0.25 give 2.5 and remove 2. Removal takes the first entries of the
        // found array.
        _spadnieteRunesBottom_substract = 0;
        _spadnieteRunesTop_substract = 0;
        GameObject[] runesBefore = GameObject.FindGameObjectsWithTag("Rune");
        GameObject[] specialsBefore = GameObject.FindGameObjectsWithTag("RuneSpecial");

        // Runes named "100" are always destroyed first and are not counted in the share. Destroy
        // waits for the end of the frame, so the new search leaves them out by name.
        for (int j = 0; j < runesBefore.Length; j++)
        {
            if (runesBefore[j].name == "100")
            {
                Destroy(runesBefore[j]);
            }
        }

        runesBefore = Array.FindAll(GameObject.FindGameObjectsWithTag("Rune"), _rune => _rune.name != "100");
        float numToRemove = runesBefore.Length * _level;

        for (int count = Mathf.RoundToInt(numToRemove), i = 0; i < count; i++)
        {
            Rune r = runesBefore[i].GetComponent<Rune>();
            Rigidbody2D r2d = runesBefore[i].GetComponent<Rigidbody2D>();

            // The side rules match the continue, but only gravity scales of exactly 1 or -1 are
            // counted. A rune with any other scale is still destroyed without changing the
            // counters.
            if (r2d.gravityScale == 1)
            {
                if (!r._isNegative)
                {
                    _spadnieteRunesTop_substract += r.runePoints;

                }
                else
                {
                    _spadnieteRunesBottom_substract += r.runePoints;

                }
            }
            else if (r2d.gravityScale == -1)
            {
                if (!r._isNegative)
                {
                    _spadnieteRunesBottom_substract += r.runePoints;

                }
                else
                {
                    _spadnieteRunesTop_substract += r.runePoints;

                }
            }

            // Each removed rune plays a sound and leaves a cleanup effect at its position.
            _sm.PlaySelectedSound(21);
            Instantiate(spawnr._cleanupPrefab, r.transform.position, r.transform.rotation);
            Destroy(runesBefore[i]);
        }

        Debug.Log("Removing " + numToRemove + " out of " + runesBefore.Length + " runes.");

        Debug.Log("Spadniete runes top count = " + spawnr.spadnieteRunesTop);
        Debug.Log("Spadniete runes bottom count = " + spawnr.spadnieteRunesBottom);

        // Unlike the continue, the sides are not evened out: each keeps its own count minus what
        // was removed from it. For example, top 30 with 9 removed becomes 21.
        int newSpadnieteTop = spawnr.spadnieteRunesTop - _spadnieteRunesTop_substract;

        int newSpadnieteBottom = spawnr.spadnieteRunesBottom - _spadnieteRunesBottom_substract;

        spawnr.spadnieteRunesTop = newSpadnieteTop;
        spawnr.spadnieteRunesBottom = newSpadnieteBottom;
        

        Debug.Log("TOTAL TO SUBSTRACT FROM SPADNIETE TOP = " + _spadnieteRunesTop_substract);
        Debug.Log("TOTAL TO SUBSTRACT FROM SPADNIETE BOTTOM = " + _spadnieteRunesBottom_substract);

        spawnr._currentLevelSpecialDrop = spawnr._currentLevelSpecialDrop + specialsBefore.Length;
        spawnr._spawnedSpecials -= specialsBefore.Length;

        for (int j = 0; j < specialsBefore.Length; j++)
        {
            Destroy(specialsBefore[j]);
        }

        // Spawning restarts and the game-over flag is cleared only when some counted rune was
        // removed. With nothing counted, the round state is left as it was.
        if (_spadnieteRunesTop_substract > 0 || _spadnieteRunesBottom_substract > 0)
        {
            spawnr._lastSpawn = false;
            spawnr._spawnedStars = new bool[5];
            spawnr.spawning = true;
            this.TheGameIsOver = false;

        }
    }

    private void StartSpawningAfterKolo()
    {
        // Invoked two seconds after a continue, letting the Spawner run again.
        spawnr._koloPaused = false;
    }

    private void UpdateBarAfterKolo()
    {
        // Moves the bar by a tenth of the last rune's points, with the sign set by the rune's sign
        // and gravity. A positive 5-point rune calls UpdateBar(-0.5) with gravity 1 and
        // UpdateBar(0.5) otherwise; a negative rune reverses both.
        if (_lastRuneNegative)
        {
            if (_lastRuneGravityScale == 1)
            {
                UpdateBar(_lastRunePoints / 10f);
            }
            else
            {
                UpdateBar(-(_lastRunePoints / 10f));
            }
        }
        else
        {
            if (_lastRuneGravityScale == 1)
            {
                UpdateBar(-(_lastRunePoints / 10f));
            }
            else
            {
                UpdateBar(_lastRunePoints / 10f);
            }
        }
    }

    public void GameOver(int win)
    {
        // Entry point for the end of a round; only the first call counts until TheGameIsOver is
        // cleared again. It stores the reason, plays sound 19 for reasons other than 0, 2 and 666,
        // and hides the countdown text and bonus selectors. It then stops their timeouts and the
        // bar shake, empties the boost grid and hands over to GameOverEnumerator.
        if (!TheGameIsOver)
        {
            _gameOverReason = win;

            if(win != 0 && win != 2 && win != 666)
            {
                _sm.PlaySelectedSound(19);
            }

            TweenPosition.Begin(StartText3.gameObject, 0, new Vector3(1080, 23, 0)).method = UITweener.Method.EaseIn;
            StartText3.gameObject.SetActive(false);

            if (_StaticLevel)
            {
                // A zero start time marks the challenge timer as stopped.
                spawnr._staticStartTime = 0f;
            }

            HideSpecialSlowLevelSelector();
            HideSpecialSpeedLevelSelector();

            if (slowCoroutine != null)
            {
                StopCoroutine(slowCoroutine);
            }

            if (speedCoroutine != null)
            {
                StopCoroutine(speedCoroutine);
            }

            _bar.StopShaking();

            spawnr.RemoveAllFromBoostGrid();

            Debug.Log("ending game");
            TheGameIsOver = true;
            StartCoroutine(GameOverEnumerator(win));
        }
        

    }

    public void GameOverContent(int win)
    {

        // Builds the round's results once, behind the gameover flag. Common cleanup comes first;
        // the regular branch runs when _activeLevels is set and the static branch when
        // _StaticLevel is set; finally all remaining runes and specials are destroyed. Reason 666
        // returns early from either branch, so that final cleanup is skipped for it.
        if (!gameover)
        {
            levelsPanel.gameObject.SetActive(true);

            // Both "lost" images are cleared here and set again below only for failed results.
            _spriteLost[0].sprite2D = _spriteLost[1].sprite2D = null;

            gameover = true;
            _lines.SetActive(false);

            // The lines go back off-screen, ready for StartingGame to slide them to x 0 next
            // round.
            _line1.transform.position = new Vector3(-9.0f, 1.55f, 0);
            _line2.transform.position = new Vector3(9.0f, -1.55f, 0);

            spawnr.spawning = false;
            spawnr.started = false;

            spawnr.ResetSpecials();

            _sm.StopLoopedSound(0);

            // The bar's target moves back to y 0 at its current x.
            Bar.GetComponent<Bar>().targetPosition = new Vector3(Bar.transform.position.x, 0.0f, Bar.transform.position.z);

            _bhitsLabel.text = spawnr.bhits + "";
            _bshitsLabel.text = spawnr.bshits + "";

            if (_activeLevels)
            {          
                HideSpecialSlowLevelSelector();
                HideSpecialSpeedLevelSelector();

                spawnr.RemoveAllFromBoostGrid();
     
                startButton.gameObject.SetActive(true);

                // This checks the stored _gameOverReason, not the win argument, and leaves before
                // any summary or reward.
                if(_gameOverReason == 666)
                {
                    return;
                }
                else
                {
                    _onSummaryScreen = true;

                    // Reasons 0 to 3 each pick a summary caption; any other value keeps the
                    // previous text.
                    if (win == 0)
                    {
                        summaryLabel.text = Localization.Get("ui_summary_gameover1");
                    }
                    if (win == 1)
                    {
                        summaryLabel.text = Localization.Get("ui_summary_gameover2");
                    }
                    if (win == 2)
                    {
                        summaryLabel.text = Localization.Get("ui_summary_gameover3");
                    }
                    if (win == 3)
                    {
                        summaryLabel.text = Localization.Get("ui_summary_gameover4");
                    }

                    _summaryNextLevelButton.SetActive(true);
                    _NextStarContainer.SetActive(false);

                    int status = 0;

                    // For reasons 1 and 3 and for endless runs, status equals _starsFound and the
                    // next-star box shows the score needed for one more star; 2 stars give status
                    // 2 and show level3StarPoints. Values 5 to 7 count only with _MasterMode on.
                    // With it off, a _starsFound of 5 or more matches no branch, so status stays 0
                    // and the box stays hidden. Status 7 shows no next threshold.
                    if (win == 1 || win == 3 || spawnr._endless)
                    {
                        if (_starsFound == 0)
                        {
                            status = 0;
                            _NextStarContainer.SetActive(true);
                            _NextStarCount.text = lmanager.level1StarPoints[currentLevelInt] + "";
                        }

                        if (_starsFound == 1)
                        {
                            status = 1;
                            _NextStarContainer.SetActive(true);
                            _NextStarCount.text = lmanager.level2StarPoints[currentLevelInt] + "";

                        }

                        if (_starsFound == 2)
                        {
                            status = 2;
                            _NextStarContainer.SetActive(true);
                            _NextStarCount.text = lmanager.level3StarPoints[currentLevelInt] + "";


                        }
                        if (_starsFound == 3)
                        {
                            status = 3;
                            _NextStarContainer.SetActive(true);
                            _NextStarCount.text = lmanager.level4StarPoints[currentLevelInt] + "";

                        }
                        if (_starsFound == 4)
                        {
                            status = 4;
                            _NextStarContainer.SetActive(true);
                            _NextStarCount.text = "(" + Localization.Get("text_master_star") +") " + lmanager.level5StarPoints[currentLevelInt] + "";

                        }
                        if (_starsFound == 5 && _MasterMode)
                        {
                            status = 5;
                            _NextStarContainer.SetActive(true);
                            _NextStarCount.text = "(" + Localization.Get("text_master_star") + ") " + lmanager.level6StarPoints[currentLevelInt] + "";

                        }
                        if (_starsFound == 6 && _MasterMode)
                        {
                            status = 6;
                            _NextStarContainer.SetActive(true);
                            _NextStarCount.text = "(" + Localization.Get("text_master_star") + ") " + lmanager.level7StarPoints[currentLevelInt] + "";

                        }
                        if (_starsFound == 7 && _MasterMode)
                        {
                            status = 7;
                            
                        }

                        // Achievement 0 unlocks for more than three stars, and achievement 27 for
                        // more than four.
                        if (_starsFound > 3)
                        {
                            _am.UnlockAchievement(0);
                        }
                        if (_starsFound > 4)
                        {
                            _am.UnlockAchievement(27);
                        }
                    }
                    else
                    {
                        // Other results outside endless mode show the "lost" image for the two
                        // supported language values, keep status 0 and show the first-star
                        // threshold.
                        if (!spawnr._endless)
                        {
                            if (Localization.language == "POLSKI")
                            {
                                _spriteLost[0].sprite2D = _lostPl;
                            }
                            if (Localization.language == "ENGLISH")
                            {
                                _spriteLost[0].sprite2D = _lostEn;
                            }
                        }

                        _NextStarContainer.SetActive(true);
                        _NextStarCount.text = lmanager.level1StarPoints[currentLevelInt] + "";
                    }

                    // This runs before UpdateLevelStatus below, so levelStatus still holds the
                    // previous best. The popup therefore appears only the first time a
                    // boost-unlocking level reaches three or more stars, and each level passes its
                    // own arguments to ShowPopupModTotorial.
                    if (status >= 3)
                    {
                        for (int i = 0; i < _lsm._levelsThatUnlockBoosts.Length; i++)
                        {
                            if (currentLevelInt == _lsm._levelsThatUnlockBoosts[i] && lmanager.levelStatus[currentLevelInt] < 3)
                            {

                                if (currentLevelInt == 4)
                                {
                                    _tm.ShowPopupModTotorial(true, false, 4, 0, 0);
                                }
                                if (currentLevelInt == 9)
                                {
                                    _tm.ShowPopupModTotorial(true, false, 8, 11, 0);
                                }
                                if (currentLevelInt == 14)
                                {
                                    _tm.ShowPopupModTotorial(true, false, 1, 0, 0);
                                }
                                if (currentLevelInt == 19)
                                {
                                    _tm.ShowPopupModTotorial(true, false, 5, 0, 0);
                                }
                                if (currentLevelInt == 24)
                                {
                                    _tm.ShowPopupModTotorial(true, false, 2, 9, 14);
                                }
                                if (currentLevelInt == 29)
                                {
                                    _tm.ShowPopupModTotorial(true, false, 12, 15, 0);
                                }
                                if (currentLevelInt == 34)
                                {
                                    _tm.ShowPopupModTotorial(true, false, 3, 0, 0);
                                }
                                if (currentLevelInt == 39)
                                {
                                    _tm.ShowPopupModTotorial(true, false, 6, 0, 0);
                                }
                                if (currentLevelInt == 44)
                                {
                                    _tm.ShowPopupModTotorial(true, false, 10, 0, 0);
                                }
                                if (currentLevelInt == 49)
                                {
                                    _tm.ShowPopupModTotorial(true, false, 13, 0, 0);
                                }

                            }
                        }
                    }

                    if (win == 1 || win == 3)
                    {
                        // Coins are the rounded sum of finalScore and _timeBonus, doubled with
                        // boost 9. For example, 120.4 + 0 gives 120, or 240 with the boost; the
                        // currency is saved at once.
                        if (spawnr._boost_9)
                        {
                            lmanager.currencyCount += (Mathf.RoundToInt(spawnr.finalScore + _timeBonus) * 2);
                            _tm.OnCoinsAddedPopup((Mathf.RoundToInt(spawnr.finalScore + _timeBonus) * 2));
                        }
                        else
                        {
                            lmanager.currencyCount += Mathf.RoundToInt(spawnr.finalScore + _timeBonus);
                            _tm.OnCoinsAddedPopup(Mathf.RoundToInt(spawnr.finalScore + _timeBonus));
                        }
                        _lsm.SaveStatus();

                    }

                    // A regular win posts to the leaderboard numbered currentLevelInt + 1 only
                    // when it earned a star. Endless runs post on every result.
                    if (win == 1 && !spawnr._endless)
                    {
                        if (status > 0)
                        {
                            _am.PostScoreOnLeaderboard(currentLevelInt + 1, Mathf.RoundToInt(spawnr.finalScore));
                        }

                        _am.AchievementIncrement(1, Mathf.RoundToInt(spawnr.finalScore));
                    }

                    if (spawnr._endless)
                    {
                        _am.PostScoreOnLeaderboard(currentLevelInt + 1, Mathf.RoundToInt(spawnr.finalScore));
                        _am.AchievementIncrement(1, Mathf.RoundToInt(spawnr.finalScore));
                    }

                    // The status is stored here for the unlock checks that follow;
                    // SummaryScreenEnum stores it again after the stars have animated.
                    lmanager.UpdateLevelStatus(currentLevelInt, status);

                    // Later checks override earlier ones. The net rule: the next-level button is
                    // visible only when this is not the last level and the next level's status is
                    // 0 or more.
                    if (currentLevelInt < lmanager.level.Length - 1 && lmanager.levelStatus[currentLevelInt + 1] > -1)
                    {
                        _summaryNextLevelButton.SetActive(true);
                    }
                    if (status > 0 && currentLevelInt < lmanager.level.Length - 1 && lmanager.levelStatus[currentLevelInt + 1] >= 0)
                    {
                        _summaryNextLevelButton.SetActive(true);
                    }
                    if (currentLevelInt < lmanager.level.Length - 1 && lmanager.levelStatus[currentLevelInt + 1] < 0)
                    {
                        _summaryNextLevelButton.SetActive(false);
                    }
                    if (currentLevelInt == lmanager.level.Length - 1)
                    {
                        _summaryNextLevelButton.SetActive(false);
                    }

                    // Animates the summary; trophies are then checked against the updated level
                    // status.
                    StartCoroutine(SummaryScreenEnum(status));


                    _tm.CheckTrophyStatus();
                }

            }
            //IF STATIC LEVEL -----------------------------------------------------
            if (_StaticLevel)
            {              
                // Static-challenge results. The round's time label is copied to the summary, and
                // the summary slides in only for reasons other than 666.
                _staticLevelInstance = null;

                summaryTimeLabelStatic.text = _timeLabel.text;

                spawnr._staticStartTime = 0f;

                HideSpecialSlowLevelSelector();
                HideSpecialSpeedLevelSelector();

                spawnr.RemoveAllFromBoostGrid();

                if (_gameOverReason == 666)
                {
                    return;
                }
                else if(win != 666)
                {
                    TweenPosition.Begin(summaryScreenStatic, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
                }
                else
                {
                    return;
                }

                //Handle summary screen
                _onSummaryScreen = true;

                // The same flag as the regular summary is set, because NextStaticLevel checks it
                // before moving on.
                _NextStarContainerStatic.SetActive(false);

                if (win == 0)
                {
                    summaryLabelStatic.text = Localization.Get("ui_summary_gameover1");
                }
                if (win == 1)
                {
                    summaryLabelStatic.text = Localization.Get("ui_summary_gameover2");
                }
                if (win == 2)
                {
                    summaryLabelStatic.text = Localization.Get("ui_summary_gameover3");
                }
                if (win == 3)
                {
                    summaryLabelStatic.text = Localization.Get("ui_summary_gameover4");
                }

                int status = 0;

                if (win == 1 || win == 3)
                {

                    // Challenges give at most three stars. Status equals _starsFound for 0 to 3,
                    // and at 3 the next-star box is hidden because nothing is left to earn.
                    if (_starsFound == 0)
                    {
                        status = 0;
                        _NextStarContainerStatic.SetActive(true);
                        _NextStarCountStatic.text = lmanager.staticLevel1StarPoints[currentStaticInt] + "";
                    }

                    if (_starsFound == 1)
                    {
                        status = 1;
                        _NextStarContainerStatic.SetActive(true);
                        _NextStarCountStatic.text = lmanager.staticLevel2StarPoints[currentStaticInt] + "";

                    }

                    if (_starsFound == 2)
                    {
                        status = 2;
                        _NextStarContainerStatic.SetActive(true);
                        _NextStarCountStatic.text = lmanager.staticLevel3StarPoints[currentStaticInt] + "";

                    }
                    if (_starsFound == 3)
                    {
                        status = 3;
                        _NextStarContainerStatic.SetActive(false);

                    }
                }
                else
                {
                    if (Localization.language == "POLSKI")
                    {
                        _spriteLost[1].sprite2D = _lostPl;
                    }
                    if (Localization.language == "ENGLISH")
                    {
                        _spriteLost[1].sprite2D = _lostEn;
                    }

                    _NextStarContainerStatic.SetActive(true);
                    _NextStarCountStatic.text = lmanager.staticLevel1StarPoints[currentStaticInt] + "";
                }

                // Three stars unlock the next challenge if it is still locked at -1. For example,
                // three stars on challenge 2 move staticStatus[3] from -1 to 0.
                lmanager.UpdateStaticStatus(currentStaticInt, status);

                int nextLevel = currentStaticInt + 1;

                if (currentStaticInt < lmanager.statics.Length - 1)
                {
                    if (status == 3 && lmanager.staticStatus[nextLevel] == -1)
                    {
                        lmanager.UpdateStaticStatus(nextLevel, 0);
                    }
                }

                // Status never exceeds 3 here, so the button is first hidden, then shown only when
                // a next challenge exists and its status is 0 or more.
                if (status < 4)
                {
                    _summaryNextLevelButtonStatic.SetActive(false);
                }

                if (currentStaticInt < lmanager.statics.Length - 1 && lmanager.staticStatus[currentStaticInt + 1] > -1)
                {
                    _summaryNextLevelButtonStatic.SetActive(true);
                }
                if (currentStaticInt < lmanager.statics.Length - 1 && lmanager.staticStatus[currentStaticInt + 1] < 0)
                {
                    _summaryNextLevelButtonStatic.SetActive(false);
                }

                // Any star on the last challenge unlocks achievement 29.
                if (currentStaticInt == lmanager.statics.Length - 1 && status > 0)
                {
                    _am.UnlockAchievement(29);
                }

                StartCoroutine(SummaryScreenStaticEnum(status));

            }
            // spawnr.runes is refreshed with the runes that are destroyed in this same frame.
            spawnr.runes = GameObject.FindGameObjectsWithTag("Rune");

            foreach (GameObject rune in GameObject.FindGameObjectsWithTag("RuneSpecial"))
                GameObject.Destroy(rune);
            foreach (GameObject rune in spawnr.runes)
                GameObject.Destroy(rune);
        }
    }

    private IEnumerator SummaryScreenEnum(int _status)
    {
        // Shows the regular summary. It waits one second while _interstitialIsReady is set, slides
        // the summary in and the HUD out, then fills the score labels and resolves missions. After
        // another second it lights one star every 0.1 s, so status 3 takes about 0.3 s.
        if (_interstitialIsReady)
        {
            yield return new WaitForSeconds(1f);
        }

        _am.AchievementIncrement(3, 1);

        summaryScreen.SetActive(true);
        SetupButtonsDependingOnConnection();

        TweenPosition.Begin(summaryScreen, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_hudContainer, 0.5f, new Vector3(0, 400, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(_hudConsumablesContainer, 0.5f, new Vector3(-660, -135, 0)).method = UITweener.Method.EaseIn;

        // Reason 3 resolves missions without filling the labels below; it then falls into the else
        // branch along with every reason other than 1.
        if (_gameOverReason == 3)
        {
            ResolveMissions(_status);
        }
        if (_gameOverReason == 1)
        {
            summaryScoreCounter.GetComponent<UILabel>().text = Mathf.RoundToInt(spawnr.finalScore).ToString();

            // For reason 1, the shown sum is forced to the level's target, levelDrop ×
            // _dropMultiplayer. With a target of 40 × 2 it reads "80/80" whatever spawnr.score
            // was.
            float score = spawnr.score;

            if (score != lmanager.levelDrop[currentLevelInt] * spawnr._dropMultiplayer)
            {
                score = lmanager.levelDrop[currentLevelInt] * spawnr._dropMultiplayer;
            }

            if (!spawnr._endless)
            {
                summarySumOfNumbersCount.text = score + "/" + (lmanager.levelDrop[currentLevelInt] * spawnr._dropMultiplayer);
            }
            else
            {
                summarySumOfNumbersCount.text = spawnr.score + "";
            }

            // The balance-hit figure is the part of the rounded final score that did not come from
            // the sum. A final 87.6 with a score of 60 shows 28.
            summaryBalanceHitsCount.text = (Mathf.RoundToInt(spawnr.finalScore) - spawnr.score) + "";

            ResolveMissions(_status);
        }
        else
        {
            if (!spawnr._endless)
            {
                // Outside endless mode the score reads "0" and the sum is capped at the target: a
                // score of 75 against a target of 60 shows "60/60". Endless runs show their real
                // totals.
                summaryScoreCounter.GetComponent<UILabel>().text = "0";
                float score = spawnr.score;

                if (score > lmanager.levelDrop[currentLevelInt] * spawnr._dropMultiplayer)
                {
                    score = lmanager.levelDrop[currentLevelInt] * spawnr._dropMultiplayer;
                }


                summarySumOfNumbersCount.text = score + "/" + (lmanager.levelDrop[currentLevelInt] * spawnr._dropMultiplayer);
                summaryBalanceHitsCount.text = (Mathf.RoundToInt(spawnr.finalScore) - spawnr.score) + "";
            }
            else
            {
                summaryScoreCounter.GetComponent<UILabel>().text = Mathf.RoundToInt(spawnr.finalScore).ToString();
                summarySumOfNumbersCount.text = spawnr.score + "";
                summaryBalanceHitsCount.text = (Mathf.RoundToInt(spawnr.finalScore) - spawnr.score) + "";
            }
        }

        // The icon is copied from the level object's second child.
        summaryLevelIcon.spriteName = GetComponent<levelManager>().level[currentLevelInt].GetChild(1).GetComponent<UISprite>().spriteName;

        yield return new WaitForSeconds(1);

        _summaryContainer.SetActive(true);

        TweenPosition.Begin(_summaryContainer, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;

        // _starsSummary needs at least _status entries, which is up to 7 in master mode.
        for (int i = 0; i < _status; i++)
        {
            _starsSummary[i].ActivateStarSummary();
            _sm.PlayStarSound(1);
            yield return new WaitForSeconds(0.1f);
        }

        lmanager.UpdateLevelStatus(currentLevelInt, _status);

        DestroyBanner();

        yield return 0;
    }

    private void ResolveMissions(int _status)
    {
        // Advances missions after a regular round. Missions 30 to 32 are active while their status
        // is neither -1 nor 999 or more. Each completes when its chosen level is the current one
        // and all fifteen boost flags match the Spawner's exactly, on and off alike.
        if (_tm.missionCompleteStatus[30] < 999 && _tm.missionCompleteStatus[30] != -1) //RANDOM
        {
            randomMission _randomMission = _tm._missions[30].GetComponent<randomMission>();

            if (_randomMission.GetChosenLevel() == currentLevelInt && _randomMission._boost_1 == spawnr._boost_1 && _randomMission._boost_2 == spawnr._boost_2 &&
                _randomMission._boost_3 == spawnr._boost_3 && _randomMission._boost_4 == spawnr._boost_4 && _randomMission._boost_5 == spawnr._boost_5 &&
                _randomMission._boost_6 == spawnr._boost_6 && _randomMission._boost_7 == spawnr._boost_7 && _randomMission._boost_8 == spawnr._boost_8 &&
                _randomMission._boost_9 == spawnr._boost_9 && _randomMission._boost_10 == spawnr._boost_10 && _randomMission._boost_11 == spawnr._boost_11 &&
                _randomMission._boost_12 == spawnr._boost_12 && _randomMission._boost_13 == spawnr._boost_13 && _randomMission._boost_14 == spawnr._boost_14 &&
                _randomMission._boost_15 == spawnr._boost_15)
            {
                _tm.OnMissionCompletedPopup(false, false);
                _tm.CompleteMission(30);
            }
        }

        if (_tm.missionCompleteStatus[31] < 999 && _tm.missionCompleteStatus[31] != -1) //RANDOM
        {
            randomMission _randomMission = _tm._missions[31].GetComponent<randomMission>();

            if (_randomMission.GetChosenLevel() == currentLevelInt && _randomMission._boost_1 == spawnr._boost_1 && _randomMission._boost_2 == spawnr._boost_2 &&
                _randomMission._boost_3 == spawnr._boost_3 && _randomMission._boost_4 == spawnr._boost_4 && _randomMission._boost_5 == spawnr._boost_5 &&
                _randomMission._boost_6 == spawnr._boost_6 && _randomMission._boost_7 == spawnr._boost_7 && _randomMission._boost_8 == spawnr._boost_8 &&
                _randomMission._boost_9 == spawnr._boost_9 && _randomMission._boost_10 == spawnr._boost_10 && _randomMission._boost_11 == spawnr._boost_11 &&
                _randomMission._boost_12 == spawnr._boost_12 && _randomMission._boost_13 == spawnr._boost_13 && _randomMission._boost_14 == spawnr._boost_14 &&
                _randomMission._boost_15 == spawnr._boost_15)
            {
                _tm.OnMissionCompletedPopup(false, false);
                _tm.CompleteMission(31);
            }
        }

        if (_tm.missionCompleteStatus[32] < 999 && _tm.missionCompleteStatus[32] != -1) //RANDOM
        {
            randomMission _randomMission = _tm._missions[32].GetComponent<randomMission>();

            if (_randomMission.GetChosenLevel() == currentLevelInt && _randomMission._boost_1 == spawnr._boost_1 && _randomMission._boost_2 == spawnr._boost_2 &&
                _randomMission._boost_3 == spawnr._boost_3 && _randomMission._boost_4 == spawnr._boost_4 && _randomMission._boost_5 == spawnr._boost_5 &&
                _randomMission._boost_6 == spawnr._boost_6 && _randomMission._boost_7 == spawnr._boost_7 && _randomMission._boost_8 == spawnr._boost_8 &&
                _randomMission._boost_9 == spawnr._boost_9 && _randomMission._boost_10 == spawnr._boost_10 && _randomMission._boost_11 == spawnr._boost_11 &&
                _randomMission._boost_12 == spawnr._boost_12 && _randomMission._boost_13 == spawnr._boost_13 && _randomMission._boost_14 == spawnr._boost_14 &&
                _randomMission._boost_15 == spawnr._boost_15)
            {
                _tm.OnMissionCompletedPopup(false, false);
                _tm.CompleteMission(32);
            }
        }

        // Mission 21 completes when more than two boosts were active, its status is 0, and the
        // boosts were set randomly.
        if (spawnr.CountAciveBoosts() > 2 && _tm.missionCompleteStatus[21] == 0) //QUINTESSENCE
        {
            if(spawnr._boostsAreRandom)
            {
                _tm.OnMissionCompletedPopup(false, false);
                _tm.CompleteMission(21);
            }
        }

        // Each unfinished tier of the speed, slow and hint families receives this round's hit
        // count; the thresholds are kept in trophyManager.
        if (_tm.missionCompleteStatus[16] < 999) //FOURTH GEAR
        {
            _tm.UpdateMissionProgress(16, spawnr.speedhits);
        }
        if (_tm.missionCompleteStatus[15] < 999) //THIRD GEAR
        {
            _tm.UpdateMissionProgress(15, spawnr.speedhits);
        }
        if (_tm.missionCompleteStatus[14] < 999) //SECOND GEAR
        {
            _tm.UpdateMissionProgress(14, spawnr.speedhits);
        }
        if (_tm.missionCompleteStatus[11] < 999) //FIRST GEAR
        {
            _tm.UpdateMissionProgress(11, spawnr.speedhits);
        }
        if (_tm.missionCompleteStatus[20] < 999) //FOURTH SLOW
        {
            _tm.UpdateMissionProgress(20, spawnr.slowhits);
        }
        if (_tm.missionCompleteStatus[19] < 999) //THIRD SLOW
        {
            _tm.UpdateMissionProgress(19, spawnr.slowhits);
        }
        if (_tm.missionCompleteStatus[18] < 999) //SECOND SLOW
        {
            _tm.UpdateMissionProgress(18, spawnr.slowhits);
        }
        if (_tm.missionCompleteStatus[17] < 999) //FIRST SLOW
        {
            _tm.UpdateMissionProgress(17, spawnr.slowhits);
        }

        if (_tm.missionCompleteStatus[29] < 999) //FOURTH TIP
        {
            _tm.UpdateMissionProgress(29, spawnr.hinthits);
        }
        if (_tm.missionCompleteStatus[28] < 999) //THIRD TIP
        {
            _tm.UpdateMissionProgress(28, spawnr.hinthits);
        }
        if (_tm.missionCompleteStatus[27] < 999) //SECOND TIP
        {
            _tm.UpdateMissionProgress(27, spawnr.hinthits);
        }
        if (_tm.missionCompleteStatus[26] < 999)//FIRST TIP
        {
            _tm.UpdateMissionProgress(26, spawnr.hinthits);
        }

        // Balance hits are always passed on, whatever the mission's status.
        _tm.UpdateMissionProgress(13, spawnr.bhits); //BALANCE_COLLECTION

        // The first four stars feed mission 12 and any beyond them feed mission 25. Status 6 adds
        // 4 and 2; status 3 adds 3 and nothing.
        int statusPlus = _status;

        if (statusPlus > 4)
        {
            statusPlus = 4;
        }
        if (statusPlus > 0)
        {
            _tm.UpdateMissionProgress(12, statusPlus); //STAR_COLLECTION
        }

        statusPlus = _status - 4;

        if(statusPlus > 0)
        {
            _tm.UpdateMissionProgress(25, statusPlus); //MASTER
        }

        // Every resolved round adds one level completion.
        _tm.UpdateMissionProgress(8, 1);//LEVEL_COMPLETION

        // A resolved round on level 4, 9, 14 and so on up to 49, then 50, completes that link's
        // chain mission and unhides the next. Level 4 checks its mission against 1 rather than
        // 999; every other link checks its own mission below 999.
        if (currentLevelInt == 4 && _tm.missionCompleteStatus[0] < 1)
        {
            _tm.OnMissionCompletedPopup(true, true);
            _tm.CompleteMission(0);
            _tm.UnhideMission(12);
            _tm.UnhideMission(13);
            _tm.UnhideMission(9);
            _tm.UnhideMission(10);
            _tm.UnhideMission(25);
            _tm.UnhideMission(1);
            _tm.UnhideMission(40);
        }
        if (currentLevelInt == 9)
        {
            if (_tm.missionCompleteStatus[1] < 999)
            {
                _tm.OnMissionCompletedPopup(true, true);
                _tm.CompleteMission(1);
                _tm.UnhideMission(11);
                _tm.UnhideMission(17);
                _tm.UnhideMission(26);
                _tm.UnhideMission(2);
            }
        }
        if (currentLevelInt == 14)
        {
            if (_tm.missionCompleteStatus[2] < 999)
            {
                _tm.OnMissionCompletedPopup(true, true);
                _tm.CompleteMission(2);
                _tm.UnhideMission(3);
                _tm.UnhideMission(30);
                _tm.UnhideMission(35);
            }
        }
        if (currentLevelInt == 19 && _tm.missionCompleteStatus[3] < 999)
        {
            _tm.OnMissionCompletedPopup(true, false);
            _tm.CompleteMission(3);
            _tm.UnhideMission(22);
        }
        if (currentLevelInt == 24 && _tm.missionCompleteStatus[22] < 999)
        {
            _tm.OnMissionCompletedPopup(true, true);
            _tm.CompleteMission(22);
            _tm.UnhideMission(4);
            _tm.UnhideMission(31);
            _tm.UnhideMission(36);


        }
        if (currentLevelInt == 29 && _tm.missionCompleteStatus[4] < 999)
        {
            _tm.OnMissionCompletedPopup(true, true);
            _tm.CompleteMission(4);
            _tm.UnhideMission(23);
            _tm.UnhideMission(21);
            _tm.UnhideMission(32);
        }
        if (currentLevelInt == 34 && _tm.missionCompleteStatus[23] < 999)
        {
            _tm.OnMissionCompletedPopup(true, true);
            _tm.CompleteMission(23);
            _tm.UnhideMission(5);
        }
        if (currentLevelInt == 39 && _tm.missionCompleteStatus[5] < 999)
        {
            _tm.OnMissionCompletedPopup(true, false);
            _tm.CompleteMission(5);
            _tm.UnhideMission(24);
        }
        if (currentLevelInt == 44 && _tm.missionCompleteStatus[24] < 999)
        {
            _tm.OnMissionCompletedPopup(true, false);
            _tm.CompleteMission(24);
            _tm.UnhideMission(6);
        }
        if (currentLevelInt == 49 && _tm.missionCompleteStatus[6] < 999)
        {
            _tm.OnMissionCompletedPopup(true, false);
            _tm.CompleteMission(6);
            _tm.UnhideMission(7);
        }
        if (currentLevelInt == 50 && _tm.missionCompleteStatus[7] < 999)
        {
            _tm.OnMissionCompletedPopup(true, false);
            _tm.CompleteMission(7);
        }

        // The first level played while mission 0 is still -1 unhides missions 8 and 0 and
        // completes mission 41.
        if (currentLevelInt == 0 && _tm.missionCompleteStatus[0] == -1)
        {
            _tm.UnhideMission(8);
            _tm.UnhideMission(0);

            _tm.OnMissionCompletedPopup(true, true);
            _tm.CompleteMission(41);
        }
    }

    IEnumerator SummaryScreenStaticEnum(int _status)
    {
        // Static counterpart of SummaryScreenEnum: the same waits and star animation, with
        // challenge-chain missions and the time bonus in place of the regular missions.
        summaryLevelIconStatic.spriteName = GetComponent<levelManager>().statics[currentStaticInt].GetChild(0).GetComponent<UISprite>().spriteName;

        if (_interstitialIsReady)
        {
            yield return new WaitForSeconds(1f);
        }

        _am.AchievementIncrement(3, 1);

        summaryScreenStatic.SetActive(true);
        TweenPosition.Begin(summaryScreenStatic, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_hudContainerStatic, 0.5f, new Vector3(0, 400, 0)).method = UITweener.Method.EaseIn;

        if (_gameOverReason == 1 || _gameOverReason == 3)
        {
            // Challenges 0, 4, 9 and 15 complete missions 36 to 39 when those are at status 0; the
            // first three also unhide the next one in the chain.
            if (currentStaticInt == 0 && _tm.missionCompleteStatus[36] == 0)
            {
                _tm.OnMissionCompletedPopup(true, false);
                _tm.CompleteMission(36);
                _tm.UnhideMission(37);
            }
            if (currentStaticInt == 4 && _tm.missionCompleteStatus[37] == 0)
            {
                _tm.OnMissionCompletedPopup(true, false);
                _tm.CompleteMission(37);
                _tm.UnhideMission(38);
            }
            if (currentStaticInt == 9 && _tm.missionCompleteStatus[38] == 0)
            {
                _tm.OnMissionCompletedPopup(true, false);
                _tm.CompleteMission(38);
                _tm.UnhideMission(39);
            }
            if (currentStaticInt == 15 && _tm.missionCompleteStatus[39] == 0)
            {
                _tm.OnMissionCompletedPopup(false, false);
                _tm.CompleteMission(39);
            }

            // A finished challenge shows finalScore plus the time bonus, rounded. Other results
            // show "0" but still list the sum, balance hits and time bonus.
            summaryScoreCounterStatic.GetComponent<UILabel>().text = Mathf.RoundToInt(spawnr.finalScore + _timeBonus).ToString();

            summarySumOfNumbersCountStatic.text = spawnr.score + "";
            summaryBalanceHitsCountStatic.text = (Mathf.RoundToInt(spawnr.finalScore) - spawnr.score) + "";
            _timeBonusLabel.text = _timeBonus + "";
        }
        else
        {
            summaryScoreCounterStatic.GetComponent<UILabel>().text = "0";

            summarySumOfNumbersCountStatic.text = spawnr.score + "";
            summaryBalanceHitsCountStatic.text = (Mathf.RoundToInt(spawnr.finalScore) - spawnr.score) + "";
            _timeBonusLabel.text = _timeBonus + "";
        }

        yield return new WaitForSeconds(1);

        _summaryContainerStatic.SetActive(true);

        TweenPosition.Begin(_summaryContainerStatic, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;

        for (int i = 0; i < _status; i++)
        {
            _starsStaticSummary[i].ActivateStarSummary();
            _sm.PlayStarSound(1);
            yield return new WaitForSeconds(0.1f);
        }

        DestroyBanner();

        yield return 0;
    }

    IEnumerator GameOverEnumerator(int win)
    {
        // Waits 1.5 s of scaled time after GameOver, then shows the interstitial if it is loaded.
        // If HandleOnAdOpened has already marked the ad as open, the flow stops here and
        // HandleOnAdClosed resumes it; otherwise it continues at once with the same
        // continue-or-results rule.
        _adCounter++;
        _gameOverReason = win;

        yield return new WaitForSeconds(1.5f);

        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            _adCounter = 0;
        }

        if (!_adOpened)
        {
            if (smanager.itemPurchaseStatus[7] > 0 && _gameOverReason != 1 && _gameOverReason != 3 && _gameOverReason != 666 && !_StaticLevel)
            {
                GameOverQuestion();
            }
            else
            {
                GameOverContent(_gameOverReason);
            }

        }

    }

    public void UpdateBar(float liczba)
    {
        // Moves the bar's target, not its current position: the value is added to the target's y,
        // while 999 resets the target to y 0. A target y of 0.3 with -0.5 gives -0.2. x and z come
        // from the bar's current position.
        if (liczba != 999f)
        {
            Bar.GetComponent<Bar>().targetPosition = new Vector3(Bar.transform.position.x, Bar.GetComponent<Bar>().targetPosition.y + liczba, Bar.transform.position.z);
        }
        else
        {
            Bar.GetComponent<Bar>().targetPosition = new Vector3(Bar.transform.position.x, 0.0f, Bar.transform.position.z);
        }
    }

    public void BackToMenu()
    {
        // Returns to the main menu from anywhere. When the how-to-play panel is open at local y 0,
        // it only goes back to settings. Otherwise it stops all coroutines, including StartingGame
        // and the summaries, slides every panel away and the menu in, resets the level grid and
        // restarts the Spawner.
        _debugConsole.SetActive(false);

        _bar.StopShaking();

        _menuPanel.gameObject.SetActive(true);
        levelsPanel.gameObject.SetActive(true);

        _newItemsInShopLabel.gameObject.SetActive(false);

        if(_newItemsInShop)
        {
            _newItemsInShopLabel.gameObject.SetActive(true);
        }

        _newLabelChallenges.gameObject.SetActive(false);
        if (_newChallenges)
        {
            _newLabelChallenges.gameObject.SetActive(true);
        }

        _gridShown = false;

        if(_howToPlayPanel.transform.localPosition.y == 0f)
        {
            BackToSettings();
            return;
        }

        _goingStraightToLevel = false;

        SetupButtonsDependingOnConnection();
        StopAllCoroutines();

        TweenPosition.Begin(_hudConsumablesContainer, 0.5f, new Vector3(-660, -135, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_menuPanel.gameObject, 0.5f, new Vector3(0f, 0f, 0)).method = UITweener.Method.EaseOut;

        TweenPosition.Begin(upgradePanel.gameObject, 0.5f, new Vector3(0f, 2500, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(_customizationPanel.gameObject, 0.5f, new Vector3(0f, 2500, 0)).method = UITweener.Method.EaseIn;

        TweenPosition.Begin(levelsPanel.gameObject, 0.3f, new Vector3(1280f, 0f, 0f)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(_howToPlayPanel.gameObject, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseIn;
        
        TweenPosition.Begin(_optionsPanel.gameObject, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseIn;
        
        TweenPosition.Begin(_leaderboardsSummaryPanel.gameObject, 0.5f, new Vector3(-1080f, 0f, 0f)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(_missionsPanel.gameObject, 0.3f, new Vector3(-1200f, 0f, 0f)).method = UITweener.Method.EaseIn;

        TweenPosition.Begin(_summaryContainerStatic, 0.5f, new Vector3(0, -400, 0)).method = UITweener.Method.EaseIn;

        TweenPosition.Begin(summaryScreen, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(summaryScreenStatic, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseIn;

        GetComponent<leaderboardsManager>()._leaderboardsChecking = false;

        // Centers on level 0 and then disables centering, so the hidden grid stops snapping;
        // Update keeps it on level 0 while _gridShown is false.
        grid.GetComponent<UICenterOnChild>().CenterOn(GetComponent<levelManager>().level[0]);
        grid.GetComponent<UICenterOnChild>().enabled = false;

        _activeLevels = false;
        GetComponent<levelManager>().UpdateLevels();

        UpdateStartButton();
        TweenPosition.Begin(buttonContainer, 0.5f, new Vector3(0, -400, 0)).method = UITweener.Method.EaseIn;
        backButton_upgrades.SetActive(false);
        TweenPosition.Begin(currencyContainer, 1, new Vector3(0, -20, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_hudContainer, 0.5f, new Vector3(0, 400, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(_hudContainerStatic, 0.5f, new Vector3(0, 400, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(_boostsPanel.gameObject, 0.5f, new Vector3(1080, 0, 0)).method = UITweener.Method.EaseIn;

        //STATIC LEVELS
        TweenPosition.Begin(_challengesContainer, 0.5f, new Vector3(0, -400, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(_challengesPanel, 0.5f, new Vector3(1080, 0, 0)).method = UITweener.Method.EaseIn;

        _boostsPanel.SetActive(false);

        playButton_levels.SetActive(false);

        _StaticLevel = false;
        spawnr.Restart();
    }

    public void BackToSettings()
    {
        // Brings the options panel back in place of how-to-play.
        _optionsPanel.gameObject.SetActive(true);
        TweenPosition.Begin(_howToPlayPanel.gameObject, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_optionsPanel.gameObject, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
    }

    public void BackToStatics()
    {
        // Leaves a challenge summary for the challenge list, refreshing the statics and restarting
        // the Spawner.
        StopAllCoroutines();

        TweenPosition.Begin(summaryScreenStatic, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseIn;

        lmanager.UpdateStatics();

        _activeLevels = false;
        TweenPosition.Begin(currencyContainer, 1, new Vector3(0, -20, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_hudContainerStatic, 0.5f, new Vector3(0, 400, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(_challengesContainer, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_summaryContainerStatic, 0.5f, new Vector3(0, -400, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(_challengesPanel, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;

       _StaticLevel = false;
        spawnr.Restart();
    }

    public void BackToLevels()
    {

        // Leaves a round or summary for the level grid. Static rounds are unpaused through
        // TogglePause and routed to BackToStatics. Regular rounds abandoned while paused are ended
        // with GameOver(666).
        _bar.StopShaking();

        levelsPanel.gameObject.SetActive(true);
        _goingStraightToLevel = false;
        _gridShown = true;

        StopAllCoroutines();

        SetupButtonsDependingOnConnection();

        DestroyBannerPause();
        DestroyBanner();

        _lines.SetActive(false);
        _line1.transform.position = new Vector3(-9.0f, 1.55f, 0);
        _line2.transform.position = new Vector3(9.0f, -1.55f, 0);

        if(_StaticLevel)
        {
            if (_staticLevelInstance != null)
            {
                _staticLevelInstance.SetActive(false);
            }

            // TogglePause flips the state, so coming from the pause menu this resumes time before
            // the challenge list is shown.
            TogglePause();

            spawnr.Restart();
            lmanager.UpdateStatics();

            TheGameIsOver = false;
            spawnr.spawning = false;
            _StaticLevel = false;
            spawn.GetComponent<Spawner>().started = false;
            StopAllCoroutines();
            BackToStatics();

            for (int i = 0; i < _starsStaticHud.Length; i++)
            {
                _starsStaticHud[i].ResetMe();
            }
            for (int i = 0; i < _starsStaticSummary.Length; i++)
            {
                _starsStaticSummary[i].ResetMe();
            }
            
        }
        else
        {
            GetComponent<levelManager>().UpdateLevels();

            playButton_levels.SetActive(false);
            backButton_levels.SetActive(false);
            backButton.SetActive(true);

            startButton.gameObject.SetActive(true);

            StopAllCoroutines();

            spawnr.ResetAllBoosts();

            _onSummaryScreen = false;

            spawnr.Restart();

            _StaticLevel = false;

            //ifpaused

            if (Time.timeScale == 0)
            {
                // A paused regular round is abandoned: time resumes and GameOver(666) records
                // reason 666, so when the game-over flow reaches GameOverContent its 666 check
                // skips the summary. Stars, flags and counters are reset here directly.
                UpdateBar(999f);
                Time.timeScale = 1;
                GameOver(666);
                TweenPosition.Begin(pauseScreen, 0.5f, new Vector3(0f, -2400, 0)).method = UITweener.Method.EaseIn;

                spawnr.Restart();

                _lines.SetActive(false);
                _line1.transform.position = new Vector3(-9.0f, 1.55f, 0);
                _line2.transform.position = new Vector3(9.0f, -1.55f, 0);

                for (int i = 0; i < _starsHud.Length; i++)
                {
                    _starsHud[i].ResetMe();
                }
                for (int i = 0; i < _starsSummary.Length; i++)
                {
                    _starsSummary[i].ResetMe();
                }
                _starsFound = 0;
                _balaceCollected = false;

                TheGameIsOver = false;
                spawnr._spawnedStars = new bool[5];

                spawnr.bhits = 0;
                overallLevelBalance = 100;
            }

            levelsPanel.gameObject.SetActive(true);

            TweenPosition.Begin(summaryScreen, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseIn;
            TweenPosition.Begin(_pauseContainer, 0.5f, new Vector3(0, -400, 0)).method = UITweener.Method.EaseIn;
            TweenPosition.Begin(_summaryContainer, 0.5f, new Vector3(0, -400, 0)).method = UITweener.Method.EaseIn;


            TweenPosition.Begin(levelsPanel.gameObject, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
            TweenPosition.Begin(currencyContainer, 1f, new Vector3(0, -20, 0)).method = UITweener.Method.EaseOut;
            TweenPosition.Begin(_hudContainer, 0.5f, new Vector3(0, 400, 0)).method = UITweener.Method.EaseIn;
            TweenPosition.Begin(_boostsPanel.gameObject, 0.5f, new Vector3(0, 2400, 0)).method = UITweener.Method.EaseIn;
            TweenPosition.Begin(buttonContainer, 0.7f, new Vector3(0, 20, 0)).method = UITweener.Method.EaseOut;
            TweenPosition.Begin(_hudConsumablesContainer, 0.5f, new Vector3(-660, -135, 0)).method = UITweener.Method.EaseOut;

            // Centering is enabled again and the grid opens on the last played level, with the
            // arrow hidden at either end.
            grid.GetComponent<UICenterOnChild>().enabled = true;
            grid.GetComponent<UICenterOnChild>().CenterOn(GetComponent<levelManager>().level[_lastPlayedLevel]);
            if(_lastPlayedLevel == 0)
            {
                _leftButton.SetActive(false);
            }
            if (_lastPlayedLevel == 51)
            {
                _rightButton.SetActive(false);
            }
        }
    }

    public void SelectLevel()
    {
        // Opens the level grid. On a first run, with level 0 still at status 0 and no tutorial
        // running, it skips the grid and starts the tutorial at once with currentLevelInt 999.
        if (!spawnr._isTutorialActive)
        {
            if (GetComponent<levelManager>().levelStatus[0] == 0)
            {
                TweenPosition.Begin(_menuPanel.gameObject, 0.5f, new Vector3(-1300f, 0f, 0)).method = UITweener.Method.EaseOut;
                spawnr._isTutorialActive = true;
                currentLevelInt = 999;
                DestroyBanner();
                StartGame();
                return;
            }
        }

        upgradePanel.gameObject.SetActive(false);
        _challengesPanel.gameObject.SetActive(false);
        _challengesContainer.gameObject.SetActive(false);
        _customizationPanel.gameObject.SetActive(false);

        _gridShown = true;

        // 999 marks the tutorial and is not a grid index, so it becomes level 0.
        if (_lastPlayedLevel == 999)
        {
            _lastPlayedLevel = 0;
        }

        grid.GetComponent<UICenterOnChild>().enabled = true;
        grid.GetComponent<UICenterOnChild>().CenterOn(GetComponent<levelManager>().level[_lastPlayedLevel]);
        if (_lastPlayedLevel == 0)
        {
            _leftButton.SetActive(false);
        }
        if (_lastPlayedLevel == 51)
        {
            _rightButton.SetActive(false);
        }

        levelsPanel.gameObject.SetActive(true);
        _activeLevels = true;

        DestroyBanner();
        SetupButtonsDependingOnConnection();
        lmanager.UpdateLevels();

        startButton.gameObject.SetActive(true);
        backButton.SetActive(true);

        TweenPosition.Begin(_menuPanel.gameObject, 0.5f, new Vector3(-1300f, 0f, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(levelsPanel.gameObject, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(buttonContainer, 0.5f, new Vector3(0, 20, 0)).method = UITweener.Method.EaseOut;

        // Recenters on the most relevant level, overriding the last-played centering above.
        UpdateGridPosition();
    }

    void DisableInMenu()
    {
        // Deactivates the panels that are off-screen while in the menu.
        levelsPanel.gameObject.SetActive(false);
        _howToPlayPanel.gameObject.SetActive(false);      
        _optionsPanel.gameObject.SetActive(false);

        _challengesPanel.gameObject.SetActive(false);
        _boostsPanel.gameObject.SetActive(false);

        summaryScreen.gameObject.SetActive(false);
        summaryScreenStatic.gameObject.SetActive(false);
        _hudContainer.gameObject.SetActive(false);
        _hudContainerStatic.gameObject.SetActive(false);
        upgradePanel.gameObject.SetActive(false);
    }

    void DisableMenuPanel()
    {
        // These one-line disablers take no arguments, so they can be scheduled by name with
        // Invoke, as GoToHowToPlay does with DisableOptionsPanel once its 0.5 s tween ends.
        _menuPanel.gameObject.SetActive(false);
    }

    void DisableLevelsPanel()
    {
        levelsPanel.gameObject.SetActive(false);
    }

    void DisableHowToPlayPanel()
    {
        _howToPlayPanel.gameObject.SetActive(false);
    }

    void DisableOptionsPanel()
    {
        _optionsPanel.gameObject.SetActive(false);
    }

    void DisableUpgradesPanel()
    {
        upgradePanel.gameObject.SetActive(false);
    }

    void DisableChallengesPanel()
    {
        _challengesPanel.gameObject.SetActive(false);
    }

    void DisableBoostsPanel()
    {
        _boostsPanel.gameObject.SetActive(false);
    }

    void DisableSummaryPanel()
    {
        summaryScreen.gameObject.SetActive(false);
        summaryScreenStatic.gameObject.SetActive(false);
    }

    void DisablePausePanel()
    {
        pauseScreen.gameObject.SetActive(false);
        _pauseContainer.SetActive(false);
    }

    void DisableHuds()
    {
        ingameHUD.gameObject.SetActive(false);
        _hudContainer.gameObject.SetActive(false);
        _hudContainerStatic.gameObject.SetActive(false);
    }

    public void GoToHowToPlay()
    {
        _howToPlayPanel.gameObject.SetActive(true);
        startButton.gameObject.SetActive(false);

        TweenPosition.Begin(buttonContainer, 0.5f, new Vector3(0, 20, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_optionsPanel.gameObject, 0.5f, new Vector3(0, 2400, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_howToPlayPanel.gameObject, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
        Invoke("DisableOptionsPanel", 0.5f);
    }

    public void GoToOptions()
    {
        DestroyBanner();
        // Options are refreshed from the stored settings each time the panel opens.
        _optionsPanel.gameObject.SetActive(true);
        startButton.gameObject.SetActive(false);
        backButton.gameObject.SetActive(true);

        SetupOptions();

        TweenPosition.Begin(buttonContainer, 0.5f, new Vector3(0, 20, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_menuPanel.gameObject, 0.5f, new Vector3(0, 2400, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_optionsPanel.gameObject, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
    }

    public void GoToLeaderboardsSummary()
    {
        // Two taps open the leaderboards. The first, with the icon hidden at y -2200, slides it in
        // and hides it again after two seconds; a second tap while it sits at y 0 opens the panel.
        // Taps while the icon is mid-tween match neither position and are ignored.
        if(_leaderboardsSummaryIcon.transform.localPosition.y == 0)
        {
            GoToLeaderboardsSummaryFinal();
        }
        else if(_leaderboardsSummaryIcon.transform.localPosition.y == -2200)
        {
            TweenPosition.Begin(_leaderboardsSummaryIcon, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
            Invoke("HideLeaderboardsIcon", 2f);
        }
    }

    private void HideLeaderboardsIcon()
    {
        TweenPosition.Begin(_leaderboardsSummaryIcon, 0.5f, new Vector3(0, -2200, 0)).method = UITweener.Method.EaseIn;
    }

    private void GoToLeaderboardsSummaryFinal()
    {
        _leaderboardsSummaryPanel.gameObject.SetActive(true);
        // Leaderboard checking is switched on here; BackToMenu switches it off.
        GetComponent<leaderboardsManager>()._leaderboardsChecking = true;
        GetComponent<leaderboardsManager>().CheckScore();
        DestroyBanner();

        startButton.gameObject.SetActive(false);
        backButton.gameObject.SetActive(true);

        TweenPosition.Begin(buttonContainer, 0.5f, new Vector3(0, 20, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_menuPanel.gameObject, 0.5f, new Vector3(1920, 0, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_leaderboardsSummaryPanel.gameObject, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;

        TweenPosition.Begin(_leaderboardsSummaryIcon, 0, new Vector3(0, -2200, 0)).method = UITweener.Method.EaseIn;
    }

    public void GoToMissions()
    {
        _missionsPanel.gameObject.SetActive(true);
        upgradePanel.gameObject.SetActive(false);
        _challengesPanel.gameObject.SetActive(false);
        _challengesContainer.gameObject.SetActive(false);
        _customizationPanel.gameObject.SetActive(false);

        // Missions are redrawn from trophyManager state each time the panel opens.
        _tm.RefreshMissionsScreen();

        DestroyBanner();

        startButton.gameObject.SetActive(false);
        backButton.gameObject.SetActive(true);

        TweenPosition.Begin(buttonContainer, 0.5f, new Vector3(0, 20, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_menuPanel.gameObject, 0.5f, new Vector3(1920, 0, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_missionsPanel.gameObject, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
    }

    public void GoToShop()
    {
        // Opening the shop clears the new-items marker that BackToMenu shows.
        _newItemsInShop = false;
        DestroyBanner();
        smanager.UpdateShop();

        upgradePanel.gameObject.SetActive(true);

        startButton.gameObject.SetActive(false);
        backButton.gameObject.SetActive(true);

        TweenPosition.Begin(buttonContainer, 0.5f, new Vector3(0, 20, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(upgradePanel.gameObject, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_menuPanel.gameObject, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseOut;
    }

    public void GoToCustomization()
    {
        DestroyBanner();

        _customizationPanel.gameObject.SetActive(true);

        startButton.gameObject.SetActive(false);
        backButton.gameObject.SetActive(true);

        TweenPosition.Begin(buttonContainer, 0.5f, new Vector3(0, 20, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_customizationPanel.gameObject, 0.5f, new Vector3(0, 0f, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_menuPanel.gameObject, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseOut;

        // Lock overlays are refreshed before the carousels are centered on the current bar color,
        // effect and skin.
        UpdateColorsView();
        UpdateEffectsView();

        _colorsView.GetComponent<UICenterOnChild>().CenterOn(_colorsView.GetChild(_bar._currentBarColor).transform);
        _effectsView.GetComponent<UICenterOnChild>().CenterOn(_effectsView.GetChild(_bar._currentParticleMaterial).transform);
        _BgColorView.GetComponent<UICenterOnChild>().CenterOn(_BgColorView.GetChild(smanager._currentSkin).transform);
    }

    private void UpdateColorsView()
    {
        // Hides the lock on color i when level i has a status above 0, tying each color to the
        // level with the same index. The carousel must not have more children than levelStatus has
        // entries; UpdateEffectsView follows the same rule.
        for (int i = 0; i < _colorsView.transform.childCount; i++)
        {
            if(lmanager.levelStatus[i] > 0)
            {
                _colorsView.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    private void UpdateEffectsView()
    {
        for (int i = 0; i < _effectsView.transform.childCount; i++)
        {
            if (lmanager.levelStatus[i] > 0)
            {
                _effectsView.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    public void UpdateGridPosition()
    {
        // Centers the grid on the most relevant level, in priority order: the first level at
        // status 0, else the first at 1–3, else the first at 4–6, else the last played. Statuses
        // [5, 3, 0, -1] pick level 2. Each match also hides the arrow at the end it sits on.
        _leftButton.SetActive(true);
        _rightButton.SetActive(true);

        for (int i = 0; i < GetComponent<levelManager>().level.Length; i++)
        {
            if (GetComponent<levelManager>().levelStatus[i] == 0)
            {
                grid.GetComponent<UICenterOnChild>().CenterOn(GetComponent<levelManager>().level[i]);
                if (i == 0)
                {
                    _leftButton.SetActive(false);
                }
                if (i == 51)
                {
                    _rightButton.SetActive(false);
                }
                return;
            }
        }
        for (int i = 0; i < GetComponent<levelManager>().level.Length; i++)
        {
            if (GetComponent<levelManager>().levelStatus[i] > 0 && GetComponent<levelManager>().levelStatus[i] < 4)
            {
                grid.GetComponent<UICenterOnChild>().CenterOn(GetComponent<levelManager>().level[i]);
                if (i == 0)
                {
                    _leftButton.SetActive(false);
                }
                if (i == 51)
                {
                    _rightButton.SetActive(false);
                }
                return;
            }
        }
        for (int i = 0; i < GetComponent<levelManager>().level.Length; i++)
        {
            if (GetComponent<levelManager>().levelStatus[i] > 3 && GetComponent<levelManager>().levelStatus[i] < 7)
            {
                grid.GetComponent<UICenterOnChild>().CenterOn(GetComponent<levelManager>().level[i]);
                if (i == 0)
                {
                    _leftButton.SetActive(false);
                }
                if (i == 51)
                {
                    _rightButton.SetActive(false);
                }
                return;
            }
        }

        //if none are working just center on last played
        grid.GetComponent<UICenterOnChild>().CenterOn(GetComponent<levelManager>().level[_lastPlayedLevel]);
        if (_lastPlayedLevel == 0)
        {
            _leftButton.SetActive(false);
        }
        if (_lastPlayedLevel == 51)
        {
            _rightButton.SetActive(false);
        }
    }

    public void UpdateStartButton()
    {
        // Uses the same priority as UpdateGridPosition to choose the start-button icon from the
        // level's second child.
        for (int i = 0; i < GetComponent<levelManager>().level.Length; i++)
        {
            if (GetComponent<levelManager>().levelStatus[i] == 0)
            {
                _startButtonSprite.spriteName = GetComponent<levelManager>().level[i].GetChild(1).GetComponent<UISprite>().spriteName;
                return;
            }
        }
        for (int i = 0; i < GetComponent<levelManager>().level.Length; i++)
        {
            if (GetComponent<levelManager>().levelStatus[i] > 0 && GetComponent<levelManager>().levelStatus[i] < 4)
            {
                _startButtonSprite.spriteName = GetComponent<levelManager>().level[i].GetChild(1).GetComponent<UISprite>().spriteName;
                return;
            }
        }
        for (int i = 0; i < GetComponent<levelManager>().level.Length; i++)
        {
            if (GetComponent<levelManager>().levelStatus[i] > 3 && GetComponent<levelManager>().levelStatus[i] < 7)
            {
                _startButtonSprite.spriteName = GetComponent<levelManager>().level[i].GetChild(1).GetComponent<UISprite>().spriteName;
                return;
            }
        }
        if (_lastPlayedLevel == 999)
        {
            _lastPlayedLevel = 0;
        }

        _startButtonSprite.spriteName = GetComponent<levelManager>().level[_lastPlayedLevel].GetChild(1).GetComponent<UISprite>().spriteName;
    }

    public void StartGame()
    {
        // Starts a regular round. Unless the tutorial or a mission is starting it, the start
        // button must be active and, outside a summary, the grid's centered child name must equal
        // currentLevel with the start label fully opaque; otherwise the tap is ignored. The round
        // state is then reset, and either the round begins at once or the boosts panel opens
        // first.
        if (!spawnr._isTutorialActive && !_goingStraightToLevel)
        {
            //SPECIAL FOR STATICS
            if (!startButton.gameObject.activeSelf)

            {
                return;
            }

            if (!_onSummaryScreen)
            {
                if (currentLevel != grid.GetComponent<UICenterOnChild>().centeredObject.name || startButton.GetComponent<UILabel>().color.a != 1)
                {
                    return;
                }
            }
        }

        _optionsPanel.gameObject.SetActive(false);
        _missionsPanel.SetActive(false);
        _goingStraightToLevel = false;

        _currentSilverStarsGained = 0;
        spawnr.ResetAllBoosts();

        _onSummaryScreen = false;

        StopAllCoroutines();

        TweenPosition.Begin(currencyContainer, 0.5f, new Vector3(0, -20, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_hudContainer, 0.5f, new Vector3(0, 200, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(_pauseContainer, 0.5f, new Vector3(0, -400, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(_summaryContainer, 0.5f, new Vector3(0, -400, 0)).method = UITweener.Method.EaseIn;

        // The tutorial run, 999, sends the levels panel a different way.
        if(currentLevelInt != 999)
        {
            TweenPosition.Begin(levelsPanel.gameObject, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseIn;
        }
        else
        {
            TweenPosition.Begin(levelsPanel.gameObject, 0.5f, new Vector3(1080, -2400, 0)).method = UITweener.Method.EaseIn;
        }

        spawn.GetComponent<Spawner>().started = true;

        _starsFound = 0;
        _balaceCollected = false;
        for (int i = 0; i < _starsHud.Length; i++)
        {
            _starsHud[i].ResetMe();
        }
        for (int i = 0; i < _starsSummary.Length; i++)
        {
            _starsSummary[i].ResetMe();
        }

        // Level 51 runs endless with Spawner lvl 0; level 50 sets _level30.
        if(currentLevelInt == 51)
        {
            spawnr._endless = true;
            spawnr.lvl = 0;
        }
        else
        {
            spawnr._endless = false;
        }

        if(currentLevelInt == 50)
        {
            spawnr._level30 = true;
        }

        gameover = false;

        UpdateBar(999f);

        spawnr.score = 0;
        spawnr.finalScore = 0;

        spawnr.spadnieteRunesBottom = 0;
        spawnr.spadnieteRunesTop = 0;
        topBalance = 0;
        bottomBalance = 0;


        // Starting from the pause menu resumes time first.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            TweenPosition.Begin(pauseScreen, 0.5f, new Vector3(0f, -2400, 0)).method = UITweener.Method.EaseIn;
        }

        TweenPosition.Begin(summaryScreen, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseOut;

        spawnr.started = true;


        _topNumber.text = _bottomNumber.text = "0";
        // Saved before the boost choice, so the grid returns here even if the boosts panel is
        // left.
        _lastPlayedLevel = currentLevelInt;
        if (_lastPlayedLevel == 999)
        {
            _lastPlayedLevel = 0;
        }

        _lsm.SaveLastPlayedLevel();


        // && binds tighter than ||. The test reads: all of levels 4, 9, 14, 19 and 24 still below
        // 3 stars, or the current level is one of the listed ones. In that case the boosts panel
        // is skipped and each listed level gets a fixed boost; level 19, for example, gets boost 5
        // at speed 1.25.
        if (lmanager.levelStatus[4] < 3 && lmanager.levelStatus[9] < 3 && lmanager.levelStatus[14] < 3 && lmanager.levelStatus[19] < 3 && lmanager.levelStatus[24] < 3 ||
            currentLevelInt == 4 || currentLevelInt == 9 || currentLevelInt == 14 || currentLevelInt == 19 || currentLevelInt == 24 || currentLevelInt == 29 ||
            currentLevelInt == 34 || currentLevelInt == 39 || currentLevelInt == 44 || currentLevelInt == 49 || currentLevelInt == 50 || currentLevelInt == 51)
        {

            CheckForBoostTutPopup();

            spawnr.ResetAllBoosts();

            if (currentLevelInt == 4)
            {
                spawnr._boost_4 = true;
            }
            if (currentLevelInt == 9)
            {
                spawnr._boost_8 = true;
            }
            if (currentLevelInt == 14)
            {
                spawnr._boost_1 = true;
            }
            if (currentLevelInt == 19)
            {
                spawnr._boost_5 = true;
                spawnr.SetGlobalSpeedMultiplayer(1.25f);
            }
            if (currentLevelInt == 24)
            {
                spawnr._boost_2 = true;
            }
            if (currentLevelInt == 29)
            {
                spawnr._boost_12 = true;
            }
            if (currentLevelInt == 34)
            {
                spawnr._boost_3 = true;
            }
            if (currentLevelInt == 39)
            {
                spawnr._boost_6 = true;
                spawnr.SetGlobalSpeedMultiplayer(1.5f);
            }
            if (currentLevelInt == 44)
            {
                spawnr._boost_10 = true;
            }
            if (currentLevelInt == 49)
            {
                spawnr._boost_13 = true;
            }

            // The special drop budget is reset for this level; StartGamePartTwo resets it again
            // and doubles it there with item 1.
            lmanager.levelSpecialDropCurrent[spawnr.lvl] = lmanager.levelSpecialDrop[spawnr.lvl];
            spawnr._currentLevelSpecialDrop = lmanager.levelSpecialDropCurrent[spawnr.lvl];

            StartGamePartTwo();
        }
        else
        {
            // Otherwise the boosts panel opens with the last used boosts and the consumable counts
            // filled in.
            SetupConsumablesInBoosts();

            backButton.SetActive(false);
            backButton_levels.SetActive(true);

            playButton_levels.SetActive(true);
            _boostsPanel.SetActive(true);
            startButton.gameObject.SetActive(false);

            spawnr.SetLastUsedBoostsAuto();

            TweenPosition.Begin(_boostsPanel.gameObject, 0.8f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
            spawnr._boostsContainer.SetActive(false);
            TweenPosition.Begin(buttonContainer, 0.5f, new Vector3(0, 20, 0)).method = UITweener.Method.EaseOut;
        }
    }

    private void CheckForBoostTutPopup()
    {
        // On a first play of a boost-unlocking level, one still at status 0 or below, shows the
        // boost tutorial popup for that level.
        for (int i = 0; i < _lsm._levelsThatUnlockBoosts.Length; i++)
        {
            if (currentLevelInt == _lsm._levelsThatUnlockBoosts[i] && lmanager.levelStatus[currentLevelInt] <=0)
            {
                if (currentLevelInt == 4)
                {              
                    _tm.ShowPopupModTotorial(false, true, 4, 99, 0);
                }
                if (currentLevelInt == 9)
                {          
                    _tm.ShowPopupModTotorial(false, true, 8, 99, 0);
                }
                if (currentLevelInt == 14)
                {               
                    _tm.ShowPopupModTotorial(false, true, 1, 99, 0);
                }
                if (currentLevelInt == 19)
                {               
                    _tm.ShowPopupModTotorial(false, true, 5, 99, 0);
                }
                if (currentLevelInt == 24)
                {                
                    _tm.ShowPopupModTotorial(false, true, 2, 99, 0);
                }
                if (currentLevelInt == 29)
                {                   
                    _tm.ShowPopupModTotorial(false, true, 12, 99, 0);
                }
                if (currentLevelInt == 34)
                {              
                    _tm.ShowPopupModTotorial(false, true, 3, 99, 0);
                }
                if (currentLevelInt == 39)
                {               
                    _tm.ShowPopupModTotorial(false, true, 6, 99, 0);
                }
                if (currentLevelInt == 44)
                {    
                    _tm.ShowPopupModTotorial(false, true, 10, 99, 0);
                }
                if (currentLevelInt == 49)
                {                 
                    _tm.ShowPopupModTotorial(false, true, 13, 99, 0);
                }

            }
        }
    }

    private void SetupConsumablesInBoosts()
    {
        // Labels 0 to 3 show items 6 to 9, and labels from 4 on show items 13 and up, so label 4
        // is item 13. Child 0, the selected mark, is hidden, and child 1 is shown when none are
        // owned.
        for (int i = 0; i < ConsumableCountOnBoosts.Length; i++)
        {
            if (i < 4)
            {
                ConsumableCountOnBoosts[i].text = smanager.itemPurchaseStatus[i + 6].ToString();
            }
            else
            {
                ConsumableCountOnBoosts[i].text = smanager.itemPurchaseStatus[i + 9].ToString();
            }
            ConsumableCountOnBoosts[i].transform.GetChild(0).gameObject.SetActive(false);
            ConsumableCountOnBoosts[i].transform.GetChild(1).gameObject.SetActive(false);

            if (i < 4)
            {
                if (smanager.itemPurchaseStatus[i + 6] == 0)
                {
                    ConsumableCountOnBoosts[i].transform.GetChild(1).gameObject.SetActive(true);
                }
            }
            else
            {
                if (smanager.itemPurchaseStatus[i + 9] == 0)
                {
                    ConsumableCountOnBoosts[i].transform.GetChild(1).gameObject.SetActive(true);
                }
            }
        }
    }

    public void ResolveClickOnConsumable(GameObject _go)
    {
        // The item id comes from the clicked object's name, or 0 if the name is not a number. Item
        // 7 always opens its buy popup, since the continue spends it rather than it being selected
        // here. An item with none owned opens the buy popup. An owned one toggles its selected
        // mark and, for items 6, 8, 9 and 13, the matching Spawner flag that StartingGame spends.
        int _ID = 0;
        int.TryParse(_go.name, out _ID);

        if (_ID == 7)
        {
            _currentOpenConsumableBuyWindow = _ID;
            _tm.ShowPopupBuy(_ID);

            return;
        }

        if (smanager.itemPurchaseStatus[_ID] <= 0)
        {           
            _currentOpenConsumableBuyWindow = _ID;
            UpdateConsumableBuyButton(_ID);

            _tm.ShowPopupBuy(_ID);

            UpdateConsumableBuyWindow();
        }
        else if(smanager.itemPurchaseStatus[_ID] > 0 && !_go.transform.GetChild(0).GetChild(0).gameObject.activeSelf)
        {
            if (_ID != 7)
            {
                _go.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            }

            if (_ID == 6)
            {
                spawnr._item_1_active = true;
            }
            if (_ID == 8)
            {
                spawnr._item_3_active = true;
            }
            if (_ID == 9)
            {
                spawnr._item_4_active = true;
            }
            if (_ID == 13)
            {
                spawnr._item_5_active = true;
            }
        }
        else if (smanager.itemPurchaseStatus[_ID] > 0 && _go.transform.GetChild(0).GetChild(0).gameObject.activeSelf)
        {
            _go.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);

            if (_ID == 6)
            {
                spawnr._item_1_active = false;
            }
            if (_ID == 8)
            {
                spawnr._item_3_active = false;
            }
            if (_ID == 9)
            {
                spawnr._item_4_active = false;
            }
            if (_ID == 13)
            {
                spawnr._item_5_active = false;
            }
        }
    }

    public void ResolveClickBuy()
    {
        // Buys one unit of the item in the open popup. A button alpha of exactly 1, set by
        // UpdateConsumableBuyButton when affordable, acts as its enabled state, and the currency
        // is checked again. The price index is id - 6 below 13 and id - 9 from 13 on. Count and
        // currency are saved, then the labels and button are refreshed.
        if(_currentOpenConsumableBuyWindow < 13)
        {
            if (_consumableBuyButton.alpha == 1)
            {
                if (lmanager.currencyCount >= smanager.consumablePrices[_currentOpenConsumableBuyWindow - 6])
                {
                    lmanager.currencyCount = lmanager.currencyCount - smanager.consumablePrices[_currentOpenConsumableBuyWindow - 6];
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            if (_consumableBuyButton.alpha == 1)
            {
                if (lmanager.currencyCount >= smanager.consumablePrices[_currentOpenConsumableBuyWindow - 9])
                {
                    lmanager.currencyCount = lmanager.currencyCount - smanager.consumablePrices[_currentOpenConsumableBuyWindow - 9];
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }


        smanager.itemPurchaseStatus[_currentOpenConsumableBuyWindow] += 1;
        _lsm.SaveStatus();
        lmanager.UpdateCurrency();
        UpdateConsumableBuyButton(_currentOpenConsumableBuyWindow);
        SetupConsumablesInBoosts();

        UpdateConsumableBuyWindow();
    }

    public void UpdateConsumableBuyWindow()
    {
        UILabel[] _labels = _tm.PopupPanelBuy.GetComponentsInChildren<UILabel>();

        // Prices are printed with spaces between thousands: 12500 shows "12 500".
        System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
        numberFormat.NumberGroupSeparator = " ";
        numberFormat.NumberDecimalSeparator = ",";

        foreach (UILabel _label in _labels)
        {
            if (_label.name == "ulepszeniePrice")
            {
                if (_currentOpenConsumableBuyWindow < 13)
                {
                    _label.text = smanager.consumablePrices[_currentOpenConsumableBuyWindow - 6].ToString("N0", numberFormat);
                }
                else
                {
                    _label.text = smanager.consumablePrices[_currentOpenConsumableBuyWindow - 9].ToString("N0", numberFormat);
                }
            }

            if(_label.name == "Conusmable_owned_count")
            {
                // A stored -1 is written back as 0 here, so the owned count starts from 0 before
                // any purchase.
                if(smanager.itemPurchaseStatus[_currentOpenConsumableBuyWindow] == -1)
                {
                    smanager.itemPurchaseStatus[_currentOpenConsumableBuyWindow] = 0;
                }

                _label.text = smanager.itemPurchaseStatus[_currentOpenConsumableBuyWindow].ToString();

                if (smanager.itemPurchaseStatus[_currentOpenConsumableBuyWindow] == 0)
                {
                    _label.color = Color.red;
                }
                else
                {
                    _label.color = Color.white;
                }

                // Pulses the count to double size over 0.1 s; ScaleBack shrinks it back 0.3 s
                // later. Only the last pulsed label is remembered.
                TweenScale.Begin(_label.gameObject, 0.1f, new Vector3(2f, 2f, 2f)).method = UITweener.Method.EaseIn;
                _tempScaleObject = _label.gameObject;
                Invoke("ScaleBack", 0.3f);
            }
        }
    }

    private void ScaleBack()
    {
        TweenScale.Begin(_tempScaleObject, 0.2f, new Vector3(1f, 1f, 1f)).method = UITweener.Method.EaseInOut;
    }

    public void UpdateConsumableBuyButton(int _id)
    {
        // Sets the buy button's alpha to 1 when the price is affordable and 0.3 otherwise;
        // ResolveClickBuy reads that alpha back as the enabled state. The price index follows the
        // same rule as ResolveClickBuy.
        if (_id < 13)
        {
            if (lmanager.currencyCount >= smanager.consumablePrices[_id - 6])
            {
                _consumableBuyButton.alpha = 1;
            }
            else
            {
                _consumableBuyButton.alpha = 0.3f;
            }
        }
        else
        {
            if (lmanager.currencyCount >= smanager.consumablePrices[_id - 9])
            {
                _consumableBuyButton.alpha = 1;
            }
            else
            {
                _consumableBuyButton.alpha = 0.3f;
            }
        }
    }

    public void GoToStatiLevels()
    {
        DestroyBanner();
        _newChallenges = false;
        _challengesPanel.SetActive(true);
        _challengesContainer.SetActive(true);
        // Statics are refreshed before the challenge list slides in.
        lmanager.UpdateStatics();

        TweenPosition.Begin(_menuPanel.gameObject, 0.5f, new Vector3(-1300f, 0f, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_challengesPanel, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_challengesContainer, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
    }

    public void StartStaticGame(GameObject challengeButton)
    {
        // Starts a static challenge from its button. Any challenge after the first stays locked,
        // with a popup, until the previous one has status 3 or more. Both spadnieteRunes counters
        // start at 25, balance counts as collected, and no boosts panel is shown.
        spawn.GetComponent<Spawner>().started = false;
        _lastStaticGame = challengeButton;

        int _id;
        int.TryParse(challengeButton.name, out _id);
        currentStaticInt = _id;
        if (currentStaticInt > 0 && lmanager.staticStatus[currentStaticInt -1] < 3)
        {      
             _tm.ShowPopupNew(Localization.Get("popup_reset_caption"), Localization.Get("popup_challenge_locked"), 0, -1);
            return;
        }

        TweenPosition.Begin(_menuPanel.gameObject, 0.5f, new Vector3(-1300, 0f, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_challengesPanel.gameObject, 0.5f, new Vector3(1080, 0f, 0)).method = UITweener.Method.EaseOut;

        TweenPosition.Begin(_challengesContainer, 0.5f, new Vector3(0, -400, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(currencyContainer, 0.5f, new Vector3(0, -20, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(_hudContainerStatic, 0.5f, new Vector3(0, 200, 0)).method = UITweener.Method.EaseIn;

        _StaticLevel = true;
        spawnr._staticStartTime = 0.0f;

        spawnr.ResetAllBoosts();

        _onSummaryScreen = false;

        StopAllCoroutines();

        TweenPosition.Begin(_pauseContainer, 0.5f, new Vector3(0, -400, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(_summaryContainerStatic, 0.5f, new Vector3(0, -400, 0)).method = UITweener.Method.EaseIn;

        _starsFound = 0;
        _balaceCollected = true;
        for (int i = 0; i < _starsStaticHud.Length; i++)
        {
            _starsStaticHud[i].ResetMe();
        }
        for (int i = 0; i < _starsStaticSummary.Length; i++)
        {
            _starsStaticSummary[i].ResetMe();
        }

        gameover = false;

        UpdateBar(999f);

        spawnr.score = 0;
        spawnr.finalScore = 0;

        spawnr.spadnieteRunesBottom = 25;
        spawnr.spadnieteRunesTop = 25;
        topBalance = 0;
        bottomBalance = 0;

        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            TweenPosition.Begin(pauseScreen, 0.5f, new Vector3(0f, -2400, 0)).method = UITweener.Method.EaseIn;
        }

        TweenPosition.Begin(summaryScreenStatic, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseOut;


        _topNumber.text = _bottomNumber.text = "0";

        StartGamePartTwo();
    }

    public void StartGamePartTwo()
    {
        // Shared last step before the round coroutine. It remembers the slot boosts as last used
        // and hides the boosts panel and buttons. For regular levels it also resets the special
        // drop budget, doubled by item 1, so a base of 3 becomes 6.
        spawnr._lastUsedSlotA = spawnr._slot_a_boost;
        spawnr._lastUsedSlotB = spawnr._slot_b_boost;
        spawnr._lastUsedSlotC = spawnr._slot_c_boost;
        TweenPosition.Begin(_boostsPanel.gameObject, 0.8f, new Vector3(0, 2400, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(buttonContainer, 0.5f, new Vector3(0, -400, 0)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(currencyContainer, 0.5f, new Vector3(0, 400, 0)).method = UITweener.Method.EaseIn;

        spawnr._boostsContainer.SetActive(false);

        if (!_StaticLevel)
        {
            lmanager.levelSpecialDropCurrent[spawnr.lvl] = lmanager.levelSpecialDrop[spawnr.lvl];
            if (spawnr._item_1_active)
            {
                lmanager.levelSpecialDropCurrent[spawnr.lvl] *= 2;
            }

            spawnr._currentLevelSpecialDrop = lmanager.levelSpecialDropCurrent[spawnr.lvl];
        }

        // Started by name; StopAllCoroutines in StartGame, BackToMenu and the other exits stops
        // it.
        StartCoroutine("StartingGame");
    }

    IEnumerator StartingGame()
    {
        // Runs the countdown that opens a round and then lets the Spawner spawn. In regular
        // levels: one second, the level icon slides in, one second, it slides out, one second,
        // spawning starts. Static challenges add a second up front, then lay out the challenge
        // prefab before starting their timer.
        _hudContainer.SetActive(true);

        RequestInterstitial();
        TweenPosition.Begin(currencyContainer, 0.5f, new Vector3(0, 400, 0)).method = UITweener.Method.EaseIn;

        TweenPosition.Begin(_tutorialContainer, 0.3f, new Vector3(0, -400, 0)).method = UITweener.Method.EaseIn;

        if (!_StaticLevel)
        {
            _hudConsumablesContainer.SetActive(false);

            // All HUD consumable sprites are first hidden and moved to the container root; each
            // active one is then spent, shown and moved into the grid child. Item 7 is shown when
            // owned but is not spent here; GameOverKoloRatunkoweUse spends it.
            for (int i = 0; i < HudConsumableSprites.Length; i++)
            {
                HudConsumableSprites[i].color = new Color(1f, 1f, 1f, 0f);
                HudConsumableSprites[i].transform.parent = _hudConsumablesContainer.transform;
            }

            if (spawnr._item_1_active)
            {
                smanager.itemPurchaseStatus[6] = smanager.itemPurchaseStatus[6] - 1;

                HudConsumableSprites[0].color = new Color(1f, 1f, 1f, 1f);
                _hudConsumablesContainer.SetActive(true);
                HudConsumableSprites[0].transform.parent = _hudConsumablesContainer.transform.GetChild(0);
            }
            if (smanager.itemPurchaseStatus[7] > 0)
            {
                HudConsumableSprites[1].color = new Color(1f, 1f, 1f, 1f);
                _hudConsumablesContainer.SetActive(true);
                HudConsumableSprites[1].transform.parent = _hudConsumablesContainer.transform.GetChild(0);
            }
            if (spawnr._item_3_active)
            {
                smanager.itemPurchaseStatus[8] = smanager.itemPurchaseStatus[8] - 1;

                HudConsumableSprites[2].color = new Color(1f, 1f, 1f, 1f);
                _hudConsumablesContainer.SetActive(true);
                HudConsumableSprites[2].transform.parent = _hudConsumablesContainer.transform.GetChild(0);
            }
            if (spawnr._item_4_active)
            {
                smanager.itemPurchaseStatus[9] = smanager.itemPurchaseStatus[9] - 1;

                HudConsumableSprites[3].color = new Color(1f, 1f, 1f, 1f);
                _hudConsumablesContainer.SetActive(true);
                HudConsumableSprites[3].transform.parent = _hudConsumablesContainer.transform.GetChild(0);
            }
            if (spawnr._item_5_active)
            {
                smanager.itemPurchaseStatus[13] = smanager.itemPurchaseStatus[13] - 1;

                HudConsumableSprites[4].color = new Color(1f, 1f, 1f, 1f);
                _hudConsumablesContainer.SetActive(true);
                HudConsumableSprites[4].transform.parent = _hudConsumablesContainer.transform.GetChild(0);
            }
            
            _hudConsumablesContainer.transform.GetChild(0).GetComponent<UIGrid>().Reposition();
            _lsm.SaveStatus();
        }
       
        if (_StaticLevel)
        {
            _hudContainerStatic.SetActive(true);

            _timeLabel.text = "00:00";

            _line1.transform.position = new Vector3(-9.0f, 1.55f, 0);
            _line2.transform.position = new Vector3(9.0f, -1.55f, 0);
            _lines.SetActive(true);

            TheGameIsOver = false;
            yield return new WaitForSeconds(1);
        }

        StartText3.gameObject.SetActive(true);

        StartText1.localPosition = StartText2.localPosition = StartText3.localPosition = BalancetartText.localPosition = new Vector3(1080, 23, 0);


        // Level 0 plays without the lines.
        if (currentLevelInt != 0)
        {
            if (!_lines.activeSelf)
            {
                _line1.transform.position = new Vector3(-9.0f, 1.55f, 0);
                _line2.transform.position = new Vector3(9.0f, -1.55f, 0);

                _lines.SetActive(true);
            }
        
        }

        TheGameIsOver = false;

        if (currentLevelInt != 999)
        {
            StartText3.transform.GetChild(0).GetComponent<UISprite>().spriteName = GetComponent<levelManager>().level[currentLevelInt].GetChild(1).GetComponent<UISprite>().spriteName;
        }
        else
        {
            StartText3.transform.GetChild(0).GetComponent<UISprite>().spriteName = _tutorialIconSprite.name;
        }


        yield return new WaitForSeconds(1f);

        _boostsPanel.SetActive(false);

        // Waits frame by frame while a popup or the tutorial holds the game, so the countdown
        // resumes only after they close.
        while (spawnr._popupPaused || spawnr._tutorialPaused)
        {

            yield return null;
        }

        TweenPosition.Begin(StartText3.gameObject, 0.5f, new Vector3(0, 23, 0)).method = UITweener.Method.EaseOut;

        _sm.PlaySelectedSound(9);

        if (currentLevelInt != 999)
        {
            TweenPosition.Begin(_hudContainer, 1f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
        }

        if (currentLevelInt != 0)
        {
            TweenPosition.Begin(_line1, 0.5f, new Vector3(0, 1.55f, 0)).method = UITweener.Method.EaseOut;
        }
        if (currentLevelInt != 0)
        {
            TweenPosition.Begin(_line2, 0.5f, new Vector3(0, -1.55f, 0)).method = UITweener.Method.EaseOut;
        }



        yield return new WaitForSeconds(1);

        TweenPosition.Begin(StartText3.gameObject, 0.5f, new Vector3(-1300, 23, 0)).method = UITweener.Method.EaseIn;       
        TweenPosition.Begin(_hudConsumablesContainer, 0.5f, new Vector3(-460, -135, 0)).method = UITweener.Method.EaseOut;

        _sm.PlaySelectedSound(9);

        yield return new WaitForSeconds(1f);


        // First plays of levels 25 and 15 show an extra tutorial before spawning starts.
        if (currentLevelInt == 25 && GetComponent<levelManager>().levelStatus[currentLevelInt] == 0)
        {
            _tm.ShowPopupSpecialTotorial(7, 1f);
        }
        if (currentLevelInt == 15 && GetComponent<levelManager>().levelStatus[currentLevelInt] == 0)
        {
            _tm.ShowPopupSpecialTotorial(99, 1f);
        }

        spawn.GetComponent<Spawner>().spawning = true;

        levelsPanel.gameObject.SetActive(false);
        _menuPanel.gameObject.SetActive(false);
        pauseScreen.SetActive(false);
        StartText3.gameObject.SetActive(false);
        DisableSummaryPanel();

        if (_StaticLevel)
        {
            TweenPosition.Begin(_hudContainerStatic, 1f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;

            TweenPosition.Begin(_line1, 0.5f, new Vector3(0, 1.55f, 0)).method = UITweener.Method.EaseOut;
            TweenPosition.Begin(_line2, 0.5f, new Vector3(0, -1.55f, 0)).method = UITweener.Method.EaseOut;

            yield return new WaitForSeconds(2);

            // The challenge runes appear one by one, 0.08 s apart, frozen and with colliders off;
            // 20 runes take about 1.6 s. After a further second, physics and colliders are
            // switched on; one more second passes before the timer start is recorded and the
            // Spawner marked started.
            _staticLevelInstance = Instantiate(_staticLevels[currentStaticInt], this.transform);

            for (int i = 0; i < _staticLevelInstance.transform.childCount; i++)
            {
                _staticLevelInstance.transform.GetChild(i).gameObject.SetActive(true);
                _staticLevelInstance.transform.GetChild(i).GetComponent<Rigidbody2D>().isKinematic = true;
                _staticLevelInstance.transform.GetChild(i).GetComponent<PolygonCollider2D>().enabled = false;
                yield return new WaitForSeconds(0.08f);
            }

            //start time
            yield return new WaitForSeconds(1);

            for (int i = 0; i < _staticLevelInstance.transform.childCount; i++)
            {
                _staticLevelInstance.transform.GetChild(i).GetComponent<Rigidbody2D>().isKinematic = false;
                _staticLevelInstance.transform.GetChild(i).GetComponent<Rune>().UnhideMe();
                _staticLevelInstance.transform.GetChild(i).GetComponent<PolygonCollider2D>().enabled = true;
            }

            spawn.GetComponent<Spawner>().spawning = true;

            yield return new WaitForSeconds(1);

            // GameOver sets this back to 0.
            spawnr._staticStartTime = Time.time;
            spawn.GetComponent<Spawner>().started = true;
        }

        yield return 0;
    }

    public void AreYouSure()
    {
        // Opens the confirmation only while the buyButton component on the object named "BUY" is
        // enabled. The scroll view and buttons stay disabled underneath until AreYouSureNo or
        // AreYouSureYes restores them.
        if (GameObject.Find("BUY").GetComponent<buyButton>().enabled == true)
        {
            areYouSurePanel.SetActive(true);
            upgradePanel.GetComponentInChildren<UIScrollView>().enabled = false;
            buyButton.SetActive(false);
            backButton.SetActive(false);
        }
    }
    public void AreYouSureNo()
    {
        areYouSurePanel.SetActive(false);
        upgradePanel.GetComponentInChildren<UIScrollView>().enabled = true;
        buyButton.SetActive(true);
        backButton.SetActive(true);
    }
    public void AreYouSureYes()
    {
        areYouSurePanel.SetActive(false);
        upgradePanel.GetComponentInChildren<UIScrollView>().enabled = true;
        // The purchase itself is done by shopManager.
        smanager.PurchaseItem();
        buyButton.SetActive(true);
        backButton.SetActive(true);
    }

    public void TogglePause()
    {
        // A time scale of 0 is the pause state, which StartGame, StartStaticGame and BackToLevels
        // also test. Pausing stops looped sound 0 and shows the pause menu with the start button
        // available; resuming hides both.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            TweenPosition.Begin(pauseScreen, 0.5f, new Vector3(0f, -2400, 0)).method = UITweener.Method.EaseIn;

            startButton.gameObject.SetActive(false);

            TweenPosition.Begin(_pauseContainer, 0.5f, new Vector3(0, -400, 0)).method = UITweener.Method.EaseIn;
        }
        else
        {
            _pauseContainer.SetActive(true);

            pauseScreen.SetActive(true);
            Time.timeScale = 0;
            _sm.StopLoopedSound(0);
            TweenPosition.Begin(pauseScreen, 0.5f, new Vector3(0f, 0f, 0)).method = UITweener.Method.EaseOut;

            startButton.gameObject.SetActive(true);

            TweenPosition.Begin(_pauseContainer, 0.5f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
        }
    }

    public void DebugCompleteThisLevel()
    {
        // Test shortcut that flips pause and ends the round with reason 3. In regular levels it
        // first sets the score to the seven-star threshold and marks all stars found.
        // GameOverEnumerator's WaitForSeconds runs on scaled time, so the results appear only once
        // time is running.
        TogglePause();

        if (_activeLevels)
        {
            spawnr.finalScore = lmanager.level7StarPoints[currentLevelInt];
            _starsFound = 7;
            _balaceCollected = true;
        }

        GameOver(3);
    }

    public void StartLevel0(int _delay)
    {
        // Invoke takes the int delay as seconds.
        Invoke("StartLevel0Final", _delay);
    }

    public void GoToSpecificLevelFromMission(int _id)
    {
        BackToMenu();
        SelectLevel();

        // 999 keeps the centering SelectLevel chose.
        if (_id != 999)
        {
            grid.GetComponent<UICenterOnChild>().CenterOn(GetComponent<levelManager>().level[_id]);
        }
    }

    public void PreStartLevelFromMission(int _id)
    {
        // Goes from a mission to its level. Mission 21 starts with random boosts; missions 30 to
        // 32 center on their chosen level and fill one, two or three boost slots. Each boost
        // reaches SetBoost as a new GameObject whose name is the boost id.
        BackToMenu();
        SelectLevel();

        startButton.gameObject.SetActive(true); //for boosts starts

        if(_id == 21)
        {
            _goingStraightToLevel = true;
            StartGame();
            spawnr.SetRandomBoosts();

            return;
        }

        if (_id == 30)
        {
            randomMission _randomMission = _tm._missions[30].GetComponent<randomMission>();
            grid.GetComponent<UICenterOnChild>().CenterOn(GetComponent<levelManager>().level[_randomMission.GetChosenLevel()]);
            _goingStraightToLevel = true;

            currentLevelInt = _randomMission.GetChosenLevel();
            StartGame();

            spawnr.OpenSlot(spawnr._slots[0]);

            GameObject _go = new GameObject();
            _go.name = _randomMission.GetChosenBoost1() + "";
            spawnr.SetBoost(_go);
        }
        if (_id == 31)
        {
            randomMission _randomMission = _tm._missions[31].GetComponent<randomMission>();
            grid.GetComponent<UICenterOnChild>().CenterOn(GetComponent<levelManager>().level[_randomMission.GetChosenLevel()]);
            _goingStraightToLevel = true;

            currentLevelInt = _randomMission.GetChosenLevel();
            StartGame();

            spawnr.OpenSlot(spawnr._slots[0]);

            GameObject _go = new GameObject();
            _go.name = _randomMission.GetChosenBoost1() + "";
            spawnr.SetBoost(_go);

            spawnr.OpenSlot(spawnr._slots[1]);

            GameObject _go2 = new GameObject();
            _go2.name = _randomMission.GetChosenBoost2() + "";
            spawnr.SetBoost(_go2);
        }

        if (_id == 32)
        {
            randomMission _randomMission = _tm._missions[32].GetComponent<randomMission>();
            grid.GetComponent<UICenterOnChild>().CenterOn(GetComponent<levelManager>().level[_randomMission.GetChosenLevel()]);
            _goingStraightToLevel = true;

            currentLevelInt = _randomMission.GetChosenLevel();
            StartGame();

            spawnr.OpenSlot(spawnr._slots[0]);

            GameObject _go = new GameObject();
            _go.name = _randomMission.GetChosenBoost1() + "";
            spawnr.SetBoost(_go);

            spawnr.OpenSlot(spawnr._slots[1]);

            GameObject _go2 = new GameObject();
            _go2.name = _randomMission.GetChosenBoost2() + "";
            spawnr.SetBoost(_go2);

            spawnr.OpenSlot(spawnr._slots[2]);

            GameObject _go3 = new GameObject();
            _go3.name = _randomMission.GetChosenBoost3() + "";
            spawnr.SetBoost(_go3);
        }
    }

    public void PreShopFromMission(int _id)
    {
        // Returns to the menu first, then opens the screen the mission points at: shop,
        // customization or the challenge list.
        BackToMenu();

        if (_id == 9)
        {
            GoToShop();
        }

        if (_id == 10)
        {
            GoToCustomization();
        }

        if (_id == 36 || _id == 37 || _id == 38 || _id == 39)
        {
            GoToStatiLevels();
        }
    }

    public void StartLevel0Final()
    {
        // Marks the regular path active, selects level 0 and restarts it. _popupPaused is cleared
        // after RestartLevel, so the countdown in StartingGame can proceed past its wait.
        _activeLevels = true;
        startButton.gameObject.SetActive(true);
        currentLevelInt = 0;
        RestartLevel();
        spawnr._popupPaused = false;
    }

    public void RestartLevel()
    {
        // Restarts the current round, regular or static, after clearing HUD, stars and Spawner
        // state. _onSummaryScreen is set so StartGame skips its grid check.
        _bar.StopShaking();

        spawnr._koloPaused = false;

        levelsPanel.gameObject.SetActive(false);
        TweenPosition.Begin(_hudConsumablesContainer, 0.5f, new Vector3(-660, -135, 0)).method = UITweener.Method.EaseIn;
        StartText1.localPosition = StartText2.localPosition = StartText3.localPosition = BalancetartText.localPosition = new Vector3(1080, 23, 0);
        StartText3.gameObject.SetActive(false);

        HideSpecialSlowLevelSelector();
        HideSpecialSpeedLevelSelector();

        TweenPosition.Begin(summaryScreen, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseIn;

        ingameHUD.gameObject.SetActive(true);

        StopAllCoroutines();

        for (int i = 0; i < _starsHud.Length; i++)
        {
            _starsHud[i].ResetMe();
        }
        for (int i = 0; i < _starsSummary.Length; i++)
        {
            _starsSummary[i].ResetMe();
        }
        for (int i = 0; i < _starsStaticHud.Length; i++)
        {
            _starsStaticHud[i].ResetMe();
        }
        for (int i = 0; i < _starsStaticSummary.Length; i++)
        {
            _starsStaticSummary[i].ResetMe();
        }

        _starsFound = 0;
        _balaceCollected = false;
        TheGameIsOver = false;
        spawnr._spawnedStars = new bool[5];

        bool randomized = false;



        // The random-boost flag is saved before spawnr.Restart and set again afterward, so
        // restarting a random-boost round keeps it.
        if (spawnr._boostsAreRandom)
        {
            randomized = true;
        }

        spawnr.Restart();

        spawnr.bhits = 0;
        overallLevelBalance = 100;

        _onSummaryScreen = true;

        // The first restart after the tutorial clears its flag instead of repositioning the lines.
        if (spawnr._isTutorialActive)
        {
            spawnr._isTutorialActive = false;
        }
        else
        {
            _line1.transform.position = new Vector3(-9.0f, 1.55f, 0);
            _line2.transform.position = new Vector3(9.0f, -1.55f, 0);
        }

        if (randomized)
        {
            spawnr._boostsAreRandom = true;
        }

        if (!_StaticLevel)
        {
            StartGame();
        }
        else
        {
            StartStaticGame(_lastStaticGame);
        }
    }

    public void NextLevel()
    {

        // Moves to the next regular level from the summary. It resets the HUD and Spawner, adds
        // one to currentLevelInt, centers the grid on it and calls StartGame. The summary hides
        // this button on the last level.
        TweenPosition.Begin(_hudConsumablesContainer, 0.5f, new Vector3(-660, -135, 0)).method = UITweener.Method.EaseIn;
        StartText1.localPosition = StartText2.localPosition = StartText3.localPosition = BalancetartText.localPosition = new Vector3(1080, 23, 0);
        StartText3.gameObject.SetActive(false);

        HideSpecialSlowLevelSelector();
        HideSpecialSpeedLevelSelector();

        TweenPosition.Begin(summaryScreen, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseIn;

        ingameHUD.gameObject.SetActive(true);

        for (int i = 0; i < _starsHud.Length; i++)
        {
            _starsHud[i].ResetMe();
        }
        for (int i = 0; i < _starsSummary.Length; i++)
        {
            _starsSummary[i].ResetMe();
        }

        spawnr.Restart();
        _balaceCollected = false;
        _starsFound = 0;
        spawnr._spawnedStars = new bool[5];

        currentLevelInt += 1;

        grid.GetComponent<UICenterOnChild>().CenterOn(GetComponent<levelManager>().level[currentLevelInt]);
        spawnr.bhits = 0;
        overallLevelBalance = 100;
        _onSummaryScreen = true;

        _line1.transform.position = new Vector3(-9.0f, 1.55f, 0);
        _line2.transform.position = new Vector3(9.0f, -1.55f, 0);
        _StaticLevel = false;
        StartGame();
    }

    public void NextStaticLevel()
    {
        // This works only on the summary, that is, after a challenge has run.
        if(_onSummaryScreen)
        {
            // StartStaticGame reads the next object's name as its index, so statics entries must
            // be named by their position.
            HideSpecialSlowLevelSelector();
            HideSpecialSpeedLevelSelector();

            TweenPosition.Begin(summaryScreenStatic, 0.5f, new Vector3(0, -2400, 0)).method = UITweener.Method.EaseIn;

            ingameHUD.gameObject.SetActive(true);

            for (int i = 0; i < _starsStaticHud.Length; i++)
            {
                _starsStaticHud[i].ResetMe();
            }
            for (int i = 0; i < _starsStaticSummary.Length; i++)
            {
                _starsStaticSummary[i].ResetMe();
            }

            spawnr.Restart();
            _balaceCollected = false;
            _starsFound = 0;
            spawnr._spawnedStars = new bool[5];

            overallLevelBalance = 100;

            _line1.transform.position = new Vector3(-9.0f, 1.55f, 0);
            _line2.transform.position = new Vector3(9.0f, -1.55f, 0);
            _StaticLevel = true;

            currentStaticInt++;

            StartStaticGame(GetComponent<levelManager>().statics[currentStaticInt].gameObject);
        }

    }

    public void ShowSpecialSpeedLevelSelector()
    {
        // With no speed upgrade (level 0 or -1), tier 0 is applied at once. Otherwise the selector
        // opens with child 0 always active and children 1 to 3 active when the owned level exceeds
        // 0, 1 and 2; level 2 leaves child 3 grey. If nothing is picked within four seconds, the
        // tier equal to the owned level is applied.
        if(smanager.itemPurchaseStatus[0] == 0 || smanager.itemPurchaseStatus[0] == -1)
        {
            StartSpeedAfterTimeout();
            return;
        }
        _SpecialLevelSelector_Speed.SetActive(true);
        _updateTimer = false;

        HideSpecialSlowLevelSelector();

        if (slowCoroutine != null)
        {
            StopCoroutine(slowCoroutine);
        }

        if (speedCoroutine != null)
        {
            StopCoroutine(speedCoroutine);
        }

        Material _greyScale = spawnr._GreyScaleMaterial;

        bool ifActive = false;

        _SpecialLevelSelector_Speed.transform.GetChild(1).GetComponent<UI2DSprite>().material = _greyScale;
        _SpecialLevelSelector_Speed.transform.GetChild(3).GetComponent<UI2DSprite>().material = _greyScale;
        _SpecialLevelSelector_Speed.transform.GetChild(2).GetComponent<UI2DSprite>().material = _greyScale;

        _SpecialLevelSelector_Speed.transform.GetChild(1).GetComponent<UI2DSprite>().material = _greyScale;

        _SpecialLevelSelector_Speed.transform.GetChild(1).GetComponent<BoxCollider>().enabled = ifActive;
        _SpecialLevelSelector_Speed.transform.GetChild(2).GetComponent<BoxCollider>().enabled = ifActive;
        _SpecialLevelSelector_Speed.transform.GetChild(3).GetComponent<BoxCollider>().enabled = ifActive;

        _SpecialLevelSelector_Speed.transform.GetChild(0).GetComponent<UI2DSprite>().material = spawnr._defaultMaterial;
        _SpecialLevelSelector_Speed.transform.GetChild(0).GetComponent<BoxCollider>().enabled = true;

        if (smanager.itemPurchaseStatus[0] > 0)
        {
            _SpecialLevelSelector_Speed.transform.GetChild(1).GetComponent<UI2DSprite>().material = spawnr._defaultMaterial;
            _SpecialLevelSelector_Speed.transform.GetChild(1).GetComponent<BoxCollider>().enabled = true;
        }

        if (smanager.itemPurchaseStatus[0] > 1)
        {
            _SpecialLevelSelector_Speed.transform.GetChild(2).GetComponent<UI2DSprite>().material = spawnr._defaultMaterial;
            _SpecialLevelSelector_Speed.transform.GetChild(2).GetComponent<BoxCollider>().enabled = true;
        }

        if (smanager.itemPurchaseStatus[0] > 2)
        {
            _SpecialLevelSelector_Speed.transform.GetChild(3).GetComponent<UI2DSprite>().material = spawnr._defaultMaterial;
            _SpecialLevelSelector_Speed.transform.GetChild(3).GetComponent<BoxCollider>().enabled = true;
        }

       
        TweenPosition.Begin(_SpecialLevelSelector_Speed, 1, new Vector3(0, -800, 0)).method = UITweener.Method.EaseOut;
        speedCoroutine = StartCoroutine(StartSpeedTimeout());

        _sm.PlaySelectedSound(7);
    }

    private void DisableSpeedSelector()
    {
        _SpecialLevelSelector_Speed.SetActive(false);
    }

    private void DisableSlowSelector()
    {
        _SpecialLevelSelector_Slow.SetActive(false);
    }

    public void HideSpecialSpeedLevelSelector()
    {
        // Slides the selector off-screen only; it stays active.
        TweenPosition.Begin(_SpecialLevelSelector_Speed, 0.2f, new Vector3(0, -1200, 0)).method = UITweener.Method.EaseIn;
    }

    IEnumerator StartSpeedTimeout()
    {
        // Starts the fill shown by Update and, after four seconds of scaled time, applies the
        // default tier unless the round has ended.
        _updateTimer  = true;
        _timerFillAmount = 0f;

        yield return new WaitForSeconds(4f);

        if(!TheGameIsOver)
        {
            StartSpeedAfterTimeout();
        }
    }

    IEnumerator StartSlowTimeout()
    {
        _updateTimer = true;
        _timerFillAmount = 0f;

        yield return new WaitForSeconds(4f);

        if (!TheGameIsOver)
        {
            StartSlowAfterTimeout();
        }
    }

    private void StartSpeedAfterTimeout()
    {
        // Applies the tier equal to the owned speed level: 0 gives 0.75 for 5 s, 1 gives 0.6 for
        // 10 s, 2 gives 0.45 for 15 s, 3 gives 0.35 for 20 s. Item 5 doubles the time, so tier 2
        // lasts 30 s. Achievement 13 unlocks when _speedModifier is above 1 just before the
        // change, and achievement 25 when boost 15 is on.
        _updateTimer = false;

        int _id = 0;
        float _time = 0f;
        float _multiplayer = 0f;

        if (smanager.itemPurchaseStatus[0] >= 0)
        {
            _id = smanager.itemPurchaseStatus[0];
        }

        if(_id == 0)
        {
            _multiplayer = 0.75f;
            _time = 5f;
        }
        if (_id == 1)
        {
            _multiplayer = 0.6f;
            _time = 10f;
        }
        if (_id == 2)
        {
            _multiplayer = 0.45f;
            _time = 15f;
        }
        if (_id == 3)
        {
            _multiplayer = 0.35f;
            _time = 20f;
        }

        if (spawnr._item_5_active)
        {
            _time = _time * 2;
        }

        if (spawnr._speedModifier > 1)
        {
            GetComponent<achievementsManager>().UnlockAchievement(13);
        }

        spawnr.ChangeSpeedModifier(_multiplayer, _time, _id);

        if (spawnr._boost_15)
        {
            GetComponent<achievementsManager>().UnlockAchievement(25);
        }

        HideSpecialSpeedLevelSelector();
    }

    private void StartSlowAfterTimeout()
    {
        // Slow counterpart, keyed on item 1: tier 0 gives 1.5 for 5 s, 1 gives 2 for 8 s, 2 gives
        // 2.5 for 13 s, 3 gives 3 for 15 s. Item 5 doubles the time, so tier 1 gives 2 for 16 s.
        _updateTimer = false;

        int _id = 0;
        float _time = 0f;
        float _multiplayer = 0f;

        if (smanager.itemPurchaseStatus[1] >= 0)
        {
            _id = smanager.itemPurchaseStatus[1];
        }

        if (_id == 0)
        {
            _multiplayer = 1.5f;
            _time = 5f;
        }
        if (_id == 1)
        {
            _multiplayer = 2f;
            _time = 8f;
        }
        if (_id == 2)
        {
            _multiplayer = 2.5f;
            _time = 13f;
        }
        if (_id == 3)
        {
            _multiplayer = 3f;
            _time = 15f;
        }

        if (spawnr._item_5_active)
        {
            _time = _time * 2;
        }

        spawnr.ChangeSpeedModifier(_multiplayer, _time, _id);

        HideSpecialSlowLevelSelector();
    }

    public void StartSpeedBonus(GameObject tierButton)
    {
        // Applies the tier named by the tapped button, using the same table as
        // StartSpeedAfterTimeout. Both timeouts are cancelled first, so the default tier does not
        // follow.
        if(slowCoroutine != null)
        { 
            StopCoroutine(slowCoroutine);
        }

        if (speedCoroutine != null)
        {
            StopCoroutine(speedCoroutine);
        }

        _updateTimer = false;
        

        int _ID = 0;
        int.TryParse(tierButton.name, out _ID);

        float _time = 0f;
        float _multiplayer = 0f;

        if (_ID == 0)
        {
            _multiplayer = 0.75f;
            _time = 5f;
        }
        if (_ID == 1)
        {
            _multiplayer = 0.6f;
            _time = 10f;
        }
        if (_ID == 2)
        {
            _multiplayer = 0.45f;
            _time = 15f;
        }
        if (_ID == 3)
        {
            _multiplayer = 0.35f;
            _time = 20f;
        }

        if (spawnr._item_5_active)
        {
            _time = _time * 2;
        }

        if(spawnr._speedModifier > 1)
        {
            GetComponent<achievementsManager>().UnlockAchievement(13);
        }

        spawnr.ChangeSpeedModifier(_multiplayer, _time, _ID);

        if (spawnr._boost_15)
        {
            GetComponent<achievementsManager>().UnlockAchievement(25);
        }

        HideSpecialSpeedLevelSelector();
    }

    public void ShowSpecialSlowLevelSelector()
    {
        // Slow selector, built like the speed one but keyed on the owned level of item 1; it also
        // cancels any running timeout before starting its own.
        if (smanager.itemPurchaseStatus[1] == 0 || smanager.itemPurchaseStatus[1] == -1)
        {
            StartSlowAfterTimeout();
            return;
        }

        _SpecialLevelSelector_Slow.SetActive(true);
        _updateTimer = false;

        if (slowCoroutine != null)
        {
            StopCoroutine(slowCoroutine);
        }

        if (speedCoroutine != null)
        {
            StopCoroutine(speedCoroutine);
        }


        Material _greyScale = spawnr._GreyScaleMaterial;

        bool ifActive = false;

        _SpecialLevelSelector_Slow.transform.GetChild(1).GetComponent<UI2DSprite>().material = _greyScale;
        _SpecialLevelSelector_Slow.transform.GetChild(3).GetComponent<UI2DSprite>().material = _greyScale;
        _SpecialLevelSelector_Slow.transform.GetChild(2).GetComponent<UI2DSprite>().material = _greyScale;

        _SpecialLevelSelector_Slow.transform.GetChild(1).GetComponent<UI2DSprite>().material = _greyScale;

        _SpecialLevelSelector_Slow.transform.GetChild(1).GetComponent<BoxCollider>().enabled = ifActive;
        _SpecialLevelSelector_Slow.transform.GetChild(2).GetComponent<BoxCollider>().enabled = ifActive;
        _SpecialLevelSelector_Slow.transform.GetChild(3).GetComponent<BoxCollider>().enabled = ifActive;

        _SpecialLevelSelector_Slow.transform.GetChild(0).GetComponent<UI2DSprite>().material = spawnr._defaultMaterial;
        _SpecialLevelSelector_Slow.transform.GetChild(0).GetComponent<BoxCollider>().enabled = true;

        if (smanager.itemPurchaseStatus[1] > 0)
        {
            _SpecialLevelSelector_Slow.transform.GetChild(1).GetComponent<UI2DSprite>().material = spawnr._defaultMaterial;
            _SpecialLevelSelector_Slow.transform.GetChild(1).GetComponent<BoxCollider>().enabled = true;
        }

        if (smanager.itemPurchaseStatus[1] > 1)
        {
            _SpecialLevelSelector_Slow.transform.GetChild(2).GetComponent<UI2DSprite>().material = spawnr._defaultMaterial;
            _SpecialLevelSelector_Slow.transform.GetChild(2).GetComponent<BoxCollider>().enabled = true;
        }

        if (smanager.itemPurchaseStatus[1] > 2)
        {
            _SpecialLevelSelector_Slow.transform.GetChild(3).GetComponent<UI2DSprite>().material = spawnr._defaultMaterial;
            _SpecialLevelSelector_Slow.transform.GetChild(3).GetComponent<BoxCollider>().enabled = true;
        }

        TweenPosition.Begin(_SpecialLevelSelector_Slow, 1, new Vector3(0, -800, 0)).method = UITweener.Method.EaseOut;

        slowCoroutine = StartCoroutine(StartSlowTimeout());

        _sm.PlaySelectedSound(7);
    }

    public void HideSpecialSlowLevelSelector()
    {
        TweenPosition.Begin(_SpecialLevelSelector_Slow, 0.2f, new Vector3(0, -1200, 0)).method = UITweener.Method.EaseIn;
    }

    public void StartSlowBonus(GameObject tierButton)
    {
        // Slow counterpart of StartSpeedBonus: it cancels both timeouts and applies the tapped
        // tier from the slow table.
        if (slowCoroutine != null)
        {
            StopCoroutine(slowCoroutine);
        }

        if (speedCoroutine != null)
        {
            StopCoroutine(speedCoroutine);
        }

        _updateTimer = false;

        int _ID = 0;
        int.TryParse(tierButton.name, out _ID);

        float _time = 0f;
        float _multiplayer = 0f;

        if (_ID == 0)
        {
            _multiplayer = 1.5f;
            _time = 5f;
        }
        if (_ID == 1)
        {
            _multiplayer = 2f;
            _time = 8f;
        }
        if (_ID == 2)
        {
            _multiplayer = 2.5f;
            _time = 13f;
        }
        if (_ID == 3)
        {
            _multiplayer = 3f;
            _time = 15f;
        }

        if (spawnr._item_5_active)
        {
            _time = _time * 2;
        }

        spawnr.ChangeSpeedModifier(_multiplayer, _time, _ID);

        HideSpecialSlowLevelSelector();
    }

    void SetupOptions()
    {
        // Settings run from 0 to 10 and map to volumes in tenths, so 7 gives 0.7 for music and
        // effects.
        _languageLabel.text = Localization.language;
        _musicLabel.text = _music + "";
        GetComponent<AudioSource>().volume = _music / 10;
        _sfxLabel.text = _sfx + "";
        _sm.SetVolume(_sfx / 10);
    }

    public void SwitchLanguage()
    {
        // Only the two listed values toggle; any other language stays as it is and is saved
        // unchanged.
        if (Localization.language == "POLSKI")
        {
            Localization.language = _defaultLanguage = "ENGLISH";   
        }
        else if (Localization.language == "ENGLISH")
        {
            Localization.language = _defaultLanguage = "POLSKI";   
        }

        SetupOptions();
        _lsm.SaveSettings();
    }

    public void SwitchMusicUp()
    {
        // Capped at 10. Playback starts if it had been stopped at 0, and the setting is saved.
        if(_music < 10)
        {
            _music++;
            _musicLabel.text = _music + "";
            GetComponent<AudioSource>().volume = _music / 10;

            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
            }

            _lsm.SaveSettings();
        }
    }

    public void SwitchMusicDown()
    {
        if (_music > 0)
        {
            _music--;
            _musicLabel.text = _music + "";
            GetComponent<AudioSource>().volume = _music / 10;

            // Reaching 0 stops playback rather than playing silently.
            if(_music == 0 && GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Stop();
            }
            _lsm.SaveSettings();
        }
    }

    public void SwitchSFXUp()
    {
        // Capped at 10 like music; the sound manager gets the new tenth-based volume and the
        // setting is saved.
        if (_sfx < 10)
        {
            _sfx++;

            _sm.SetVolume(_sfx / 10);
            _sfxLabel.text = _sfx + "";
            _lsm.SaveSettings();
        }
    }

    public void SwitchSFXDown()
    {
        if (_sfx > 0)
        {
            _sfx--;
            _sm.SetVolume(_sfx / 10);
            _sfxLabel.text = _sfx + "";
            _lsm.SaveSettings();
        }
    }

    public void ToggleHelpOnSummary()
    {
    }

    public string FormatTime(float time)
    {
        // Truncates to whole seconds and prints minutes and seconds with two digits each: 125.9
        // gives "02:05". Minutes do not roll over into hours, so 3725 gives "62:05".
        int intTime = (int)time;
        int minutes = intTime / 60;
        int seconds = intTime % 60;
        return String.Format("{0:00}:{1:00}", minutes, seconds);
    }

    public void UnlockChallenges()
    {
        _challengeProperButton.SetActive(true);
        _challengeLockedButton.SetActive(false);
    }

    public void LockChallenges()
    {
        _challengeProperButton.SetActive(false);
        _challengeLockedButton.SetActive(true);
    }

    public void OpenDebugConsole()
    {
        _debugConsole.SetActive(true);
        TweenPosition.Begin(_debugConsole, 0.2f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseOut;
    }

    public void CloseDebugConsole()
    {
        // Slides the console off-screen; BackToMenu deactivates it.
        TweenPosition.Begin(_debugConsole, 0.2f, new Vector3(1500, 0, 0)).method = UITweener.Method.EaseIn;
    }

    public void CenterForVideo()
    {
    }

    public void ScrollRight()
    {
        // Steps the grid five levels right, using currentLevelInt as the cursor and overwriting
        // it. Past 51 it stops at 51 and hides the right arrow, so 48 goes to 51. Landing exactly
        // on 51 leaves the arrow to Update, which hides it by the child's name.
        RightAnimation();
        _leftButton.SetActive(true);

        int targetLevel = currentLevelInt;
        targetLevel = targetLevel + 5;

        if(targetLevel > 51)
        {
            targetLevel = 51;
            _rightButton.SetActive(false);
        }
        currentLevelInt = targetLevel;
        
        grid.GetComponent<UICenterOnChild>().CenterOn(lmanager.level[targetLevel]);
    }

    public void ScrollLeft()
    {
        // Steps five levels left and stops at 0, hiding the left arrow, so 3 goes to 0.
        LeftAnimation();
        _rightButton.SetActive(true);

        int targetLevel = currentLevelInt;
        targetLevel = targetLevel - 5;

        if (targetLevel < 0)
        {
            _leftButton.SetActive(false);
            targetLevel = 0;
        }
        currentLevelInt = targetLevel;
        grid.GetComponent<UICenterOnChild>().CenterOn(lmanager.level[targetLevel]);
    }

    public void RightAnimation()
    {
        // Dims the arrow to half alpha and fades it back to full over 0.2 s as tap feedback.
        _rightButton.GetComponent<UILabel>().alpha = 0.5f;
        TweenAlpha.Begin(_rightButton, 0.2f, 1f);
    }

    public void LeftAnimation()
    {
        _leftButton.GetComponent<UILabel>().alpha = 0.5f;
        TweenAlpha.Begin(_leftButton, 0.2f, 1f);
    }
}
