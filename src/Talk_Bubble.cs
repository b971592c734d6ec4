/*
 * Positions and animates a speech bubble attached to a character. ShowDialogAni runs DialogAni,
 * which pops the bubble in, waits out any pause and the given time, shrinks it, then marks it
 * finished and clears TalkBubbleOnOff. While the game has started, the dialog is unfinished and
 * zoom isn't full, Update checks for a tap to skip and LateUpdate repositions the bubble;
 * otherwise Update detaches it. Every frame, HideBubbleAtFullZoom shrinks it to zero at full zoom
 * or when the UI is hidden. SetBubbleRotation picks a screen quadrant from the main character's
 * position, and SetFoward uses it to mirror the bubble, set the text pivot and choose offsets.
 */
using UnityEngine;
using System.Collections;

public class Talk_Bubble : MonoBehaviour {
	
	public enum BubblePosSide{ LEFTUP = 0, RIGHTUP = 1, LEFTDOWN = 2, RIGHTDOWN = 3 }

	private BubblePosSide side = BubblePosSide.RIGHTUP;
	/// <summary>
	/// Signed distance along the camera-to-character line used for placement: -5 at no zoom and
	/// -6.5 at half zoom.
	/// </summary>
	private float weight = -5.0f;
	
	private bool skippable = false;
	public bool eventDialogFinished = false;
	private UnityEngine.Camera uiCamera;
	private bool changeLeft = false;
	private bool changeDown = false;
	private UILabel dialogBox;
	/// <summary>
	/// The Fix values apply at no zoom and the Half values at half zoom; x and y are added to the
	/// projected point, while z replaces it.
	/// </summary>
	float xFixVal = 0;
	float yFixVal = 0;
	float zFixVal = 0;
	
	float xFixHalf = 0;
	float yFixHalf = 0;
	float zFixHalf = 0;
	
	Transform myTrans;
	
	public bool itemUseEvent = false;
	InGameUIControl uiControl;
	
	void Start () {
		myTrans = transform;
		uiCamera = UICamera.mainCamera;
		dialogBox = myTrans.Find ("DialogBox").GetComponent<UILabel> ();
		uiControl = GameObject.Find ("UI").GetComponentInChildren<InGameUIControl>();
	}

	void Update () {
		GameContext gc = GameContext.GetInstance;
		if(gc.isGameStart && !eventDialogFinished && gc.Zoom != ZoomState.FullZoom)
		{
			CheckInput();
		}
		else
		{
			// Outside the active state the bubble is detached so it no longer follows its parent.
			if(myTrans.parent != null)
				myTrans.parent = null;
		}
		
		HideBubbleAtFullZoom();
	}
	
	void LateUpdate() {
		GameContext gc = GameContext.GetInstance;
		if(gc.isGameStart && !eventDialogFinished && gc.Zoom != ZoomState.FullZoom)	{
			SetFoward();
		}
	}

	/// <summary>
	/// uiControl is set in Start, and OnEnable runs before Start on first activation, so this reset
	/// of hide state and zoom happens only on later enables.
	/// </summary>
	void OnEnable() {
		if(uiControl != null) {
			Debug.Log("HideINIT");
			uiControl.InitHideState();
			GameContext.GetInstance.Zoom = ZoomState.NoZoom;
		}
	}
	
	void HideBubbleAtFullZoom()	{
		GameContext gc = GameContext.GetInstance;
		
		if(gc.Zoom == ZoomState.FullZoom || 
			(uiControl != null && uiControl.GetHideState()))
		{
			// Scale is only written when nonzero, so a hidden bubble is not touched again each
			// frame.
			if(myTrans.localScale != Vector3.zero) {
				myTrans.localScale = Vector3.zero;
			}
		}
	}
	
	void SetFoward() {

		// Positioning applies only while parented to an object whose name starts with Ann.
		if( myTrans.parent != null && myTrans.parent.name.StartsWith("Ann") ) {
			GameContext gc = GameContext.GetInstance;

			SetBubbleRotation();
			if(gc.Zoom == ZoomState.NoZoom) {
				weight = -5.0f;
			} else if(gc.Zoom == ZoomState.HalfZoom) {
				weight = -6.5f;
			}
			
			myTrans.forward = uiCamera.transform.forward;
			Transform camTransform = uiCamera.transform;
			Quaternion rot = Quaternion.identity;
			
			if(side == BubblePosSide.LEFTUP) {
				xFixVal = -0.5f;
				yFixVal = 25f;
				zFixVal = -30f;
				
				xFixHalf = -0.5f;
				yFixHalf = 35f;
				zFixHalf = -15f;

				// The left-hand sides mirror the bubble and anchor the label on its right; the
				// right-hand sides anchor it on the left.
				rot *= new Quaternion(0.0f, 180.0f, 0.0f, 0.0f);
				dialogBox.transform.localRotation = new Quaternion(0.0f, 180.0f, 0.0f, 0.0f);
				dialogBox.pivot = UIWidget.Pivot.Right;
			} else if(side == BubblePosSide.LEFTDOWN) {
				xFixVal = -0.5f;
				yFixVal = 21f;
				zFixVal = -30f;

				xFixHalf = -1f;
				yFixHalf = 35f;
				zFixHalf = -15f;

				rot *= new Quaternion(0.0f, 0.0f, 180.0f, 0.0f);
				dialogBox.transform.localRotation = new Quaternion(0.0f, 0.0f, 180.0f, 0.0f);
				dialogBox.pivot = UIWidget.Pivot.Right;
			} else if(side == BubblePosSide.RIGHTDOWN) {
				xFixVal = 2f;
				yFixVal = 21f;
				zFixVal = -30f;

				xFixHalf = 2f;
				yFixHalf = 35f;
				zFixHalf = -15f;

				rot *= new Quaternion(180.0f, 0.0f, 0.0f, 0.0f);
				dialogBox.transform.localRotation = new Quaternion(180.0f, 0.0f, 0.0f, 0.0f);
				dialogBox.pivot = UIWidget.Pivot.Left;
			} else {
				xFixVal = 2f;
				yFixVal = 25f;
				zFixVal = -30f;

				xFixHalf = 2f;
				yFixHalf = 35f;
				zFixHalf = -15f;

				dialogBox.transform.localRotation = Quaternion.identity;
				dialogBox.pivot = UIWidget.Pivot.Left;
			}
			
			myTrans.rotation = rot;
			
			// Dividing by the dot with camera forward scales the direction so its forward
			// component is 1; e.g. direction (2,0,20) with forward (0,0,1) gives (0.1,0,1), which
			// at weight -5 becomes (-0.5,0,-5) from the camera.
			Vector3 direction = myTrans.parent.transform.position - camTransform.position;
			Vector3 cameraForward = camTransform.forward;
			
			float dot = Vector3.Dot(direction, cameraForward);
			Vector3 projected = direction / dot; 
			
			Vector3 newPos = camTransform.position + projected * weight;
			
			// Full size is forced only when no iTween scale is running and the UI is not hidden,
			// so it doesn't fight the pop-in animation or the hide logic.
			if(myTrans.GetComponent<iTween>() == null && (uiControl == null || !uiControl.GetHideState())) {
				myTrans.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			}
			
			
			if(gc.Zoom == ZoomState.NoZoom) {
				newPos.x += xFixVal;
				newPos.y += yFixVal;
				// z is set outright, so the bubble's depth is fixed per zoom level regardless of
				// the projection.
				newPos.z = zFixVal;
			} else if(gc.Zoom == ZoomState.HalfZoom) {
				newPos.x += xFixHalf;
				newPos.y += yFixHalf;
				newPos.z = zFixHalf;
			}
			
			myTrans.position = newPos;
		}
	}
	
