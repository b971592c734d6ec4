using UnityEngine;

/// <summary>
/// The main menu's buy-confirm notice (ControlUIPanel.CheckBuyNotice). The item and special shops
/// open it and wait on GameContext.ItemBuyProcess: Yes answers BUY_OK and No BUY_CANCEL.
/// </summary>
public class CheckBuyNotice : MonoBehaviour {
	private UILabel dialogBox;
	private UILabel yesBox;
	private UILabel noBox;
	
	private ControlUIPanel cUIPanel;
	
	void OnEnable() {
		if(dialogBox == null) {
			dialogBox = transform.Find("DialogBox").GetComponent<UILabel>();
			yesBox = transform.Find("YesButton/DialogBox").GetComponent<UILabel>();
			noBox = transform.Find("NoButton/DialogBox").GetComponent<UILabel>();
			cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
		}
		GameContext gc = GameContext.GetInstance;
		dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 43);
		yesBox.text = gc.UIText.GetText(yesBox.gameObject, UITextData.LIST.COMMON, 1);
		noBox.text = gc.UIText.GetText(noBox.gameObject, UITextData.LIST.COMMON, 2);
	}
	
	/// <summary>
	/// The notice closes back to the shop before the answer is given, so a notice the shop opens
	/// next (bought, or too few coins) sets its own state over SHOP.
	/// </summary>
	private void ClickButton(GameObject btn) {
		GameContext gc = GameContext.GetInstance;
		if(!gc.UIButtonController.ButtonEnabled)
			return;
		gc.UIButtonController.SetButtonEnabled(false, false, 1f);
		
		cUIPanel.SetSceneState(ControlUIPanel.SceneState.SHOP, true);
		cUIPanel.MoveInBackBtn();
		gameObject.SetActive(false);
		
		switch(btn.name) {
			case "YesButton":
				gc.ItemBuyProcess = BuyProcess.BUY_OK;
				break;
			default:
				gc.ItemBuyProcess = BuyProcess.BUY_CANCEL;
				break;
		}
		
		gc.UIButtonController.SetButtonEnabled(true, false, 1f);
	}
}
