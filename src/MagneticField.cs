/*
 * Applies a magnet effect from one room to its four grid neighbours in gc.stage.rooms, where a
 * nonzero cell is a room id looked up in RoomManager and 0 is empty. An occupied adjacent cell is
 * pushed one step away with MoveType.MAGNET and vibrates if it cannot move. An adjacent room on
 * the grid's outer edge only vibrates. If the adjacent cell is empty, the room two cells away is
 * pulled toward the source instead. Right, left, up and down are handled in that order.
 */
using UnityEngine;

public class MagneticField  
{
	public MagneticField()
	{
		
	}

	public void OccurEffect(Room effectRoom)
	{
		effectRoom.OccurMagneticField();
		RoomManager rm = RoomManager.GetInstance;
		Room tempRoom = null;

		int tempInt = 0;
		GameContext gc = GameContext.GetInstance;
		//해당 방의 오른쪽 방
		if (effectRoom.positionX < gc.stage.Width - 1)
		{
			// At Width - 2 the neighbour sits in the last column and cannot be pushed further, so
			// it only vibrates.
			if (effectRoom.positionX == gc.stage.Width - 2)
			{
				tempInt = gc.stage.rooms[effectRoom.positionX + 1, effectRoom.positionY];
				if (tempInt != 0)
				{
					tempRoom = rm[tempInt];
					tempRoom.Vibrate(RoomMoveDirection.RIGHT);
				}
			}
			else
			{
				// Here positionX is at most Width - 3, so positionX + 2 is also inside the grid
				// for the pull case.
				tempInt = gc.stage.rooms[effectRoom.positionX + 1, effectRoom.positionY];
				if (tempInt != 0)
				{
					tempRoom = rm[tempInt];
					if (!tempRoom.MoveRoomObject(RoomMoveDirection.RIGHT, Room.MoveType.MAGNET))
					{
						tempRoom.Vibrate(RoomMoveDirection.RIGHT);
					}
				}
				else
				{
					// Pull: with Width 5 and the room at X 1, an empty X 2 makes the room at X 3
					// move LEFT toward the source.
					tempInt = gc.stage.rooms[effectRoom.positionX + 2, effectRoom.positionY];
					if (tempInt != 0)
					{
						tempRoom = rm[tempInt];
						if (!tempRoom.MoveRoomObject(RoomMoveDirection.LEFT, Room.MoveType.MAGNET))
						{
							tempRoom.Vibrate(RoomMoveDirection.LEFT);
						}
					}
				}
			}
		}
		//해당 방의 왼쪽 방
		if (effectRoom.positionX > 0)
		{
			// Mirror of the right side: at X 1 the neighbour is in column 0 and only vibrates, and
			// from X 2 on X - 2 is in range.
			if (effectRoom.positionX == 1)
			{
				tempInt = gc.stage.rooms[effectRoom.positionX - 1, effectRoom.positionY];
				if (tempInt != 0)
				{
					tempRoom = rm[tempInt];
					tempRoom.Vibrate(RoomMoveDirection.LEFT);
				}
			}
			else
			{
				tempInt = gc.stage.rooms[effectRoom.positionX - 1, effectRoom.positionY];
				if (tempInt != 0)
				{
					tempRoom = rm[tempInt];
					if (!tempRoom.MoveRoomObject(RoomMoveDirection.LEFT, Room.MoveType.MAGNET))
					{
						tempRoom.Vibrate(RoomMoveDirection.LEFT);
					}
				}
				else
				{
					tempInt = gc.stage.rooms[effectRoom.positionX - 2, effectRoom.positionY];
					if (tempInt != 0)
					{
						tempRoom = rm[tempInt];
						if (!tempRoom.MoveRoomObject(RoomMoveDirection.RIGHT, Room.MoveType.MAGNET))
						{
							tempRoom.Vibrate(RoomMoveDirection.RIGHT);
						}
					}
				}
			}
		}
		//해당 방의 위쪽 방
		if (effectRoom.positionY < gc.stage.Height - 1)
		{
			if (effectRoom.positionY == gc.stage.Height - 2)
			{
				tempInt = gc.stage.rooms[effectRoom.positionX, effectRoom.positionY + 1];
				if (tempInt != 0)
				{
					tempRoom = rm[tempInt];
					tempRoom.Vibrate(RoomMoveDirection.UP);
				}
			}
			else
			{
				tempInt = gc.stage.rooms[effectRoom.positionX, effectRoom.positionY + 1];
				if (tempInt != 0)
				{
					tempRoom = rm[tempInt];
					if (!tempRoom.MoveRoomObject(RoomMoveDirection.UP, Room.MoveType.MAGNET))
					{
						tempRoom.Vibrate(RoomMoveDirection.UP);
					}
				}
				else
				{
					tempInt = gc.stage.rooms[effectRoom.positionX, effectRoom.positionY + 2];
					if (tempInt != 0)
					{
						tempRoom = rm[tempInt];
						if (!tempRoom.MoveRoomObject(RoomMoveDirection.DOWN, Room.MoveType.MAGNET))
						{
							tempRoom.Vibrate(RoomMoveDirection.DOWN);
						}
					}
				}
			}
		}
		//해당 방의 아래쪽 방
		if (effectRoom.positionY > 0)
		{
			// At Y 1 the neighbour is in row 0 and only vibrates; otherwise a room at Y - 1 is
			// pushed DOWN or one at Y - 2 is pulled UP.
			if (effectRoom.positionY == 1)
			{
				tempInt = gc.stage.rooms[effectRoom.positionX, effectRoom.positionY - 1];
				if (tempInt != 0)
				{
					tempRoom = rm[tempInt];
					tempRoom.Vibrate(RoomMoveDirection.DOWN);
				}
			}
			else
			{
				tempInt = gc.stage.rooms[effectRoom.positionX, effectRoom.positionY - 1];
				if (tempInt != 0)
				{
					tempRoom = rm[tempInt];
					if (!tempRoom.MoveRoomObject(RoomMoveDirection.DOWN, Room.MoveType.MAGNET))
					{
						tempRoom.Vibrate(RoomMoveDirection.DOWN);
					}
				}
				else
				{
					tempInt = gc.stage.rooms[effectRoom.positionX, effectRoom.positionY - 2];
					if (tempInt != 0)
					{
						tempRoom = rm[tempInt];
						if (!tempRoom.MoveRoomObject(RoomMoveDirection.UP, Room.MoveType.MAGNET))
						{
							tempRoom.Vibrate(RoomMoveDirection.UP);
						}
					}
				}
			}
		}
	}
}
