using UnityEngine;

/// <summary>
/// 지하철 클래스
/// </summary>
public class Subway : RoomObject 
{
	private int id;

	private static int subwayCount = 0;
	/// <summary>
	/// Only two stations are supported; a third SetRoom call would write past the end of this
	/// array.
	/// </summary>
	private static Subway[] subway = new Subway[2];

	public bool TakeInSubway(Character passenger, Room destination)
	{
		if (passenger == null || destination == null)
		{
			return false;
		}
		
		// Travel needs both stations; subway[1] is filled by the second SetRoom call.
		if (subway[1] == null) 
		{
			return false;
		}

		// The destination must be on the same row and must not be this station's own room.
		if (this.myRoom.id == destination.id /*유저가 놓은 위치*/|| this.myRoom.positionY != destination.positionY)
		{
			return false;
		}

		// X 값 서로 체크(XXXXXOXXXXX)일때 X 안에 o 가 아니면 false
		RoomManager rm = RoomManager.GetInstance;
		// The destination must lie between the two stations. For example, with stations at x = 2
		// and x = 6, x = 4 is accepted and x = 7 is refused.
		if (rm[subway[0].GetMyRoomID()].positionX < rm[subway[1].GetMyRoomID()].positionX)
		{
			if (destination.positionX < rm[subway[0].GetMyRoomID()].positionX ||
			    destination.positionX > rm[subway[1].GetMyRoomID()].positionX)
			{
				return false;
			}
		}
		else
		{
			if (destination.positionX < rm[subway[1].GetMyRoomID()].positionX ||
			    destination.positionX > rm[subway[0].GetMyRoomID()].positionX)
			{
				return false;
			}
		}
		
		passenger.Teleport(destination.transform.position);

		return true;
	}

	public override void SetRoom(Room room)
	{
		base.SetRoom(room);

		// Ids take the first free slot, and OnDestroy decrements the counter.
		id = subway[0] == null ? 0 : subwayCount;
		subway[id] = this;
		subwayCount++;
	}

	protected override void Awake()
	{
		base.Awake();
		objcectType = ObjectType.Subway;
	}

	protected void OnDestroy()
	{	
		subwayCount--;
		subway[id] = null;
	}
}
