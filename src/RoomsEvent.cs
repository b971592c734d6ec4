/*
 * Holds one scripted event of a level: Room2Action steps plus the trigger that runs them. Each
 * handler tests its trigger, such as a matching item, the focused room, an object use, the target
 * room reaching goalPos, a doll state or a finished dialog, then calls DoAction, which runs
 * unfinished actions and reports success once all counted ones have isAction set. The target room
 * comes lazily from targetRoomID through RoomManager.GetEventRoom, while eventStart and isEvent
 * carry progress between calls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RoomsEvent{

	public string eventName;
	public int eventIndex;
	/// <summary>
	/// DoAction treats the last slot as a terminator and never runs or counts it.
	/// </summary>
	public Room2Action[] actions = new Room2Action[1];
	public bool isEventClear = false;

	public string aniType;
	public string objType;

	public int eventPartsNum;
	public int targetRoomID = -1;
	public Vector2 goalPos = Vector2.zero;
	public bool isEvent;
	public bool isAfterDialog;
	public IAPItem iapItemType = IAPItem.NoItem;
	public int iapItemUseOrder;

	public bool eventStart = false;

	public int prevEventNum = -1;
	public int prevActionNum = -1;

	private float fxTime = 0.0f;
	IEnumerator guideHandle;

	Talk_Bubble bubble;

	Room targetRoom;
	Room goalRoom;

	private static Dictionary<string, int> gn;

	/// <summary>
	/// Field initializers run before this body, so targetRoomID is still -1 here; an id set later
	/// reaches the handlers' lookups only while targetRoom is still null. GameObject.Find gives
	/// null without a talk_bubble object, so one must exist in the scene.
	/// </summary>
	public RoomsEvent()
	{
		actions[0] = null;
		bubble = GameObject.Find("talk_bubble").GetComponent<Talk_Bubble>();

		if(targetRoom == null)targetRoom = RoomManager.GetInstance.GetEventRoom(targetRoomID);
	}

	public void onItemUse(IAPItem itemType, int order = 1)
	{
		GameContext gameContext = GameContext.GetInstance;

		if (!bubble.itemUseEvent)
		{
			bubble.itemUseEvent = true;
		}

		// Each case needs iapItemType to match the used item; success sets isEvent and clears the
		// context's used item and iapEventStart. Phone also requires iapItemUseOrder to equal the
		// installed phone count, tested first so a mismatch runs no actions; Compass also requires
		// AnnRotateRoom, which Compass and Remover clear on success.
		switch (itemType)
		{
		case IAPItem.RemoteGear:
			if(iapItemType == itemType)
			{
				eventStart = true;

				if(DoAction())
				{
					isEvent = true;
					gameContext.usedIapItem = IAPItem.NoItem;
					gameContext.iapEventStart = false;
				}
			}
			break;

		case IAPItem.Phone:
			if(iapItemType == itemType)
			{
				eventStart = true;

				if(iapItemUseOrder == CellPhone.GetInstallCellPhoneCount() && DoAction())
				{
					isEvent = true;
					gameContext.usedIapItem = IAPItem.NoItem;
					gameContext.iapEventStart = false;
				}
			}
			break;

		case IAPItem.Masterkey:
			if(iapItemType == itemType)
			{
				eventStart = true;

				if(DoAction())
				{
					isEvent = true;
					gameContext.usedIapItem = IAPItem.NoItem;
					gameContext.iapEventStart = false;
				}
			}
			break;
		case IAPItem.Bomb:
			if(iapItemType == itemType)
			{
				eventStart = true;

				if(DoAction())
				{
					isEvent = true;
					gameContext.usedIapItem = IAPItem.NoItem;
					gameContext.iapEventStart = false;
				}
			}
			break;
		case IAPItem.Bless:
			if(iapItemType == itemType)
			{
				eventStart = true;

				if(DoAction())
				{
					isEvent = true;
					gameContext.usedIapItem = IAPItem.NoItem;
					gameContext.iapEventStart = false;
				}
			}
			break;
		case IAPItem.Magnetic:
			if(iapItemType == itemType)
			{
				eventStart = true;

				if(DoAction())
				{
					isEvent = true;
					gameContext.usedIapItem = IAPItem.NoItem;
					gameContext.iapEventStart = false;
				}
			}
			break;
		case IAPItem.Compass:
			if(iapItemType == itemType)
			{
				eventStart = true;

				if(gameContext.AnnRotateRoom)
				{
					if(DoAction())
					{
						isEvent = true;
						gameContext.usedIapItem = IAPItem.NoItem;
						gameContext.iapEventStart = false;
						gameContext.AnnRotateRoom = false;
					}
				}
			}
			break;
		case IAPItem.Remover:
			if(iapItemType == itemType)
			{
				eventStart = true;

				if(DoAction())
				{
					isEvent = true;
					gameContext.usedIapItem = IAPItem.NoItem;
					gameContext.iapEventStart = false;
					gameContext.AnnRotateRoom = false;
				}
			}
			break;
		}
	}

	public void onAnneMoved()
	{
		RoomManager rms = RoomManager.GetInstance;

		if(targetRoom == null)targetRoom = rms.GetEventRoom(targetRoomID);

		Room fRoom = rms.GetFocusRoom();

		if(targetRoom == fRoom)
		{
			eventStart = true;
			if(DoAction())
			{
				isEvent = true;
			}
		}
	}

	public void OnObjectUse(string _objType)
	{
		GameContext gameContext = GameContext.GetInstance;

		RoomManager rms = RoomManager.GetInstance;

		if(targetRoom == null)targetRoom = rms.GetEventRoom(targetRoomID);

		Room fRoom = rms.GetFocusRoom();

		Character amane = gameContext.stage.mainCharacter;

		// In the target room, Phone and Closet uses run no actions; they store the first matching
		// object's linked room as goalRoom, and the check below completes the event once focus is
		// in that room and the used type equals objType.
		if(targetRoom == fRoom)
		{
			if(objType.Equals("Phone"))
			{
				if(amane.State == CharacterState.CallPutUp)
				{
					GameObject[] roomObjects = targetRoom.GetRoomObjects();

					foreach(GameObject obj in roomObjects)
					{
						if(obj.name.StartsWith("phone"))
						{
							Phone phone = obj.GetComponent<Phone>();
							goalRoom = phone.GetLinkedRoom();
							break;
						}
					}
				}
				
			}
			else if(objType.Equals("Closet"))
			{
				if(amane.State == CharacterState.ClosetEnter)
				{
					GameObject[] roomObjects = targetRoom.GetRoomObjects();
					
					foreach(GameObject obj in roomObjects)
					{
						if(obj.name.StartsWith("Closet"))
						{
							Closet closet = obj.GetComponent<Closet>();
							goalRoom = closet.GetLinkedRoom();
							break;
						}
					}
				}

			}
			else if(objType.Equals("Compass"))
			{
				if(objType.Equals("Compass"))
				{
					if(gameContext.AnnRotateRoom)
					{
						if(DoAction())
						{
							isEvent = true;
							gameContext.AnnRotateRoom = false;
						}
					}
				}
			}
			else if(objType.Equals(_objType))
			{
				eventStart = true;

				if(DoAction())
				{
					isEvent = true;
					if(_objType.Equals("Bomb"))
					{
						gameContext.AnnBombUse = false;
					}
				}
			}
		}

		if(goalRoom == fRoom)
		{
			if(objType.Equals(_objType))
			{
				eventStart = true;

				if(DoAction())
				{
					isEvent = true;
					if(_objType.Equals("Bomb"))
					{
						gameContext.AnnBombUse = false;
					}
				}
			}
		}
	}
	
	public void OnRoomMoveSelf()
	{
		RoomManager rms = RoomManager.GetInstance;

		if(targetRoom == null)targetRoom = rms.GetEventRoom(targetRoomID);

		if(targetRoom.positionX == goalPos.x && 
		   targetRoom.positionY == goalPos.y)
		{
			if(DoAction())
			{
				isEvent = true;
			}
		}
	}

	public void OnRoomMoved()
	{
		GameContext gameContext = GameContext.GetInstance;

		RoomManager rms = RoomManager.GetInstance;

		if(targetRoom == null)targetRoom = rms.GetEventRoom(targetRoomID);

		// Trace: when the target first reaches goalPos, isEvent becomes true and the else branch
		// sets eventStart, runs the actions and ends with isEvent false. On later moves isEvent is
		// false, so the actions keep running as long as eventStart is set. An isEvent left true
		// elsewhere while the room is off goal stays true and runs nothing.
		if(targetRoom.positionX == goalPos.x && 
		   targetRoom.positionY == goalPos.y)
		{
			isEvent = true;
		}

		if(!isEvent)
		{
			if(eventStart && DoAction())
			{
				//執拗にfalse推奨
				isEvent = false;
			}
		}
		else
		{
			if(targetRoom.positionX == goalPos.x && 
			   targetRoom.positionY == goalPos.y)
			{
				eventStart = true;

				if(isEvent)
				{
					if(DoAction())
					{
						isEvent = false;
					}
				}
				isEvent = false;
			}
		}
	}

	public void OnLampUse()
	{
		eventStart = true;
		if(DoAction())
		{
			//執拗にfalse推奨
			isEvent = false;
		}
	}
	
	/// <summary>
	/// As an iterator it does nothing until stepped, for example by a MonoBehaviour's
	/// StartCoroutine, and only an exact match with eventPartsNum starts it. For six parts it
	/// yields each frame until the 3 second countdown drops below zero before running the actions;
	/// other counts run them in the first step.
	/// </summary>
	public IEnumerator OnDollCombine(int numOfParts)
	{
		if( numOfParts == eventPartsNum )
		{
			eventStart = true;

			if( eventPartsNum == 6 )
			{
				float time = 3.0f;
				while (time >= 0.0f) 
				{
					time -= Time.deltaTime;
					yield return 0;
				}
			}

			if(DoAction())
			{
				//執拗にfalse推奨
				isEvent = false;
			}
		}

		yield return 0;
	}

	public void OnDollDead()
	{
		//人形のステータスをチェーック

		GameContext context = GameContext.GetInstance;

		if( context.stage != null && context.stage.marionette != null )
		{
			WodenDoll wodDoll = context.stage.marionette.GetComponent<WodenDoll>();

			if( wodDoll != null && wodDoll.State == WodenDollState.GameClear)
			{
				eventStart = true;

				if(DoAction())
				{
					//執拗にfalse推奨
					isEvent = false;
				}
			}
		}
	}
	
	/// <summary>
	/// The prevEventNum parameter hides the field of the same name, so the parameter indexes
	/// r2le.events; an index past either array throws IndexOutOfRangeException.
	/// </summary>
	public void OnDialogFinished(Room2LevelEvent r2le, int prevEventNum, int dialogActionNum)
	{

		if(r2le.events[prevEventNum].actions[dialogActionNum].isAction)
		{
			eventStart = true;

			if(DoAction())
			{
				isEvent = true;
			}
		}
	}

	/// <summary>
	/// Counts entries whose isAction is already set and invokes each other one by its name.
	/// Example: with four slots, indices 0 to 2 are checked and all three done gives 3 &gt;= 3, so
	/// success and isEventClear; the default single null slot checks nothing and succeeds at once.
	/// An unknown name never counts, so its event can't succeed.
	/// </summary>
	private bool DoAction()
	{
		bool isSuccess = false;
		int actedCount = 0;

		for (int i = 0; i < actions.Length-1; i++)
		{
			switch (actions [i].name)
			{		
			case "showDialog":
			
				if(!actions[i].isAction)
				{
					actions[i].ShowDialog(actions[i].actor,actions[i].scriptIndex,actions[i].time);
				}
				else
				{
					actedCount++;
				}
			
				break;
			
			case "showAni":
			
				if(!actions[i].isAction)
				{
					actions[i].ShowAnimation(actions[i].actor,actions[i].aniType,actions[i].loopState);
				}
				else
				{
					actedCount++;
				}
			
				break;
			
			case "targetFinger":
			
				if(!actions[i].isAction)
				{
					actions[i].TargetFinger(actions[i].objType);
				}
				else
				{
					actedCount++;
				}
			
				break;
			
			case "removeFinger":
			
				if(!actions[i].isAction)
				{
					actions[i].RemoveFinger();
				}
				else
				{
					actedCount++;
				}
			
				break;

			case "hideDialog":
			
				if(!actions[i].isAction)
				{
					actions[i].HideDialog();
				}
				else
				{
					actedCount++;
				}
			
				break;

			case "showGuideAnimation":

				if(!actions[i].isAction)
				{
					// guideHandle is one field for the whole event, so one guide runs at a time.
					// It is stepped by hand, so the yielded WaitForSeconds is only a returned
					// value: the first step shows the guide, and the next comes once fxTime sums 5
					// seconds of deltaTime over DoAction calls, hiding it and setting isAction,
					// which is counted on the following call.
					if (guideHandle == null) 
					{
						guideHandle = PlayGuideAnimation(i).GetEnumerator();
						guideHandle.MoveNext();
					}

					fxTime += Time.deltaTime;
					if (fxTime >= 5.0f) 
					{
						if (!guideHandle.MoveNext()) guideHandle = null;
						fxTime = 0.0f;
					}
				}
				else
				{
					actedCount++;
				}

				break;

			case "objectGlow":

				if(!actions[i].isAction)
				{
					actions[i].ObjectGlow (actions[i].objType);
				}
				else
				{
					actedCount++;
				}

				break;

			case "itemUIGlow":
				
				if(!actions[i].isAction)
				{
					actions[i].ItemUIGLow ();
				}
				else
				{
					actedCount++;
				}
				
				break;

			default:
				
				break;
			}
		}
		
		if(actedCount >= actions.Length-1)
		{
			isSuccess = true;
			isEventClear = true;
		}

		return isSuccess;
	}

	private IEnumerable PlayGuideAnimation(int i)
	{
		actions[i].ShowGuideAnimation (actions[i].guideType,actions[i].guideTarget,true);
		yield return new WaitForSeconds (3.0f);
		actions[i].ShowGuideAnimation (actions[i].guideType,actions[i].guideTarget,false);
		actions[i].isAction = true;
	}
}
