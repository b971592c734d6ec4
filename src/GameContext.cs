/*
 * Holds the one shared game state: current theme and stage level, play and tutorial flags,
 * purchase-flow flags, the current stage object and the loaded text data. Construction creates
 * three GameObjects carrying the worker, button controller and audio components, and records
 * whether the platform is Android or iPhone. InitGameContext must run before the other entry
 * points, because it creates the score, text and item data that InitCurrentLanguage, InitIngame
 * and the item lookups read. Three reset methods clear wider and wider sets of fields.
 * RestartStage and NextStage rebuild the stage from the current levels, and Update forwards each
 * frame's delta to it.
 */
using UnityEngine;

public class GameContext
{
    public GameContextWorker gcWorker = null;

    private AudioManager _audio;

    private UIButtonController buttonController;	// 씬의 변화와 버튼의 활성화, 비활성화를 위한 버튼 컨트롤러

    private int _themeLevel = 1;	// 테마종류(봄, 여름...)
    public int stageLevel = 1; // 테마안에 들어있는 레벨(101~106 0xx~0yy)
    private int _layerLevel; // 레이어(한뱡향으로 9개 총 81개의 방이 하나의 레이어이다 4레이어까지 있다)
    private ZoomState _zoom = ZoomState.NoZoom;	// 줌레벨을 정의하는 열거형

    /// <summary>
    /// Starts at 3, and both InitIngame and ResetGameContext put it back to 3.
    /// </summary>
    private int _puzzleCount = 3;	// 힌트로 필요한 퍼즐의 갯수
    GameScore gameScore;

    private bool _eventOnOff; // 게임 내 이벤트 온/오프
    private bool _annBombUse; // 폭탄 사용설명 애니메이션 때문에 사용(폭탄을 사용하면 사용 했다는 bool변수)
    private bool _annBrowse; // 둘러보기 사용설명 애니메이션 때문에 사용(둘러보기를 사용했으면...)
    private bool _talkBubbleOnOff; // 말풍선 온 오프
    private bool _interBubbleOnOff = true; // 아이템 효과연출 컷씬 온오프

    private int _activatedRoomCount; // 만들어지기는 하였으나 아직 방들이 움직이지 않은 상태의 방의 갯수
    private Stage _stage;	// 현제 스테이지 정보(GameField 와 RoomsMove) GameContext 객체는 이 스테이지에 근간하여 만들어진다
    private bool _isGameStart;
    private bool _isPause;
    private bool _notFirst;	// 게임을 추가로 해야하는지 아닌지(더 하면 이 값이 true로 설정됨)
    private bool _nextStageProcess; // 다음 단계의 스테이지로 가는 중이면 true가 되는 bool변수
    private bool _tutorialEnd;

    private bool _touchDevice;

    UITextData uiText; // UI에서 사용되어지는 static text 정보를 담는 DataClass
    public StageName stageName;// 스테이지 이름을 가지고 있는 DataClass
	
	private bool freeCostumeItem;
	
	HeroCostume costume = HeroCostume.DEFAULT;

    // 게임 플레이 진행상황을 저장하는 public 변수(입력-사용자게임시작, 출력-해당 스테이지가 끝났을 때 ScoreManager가 가져다 쓴다)
    private int _playedThemeLevel = 1;
    private int _playedStageLevel = 1;
    public StagePlayingLog playLog = new StagePlayingLog();
    UsableItems usableItems;

    RecomendItem recomenedItemInfo;
    public StageEventData eventData;
    public SlideRooms slideRooms = new SlideRooms();
    public RoomsplayRanking totalRanking = new RoomsplayRanking();
    public StageLanking stageRanking = new StageLanking();
    public IAPItem usedIapItem = IAPItem.NoItem;
    public bool iapEventStart = false;

    bool _cs_notice;
    bool _gms_notice;

