/*
 * Drives a settings menu whose buttons are looked up by name on Awake; each one's animation, icon
 * sprite and label are cached, the labels get localized text, and the toggle icons are set from
 * the current mute and push states. Click handlers flip the music, sound-effect and push toggles,
 * cycle the display language and open notices. Save and load are gated by a shared button lock
 * plus network and guest checks, then pass through a confirm notice. UploadNotice and
 * DownloadNotice start coroutines that poll HubManager status flags once per frame until they
 * leave 0. PopNotice blocks the menu's colliders while a notice is up, DepopNotice restores them,
 * and SetSettingMenu and RemoveSettingMenu slide the buttons in and out.
 */
using UnityEngine;
using System.Collections;

public class SettingPanel : MonoBehaviour
{
	/// <summary>
	/// Found by name in InitializeValues; every notice this panel shows is opened through it, so it
	/// must be set before any click handler runs.
	/// </summary>
	ControlUIPanel cUIPanel;

	/*Set.Icon*/
	UISprite sprite_Music; UISprite sprite_SE; UISprite sprite_Push;
	/*Set.Scene*/
	UIAnimation ani_set_Push,  
				ani_set_Music, ani_set_SE, 	ani_set_Language;
	/// <summary>
	/// Labels are children of their buttons; PopNotice and DepopNotice reach each button's collider
	/// through the label's parent transform.
	/// </summary>
	UILabel 	musicBox, 	   seBox, 		pushBox, 	languageBox;
	/*Set.Notice*/
	UIAnimation ani_set_Save,  ani_set_Load;
	UILabel 	saveBox, 	   loadBox;
	/*Set.Global*/
	UIAnimation ani_set_Init,  ani_set_Logout; 
	UILabel 	initBox, 	   logoutBox;
	/*Info*/
	UIAnimation ani_set_QA,    ani_set_Terms, 	ani_set_Credit; 
	UILabel 	qaBox, 		   termsBox, 		creditBox;
				
	/*Position*/
	readonly Vector3 pos_set_Push = new Vector3(50, 60, 50), 
		pos_set_Music = new Vector3(-150, 60, 50), pos_set_SE = new Vector3(-50, 60, 50), pos_set_Language = new Vector3(150, 60, 50), 
		pos_set_Save  = new Vector3(-150,-50, 50), pos_set_Load = new Vector3(-50,-50, 50), pos_set_Init = new Vector3(50,-50, 50), pos_set_Logout   = new Vector3(150,-50, 50),
		pos_set_QA    = new Vector3(   0,-130, 50), pos_set_Terms = new Vector3(130,-130, 50),pos_set_Credit= new Vector3(-130,-130, 50);
	LocalizeStringData _lsd = null;
	/// <summary>
	/// Looked up on first access and cached afterwards; if no active "FontFactory" object exists,
	/// Find returns null and the GetComponent call throws.
	/// </summary>
	private LocalizeStringData LSD{
		get{
			if(null == _lsd){
				_lsd = GameObject.Find("FontFactory").GetComponent<LocalizeStringData>();
			}
			return _lsd;
		}
	}

	/// <summary>
	/// Awake runs before any click or public call, so every cached reference used below is filled
	/// here.
	/// </summary>
	void Awake () {
		InitializeValues();
	}
	/*Setting*/
	void ClickPush () {
		// Flips PushManager's flag and saves the new value, then sets the icon from the flag read
		// back, so icon and saved state agree.
		SaveDataManager save  = SaveDataManager.GetInstance;
		if(PushManager.Instance.Enable)	{ PushManager.Instance.Enable = false; save.SetPushState(false); }
		else 							{ PushManager.Instance.Enable = true;  save.SetPushState(true); }
		if(PushManager.Instance.Enable) sprite_Push.spriteName = "setting_Notice_on";
		else 							sprite_Push.spriteName = "setting_Notice_off";
	}

	void ClickQA(){
		cUIPanel.OpenQANotice();
	}
	
	void ClickTerms () {
		Application.OpenURL("http://terms.example/mobilepolicy");
	}

	void ClickInitialize () {
		cUIPanel.OpenInitNotice();
	}

