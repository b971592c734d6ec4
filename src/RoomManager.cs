/*
 * Keeps every Room in a SortedDictionary keyed by an id it issues, so enumeration runs in
 * ascending id order. It also tracks the focused room, pushes barrier-wall and arrow settings to
 * all registered rooms, and counts rooms whose IsGaolPositioon is set.
 */
using System.Collections.Generic;

public class RoomManager
{
	Room foucusRoom;
	
	private object lockThis = new object();
	
	public SortedDictionary<int, Room> _pool = new SortedDictionary<int, Room>();
	
	private int next_id = 0;

	private RoomManager()
	{

	}
	
	public static RoomManager GetInstance
	{
		get
		{
			return Singleton<RoomManager>.GetInstance;
		}
	}

	public int Register(Room newRoom)
	{
		int id = 0;
		lock(lockThis)
		{
			// Ids are issued in order from 1 and reset by ClearRoom.
			id = ++next_id;
			_pool[id] = newRoom;
		}

		return id;
	}

	public void Unregister(int _id)
	{
		lock(lockThis)
		{
			_pool.Remove(_id);
		}
	}

	/// <summary>
	/// Unknown ids give null rather than throwing, which callers such as the room graph test for.
	/// </summary>
	public Room this[int _id]
	{
		get
		{
			Room room = null;
			
			_pool.TryGetValue(_id, out room);
			
			return room;
		}
	}

	/// <summary>
	/// The previous room gets OffFocus before being replaced, and every focus change clears
	/// GameContext's AnnRotateRoom.
	/// </summary>
	public void SetfocusRoom(Room room)
	{
		if(foucusRoom != null)
		{
				foucusRoom.OffFocus();
		}
		
		foucusRoom = room;
		
		GameContext.GetInstance.AnnRotateRoom = false;
	}

	public Room GetFocusRoom()
	{
		return foucusRoom;
	}

	public int GetRoomCount()
	{
		return _pool.Count;
	}

	
	/// <summary>
	/// The first room's position is saved before it is overwritten; an id missing from the pool
	/// throws KeyNotFoundException. Afterwards room2 takes focus and every room's barrier wall is
	/// reset with false.
	/// </summary>
	public void SwapRoomPosition(int roomid1, int roomid2)
	{
		int prevPosX = _pool[roomid1].positionX;
		int prevPosY = _pool[roomid1].positionY;
		
		_pool[roomid1].SetRoomPosition(_pool[roomid2].positionX,_pool[roomid2].positionY);
		_pool[roomid2].SetRoomPosition(prevPosX,prevPosY);
		
		_pool[roomid2].FocusThisRoom();


		SetRoomsBarreirWall(false);
	}

	public void ClearRoom()
	{
		//データベース内の解放
		foreach(Room room in _pool.Values)
		{
			if(room != null)
				UnityEngine.Object.Destroy(room.gameObject);
		}
		
		_pool.Clear();
		
		next_id = 0;
	}
	
	public void SetRoomsBarreirWall(bool allBlock)
	{
		foreach(Room room in GetInstance._pool.Values)
		{
			room.SetBarrierWall( allBlock );
		}
	}
	//矢印タイプチェンジ
	public void SetRoomArrowChanage(int arrowType)
	{
		foreach(Room room in GetInstance._pool.Values)
		{
			room.SetArrowType(arrowType);
		}
	}

	///<summary>正解位置にある部屋数を取得</summary>
	public int GetCorrectRoomCount()
	{
		int correctCount = 0;
		
		foreach(Room room in _pool.Values)
		{
			if(room.IsGaolPositioon)correctCount++;
		}
		
		return correctCount;
	}

	///<summary>正解位置にある部屋数の割合を取得</summary>
	public float  GetCorrectRoomRate()
	{
		int correctCount = GetCorrectRoomCount();
		
		// Example: 3 of 4 rooms in place gives 0.75; with no rooms, 0f/0f yields NaN instead of an
		// exception.
		return (float)correctCount/(float)_pool.Count;
	}

	/// <summary>
	/// Checks every registered room in id order, so gaps left by Unregister are skipped.
	/// </summary>
	public Room GetEventRoom(int eventid)
	{
		// When several rooms share an event id, the one with the lowest room id is returned.
		foreach(Room room in _pool.Values)
		{
			if(room.eventID == eventid)
				return room;
		}

		return null;
	}
	
	public static implicit operator bool(RoomManager _u)
	{
		return !(_u == null);
	}
	//end class
}
