/*
 * Fills the login popup's message and confirm labels with localized text from GameContext's UIText
 * when the popup wakes.
 */
using UnityEngine;

public class LogInPopup : MonoBehaviour 
{
	private UILabel dialogBox;
	private UILabel confirmBox;
	
	void Awake()
	{
		dialogBox = transform.Find("Message/DialogBox").GetComponent<UILabel>();
		confirmBox = transform.Find("Confirm/DialogBox").GetComponent<UILabel>();
		
		GameContext gc = GameContext.GetInstance;
		dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 21);
		confirmBox.text = gc.UIText.GetText(confirmBox.gameObject, UITextData.LIST.COMMON, 1);
	}
}
