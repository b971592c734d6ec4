/*
 * Value struct holding a room number, a slide direction as a string, and frames to wait.
 */
using UnityEngine;

public struct SildeData
{
    public int roomNumber;
    public string slideDirection;
    public int waitFrame;
}
