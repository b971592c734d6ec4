/*
 * Carries out one step of a scripted in-game event on the live scene: it shows and sizes a speech
 * bubble, plays actor animations, makes item buttons or room objects glow, and places a tutorial
 * pointer. The public fields describe the step. Each action method reads them, finds the scene
 * objects it needs by name, and sets isAction to true once the step counts as finished.
 * ShowAnimation and ObjectGlow keep state across calls in loopCount and time, so they finish only
 * after being called repeatedly. ItemUIGLow, RemoveFinger and HideDialog finish in one call,
 * ShowDialog does so unless scriptContent is null, and ShowGuideAnimation never sets isAction.
 */
using UnityEngine;

public class Room2Action
{
	public string name; // action name / talk action
	public string actor; // ani actor
	public string aniType; // ani name
	public string objType;
	/// <summary>
	/// Defaults to NoItem, which matches no case in ItemUIGLow, so that action then makes nothing
	/// glow but still finishes.
	/// </summary>
	public IAPItem iapItem = IAPItem.NoItem; // j 170817 IAPItem 별 오브젝트 구별을 위해
	public float time; // scripting의 각 스텝, 순서대로 나오게 하기 위해
	public int scriptIndex;
	public string scriptContent;
	public bool isAction;
	/// <summary>
	/// A negative value makes ShowAnimation run its one-shot path; zero or more is the number of
	/// playbacks to count in loopCount.
	/// </summary>
	public int loopState = -1; // j 160815 몇회 반복인가
	public int loopCount = 0; // j 160815 몇회 반복하였는가
	public string guideType; // j 160929 게임 플레이 중간 튜토리얼
	public Vector2 guideTarget = Vector2.zero; // j 160929 게임 플레이 중간 튜토리얼 위치

	GameObject tutorialFinger; // j 160929 게임 플레이 중간 튜토리얼 손가락
	/// <summary>
	/// Set by TargetFinger while the finger stays on screen waiting for the player to reach the
	/// target room, and cleared when that wait ends or RemoveFinger runs.
	/// </summary>
	public bool isTargetSelected = false;
	/// <summary>
	/// Cached by TargetFinger, HideObjectGlow and ObjectGlow from targetRoomID. ObjectGlow compares
	/// it with the focused room to decide when the player has reached the object.
	/// </summary>
	Room targetRoom = null;
	/// <summary>
	/// Besides holding the Items object, it works as a run-once guard: once set, later ItemUIGLow
	/// calls do nothing.
	/// </summary>
	GameObject targetObj = null;
	public int targetRoomID = -1; // j 161020 튜토리얼의 타겟 룸의 역할을 함
	/// <summary>
	/// Static, so every instance shares the one InGameUI found on the Gear object. ObjectGlow asks
	/// it whether the help view is open.
	/// </summary>
	static InGameUI inGameUI = null;
	
	public Room2Action()
	{
		// Only the first construction searches the scene, which requires a Gear object with an
		// InGameUI component to exist at that point.
		if(inGameUI == null)
		{
			inGameUI = GameObject.Find("Gear").GetComponent<InGameUI>();
		}
	}
	
	public void ItemUIGLow()
	{
		if(targetObj == null)
		{
			targetObj = GameObject.Find("Items");
			GameContext ctx = GameContext.GetInstance;
			// Theme level 99 uses the TutorialItemUI component on the Items object, and any other
			// level uses InGameItems. Both expose one glow widget per purchasable item.
			if(ctx.ThemeLevel != 99)
			{
				switch(iapItem)
				{
				case IAPItem.RemoteGear:
					targetObj.GetComponent<InGameItems>().glow_Remote.enabled = true;
					break;
				case IAPItem.Phone:
					targetObj.GetComponent<InGameItems>().glow_Cell.enabled = true;
					break;
				case IAPItem.Masterkey:
					targetObj.GetComponent<InGameItems>().glow_Key.enabled = true;
					break;
				case IAPItem.Bomb:
					targetObj.GetComponent<InGameItems>().glow_Bomb.enabled = true;
					break;
				case IAPItem.Bless:
					targetObj.GetComponent<InGameItems>().glow_Bless.enabled = true;
					break;
				case IAPItem.Magnetic:
					targetObj.GetComponent<InGameItems>().glow_Magnet.enabled = true;
					break;
				case IAPItem.Compass:
					targetObj.GetComponent<InGameItems>().glow_Compass.enabled = true;
					break;
				}
			}
			else
			{
                switch (iapItem)
                {
                    case IAPItem.RemoteGear:
                        targetObj.GetComponent<TutorialItemUI>().glow_Remote.enabled = true;
                        break;
                    case IAPItem.Phone:
                        targetObj.GetComponent<TutorialItemUI>().glow_Phone.enabled = true;
                        break;
                    case IAPItem.Masterkey:
                        targetObj.GetComponent<TutorialItemUI>().glow_Key.enabled = true;
                        break;
                    case IAPItem.Bomb:
                        targetObj.GetComponent<TutorialItemUI>().glow_Bomb.enabled = true;
                        break;
                    case IAPItem.Bless:
                        targetObj.GetComponent<TutorialItemUI>().glow_Bless.enabled = true;
                        break;
                    case IAPItem.Magnetic:
                        targetObj.GetComponent<TutorialItemUI>().glow_Magnet.enabled = true;
                        break;
                    case IAPItem.Compass:
                        targetObj.GetComponent<TutorialItemUI>().glow_Compass.enabled = true;
                        break;
                }
			}
						
			// Reached on the first call even when iapItem matched no case, so the step finishes
			// without any glow.
			isAction = true;
		}
	}

