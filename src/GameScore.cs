/*
 * Counts room moves, object uses and hero moves during a stage and turns them into three scores
 * when the stage is cleared. Each score is positive only while its count stays within an allowance
 * built from the map's puzzle count and minimum moves. The total is stored through
 * SaveDataManager, which reports whether it is a new record. ResetScore zeroes every count, score
 * and the record flag.
 */
using UnityEngine;

public class GameScore
{
	private int _roomMoveCount;
	private int _objectUseCount;
	private int _heroMoveCount;
	
	private int _roomMoveScore;
	private int _objectUseScore;
	private int _heroMoveScore;
	private bool _NewRecord;
	
	//container 개수
	private float weightValue = 10.0f;

	public GameScore()
	{
		InitGameScore();
	}
	
	public int RoomMoveScore
	{
		get { return _roomMoveScore; }
	}
	
	public int ObjectScore
	{
		get { return _objectUseScore; }
	}
	
	public int HeroMoveScore
	{
		get { return _heroMoveScore; }
	}
	
	public int StageScore
	{
		get { return _roomMoveScore + _objectUseScore + _heroMoveScore; }
	}
	
	public bool NewRecord
	{
		get { return _NewRecord; }
	}

	public void IncreaseRoomMoveCount()
	{
		_roomMoveCount++;
	}
	
	public void IncreaseObjectCount()
	{
		_objectUseCount++;
	}
	
	public void IncreaseHeroMoveCount()
	{
		_heroMoveCount++;
	}
	
	
	public void ResetScore()
	{
		this._roomMoveCount = 0;	
		this._objectUseCount = 0;
		this._heroMoveCount = 0;
		this._roomMoveScore = 0;
		this._objectUseScore = 0;
		this._heroMoveScore = 0;
		this._NewRecord = false;
	}
	
	/// <summary>
	/// Allowance = weightValue * puzzle3 + minimum; score = (allowance - count) * factor * 25 /
	/// puzzle3. With puzzle3 2, minRoomMove 5 and 12 room moves: allowance 25, score (25 - 12) * 50
	/// * 12.5 = 8125. A count above the allowance scores 0.
	/// </summary>
	public void CalculateScore(float puzzle3, float puzzle1, float minRoomMove, float minObjectUse, float minHerMove)
	{
		//방이동
		if (puzzle3 == 0)
			puzzle3 = 0.25f;
		if (weightValue * puzzle3 + minRoomMove < _roomMoveCount)
		{
			_roomMoveScore = 0;	
		}
		else
		{
			_roomMoveScore = (int)((weightValue * puzzle3 + minRoomMove - _roomMoveCount) * (50*(25/puzzle3)));
		}
			
		//조작물
		if (weightValue * puzzle3 + minObjectUse < _objectUseCount)
		{
			_objectUseScore = 0;
		}
		else
		{
			_objectUseScore = (int)((weightValue * puzzle3 + minObjectUse -_objectUseCount) * (35*(25/puzzle3)));
		}
			
		//이동 횟수
		if (weightValue * puzzle3 + minHerMove < _heroMoveCount)
		{
			_heroMoveScore = 0;
		}
		else
		{
			_heroMoveScore = (int)((weightValue * puzzle3 + minHerMove - _heroMoveCount) * (11*(25/puzzle3)));
		}
		
		SaveDataManager manager = SaveDataManager.GetInstance;
		GameContext gc = GameContext.GetInstance;
		// The stage total is saved under the current theme and stage, and its return sets
		// NewRecord.
		_NewRecord = manager.SetStageScore(gc.ThemeLevel, gc.stageLevel, _roomMoveScore + _objectUseScore + _heroMoveScore);
	}
	
	private void InitGameScore()
	{
		ResetScore();
	}
}
