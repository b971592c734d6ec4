using UnityEngine;

/// <summary>
/// 사다리 클래스
/// </summary>
public class Ladder : RoomObject 
{
	protected override void Awake()
	{
		base.Awake();
		// This class only marks the object as a Ladder.
		objcectType = ObjectType.Ladder;
	}
}
