using UnityEngine;
using System.Collections;

/// <summary>
/// 테마 씬의 배경 액자 (the object tagged and named "BackGround")
/// Like MapTestFrame in the map test, the frame walls open around the map when the rooms come in
/// and play starts once they are open. At the end of a stage the rooms slide back out the way they
/// came and are removed, then the stage's panel manager ("ControlPanels") gets EndStage.
/// </summary>
public class BackGroundArt : MonoBehaviour
{
	private Transform BGWalls;
	private readonly float stretchFrameWidth = 91.0f;
	private readonly float stretchFrameHeight = 72.0f;

	// 방이 빠져나가는 시간: BackPosition waits 0.1 s, then slides for 3 s
	private readonly float roomsOutTime = 3.2f;

	public void SetFrameSize(int width, int height, float waitTime)
	{
		ResetFramePosition();
		StartCoroutine(SetFrame(width, height, waitTime));
	}

	/// <summary>
	/// 스테이지 클리어: the rooms leave, then the clear panels follow (EndStage(true)).
	/// </summary>
	public void ClearStage()
	{
		StartCoroutine(EndStage(true));
	}

	/// <summary>
	/// 스테이지 실패: the rooms leave, then the failed panel follows (EndStage(false)).
	/// </summary>
	public void FailedStage()
	{
		StartCoroutine(EndStage(false));
	}

	/// <summary>
	/// 재시작: the rooms leave and are removed; GameField waits for that before it builds the stage
	/// again.
	/// </summary>
	public void RestartStage()
	{
		StartCoroutine(RoomsOut());
	}

	/// <summary>
	/// 다음 스테이지로: the frame closes and the next stage (GameContext.stageLevel, already
	/// advanced) is built.
	/// </summary>
	public void BGForward()
	{
		StartCoroutine(Forward());
	}

	private IEnumerator EndStage(bool isClear)
	{
		yield return StartCoroutine(RoomsOut());

		GameObject.Find("ControlPanels").SendMessage("EndStage", isClear);
	}

	private IEnumerator Forward()
	{
		CloseFrame();
		yield return new WaitForSeconds(1.0f);

		GameContext.GetInstance.NextStage();
	}

	/// <summary>
	/// Each room goes back off screen on the side it came in from (the stage's slide data, by the
	/// cell the room stands in now), then every room is removed.
	/// </summary>
	private IEnumerator RoomsOut()
	{
		GameContext gc = GameContext.GetInstance;
		RoomManager rm = RoomManager.GetInstance;

		if (rm.GetRoomCount() > 0 && gc.stage != null)
		{
			SildeData[] slide = gc.slideRooms.GetSlide(gc.stage.Width, gc.stage.Height, gc.stage.roomArrangType);
			foreach (Room room in rm._pool.Values)
			{
				string dir = "U";
				int roomNumber = room.positionY * gc.stage.Width + room.positionX + 1;
				foreach (SildeData sld in slide)
				{
					if (sld.roomNumber == roomNumber)
						dir = sld.slideDirection;
				}
				room.BackPosition(dir, 0);
			}
			yield return new WaitForSeconds(roomsOutTime);
		}

		CloseFrame();
		rm.ClearRoom();
	}

	/// <summary>
	/// Waits, slides the four walls open around a width x height map over 4.5 seconds, then waits
	/// the same time before play starts, as MapTestFrame does.
	/// </summary>
	private IEnumerator SetFrame(int width, int height, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		MoveWall("BGWall_L", new Vector3(-18.0f - Room.ROOMWIDTH * ((float)width / 2), 0, 0), 4.5f);
		MoveWall("BGWall_R", new Vector3(18.0f + Room.ROOMWIDTH * ((float)width / 2), 0, 0), 4.5f);
		MoveWall("BGWall_U", new Vector3(0, 12.0f + Room.ROOMHEIGHT * ((float)height / 2), 0), 4.5f);
		MoveWall("BGWall_D", new Vector3(0, -12.0f - Room.ROOMHEIGHT * ((float)height / 2), 0), 4.5f);

		yield return new WaitForSeconds(4.5f);
		GameContext gc = GameContext.GetInstance;
		gc.isGameStart = true;
	}

	/// <summary>
	/// 액자를 다시 닫는다 (the walls go back to the fully stretched spots).
	/// </summary>
	private void CloseFrame()
	{
		MoveWall("BGWall_L", new Vector3(-stretchFrameWidth, 0, 0), 1.0f);
		MoveWall("BGWall_R", new Vector3(stretchFrameWidth, 0, 0), 1.0f);
		MoveWall("BGWall_U", new Vector3(0, stretchFrameHeight, 0), 1.0f);
		MoveWall("BGWall_D", new Vector3(0, -stretchFrameHeight, 0), 1.0f);
	}

	private void MoveWall(string wallName, Vector3 position, float time)
	{
		iTween.MoveTo(BGWalls.Find(wallName).gameObject, iTween.Hash(new object[]
			{
				"position", position,
				"time", time,
				"islocal", true
			}));
	}

	private void ResetFramePosition()
	{
		BGWalls.Find("BGWall_L").localPosition = new Vector3(-stretchFrameWidth, 0.0f, 0.0f);
		BGWalls.Find("BGWall_R").localPosition = new Vector3(stretchFrameWidth, 0.0f, 0.0f);
		BGWalls.Find("BGWall_U").localPosition = new Vector3(0.0f, stretchFrameHeight, 0.0f);
		BGWalls.Find("BGWall_D").localPosition = new Vector3(0.0f, -stretchFrameHeight, 0.0f);
	}

	void Awake()
	{
		BGWalls = transform.Find("BGWalls1");
		ResetFramePosition();
	}
}
