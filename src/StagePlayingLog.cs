using UnityEngine;

/// <summary>
/// 유저가 인게임을 실행하는 도중 발생하는 로직에 대한 로그를 담습니다.
/// </summary>
public class StagePlayingLog
{
	/// <summary>
	/// 방을 이동시킨 횟수
	/// </summary>
	int moveRoomCount;

	/// <summary>
	/// 방을 회전시킨 횟수
	/// </summary>
	int rotateRoomCount;

	/// <summary>
	/// 벽 아이템을 사용해 벽을 파괴시킨 횟수
	/// </summary>
	int destoryWallCount;

	/// <summary>
	/// 램프 아이템을 사용한 횟수
	/// </summary>
	int useLampCount;

	/// <summary>
	/// 사용한 아이템 갯수
	/// </summary>
	int useItemCount;

	/// <summary>
	/// 추가 이동 획득 아이템을 사용한 횟수
	/// </summary>
	int useExtramoveCount;

	/// <summary>
	/// 마리오네트의 조각을 모두 모았는지 기록합니다.
	/// </summary>
	bool completeMarionette;

	/// <summary>
	/// 마리오네트를 파괴했는지 기록합니다.
	/// </summary>
	bool destoryMarionette;
	
	public StagePlayingLog() { }

	/// <summary>
	/// 게임이 끝나고 얻은 게임 로그를 영구적으로 저장합니다.
	/// </summary>
	public void ApplyGamePlayData()
	{
		SaveDataManager save = SaveDataManager.GetInstance;

		// Each counter is added to the saved totals, so the log must be cleared afterwards or the
		// next call counts it twice.
		save.AddUsedLampCount(useLampCount);
		save.AddDestroyedWall(destoryWallCount);
		save.AddItemUseCount(useItemCount);
		save.AddExtraMoveCount(useExtramoveCount);
		save.AddRoomMoveCount(moveRoomCount);
		save.AddRoomRotateCount(rotateRoomCount);

		// The marionette flags each add at most one to the saved totals per applied log.
		if (destoryMarionette == true) save.SetDestroyMarionetteCount();
		if (completeMarionette == true) save.SetCompleteMarionetteCount();

		InitLog();
	}

	/// <summary>
	/// 기록된 게임 로그를 초기화합니다.
	/// </summary>
	public void InitLog()
	{
		moveRoomCount = 0;
		rotateRoomCount = 0;
		destoryWallCount = 0;
		useLampCount = 0;
		useItemCount = 0;
		useExtramoveCount = 0;
		completeMarionette = false;
		destoryMarionette = false;
	}

	public void MoveRoom()
	{
		moveRoomCount++;
	}

	public void RotateRoom()
	{
		rotateRoomCount++;
	}

	public void UseLamp()
	{
		useLampCount++;
	}

	public void DestoryWall()
	{
		destoryWallCount++;
	}

	public void UseExtramove()
	{
		useExtramoveCount++;
	}

	public void UseItem()
	{
		useItemCount++;
	}

	public void CompleteMarionette()
	{
		completeMarionette = true;
	}

	public void DestroyMarionette()
	{
		destoryMarionette = true;
	}
}
