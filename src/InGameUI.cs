/*
 * Drives the in-game gear panel. Awake records its on-screen local position, parks it 65 units to
 * the left, hides the fan object and picks a touch or mouse handler for most platforms; Start and
 * ResetUI slide the panel back in with iTween. While the game runs, the handler raycasts the UI
 * layer each frame. Pressing the pause gear highlights it, and releasing over it calls Pause;
 * holding the lamp keeps the map view on. ViewMap applies the map state to the lamp animation, the
 * hero and every pooled room, and Update fades the light mesh alpha toward the matching bound.
 */
using UnityEngine;
using System.Collections;

public class InGameUI : MonoBehaviour
{
	LevelNamePanel levelNamePanel;
	/// <summary>
	/// _hide is the toggle flipped by Hide; mHelpview is the map state that ViewMap compares
	/// against to skip repeat calls.
	/// </summary>
	bool _hide, mHelpview = false;
	Transform lastHit;	
	Vector3 insidePostion, outsidePosition;
	Transform myTransform;
	InGameUIControl uiControl;
	GameObject objectHideFan;
	
	/// <summary>
	/// Alpha bounds for the light mesh tint: Update raises the alpha toward the upper one while the
	/// map is on and lowers it toward the lower one while it is off.
	/// </summary>
	float maxbrightness = 0.5882353f; // 150 / 255
	float minbrightness = 0.11764706f; // 30 / 255
	
	/// <summary>
	/// Local target for the "show" child's slide in InsideShow.
	/// </summary>
	Vector3 insideShowPosition = new Vector3(15,2.85f,0);
	
	public bool uiShow = true; //UI show on/off
	public static InGameUI main;
	public Camera uiCamera;
	public GameObject buttonLamp;
	public KeyHolder uiKeyHolder;
	public RoomCounter uiCouter;
	public Renderer lightMesh;
	public InGameUIPanelManager pm;
	public GameObject trophyPanel;
	public GoldenPuzzle gPuzzle;
	
    protected delegate void InputGearUI();
	/// <summary>
	/// Assigned once in Awake from Application.platform and invoked from Update while the game has
	/// started.
	/// </summary>
	protected InputGearUI InputHandle;

    private void EnableScript()
    {
        // Named as iTween's oncomplete callback in InsideMove, so Update (input and light fade)
        // resumes only after the slide-in finishes.
        base.enabled = true;
    }

