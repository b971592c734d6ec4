using UnityEngine;

/// <summary>
/// Slots of RoomGraph.NodeRoom.linkRoom, one per side in the wall order; LINK_MAX is the count.
/// </summary>
public enum RoomLink
{
    LINK_UP,
    LINK_RIGHT,
    LINK_DOWN,
    LINK_LEFT,
    LINK_MAX,
}