	void ClickLogout () {
		GameContext gc = GameContext.GetInstance;
		// Network is checked before guest status; CantUseNotice(false) reports no network and
		// CantUseNotice(true) reports a guest account.
		if(!gc.IsNetWorkReachable()) { CantUseNotice(false); {return;} }
		if(HubManager.Instance.IsGuest()){ CantUseNotice(true); {return;} }
		// Logout is called on the InitNotice component only after the init notice has been opened.
		cUIPanel.OpenInitNotice();
		cUIPanel.InitNotice.GetComponent<InitNotice>().Logout();
	}

	void ClickCredit () {
		// Replaces the current scene with the "Credit" scene.
		Application.LoadLevel("Credit");
	}

	void ClickMusic () {
		GameContext gc = GameContext.GetInstance;
		// The icon follows the new mute value and uses the same sprite names InitializeValues uses
		// at start-up.
		gc.Audio.MuteBGM = !gc.Audio.MuteBGM;
		if(gc.Audio.MuteBGM) { sprite_Music.spriteName = "setting_music_off"; }
		else { sprite_Music.spriteName = "setting_music_on"; }
	}

	void ClickSE () {
		GameContext gc = GameContext.GetInstance;
		gc.Audio.MuteSoundEffect = !gc.Audio.MuteSoundEffect;
		if(gc.Audio.MuteSoundEffect) { sprite_SE.spriteName = "setting_SE_off"; }
		else { sprite_SE.spriteName = "setting_SE_on"; }
	}

	void ClickLanguage () {
		GameContext gc = GameContext.GetInstance;
		// The next language is chosen from the current font's name suffix together with
		// currentLanguage, and the font changes only when the script changes: starting from
		// Korean, seven presses step through English, French, German, Japanese, Chinese_Sim and
		// Chinese_Old and end back at Korean. French and German reuse the English font.
		if(LSD.UILabelFont.name.EndsWith("Korean"))
		{
			gc.currentLanguage = LanguageState.English;
			// Only English loads a separate notice font; the other branches give both font slots
			// the same loaded object.
			LSD.UILabelFont_Special = Resources.Load("Languages/font_EnglishNotice") as GameObject;
			LSD.UILabelFont 		= Resources.Load("Languages/font_English") as GameObject;
		}
		else if(LSD.UILabelFont.name.EndsWith("English"))
		{
			if(gc.currentLanguage == LanguageState.English){
				gc.currentLanguage = LanguageState.French;
			}else if(gc.currentLanguage == LanguageState.French){
				gc.currentLanguage = LanguageState.German;
			}else if(gc.currentLanguage == LanguageState.German){
				gc.currentLanguage = LanguageState.Japanese;
				LSD.UILabelFont_Special = LSD.UILabelFont = Resources.Load("Languages/font_Japanese") as GameObject;
			}
		}
		else if(LSD.UILabelFont.name.EndsWith("Japanese"))
		{
			gc.currentLanguage = LanguageState.Chinese_Sim;
			LSD.UILabelFont_Special = LSD.UILabelFont = Resources.Load("Languages/font_Chinese") as GameObject;
		}
		else if(LSD.UILabelFont.name.EndsWith("Chinese"))
		{
			if(gc.currentLanguage == LanguageState.Chinese_Sim){
				gc.currentLanguage = LanguageState.Chinese_Old;
			}else if(gc.currentLanguage == LanguageState.Chinese_Old){
				gc.currentLanguage = LanguageState.Korean;
				LSD.UILabelFont_Special = LSD.UILabelFont = Resources.Load("Languages/font_Korean") as GameObject;
			}
		}

		Debug.Log("Change Language : " + gc.currentLanguage);
		// The text tables are reloaded for the chosen language before the choice is saved and
		// before the language label is reread with entry 19, so the label shows text from the new
		// table.
		gc.UIText.ReadFileManual(gc.currentLanguage);
		gc.stageName.ReadFileManual(gc.currentLanguage);
		gc.eventData.ReadFileManual(gc.currentLanguage);
		gc.endData.ContentOptimizeManual(gc.currentLanguage);

		SaveDataManager save = SaveDataManager.GetInstance;
		save.SetGameLanguage(gc.currentLanguage);
		languageBox.text = gc.UIText.GetText(languageBox.gameObject, UITextData.LIST.COMMON, 19);
	}

