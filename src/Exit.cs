/*
 * Opens the exit with an animation and two sounds, and closes it after a fixed delay.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 출구 클래스
/// </summary>
public class Exit : RoomObject 
{
	private Animation ani;

	/// <summary>
	///  출구가 열림
	/// </summary>
	public void PlayExitDoorOpen()
	{
        // Prevents restarting the clip and repeating the sounds while the opening is still
        // playing.
        if (ani.IsPlaying("exit_on") == false)
        {
		    ani.Rewind("exit_on");
            ani.CrossFade("exit_on");

            GameContext gc = GameContext.GetInstance;
            gc.Audio.PlaySound("snd_Exit_open");
            gc.Audio.PlaySound("snd_Exit_celebrate");
        }
	}

	/// <summary>
	///  출구가 다시 닫음
	/// </summary>
	public void PlayExitDoorClose()
	{
		StartCoroutine(ReserveClose());
	}

	protected override void Awake()
	{
		base.Awake();
		objcectType = ObjectType.Exit;

		ani = GetComponentInChildren<Animation>();
	}

	private IEnumerator ReserveClose()
	{
		// After 1.65 s, "exit_off" is queued to play once the current clip ends.
		yield return new WaitForSeconds(1.65f);
		ani.Rewind("exit_off");
		ani.CrossFadeQueued("exit_off");

        GameContext gc = GameContext.GetInstance;
        gc.Audio.PlaySound("snd_Door_close");		

		yield return 0;
	}
}
