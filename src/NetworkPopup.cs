/*
 * Drives a one-button popup that shows a network message by default and can be rewritten for a
 * failed purchase or a successful coin purchase. Each enable sets the panel manager to POPUP and
 * restores the default texts. Confirm sets the manager back to SHOP, hides the popup and
 * re-enables buttons, bringing the back button in unless the loaded scene's name starts with
 * MainMenu.
 */
using UnityEngine;
using System;

public class NetworkPopup : MonoBehaviour 
{
	private UILabel title;
	private UILabel dialogBox;
	private UILabel confirmBox;
	
	private InGameUIPanelManager uiPM;
	
	private InGameUIPanelManager.UIState saveState = InGameUIPanelManager.UIState.POPUP;
	
	void OnEnable()
	{
		Initialize();
		saveState = uiPM.state;
	}
	
	/// <summary>
	/// The lookups run once, but the texts are reset on every enable, undoing any earlier Init_
	/// call.
	/// </summary>
	private void Initialize()
	{
		if(title == null)
		{
			dialogBox = transform.Find("Message/DialogBox").GetComponent<UILabel>();
			title = transform.Find("NetworkTitle").GetComponent<UILabel>();
			confirmBox = transform.Find("NetworkConfirm/DialogBox").GetComponent<UILabel>();
			uiPM = GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>();
		}
		GameContext gc = GameContext.GetInstance;
		
		uiPM.state = InGameUIPanelManager.UIState.POPUP;
		confirmBox.text = gc.UIText.GetText(confirmBox.gameObject, UITextData.LIST.COMMON, 1);
		dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 12);
		
		title.text = gc.UIText.GetText(title.gameObject, UITextData.LIST.COMMON, 14);
	}
	
	public void Init_IAP_BuyFailed( )
	{
		GameContext gc = GameContext.GetInstance;
		dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 42);
		confirmBox.text = gc.UIText.GetText(confirmBox.gameObject, UITextData.LIST.COMMON, 1);
		
		title.text = "";
	}
	
	public void Init_BuySuccess( int coinID )
	{
		GameContext gc = GameContext.GetInstance;
		CoinPriceData coinData = new CoinPriceData();
		string coinCnt = string.Empty, coinName = string.Empty;
		
		coinData.GetCoinInfo(coinID, out coinCnt, out coinName);
		
		// The template is split on '%' and needs at least two of them to give three pieces. With
		// pieces A, B and C, English gives A+count+B+name+C, while Korean and Japanese drop A and
		// put the name first.
		string[] text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 19).Split( new char[] {'%'} );


		switch(gc.currentLanguage)
		{
			
			case LanguageState.Korean :
			case LanguageState.Japanese :		dialogBox.text = (coinName+text[1]+coinCnt+text[2]);	break;
			
			case LanguageState.English :
			case LanguageState.French :	
			case LanguageState.German :			dialogBox.text = (text[0]+coinCnt+text[1]+coinName+text[2]);	break;
			
			case LanguageState.Chinese_Old :
			case LanguageState.Chinese_Sim :	
				dialogBox.text = (text[0]+coinName+text[1]+coinCnt+text[2]);	break;
				
			default :							dialogBox.text = (text[0]+coinCnt+text[1]+coinName+text[2]);	break;
		}
		
		title.text = gc.UIText.GetText(title.gameObject, UITextData.LIST.COMMON, 18);
	}
	
	/// <summary>
	/// Ignored while buttons are disabled; the scene name check decides whether the back button
	/// comes back in.
	/// </summary>
	private void Confirm()
	{
		GameContext gc = GameContext.GetInstance;
		if(!gc.UIButtonController.ButtonEnabled)
			return;
		gc.UIButtonController.SetButtonEnabled( false ,false ,1);
		
		uiPM.state = InGameUIPanelManager.UIState.SHOP;
		gameObject.SetActive(false);
		if(Application.loadedLevelName.StartsWith("MainMenu"))
		{
			gc.UIButtonController.SetButtonEnabled( true ,false ,1);
		}
		else
		{
			uiPM.MoveInBackBtn();
			gc.UIButtonController.SetButtonEnabled( true ,true ,1);
		}
	}
}
