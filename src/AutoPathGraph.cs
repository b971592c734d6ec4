/*
 * Links each room node to its grid neighbours, then uses those links to choose a ladder between
 * two rooms. BuildGraph reads positions and wall types through RoomManager and the
 * GameContext.stage.rooms grid of ids, where UP is y + 1, and writes each node's four directional
 * links. FindLadder only follows those links, so BuildGraph has to run first on a current node
 * list, which the constructor fills without links.
 */
using UnityEngine;

public class AutoPathGraph : RoomGraph 
{
	public AutoPathGraph()
	{
		SetRoomList();
	}

	public override void BuildGraph()
	{
		RoomManager rms = RoomManager.GetInstance;

		//リンク情報を初期化
		foreach (NodeRoom nr in roomList) nr.ClearLink();

		GameContext context = GameContext.GetInstance;

		// Vertical links need a ladder in the lower room of the pair: UP tests this room and DOWN
		// tests the room below. So if (2,0) has a ladder and neither facing wall is Gold or Crack,
		// (2,0) links UP to (2,1) and (2,1) links DOWN to (2,0); horizontal links test only the
		// facing walls.
		foreach (NodeRoom nr in roomList)
		{
			Room room = rms[nr.roomID];
			Room othroom = null;

			int positionX = room.positionX;
			int positionY = room.positionY;

			//リンク情報を生成

			//Room上
			if (positionY < context.stage.Height - 1)
			{
				int roomID  = context.stage.rooms[positionX, positionY + 1];
				
				othroom = rms[roomID];

				if(othroom != null 
					&& room.GetWallType((int)RoomSide.UP) != RoomWallType.Gold &&room.GetWallType((int)RoomSide.UP) != RoomWallType.Crack 
					&& othroom.GetWallType((int)RoomSide.DOWN) != RoomWallType.Gold &&othroom.GetWallType((int)RoomSide.DOWN) != RoomWallType.Crack
					&& room.GetRoomObject(RoomObject.ObjectType.Ladder) != null)
				{
					nr.linkRoom[(int)RoomLink.LINK_UP] = roomList[roomID];
				}
			}

			//Room右
			if (positionX < context.stage.Width - 1)
			{
				int roomID = context.stage.rooms[positionX + 1, positionY];

				othroom = rms[roomID];

				if (othroom != null 
					&& room.GetWallType((int)RoomSide.RIGHT) != RoomWallType.Gold && room.GetWallType((int)RoomSide.RIGHT) != RoomWallType.Crack 
					&& othroom.GetWallType((int)RoomSide.LEFT) != RoomWallType.Gold && othroom.GetWallType((int)RoomSide.LEFT) != RoomWallType.Crack)
				{
					nr.linkRoom[(int)RoomLink.LINK_RIGHT] = roomList[roomID];
				}
			}

			//Room下
			if (positionY > 0)
			{
				int roomID = context.stage.rooms[positionX, positionY - 1];

				othroom = rms[roomID];

				if (othroom != null 
					&& room.GetWallType((int)RoomSide.DOWN) != RoomWallType.Gold && room.GetWallType((int)RoomSide.DOWN) != RoomWallType.Crack 
					&& othroom.GetWallType((int)RoomSide.UP) != RoomWallType.Gold && othroom.GetWallType((int)RoomSide.UP) != RoomWallType.Crack
					&& othroom.GetRoomObject(RoomObject.ObjectType.Ladder) != null)
				{
					nr.linkRoom[(int)RoomLink.LINK_DOWN] = roomList[roomID ];
				}
			}

			//Room左
			if (positionX > 0)
			{
				int roomID = context.stage.rooms[positionX - 1, positionY];

				othroom = rms[roomID];

				if (othroom != null
					&& room.GetWallType((int)RoomSide.LEFT) != RoomWallType.Gold && room.GetWallType((int)RoomSide.LEFT) != RoomWallType.Crack
					&& othroom.GetWallType((int)RoomSide.RIGHT) != RoomWallType.Gold && othroom.GetWallType((int)RoomSide.RIGHT) != RoomWallType.Crack)
				{
					nr.linkRoom[(int)RoomLink.LINK_LEFT] = roomList[roomID];
				}
			}
			
		}// foreach roomList
	}// BuildGraph

	/// <summary>
	/// Walks from startRoom along RIGHT or LEFT links toward endRoom's column, keeping the first
	/// ladder on the way that leads toward endRoom's row. If the walk reaches that column and the
	/// node there has the needed vertical link, its ladder replaces the kept one; equal rows give
	/// null. Example: start (0,0) and end (2,1) pick RIGHT, check (0,0) and (1,0) for UP links,
	/// then stop at (2,0) and prefer its ladder.
	/// </summary>
	public Ladder FindLadder(Room startRoom, Room endRoom)
	{
		RoomManager rms = RoomManager.GetInstance;

		NodeRoom goalNode = roomList[startRoom.id];

		int vec = (int)RoomLink.LINK_RIGHT;

		if(startRoom.positionX <= endRoom.positionX)
		{
			vec = (int)RoomLink.LINK_RIGHT;
		}
		else if(startRoom.positionX > endRoom.positionX)
		{
			vec = (int)RoomLink.LINK_LEFT;
		}

		Ladder ladder = null;

		if(startRoom.positionY < endRoom.positionY)
		{
			Room curroom = rms[goalNode.roomID];

			while(curroom.positionX != endRoom.positionX)
			{
				if(goalNode.linkRoom[(int)RoomLink.LINK_UP] != null && ladder == null)
				{
					ladder = curroom.GetRoomObject(RoomObject.ObjectType.Ladder).GetComponent<Ladder>();
				}

				goalNode = goalNode.linkRoom[vec];

				if(goalNode != null)
				{
					curroom = rms[goalNode.roomID];
				}
				else
				{
					// A missing horizontal link ends the walk with goalNode null, which skips the
					// column check and keeps any ladder already found.
					break;
				}
			}

			if(goalNode != null && goalNode.linkRoom[(int)RoomLink.LINK_UP] != null)
			{
				Room room = rms[goalNode.roomID];
				
				GameObject gameObj = room.GetRoomObject(RoomObject.ObjectType.Ladder);
				
				if (gameObj != null) ladder = gameObj.GetComponent<Ladder>();
			}

			return ladder;

		}
		else if(startRoom.positionY > endRoom.positionY)
		{
			Room curroom = rms[goalNode.roomID];

			while(curroom.positionX != endRoom.positionX)
			{
				if(goalNode.linkRoom[(int)RoomLink.LINK_DOWN] != null && ladder == null)
				{
					// Going down, the ladder is read from the room below, matching BuildGraph's
					// DOWN rule.
					Room room = rms[goalNode.linkRoom[(int)RoomLink.LINK_DOWN].roomID];
					
					ladder = room.GetRoomObject(RoomObject.ObjectType.Ladder).GetComponent<Ladder>();
				}

				goalNode = goalNode.linkRoom[vec];

				if(goalNode != null)
				{
					curroom = rms[goalNode.roomID];
				}
				else
				{
					break;
				}
			}

			if(goalNode != null && goalNode.linkRoom[(int)RoomLink.LINK_DOWN] != null)
			{
				Room room = rms[goalNode.linkRoom[(int)RoomLink.LINK_DOWN].roomID];
				GameObject rm = room.GetRoomObject(RoomObject.ObjectType.Ladder);

				if (rm != null) ladder = rm.GetComponent<Ladder>();
			}
			
			return ladder;
		}
		

		return ladder;

	}
		
}
