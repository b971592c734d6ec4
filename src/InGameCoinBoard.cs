/*
 * Adds in-game behaviour to the coin board: blocked while a popup is open, refreshed from save
 * data, and opening the coin shop on click.
 */
using UnityEngine;

public class InGameCoinBoard : CoinBoard {
	
	InGameUIPanelManager uiPM;
	PopupMessage popupMsg;
	
	void Update() {
		if(uiPM != null) {
			// The collider is switched only on a state change and is off for the whole popup.
			if(uiPM.state == InGameUIPanelManager.UIState.POPUP) {
				if(gameObject.collider.enabled) {
					gameObject.collider.enabled = false;
				}
			}
			else {
				if(!gameObject.collider.enabled) {
					gameObject.collider.enabled = true;
				}
			}
		}
	}
	
	protected void Awake() {
		base.Awake();
		
		uiPM = GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>();
		popupMsg = GameObject.Find ("PopUpMsgPanel").GetComponent<PopupMessage>();
	}
	
	public void ResetCoinBoard() {
		var dataInst = SaveDataManager.GetInstance;
		dialogBox.text = dataInst.GetCoinNumber().ToString();
	}
	
	protected override void ClickCoinBoard ()
	{
		// Clicks open the shop only during play or while the shop is already open.
		if(uiPM.state == InGameUIPanelManager.UIState.PLAY || uiPM.state == InGameUIPanelManager.UIState.SHOP) {
			uiPM.ShopPanelUI.OpenShopByName(InGameShopPanel.ShopState.COIN);
			uiPM.state = InGameUIPanelManager.UIState.SHOP;
			popupMsg.DePopItem();
		}
	}
}
