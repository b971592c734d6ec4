using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {

	protected CharacterController controller;
	protected float moveHorizentalDir;
	protected float moveVerticalDir;
	protected Vector3 directionVector = Vector3.zero;

	protected float moveSpeed = 14f;
	protected Transform myTransform;
	protected Room roomIncludeDoll;
	protected Animation myAnimation;

	protected Room previousRoom;
	protected Room oldRoom;
	protected Room nextRoom;

	private FXFactory _fxFactory;
	/// <summary>
	/// Gets the fx factory.
	/// </summary>
	/// <value>The fx factory.</value>
	protected FXFactory fxFactory{
		get{
			// Looked up by name once and cached; while no object named "FXFactory" exists the
			// search repeats on every access and null is returned.
			if(_fxFactory == null){
				GameObject findObject = GameObject.Find("FXFactory");
				if(findObject != null){
					_fxFactory = findObject.GetComponent<FXFactory>();
				}
			}
			return _fxFactory;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected void Awake(){
		myTransform = transform;
		myAnimation = myTransform.GetComponentInChildren<Animation>();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected IEnumerator Start(){
		GameContext gc = GameContext.GetInstance;
		while(gc.stage.mainCharacter == null){	// 캐릭터가 로드될 때까지 기다린다
			yield return 0;
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	protected void Update(){
		// Order is fixed: per-frame state first, then the action, then animation, so SetAnimation
		// sees this frame's result.
		OnPreUpdate(Time.deltaTime);	// 자식 클래스의 OnPreUpdate를 호출한다.
		DoAction();
		SetAnimation ();		// 자식 클래스의 SetAnimation을 호출한다.
	}
	/// <summary>
	/// Raises the controller collider hit event.
	/// </summary>
	/// <param name="hit">Hit.</param>
	protected virtual void OnControllerColliderHit(ControllerColliderHit hit){}

	/// <summary>
	/// Update 전에 호출되는 함수
	/// </summary>
	protected virtual void OnPreUpdate(float deltaTime){}

	/// <summary>
	/// Do the action.
	/// </summary>
	protected virtual void DoAction(){}

	/// <summary>
	/// Sets the animation.
	/// </summary>
	protected virtual void SetAnimation(){}

	/// <summary>
	/// Attack
	/// </summary>
	protected virtual void Attack(){}

	/// <summary>
	/// Sleep
	/// </summary>
	protected virtual void Sleep(){}

	/// <summary>
	/// Movement
	/// </summary>
	protected virtual void Movement(float direction = 0){}

	/// <summary>
	/// Move
	/// </summary>
	protected virtual void Move(){}

	/// <summary>
	/// Sets the room include enemy.
	/// </summary>
	protected void SetRoomIncludeEnemy(){
		roomIncludeDoll = GetBelongToRoom(); // 현재 몬스터가 속한 Room을 가져온다.
	}
	/// <summary>
	/// Gets the belong to room.
	/// </summary>
	/// <returns>The belong to room.</returns>
	public Room GetBelongToRoom(){
		// Starts 10 units toward negative z and casts 15 units along +z, covering z from 10 below
		// to 5 above the enemy.
		Ray ray = new Ray(myTransform.position + new Vector3(0f, 0f, -10f), Vector3.forward);
		RaycastHit roomHit = new RaycastHit();
		Room room = null;
		// Only the "room" layer is hit; with no collider in range the result is null.
		if(Physics.Raycast(ray, out roomHit, 15f, 1 << LayerMask.NameToLayer("room"))){	// 속해있는 레이어의 room에 충돌했다면
			room = roomHit.transform.GetComponent<Room>();
		}
		return room;
	}
}