	// action 1 : ShowDialog
	public void ShowDialog(string _actor, int _scriptIndex, float _time = 1f)
	{
		GameContext ctx = GameContext.GetInstance;
		Character mainActor = ctx.stage.mainCharacter;
		GameObject targetActor = null;
		Transform dialog = GameObject.Find("talk_bubble").transform;
		UILabel dialogLabel = dialog.GetComponentInChildren<UILabel>();
		float bubbleDist = 80f;
		// Detached first so the bubble does not keep the parent from a previous dialog. Only Anne
		// and Lamp get a new parent below.
		dialog.parent = null;

		switch(_actor)
		{
		case "Anne":
			targetActor = mainActor.gameObject;
			dialog.parent = mainActor.transform;
			break;
		case "Lamp":
			targetActor = GameObject.Find("mouth").gameObject;
			dialog.parent = GameObject.Find("Gear").transform;
			break;
		default:
			// Any other actor name must match a scene object, because targetActor is dereferenced
			// below without a check.
			targetActor = GameObject.Find(_actor);
			break;
		}

		// Lamp resolves to the mouth object above, so only Anne and Lamp reach one of these two
		// placement branches. Other actors keep the bubble wherever it already is.
		if(targetActor.name.StartsWith("Ann"))
		{
			Transform cam = Camera.mainCamera.transform;
			dialog.rotation = Quaternion.identity;
			dialogLabel.transform.localRotation = Quaternion.identity;
			Vector3 to = targetActor.transform.position - cam.position;
			Vector3 camDir = cam.forward;
			// The offset to Anne is divided by its depth along the camera's forward axis, so dist
			// has a forward component of 1. Scaling it by 80 puts the bubble on the camera ray
			// through Anne, 80 units in front of the camera. For example, Anne 200 units straight
			// ahead gives dist (0,0,1) and a point 80 units out. The z and y values are then
			// overridden and nudged.
			float distance = Vector3.Dot(to, camDir);
			Vector3 dist = to/distance;
			Vector3 pos = cam.position + dist * bubbleDist;
			pos.z = -30f;
			pos.y +=8f;
			dialogLabel.maxLineCount = 3;
			dialog.position = pos;
			dialog.forward = camDir;
		}
		else if(targetActor.name.StartsWith("mouth"))
		{
			dialog.parent = GameObject.Find("Gear").transform;
			dialog.localPosition = new Vector3(3.5f, -28.3f, 18f);
			// A quaternion of (180,0,0,0) normalises to a 180-degree turn about the X axis, which
			// flips both the bubble and its label for the Lamp placement.
			dialog.rotation = new Quaternion(180, 0, 0, 0);
			dialogLabel.transform.localRotation = new Quaternion(180, 0, 0, 0);
			dialogLabel.pivot = UIWidget.Pivot.Left;
			dialogLabel.maxLineCount = 4;
		}
		
		if(scriptContent != null)
		{
			Transform[] bg = dialog.GetComponentsInChildren<Transform>();
			string totalString = null;
			for(int i = 0; i < bg.Length; i++)
			{
				if(bg[i].name.Equals("DialogBox"))
				{
					UILabel label = bg[i].GetComponentInChildren<UILabel>();
					// Lines are joined with no separator, and empty lines and ScriptIndex header
					// lines are skipped. totalString starts null, and concatenating onto null
					// yields just the string.
					string[] strings = scriptContent.Split ('\n');
					foreach( string str in strings )
					{
						if( str.Length == 0 || str.StartsWith("ScriptIndex") ) // empty?
						{
							continue;
						}				
						totalString += str;
						label.text = totalString; // 텍스트 적용.		
						// Runs after each added line, so the bubble is re-fitted to the growing
						// text. Only the last call sets the final size.
						ResizeBubbleFix(dialog);
					}
				}
			}

		}
		else
		{
			// Returns without setting isAction and without playing the bubble animation, so the
			// step stays unfinished.
			Debug.Log("[EventError] No scriptContent!");
			return;
		}

		// Plays whether or not a DialogBox child was found to receive the text.
		dialog.GetComponent<Talk_Bubble>().ShowDialogAni(_time);
		isAction = true;
	}

