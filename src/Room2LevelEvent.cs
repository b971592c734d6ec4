/*
 * Keeps a level index and its RoomsEvent array, shared through Singleton; the array starts as one
 * empty slot.
 */
using UnityEngine;

public class Room2LevelEvent
{
	#region singleton method

	public Room2LevelEvent()
	{
		events[0] = null;
	}

	public static Room2LevelEvent GetInstance
	{
		get 
		{ 
			return Singleton<Room2LevelEvent>.GetInstance;
		}
	}

	#endregion

	public int levelIndex;
	public RoomsEvent[] events = new RoomsEvent[1]; 
}
