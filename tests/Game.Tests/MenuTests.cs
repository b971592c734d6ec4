/*
 * Drives the main menu by sending the messages NGUI buttons would, then asserts scene state,
 * active objects, saved data and logged engine calls. EnterMenu and EnterStages are the shared
 * setups: a new game with Factories (unless a test has already done this and changed save data),
 * an offline Open, and the first-entry notices dismissed. Tests that load further scenes build
 * them through SceneLoaded handlers, as MenuScene does for the menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static MenuScene;
using State = ControlUIPanel.SceneState;

// The main menu, from its handlers as NGUI's buttons call them.
public class MenuTests
{
	/// <summary>
	/// A first entry into the menu, offline: the server notice opens (and is confirmed), then the
	/// leaderboard, whose back button returns to the title.
	/// </summary>
	public static ControlUIPanel EnterMenu(bool firstEntry = true)
	{
		// Tests pass false after calling NewGame and Factories themselves so their save-data
		// changes are kept.
		if (firstEntry)
		{
			GameHost.NewGame();
			Factories();
		}
		// Offline for every entry.
		Application.internetReachability = NetworkReachability.NotReachable;
		Open();
		var cp = Get<ControlUIPanel>("ControlUIPanels");
		// With NextStageProcess set, the menu opens on the stages, and the notice and leaderboard
		// steps are skipped.
		if (!GameContext.GetInstance.NextStageProcess)
		{
			// Confirming GMSNotice leads to the leaderboard, whose back returns to the title.
			Find("GMSNotice").SendMessage("Confirm");
			EngineHost.RunFrames(5);
			Assert.Equal(State.LEADERBOARD, cp.GetSceneState());
			Click("ControlUIPanels", "ClickBack");
			EngineHost.RunFrames(5);
			Assert.Equal(State.MAIN, cp.GetSceneState());
		}
		return cp;
	}

	/// <summary>
	/// Takes 30 frames per second plus two: 1.1 s gives 35 frames, 2 s gives 62.
	/// </summary>
	static void Wait(float seconds) { EngineHost.RunFrames((int)(seconds * 30) + 2); }

	/// <summary>From the title to the theme strip and into theme 1's stage doors (layer 1).</summary>
	public static ControlUIPanel EnterStages(bool firstEntry = true)
	{
		var cp = EnterMenu(firstEntry);
		Click("ControlUIPanels", "MainToThemeSelect");
		Wait(1.1f);
		// A finger taps theme 1's mansion where the main camera shows it.
		Vector3 at = Camera.main.WorldToScreenPoint(Find("Theme01_exterior").transform.position);
		// A touch begins in one frame and ends in a later one, as a tap does.
		Input.SetTouches(new Touch(new Vector2(at.x, at.y), TouchPhase.Began));
		EngineHost.Frame();
		Input.SetTouches(new Touch(new Vector2(at.x, at.y), TouchPhase.Ended));
		EngineHost.RunFrames(2);
		Assert.Equal(State.STAGES, cp.GetSceneState());
		return cp;
	}

	/// <summary>
	/// Goes through World's transform, so inactive doors are found too.
	/// </summary>
	static GameObject Door(string name) { return Find("World").transform.Find("Stages/" + name).gameObject; }

	[Fact]
	public void TitleGoesToThemesALockedThemeOpensNeedNoticeAndBackReturnsToTitle()
	{
		var cp = EnterMenu();
		var gc = GameContext.GetInstance;
		Assert.True(Find("TitlePanel").activeSelf);

		Click("ControlUIPanels", "MainToThemeSelect");
		Wait(1.1f);
		Assert.Equal(State.THEME, cp.GetSceneState());

		// On a new game, theme 2 is locked, so moving to it opens the need notice.
		Click("Mansions", "ClickNextTheme");
		EngineHost.RunFrames(2);
		Assert.Equal(2, gc.ThemeLevel);
		Assert.True(cp.needPuzzleNotice.activeSelf);
		Assert.Equal(State.NOTICE, cp.GetSceneState());

		// BuyNo closes the notice and returns to theme 1.
		cp.needPuzzleNotice.SendMessage("ClickButton", cp.needPuzzleNotice.transform.Find("BuyNo").gameObject);
		EngineHost.RunFrames(2);
		Assert.False(cp.needPuzzleNotice.activeSelf);
		Assert.Equal(1, gc.ThemeLevel);
		Assert.Equal(State.THEME, cp.GetSceneState());

		Click("ControlUIPanels", "ClickBack");
		EngineHost.RunFrames(2);
		Assert.Equal(State.MAIN, cp.GetSceneState());
		Assert.True(Find("TitlePanel").activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void StageSelectShowsTheLayersDoorsWithLocksAndTheStartNoticeLeadsToTheRecommendedItem()
	{
		GameHost.NewGame();
		Factories();
		var sdm = SaveDataManager.GetInstance;
		// Score 1234 for theme 1 stage 1, which the start notice shows below.
		sdm.SetStageScore(1, 1, 1234);
		GameContext.GetInstance.stageLevel = 1;
		sdm.SetGoldenPuzzle(2);
		var cp = EnterStages(false);

		// Layer 1: stage 1 is open, 2 locked; layer 2's doors stay down.
		Assert.True(Door("T01S01").activeSelf && Door("TB01S21").activeSelf);
		Assert.False(Door("T01S11").activeSelf);
		Assert.False(Door("T01S01").transform.Find("lock").gameObject.activeSelf);
		Assert.True(Door("T01S02").transform.Find("lock").gameObject.activeSelf);

		// Waits 2 s before clicking a door.
		Wait(2f);
		// A locked door opens no notice.
		Find("Stages").SendMessage("ClickStage", Door("T01S02"));
		Assert.False(cp.stageStartNotice.activeSelf);

		Find("Stages").SendMessage("ClickStage", Door("T01S01"));
		EngineHost.RunFrames(2);
		var notice = cp.stageStartNotice.transform;
		Assert.True(notice.gameObject.activeSelf);
		Assert.Equal(State.NOTICE, cp.GetSceneState());
		Assert.Equal(GameContext.GetInstance.stageName.GetName(1, 1), notice.Find("StageName/Label").GetComponent<UILabel>().text);
		Assert.Equal("1234", notice.Find("StageScore/Label").GetComponent<UILabel>().text);
		Assert.True(notice.Find("StageStartPuzzle/PuzzleC/OnSprite").gameObject.activeSelf);
		Assert.False(notice.Find("StageStartPuzzle/PuzzleR/OnSprite").gameObject.activeSelf);
		// The first recommended item for theme 1 stage 1 must be on Item1.
		IAPItem recommended = GameContext.GetInstance.GetPlayStageRecomendItem(1, 1)[0];
		var item1 = notice.Find("RecomendItem/Item1").gameObject;
		Assert.Equal(recommended, item1.GetComponent<RecomendItemTypeUI>().RecomendItem);

		cp.stageStartNotice.SendMessage("ClickRecommend", item1);
		EngineHost.RunFrames(2);
		Assert.False(cp.stageStartNotice.activeSelf);
		Assert.Equal(State.SHOP, cp.GetSceneState());
		var shop = Find("ItemShop").transform;
		string card = CardOf(recommended);
		Assert.True(shop.Find("ItemDetails/ItemList/" + card + "/SelectedSprite").gameObject.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Five items have card names that differ; any other value uses its enum name, which must equal
	/// the card's name in ItemShopTree.
	/// </summary>
	public static string CardOf(IAPItem item)
	{
		switch (item)
		{
			case IAPItem.RemoteGear: return "Remote";
			case IAPItem.Phone: return "CellPhone";
			case IAPItem.Masterkey: return "MasterKey";
			case IAPItem.Bless: return "BlessingPowder";
			case IAPItem.Bomb: return "Granede";
			default: return item.ToString();
		}
	}

	[Fact]
	public void YesOnTheStartNoticeLoadsTheThemeAndGamePlayWithTheChosenStage()
	{
		var cp = EnterStages();
		// Stage 1 is cleared, so its story does not play again.
		SaveDataManager.GetInstance.SetUnLockStage(101);
		Wait(2f);
		Find("Stages").SendMessage("ClickStage", Door("T01S01"));
		EngineHost.RunFrames(2);

		// Builds the Loading scene's objects when it loads.
		EngineHost.SceneLoaded += name => { if (name == "Loading") StageScene.Loading(); };
		Find("Stages").SendMessage("ClickStartNotice", cp.stageStartNotice.transform.Find("YesButton").gameObject);
		// Allows up to 100 frames for theme01 to load.
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "theme01", 100));
		EngineHost.RunFrames(3);
		// GamePlay is expected to load additively over the theme.
		Assert.Contains("Application.LoadLevelAdditiveAsync GamePlay", EngineHost.Log);
		var gc = GameContext.GetInstance;
		Assert.Equal(1, gc.ThemeLevel);
		Assert.Equal(1, gc.stageLevel);
		Assert.Equal(LoadingSceneAni.LoadScene.INGAME, LoadingSceneAni.nextLoadScene);
	}

	[Fact]
	public void AfterAClearTheMenuOpensOnTheNextDoor()
	{
		GameHost.NewGame();
		Factories();
		var gc = GameContext.GetInstance;
		// Sets the save, the last played stage and NextStageProcess so that the menu goes straight
		// to the stages.
		SaveDataManager.GetInstance.SetUnLockStage(105);
		gc.PlayedThemeLevel = 1;
		gc.PlayedStageLevel = 5;
		gc.NextStageProcess = true;
		var cp = EnterMenu(false);
		// 2.5 s gives 77 frames.
		Wait(2.5f);

		Assert.Equal(State.STAGES, cp.GetSceneState());
		Assert.Equal(1, gc.LayerLevel);
		var bonus = Door("TB01S21");
		Assert.True(bonus.activeSelf);
		Assert.False(bonus.transform.Find("lock").gameObject.activeSelf);
		Assert.True(bonus.transform.Find("door_light").gameObject.activeSelf);
		// Buttons are expected to be enabled again once the stages are shown.
		Assert.True(gc.UIButtonController.ButtonEnabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SettingsMuteAndPushAreSavedLanguageCyclesCreditsReturnAndQAAndTermsOpen()
	{
		var cp = EnterMenu();
		var gc = GameContext.GetInstance;
		var sdm = SaveDataManager.GetInstance;
		Click("ControlUIPanels", "MainToSetting");
		EngineHost.RunFrames(2);
		Assert.Equal(State.SETTING, cp.GetSceneState());

		Click("SettingPanel", "ClickMusic");
		Click("SettingPanel", "ClickSE");
		bool push = sdm.GetPushState();
		Click("SettingPanel", "ClickPush");
		// Saved values are read after an application pause.
		EngineHost.ApplicationPause(true);
		Assert.True(sdm.MuteBGM && sdm.MuteSE);
		Assert.NotEqual(push, sdm.GetPushState());

		// A new game starts in English, and one click switches to French.
		Assert.Equal(LanguageState.English, gc.currentLanguage);
		Click("SettingPanel", "ClickLanguage");
		Assert.Equal(LanguageState.French, gc.currentLanguage);
		Assert.Equal(LanguageState.French, sdm.GetGameLanguage());
		// The button label shows COMMON text 19 in the new language.
		Assert.Equal(gc.UIText.GetText(UITextData.LIST.COMMON, 19), Find("LanguageButton").GetComponentInChildren<UILabel>().text);

		Click("SettingPanel", "ClickQA");
		EngineHost.RunFrames(1);
		Assert.True(cp.QANotice.activeSelf);
		Click("SettingPanel", "ClickTerms");
		Assert.Contains(EngineHost.Log, l => l.StartsWith("Application.OpenURL http"));

		// Builds the Credit scene when it loads: a camera, CreditRoot and SkipButton with a sprite
		// placed in front of it.
		EngineHost.SceneLoaded += name =>
		{
			if (name != "Credit") return;
			StageScene.MainCamera(null, typeof(Camera));
			var skip = Make(new GameObject("CreditRoot").AddComponent<CreditRoot>().gameObject, "SkipButton:CreditSkip,BoxCollider");
			Make(skip, "Sprite:MeshRenderer");
			skip.transform.position = new Vector3(6f, -4f, 10f);
		};
		Click("SettingPanel", "ClickCredit");
		EngineHost.RunFrames(2);
		Assert.Equal("Credit", Application.loadedLevelName);
		// A tap shows the skip button; a tap on the button skips.
		Input.mousePosition = Camera.main.WorldToScreenPoint(Find("SkipButton").transform.position);
		// Before the first tap the skip collider is disabled; the first tap enables it, and the
		// second, on the button, skips.
		for (int tap = 0; tap < 2; tap++)
		{
			Assert.Equal(tap == 1, Find("SkipButton").collider.enabled);
			Input.SetMouseButton(0, true);
			EngineHost.Frame();
			Input.SetMouseButton(0, false);
			EngineHost.Frame();
		}
		// Allows up to 1000 frames for the return to the menu.
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "MainMenu_working", 1000));
	}

	[Fact]
	public void TrophyPanelShowsThe26TrophiesWithTheEarnedOnesLit()
	{
		GameHost.NewGame();
		Factories();
		SaveDataManager.GetInstance.SetEarnedTrophy("T1Clear");
		var cp = EnterMenu(false);
		Click("ControlUIPanels", "MainToTrophy");
		EngineHost.RunFrames(2);
		Assert.Equal(State.TROPHY, cp.GetSceneState());
		var list = Find("TrophyList").transform;
		// 26 entries are expected, one fewer than the 27 registered prefabs.
		Assert.Equal(26, list.childCount);
		// The test takes child 4 as the earned T1Clear trophy and child 5 as unearned; their
		// colours must differ.
		Color earned = list.GetChild(4).GetComponentInChildren<Renderer>().material.GetColor("_MainColor");
		Color unearned = list.GetChild(5).GetComponentInChildren<Renderer>().material.GetColor("_MainColor");
		Assert.NotEqual(unearned, earned);
		Assert.False(string.IsNullOrEmpty(cp.trophyPanel.transform.Find("TrophyDescription").GetComponent<UILabel>().text));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void QuitNoticeConfirmQuitsAndMoreGamesOpensItsPage()
	{
		// On the title, the back key opens the quit notice.
		var cp = EnterMenu();
		// Escape on the title opens the quit notice.
		Input.PressKey(KeyCode.Escape);
		EngineHost.RunFrames(1);
		Assert.True(cp.QuitNotice.activeSelf);
		cp.QuitNotice.SendMessage("ClickButton", cp.QuitNotice.transform.Find("MoreGames").gameObject);
		// MoreGames logs an OpenURL call.
		Assert.Contains(EngineHost.Log, l => l.StartsWith("Application.OpenURL http://moregames"));
		cp.QuitNotice.SendMessage("ClickButton", cp.QuitNotice.transform.Find("QuitConfirm").gameObject);
		Assert.Contains("Application.Quit", EngineHost.Log);
	}

	[Fact]
	public void ADeclinedReviewOfferIsOfferedAgainOnceADay()
	{
		GameHost.NewGame();
		Factories();
		var sdm = SaveDataManager.GetInstance;
		sdm.SetReviewOffer(1);
		EnterMenu(false);
		// After an entry, an offer of 1 reads back as 0 and the previous run time is today's in
		// yyyyMMdd format.
		Assert.Equal(0, sdm.GetReviewOffer());
		Assert.Equal(System.DateTime.Today.ToString("yyyyMMdd"), sdm.GetPreviousRunTime());

		sdm.SetReviewOffer(1);
		// Reopened the same day without Factories; the boot objects from the first entry are
		// reused, and the offer stays 1.
		Open();
		Assert.Equal(1, sdm.GetReviewOffer());
	}
}
