/*
 * Six room movement directions, from UP at 0 to FRONT at 5.
 */
using UnityEngine;

public enum RoomMoveDirection
{
    UP,
    RIGHT,
    DOWN,
    LEFT,
    BACK,
    FRONT,
}
