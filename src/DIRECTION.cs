using UnityEngine;

/// <summary>
/// Compass side of a room, used by the map tool as an index into a room's four walls, which are
/// kept in the order up, right, down, left (DataRoom.SetArrondWalls): east is the right wall and
/// west the left one.
/// </summary>
public enum DIRECTION
{
	EAST = 1,
	WEST = 3,
}