	// Input touch, Input pc
	private void Input_Touch ()
	{
		GameContext appInfo = GameContext.GetInstance;
		
		// Input is ignored while the doll's initial animation plays. When the stage is cleared or
		// a shop or popup panel is open, the map view is forced off and input is skipped.
		if (appInfo.stage != null)
		{		
			if(appInfo.stage.marionette != null)
			{
				if(appInfo.stage.marionette.GetComponent<WodenDoll>() != null)
				{
					if(appInfo.stage.marionette.GetComponent<WodenDoll>().DollInitialAnimation)
						return;
				}
			}			
			
			GameField gameField = (GameField)appInfo.stage;
			if (gameField.IsStageClear() || pm.state == InGameUIPanelManager.UIState.SHOP || pm.state == InGameUIPanelManager.UIState.POPUP)
			{
				this.ViewMap(false);
				return;
			}
		}
		
		// Only single-finger input is handled; with two or more touches nothing happens.
		if (Input.touchCount == 1) {
			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Began) {
				Ray ray = uiCamera.ScreenPointToRay (touch.position);	
				
				// Cleared at every new press so a button from an earlier gesture is never acted
				// on.
				lastHit = null;
				
				RaycastHit hit;
				// The ray length is the camera's far minus near clip distance, and the mask keeps
				// only the "UI" layer; the collider's tag picks the button.
				if (Physics.Raycast (ray, out hit, uiCamera.far - uiCamera.near, 1 << LayerMask.NameToLayer ("UI"))) {
					switch (hit.collider.tag) {
					
					case "UI_Pause" :
						Transform highlight = hit.transform.Find("gear03_highlight");
						highlight.renderer.enabled = true;
						// Remembering the pressed button lets the move and release phases know
						// where the gesture began.
						lastHit = hit.transform;
					break;
					case "UI_Lamp" :
						// The map stays on while the lamp is held and is turned off in the release
						// phase.
						ViewMap (true);
						lastHit = hit.transform;
					
					break;
					}
				}
			} else if (touch.phase == TouchPhase.Moved) {
				// Moving off the pause gear, onto another UI object or off the UI layer, removes
				// the highlight and forgets the hit, so the release will not pause. A held lamp
				// keeps lastHit and stays lit until release.
				if (lastHit != null) {
					Ray ray = uiCamera.ScreenPointToRay (Input.mousePosition);	
					RaycastHit hit;
					
					if (Physics.Raycast (ray, out hit, uiCamera.far - uiCamera.near, 1 << LayerMask.NameToLayer ("UI"))) {
						if ( lastHit != hit.transform && lastHit.tag.Equals("UI_Pause") ) {
							Transform highlight = lastHit.transform.Find("gear03_highlight");
							highlight.renderer.enabled = false;					
							
							lastHit = null;
							}
					}
					else
					if ( lastHit.tag.Equals("UI_Pause") ) {
					{
						Transform highlight = lastHit.transform.Find("gear03_highlight");
						highlight.renderer.enabled = false;					
						
						lastHit = null;
					}
					}
				}
			} else if (touch.phase == TouchPhase.Ended) {
				// On release the remembered button acts: pause fires only if the finger never left
				// the gear.
				if (lastHit != null) {
					
					if (lastHit.tag == "UI_Pause") {
						
						Transform highlight = lastHit.transform.Find("gear03_highlight");
						highlight.renderer.enabled = false;
						
						Pause ();
					}
					else
					if (lastHit.tag == "UI_Lamp") {
						ViewMap (false);
					}
					
					lastHit = null;
				}
			}
		}
	}

	/// <summary>
	/// Uses the same press, move and release logic as Input_Touch, with mouse button 0's down, held
	/// and up frames in place of touch phases.
	/// </summary>
	void Input_PC ()
	{
		GameContext appInfo = GameContext.GetInstance;
		
		if (appInfo.stage != null)
		{	
			if(appInfo.stage.marionette != null)
			{
				if(appInfo.stage.marionette.GetComponent<WodenDoll>() != null)
				{
					if(appInfo.stage.marionette.GetComponent<WodenDoll>().DollInitialAnimation)
						return;
				}
			}			
			
			GameField gameField = (GameField)appInfo.stage;
			if (gameField.IsStageClear() || pm.state == InGameUIPanelManager.UIState.SHOP || pm.state == InGameUIPanelManager.UIState.POPUP)
			{
				this.ViewMap(false);
				return;
			}
		}
		
		if (Input.GetMouseButtonDown (0)) 
		{
			Ray ray = uiCamera.ScreenPointToRay (Input.mousePosition);	
			
			lastHit = null;
			
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, uiCamera.far - uiCamera.near, 1 << LayerMask.NameToLayer ("UI"))) {
				switch (hit.collider.tag) {
				
				case "UI_Pause" :
					
					Transform highlight = hit.transform.Find("gear03_highlight");
					highlight.renderer.enabled = true;					
					lastHit = hit.transform;
				break;
				case "UI_Lamp" :
					ViewMap (true);
					lastHit = hit.transform;
				
				break;
				}
			}
		} 
		else if (Input.GetMouseButton (0)) 
		{
			if (lastHit != null) 
			{
				Ray ray = uiCamera.ScreenPointToRay (Input.mousePosition);	
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, uiCamera.far - uiCamera.near, 1 << LayerMask.NameToLayer ("UI"))) 
				{
					if ( lastHit != hit.transform && lastHit.tag.Equals("UI_Pause") ) 
					{
						Transform highlight = lastHit.transform.Find("gear03_highlight");
						highlight.renderer.enabled = false;					
						
						lastHit = null;
					}
				}
				else
				if ( lastHit.tag.Equals("UI_Pause") ) 
				{
					Transform highlight = lastHit.transform.Find("gear03_highlight");
					highlight.renderer.enabled = false;					
					
					lastHit = null;
				}
			}
		} 
		else if (Input.GetMouseButtonUp (0)) 
		{
			if (lastHit != null) {
				
				if (lastHit.tag == "UI_Pause") {
					
					Transform highlight = lastHit.transform.Find("gear03_highlight");
					highlight.renderer.enabled = false;
					
					Pause ();
				}
				else
				if (lastHit.tag == "UI_Lamp") {
					ViewMap (false);
				}
				
				lastHit = null;
			}
		}
	}
	

	/// <summary>
	/// Stages the start.
	/// </summary>
	public void StageStart ()
	{
		this.StartCoroutine (ResetUI ());
	}

	/// <summary>
	/// Outsides the move.
	/// </summary>
	public void OutsideMove ()
	{
		this.enabled = false;
		// The script is disabled first, so input and the light fade stop during the 2.5-second
		// slide out. OnDisable then also turns the map view off.
		iTween.MoveTo (this.gameObject, iTween.Hash ("position", this.outsidePosition, "time", 2.5f, "islocal", true, "esaeType", iTween.EaseType.easeOutExpo));
	}
	
	/// <summary>
	/// Insides the show.
	/// </summary>
	public void InsideShow ()
	{
		// Only the first UIAnimation child named "show" is moved; OutsideShow returns that same
		// child over 2 seconds.
		UIAnimation[] scripts = this.gameObject.GetComponentsInChildren<UIAnimation> ();
		
		for (int i =0; i < scripts.Length; i++)
		{	
			if (scripts[i].name.Equals ("show"))
			{
				scripts[i].MoveUI (this.insideShowPosition, 2.5f, iTween.EaseType.easeOutExpo);
				break;
			}
		}
	}
	
	/// <summary>
	/// Outsides the show.
	/// </summary>
	public void OutsideShow ()
	{
		UIAnimation[] scripts = this.gameObject.GetComponentsInChildren<UIAnimation> ();
		for (int i =0; i < scripts.Length; i++)
		{
			if (scripts[i].name.Equals ("show"))
			{
				scripts[i].BackToOrinalPostion (2.0f, iTween.EaseType.easeOutQuint);
				break;
			}
		}
	}

	/// <summary>
	/// Stages the end.
	/// </summary>
	public void StageEnd ()
	{
		OutsideMove ();
		// The tutorial pointer is found by name each time and only its first child renderer is
		// hidden.
		GameObject.Find ("Point_Tutorial").GetComponentInChildren<Renderer>().enabled = false;
		uiControl.ItemsOut (1.0f);
	}

	void RemoveAllItweens ()
	{
		iTween[] tweens = this.gameObject.GetComponents<iTween> ();
		foreach (iTween tween in tweens) 
		{
			Destroy (tween);
		} 
	}
	
	/// <summary>
	/// Insides the move.
	/// </summary>
	public void InsideMove ()
	{
		// Existing tweens on this object are destroyed first so a running slide-out cannot compete
		// with the slide-in.
		RemoveAllItweens();
		iTween.MoveTo (this.gameObject, iTween.Hash ("position", this.insidePostion, "time", 2.5f, "islocal", true, "esaeType", iTween.EaseType.easeOutExpo, "oncomplete", "EnableScript"));
	}
	
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide ()
	{
		// Each call flips the state. The first call slides the panel out and the "show" child in,
		// and the next call reverses that.
		_hide = !_hide;
		
		if (_hide) {
			uiShow = false;
			this.OutsideMove ();
			this.InsideShow ();
		} else {
			uiShow = true;
			this.InsideMove ();
			this.OutsideShow ();
		}		
	}
	
	/// <summary>
	/// Uns the show UI.
	/// </summary>
	public void UnShowUI ()
	{
		// Has the same effect as Hide's hiding branch, but sets the state directly without
		// touching _hide, and also hides the counter; ShowUI mirrors it.
		uiShow = false;
		this.OutsideMove ();
		this.InsideShow ();
		uiControl.UnShowCounter ();
	}
	
	/// <summary>
	/// Shows the UI.
	/// </summary>
	public void ShowUI ()
	{
		uiShow = true;
		this.InsideMove ();
		this.OutsideShow ();
		uiControl.ShowCounter ();
	}

	/// <summary>
	/// Pause this instance.
	/// </summary>
	public void Pause ()
	{
		// Returns early while buttons are disabled. Otherwise, buttons stay disabled while the
		// pause message is sent and the UI and level name are hidden, then are re-enabled.
		GameContext appInfo = GameContext.GetInstance;
		if (!appInfo.UIButtonController.ButtonEnabled) {
			return;
		}
		appInfo.UIButtonController.SetButtonEnabled (false, false, 1.0f);
		
		pm.CallMessageFromaGearScript();

		uiControl.HideUI (true);	

		// title name hide
		levelNamePanel.HideNamePanel ();

		appInfo.UIButtonController.SetButtonEnabled (true, true, 1.0f);		
	}

	/// <summary>
	/// Views the map.
	/// </summary>
	/// <param name='viewOnOff'>
	/// View on off.
	/// </param>
	void ViewMap (bool viewOnOff)
	{
		// A call with the current state returns before any sound, animation or room change, so the
		// work runs only on an actual toggle.
		if (viewOnOff == mHelpview)
		{
			return;
		}
		
		GameContext appInfo = GameContext.GetInstance;
		appInfo.Audio.PlaySound("snd_Lamp_use");
		
		Character hero = appInfo.stage.mainCharacter;
		
		RoomManager roomManager = RoomManager.GetInstance;

		if (viewOnOff) {
			// If the stay loop is already playing, the start clip is not replayed and lamp use is
			// not logged again; the stay clip is queued either way.
			if ( !buttonLamp.animation.IsPlaying("illuminate_stay") ) {
				buttonLamp.animation.Rewind("illuminate_start");
				buttonLamp.animation.CrossFade("illuminate_start");
				hero.LampShaderChange(true);
				appInfo.playLog.UseLamp();
			}
			buttonLamp.animation.CrossFadeQueued("illuminate_stay");
			objectHideFan.SetActive(true);
		} else {
			buttonLamp.animation.CrossFade("idle");
			hero.LampShaderChange(false);
			objectHideFan.SetActive(false);			
		}
		
		// The hero stops moving in both directions, but the lamp animation and rotation reset
		// apply only in the listed idle-like states.
		hero.StopMove();
		// lamp anim
		if(hero.State == CharacterState.None || 
			hero.State == CharacterState.UseLamp || 
			hero.State == CharacterState.Browse || 
			hero.State == CharacterState.Stop || 
			hero.State == CharacterState.LadderMiss)
		{			
			hero.transform.rotation = Quaternion.identity;
			hero.SetLampAnimation(viewOnOff);
		}

		// Hide Phone & InnapBomb
		InappBomb.HideOnOff( !viewOnOff );
		CellPhone.HideOnOff( !viewOnOff );
		
		// Every pooled room gets the inverse of viewOnOff for its walls and objects, and the map
		// state plus its own position and goal for its guide background.
		foreach (Room room in roomManager._pool.Values)
		{
			room.WallAndObjectHidden(!viewOnOff);

			//exit
			Transform[] targetObj = room.GetComponentsInChildren<Transform>();

			room.gameHint.SetGuideBG( viewOnOff, new POINT(room.positionX, room.positionY), room.goalPoint );

			// In a room holding an exit clone, the renderers under the room's first child swap:
			// map on shows room_bg and hides room_bg_exit, and map off does the reverse. The break
			// makes this happen once per room.
			foreach (Transform tagetTrs in targetObj)
			{
				//ObjectExit
				if (tagetTrs.name.Equals("Obj_Exit(Clone)"))
				{
					Transform childObj = room.transform.GetChild(0);
					Transform[] childTrs = childObj.GetComponentsInChildren<Transform>();
					
					foreach (Transform item in childTrs)
					{
						if ( viewOnOff )
						{
							if (item.name.Equals("room_bg")) item.renderer.enabled = true;
							else
							if (item.name.Equals("room_bg_exit")) item.renderer.enabled = false;
						}
						else
						{
							if (item.name.Equals("room_bg")) item.renderer.enabled = false;
							if (item.name.Equals("room_bg_exit")) item.renderer.enabled = true;
						}
					}
					break;
				}
			}
		}

		// Stored last so the early return compares against the state just applied.
		mHelpview = viewOnOff;
	}

	public bool GetHelpViewState ()
	{
		return mHelpview;
	}

	/// <summary>
	/// Resets the UI.
	/// </summary>
	/// <returns>
	/// The UI.
	/// </returns>
	IEnumerator ResetUI ()
	{
		// Items, counter, puzzle gears, keys, hide flag and events reset at once. After a 2-second
		// wait, the level name shows and the items and panel slide in.
		GameObject Items_obj = GameObject.Find ("Items");
		InGameItems Items = Items_obj.GetComponent<InGameItems>();
		Items.ItemIconUpdate();

		uiCouter.InitCounter ();
		gPuzzle.ResetPuzzleCount();
		uiKeyHolder.ResetKeyHolder ();
		_hide = false;
		
		EventManager em = this.GetComponent<EventManager>();
		em.ResetEvent();
		
		yield return new WaitForSeconds(2.0f);
		levelNamePanel.ShowLevelName ();
		uiControl.ItemsIn (2.5f);
		this.InsideMove();
	}

	IEnumerator RemoveBubble ()
	{
		// The bubble is looked up before the 2-second wait, then shrunk to near-zero scale over
		// 0.3 seconds.
		GameObject bub = GameObject.Find("talk_bubble");

		yield return new WaitForSeconds(2.0f);
		
		iTween.ScaleTo(bub, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 0.001f), "time", 0.3f, "easeType", iTween.EaseType.easeInQuint));
	}
	
	void Awake ()
	{	
		myTransform = this.gameObject.transform;
		// The editor-placed local position becomes the on-screen target, and the panel starts 65
		// units further along negative x.
		insidePostion = myTransform.localPosition;
		outsidePosition = insidePostion - new Vector3(65.0f, 0, 0);
		
		myTransform.localPosition = outsidePosition;
		
		// Get level name ui
		levelNamePanel = transform.root.GetComponentInChildren<LevelNamePanel> ();

		// The controller is looked up on a sibling named gears_hide_button under the same parent.
		uiControl = transform.parent.Find("gears_hide_button").GetComponent<InGameUIControl>();
		objectHideFan = GameObject.Find("ObjectHideFan");
		// Found before being deactivated, since GameObject.Find only returns active objects;
		// ViewMap turns it on only while the map is shown.
		objectHideFan.SetActive( false );
		
		// Mobile platforms use touch; desktop, editor, web player and unlisted platforms use the
		// mouse; PS3 and XBOX360 get no handler.
		switch (Application.platform)
		{	
			case RuntimePlatform.IPhonePlayer :
			case RuntimePlatform.Android :
			{
				this.InputHandle = new InputGearUI (Input_Touch);
				break;
			}
			case RuntimePlatform.OSXEditor :
			case RuntimePlatform.OSXPlayer :
			case RuntimePlatform.WindowsPlayer :
			case RuntimePlatform.WindowsEditor :
			case RuntimePlatform.OSXWebPlayer :
			{
				this.InputHandle = new InputGearUI (Input_PC);
				break;
			}
			case RuntimePlatform.PS3 :
			case RuntimePlatform.XBOX360 :
			{
				break;
			}
			default :
			{
				this.InputHandle = new InputGearUI (Input_PC);
				break;
			}
		}
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{	
		// The static main reference is set in Start, so it is only available after this object's
		// Start has run.
		main = this;
		uiCouter.InitCounter ();
		levelNamePanel.ShowLevelName ();
		this.InsideMove();
		
		uiControl.ItemsIn (2.5f);
	}

	void Update ()
	{
		GameContext appInfo = GameContext.GetInstance;
		if (appInfo.isGameStart) {
			this.InputHandle ();
		}
		
		// Alpha moves by deltaTime, about 1.0 per second, so a full fade from about 0.118 to 0.588
		// takes roughly 0.47 seconds; the last step can pass the bound by one frame's deltaTime.
		if (mHelpview) {
			Color color = lightMesh.material.GetColor("_TintColor");
			
			if ( color.a < maxbrightness )
			{
				color.a += Time.deltaTime;
				lightMesh.material.SetColor("_TintColor", color);
			}
		} else {
			Color color = lightMesh.material.GetColor("_TintColor");
			
			if ( color.a > minbrightness )
			{
				color.a -= Time.deltaTime;
				lightMesh.material.SetColor("_TintColor", color);
			}
		}
	}
	
	void OnDisable()
	{
		// Turning the map off here means disabling the script, as OutsideMove does, also ends lamp
		// mode.
		this.ViewMap(false);
	}
}
