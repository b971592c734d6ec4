/*
 * Runs one puzzle stage on top of Stage, fed each frame by GameContext through Update. The
 * constructor loads map data and sets the render-texture camera. While gc.isGameStart is set,
 * Update checks the main character for Clear or Dead and calls EndGame, or else handles input and
 * stage events. EndGame stops play, logs it, and on a clear scores the stage, updates the golden
 * puzzle and rankings and unlocks stages; on a failure it counts a game over and saves. Restarting
 * waits on the persistent worker until RoomManager reports no rooms before re-initialising.
 */
using UnityEngine;
using System.Collections;

public class GameField : Stage
{	
	public GameField(int theme, int stage)
	{
		Init(theme,stage);		
	}
	
	public void GoToMainMenu()
	{
		DestoryObjectInStage();
		GameContext gc = GameContext.GetInstance;
		// GameContext stops pointing at this stage and its theme and stage levels go back to 0
		// before the Loading scene is entered with nextLoadScene set to MAINMENU.
		gc.stage = null; 
		gc.isGameStart = false;
		gc.IsPause = false;
		gc.ThemeLevel = 0;
		gc.stageLevel = 0;
		LoadingSceneAni.nextLoadScene = LoadingSceneAni.LoadScene.MAINMENU;
		
		Application.LoadLevel("Loading");
	}
	
	public void RestartStage()
	{
		DestroyUnit();
		BackGroundArt background = GameObject.FindGameObjectWithTag("BackGround").GetComponent<BackGroundArt>();
		background.RestartStage();
		
		GameContext gc = GameContext.GetInstance;
		// GameField is built with new, so its coroutine is started on gcWorker, the MonoBehaviour
		// kept alive across scenes.
		gc.gcWorker.StartCoroutine(ReadyToResetGame());
	}
	
	IEnumerator ReadyToResetGame()
	{
		RoomManager rm = RoomManager.GetInstance;
		// Checks once per frame; ResetGame runs only after every room removed by DestroyUnit is
		// gone, and never runs if the count stays above 0.
		while (rm.GetRoomCount() != 0)
			yield return 0;
		ResetGame();
	}
	
	public void ResetGame()
	{
		SetGameData();
		//시작시 Ui 애니메이션 
		InGameUI.main.StageStart();
	}

	public bool IsStageClear()
	{
		//마지막으로 hero 블록을 집은 상태로 이동이 가능한 곳에 도착 했을 때
		Character character = mainCharacter;
		// With no main character the stage counts as neither cleared nor dead.
		if (character == null)
			return false;

		if (character.State == CharacterState.Clear)
			return true;

		return false;
	}

	public bool IsStageOverByDead()
	{
		//hero 블락을 집지 않은 채로 움직일 수 있는 상태에 도착 했을 때
		Character character = mainCharacter;
		if (character == null)
			return false;
		
		if (character.State == CharacterState.Dead)
			return true;
		
		return false;
	}
	public override void Update(float delta)
	{
		GameContext gc = GameContext.GetInstance;
		if(gc.isGameStart)
		{
			// A clear is checked before death, and EndGame clears isGameStart, so later frames
			// skip this block and EndGame runs once per stage end.
			if (IsStageClear())
				EndGame(true);
			else if (IsStageOverByDead())
				EndGame(false);
			else
			{
				HandleInput.Invoke();
				EventInStage();
			}
		}
	}

	public void EndGame(bool isClear)
	{
		GameContext gc = GameContext.GetInstance;
		gc.isGameStart = false;
		gc.IsPause = false;

		BackGroundArt background = GameObject.FindGameObjectWithTag("BackGround").GetComponent<BackGroundArt>();		
		
		//미니맵 원위치
		uiCounter.BackOriginalPosition();
		//시작시 Ui 애니메이션 
		InGameUI.main.StageEnd();
		
		SaveDataManager manager = SaveDataManager.GetInstance;
		//진행 log 저장
		gc.playLog.ApplyGamePlayData();
		//clear 퍼즐 저장
		if (isClear == true)
		{
			background.ClearStage();
			//score
			gc.GameScore.CalculateScore(this.mapTemplate.getPuzzleCondtionCount3, this.mapTemplate.getPuzzleCondtionCount1, this.mapTemplate.minRoomMove,
				this.mapTemplate.minObjectUse, this.mapTemplate.minHeroMove);
			
			// NewRecord is the result SaveDataManager.SetStageScore returned inside
			// CalculateScore.
			if (gc.GameScore.NewRecord)
			{
				gc.totalRanking.UpdateMyTotalScore(manager.GetTotalScore());
			}
			// The stored golden puzzle count is read before it is raised. A stored 0 is treated as
			// a first clear, e.g. stored 0 and current 2 stores 2 and sends the cleared-stage
			// total to the ranking.
			int goldenPuzzle = manager.GetGoldenPuzzle(gc.ThemeLevel, gc.stageLevel);
			int currentPuzzle = gc.PuzzleCount;
			if (goldenPuzzle < currentPuzzle)
			{
				manager.SetGoldenPuzzle(currentPuzzle);
			}
			if (goldenPuzzle == 0)
			{
				gc.totalRanking.UpdateMyClearedStageCount(manager.GetTotalStageClearCount());
			}
			manager.SetUnLockStage(0);
			GameObject.Find("GMSManager").GetComponent<GMSManager>().TryUpdateStage(true);
		}
		else
		{
			background.FailedStage();

			// The failure path writes save data here with SaveGameData.
			manager.SetGameOverCount();
			manager.SaveGameData();
			GameObject.Find("GMSManager").GetComponent<GMSManager>().TryUpdateStage(false);
		}
		//unit 제거

		DestroyUnit();

		// The focus room is cleared after the units are destroyed.
		RoomManager.GetInstance.SetfocusRoom(null);
	}
	

	protected override void Init(int theme, int stage)
	{
		LoadStage(theme, stage);
		SetRederTextureCamera(theme, mapTemplate.backGrooundImageID);
	}
	
	public int mapSubType;
	public void LoadStage(int themeNumber, int stageNumber)
	{
		// Random.Range with ints excludes the upper bound, so the subtype is 1 to 3 and differs
		// from the previous one, e.g. previous 2 gives 1 or 3. The first call sees 0, so any value
		// is accepted.
		int nextSubType = Random.Range(1,4);
		while (nextSubType == mapSubType)
			nextSubType = Random.Range(1,4);
		mapSubType = nextSubType;
		MapTemplate mapTemp = new MapTemplate(themeNumber, stageNumber, mapSubType);
		//스테이지(x?) 불러오기를 실패 하면 
		if (!mapTemp.LoadStage())
		{
			//강제로 메인 화면으로 전환 - 해당 스테이지 데이터가 없기 때문
			GoToMainMenu();
		}
		mapTemplate = mapTemp;
	}

	public void NextStage(int theme, int stage)
	{
		// Reuses this GameField for the next stage with the same steps as Init, then sets game
		// data and plays the start animation.
		LoadStage(theme, stage);
		SetRederTextureCamera(theme, mapTemplate.backGrooundImageID);
	
		SetGameData();
		//시작시 Ui 애니메이션 
		InGameUI.main.StageStart();
	}
}
