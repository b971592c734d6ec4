using UnityEngine;

/// <summary>
/// The main menu's "not enough coins" notice (ControlUIPanel.buyCoinNotice). Yes takes the player
/// to the coin shop, No closes the notice.
/// </summary>
public class BuyCoinNotice : MonoBehaviour {
	private UILabel dialogBox;
	private UILabel yesBox;
	private UILabel noBox;
	
	private ControlUIPanel cUIPanel;
	private ShopPanel shopPanel;
	
	/// <summary>
	/// Set by CallByShop: a shop page is open behind the notice, and Yes turns it to the coin page.
	/// </summary>
	private bool calledByShop = false;
	private ControlUIPanel.SceneState saveState = ControlUIPanel.SceneState.SHOP;
	
	void OnEnable() {
		if(dialogBox == null) {
			dialogBox = transform.Find("DialogBox").GetComponent<UILabel>();
			yesBox = transform.Find("YesButton/DialogBox").GetComponent<UILabel>();
			noBox = transform.Find("NoButton/DialogBox").GetComponent<UILabel>();
			cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
			shopPanel = cUIPanel.transform.GetComponentInChildren<ShopPanel>();
		}
		GameContext gc = GameContext.GetInstance;
		dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 11);
		yesBox.text = gc.UIText.GetText(yesBox.gameObject, UITextData.LIST.COMMON, 1);
		noBox.text = gc.UIText.GetText(noBox.gameObject, UITextData.LIST.COMMON, 2);
		
		// The scene the notice was opened over is kept, and No goes back to it.
		saveState = cUIPanel.GetSceneState();
		cUIPanel.SetSceneState(ControlUIPanel.SceneState.NOTICE, true);
		calledByShop = false;
	}
	
	public void CallByShop() {
		calledByShop = true;
	}
	
	private void ClickButton(GameObject btn) {
		GameContext gc = GameContext.GetInstance;
		if(!gc.UIButtonController.ButtonEnabled)
			return;
		gc.UIButtonController.SetButtonEnabled(false, false, 1f);
		
		cUIPanel.PopupCoinNotice(false);
		switch(btn.name) {
			case "YesButton":
				if(!calledByShop) {
					shopPanel.SetPreviousSceneState(saveState);
				}
				shopPanel.OpenShopByName(ShopPanel.ShopState.COIN);
				break;
			case "NoButton":
				cUIPanel.SetSceneState(saveState, true);
				break;
		}
		calledByShop = false;
		
		gc.UIButtonController.SetButtonEnabled(true, false, 1f);
	}
}