	private void CheckInput() {
		GameContext gc = GameContext.GetInstance;
		if(!eventDialogFinished && skippable && !gc.IsPause)
		{
			if(Input.GetMouseButtonUp(0))
			{
				// itemUseEvent consumes one tap without closing the dialog.
				if(itemUseEvent)
				{
					itemUseEvent = false;
					return;
				}
				eventDialogFinished = true;
				HideDialog();
			}
		}
		
		if(!gc.isGameStart) {
			HideDialog();
		}
	}
	
	public BubblePosSide GetBubblePosSide() {
		return side;
	}
	
	public void SetBubbleRotation() {
		// A character in the right half puts the bubble on the left and one in the upper half puts
		// it below; viewport (0.7, 0.3) gives LEFTUP.
		Vector3 v3 = Camera.mainCamera.WorldToViewportPoint(GameContext.GetInstance.stage.mainCharacter.transform.position);
			
		if(v3.x > 0.5f)	changeLeft = true;
		else changeLeft = false;
		
		if(v3.y > 0.5f) changeDown = true;
		else changeDown = false;

		if(changeLeft && changeDown)
			side = BubblePosSide.LEFTDOWN;
		else if(changeLeft && !changeDown)
			side = BubblePosSide.LEFTUP;
		else if(!changeLeft && changeDown)
			side = BubblePosSide.RIGHTDOWN;
		else if(!changeLeft && !changeDown)
			side = BubblePosSide.RIGHTUP;
	}
	
	public void HideDialog() {
		StopAllCoroutines();
		// Checked before detaching, since the parent's name is lost once parent is cleared.
		bool attachedToAnn = myTrans.parent != null && myTrans.parent.name.StartsWith("Ann");
		transform.parent = null;
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 0.001f),
													"time", 0.3f,
													"easeType", iTween.EaseType.easeInQuint));
		GameContext.GetInstance.TalkBubbleOnOff = false;
		changeDown = false;
		changeLeft = false;

		if(attachedToAnn) {
			myTrans.rotation = Quaternion.identity;
			dialogBox.transform.localRotation = Quaternion.identity;
			dialogBox.pivot = UIWidget.Pivot.Left;
		}
	}
	
	public void ShowDialogAni(float _time) {
		// Cancels any earlier DialogAni so only one timer closes the bubble.
		StopAllCoroutines();
		GameContext.GetInstance.TalkBubbleOnOff = true;
		StartCoroutine(DialogAni(_time));
	}
	
	public bool GetDialogFinished() {
		return eventDialogFinished;
	}
	
	IEnumerator DialogAni(float _time) {
		GameContext gc= GameContext.GetInstance;
		
		skippable = true;
		eventDialogFinished = false;
		myTrans.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		// Requires a parent; Ann bubbles grow to 1.5, others to a flatter 0.5, 0.5, 0.3.
		if(transform.parent.name.StartsWith("Ann")) {
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1.5f),
											"time", 0.5f,
											"easeType", iTween.EaseType.easeOutBack));
		} else {
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.5f, 0.5f, 0.3f),
											"time", 0.5f,
											"easeType", iTween.EaseType.easeOutBack));	
		}
		// Pause is checked only before the timed wait, so a pause that starts during the wait
		// doesn't extend it.
		while(gc.IsPause) {
			yield return new WaitForFixedUpdate();
		}
		
		yield return new WaitForSeconds(_time);
		
		
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 0.001f),
											"time", 0.3f,
											"easeType", iTween.EaseType.easeInQuint));	
		
		// Finishing is delayed until the 0.3-second shrink has played out.
		yield return new WaitForSeconds(0.3f);
		eventDialogFinished = true;
		
		
		gc.TalkBubbleOnOff = false;
		yield return null;
	}
}