	// ShowDialog시 글자 수에 따라 말풍선 사이즈 조절을 해줌.
	private void ResizeBubbleFix(Transform talkBubble)
	{
		// TalkBubble Object 하위에 있는 모든 Transform 컴포넌트를 가지고 있는 Object 정보를 알아옴.
		Transform[] talkBubbleComponent = talkBubble.GetComponentsInChildren<Transform>();
		// 조절에 필요한 수치들을 설정해줌.
		float talkBubbleOriginPosX = 26.66666f;
		float talkBubbleOriginPosY = 26.666668f;
		float originCountPad = 13.3333f;
		float verticalMargin = 0.0f;
		float horizonalMargin = 0.0f;
		
			
		// 기본이될 y의 이동 변수 선언.
		float moveY = 0;
		float moveX = 0;
		// 라벨을 포함하는 말풍선의 지정좌표 + 오프셋값 선언.
		float offsetX = 0;
		float offsetY = 0;

		// 수정된 수식.
		UILabel message = talkBubble.GetComponentInChildren<UILabel>();
		message.transform.localScale = new Vector3(5.5f, 5.5f, 1);
		// "\\n"[0] is the backslash character, so the text is split on backslashes rather than
		// real newlines. The count of literal \n markers therefore sets the line count:
		// "Hi\nthere" written with a backslash gives 2 parts.
		string[] lines = message.text.Split ("\\n"[0]);
		message.maxLineCount = lines.Length;

		if(message.maxLineCount > 4)
		{
			// Capped at 4 because the actor switches below only have layouts for one to four
			// lines.
			message.maxLineCount = 4;
		}
		Vector2 totalSize = message.relativeSize;
		// The width is in thirds of the label's relative size and is used as the horizontal
		// stretch of the middle column. A relativeSize.x of 6 gives 2.
		horizonalMargin = totalSize.x / 3f;
		
		message.text.Trim ();
		// Reads the actor field, not the _actor argument ShowDialog received, so the field must be
		// set for this step. Actors other than Lamp and Anne keep verticalMargin at 0.
		if(actor.Equals("Lamp"))
		{
			switch(message.maxLineCount)
			{
			case 1:
				verticalMargin = 0.1f;
				message.transform.localPosition = new Vector3(4f, 16f, 7f);
				break;
			case 2:
				verticalMargin = 0.3f;
				message.transform.localPosition = new Vector3(5f, 17.5f, 7f);
				break;
			case 3:
				verticalMargin = 0.58f;
				message.transform.localPosition = new Vector3(6f, 19f, 7f);
				break;
			case 4:
				verticalMargin = 0.98f;
				message.transform.localPosition = new Vector3(6f, 21.5f, 7f);
				break;
			}
		}
		else if(actor.Equals("Anne"))
		{
			switch(message.maxLineCount)
			{
			case 1:
				verticalMargin = 0.1f;
				message.transform.localPosition = new Vector3(5f, 15f, -7f);
				break;
			case 2:
				verticalMargin = 0.05f;
				message.transform.localPosition = new Vector3(6f, 15f, -7f);
				break;
			case 3:
				verticalMargin = 0.582f;
				message.transform.localPosition = new Vector3(7f, 18f, -7f);
				break;
			case 4:
				verticalMargin = 0.98f;
				message.transform.localPosition = new Vector3(7f, 21f, -7f);
				break;
			}

			Talk_Bubble tb = talkBubble.GetComponent<Talk_Bubble>();
			// The Anne label gets an extra shift that depends on which side of her the bubble
			// sits, added on top of the line-count position set above.
			switch(tb.GetBubblePosSide())
			{
			case Talk_Bubble.BubblePosSide.RIGHTUP:
				message.transform.localPosition += new Vector3(0, 0, 0);
				break;
			case Talk_Bubble.BubblePosSide.RIGHTDOWN:
				message.transform.localPosition += new Vector3(2, 1, 0);
				break;
			case Talk_Bubble.BubblePosSide.LEFTUP:
				message.transform.localPosition += new Vector3(5, 0, 0);
				break;
			case Talk_Bubble.BubblePosSide.LEFTDOWN:
				message.transform.localPosition += new Vector3(5, 1, 0);
				break;
			}
		}

		float calcX = originCountPad*horizonalMargin;
		// The offset equals 13.3333 times (stretch minus 1), so a stretch of 1 leaves the edge
		// pieces in place. With horizonalMargin 2, offsetX is about 13.33 and the right column
		// moves to about 40. With verticalMargin 0.58, offsetY is 13.3333 × 0.42, about 5.6 down,
		// putting the top row near 21.07.
		offsetX = calcX - originCountPad;
		float cacY = originCountPad*verticalMargin;
		offsetY = cacY - originCountPad;

		// Treats the bubble as a nine-slice frame. Middle pieces are scaled by the margins, the
		// right column and top row are shifted by the offsets, and corners keep their size.
		// Positions are reset to the origin values first, so repeated resizes do not add up.
		for(int i = 0; i < talkBubbleComponent.Length; i++)
		{
			string name = talkBubbleComponent[i].name;
			switch(name)
			{
			case "down_l":
				break;
			case "down_mid":
				talkBubbleComponent[i].transform.localScale = new Vector3(horizonalMargin, 1, 1);
				break;
			case "down_r":
				talkBubbleComponent[i].transform.localPosition = new Vector3(talkBubbleOriginPosX, talkBubbleComponent[i].transform.localPosition.y, talkBubbleComponent[i].transform.localPosition.z);
				talkBubbleComponent[i].transform.localScale = new Vector3(1, 1, 1);
				talkBubbleComponent[i].transform.localPosition += new Vector3(offsetX, 0, 0);
				break;
			case "mid_l":
				talkBubbleComponent[i].transform.localScale = new Vector3(1, 1, verticalMargin);
				break;
			case "mid_mid":
				talkBubbleComponent[i].transform.localScale = new Vector3(horizonalMargin, 1, verticalMargin);
				break;
			case "mid_r":
				talkBubbleComponent[i].transform.localPosition = new Vector3(talkBubbleOriginPosX, talkBubbleComponent[i].transform.localPosition.y, talkBubbleComponent[i].transform.localPosition.z);
				talkBubbleComponent[i].transform.localScale = new Vector3(1, 1, verticalMargin);
				talkBubbleComponent[i].transform.localPosition += new Vector3(offsetX, 0, 0);
				break;
			case "up_l":
				talkBubbleComponent[i].transform.localPosition = new Vector3(talkBubbleComponent[i].transform.localPosition.x, talkBubbleOriginPosY, talkBubbleComponent[i].transform.localPosition.z);
				talkBubbleComponent[i].transform.localPosition += new Vector3(0, offsetY, 0);
				break;
			case "up_mid":
				talkBubbleComponent[i].transform.localPosition = new Vector3(talkBubbleComponent[i].transform.localPosition.x, talkBubbleOriginPosY, talkBubbleComponent[i].transform.localPosition.z);
				talkBubbleComponent[i].transform.localScale = new Vector3(horizonalMargin, 1, 1);
				talkBubbleComponent[i].transform.localPosition += new Vector3(0, offsetY, 0);
				break;
			case "up_r":
				talkBubbleComponent[i].transform.localPosition = new Vector3(talkBubbleOriginPosX, talkBubbleOriginPosY, talkBubbleComponent[i].transform.localPosition.z);
				talkBubbleComponent[i].transform.localPosition += new Vector3(offsetX, offsetY, 0);
				break;
			default:
				break;
			}
		}	
		return;
	}

