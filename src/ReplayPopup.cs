/*
 * Asks whether to replay the stage. Yes restarts it through the in-game panel manager. No, or the
 * Android back key, closes the popup and restores the UI state recorded when it opened.
 */
using UnityEngine;

public class ReplayPopup : MonoBehaviour {
	UILabel messageBox;
	UILabel yesBox;
	UILabel noBox;

	InGameUIPanelManager uiPM; 
	/// <summary>
	/// Holds the panel manager's state captured in OnEnable, so closing can return to it.
	/// </summary>
	InGameUIPanelManager.UIState saveState = InGameUIPanelManager.UIState.POPUP;

	/// <summary>
	/// Awake runs before the first OnEnable, so the labels and uiPM are assigned before OnEnable
	/// reads them.
	/// </summary>
	void Awake(){
		Initialize ();
	}

	void OnEnable(){
		GameContext context = GameContext.GetInstance;
		messageBox.text = context.UIText.GetText (messageBox.gameObject, UITextData.LIST.POPUP, 10);
		yesBox.text = context.UIText.GetText (yesBox.gameObject, UITextData.LIST.COMMON, 1);
		noBox.text = context.UIText.GetText (noBox.gameObject, UITextData.LIST.COMMON, 2);

		saveState = uiPM.state;
	}


	void Initialize(){
		messageBox = this.transform.Find ("Message/DialogBox").GetComponent<UILabel> ();
		yesBox = this.transform.Find ("YesButton").GetComponentInChildren<UILabel> ();
		noBox = this.transform.Find ("NoButton").GetComponentInChildren<UILabel> ();

		uiPM = GameObject.Find ("ControlPanels").GetComponent<InGameUIPanelManager> ();
	}
	public void CallByAndroidSystemBack(){
		GameContext context = GameContext.GetInstance;

		// A press is ignored while buttons are disabled, and disabling them here blocks a second
		// press until they are re-enabled at the end.
		if (!context.UIButtonController.ButtonEnabled)
			return;
		
		context.UIButtonController.SetButtonEnabled (false, false, 1f);

		// If the popup opened while the state was already POPUP, closing goes to PAUSE instead of
		// back to POPUP.
		if(saveState == InGameUIPanelManager.UIState.POPUP)
			uiPM.state = InGameUIPanelManager.UIState.PAUSE;
		else
			uiPM.state = saveState;
			
		gameObject.SetActive (false);

		context.UIButtonController.SetButtonEnabled (true, true, 1f);
	}
	

	void ClickButton(GameObject btn){
		GameContext context = GameContext.GetInstance;
		
		if (!context.UIButtonController.ButtonEnabled)
			return;
		
		context.UIButtonController.SetButtonEnabled (false, false, 1f);

		switch (btn.name) {
			case "YesButton":
				uiPM.RestartStage();
				break;
			case "NoButton":
				if(saveState == InGameUIPanelManager.UIState.POPUP)
					uiPM.state = InGameUIPanelManager.UIState.PAUSE;
				else
					uiPM.state = saveState;
				break;
		}
		
		gameObject.SetActive (false);
		
		context.UIButtonController.SetButtonEnabled (true, true, 1f);
	}

}
