/*
 * Turns a gas area on and off with looping particles and a trigger collider. It tracks whether the
 * player is inside, so switching the gas off while the player is inside still tells the character
 * it escaped.
 */
using UnityEngine;

/// <summary>
/// 독가스!!
/// </summary>
public class PoisonGas : RoomObject 
{
	private ParticleSystem gasEffect1;
	private ParticleSystem gasEffect2;
	private bool isPlayerInside = false;

	/// <summary>
	///  가스 발생
	/// </summary>
	public void GasOn()
	{
		gasEffect1.loop = true;
		gasEffect1.Play();
		gasEffect2.loop = true;
		gasEffect2.Play();

		myTransform.collider.enabled = true;
	}

	/// <summary>
	///  가스 제거
	/// </summary>
	public void GasOff()
	{
		// Turning off looping lets the current particles finish instead of cutting them off.
		gasEffect1.loop = false;
		gasEffect2.loop = false;

        myTransform.collider.enabled = false;
        // The flag is cleared so the escape notice is sent only once.
        if (isPlayerInside)
        {
            isPlayerInside = false;
            GameContext.GetInstance.stage.mainCharacter.EscapePosiongasArea();
        }
    }

	/// <summary>
	///  캐릭터가 독가스 범위에 들어왔다는 트리거를 수신합니다.
	/// </summary>
	/// <param name="other"></param>
	private void OnTriggerEnter(Collider other)
	{
		GameContext gc = GameContext.GetInstance;
		// Triggers are ignored until the game has started.
		if (gc.isGameStart == false)
		{
			return;
		}

		if (other.tag == "Player")
		{
		   isPlayerInside = true;
		   gc.stage.mainCharacter.EnterPosiongasArea();
		}
	}

	/// <summary>
	///  캐릭터가 독가스 범위에서 벗어났다는 트리거를 수신합니다.
	/// </summary>
	/// <param name="other"></param>
	private void OnTriggerExit(Collider other)
	{
		GameContext gc = GameContext.GetInstance;
		if (gc.isGameStart == false)
		{
			return;
		}
		
        if (other.tag == "Player")
        {
			isPlayerInside = false;
			gc.stage.mainCharacter.EscapePosiongasArea();
        }
    }


    protected override void Awake()
	{
		base.Awake();
		objcectType = ObjectType.Gas;

		// The first effect is on this object and the second is on its first child.
		gasEffect1 = particleSystem;
		gasEffect2 = myTransform.GetChild(0).particleSystem;
	}

	void Start()
	{
		// Mirrors the parent's local x. Example: a parent at local x 2 puts the gas at local x -2,
		// with y and z unchanged.
		myTransform.localPosition = new Vector3(-this.transform.parent.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z);
	}
}
