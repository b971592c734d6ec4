/*
 * A switch that searches all rooms for a ventilator of the same type that currently holds gas and
 * runs its fan. The fan removes the gas there and starts it at the linked ventilator. Its colour
 * comes from objectColors, indexed by type.
 */
using UnityEngine;

/// <summary>
/// 배기기 스위치 클래스
/// </summary>
public class VentilatorSwitch : RoomObject 
{
	public int ventilatorType;
	public Animation ani;

	// 색상 관련
	public Color[] objectColors;

	public void OnSwitch()
	{
		RoomManager rm = RoomManager.GetInstance;
		Ventilator ventilator = null;

		// Stops at the first match. Ventilators without gas are skipped, so the empty ventilator
		// of a pair is never chosen.
		foreach (Room OtherRoom in rm._pool.Values)
		{
			ventilator = OtherRoom.GetComponentInChildren<Ventilator>();
			if (ventilator != null && ventilator.ventilatorType == ventilatorType && ventilator.IsExistGas)
			{
				ventilator.OperatorFan();
				break;
			}
		}
	}

	public void PlayVentilatorSwitchOn()
	{
		// Skips the call while any clip on this animation is still playing.
		if (ani.isPlaying == false)
		{
			ani.Rewind("ventilator_on");
			ani.CrossFade("ventilator_on");
		}
	}

	public void SetSubType(int type)
	{
		ventilatorType = type;
		
		SkinnedMeshRenderer renderLod0 = myTransform.Find("ventilator_02_ani/ventilator_LOD0").GetComponent<SkinnedMeshRenderer>();
		SkinnedMeshRenderer renderLod1 = myTransform.Find("ventilator_02_ani/ventilator_LOD1").GetComponent<SkinnedMeshRenderer>();
		
		// The type is used as an index into objectColors, so it must be within the array's bounds.
		renderLod0.material.SetColor("_Color", objectColors[ventilatorType]);
		renderLod1.material.SetColor("_Color", objectColors[ventilatorType]);
		
		return ;
	}

	protected override void Awake()
	{
		base.Awake();
		objcectType = ObjectType.VentilatorSwitch;

		ani = GetComponentInChildren<Animation>();
	}
}
