/*
 * Doll states, numbered in declaration order from Complete at 0.
 */
using UnityEngine;

public enum WodenDollState
{
    //checkmove.call-[1-complete.call][0-move.call]
    Complete,
    Move,
    
    //shill.call-[2-idle.call][3-attack.call][4-faint.call][5-sleep.call][6-awake.call] screenchg.cs-[7jump.call][8fall.call] rocell.cs-[9die.call]+[10stop.call] mark.cs-[11gameclear.call]
    Idle,
    Attack,
    Faint,
    Sleep,
    Awake,
    
    JumpUp,
    JumpDown,
    Dead,
    Stop,
	GameClear,
	
	/// <summary>
	/// These follow GameClear and take the values 12, 13 and 14.
	/// </summary>
	MoveLeft, MoveRight, UpStop,
}
