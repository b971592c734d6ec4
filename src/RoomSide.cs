using UnityEngine;

/// <summary>
/// Side of a room as an index into its four walls (Room.GetWallType): up, right, down, left, the
/// order of the wall slots.
/// </summary>
public enum RoomSide
{
    UP,
    RIGHT,
    DOWN,
    LEFT,
}
