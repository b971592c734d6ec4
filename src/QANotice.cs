/*
 * Shows an info popup over the settings screen: each enable tells the settings panel a notice is
 * up, sets the confirm text and picks a language-specific image, and the confirm click reverses
 * this and returns to the SETTING state.
 */
using UnityEngine;

public class QANotice : MonoBehaviour {
	
	#region UI
	private UILabel confirmBox;
	private UISprite messageImage;
	#endregion
	
	private ControlUIPanel cUIPanel;
	private SettingPanel sPanel;
	
	private void OnEnable()
	{
		// All four references are cached on the first enable, so the two panels must be active
		// then for GameObject.Find to see them.
		if(confirmBox == null)
		{
			confirmBox = transform.Find("Confirm/DialogBox").GetComponent<UILabel>();
			messageImage = transform.Find("QAImage/Sprite").GetComponent<UISprite>();
			cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
			sPanel = GameObject.Find("SettingPanel").GetComponent<SettingPanel>();
		}
		
		GameContext _context = GameContext.GetInstance;
		sPanel.PopNotice();
		confirmBox.text = _context.UIText.GetText(confirmBox.gameObject, UITextData.LIST.COMMON,1);
		
		SetMessageImage();	
	}
	
	
	private void SetMessageImage()
	{
		GameContext _context = GameContext.GetInstance;
		LanguageState thisLanguageState = _context.currentLanguage;
		
		// Japanese has its own image; every other language uses the shared sprite.
		switch (thisLanguageState)
		{
			case LanguageState.Japanese:
			messageImage.spriteName = "info_popup_jpn";
			break;
		
		default :
			messageImage.spriteName = "info_popup" ;
			break;
		}
	}
	
	#region ClickButton
	/// <summary>
	/// Restores the settings screen and its back button, then hides the popup.
	/// </summary>
	private void ClickButton()
	{
		sPanel.DepopNotice();
		cUIPanel.SetSceneState(ControlUIPanel.SceneState.SETTING, true);
		cUIPanel.MoveInBackBtn();
		gameObject.SetActive(false);
	}
	#endregion
}
