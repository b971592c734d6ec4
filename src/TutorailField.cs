/*
 * Runs a tutorial stage on top of Stage. The constructor loads the tutorial map. While the game is
 * started, Update checks for a clear or a death before handing control to the input handler and to
 * event polling. EndGame stops the game loop and shows the result. GoToMainMenu tears the stage
 * down and resets the shared game context before switching to the loading scene.
 */
using UnityEngine;
using GameManager_HM = GameContext;
using GameDefine_HM = GameDefine;

public class TutorailField : Stage
{
	public TutorailField(int tuturialItem) : base()
	{
		// Theme 99 selects the tutorial map set and the argument picks the map within it; the base
		// constructor has already chosen the input handler.
		mapTemplate = new MapTemplate(99, tuturialItem, 1);
		mapTemplate.LoadStage();
		// Fixed theme 1 and background 0 load the render camera prefab named Camera(1-1).
		SetRederTextureCamera(1, 0);
	}

	public void GoToMainMenu()
	{
		DestoryObjectInStage();
		GameContext GameContext = GameContext.GetInstance;
		GameContext.stage = null;
		GameContext.isGameStart = false;
		GameContext.IsPause = false;
		GameContext.ThemeLevel = 0;
		GameContext.stageLevel = 0;
		GameContext.TutorialEnd = true;
		GameContext.NextStageProcess = false;
		GameContext.NotFirstPlayed = true;
		LoadingSceneAni.nextLoadScene = LoadingSceneAni.LoadScene.MAINMENU;
		Application.LoadLevel("Loading");
	}

	public void ResetGame()
	{
		SetGameData();
		InGameUI.main.StageStart();
	}

	public bool IsStageClear()
	{
		Character mainHero = mainCharacter;
		if (mainHero == null)
		{
			return false;
		}

		if (mainHero.State == CharacterState.Clear)
		{
			return true;
		}
		else
			return false;
	}

	public bool IsStageOverByDead()
	{
		Character mainHero = mainCharacter;
		if (mainHero == null)
		{
			return false;
		}

		if (mainHero.State == CharacterState.Dead)
		{
			return true;
		}
		else
			return false;
	}

	public override void Update(float delta)
	{
		GameContext GameContext = GameContext.GetInstance;

		if (GameContext.isGameStart)
		{
			// Clear is checked first, and input is handled only when neither end state has been
			// reached.
			if (IsStageClear() == true)
			{
				EndGame(true);
			}
			else
				if (IsStageOverByDead() == true)
				{
					EndGame(false);
				}
				else
				{
					HandleInput();
					EventInStage();
				}
		}
	}

	public void EndGame(bool isClear)
	{
		GameContext GameContext = GameContext.GetInstance;
		// Clearing isGameStart makes Update skip all of its work from the next frame on.
		GameContext.isGameStart = false;
		GameContext.IsPause = false;

		BackGroundArt bgArt = GameObject.FindGameObjectWithTag("BackGround").GetComponent<BackGroundArt>();
		if (isClear)
		{
			bgArt.ClearStage();
			GameContext.GameScore.CalculateScore(mapTemplate.getPuzzleCondtionCount3, mapTemplate.getPuzzleCondtionCount1, mapTemplate.minRoomMove, mapTemplate.minObjectUse, mapTemplate.minHeroMove);
		}
		else
			bgArt.FailedStage();

		DestroyUnit();
		RoomManager.GetInstance.SetfocusRoom(null);
	}

}
