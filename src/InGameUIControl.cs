/*
 * Toggles the in-game UI between shown and hidden when the player clicks or taps a collider tagged
 * UI_Control, and lets other scripts force the same toggle through HideUI. Each toggle flips
 * hideshow, starts the coroutine that turns the arrow and slides the items panel, calls
 * inGameUI.Hide, and reparents and moves the counter. Input is read every frame but ignored until
 * the game starts and while the panel manager is in SHOP or POPUP.
 */
using UnityEngine;
using System.Collections;

public class InGameUIControl : MonoBehaviour
{
	private Transform arrow;
	private Vector3 pos_itemOutside = new Vector3(-17,55,10);
	
	private UIAnimation ani_items;
	private UIAnimation aniCounter;
	
	private Transform showPoint;
	
	private Vector3 pos_Counter = new Vector3(-12.87f,-12.77f,-1.818853f);
	
	private Camera uiCamera;
	private string uiTag;
	
	private InGameUI inGameUI;
	private bool hideshow;
	
	private InGameUIPanelManager uiPM;
	
	public bool userWantHide;
	
	void Awake()
	{
		Initialization();
	}
	void Update()
	{
		CheckInput();
	}
	
	private void CheckInput()
	{
		GameContext gc = GameContext.GetInstance;
		if( !gc.isGameStart || uiPM.state == InGameUIPanelManager.UIState.SHOP || uiPM.state == InGameUIPanelManager.UIState.POPUP )
			return;
		
		// The Windows editor uses the mouse and iPhone and Android use touch; any other platform
		// reads no input here.
		switch(Application.platform)
		{
			case RuntimePlatform.WindowsEditor :
				ClickShowObject();
				break;
			case RuntimePlatform.IPhonePlayer :
			case RuntimePlatform.Android :
				TouchShowObject();
				break;
		}
	}
	
	private void Initialization()
	{
		if(arrow == null)
		{
			arrow = transform.Find("hide_button_arrow");
			uiCamera = transform.root.GetComponentInChildren<Camera>();
			inGameUI = transform.root.GetComponentInChildren<InGameUI>();
			ani_items = transform.parent.Find("ItemsAnchor/Items").GetComponent<UIAnimation>();
			uiPM = GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>();
			aniCounter = GameObject.Find("counter").GetComponent<UIAnimation>();
			showPoint = GameObject.Find("gears").transform;
		}
	}
	