	void ClickSave(){
		GameContext gc = GameContext.GetInstance;
		// ButtonEnabled serves as a lock against repeated taps. It is cleared before the checks,
		// and each early return sets it again; on the confirm path it stays off until Upload or
		// Download sets it back at its end.
		if (!gc.UIButtonController.ButtonEnabled) { return; }
		gc.UIButtonController.SetButtonEnabled (false, false, 1.0f);
		if (!gc.IsNetWorkReachable ()) { CantUseNotice (false); gc.UIButtonController.SetButtonEnabled (true, false, 1.0f); {return;} }
		if (HubManager.Instance.IsGuest ()) { CantUseNotice (true); gc.UIButtonController.SetButtonEnabled (true, false, 1.0f); {return;} }
		ConfirmUploadNotice ();
	}
	void ClickLoad(){
		GameContext gc = GameContext.GetInstance;
		if (!gc.UIButtonController.ButtonEnabled) { return; }
		gc.UIButtonController.SetButtonEnabled (false, false, 1.0f);
		// Same lock and check order as ClickSave, ending at the download confirm notice instead.
		if (!gc.IsNetWorkReachable ()) { CantUseNotice (false); gc.UIButtonController.SetButtonEnabled (true, false, 1.0f); {return;} }
		if (HubManager.Instance.IsGuest ()) { CantUseNotice (true); gc.UIButtonController.SetButtonEnabled (true, false, 1.0f); {return;} }
		ConfirmDownloadNotice ();
	}

	/// <summary>
	/// A false return from SaveDataUpload counts as failure at once. Otherwise IsCompleteUpload is
	/// polled each frame while it is 0; 1 means success, -1 means failure, and any other value
	/// skips both branches.
	/// </summary>
	IEnumerator Upload(){
		HubManager hub = HubManager.Instance;
		if(hub.SaveDataUpload()) {
			while (hub.IsCompleteUpload == 0) { 
				Debug.Log("Uploading..."); 
				yield return 0; 
			}
			NetworkNotice netNotice = cUIPanel.networkNotice.GetComponent<NetworkNotice>();
			if (hub.IsCompleteUpload == 1) { 
				netNotice.EndUpload(true);
				// After a successful upload the local save and play state are reset, and the hero
				// costume and the coin, puzzle, stage and ranking boards are refreshed to match;
				// FindObjectOfType and Find return null when the object is missing, and the
				// following calls would then throw.
				SaveDataManager.GetInstance.InitializeData ();

				//리셋 재화
				GameContext gc = GameContext.GetInstance;
				gc.ResetGamePlay ();
				//리셋 메인페이지 캐릭터
				HeroInMainMenu mainHero = GameObject.Find("hero_dark").GetComponent<HeroInMainMenu>();
				mainHero.SetCostume (false);
				//리셋 스테이지 보드
				StageSelectNew stageUI = FindObjectOfType(typeof(StageSelectNew)) as StageSelectNew;
				CoinBoard 	   coinBoard = FindObjectOfType(typeof(CoinBoard)) as CoinBoard;
				PuzzleBoard puzzleBoard = GameObject.Find("PuzzleBoard").GetComponent<PuzzleBoard>();
				LeaderBoard lBoard = FindObjectOfType(typeof(LeaderBoard)) as LeaderBoard;
				coinBoard.ResetCoinBoard();
				puzzleBoard.SetTotalPuzzleInTheme ();
				stageUI.ResetSelectStagePanel();
				lBoard.ResetMyRanking();
			}
			else if (hub.IsCompleteUpload == -1) { 
				netNotice.EndUpload(false);
			}
		} else {
			NetworkNotice netNotice = cUIPanel.networkNotice.GetComponent<NetworkNotice>();
			netNotice.EndUpload(false);
		}
		// Reached on every path through the coroutine, so the button lock is always released.
		GameContext.GetInstance.UIButtonController.SetButtonEnabled (true, false, 1.0f);
		yield return 0;
	}
	/// <summary>
	/// Asks whether a save exists for hub.hubuid and polls isExistData each frame while it is 0;
	/// only 1 leads to a download, and any other value shows the no-data notice.
	/// </summary>
	IEnumerator Download(){
		HubManager hub = HubManager.Instance;
		hub.SaveDataExist(hub.hubuid);
		while(hub.isExistData == 0){ yield return 0; }
		NetworkNotice netNotice = cUIPanel.networkNotice.GetComponent<NetworkNotice>();
		if(hub.isExistData == 1){
			if(hub.SaveDataDownload()) {
				// IsCompleteDownload is polled the same way: 0 keeps waiting, 1 is success and -1
				// is failure.
				while(hub.IsCompleteDownload == 0){ 
					Debug.Log("downloading..."); 
					yield return 0;
				}
				if (hub.IsCompleteDownload == 1) { 
					netNotice.EndDownload (true);
					SaveDataManager sdm = SaveDataManager.GetInstance;
					// After a successful download the costume is set to DEFAULT and both ranking
					// totals are recomputed from the newly loaded save data.
					sdm.SetCurrentCostume(HeroCostume.DEFAULT);

					GameContext gc = GameContext.GetInstance;
					gc.totalRanking.UpdateMyTotalScore(sdm.GetTotalScore());
					gc.totalRanking.UpdateMyClearedStageCount(sdm.GetTotalStageClearCount());
				}
				else if (hub.IsCompleteDownload == -1) { 
					//에러 종류 확인 (Hub가 보낸 데이터 종류)
					if(hub.isExistData == -1){
						netNotice.NotExistData();
					}
					else{
						netNotice.EndDownload(false);
					}
					
				}
			}  else {
				netNotice.EndDownload(false);
			}
		}
		else{
			netNotice.NotExistData ();
		}
		GameContext.GetInstance.UIButtonController.SetButtonEnabled (true, false, 1.0f);
		yield return 0;
	}

