/*
 * Drives whole game starts over a save folder, then checks what SaveDataManager, GameContext and
 * the stored play data hold afterwards. Started sets up a new process over a folder and boots it.
 * Cleared replays a stage clear the way the game records it. SavedPlayData loads a separate
 * GamePlayData so assertions read what was stored. The tests cover the language chosen at first
 * start, saving on pause and quit, damaged or deleted files, the settings reset, doors and best
 * scores, and the one-time tutorial bonus.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static MenuScene;

// The start, the saved game and its reset, through StartScene, GameContext and SaveDataManager.
public class SaveTests
{
	/// <summary>
	/// This is a new instance filled by its own Load, apart from the one the running game uses, so
	/// what it returns reflects the stored data.
	/// </summary>
	static GamePlayData SavedPlayData()
	{
		var data = new GamePlayData();
		data.Load();
		return data;
	}

	/// <summary>A start of the game (a new process) over the saves in that folder (null: new ones); returns the folder.</summary>
	static string Started(string saves = null)
	{
		saves = GameHost.NewGame(saves);
		// Boot comes after NewGame so the start reads whatever saves the folder already holds.
		GameHost.Boot();
		return saves;
	}

	/// <summary>The stage (theme * 100 + stage) played and cleared as the game records it: its score, golden pieces, the doors it opens.</summary>
	static void Cleared(int stage, int puzzles, int score = 0)
	{
		GameContext gc = GameContext.GetInstance;
		SaveDataManager sdm = SaveDataManager.GetInstance;
		// The stage number is theme * 100 + stage, so 105 gives ThemeLevel 1 and stageLevel 5; the
		// stage part must stay below 100.
		gc.ThemeLevel = stage / 100;
		gc.stageLevel = stage % 100;
		// A score of 0 skips SetStageScore, so such a clear records only its golden pieces and
		// doors.
		if (score > 0) sdm.SetStageScore(gc.ThemeLevel, gc.stageLevel, score);
		sdm.SetGoldenPuzzle(puzzles);
		// The door checks in the tests depend on the GameContext levels set above, so they must be
		// set before this call.
		sdm.SetUnLockStage(0);
	}

	[Fact]
	public void StartReachesIntroWithTheLanguageChosenOnceAndItsTexts()
	{
		string saves = GameHost.NewGame();
		// The system language is set between NewGame and Boot, so it is what the first start sees
		// when it picks the language.
		Application.systemLanguage = SystemLanguage.German;
		GameHost.Boot();

		GameContext gc = GameContext.GetInstance;
		Assert.Equal("Intro", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("GameContextWorker"));
		Assert.NotNull(GameObject.Find("AudioPlayer").GetComponent<AudioManager>());
		Assert.Equal(LanguageState.German, gc.currentLanguage);
		// Both text tables answer right after Boot, which shows they were loaded during the start.
		Assert.Equal("OK", gc.UIText.GetText(UITextData.LIST.COMMON, 1));
		Assert.Equal("Spring Room 1", gc.stageName.GetName(1, 1));
		Assert.Empty(EngineHost.Errors);
		// Quitting ends this run, so the next NewGame starts a new process over the same folder.
		EngineHost.ApplicationQuit();

		// The saved choice wins over a changed system language.
		GameHost.NewGame(saves);
		Application.systemLanguage = SystemLanguage.Korean;
		GameHost.Boot();
		Assert.Equal(LanguageState.German, GameContext.GetInstance.currentLanguage);
	}

	[Fact]
	public void PauseOutsideTheBootScenesAndQuitSaveProgressThatANewStartReadsBack()
	{
		string saves = Started();
		SaveDataManager sdm = SaveDataManager.GetInstance;
		sdm.AddRoomMoveCount(7);
		EngineHost.ApplicationPause(true);
		Assert.False(File.Exists(Path.Combine(saves, "Rooms.SAV")));	// no save in Intro

		// LoadLevel takes effect on the next frame, so Frame runs before the pause that has to
		// save.
		Application.LoadLevel("MainMenu_working");
		EngineHost.Frame();
		sdm.AddCoindNumber(150);
		// Stage 105 is theme 1, stage 5, with 2 golden pieces and score 420; these are read back
		// below as (1, 5).
		Cleared(105, 2, 420);
		sdm.AddRoomMoveCount(5);
		// The mute setting is saved too and is checked after the restart.
		GameContext.GetInstance.Audio.MuteBGM = true;
		EngineHost.ApplicationPause(true);

		Started(saves);
		sdm = SaveDataManager.GetInstance;
		Assert.Equal(150, sdm.GetCoinNumber());
		Assert.Equal(420, sdm.GetStageScore(1, 5));
		Assert.Equal(2, sdm.GetGoldenPuzzle(1, 5));
		// 12 is the 7 moves made in Intro plus the 5 made in the menu: the Intro pause wrote
		// nothing, but the count stayed in memory until the menu pause saved it.
		Assert.Equal(12, sdm.GetRoomMoveCount());
		Assert.True(GameContext.GetInstance.Audio.MuteBGM);
		// A cleared stage holds -1 and an opened door holds 1;
		// StageResultsOpenTheNextDoorAndKeepTheBestScore checks the same marks.
		Assert.Equal("-1", SavedPlayData().GetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 105));
		Assert.Equal("1", SavedPlayData().GetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 121));

		sdm.AddRoomMoveCount(1);
		EngineHost.ApplicationQuit();	// quit saves from any scene
		Started(saves);
		// 13 is the 12 read back plus the 1 move added before quitting.
		Assert.Equal(13, SaveDataManager.GetInstance.GetRoomMoveCount());
	}

	[Fact]
	public void DamagedOrMissingSavesStartANewGame()
	{
		string saves = Started();
		SaveDataManager.GetInstance.AddCoindNumber(90);
		SaveDataManager.GetInstance.UserName = "ann";
		EngineHost.ApplicationQuit();
		string rooms = Path.Combine(saves, "Rooms.SAV");
		string text = File.ReadAllText(rooms);
		// One character of Rooms.SAV is swapped, as in SaveDataTests, so that file no longer
		// passes its check; SYSTEM.SAV is then removed altogether.
		File.WriteAllText(rooms, text.Substring(0, 20) + (text[20] == 'A' ? 'B' : 'A') + text.Substring(21));
		File.Delete(Path.Combine(saves, "SYSTEM.SAV"));

		Started(saves);
		SaveDataManager sdm = SaveDataManager.GetInstance;
		// Both files fall back to their defaults: no coins, the GUEST name, only theme 1 open,
		// English, and the start still reaches Intro.
		Assert.Equal(0, sdm.GetCoinNumber());
		Assert.Equal("GUEST", sdm.UserName);
		Assert.Equal(1, sdm.GetThemeOpen(1));
		Assert.Equal(0, sdm.GetThemeOpen(2));
		Assert.Equal(LanguageState.English, GameContext.GetInstance.currentLanguage);
		Assert.Equal("Intro", Application.loadedLevelName);
	}

	[Fact]
	public void ResetProgressConfirmClearsStagesAndKeepsCoinsAndSettings()
	{
		GameHost.NewGame();
		Factories();
		SaveDataManager sdm = SaveDataManager.GetInstance;
		sdm.AddCoindNumber(70);
		Cleared(101, 3, 300);
		// The push setting and the user name are settings, which the reset has to keep.
		sdm.SetPushState(false);
		sdm.UserName = "ann";

		// The menu as MenuScene builds it: settings, their reset button, Confirm on the notice it opens.
		ControlUIPanel cp = MenuTests.EnterMenu(false);
		Click("ControlUIPanels", "MainToSetting");
		// Two frames let the switch to the settings panel run before its reset button is pressed.
		EngineHost.RunFrames(2);
		Click("SettingPanel", "ClickInitialize");
		EngineHost.Frame();
		// The Confirm child is passed as the clicked button, which is how the notice's ClickButton
		// handler tells its buttons apart.
		cp.InitNotice.SendMessage("ClickButton", cp.InitNotice.transform.Find("Confirm").gameObject);

		Assert.Empty(EngineHost.Errors);
		Assert.Equal(ControlUIPanel.SceneState.SETTING, cp.GetSceneState());
		Assert.False(cp.InitNotice.activeSelf);
		// The puzzle board count is back to 00 once the 3 golden pieces from stage 101 are cleared
		// away.
		Assert.Equal("00/72", Find("PuzzleBoard").GetComponentInChildren<UILabel>().text);
		Assert.Equal(0, sdm.GetStageScore(1, 1));
		Assert.Equal(0, sdm.GetTotalStageClearCount());
		Assert.Equal(70, sdm.GetCoinNumber());
		GamePlayData saved = SavedPlayData();
		// After the reset, stage 101 is open again and 102, which the clear had opened, is closed.
		Assert.Equal("1", saved.GetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 101));
		Assert.Equal("0", saved.GetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 102));
		Assert.False(sdm.GetPushState());
		Assert.Equal("ann", sdm.UserName);
	}

	[Fact]
	public void StageResultsOpenTheNextDoorAndKeepTheBestScore()
	{
		Started();
		SaveDataManager sdm = SaveDataManager.GetInstance;
		GamePlayData saved = null;
		// Stages 105, 121 and 424 are cleared in order; on the 105 pass, door 121 is checked as
		// open before it is cleared itself.
		foreach (int stage in new[] { 105, 121, 424 })
		{
			// Stage 105 gets 3 golden pieces and the others 1 each, giving 3 + 1 + 1 = 5 in total
			// and 3 + 1 = 4 in theme 1 below.
			Cleared(stage, stage == 105 ? 3 : 1);
			saved = SavedPlayData();
			if (stage == 105)
				Assert.Equal("1", saved.GetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 121));	// 5 opens bonus door 21
		}
		Assert.Equal("-1", saved.GetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 121));
		Assert.Equal("1", saved.GetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 106));	// 21 opens 6
		Assert.Equal("0", saved.GetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 122));
		Assert.Null(saved.GetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 501));	// no theme after 4
		// SetStageScore returns whether the score was kept: 300 is kept, the lower 200 is refused,
		// and 300 stays.
		Assert.True(sdm.SetStageScore(1, 5, 300));
		Assert.False(sdm.SetStageScore(1, 5, 200));
		Assert.Equal(300, sdm.GetStageScore(1, 5));
		// The three cleared stages are 105, 121 and 424.
		Assert.Equal(3, sdm.GetTotalStageClearCount());
		Assert.Equal(1, sdm.GetFirstClass());
		Assert.Equal(5, sdm.GetTotalGoldPuzzle());
		Assert.Equal(4, sdm.GetPuzzlesInTheme(1));
	}

	[Fact]
	public void TutorialBonusGivesItsItemOnlyOnce()
	{
		Started();
		SaveDataManager sdm = SaveDataManager.GetInstance;
		// The first call gives one Bomb and returns true; the second returns false and the count
		// stays at 1.
		Assert.True(sdm.SetTutorialBonusItem(IAPItem.Bomb));
		Assert.False(sdm.SetTutorialBonusItem(IAPItem.Bomb));
		Assert.Equal(1, sdm.GetIapItemCount(IAPItem.Bomb));
		Assert.True(sdm.GetTutorialBonusClear(IAPItem.Bomb));
		// The claimed mark is kept per item, so Bless is still unclaimed.
		Assert.False(sdm.GetTutorialBonusClear(IAPItem.Bless));
	}
}