	// action 2 : animation
	// j 160815 loop가 있는 경우와 없는 경우 구별
	public void ShowAnimation(string _actor, string _aniType, int loop = -1)
	{
		GameContext ctx = GameContext.GetInstance;
		Character mainActor = ctx.stage.mainCharacter;
		GameObject targetActor = null;
		// The actor name must match an object with an Animation in its children. Lamp uses the
		// gears_lamp_ani object here, not the mouth used for dialog.
		switch(_actor)
		{
		case "Anne":
			targetActor = mainActor.gameObject;
			break;
		case "Lamp":
			targetActor = GameObject.Find("gears_lamp_ani");
			break;
		default:
			targetActor = GameObject.Find(_actor);
			break;
		}
		
		Animation ani = targetActor.GetComponentInChildren<Animation>();
		
		// Overwritten on every call, so the loop target always comes from the latest argument,
		// while loopCount keeps counting across calls.
		loopState = loop; // j 160815 몇회 반복하는가?
		if(loopState >= 0) // j 160815 loop 될때
		{
			// A new playback starts only while the clip is not already playing, so repeated calls
			// count one play per finished run. With loop 2, the first call plays and counts 1,
			// calls during playback skip, and the next idle call plays again and counts 2.
			if(loopCount < loopState && !ani.animation.IsPlaying(_aniType))
			{
				if(_actor.Equals("Anne"))
				{
					// Over idle the clip cross-fades in at once. Otherwise it is queued behind the
					// current clip. Rewind makes it restart from its first frame.
					if(ani.animation.IsPlaying("idle") || ani.animation.IsPlaying("idle_shake"))
					{
						if(_aniType.Equals("browse"))
						{
							// For browse only the AnnBrowse flag is raised, no clip is started
							// here, and the call still counts as one loop.
							ctx.AnnBrowse = true;
						}
						else
						{
							ani.animation.Rewind(_aniType);
							ani.animation.CrossFade(_aniType);
						}
					}
					else
					{
						ani.animation.Rewind(_aniType);
						ani.animation.CrossFadeQueued(_aniType);
					}
				}
				else
				{
					ani.animation.Rewind(_aniType);
					ani.animation.CrossFade(_aniType);
					// Non-Anne actors return to idle after the clip. The sound matches the clip
					// name for any such actor, not only Lamp.
					ani.animation.CrossFadeQueued("idle");
					// j 180314 랜턴 사운드 추가
					switch(_aniType)
					{
					case "talk":
						ctx.Audio.PlaySound("snd_Lamp_talk");
						break;
					case "laugh":
						ctx.Audio.PlaySound("snd_Lamp_laugh");
						break;
					case "dance":
						ctx.Audio.PlaySound("snd_Lamp_dance");
						break;
					default:
						break;
					}
				}
				loopCount += 1;
			}
			
			// With loop 0 nothing plays and the step finishes on the first call. Otherwise it
			// finishes on the same call that starts the last playback.
			if(loopCount >= loopState) // j 160909 loop한 수 만큼 동작 했을 경우
			{
				isAction = true;
			}
		}
		else // j 160815 loop 없는 경우
		{
			if(!ani.animation.IsPlaying(_aniType))
			{
				if(ani.animation.IsPlaying("idle") || ani.animation.IsPlaying("idle_shake"))
				{
					ani.animation.Rewind(_aniType);
					ani.animation.CrossFade(_aniType);
				}
				else
				{
					ani.animation.Rewind(_aniType);
					ani.animation.CrossFadeQueued(_aniType);
				}
			}
			// Without a loop count, the step ends only on a call made in the frame where the left
			// mouse button is released.
			if(Input.GetMouseButtonUp(0))
			{
				isAction = true;	
			}
		}
	}