	public void SetSettingMenu () {
		// Each button moves to its pos_set_* target over 0.5 seconds with linear easing and no
		// delay. The targets form three rows at y 60, -50 and -130, all at z 50.
		ani_set_Credit.MoveUI(pos_set_Credit, 0.5f, iTween.EaseType.linear, 0.0f, string.Empty);
		ani_set_Push  .MoveUI(pos_set_Push,   0.5f, iTween.EaseType.linear, 0.0f, string.Empty);
		ani_set_Music .MoveUI(pos_set_Music,  0.5f, iTween.EaseType.linear, 0.0f, string.Empty);
		ani_set_SE    .MoveUI(pos_set_SE,     0.5f, iTween.EaseType.linear, 0.0f, string.Empty);
		ani_set_Language.MoveUI(pos_set_Language, 0.5f, iTween.EaseType.linear, 0.0f, string.Empty);
		ani_set_Save  .MoveUI(pos_set_Save,   0.5f, iTween.EaseType.linear, 0.0f, string.Empty);
		ani_set_Load  .MoveUI(pos_set_Load,   0.5f, iTween.EaseType.linear, 0.0f, string.Empty);
		ani_set_Init  .MoveUI(pos_set_Init,   0.5f, iTween.EaseType.linear, 0.0f, string.Empty);
		ani_set_Logout.MoveUI(pos_set_Logout, 0.5f, iTween.EaseType.linear, 0.0f, string.Empty);
		ani_set_QA    .MoveUI(pos_set_QA,     0.5f, iTween.EaseType.linear, 0.0f, string.Empty);
		ani_set_Terms .MoveUI(pos_set_Terms,  0.5f, iTween.EaseType.linear, 0.0f, string.Empty);
	}
	public void RemoveSettingMenu () {
		// Buttons return in 0.1 seconds, faster than the 0.5-second slide-in.
		ani_set_Credit.BackToOrinalPostion(0.1f, iTween.EaseType.easeOutQuint);
		ani_set_Push  .BackToOrinalPostion(0.1f, iTween.EaseType.easeOutQuint);
		ani_set_Music .BackToOrinalPostion(0.1f, iTween.EaseType.easeOutQuint);
		ani_set_SE    .BackToOrinalPostion(0.1f, iTween.EaseType.easeOutQuint);
		ani_set_Language.BackToOrinalPostion(0.1f, iTween.EaseType.easeOutQuint);
		ani_set_Save  .BackToOrinalPostion(0.1f, iTween.EaseType.easeOutQuint);
		ani_set_Load  .BackToOrinalPostion(0.1f, iTween.EaseType.easeOutQuint);
		ani_set_Init  .BackToOrinalPostion(0.1f, iTween.EaseType.easeOutQuint);
		ani_set_Logout.BackToOrinalPostion(0.1f, iTween.EaseType.easeOutQuint);
		ani_set_QA    .BackToOrinalPostion(0.1f, iTween.EaseType.easeOutQuint);
		ani_set_Terms .BackToOrinalPostion(0.1f, iTween.EaseType.easeOutQuint);
	}
	/// <summary>
	/// The 0.2-second wait outlasts the 0.1-second return in RemoveSettingMenu, so the buttons
	/// finish moving before the object is deactivated.
	/// </summary>
	public void DisablePanel(){ StartCoroutine(Disable()); }
	IEnumerator Disable(){ yield return new WaitForSeconds(0.2f); this.gameObject.SetActive(false); }

