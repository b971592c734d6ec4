/*
 * Runs the main-menu screens: a SceneState field records which screen is showing, and the click
 * handlers, the Escape key and the notice popups move panels in or out and then update that field.
 * Awake finds the scene objects by name and records the camera's starting zoom. Start gathers the
 * FadeSelf components that ObjectShade needs. Camera zoom runs one step per frame in Update while
 * sceneChangeProcess is set. Most handlers turn UIButtonController off during a change and back on
 * after it, and they return early while the state is NOTICE, so an open notice blocks navigation
 * until something writes another state.
 */
using UnityEngine;
using System;
using System.Collections;

public class ControlUIPanel : MonoBehaviour {
    /// <summary>
    /// NOTICE is not a screen of its own; it marks a popup as open, and most navigation methods
    /// return early while it is set.
    /// </summary>
    public enum SceneState : int {
		MAIN = 0, THEME, SETTING, TROPHY,STAGES, NOTICE, SHOP, LEADERBOARD
	};

	public GameObject[] fireFly;
	RoomsTitle title;
	SettingPanel settingPanel;
	ThemePanel themePanel;
	StageSelectPanel stageSelectPanel;
	GeneralPanel generalPanel;
	AdditionalArt additionalArt;
	ShopPanel shopPanel;
	ThemeSelect themeSelect;
	/// <summary>
	/// Both arrays are indexed with themeNum-1 throughout, so theme numbers run from 1 to 4; a 0 or
	/// a 5 throws IndexOutOfRangeException.
	/// </summary>
	GameObject[] Themes = new GameObject[4];
	GameObject[] ThemeLight = new GameObject[4];
	/// <summary>
	/// Written directly or, through SetStateDelayed, one second later, so for that second it can
	/// still hold the previous screen.
	/// </summary>
	SceneState _state=SceneState.MAIN;
	StageSelectNew selectStage;
	/// <summary>
	/// Set by CameraZoom and cleared by CameraZoomInOut once both size and height reach their
	/// target; ClickBack ignores presses while it is set.
	/// </summary>
	bool sceneChangeProcess = false;
	HeroInMainMenu annMoveInMainMenu = null;
	Camera myCamera = null;
	GameObject fenceLight = null;

	FadeSelf[] sideRFade = null;
	FadeSelf[] sideLFade = null;
	FadeSelf[] treeFade = null;
	GameObject sidr = null;
	GameObject sidl = null;
	GameObject gtree = null;
	UIAnimation backButtonAnimation;
	Vector3 pos_BackBtn = new Vector3 (42.45f,-20f,50f);
	/// <summary>
	/// The zoom-out size and position come from the main camera in Awake; the zoom-in target keeps
	/// that x and z and uses size 110 and height 1.
	/// </summary>
	float cameraZoomOutSize;
	float cameraZoomInSize;
	
	Vector3 cameraZoomOutPos;
	Vector3 cameraZoomInPos;
	
	/// <summary>
	/// True means zoom in and false means zoom out; CameraZoomInOut reads it each frame.
	/// </summary>
	bool zoomInOut;
	public GameObject itemUnlockNotice;
	public GameObject needPuzzleNotice;
	public GameObject stageStartNotice;
	public GameObject comeSoonNotice;
	public GameObject buyCoinNotice;
	public GameObject trophyPanel;
	public LeaderBoard leaderBoard;
	public GameObject highScore;

	// server notice
	public GameObject GMSNotice;
	public GameObject CSNotice;
	public GameObject QuitNotice;
	public GameObject networkNotice;
	public GameObject unServiceNotice;
	public GameObject dataSwitchNotice;
	public GameObject gameCenterButton; // 스테이지 선택창의 게임센터 메달 버튼 -> 튜토리얼 중에는 팝업을 막고 싶어서 그냥 활성화 시킨다.

	// shop
	public GameObject CheckBuyNotice;
	public GameObject ConfirmBuyNotice;

	// notice
	public GameObject QANotice;
	public GameObject InitNotice;

	// invite
	public GameObject InviteNotice;	// 이건 인게임중에도 떠야 하니까 일단 ControlUIPanel 의 자식으로 갖고온다. (btn CheckPopupNotice())

