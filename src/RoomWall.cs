using UnityEngine;

/// <summary>
/// Index of each wall in a map room's wall data (DataRoom.GetWall): top, right, bottom, left.
/// </summary>
public enum RoomWall
{
    Top,
    Right,
    Bottom,
    Left,
}
