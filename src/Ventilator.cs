using UnityEngine;

/// <summary>
/// 배기기 클래스
/// </summary>
public class Ventilator : RoomObject 
{
	// 배기기 인스턴스의 식별자
	public int ventilatorType;

	// Ventilator가 위치한 곳에 PoisionGas가 존재하는가?
	public bool IsExistGas;

	// 색상 관련
	public Color[] objectColors;

	// 자신에 연결된 독가스
	private PoisonGas gas;

	// 자신에 연결된 배기기
	private Ventilator linkVentilator;

	// 팬 동작과 관련된 애니메이션
	private Animation aniVentilator;

	/// <summary>
	///  배기 동작을 실행
	/// </summary>
	public void OperatorFan()
	{
		// Operating the fan moves the gas to the paired ventilator instead of removing it from the
		// level.
		RemovePoisonGas();
		linkVentilator.SetPoisonGas();			
	}

	public override void SetRoom(Room room)
	{
		base.SetRoom(room);

		RoomManager rm = RoomManager.GetInstance;
		
		foreach (Room OtherRoom in rm._pool.Values)
		{
			if ( myRoom.id != OtherRoom.id)
			{
				Ventilator otherVentilator = OtherRoom.GetComponentInChildren<Ventilator>();
				if (otherVentilator != null && otherVentilator.ventilatorType == ventilatorType )
				{
					linkVentilator = otherVentilator;
					linkVentilator.SetLinkVentiator(this);
					break;
				}
			}
		}
	}

	public void SetLinkVentiator(Ventilator setVentiator)
	{
		linkVentilator = setVentiator;
	}

	public void SetPoisonGas()
	{
		gas.GasOn();
		IsExistGas = true;

		// 팬의 동작 애니메이션 실행
		aniVentilator["stand"].time = 0;
		aniVentilator["stand"].speed = 1;
		aniVentilator.CrossFade("stand");

	}

	public void RemovePoisonGas()
	{
		gas.GasOff();
		IsExistGas = false;

		// 팬의 동작 애니메이션 역재생
		GameContext gc = GameContext.GetInstance;
		// The reverse animation is skipped before the game starts, so setting the initial gas
		// state plays no animation.
		if (gc.isGameStart)
		{
		// Starting at the clip's end with speed -1 plays the fan animation backwards.
		aniVentilator["stand"].time = aniVentilator["stand"].length;
		aniVentilator["stand"].speed = -1;
		aniVentilator.CrossFade("stand");
		}
	}

	/// <summary>
	/// ventilatorType 을 입력받아서, 배기기 색상을 변경한다
	/// </summary>
	/// <param name="type"></param>
	public void SetSubType(int type)
	{
		ventilatorType = type;
		
		SkinnedMeshRenderer renderLod0 = myTransform.Find("ventilator_ani/ventilator_LOD0").GetComponent<SkinnedMeshRenderer>();
		SkinnedMeshRenderer renderLod1 = myTransform.Find("ventilator_ani/ventilator_LOD1").GetComponent<SkinnedMeshRenderer>();
		
		renderLod0.material.SetColor("_Color", objectColors[ventilatorType]);
		renderLod1.material.SetColor("_Color", objectColors[ventilatorType]);
		
		return ;
	}

	protected override void Awake()
	{
		base.Awake();
		objcectType = ObjectType.Ventilator;

		// The gas is expected to be a child object of the ventilator.
		gas = GetComponentInChildren<PoisonGas>();

		Animation[] anies = GetComponentsInChildren<Animation>();
		foreach (Animation ani in anies)
		{
			// The fan animation is found by the exact object name "ventilator_ani"; without a
			// match aniVentilator stays null.
			if (ani.name == "ventilator_ani")
			{
				aniVentilator = ani;
				break;
			}
		}
	}
}