	public void TargetFinger(string _objType)
	{
		RoomManager rmMgr = RoomManager.GetInstance;
		// Always re-fetched here, which replaces any room that HideObjectGlow or ObjectGlow cached
		// earlier.
		targetRoom = rmMgr.GetEventRoom(targetRoomID);
		Room focusRoom = rmMgr.GetFocusRoom();
		RoomObject[] ro = targetRoom.GetComponentsInChildren<RoomObject>();
		RoomObject target = null;
		Vector3 plus = Vector3.zero;
		// All objects are scanned and the last match wins, but every match adds its y offset
		// again: two phones give plus.y 19. An unlisted type leaves target null, and the
		// projection below needs a target.
		foreach(RoomObject rom in ro)
		{
			switch(_objType)
			{
			case "Phone":
				if(rom.GetObjectType() == RoomObject.ObjectType.Phone)
				{
					target = rom;
					plus.y += 9.5f;
				}
				break;
			case "Closet":
				if(rom.GetObjectType() == RoomObject.ObjectType.Closet)
				{
					target = rom;
					plus.y += 20f;
				}
				break;
			case "Ladder":
				if(rom.GetObjectType() == RoomObject.ObjectType.Ladder)
				{
					target = rom;
				}
				break;
			case "Mirror":
				if(rom.GetObjectType() == RoomObject.ObjectType.Mirror)
				{
					target = rom;
					plus.y += 20f;
				}
				break;
			case "Magnetic":
				if(rom.GetObjectType() == RoomObject.ObjectType.Magnetic)
				{
					target = rom;
					plus.y += 15f;
				}
				break;
			case "Bomb":
				if(rom.GetObjectType() == RoomObject.ObjectType.Bomb)
				{
					target = rom;
				}
				break;
			case "Ventilator_Switch":
				if(rom.GetObjectType() == RoomObject.ObjectType.VentilatorSwitch)
				{
					target = rom;
					plus.y += 15f;
				}
				break;
			case "Ventilator":
				if(rom.GetObjectType() == RoomObject.ObjectType.Ventilator)
				{
					target = rom;
					plus.y += 20f;
				}
				break;
			case "Compass":
				if(rom.GetObjectType() == RoomObject.ObjectType.Compass)
				{
					target = rom;
					plus.y += 20f;
				}
				break;
				
			case "Key":
				if(rom.GetObjectType() == RoomObject.ObjectType.Key)
				{
					target = rom;
					plus.y += 5f;
				}
				break;
			case "Exit":
				if(rom.GetObjectType() == RoomObject.ObjectType.Exit)
				{
					target = rom;
					plus.y += 20f;
				}
				break;
			default :
				break;
			}
		}
		// This local hides the tutorialFinger field, so ShowGuideAnimation's off path does not see
		// the object found here.
		GameObject tutorialFinger = GameObject.Find("Point_Tutorial");
		GameObject UI = GameObject.Find("UI");
		Camera camera = UI.GetComponentInChildren<Camera>();
		tutorialFinger.GetComponentInChildren<Renderer>().enabled = true;
		
		Vector3 fingerTargetPos = Camera.mainCamera.WorldToScreenPoint(target.transform.position);
		
		//convert position to 3D world space
		Vector3 fingerPlace = camera.camera.ScreenToWorldPoint(fingerTargetPos);
		fingerPlace += plus;
		//move it in z to be on same plane as the guide in 3D
		fingerPlace.z = 10f;
		tutorialFinger.transform.position = fingerPlace;
		isTargetSelected = true;
		// Only when the player already views the target room does the step finish and the finger
		// hide. Otherwise the finger stays shown, and later calls repeat the placement.
		if(focusRoom == targetRoom)
		{
			isAction = true;
			tutorialFinger.GetComponentInChildren<Renderer>().enabled = false;
			isTargetSelected = false;
		}
	}

	public void RemoveFinger()
	{
		GameObject tutorialFinger = GameObject.Find("Point_Tutorial");
		isAction = true;
		tutorialFinger.GetComponentInChildren<Renderer>().enabled = false;
		isTargetSelected = false;
	}

	public void HideDialog()
	{
		GameObject go = GameObject.Find("talk_bubble");
		// Also clears the shared TalkBubbleOnOff flag in GameContext.
		go.GetComponent<Talk_Bubble>().HideDialog();
		GameContext ctx = GameContext.GetInstance;
		ctx.TalkBubbleOnOff = false;
		isAction = true;
	}
	
