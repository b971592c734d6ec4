using UnityEngine;

/// <summary>
/// Holder of the game's shared definitions; TutorailField imports it under the alias GameDefine_HM.
/// </summary>
public class GameDefine
{
}