	private void ClickShowObject()
	{
        if (Input.GetMouseButtonDown(0))
        {
        	Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
        	RaycastHit hit;
            // The ray hits only the UI layer and is limited to the camera's far minus near
            // distance.
            if (Physics.Raycast(ray, out hit, uiCamera.far - uiCamera.near, 1 << LayerMask.NameToLayer("UI")))
            {
                uiTag = hit.collider.tag;
                if (uiTag.Equals("UI_Control"))
                {
					GameContext gc = GameContext.GetInstance;
					if(!gc.UIButtonController.ButtonEnabled)
						return;
					gc.UIButtonController.SetButtonEnabled( false ,true ,1);
                	
                	inGameUI.enabled = true;
                	hideshow = !hideshow;
                	RotateUI(hideshow);
            		inGameUI.Hide();
            		
					// Hiding parents the counter to this control and slides it to pos_Counter with
					// the toggle sound; showing puts it back under the gears object at its start
					// position. userWantHide records a toggle the player made.
					if(hideshow)
					{
						userWantHide = true;
		            	aniCounter.transform.parent = transform;
		            	aniCounter.MoveUI(pos_Counter,0.5f, iTween.EaseType.easeOutExpo, 0, "snd_UI_toggleUI");
					}
					else
					{
						userWantHide = false;
						aniCounter.transform.parent = showPoint;
						aniCounter.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutQuint);
					}
					gc.UIButtonController.SetButtonEnabled( true , true ,1);
                }
            }
        }
	}
	private void TouchShowObject()
	{
		if(Input.touchCount>0)
		{
			// Acts only when the first touch ends, so a held finger toggles once rather than every
			// frame.
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				if(uiCamera == null)
					return;
				Ray ray = uiCamera.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;
	            if (Physics.Raycast(ray, out hit, uiCamera.far-uiCamera.near, 1 << LayerMask.NameToLayer("UI")))
	            {
	                uiTag = hit.collider.tag;
	                if (uiTag.Equals("UI_Control"))
	                {
						GameContext gc = GameContext.GetInstance;
						if(!gc.UIButtonController.ButtonEnabled)
							return;
						gc.UIButtonController.SetButtonEnabled( false ,true ,1);
	                	
	                	inGameUI.enabled = true;
	                	hideshow = !hideshow;
	                	RotateUI(hideshow);
	            		inGameUI.Hide();
	            		
						if(hideshow)
						{
							userWantHide = true;
			            	aniCounter.transform.parent = transform;
			            	aniCounter.MoveUI(pos_Counter,0.5f, iTween.EaseType.easeOutExpo, 0, "snd_UI_toggleUI");
						}
						else
						{
							userWantHide = false;
							aniCounter.transform.parent = showPoint;
							aniCounter.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutQuint);
						}
						gc.UIButtonController.SetButtonEnabled( true , true ,1);
	                }
	            }
			}
		}
	}
	
	public void RotateUI(bool hs)
	{
		StartCoroutine(UIRotation(hs));
	}
	
	public bool GetHideState()
	{
		return hideshow;
	}
	public void InitHideState()
	{
		hideshow = false;
	}
		
	/// <summary>
	/// Returns early when the UI is already in the requested state, so repeated calls do nothing;
	/// unlike the player toggle it leaves userWantHide unchanged and plays no sound.
	/// </summary>
	public void HideUI(bool hs)
	{
		
		if(hideshow == hs)
		{
			return ;
		}
		inGameUI.enabled = true;
    	hideshow = hs;
    	RotateUI(hideshow);
		inGameUI.Hide();
		
		Debug.Log("HIDESHOW : " + hideshow);
		
		if(hideshow)
		{
        	aniCounter.transform.parent = transform;
        	aniCounter.MoveUI(pos_Counter,0.5f, iTween.EaseType.easeOutExpo, 0);
		}
		else
		{
			aniCounter.transform.parent = showPoint;
			aniCounter.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutQuint);
        }
	}
	
	public void UnShowCounter()
	{
		aniCounter.transform.parent = transform;
    	aniCounter.MoveUI(pos_Counter,0.5f, iTween.EaseType.easeOutExpo, 0);
	}
	
	public void ShowCounter()
	{
		aniCounter.transform.parent = showPoint;
		aniCounter.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutQuint);
	}
	
	/// <summary>
	/// Resets hideshow without turning the arrow or moving the items panel; only the counter
	/// returns.
	/// </summary>
	public void HideCounter()
	{
		hideshow = false;
		aniCounter.transform.parent = showPoint;
		aniCounter.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutQuint);
	}
	
	public void ItemsOut(float time = 1)
	{
		ani_items.BackToOrinalPostion(time, iTween.EaseType.easeOutQuint);
	}
	
	public void ItemsIn(float time = 1)
	{
		ani_items.MoveUI(pos_itemOutside, time, iTween.EaseType.easeOutExpo, 0, "snd_UI_toggleUI");
	}
	
	/// <summary>
	/// Hiding turns the arrow to 180 and calls ItemsOut; showing turns it back to 0 and calls
	/// ItemsIn.
	/// </summary>
	IEnumerator UIRotation(bool hs) 
	{
		float rotateVal = 0;
		if(hs) 
		{
			rotateVal = 180;
			ItemsOut();
		} 
		else 
		{
			ItemsIn();
		}
		
		// While this object is untagged, a hit on its collider fails the UI_Control check, so
		// clicks during the one-second turn are ignored.
		tag = "Untagged";
		iTween.RotateTo(arrow.gameObject, iTween.Hash("z", rotateVal, "time", 1.0f));
		yield return new WaitForSeconds(1);
		tag = "UI_Control";
	}
}
