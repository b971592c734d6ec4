using UnityEngine;

/// <summary>
/// 방에 배치되는 오브젝트들의 기본 클래스
/// The map data stores an object as ObjectType * 100 plus its sub type (ObjectIDInSaveLoadData), so
/// the numbers behind ObjectType are part of the map format: Exit is 0 and Ladder 1 (they carry no
/// sub type, ObjectFactory.CreateRoomObject), the others follow in ObjectFactory's order.
/// </summary>
public class RoomObject : MonoBehaviour
{
	public enum ObjectType
	{
		Exit,
		Ladder,
		Phone,
		Closet,
		Mirror,
		Ventilator,
		Magnetic,
		Compass,
		Bomb,
		Key,
		VentilatorSwitch,
		Gas,
		Subway,
	}

	protected Transform myTransform;

	// 오브젝트가 놓인 방
	protected Room myRoom;

	protected ObjectType objcectType;

	protected virtual void Awake()
	{
		myTransform = transform;
	}

	/// <summary>
	/// 오브젝트를 방에 놓는다. The object hangs under the room's root so it moves, rotates and hides
	/// with the room (Room.WallAndObjectHidden, Mirror.MoveLinkMirrorRoom).
	/// </summary>
	public virtual void SetRoom(Room room)
	{
		myRoom = room;
		myTransform.parent = room.transform.root;
	}

	public ObjectType GetObjectType()
	{
		return objcectType;
	}

	public int GetMyRoomID()
	{
		return myRoom.id;
	}
}
