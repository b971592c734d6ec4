/*
 * Shows a shop notice with one confirm button. Enabling it locks the item shop's quantity control
 * and loads localized text. Clicking confirm unlocks that control, returns the main-menu or
 * in-game panel controller to the shop state, and hides the notice.
 */
using UnityEngine;

public class ConfirmBuyNotice : MonoBehaviour {
	UILabel dialogBox;
	UILabel confirmBox;

	ControlUIPanel cUIPanel;
	InGameUIPanelManager uiPM;

	GameObject obj_itemshop;
	ItemShop _itemShop;
	/// <summary>
	/// Looks up the ItemShop object by name on every access, so it returns null whenever that
	/// object is absent or inactive in the scene.
	/// </summary>
	ItemShop itemShop{
		get{
			obj_itemshop = GameObject.Find ("ItemShop");
			if(obj_itemshop == null)
				return null;
			_itemShop = obj_itemshop.GetComponent<ItemShop>();
			return _itemShop;
		}
	}
		
	void OnEnable(){
		if (dialogBox == null) {
			dialogBox = transform.Find ("DialogBox").GetComponent<UILabel> ();
			confirmBox = transform.Find ("Confirm/DialogBox").GetComponent<UILabel> ();
		}
		
		// The scene name decides which panel controller is cached here, and ClickButton repeats
		// the same test, so it only uses the field set on this path.
		if (Application.loadedLevelName.StartsWith ("MainMenu")){
			if(itemShop != null)
				itemShop.QuantiControlEnable(false);
			cUIPanel = GameObject.Find ("ControlUIPanels").GetComponent<ControlUIPanel>();
		} else {
			if(itemShop != null)
				itemShop.QuantiControlEnable(false);
			uiPM = GameObject.Find ("ControlPanels").GetComponent<InGameUIPanelManager>();
		}
		
		GameContext gameContext = GameContext.GetInstance;
		dialogBox.text = gameContext.UIText.GetText (dialogBox.gameObject, UITextData.LIST.POPUP, 44);
		confirmBox.text = gameContext.UIText.GetText (confirmBox.gameObject, UITextData.LIST.COMMON, 1);
	}
	
	void ClickButton(){
		if (Application.loadedLevelName.StartsWith ("MainMenu")){
			if(itemShop != null)
				itemShop.QuantiControlEnable(true);
			cUIPanel.SetSceneState(ControlUIPanel.SceneState.SHOP , true);
			cUIPanel.MoveInBackBtn();
		} else {
			if(itemShop != null)
				itemShop.QuantiControlEnable(true);
			uiPM.MoveInBackBtn();
			uiPM.state = InGameUIPanelManager.UIState.SHOP;
		}
		
		// Hiding the notice ends the flow, and the next OnEnable runs the lock and text setup
		// again.
		gameObject.SetActive (false);
	}
}
