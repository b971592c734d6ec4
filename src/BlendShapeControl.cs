using UnityEngine;

/// <summary>
/// Blend-shape playback on the models. The engine plays the blend shapes; the game only sets how
/// often they repeat (GameContext.SetGameQuality).
/// </summary>
public class BlendShapeControl : MonoBehaviour
{
	public static float repeatRating = 1.0f;
}
