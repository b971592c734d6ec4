using UnityEngine;

/// <summary>
/// 옷장 클래스
/// Two closets of the same closetType are a pair: the heroine enters one and leaves by the other.
/// </summary>
public class Closet : RoomObject
{
	public int closetType;

	public Animation ani;

	// 연결된 옷장
	private Closet linkCloset;

	/// <summary>
	/// 연결된 옷장이 있는 방 반환
	/// The room is resolved by id through RoomManager at call time, so it follows a moved room.
	/// </summary>
	public Room GetLinkedRoom()
	{
		if (linkCloset == null)
			return null;

		RoomManager rm = RoomManager.GetInstance;
		return rm[linkCloset.GetMyRoomID()];
	}

	public Closet GetLinkCloset()
	{
		return linkCloset;
	}

	/// <summary>
	///  옷장 문이 열리는 애니메이션을 실행
	/// </summary>
	public void PlayAnimationClosetOpen()
	{
		if (ani != null && ani.isPlaying == false)
		{
			ani.Rewind("closet_open");
			ani.CrossFade("closet_open");
		}
	}

	/// <summary>
	/// 같은 closetType 의 옷장과 짝을 짓는다 (the later one links both sides, as Phone does).
	/// </summary>
	public override void SetRoom(Room room)
	{
		base.SetRoom(room);

		RoomManager rm = RoomManager.GetInstance;

		foreach (Room OtherRoom in rm._pool.Values)
		{
			if (myRoom.id != OtherRoom.id)
			{
				Closet otherCloset = OtherRoom.GetComponentInChildren<Closet>();
				if (otherCloset != null && otherCloset.closetType == closetType)
				{
					linkCloset = otherCloset;
					linkCloset.linkCloset = this;
					break;
				}
			}
		}
	}

	/// <summary>
	/// closetType 설정 (subType / 10 of the map data)
	/// </summary>
	public void SetSubType(int type)
	{
		closetType = type;
	}

	protected override void Awake()
	{
		base.Awake();
		objcectType = ObjectType.Closet;

		ani = GetComponentInChildren<Animation>();
	}
}