	/// <summary>
	/// The zoom-out values are read before anything moves the camera. InitializeGameObjects must
	/// run before generalPanel.Fade because it is what assigns generalPanel.
	/// </summary>
	void Awake () {
        backButtonAnimation = GameObject.Find("BackButton").GetComponent<UIAnimation>();
		cameraZoomOutSize = Camera.main.orthographicSize;
		cameraZoomInSize = 110f;
		
		cameraZoomOutPos = Camera.main.transform.position;
		cameraZoomInPos = new Vector3(cameraZoomOutPos.x, 1f, cameraZoomOutPos.z);

		InitializeGameObjects ();	
		generalPanel.Fade (true);
        SaveDataManager firsttimerCheck = SaveDataManager.GetInstance;
		// The stored last-run day is compared with today as a yyyyMMdd string, so this runs once
		// per calendar day: a review-offer value of 1 goes back to 0 and the new day is saved.
		if(firsttimerCheck.GetPreviousRunTime() != DateTime.Today.ToString("yyyyMMdd")) {		// 게임을 다시 켰을 때 리뷰 받기 횟수가 충전되도록
			if(firsttimerCheck.GetReviewOffer() == 1) firsttimerCheck.SetReviewOffer(0);
			firsttimerCheck.SetPreviousRunTime();
		}
		GameContext gc = GameContext.GetInstance;
		// The GMS, CS and leaderboard sequence runs here only when not arriving through the
		// next-stage path and when NotFirstPlayed is false.
		if(!gc.NextStageProcess && !GameContext.GetInstance.NotFirstPlayed) {
			OpenInitialNotices();
		}
	}
	/// <summary>
	/// InitRendrer fills the three FadeSelf arrays, so ObjectShade can only be called after Start
	/// has run.
	/// </summary>
	void Start () {
		SaveDataManager sdm = SaveDataManager.GetInstance;
		sdm.LoadGMSData(true);
		sdm.LoadSendFailRankData(true);
		if(annMoveInMainMenu == null) {
			
 			annMoveInMainMenu = GameObject.Find("hero_dark").GetComponent<HeroInMainMenu>();
		}
		InitRendrer();
	}
	/// <summary>
	/// Calling CameraZoomInOut once per frame is what animates a zoom requested with CameraZoom.
	/// </summary>
	void Update () {
		if(sceneChangeProcess) {
			CameraZoomInOut();
		}
		// The Android back key: on the title it opens the quit notice, elsewhere it steps back.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(_state == SceneState.MAIN) PopupQuitNotice();
			else AndroidBack();
		}
	}
	void OnEnable()
	{
	}

	/// <summary>
	/// If the current theme is not open yet, ActivateNeedNotice sets NOTICE right away, and the
	/// delayed THEME write then replaces it one second later.
	/// </summary>
	void MainToThemeSelect () {
		GameContext gc = GameContext.GetInstance;
        if (_state == SceneState.NOTICE || !gc.UIButtonController.ButtonEnabled) return;
        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);

		SaveDataManager sdm = SaveDataManager.GetInstance;
		if(sdm.GetThemeOpen(gc.ThemeLevel) == 0) {
			ActivateNeedNotice(true);
		}
		generalPanel.MoveIn ();
		themePanel.MoveIn ();
		themePanel.ActiveateBottomThemeButton(gc.ThemeLevel);
		StartCoroutine(SetStateDelayed(SceneState.THEME));
		title.SetMainMenuUI ();
        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);

		GalrarexWrapper.NewsBanner2Hide();
	}
	void MainToSetting () {
		GameContext gc = GameContext.GetInstance;
        if (_state == SceneState.NOTICE || !gc.UIButtonController.ButtonEnabled) return;
        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);

		settingPanel.gameObject.SetActive (true);
		generalPanel.MoveInByName ("Back");
		title.SetMainMenuUI ();
		settingPanel.SetSettingMenu ();
		_state = SceneState.SETTING;
        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);

	}
	void MainToTrophy () {
		GameContext gc = GameContext.GetInstance;
        if (_state == SceneState.NOTICE || !gc.UIButtonController.ButtonEnabled) return;
        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);
		
		trophyPanel.SetActive (true);
		generalPanel.MoveInByName ("Back");
		title.SetMainMenuUI ();
		_state = SceneState.TROPHY;
        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);

	}
	/// <summary>
	/// A null button means a call from code (OpenLeaderBoard) and not a click, so the buttons are
	/// forced on first and the ButtonEnabled guard below can pass.
	/// </summary>
	void MainToLeaderBoard(GameObject btn) {
		GameContext gc = GameContext.GetInstance;
		if(btn == null) {
			gc.UIButtonController.SetEnabledTrue();
		}
		if(_state == SceneState.NOTICE || !gc.UIButtonController.ButtonEnabled) return;
		gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);


		leaderBoard.ActiveLeaderBoard();
		_state = SceneState.LEADERBOARD;
		title.gameObject.SetActive(false);
		gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);

	}
    
	/// <summary>
	/// Undoes entering a stage list: it hides all four layer arrows, zooms the camera back out and
	/// fades the theme out. After that it restores the shading, turns the fireflies on and makes
	/// the themes glow again.
	/// </summary>
	void StageToTheme () {
		if(_state == SceneState.NOTICE) return;
		GameContext gc = GameContext.GetInstance;
		annMoveInMainMenu.ResetAnnePosition ();
		generalPanel.MoveInByName ("Shop");
		stageSelectPanel.MoveOutByName ("NextLayer");
		stageSelectPanel.MoveOutByName ("PrevLayer");
		stageSelectPanel.MoveOutByName ("BotNextLayer");
		stageSelectPanel.MoveOutByName ("BotPrevLayer");
		selectStage.DropDownSelectStage (gc.LayerLevel);
		themePanel.MoveIn ();
		CameraZoom (false);
		gc.Audio.PlaySound ("snd_MainUI_exit");	
		SetThemeFade (gc.ThemeLevel, false);	
		SetSceneState (SceneState.THEME);
		ObjectShade (false);
		ChangeFireFly (true);
		additionalArt.CatFade(gc.ThemeLevel, false);
		themeSelect.ThemeGlows ();
	}
	/// <summary>
	/// The per-state cleanup must run before _state is overwritten at the end. If the invite notice
	/// is open on the leaderboard, it returns at once and leaves everything unchanged.
	/// </summary>
	void BackToMain () {
		GameContext gc = GameContext.GetInstance;
		if(_state == SceneState.NOTICE) return;
		if(_state == SceneState.TROPHY) {
			trophyPanel.SetActive(false);
		}
		if(_state == SceneState.LEADERBOARD) {
			if(InviteNotice.activeSelf) {	// 초대하기 화면에서는 메인으로 돌아가지 않게
				return;
			}
			leaderBoard.DeactiveLeaderBoard();
		}
		title.gameObject.SetActive(true);
		title.MoveIn();
		// Server notices are replayed only when leaving the theme screen, and only with the
		// network reachable on a touch device.
		if(_state == SceneState.THEME && gc.IsNetWorkReachable() && gc.TouchDevice) {
			OpenServerNotices ();
		}
		gc.NextStageProcess = false;
		generalPanel.MoveOut ();
		// Passing false hides the puzzle notice only if it is showing.
		ActivateNeedNotice (false);
		themePanel.MoveOut ();
        _state = SceneState.MAIN;
	}

	void SettingToMain () {
		if(_state == SceneState.NOTICE) return;
		generalPanel.MoveOutByName ("Back");
		settingPanel.RemoveSettingMenu ();
		title.gameObject.SetActive(true);
		title.MoveIn ();
		settingPanel.DisablePanel ();
        _state = SceneState.MAIN;
	}
	/// <summary>
	/// A previous state of THEME or MAIN both lead back to the theme screen, and STAGES leads back
	/// to the stage list. Any other previous state only closes nothing and resets the hero's
	/// costume.
	/// </summary>
	void BackFromShop () {
		if(shopPanel.GetPreviousSceneState() == SceneState.THEME || shopPanel.GetPreviousSceneState() == SceneState.MAIN) {
			shopPanel.CloseShopByName(shopPanel.GetShopState());
			shopPanel.SetPreviousSceneState(SceneState.THEME);
			themePanel.MoveIn();
			SaveDataManager sdm = SaveDataManager.GetInstance;
			GameContext gc = GameContext.GetInstance;
			generalPanel.MoveInByName("Shop");
			SetSceneState(SceneState.THEME);
			if(sdm.GetThemeOpen(gc.ThemeLevel) == 0) {
				ActivateNeedNotice(true);
			}
		}	
		else if(shopPanel.GetPreviousSceneState() == SceneState.STAGES) {
			shopPanel.CloseShopByName(shopPanel.GetShopState());
			shopPanel.SetPreviousSceneState(SceneState.STAGES);
			SetSceneState(SceneState.STAGES);
			themePanel.MoveOut();
			generalPanel.MoveInByName("Shop");
			stageSelectPanel.MoveIn();
		}
		HeroInMainMenu heroInMainMenu = GameObject.Find ("hero_dark").GetComponent<HeroInMainMenu> ();
		heroInMainMenu.SetCostume (false);
	}
    /// <summary>
    /// Sends the back press to the handler for the current screen. It does nothing on MAIN, where
    /// the quit notice comes from Update instead.
    /// </summary>
    void ClickBack() {
        GameContext gc = GameContext.GetInstance;
        if (sceneChangeProcess || _state == SceneState.NOTICE || !gc.UIButtonController.ButtonEnabled) return;
        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);

        switch(_state) {
            // The MAIN case breaks at once; the quit notice opens from Update on Escape, not from
            // here.
            case SceneState.MAIN: break;    // QuitNotice는 감싸지도 않은 button의 컴포넌트로 체크하도록...
			case SceneState.SETTING: SettingToMain(); break;
			
			case SceneState.THEME:
			case SceneState.TROPHY:
			case SceneState.LEADERBOARD: BackToMain(); break;
			
			case SceneState.STAGES: StageToTheme(); break;
			case SceneState.SHOP: BackFromShop(); break;
		}
        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);

    }
	public void MoveInShopButton() {
		generalPanel.MoveInByName ("Shop");
	}
	public void MoveOutShopButton() {
		generalPanel.MoveOutByName ("Shop");
	}
	public void PopInviteNotice(bool onoff) {
		InviteNotice.SetActive(onoff);
	}
	/// <summary>
	/// Works like MainToThemeSelect but reads PlayedThemeLevel, and it does not check or lock
	/// UIButtonController.
	/// </summary>
	public void GoToTheme() {		// 상점에서 스테이지 선택으로 넘어갈 때 추천아이템 구매하고 바로 넘어가는 경우 메인메뉴를 거쳐서 넘어가진 않는다.
		GameContext gc = GameContext.GetInstance;
		SaveDataManager sdm = SaveDataManager.GetInstance;
		if(sdm.GetThemeOpen(gc.PlayedThemeLevel) == 0) {
			ActivateNeedNotice(true);
		}
		generalPanel.MoveInforNextTheme();
		themePanel.MoveIn ();
		StartCoroutine(SetStateDelayed(SceneState.THEME));
		title.SetMainMenuUI ();
	}
	public void MoveInBackBtn() {
	}
	public void MoveOutBackBtn() {
	}
	/// <summary>
	/// Sets NOTICE, which blocks ClickBack and the main-menu handlers until another method writes a
	/// new state.
	/// </summary>
	public void OpenInitNotice()
	{
		InitNotice.SetActive(true);
		_state = SceneState.NOTICE;
		MoveOutBackBtn();
	}

	public void OpenQANotice()
	{
		QANotice.SetActive(true);
		_state = SceneState.NOTICE;
		MoveOutBackBtn();
	}
	public void OpenCheckBuyNotice()
	{
		CheckBuyNotice.SetActive(true);
		_state = SceneState.NOTICE;
		MoveOutBackBtn();
	}
	public void OpenConfirmBuyNotice()
	{
		ConfirmBuyNotice.SetActive(true);
		_state = SceneState.NOTICE;
		MoveOutBackBtn();
	}
	public void SetPrevStateForShop(SceneState state)
	{
		shopPanel.SetPreviousSceneState(state);
	}
	public void OpenItemShop(IAPItem recommendItem = IAPItem.NoItem)
	{
		shopPanel.OpenItemShop(recommendItem);
	}
	/// <summary>
	/// Unlike the Open…Notice methods, the three Popup…Notice methods that follow leave _state
	/// unchanged.
	/// </summary>
	public void PopupDataSwitchNotice()
	{
		dataSwitchNotice.SetActive(true);
		MoveOutBackBtn();
	}
	public void PopupUnServiceNotice()
	{
		unServiceNotice.SetActive(true);
		MoveOutBackBtn();
	}
	public void PopupNetworkNotice()
	{
		networkNotice.SetActive(true);
		MoveOutBackBtn();
	}
	/// <summary>
	/// The save-notice path skips the button lock and the title menu change and only shows the
	/// popup.
	/// </summary>
	public void PopupQuitNotice(bool isSaveNotice = false)
	{	
		if(isSaveNotice) {
			QuitNotice.SetActive(true);
			MoveOutBackBtn();
		}
		else {
			GameContext gc = GameContext.GetInstance;
			if(!gc.UIButtonController.ButtonEnabled) return;
			gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);
			title.SetMainMenuUI();
			
			QuitNotice.SetActive(true);
			MoveOutBackBtn();
			gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);

		}
	}
	/// <summary>
	/// Returns to MAIN and shows the title again.
	/// </summary>
	public void DePopQuitNotice()
	{
		SetSceneState(SceneState.MAIN);
		title.gameObject.SetActive(true);
		title.MoveIn();
		MoveInBackBtn();
		QuitNotice.SetActive(false);
	}
	public void PopupCoinNotice(bool onoff)
	{
		if(onoff) MoveOutBackBtn();
		else MoveInBackBtn();
		buyCoinNotice.SetActive(onoff);
	}

	/// <summary>
	/// Closing always returns to SHOP, so this expects to be opened from the shop.
	/// </summary>
	public void PopupComeSoon(bool onoff)
	{
		if(onoff) {
			MoveOutBackBtn();
			SetSceneState(SceneState.NOTICE);
		}
		else {
			MoveInBackBtn();
			SetSceneState(SceneState.SHOP);
		}
		comeSoonNotice.SetActive(onoff);
	}
	public void ComeSoonSetDialogBox(IAPItem item)
	{
		comeSoonNotice.GetComponent<ComeSoonNotice>().SetDialogBox(item);
	}
	public void ComeSoonSetDialogBox(HeroCostume costume)
	{
		comeSoonNotice.GetComponent<ComeSoonNotice>().SetDialogBox(costume);
	}
	public void ComeSoonConfirm()
	{
		comeSoonNotice.GetComponent<ComeSoonNotice>().ClickConfirm();
		MoveInBackBtn();
	}

	/// <summary>
	/// Closing goes back to the stage list: it writes STAGES, restarts stage selection and shows
	/// the arrows for the current layer. The shop glows only when the player has at least 25 coins,
	/// so 24 coins gives no glow and 25 does. The high-score object is shown and hidden together
	/// with the notice.
	/// </summary>
	public void PopupStartNotice(bool onoff)
	{
		if(onoff)
		{	
			MoveOutBackBtn();
			SetSceneState(SceneState.NOTICE);
			MoveOutUpperLayerButtons();
			generalPanel.SetShopGlows(false);
		}
		else
		{
			MoveInBackBtn();
			SetSceneState(SceneState.STAGES);
			GameObject.Find("Stages").GetComponent<StageSelectNew>().InitSelectionProcess();
			MoveInLayerButtons(GameContext.GetInstance.LayerLevel);
			if(SaveDataManager.GetInstance.GetCoinNumber() >= 25) {
				generalPanel.SetShopGlows (true);			
			}
			else {
				generalPanel.SetShopGlows (false);
			}
		}
		stageStartNotice.SetActive(onoff);
		highScore.SetActive(onoff);
	}
	public void SetPuzzleInStartNotice(int theme, int stage)
	{
		stageStartNotice.GetComponent<StageStartNotice>().SetPuzzles(theme, stage);
	}
	public void SetRecommendItems(int theme, int stage)
	{
		stageStartNotice.GetComponent<StageStartNotice>().SetRecommendItems(theme, stage);
	}

	/// <summary>
	/// Passing false delays the write by one second through SetStateDelayed.
	/// </summary>
	public void SetSceneState(SceneState state, bool immediate = true) {	//immediate는 게임 씬에서 화살표와 겹쳤을 시 활성화되는 현상 방지
		if(immediate) _state = state;
		else StartCoroutine(SetStateDelayed(state));
	}
	public SceneState GetSceneState () {
		return _state;
	}

	/// <summary>
	/// Only sets flags; the camera then moves a step per frame in Update.
	/// </summary>
	public void CameraZoom(bool zoomin) {
		sceneChangeProcess = true;
		zoomInOut = zoomin;
	}
	
	/// <summary>
	/// Takes a 1-based theme number, so GetTheme(1) returns Themes[0].
	/// </summary>
	public GameObject GetTheme (int themeNum) {
		return Themes [themeNum - 1];
	}
	/// <summary>
	/// Passing true means going into a theme: its material fades in, the surroundings are shaded
	/// and the theme light goes off. Fireflies go off in both directions, and StageToTheme turns
	/// them back on afterwards.
	/// </summary>
	public void SetThemeFade (int themenum, bool fadein) {
		StartCoroutine (ChangeFade (themenum, fadein));
		ObjectShade (fadein);
		SetThemeLight (themenum, !fadein);
		ChangeFireFly (false);
	}
	/// <summary>
	/// LayerLevel is written at once, while the _Floor shader value animates over the following
	/// frames.
	/// </summary>
	public void SetLayerChange (int themeNum, int layerNum) {
		GameContext.GetInstance.LayerLevel = layerNum;
		StartCoroutine(ChangeLayer (themeNum, layerNum));
	}
	public void SetThemeLight (int themeNum, bool onoff) {
		ThemeLight [themeNum - 1].SetActive (onoff);
	}
	public void MoveOutLayerButtons() {
		stageSelectPanel.MoveOutByName ("NextLayer");
		stageSelectPanel.MoveOutByName ("PrevLayer");
		stageSelectPanel.MoveOutByName ("BotNextLayer");
		stageSelectPanel.MoveOutByName ("BotPrevLayer");
	}
	public void MoveOutUpperLayerButtons() {
		stageSelectPanel.MoveOutByName ("NextLayer");
		stageSelectPanel.MoveOutByName ("PrevLayer");
	}
	public void MoveInUpperLayerButtons() {
		stageSelectPanel.MoveInByName ("NextLayer");
		stageSelectPanel.MoveInByName ("PrevLayer");
	}
	/// <summary>
	/// For layers 0 and 1 only Next is shown, and for layer 2 only Prev. Any other layer leaves the
	/// upper arrows as they were, while the bottom arrows are always moved in.
	/// </summary>
	public void MoveInLayerButtons(int layerNum) {
		switch(layerNum) {
			case 0:
			case 1:
				stageSelectPanel.MoveInByName ("NextLayer");
				stageSelectPanel.MoveOutByName ("PrevLayer");
				break;

			case 2:
				stageSelectPanel.MoveInByName ("PrevLayer");
				stageSelectPanel.MoveOutByName ("NextLayer");
				break;

		}
		stageSelectPanel.MoveInByName ("BotNextLayer");
		stageSelectPanel.MoveInByName ("BotPrevLayer");

		stageSelectPanel.InitSelectedLayerImage(layerNum);
	}
	/// <summary>
	/// Turning the notice on sets NOTICE. Turning it off does not restore _state, so the caller
	/// must write a new state.
	/// </summary>
	public void ActivateNeedNotice (bool onoff) {
		if (!onoff) {
			if(needPuzzleNotice.activeSelf == true) {
				needPuzzleNotice.GetComponent<NeedNotice>().DisableNeedNotice(false);
				MoveInBackBtn();
			}
		}
		else {
			MoveOutBackBtn();
			needPuzzleNotice.SetActive(true);
			_state = SceneState.NOTICE;
		}
	}
	public void OpenGMSNotice() {
		GMSNotice.SetActive (true);
	}
	public void OpenCSNotice() {
		CSNotice.SetActive(true);
	}
	/// <summary>
	/// LEADERBOARD is written before MainToLeaderBoard runs; the ServerNotices and Notices
	/// coroutines wait on that state.
	/// </summary>
	public void OpenLeaderBoard() {
		SetSceneState(SceneState.LEADERBOARD);
		MainToLeaderBoard(null);
	}

	/// <summary>
	/// On the leaderboard, an open invite-friend page is closed through its Confirm method instead
	/// of leaving the leaderboard; every other state goes through ClickBack.
	/// </summary>
	public void AndroidBack() {
		if(_state == SceneState.LEADERBOARD) {
			GameContext gc = GameContext.GetInstance;
			if(!gc.UIButtonController.ButtonEnabled) return;
			gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);


			if(leaderBoard.inviteFriend.activeSelf) { 	// 친구 초대페이지의 back button이 자연스럽게
				leaderBoard.inviteFriend.GetComponent<InviteFriend>().Confirm ();
			}
			else {
				BackToMain();
			}
			gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);

		}
		else ClickBack ();
	}
	
	// 포스팅 공지 : LEADER_BOARD 때 보류, 스테이지 메뉴 들어갔을 때로 이동시킴
	public void OpenServerNotices() {
		GameContext gc = GameContext.GetInstance;
		gc.GMSNotice = false;
		gc.CSNotice = false;
		StartCoroutine(ServerNotices());
	}

	// 게임을 nextStageProcess로 깼거나, 그 전 스테이지를 클리어해서 테마가 바뀌었을 때 bool 값을 이용해서 이 함수를  호출시키고 callback으로 스테이지 페이지를 호출 시킨다.
	public void OpenInviteFriendAtStageSelect() {
		leaderBoard.inviteFriend.SetActive(true);
		leaderBoard.OpenFromStages(true);
		PopupStartNotice(false);	// ControlUIPanel 에서..
		
	}
	public void MoveCoinBoard(bool inout) {
		if(inout) {
			generalPanel.MoveInByName("PuzzleBoard");
			generalPanel.MoveInByName("CoinBoard");
		}
		else {
			generalPanel.MoveOutByName("PuzzleBoard");
			generalPanel.MoveOutByName("CoinBoard");
		}
	}
	void OpenInitialNotices() {
		StartCoroutine (Notices ());
	}
	/// <summary>
	/// Looks the objects up by name; if any is missing from the scene, GetComponentsInChildren
	/// throws NullReferenceException.
	/// </summary>
	void InitRendrer() {
		sidl = GameObject.Find ("MainMenu_sideL");
		sidr = GameObject.Find ("MainMenu_sideR");
		gtree = GameObject.Find ("Tree");

		sideLFade = sidl.GetComponentsInChildren<FadeSelf> ();
		sideRFade = sidr.GetComponentsInChildren<FadeSelf> ();
		treeFade = gtree.GetComponentsInChildren<FadeSelf> ();
	}
	/// <summary>
	/// Every FadeSelf in both sides and the tree gets the same value, and the fence light is set to
	/// the opposite: shaded means the light is off.
	/// </summary>
	void ObjectShade(bool fade) {
		foreach(FadeSelf material in sideLFade) {
			material.Fade(fade);
		}
		foreach(FadeSelf material in sideRFade) {
			material.Fade(fade);
		}
		foreach(FadeSelf material in treeFade) {
			material.Fade(fade);
		}
		SetFenceLight(fade);
	}
	void SetFenceLight(bool onoff) {
		fenceLight.SetActive(!onoff);
	}
	/// <summary>
	/// Needs at least two entries in fireFly. The particle emission is 3 when on and 0 when off.
	/// </summary>
	void ChangeFireFly(bool onoff) {
		ParticleSystem fly1 = fireFly [0].GetComponent<ParticleSystem> ();
		ParticleSystem fly2 = fireFly [1].GetComponent<ParticleSystem> ();
		if (onoff) {
			fly1.emissionRate = 3;
			fly2.emissionRate= 3;
		} else {
			fly1.emissionRate = 0;
			fly2.emissionRate= 0;
		}
		
	}
	/// <summary>
	/// Every lookup is by object name, and each theme's plane_glow renderer starts disabled. The
	/// shop panel is the only object taken from this object's children and not by name.
	/// </summary>
	void InitializeGameObjects () {
		selectStage = GameObject.Find ("Stages").GetComponent<StageSelectNew>();
		Themes [0] = GameObject.Find ("Theme01_exterior");
		Themes [0].transform.Find("plane_glow").renderer.enabled = false;
		ThemeLight [0] = Themes [0].transform.Find ("Theme01_light").gameObject;
		Themes [1] = GameObject.Find ("Theme02_exterior");
		Themes [1].transform.Find("plane_glow").renderer.enabled = false;
		ThemeLight [1] = Themes [1].transform.Find ("Theme02_light").gameObject;
		Themes [2] = GameObject.Find ("Theme03_exterior");
		Themes [2].transform.Find("plane_glow").renderer.enabled = false;
		ThemeLight [2] = Themes [2].transform.Find ("Theme03_light").gameObject;
		Themes [3] = GameObject.Find ("Theme04_exterior");
		Themes [3].transform.Find("plane_glow").renderer.enabled = false;
		ThemeLight [3] = Themes [3].transform.Find ("Theme04_light").gameObject;
		title = GameObject.Find ("TitlePanel").GetComponent<RoomsTitle> ();
		settingPanel = GameObject.Find ("SettingPanel").GetComponent<SettingPanel> ();
		settingPanel.gameObject.SetActive (false);
		themePanel = GameObject.Find ("ThemePanel").GetComponent<ThemePanel> ();
		stageSelectPanel = GameObject.Find ("StageSelectPanel").GetComponent<StageSelectPanel> ();
		generalPanel = GameObject.Find ("GeneralPanel").GetComponent<GeneralPanel> ();
		additionalArt = GameObject.Find ("Additional_Art").GetComponent<AdditionalArt> ();
		shopPanel = transform.GetComponentInChildren<ShopPanel> ();
		myCamera = Camera.mainCamera;
		fenceLight = GameObject.Find ("fence_light");
		themeSelect = GameObject.Find ("Mansions").GetComponent<ThemeSelect> ();

	}
	/// <summary>
	/// Each frame moves the camera toward its target by 2.5 in size and 1 in height. Starting from
	/// size 160 and height 21, zooming in needs 20 frames for each. Size is set exactly to the
	/// target at the end, but height stops at the first value past the target, so a start of 21.5
	/// ends at 0.5. The camera's x and z are set to the zoom-in x and z each step.
	/// </summary>
	void CameraZoomInOut() {
		bool sizeChanged = false;
		bool posChanged = false;

		if(zoomInOut) {
			if(myCamera.orthographicSize > cameraZoomInSize) {
				myCamera.orthographicSize -= 2.5f;
			}
			else sizeChanged = true;

			if(myCamera.transform.position.y > cameraZoomInPos.y) {
				myCamera.transform.position = new Vector3(cameraZoomInPos.x,
				                                          myCamera.transform.position.y-1f,
				                                          cameraZoomInPos.z);
			}
			else posChanged = true;

			// Returns until both size and height have arrived, so sceneChangeProcess stays set
			// until the slower one finishes.
			if(!sizeChanged || !posChanged) return;
			myCamera.orthographicSize = cameraZoomInSize;
		}
		else {
			if(myCamera.orthographicSize < cameraZoomOutSize) {
				myCamera.orthographicSize += 2.5f;
			}
			else sizeChanged = true;

			if(myCamera.transform.position.y < cameraZoomOutPos.y) {
				myCamera.transform.position = new Vector3(cameraZoomInPos.x,
				                                          myCamera.transform.position.y+1f,
				                                          cameraZoomInPos.z);
			}
			else posChanged = true;
			
			if(!sizeChanged || !posChanged) return;
			myCamera.orthographicSize = cameraZoomOutSize;
		}

		sceneChangeProcess = false;
	}
	/// <summary>
	/// Runs the notices in order: GMS, waiting for gc.GMSNotice; then CS only when the gift list is
	/// not empty, otherwise its flag is set true directly; then the leaderboard, waiting until the
	/// state leaves LEADERBOARD. At the end it shows the title and writes MAIN.
	/// </summary>
	IEnumerator ServerNotices() {	
		GameContext gc = GameContext.GetInstance;
		SaveDataManager sdm = SaveDataManager.GetInstance;
		title.gameObject.SetActive(false);
		OpenGMSNotice ();	// 여기에 점검 체크
		while (!gc.GMSNotice) {
			yield return 0;
		}
		// The extra frame between steps lets each notice close before the next one opens.
		yield return 0;
		if(sdm.GMS_GetGiftList().Count > 0) {
			OpenCSNotice ();
			while (!gc.CSNotice) {
				yield return 0;
			}
		}
		else {
			gc.CSNotice = true;
		}
		yield return 0;			
		OpenLeaderBoard();
		while(GetSceneState() == SceneState.LEADERBOARD) {
			yield return 0;
		}
		title.gameObject.SetActive(true);
		_state = SceneState.MAIN;
	}

	/// <summary>
	/// The same sequence as ServerNotices, except that the leaderboard is skipped when
	/// NextStageProcess is set, and _state is not written at the end.
	/// </summary>
	IEnumerator Notices()	// 여기에 점검 체크
	{
		GameContext gc = GameContext.GetInstance;
		SaveDataManager sdm = SaveDataManager.GetInstance;
		title.gameObject.SetActive(false);
		OpenGMSNotice ();
		while (!gc.GMSNotice) {
			yield return 0;
		}
		yield return 0;		
		if(sdm.GMS_GetGiftList().Count > 0) {
			OpenCSNotice ();
			while (!gc.CSNotice) {
				yield return 0;
			}
		}
		else {
			gc.CSNotice = true;
		}
		yield return 0;

		if (!gc.NextStageProcess) {
			print ("NextStageProcess ");

			OpenLeaderBoard ();
			while (GetSceneState () == SceneState.LEADERBOARD) {
				yield return 0;
			}
		} 
		title.gameObject.SetActive (true);
	}

	/// <summary>
	/// Waits one second and then writes the state; MainToThemeSelect, GoToTheme and
	/// SetSceneState(…, false) use this.
	/// </summary>
	IEnumerator SetStateDelayed(SceneState state) {
		yield return new WaitForSeconds(1.0f);
		_state = state;
		yield return 0;

	}


	IEnumerator CameraSizeChange(bool zoomIn) {
		if (zoomIn) {
			while (myCamera.orthographicSize > 110) {
				myCamera.orthographicSize -= 2.5f;
				yield return 0;
			}
			myCamera.orthographicSize = 110;
		} else {
			while (myCamera.orthographicSize < 160) {
				myCamera.orthographicSize += 2.5f;
				yield return 0;
			}
			myCamera.orthographicSize = 160;
		}

		sceneChangeProcess = false;

		yield return 0;
	}


	IEnumerator CameraPositionFix(bool zoomIn) {
		if (zoomIn) {
			while (myCamera.transform.position.y > 1) {
				myCamera.transform.position = new Vector3(myCamera.transform.position.x, 
				                                          myCamera.transform.position.y -1, 
				                                          myCamera.transform.position.z);
				yield return 0;
			}
		} else {
			while (myCamera.transform.position.y < 21) {
				myCamera.transform.position = new Vector3(myCamera.transform.position.x, 
				                                          myCamera.transform.position.y +1, 
				                                          myCamera.transform.position.z);
				yield return 0;
			}
		}
		yield return 0;
	}


	/// <summary>
	/// Steps the material's _Fade value by 0.12 per frame and then sets it exactly to the end
	/// value. Going from 1 to 0 takes nine steps (1, 0.88 … 0.04, then −0.08), after which 0 is
	/// written.
	/// </summary>
	IEnumerator ChangeFade (int theme, bool insideTheme) {
		Material fadeMaterial = Themes [theme-1].renderer.material;

		float fadeValue = fadeMaterial.GetFloat ("_Fade");
		if (!insideTheme) {		
			while(fadeValue > 0) {
				fadeValue -= 0.12f;			
				fadeMaterial.SetFloat ("_Fade", fadeValue);	
				yield return 0;
			}
			fadeMaterial.SetFloat ("_Fade", 0);	
		} else {		
			while(fadeValue < 1) {
				fadeValue += 0.12f;
				Themes[theme-1].renderer.material.SetFloat ("_Fade", fadeValue);
				yield return 0;
			}
			fadeMaterial.SetFloat ("_Fade", 1);
		}

		fadeMaterial = null;
		yield return 0;		
	}

	/// <summary>
	/// Layer 1 drives _Floor down to 0, and any other layer drives it up to 1, with the same 0.12
	/// step per frame and an exact final value.
	/// </summary>
	IEnumerator ChangeLayer (int theme, int layerLevel) {
		
		if (layerLevel == 1) {
			while (Themes[theme-1].renderer.material.GetFloat("_Floor") > 0) {
				float floor = Themes [theme - 1].renderer.material.GetFloat ("_Floor");
				Themes [theme - 1].renderer.material.SetFloat ("_Floor", floor - 0.12f);

				yield return 0;
			}
			Themes[theme-1].renderer.material.SetFloat ("_Floor", 0);
		}
		else {
			while (Themes[theme-1].renderer.material.GetFloat("_Floor") < 1) {
				float floor = Themes [theme - 1].renderer.material.GetFloat ("_Floor");
				Themes [theme - 1].renderer.material.SetFloat ("_Floor", floor + 0.12f);

				yield return 0;
			}
			Themes[theme-1].renderer.material.SetFloat ("_Floor", 1);
		}
		yield return 0;
	}
}
