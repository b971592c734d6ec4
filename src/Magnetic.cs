/*
 * Plays the activation animation and particles, then after 0.6 s applies a MagneticField effect to
 * its own room.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 자성체 클래스
/// </summary>
public class Magnetic : RoomObject 
{
	private Animation ani;

	private MagneticField magnet = new MagneticField();
	private ParticleSystem magneticEffect;

	protected override void Awake()
	{
		base.Awake();
		objcectType = ObjectType.Magnetic;

		ani = GetComponentInChildren<Animation>();
		magneticEffect = myTransform.GetComponentInChildren<ParticleSystem>();
	}

	/// <summary>
	///  주변 자연로 뭉치는 효과를 발생시킨다.
	/// </summary>
	public void MagneticField()
	{
		PlayAnimaition();
		StartCoroutine(RunMagneticField());
	}

	private void PlayAnimaition()
	{
		// Repeated calls during "magnetic_on" don't restart it; "magnetic_idle" is queued to
		// follow.
		if (ani.IsPlaying("magnetic_on") == false)
		{
			magneticEffect.Play();
			ani.Rewind("magnetic_on");
			ani.Rewind("magnetic_idle");
			ani.CrossFade("magnetic_on");
			ani.CrossFadeQueued("magnetic_idle");
		}
	}

	private IEnumerator RunMagneticField()
	{
		// Delays the effect on the room.
		yield return new WaitForSeconds(0.6f);
		magnet.OccurEffect(myRoom);
		yield return 0;
	}
}
