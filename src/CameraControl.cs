using UnityEngine;

/// <summary>
/// Marks the main camera of a stage; RoomUIArrow looks it up on Camera.main.
/// </summary>
public class CameraControl : MonoBehaviour
{
}