	// j 160929 : 게임 중간의 튜토리얼(가이드) 애니메이션 동작
	//            해당 action이 실행되면 첫 시작시에는 초기화되며 guide type 에 해당하는 애니메이션 진행. / 해당 action event의 시간이 끝나거나 다른 action 실행시 가이드 애니메이션 정지
	public void ShowGuideAnimation(string guideType, Vector2 targetPos, bool onoff)
	{
		// Never sets isAction. Each off path reuses the tutorialFinger field, so it must follow an
		// on call on the same instance, which is what assigns the field.
		Animation ani = null;
		switch(guideType)
		{
		case "hold":
			if(onoff)
			{
				tutorialFinger = GameObject.Find("Point_Tutorial");
				tutorialFinger.transform.position = new Vector3(targetPos.x, targetPos.y, 5);
				ani = tutorialFinger.GetComponentInChildren<Animation>();
				ani.CrossFade("point_01_hold");
			}
			else
			{
				// Off does not hide the finger. It only parks it at (0, 200, 5).
				tutorialFinger.transform.position = new Vector3(0, 200, 5);
			}
			break;
		case "swipe":
			if(onoff)
			{
				// Each swipe-on loads and instantiates a new prefab. Swipe-off only moves the
				// current instance, and any earlier instance stays in the scene.
				tutorialFinger = GameObject.Instantiate(Resources.Load("Guide_point_UI"), new Vector3(targetPos.x, targetPos.y, 5), Quaternion.identity) as GameObject;
				ani = tutorialFinger.GetComponentInChildren<Animation>();
				ani.CrossFade("Guide_point_UI_ani");
			}
			else
			{
				tutorialFinger.transform.position = new Vector3(0, 200, 5);
			}
			break;
		case "tab":
			if(onoff)
			{
				tutorialFinger = GameObject.Find("Point_Tutorial");
				tutorialFinger.transform.position = new Vector3(targetPos.x, targetPos.y, 5);
				ani = tutorialFinger.GetComponentInChildren<Animation>();
				ani.CrossFade("point_01_ani");
			}
			else
			{
				tutorialFinger.transform.position = new Vector3(0, 200, 5);
			}
			break;
		case "tutorialTargetFinger":
			if(onoff)
			{
				tutorialFinger = GameObject.Find("Point_Tutorial");
				ani = tutorialFinger.GetComponentInChildren<Animation>();
				ani["point_01_ani"].speed = 1;
				ani.CrossFade("point_01_ani");
				// ClampForever holds the last frame once the clip ends, so the pointer stays in
				// its final pose. This case ignores targetPos and uses a fixed position.
				ani["point_01_ani"].wrapMode = WrapMode.ClampForever;
				tutorialFinger.transform.position = new Vector3(100, 100, 5);
			}
			else
			{
				tutorialFinger.transform.position = new Vector3(0, 200, 5);
			}
			break;
		case "tutorialRoomMove":
			if(onoff)
			{
				tutorialFinger = GameObject.Find("Point_Tutorial");
				ani = tutorialFinger.GetComponentInChildren<Animation>();
				ani["point_now_ani"].speed = 1;
				ani.CrossFade("point_now_ani");
				ani["point_now_ani"].wrapMode = WrapMode.ClampForever;
				tutorialFinger.transform.position = new Vector3(targetPos.x, targetPos.y, 5);
			}
			else
			{
				tutorialFinger.transform.position = new Vector3(0, 200, 5);
			}
			break;
		case "tutorialRoomRotate":
			if(onoff)
			{
				tutorialFinger = GameObject.Find("Point_Tutorial");
				ani = tutorialFinger.GetComponentInChildren<Animation>();
				ani["point_now_ani"].speed = 1;
				ani.CrossFade("point_now_ani");
				ani["point_now_ani"].wrapMode = WrapMode.ClampForever;
				tutorialFinger.transform.position = new Vector3(targetPos.x, targetPos.y, 5);
			}
			else
			{
				tutorialFinger.transform.position = new Vector3(0, 200, 5);
			}
			break;
		case "tutorialLamp":
			// These three cases toggle fixed entries of the FX factory's InGameUIEffects array
			// directly, with no finger involved.
			fxFactory.InGameUIEffects[5].renderer.enabled = onoff;
			break;
		case "tutorialButton":
			fxFactory.InGameUIEffects[6].renderer.enabled = onoff;
			break;
		case "tutorialPuzzle":
			fxFactory.InGameUIEffects[7].renderer.enabled = onoff;
			break;
		default:
			break;
		}
	}
	
	// j 160929 : 오브젝트(테이블) GLOW 동작
	//            해당 action이 실행되면 해당 오브젝트의 GLOW, GLOW Plane 동작
	
	public void HideObjectGlow(string _objType)
	{
		// It only resolves and caches the event room when none is cached yet, and ObjectGlow then
		// reuses that cached room.
		RoomManager rmMgr = RoomManager.GetInstance;
		if(targetRoom == null)
		{
			targetRoom = rmMgr.GetEventRoom(targetRoomID);
		}
	}
	