	/// <summary>
	/// GameObject.Find returns only active objects, so the network notice is popped up before
	/// "NetworkErrorNotice" is looked up.
	/// </summary>
	public void CantUseNotice(bool isNetwork){ 
		cUIPanel.PopupNetworkNotice();
		GameObject.Find("NetworkErrorNotice").GetComponent<NetworkNotice>().Init_SaveFailed(isNetwork);
		PopNotice();
	}
	/*Notice_Save&Load을 위한 구간 =========================*/
	public void PopNotice () {
		// Music and SE colliders sit on their sprites, while the other buttons' colliders are
		// reached through each label's parent. The SE and push labels are also hidden while a
		// notice is shown.
		sprite_Music.collider.enabled = false; sprite_SE.collider.enabled = false; 
		creditBox.transform.parent.collider.enabled = false;     pushBox.transform.parent.collider.enabled = false;
		languageBox.transform.parent.collider.enabled = false;   saveBox.transform.parent.collider.enabled = false;
		loadBox.transform.parent.collider.enabled = false;       initBox.transform.parent.collider.enabled = false;
		logoutBox.transform.parent.collider.enabled = false;     qaBox.transform.parent.collider.enabled = false;
		termsBox.transform.parent.collider.enabled = false;
		seBox.gameObject.SetActive(false); pushBox.gameObject.SetActive(false);
	}
	public void DepopNotice () {
		// Reverses PopNotice: the two hidden labels come back and every collider it disabled is
		// enabled again.
		seBox.gameObject.SetActive(true); pushBox.gameObject.SetActive(true);
		sprite_Music.collider.enabled = true; sprite_SE.collider.enabled = true; 
		creditBox.transform.parent.collider.enabled = true;     pushBox.transform.parent.collider.enabled = true;
		languageBox.transform.parent.collider.enabled = true;   saveBox.transform.parent.collider.enabled = true;
		loadBox.transform.parent.collider.enabled = true;       initBox.transform.parent.collider.enabled = true;
		logoutBox.transform.parent.collider.enabled = true;     qaBox.transform.parent.collider.enabled = true;
		termsBox.transform.parent.collider.enabled = true;
	}
	public void DownloadNotice(){ 
		// Blocks the menu and shows the network notice in its download state, then starts the
		// Download coroutine, which releases the button lock when it ends.
		PopNotice();
		cUIPanel.PopupNetworkNotice();
		cUIPanel.networkNotice.GetComponent<NetworkNotice>().StartDownload();
		StartCoroutine(Download()); 
	}
	public void ConfirmDownloadNotice(){
		PopNotice ();
		// Shows the quit notice in its download confirmation state instead of starting the
		// transfer.
		cUIPanel.PopupQuitNotice (true);
		cUIPanel.QuitNotice.GetComponent<QuitGame> ().StartDownload ();
	}
	public void UploadNotice(){ 
		PopNotice();
		cUIPanel.PopupNetworkNotice();
		cUIPanel.networkNotice.GetComponent<NetworkNotice>().StartUpload();
		// Upload counterpart of DownloadNotice; the Upload coroutine releases the button lock when
		// it ends.
		StartCoroutine(Upload()); 
	}
	public void ConfirmUploadNotice(){
		PopNotice ();
		cUIPanel.PopupQuitNotice (true);
		// Upload counterpart of ConfirmDownloadNotice.
		cUIPanel.QuitNotice.GetComponent<QuitGame> ().StartUpload ();
	}
	/*위치 변경하지 마시오. Global Variable Initialize.*/
	void InitializeValues(){
		// Each button is found by exact object name, and Find returns only active objects, so all
		// eleven buttons must be active when Awake runs.
		ani_set_Credit = GameObject.Find("CreditButton").GetComponent<UIAnimation>();
		ani_set_Push   = GameObject.Find("PushButton").GetComponent<UIAnimation>();
		ani_set_Music  = GameObject.Find("MusicButton").GetComponent<UIAnimation>();
		ani_set_SE     = GameObject.Find("SEButton").GetComponent<UIAnimation>();
		ani_set_Language = GameObject.Find("LanguageButton").GetComponent<UIAnimation>();
		ani_set_Save   = GameObject.Find("SaveButton").GetComponent<UIAnimation>();
		ani_set_Load   = GameObject.Find("LoadButton").GetComponent<UIAnimation>();
		ani_set_Init   = GameObject.Find("InitializeButton").GetComponent<UIAnimation>();
		ani_set_Logout = GameObject.Find("LogoutButton").GetComponent<UIAnimation>();
		ani_set_QA     = GameObject.Find("QAButton").GetComponent<UIAnimation>();
		ani_set_Terms  = GameObject.Find("TermsButton").GetComponent<UIAnimation>();
		
		// Toggle icons come from the first UISprite under each toggle button; these are the
		// sprites the click handlers repaint.
		sprite_Music = GameObject.Find("MusicButton").GetComponentInChildren<UISprite>();
		sprite_SE    = GameObject.Find("SEButton").GetComponentInChildren<UISprite>();
		sprite_Push	 = GameObject.Find("PushButton").GetComponentInChildren<UISprite>();

		musicBox = GameObject.Find ("MusicButton").GetComponentInChildren<UILabel> ();
		seBox = GameObject.Find ("SEButton").GetComponentInChildren<UILabel> ();
		creditBox = GameObject.Find ("CreditButton").GetComponentInChildren<UILabel> ();
		pushBox = GameObject.Find ("PushButton").GetComponentInChildren<UILabel> ();
		languageBox = GameObject.Find ("LanguageButton").GetComponentInChildren<UILabel> ();
		saveBox = GameObject.Find ("SaveButton").GetComponentInChildren<UILabel> ();
		loadBox = GameObject.Find ("LoadButton").GetComponentInChildren<UILabel> ();
		// The panel controller is found here, among the label lookups, and is needed by every
		// notice method.
		cUIPanel = GameObject.Find ("ControlUIPanels").GetComponent<ControlUIPanel> ();
		initBox = GameObject.Find("InitializeButton").GetComponentInChildren<UILabel>();
		logoutBox = GameObject.Find("LogoutButton").GetComponentInChildren<UILabel>();
		qaBox = GameObject.Find("QAButton").GetComponentInChildren<UILabel>();
		termsBox = GameObject.Find("TermsButton").GetComponentInChildren<UILabel>();


		GameContext gc = GameContext.GetInstance;
		// Each label is filled from the COMMON text list by a fixed entry number, for example 19
		// for the language label, the entry ClickLanguage reads again after a change.
		musicBox.text = gc.UIText.GetText(musicBox.gameObject, UITextData.LIST.COMMON, 11);
		seBox.text = gc.UIText.GetText(seBox.gameObject, UITextData.LIST.COMMON, 12);
		creditBox.text = gc.UIText.GetText(creditBox.gameObject, UITextData.LIST.COMMON, 13);
		pushBox.text = gc.UIText.GetText(pushBox.gameObject, UITextData.LIST.COMMON, 27);
		languageBox.text = gc.UIText.GetText(languageBox.gameObject, UITextData.LIST.COMMON, 19);
		saveBox.text = gc.UIText.GetText(saveBox.gameObject, UITextData.LIST.COMMON, 21);
		loadBox.text = gc.UIText.GetText(loadBox.gameObject, UITextData.LIST.COMMON, 22);
		initBox.text = gc.UIText.GetText(initBox.gameObject, UITextData.LIST.COMMON, 23);
		logoutBox.text = gc.UIText.GetText(logoutBox.gameObject, UITextData.LIST.COMMON, 24);
		qaBox.text = gc.UIText.GetText(qaBox.gameObject, UITextData.LIST.COMMON, 25);
		termsBox.text = gc.UIText.GetText(termsBox.gameObject, UITextData.LIST.COMMON, 26);


		// Icons are set from the live mute flags and the saved push state, so the menu opens
		// showing the current settings.
		if(gc.Audio.MuteBGM) { sprite_Music.spriteName = "setting_music_off"; }
		else { sprite_Music.spriteName = "setting_music_on"; }

		if(gc.Audio.MuteSoundEffect) { sprite_SE.spriteName = "setting_SE_off"; }
		else { sprite_SE.spriteName = "setting_SE_on"; }

		if(SaveDataManager.GetInstance.GetPushState())
			sprite_Push.spriteName = "setting_Notice_on";
		else
			sprite_Push.spriteName = "setting_Notice_off";
	}
	/*위치 변경하지 마시오. */
}
