/*
 * Shows a notice popup with a confirm button and a message that names a stage code for an item or
 * costume. On enable it looks up its labels and the scene's panel controller once, then marks the
 * menu or game UI as showing a popup. SetDialogBox fills in the text, and ClickConfirm puts the UI
 * back in the shop state and hides the popup.
 */
using UnityEngine;

public class ComeSoonNotice : MonoBehaviour 
{
	private UILabel dialogBox;
	private UILabel confirmBox;
	
	private ControlUIPanel cUIPanel;
	private InGameUIPanelManager igUIPanelManager;

	void OnEnable()
	{
		// Lookups happen only on the first enable, with dialogBox as the marker; later enables
		// reuse them.
		if(dialogBox == null)
		{
			dialogBox	= transform.Find("Message/DialogBox").GetComponent<UILabel>();		
			confirmBox 	= transform.Find("Confirm/DialogBox").GetComponent<UILabel>();		
			
			if(Application.loadedLevelName.StartsWith("MainMenu"))
			{
				cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();			
			}
			else // InGame
			{
				igUIPanelManager = GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>();			
			}	
		}
		// Runs on every enable, after the cached references exist.
		if(cUIPanel != null)
		{
			cUIPanel.SetSceneState(ControlUIPanel.SceneState.NOTICE);	
		}
		else if(igUIPanelManager != null)
		{
			igUIPanelManager.state = InGameUIPanelManager.UIState.POPUP;
		}
	}
	
	public void SetDialogBox( IAPItem item = IAPItem.NoItem )
	{	
		GameContext game = GameContext.GetInstance;	
		
		confirmBox.text = game.UIText.GetText(confirmBox.gameObject, UITextData.LIST.COMMON, 1);		

				// POPUP entry 8 must contain a '#', which gives two parts around the spot where
				// the stage code goes.
				string[] contentText = game.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 8).Split('#');				
				string itemNo = string.Empty;				
				// Items without a listed code, and NoItem, leave the code empty. Example: Compass
				// gives "4-1", so the message reads part one, then 4-1, then part two.
				if(item != IAPItem.NoItem)				
				{					
						if(item == IAPItem.RemoteGear) 		{ itemNo = "1-5"; }					
						else if(item == IAPItem.Phone) 		{ itemNo = "1-8"; }					
						else if(item == IAPItem.Masterkey) 	{ itemNo = "1-11"; }					
						else if(item == IAPItem.Bless) 	{ itemNo = "2-1"; } 					
						else if(item == IAPItem.Bomb) 		{ itemNo = "2-4"; }					
						else if(item == IAPItem.Magnetic) 	{ itemNo = "2-7"; }					
						else if(item == IAPItem.Compass) 	{ itemNo = "4-1"; }					
						else if(item == IAPItem.Remover) 	{ itemNo = "4-13"; }				
				}				
				dialogBox.text  = contentText[0] + itemNo +contentText[1];




	}
	/// <summary>
	/// Costume form using the same codes in the same order: ENGINEER maps to 1-5 like RemoteGear,
	/// and so on down the list.
	/// </summary>
	public void SetDialogBox( HeroCostume costume = HeroCostume.DEFAULT )
	{
		GameContext game = GameContext.GetInstance;	
		
		confirmBox.text = game.UIText.GetText(confirmBox.gameObject, UITextData.LIST.COMMON, 1);		


				string[] contentText = game.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 8).Split('#');				
				string itemNo = string.Empty;				
				if(costume != HeroCostume.DEFAULT)				
				{					
						if(costume == HeroCostume.ENGINEER) 		{ itemNo = "1-5"; }					
						else if(costume == HeroCostume.HIGHSCHOOLGIRL) 		{ itemNo = "1-8"; }					
						else if(costume == HeroCostume.THIEF) 	{ itemNo = "1-11"; }					
						else if(costume == HeroCostume.ANGEL) 	{ itemNo = "2-1"; } 					
						else if(costume == HeroCostume.MILITARYGIRL) 		{ itemNo = "2-4";}					
						else if(costume == HeroCostume.SCIENTIST) 	{ itemNo = "2-7"; }					
						else if(costume == HeroCostume.MARINE) 	{ itemNo = "4-1"; }					
						else if(costume == HeroCostume.SPECIALAGENT) 	{itemNo = "4-13"; }				
				}				
				dialogBox.text  = contentText[0] + itemNo +contentText[1];




	}
	
	public void ClickConfirm()
	{
		GameContext game = GameContext.GetInstance;
		// Ignored while the shared button controller has buttons disabled.
		if(!game.UIButtonController.ButtonEnabled)	return;

		if(Application.loadedLevelName.StartsWith("MainMenu"))
		{
			// Buttons are disabled around the state change and the popup hide, then enabled again;
			// the second argument differs between the two scenes.
			game.UIButtonController.SetButtonEnabled(false, false);		
			cUIPanel.SetSceneState(ControlUIPanel.SceneState.SHOP);	
			cUIPanel.MoveInBackBtn();		
			gameObject.SetActive(false);
			game.UIButtonController.SetButtonEnabled(true, false);				
		}
		else // InGame
		{
			game.UIButtonController.SetButtonEnabled(false, false);		
			igUIPanelManager.state = InGameUIPanelManager.UIState.SHOP;
			gameObject.SetActive(false);			
			igUIPanelManager.MoveInBackBtn();
			game.UIButtonController.SetButtonEnabled(true, true);						
		}
	}

}
