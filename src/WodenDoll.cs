using UnityEngine;
using System.Collections;

/// <summary>
/// 마리오네트(살아난 나무 인형)
/// Made by Stage.ReviveWodenDoll from the completed doll body. While its rising animation plays
/// (DollInitialAnimation), rooms, the heroine and the UI take no input.
/// </summary>
public class WodenDoll : MonoBehaviour
{
	// 처음 깨어나는 애니메이션 재생 중
	public bool DollInitialAnimation = true;

	private WodenDollState state = WodenDollState.Awake;

	private Animation ani;

	// 깨어나는 애니메이션 시간(초)
	private readonly float awakeTime = 3.0f;

	public WodenDollState State
	{
		get { return state; }
	}

	/// <summary>
	/// 폭발에 휘말려 인형이 부서짐 (Room.BeDamagedUnit); counted in the play log for the trophy.
	/// </summary>
	public void DollDead()
	{
		if (state == WodenDollState.Dead)
			return;

		state = WodenDollState.Dead;
		GameContext.GetInstance.playLog.DestroyMarionette();

		if (ani != null)
		{
			ani.Rewind("die");
			ani.CrossFade("die");
		}
	}

	void Awake()
	{
		ani = GetComponentInChildren<Animation>();
	}

	void Start()
	{
		if (ani != null)
		{
			ani.CrossFade("awake");
		}
		StartCoroutine(WakeUp());
	}

	private IEnumerator WakeUp()
	{
		yield return new WaitForSeconds(awakeTime);

		DollInitialAnimation = false;
		// The focus room and the heroine, turned off when the parts joined (WodenDollBody), take input again.
		RoomManager.GetInstance.GetFocusRoom().enabled = true;
		GameContext.GetInstance.stage.mainCharacter.enabled = true;
		if (state == WodenDollState.Awake)
		{
			state = WodenDollState.Idle;
		}
	}
}