	public void ObjectGlow(string _objType)
	{
		GameContext ctx = GameContext.GetInstance;
		RoomManager rmMgr = RoomManager.GetInstance;
		Room focusRoom = rmMgr.GetFocusRoom();
		// A room cached by an earlier call is reused and not looked up again from targetRoomID.
		if(targetRoom == null)
		{
			targetRoom = rmMgr.GetEventRoom(targetRoomID);
		}
		RoomObject[] ro = targetRoom.GetComponentsInChildren<RoomObject>();
		RoomObject target = null;
		// Ladder and Key have no case here, unlike TargetFinger, so those types get no object
		// glow. When several objects match, the last one is used.
		foreach(RoomObject rom in ro)
		{
			switch(_objType)
			{
			case "Phone":
				if(rom.GetObjectType() == RoomObject.ObjectType.Phone)
				{
					target = rom;
				}
				break;
			case "Closet":
				if(rom.GetObjectType() == RoomObject.ObjectType.Closet)
				{
					target = rom;
				}
				break;
			case "Mirror":
				if(rom.GetObjectType() == RoomObject.ObjectType.Mirror)
				{
					target = rom;
				}
				break;
			case "Magnetic":
				if(rom.GetObjectType() == RoomObject.ObjectType.Magnetic)
				{
					target = rom;
				}
				break;
			case "Bomb":
				if(rom.GetObjectType() == RoomObject.ObjectType.Bomb)
				{
					target = rom;
				}
				break;
			case "Ventilator_Switch":
				if(rom.GetObjectType() == RoomObject.ObjectType.VentilatorSwitch)
				{
					target = rom;
				}
				break;
			case "Ventilator":
				if(rom.GetObjectType() == RoomObject.ObjectType.Ventilator)
				{
					target = rom;
				}
				break;
			case "Compass":
				if(rom.GetObjectType() == RoomObject.ObjectType.Compass)
				{
					target = rom;
				}
				break;
			case "Exit":
				if(rom.GetObjectType() == RoomObject.ObjectType.Exit)
				{
					target = rom;
				}
				break;
			}
		}
		
		// 적용 대상 - 인형, 미리넷, 화살표
		GameObject marionette = null;
		GameObject[] dolls = new GameObject[6];
		GameObject[] arrows = new GameObject[6];
		for(int j = 0 ; j < arrows.Length ; j++)
		{
			arrows[j] = null;
		}
		bool isArrowVisible = false;
		if(_objType.Equals("Marionette"))
		{
			marionette = GameObject.Find("marionette(Clone)");
		}
		else if(_objType.Equals("Arrow"))
		{
			// This local hides the targetRoom field, so arrows always come from the currently
			// focused room.
			Room targetRoom = rmMgr.GetFocusRoom();
			if(targetRoom.roomArrow.ArrowMove[0].activeSelf)
			{
				arrows[0] = targetRoom.roomArrow.ArrowMove[0];
				isArrowVisible = true;
			}
			if(targetRoom.roomArrow.ArrowMove[1].activeSelf)
			{
				arrows[1] = targetRoom.roomArrow.ArrowMove[1];
				isArrowVisible = true;
			}
			if(targetRoom.roomArrow.ArrowMove[2].activeSelf)
			{
				arrows[2] = targetRoom.roomArrow.ArrowMove[2];
				isArrowVisible = true;
			}
			if(targetRoom.roomArrow.ArrowMove[3].activeSelf)
			{
				arrows[3] = targetRoom.roomArrow.ArrowMove[3];
				isArrowVisible = true;
			}
			if(targetRoom.roomArrow.ArrowRotate[0].activeSelf)
			{
				arrows[4] = targetRoom.roomArrow.ArrowRotate[0];
				isArrowVisible = true;
			}
			if(targetRoom.roomArrow.ArrowRotate[1].activeSelf)
			{
				arrows[5] = targetRoom.roomArrow.ArrowRotate[1];
				isArrowVisible = true;
			}
		}
		else if(_objType.StartsWith("DollParts"))
		{
			// All six parts are dereferenced below once the body is found, so they must all exist
			// together.
			dolls[0] = GameObject.Find("wodenDoll(Clone)");
			dolls[1] = GameObject.Find("wodenDollArmLeft(Clone)");
			dolls[2] = GameObject.Find("wodenDollArmRight(Clone)");
			dolls[3] = GameObject.Find("wodenDollHead(Clone)");
			dolls[4] = GameObject.Find("wodenDollLegLeft(Clone)");
			dolls[5] = GameObject.Find("wodenDollLegRight(Clone)");
		}
		
		// glow 추가
		HighlightPlane tpHighlight = (target != null) ? target.GetComponentInChildren<HighlightPlane>() : null;
		if(tpHighlight != null)
		{
			// The glow is re-applied on every call, off while the help view is open and on
			// otherwise, so it follows the help view as it opens and closes.
			if(inGameUI.GetHelpViewState())
			{
				tpHighlight.SetGlowHighlight(false);
			}
			else
			{
				tpHighlight.SetGlowHighlight(true);
			}
		}
		Transform tpPlaneTransform = null;
		
		if(marionette != null)
		{
			Transform[] t = marionette.GetComponentsInChildren<Transform>();
			foreach(Transform _t in t)
			{
				if(_t.name.EndsWith("highlightplane"))
				{
					tpPlaneTransform = _t;
					if(inGameUI.GetHelpViewState())
					{
						tpPlaneTransform.renderer.enabled = false;
					}
					else
					{
						tpPlaneTransform.renderer.enabled = true;
					}
				}
			}
		}
		
		// j 181009 : 인형
		Transform[] dollPlaneTransform = new Transform[6];
		if(dolls[0] != null)
		{
			for(int h = 0 ; h < 6 ; h++)
			{
				Transform[] d = dolls[h].GetComponentsInChildren<Transform>();
				foreach(Transform _d in d)
				{
					if(_d.name.EndsWith("highlightplane"))
					{
						dollPlaneTransform[h] = _d;
						if(inGameUI.GetHelpViewState())
						{
							dollPlaneTransform[h].renderer.enabled = false;
						}
						else
						{
							dollPlaneTransform[h].renderer.enabled = true;
						}
					}
				}
			}
		}
		
		// j 161020 : 화살표
		Transform[] arrowPlaneTransform = new Transform[8];
		int z = 0;
		for (int k = 0 ; k < 8 ; k++)
		{
			arrowPlaneTransform[k] = null;
		}
		if (isArrowVisible)
		{
			for(int i = 0 ; i < 4 ; i++)
			{
				if(arrows[i] != null)
				{
					Transform[] e = arrows[i].GetComponentsInChildren<Transform>();
					foreach(Transform _e in e)
					{
						if(_e.name.EndsWith("highlightplane"))
						{
							z += 1;
							arrowPlaneTransform[z] = _e;
							if(inGameUI.GetHelpViewState())
							{
								arrowPlaneTransform[z].renderer.enabled = false;
							}
							else
							{
								arrowPlaneTransform[z].renderer.enabled = true;
							}
						}
					}
				}
			}
		}
		// Counts the time this step has been running. If the method is called once per frame at 60
		// fps, about 300 calls reach 5 seconds.
		time += Time.deltaTime;
		
		// After five seconds the step ends regardless of what the player did. Doll planes are
		// hidden only if an event was also flagged.
		if(time >= 5f)
		{
			isAction = true;
			if(tpHighlight != null)
			{
				tpHighlight.SetGlowHighlight(false);
			}
			if(dolls[0] != null && ctx.EventOnOff == true)
			{
				foreach(Transform t in dollPlaneTransform)
				{
					t.renderer.enabled = false;
				}
			}
			ctx.EventOnOff = false;
			
		}
		else if(focusRoom == targetRoom)
		{
			Character tgCharacter = ctx.stage.mainCharacter;
			if(tgCharacter.State == CharacterState.CallPutUp ||
			   tgCharacter.State == CharacterState.ClosetEnter ||
			   tgCharacter.State == CharacterState.Ventilation ||
			   tgCharacter.State == CharacterState.Magnetic||
			   tgCharacter.State == CharacterState.Exit ||
			   ctx.EventOnOff == true ||
			   ctx.AnnBombUse == true ||
			   ctx.AnnRotateRoom == true )
			{
				isAction = true;
				if(tpHighlight != null)
				{
					tpHighlight.SetGlowHighlight(false);
				}
				ctx.EventOnOff = false;
			}
		}
		else if(dolls[0] != null)
		{
			// Every doll plane must have been found, because each one is dereferenced when hiding.
			if(ctx.EventOnOff == true)
			{
				isAction = true;
				foreach(Transform t in dollPlaneTransform)
				{
					t.renderer.enabled = false;
				}
			}
			ctx.EventOnOff = false;
		}
		else
		{
			// Whichever branch runs, EventOnOff ends up false, so a flag counts only if it is
			// raised between two calls.
			ctx.EventOnOff = false;
		}
		
		// The arrow glow also ends when the focused room starts moving or rotating. time is reset
		// to 0 only in this arrow case.
		if(time > 5f || 
		   rmMgr.GetFocusRoom().isMove ||
		   rmMgr.GetFocusRoom().isRotate)
		{
			if(isArrowVisible)
			{
				isAction = true;
				foreach(Transform t in arrowPlaneTransform)
				{
					if(t != null)
					{
						t.renderer.enabled = false;
					}
				}
				// 현재 time이 0이 되서 한번 실행하고 실행 안되는 경우 발생 => false로 해줌.
				time = 0;
				isArrowVisible = false;
				ctx.EventOnOff = false;
			}
		}
	}
	
	// j 160929 : 튜토리얼 애니메이션 동작 fx 불러오기
	protected FXFactory fxFactory 
	    {
	        get
	        {
	            // The FXFactory object is searched for until it is found and then cached. Until
	            // then the property returns null, and the next access searches again.
	            if (_fxFactory == null)
	            {
	                GameObject fxFactory = GameObject.Find("FXFactory");
	                if (fxFactory != null) 
	                {
	                    _fxFactory = fxFactory.GetComponent<FXFactory>();
	                }
	            }

	            return _fxFactory;
	        }
	}
	private FXFactory _fxFactory;
	
	private enum PieceState
	{
		LampUpRight, 		//0
		LampUpMiddle,
		LampUpDown,
		LampMiddleRight,
		LampMiddleMiddle,
		LampMiddleDown,
		LampDownRight,
		LampDownMiddle,
		LampDownDown,
		AnneUpRight, 		//9
		AnneUpMiddle, 
		AnneUpDown, 
		AnneMiddleRight, 
		AnneMiddleMiddle, 
		AnneMiddleDown, 
		AnneDownRight, 
		AnneDownMiddle, 
		AnneDownDown, 
		Lamp,				//18
		Anne,				//19
		DEFAULT				//20
	}
}
