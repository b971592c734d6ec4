/*
 * Handles one arrow control under a room. Awake caches the owning Room, the highlight planes, the
 * arrow children and the collider's starting box; RoomArrow turns a press into a room move or
 * rotation, and ChangeArrowform switches between normal form 0 and remote form 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomUIArrow : MonoBehaviour 
{
	CameraControl _cc;

	private CameraControl cControl
	{
		get
		{
			if(_cc == null)
				_cc = Camera.main.GetComponent<CameraControl>();
			return _cc;
		}
	}
	
	public enum TYPEARROW
	{
		MOVE_RIGHT,
		MOVE_LEFT,
		MOVE_UP,
		MOVE_DOWN,

		ROTATE_RIGHT,
		ROTATE_LEFT,
	}
	public TYPEARROW arrowType;
	
	private Room _room;
	
	Transform myTrans;
	BoxCollider myColider;



	GameObject arrow1;
	GameObject arrow2;
	GameObject circle;

	List<Renderer> highlightplanes = new List<Renderer>();

	Material normalMaterial;
	Material remoteMaterial;

	private Vector3 normalColiderSize;
	private Vector3 normalColiderCenter;
	private Vector3 remoteColiderSize = new Vector3(10.0f,7.5f,1.0f);
	private Vector3 remoteColiderCenter = new Vector3(0.0f, 0.5f, 0.0f);

	private int currentType = 0;
	
	void Awake()
	{
		myTrans = this.transform;
		// The first Room found anywhere under the hierarchy root is taken as this arrow's room.
		_room = myTrans.root.GetComponentInChildren<Room>();
		
		Renderer[] planes = myTrans.GetComponentsInChildren<Renderer>();
		
		foreach(Renderer r in planes)
		{
			if(r.name == "highlightplane")
			{
				highlightplanes.Add(r);
				r.enabled = false;
			}
		}

		// Only move arrows have arrow1, arrow2 and circle children; on rotate arrows these fields
		// and both materials stay null.
		if(arrowType != TYPEARROW.ROTATE_LEFT &&
		   arrowType != TYPEARROW.ROTATE_RIGHT )
		{
			arrow1 = myTrans.Find("arrow1").gameObject;
			arrow2 = myTrans.Find("arrow2").gameObject;
			circle = myTrans.Find("circle").gameObject;
			
			normalMaterial = arrow1.renderer.material;
			remoteMaterial = arrow2.renderer.material;
		}

		myColider = this.collider as BoxCollider;

		// The starting box is kept so form 0 can restore it after the remote box has replaced it.
		normalColiderCenter = myColider.center;
		normalColiderSize = myColider.size;

	}
	
	public void RoomArrow()
	{
		GameContext context = GameContext.GetInstance;

		if(context.IsPause) return;

		Character amane = context.stage.mainCharacter;

		// With the remote gear, move arrows call MoveRoomObject in REMOTECONTROL mode whatever
		// SetEvent(2) returns, rotate arrows do nothing, and every room is then given arrow type
		// 0. Without it, the move or rotate runs only when SetEvent(1) returns true; rotate right
		// passes 1 and rotate left passes -1.
		if(amane.RemoteGear)
		{
			context.stage.SetEvent(2);

			switch(arrowType)
			{
			case TYPEARROW.MOVE_UP:

				_room.MoveRoomObject(RoomMoveDirection.UP,Room.MoveType.REMOTECONTROL);

				break;

			case TYPEARROW.MOVE_DOWN:

				_room.MoveRoomObject(RoomMoveDirection.DOWN,Room.MoveType.REMOTECONTROL);

				break;

			case TYPEARROW.MOVE_LEFT:

				_room.MoveRoomObject(RoomMoveDirection.LEFT,Room.MoveType.REMOTECONTROL);

				break;

			case TYPEARROW.MOVE_RIGHT:

				_room.MoveRoomObject(RoomMoveDirection.RIGHT,Room.MoveType.REMOTECONTROL);

				break;
				
			default:
				break;
			}

			RoomManager rms = RoomManager.GetInstance;

			rms.SetRoomArrowChanage (0);

		}
		else if(context.stage.SetEvent(1))
		{
			switch(arrowType)
			{
			case TYPEARROW.MOVE_UP:
				
				_room.MoveRoomEvent(RoomMoveDirection.UP,false);
				
				break;
				
			case TYPEARROW.MOVE_DOWN:
				
				_room.MoveRoomEvent(RoomMoveDirection.DOWN,false);
				
				break;
				
			case TYPEARROW.MOVE_LEFT:
				
				_room.MoveRoomEvent(RoomMoveDirection.LEFT,false);
				
				break;
				
			case TYPEARROW.MOVE_RIGHT:
				
				_room.MoveRoomEvent(RoomMoveDirection.RIGHT,false);
				
				break;
				
			case TYPEARROW.ROTATE_RIGHT:

					_room.EventeRotateRooms(1);

				break;
				
			case TYPEARROW.ROTATE_LEFT:

				_room.EventeRotateRooms(-1);

				break;

			default:
				break;
			}
		}
		
	}
	
	///<summary>ハイライトの表示</summary>
	public void SetHighlight(bool setFlag)
	{
		foreach(Renderer r in highlightplanes)
		{
			r.enabled = setFlag;
		}
	}
	
	public void ChangeArrowform(int formType)
	{
		// Values above 1 are only logged, and any value other than 0, negatives included, selects
		// the remote form. Because currentType starts at 0, an initial call with 0 changes
		// nothing, while ChangeArrowform(1) shows arrow2, sets the remote material and uses the 10
		// x 7.5 x 1 box centred at (0, 0.5, 0).
		if(formType > 1)Debug.LogError("type is 0 or 1");
		if(currentType == formType) return;
		
		currentType = formType;
		
		if(currentType == 0)
		{
			arrow1.SetActive(true);
			arrow2.SetActive(false);
			circle.renderer.material = normalMaterial;
			myColider.size = normalColiderSize;
			myColider.center = normalColiderCenter;
		}
		else
		{
			arrow1.SetActive(false);
			arrow2.SetActive(true);
			circle.renderer.material = remoteMaterial;
			myColider.size = remoteColiderSize;
			myColider.center = remoteColiderCenter;
		}
	}


	void OnDestroy()
	{
		normalMaterial = null;
		remoteMaterial = null;
	}
}