    public bool itemFailureNotice = false;
    public bool inGameShopOpened = false;
    public LanguageState currentLanguage;
    public StageEndData endData;

    public BuyProcess ItemBuyProcess = BuyProcess.BUY_UNPROCESSED;

    public bool iapCoinProcess = false;

    public bool AnnRotateRoom = false;

    /// <summary>
    /// Private, so code outside this class reaches the object through GetInstance.
    /// </summary>
    private GameContext()
    {
        GameObject gameContext = new GameObject("GameContextWorker");
        gcWorker = gameContext.AddComponent<GameContextWorker>();

        GameObject uiButtonCOntroller = new GameObject("UIButtonController");
        buttonController = uiButtonCOntroller.AddComponent<UIButtonController>();

        GameObject audio = new GameObject("AudioPlayer");
        _audio = audio.AddComponent<AudioManager>();

        // Only Android and iPhone count as touch devices; every other platform, the editor
        // included, gets false. TouchDevice has no setter, so the value stays fixed for the
        // object's lifetime.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                _touchDevice = true;
                break;
            default:
                _touchDevice = false;
                break;
        }
    }

    public static GameContext GetInstance
    {
        get { return Singleton<GameContext>.GetInstance; }
    }

    /// <summary>
    /// The data objects are created before InitCurrentLanguage runs, because it reads files into
    /// uiText, stageName, eventData and endData and would fail on null ones.
    /// </summary>
    public void InitGameContext()
    {
        recomenedItemInfo = new RecomendItem();
        usableItems = new UsableItems();

        uiText = new UITextData();
        stageName = new StageName();
        eventData = new StageEventData();
        endData = new StageEndData();

        gameScore = new GameScore();

        SaveDataManager saveData = SaveDataManager.GetInstance;

        // The costume comes back from saved data here, but ResetGamePlay and ResetGameContext
        // later set the in-memory copy back to DEFAULT.
        costume = saveData.GetCurrentCostume();

        InitCurrentLanguage();

        SetGameQuality();
    }

	/// <summary>
	/// The narrowest reset: it clears the ranking counters, the levels and the played levels, and
	/// leaves costume, tutorial and purchase flags as they are.
	/// </summary>
	public void ResetPlayedStageInfo() {
        this.totalRanking.UpdateMyClearedStageCount(0);
        this.totalRanking.UpdateMyTotalScore(0);
		
		_themeLevel = 1;
		stageLevel = 1;
		
		_nextStageProcess = false;
		
		_playedThemeLevel = 1;
		_playedStageLevel = 1;
	}

    // 게임이 시작되는 초기 상태를 설정함(이 상태가 된다는 것은 게임을 큰 흐름에서 다시 시작한다는 의미이다)
    // USE_SCENE : MainMenư : newStartButton
	public void ResetGamePlay() // USE_SCENE : MainMenư : newStartButton
    {
        // Besides the levels and ranking counters, a new game also drops the costume, the tutorial
        // flag and all purchase-flow flags. Unlike ResetGameContext, it keeps zoom, layer, stage,
        // pause, notice flags and the play log.
        this.totalRanking.UpdateMyClearedStageCount(0);
        this.totalRanking.UpdateMyTotalScore(0);
        _themeLevel = 1;
        stageLevel = 1;
		costume = HeroCostume.DEFAULT;
        freeCostumeItem = false;
        _nextStageProcess = false;

		_playedThemeLevel = 1;
        _playedStageLevel = 1;
		
		_tutorialEnd = false; // 튜토리얼 준비완료

        iapEventStart = false;
        this.usedIapItem = IAPItem.NoItem;
        itemFailureNotice = false;
        inGameShopOpened = false;
        ItemBuyProcess = BuyProcess.BUY_UNPROCESSED;
        iapCoinProcess = false;
        AnnRotateRoom = false;
    }

    /// <summary>
    /// The widest reset, covering nearly every field. usedIapItem and iapEventStart are still left
    /// alone; only ResetGamePlay clears them. InitGameContext must have run first, because
    /// InitCurrentLanguage reads into the data objects it creates.
    /// </summary>
    public void ResetGameContext()
    {
        buttonController.InitData();
        this.stageRanking.InitData();
        this.totalRanking.InitData();

        _themeLevel = 1;
        stageLevel = 1;
        costume = HeroCostume.DEFAULT;
        freeCostumeItem = false;
        _layerLevel = 0;
        _zoom = ZoomState.NoZoom;
        _puzzleCount = 3;
        _eventOnOff = false;
        _annBombUse = false;
        _annBrowse = false;
        _talkBubbleOnOff = false;
        _interBubbleOnOff = true;
        _activatedRoomCount = 0;
        _stage = null;
        _isGameStart = false;
        _isPause = false;
        _notFirst = false;

        playLog.InitLog();

        _nextStageProcess = false;
        _playedThemeLevel = 1;
        _playedStageLevel = 1;
        _tutorialEnd = false;
        _cs_notice = false;
        _gms_notice = false;
        itemFailureNotice = false;
        inGameShopOpened = false;
        ItemBuyProcess = BuyProcess.BUY_UNPROCESSED;
        iapCoinProcess = false;

        AnnRotateRoom = false;
        InitCurrentLanguage();
        // The scene needs an object named FontFactory with a LocalizeStringData component; Find
        // returns null otherwise and the next lines throw.
        GameObject fontFactory = GameObject.Find("FontFactory");
        LocalizeStringData localizeStrings = fontFactory.GetComponent<LocalizeStringData>();
        localizeStrings.SetFont(currentLanguage);
    }

    private void InitCurrentLanguage()
    {
        SaveDataManager saveData = SaveDataManager.GetInstance;

        currentLanguage = saveData.GetGameLanguage();
        // A saved language of Default means no choice has been stored yet, so one is taken from the
        // system language and saved. Later launches then keep it even if the system language
        // changes.
        if( currentLanguage == LanguageState.Default )
        {
            // Only five system languages are mapped. For example, Chinese gives Chinese_Sim and
            // Spanish falls to English.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French:
                    currentLanguage = LanguageState.French;
                    break;
                case SystemLanguage.German:
                    currentLanguage = LanguageState.German;
                    break;
                case SystemLanguage.Korean:
                    currentLanguage = LanguageState.Korean;
                    break;
		        case SystemLanguage.Japanese:
                    currentLanguage = LanguageState.Japanese;
                    break;
		        case SystemLanguage.Chinese:
                    currentLanguage = LanguageState.Chinese_Sim;
                    break;
                default:
                    currentLanguage = LanguageState.English;
                    break;
            }

            saveData.SetGameLanguage(currentLanguage);
        }
       
        // All four data objects reload on every call, not just the first, so a changed saved
        // language takes effect on the next reset.
        this.UIText.ReadFileManual(currentLanguage);
        this.stageName.ReadFileManual(currentLanguage);
        this.eventData.ReadFileManual(currentLanguage);
        this.endData.ContentOptimizeManual(currentLanguage);
    }

    private void SetGameQuality()
    {
        // Shader LOD is capped at 300 for every device, and the Adreno 220 check below lowers it
        // to 200 for that one GPU name.
        Shader.globalMaximumLOD = 300;
        QualitySettings.maximumLODLevel = 0;
        BlendShapeControl.repeatRating = 0.3333f;

        // 아드레노220을 사용하는 기기에 블렌딩 효과 연출을 대신하는 셰이더 LOD 옵션이다
        if (SystemInfo.graphicsDeviceName == "Adreno (TM) 220")
        {
            Shader.globalMaximumLOD = 200;
        }
    }

    /// <summary>
    /// A per-stage reset that clears pause and start, restores the hint puzzle count and picks the
    /// background music. freeCostumeItem becomes true only here, when a non-default costume is
    /// worn.
    /// </summary>
    public void InitIngame()
    {
        _isPause = false;
        _isGameStart = false;

        _puzzleCount = 3;

        if( costume == HeroCostume.DEFAULT ) {
            freeCostumeItem = false;
        } else {
            freeCostumeItem = true;
        }

        string bgm = string.Empty;
        // Theme 99 shares the spring track with theme 1. Any theme outside 1 to 4 and 99 gets the
        // title track; for example, theme 5 plays "rooms_title".
        switch (ThemeLevel)
        {
            case 1:
            case 99:
                bgm = "Rooms_Spring";
                break;
            case 2:
                bgm = "Rooms_Summer";
                break;
            case 3:
                bgm = "rooms_autumn";
                break;
            case 4:
                bgm = "Rooms_Winter";
                break;
            default:
                bgm = "rooms_title";
                break;
        }
        // gameScore exists only after InitGameContext, so InitIngame must not run before it.
        gameScore.ResetScore();
        Audio.PlayBGM(bgm, true);
    }

    public Stage stage
    {
        get { return _stage; }
        set { this._stage = value; }
    }

    public bool isGameStart
    {
        get { return _isGameStart; }
        set { this._isGameStart = value; }
    }

    /// <summary>
    /// Builds a fresh GameField from the current theme and stage level and resets it. The result is
    /// always true.
    /// </summary>
    public bool RestartStage()
    {
        stage = null;
        stage = new GameField(_themeLevel, stageLevel);
        GameField field = stage as GameField;
        field.ResetGame();
        return true;
    }

    /// <summary>
    /// Does not advance the levels itself. Callers must update ThemeLevel and stageLevel first;
    /// otherwise the same stage is rebuilt.
    /// </summary>
    public void NextStage()
    {
        stage = null;
        stage = new GameField(_themeLevel, stageLevel);


        GameField field = stage as GameField;
        field.ResetGame();
        // Needs a scene object named Gear with an EventManager. Event data is set before the
        // events are reset.
        EventManager eventmanager = GameObject.Find("Gear").GetComponent<EventManager>();
        eventmanager.SetEventData();
        eventmanager.ResetEvent();
    }

    public IAPItem[] GetPlayStageRecomendItem( int theme = 0, int stage = 0 )
    {
        // Current levels are used only when both arguments are 0. For example, (0, 0) looks up the
        // playing stage, while (2, 0) passes theme 2 and stage 0 through unchanged.
        if( theme == 0 && stage == 0 ) {
            theme = this.ThemeLevel;
            stage = this.stageLevel;
        }

        return recomenedItemInfo.GetRecomendItem( theme, stage);
    }
    public IAPItem[] GetPlayStageUsableItem()
    {
        return usableItems.GetRecomendItem( ThemeLevel, stageLevel);
    }

	/// <summary>
	/// Audio state and save data are always written. Rankings are written only for non-guest names,
	/// and the name is uppercased before comparing, so "guest" and "Guest" both skip them.
	/// </summary>
	public void GameSave() {
		_audio.SaveAudioState();
        SaveDataManager saveData = SaveDataManager.GetInstance;
		saveData.Save();
        
        if (saveData.UserName.ToUpper() != "GUEST")
        {
            this.totalRanking.SaveInLocal();
            this.stageRanking.SaveLocal();
        }
	}

    /// <summary>
    /// Pausing sets timeScale to 0, which freezes scaled time. iTween is switched to real time
    /// while paused so its tweens keep animating, and it goes back to scaled time on resume.
    /// </summary>
    public bool IsPause
    {
        get { return _isPause; }
        set
        {
            _isPause = value;
            iTween.Defaults.useRealTime = value;
            if(_isPause == true)
                Time.timeScale = 0;
            else
                Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Passes the caller's delta unchanged to the current stage, guarded by the stage's truth test.
    /// </summary>
    public void Update( float delta )
    {
        if( stage )
            stage.Update( delta );
    }

    public bool InterBubbleOnOff
    {
        get { return _interBubbleOnOff; }
        set { this._interBubbleOnOff = value; }
    }

    public bool TalkBubbleOnOff
    {
        get { return _talkBubbleOnOff; }
        set { _talkBubbleOnOff = value; }
    }

    public ZoomState Zoom
    {
        get { return _zoom; }
        set { _zoom = value; }
    }

    public bool AnnBrowse
    {
        get { return _annBrowse; }
        set { _annBrowse = value; }
    }

    public bool AnnBombUse
    {
        get { return _annBombUse; }
        set { this._annBombUse = value; }
    }

    public bool EventOnOff
    {
        get { return _eventOnOff; }
        set { _eventOnOff = value; }
    }

    /// <summary>
    /// Stored as given, with no range check.
    /// </summary>
    public int PuzzleCount
    {
        get { return _puzzleCount; }
        set { this._puzzleCount = value; }
    }

    /// <summary>
    /// Drives the music choice in InitIngame and the recommended and usable item lookups.
    /// </summary>
    public int ThemeLevel
    {
        get { return _themeLevel; }
        set
        {
            if (_themeLevel != value)
                _themeLevel = value;
        }
    }

    public int ActivatedRoomCount
    {
        get { return _activatedRoomCount; }
        set { this._activatedRoomCount = value; }
    }

    public int LayerLevel
    {
        get { return _layerLevel; }
        set { this._layerLevel = value; }
    }

    public HeroCostume WearsCostume
    {
        get { return costume; }
        set { costume = value; }
    }
    public GameScore GameScore
    {
        get { return gameScore; }
    }

    public bool NextStageProcess
    {
        get { return _nextStageProcess; }
        set { _nextStageProcess = value; }
    }

    /// <summary>
    /// All three reset methods set this back to 1.
    /// </summary>
    public int PlayedThemeLevel
    {
        get { return _playedThemeLevel; }
        set { _playedThemeLevel = value; }
    }

    public int PlayedStageLevel
    {
        get { return _playedStageLevel; }
        set { _playedStageLevel = value; }
    }

    /// <summary>
    /// Only ResetGameContext clears this flag.
    /// </summary>
    public bool NotFirstPlayed
    {
        get { return _notFirst; }
        set { _notFirst = value; }
    }

    public UITextData UIText
    {
        get { return uiText; }
    }

    public AudioManager Audio
    {
        get { return _audio; }
    }

    public bool FreeCostumeItem
    {
        get
        {
            return freeCostumeItem;
        }
        set
        {
            freeCostumeItem = false;
        }
    }

    public UIButtonController UIButtonController
    {
        get { return buttonController; }
    }

    /// <summary>
    /// Only ResetGameContext clears the GMS and CS notice flags.
    /// </summary>
    public bool GMSNotice
    {
        get { return _gms_notice; }
        set { _gms_notice = value; }
    }

    public bool CSNotice
    {
        get { return _cs_notice; }
        set { _cs_notice = value; }
    }

    public bool TouchDevice
    {
        get { return _touchDevice; }
    }

    /// <summary>
    /// Any carrier or local network counts as reachable. Only NotReachable gives false.
    /// </summary>
    public bool IsNetWorkReachable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public bool TutorialEnd
    {
        get
        {
            return _tutorialEnd;
        }
        set
        {
            _tutorialEnd = value;
        }
    }

    public void SetRankingData()
    {
        // Local rankings load only when HubManager reports a guest while the saved name is not
        // "GUEST" in any letter case. This is the same name test GameSave uses before writing
        // them.
        if (HubManager.Instance.IsGuest() && SaveDataManager.GetInstance.UserName.ToUpper() != "GUEST")
        {
            this.totalRanking.LoadInLocal();
            this.stageRanking.LoadLocal();
        }
    }
}
