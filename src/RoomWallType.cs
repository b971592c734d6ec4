using UnityEngine;

public enum RoomWallType
{
    /// <summary>
    /// None is 0, the value of an unset wall.
    /// </summary>
    None,
    Gold,
    Crack,
    Collapse,
    Door,
    DoorGold,
    DoorSilver,
    DoorBronze,
}
