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
    Nothing = None,
    Empty = None,
    // Key and lock colours (Key.KeyType, Door's lock type = door wall type less DoorGold): gold 0,
    // silver 1, bronze 2; a master key opens any lock.
    Silver = 1,
    Bronze = 2,
    Master = 3,
}
