/*
 * Fills the item popup's message, yes and no labels with localized text once in Awake, looking
 * each one up by list and index through GameContext's UIText.
 */
using UnityEngine;

public class ItemPopup : MonoBehaviour 
{
	private UILabel dialogBox;
	private UILabel yesBox;
	private UILabel noBox;
	
	void Awake()
	{
		dialogBox = transform.Find("Message/DialogBox").GetComponent<UILabel>();
		yesBox = transform.Find("YesButton/DialogBox").GetComponent<UILabel>();
		noBox = transform.Find("NoButton/DialogBox").GetComponent<UILabel>();
		
		GameContext gc = GameContext.GetInstance;
		dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 3);
		yesBox.text = gc.UIText.GetText(yesBox.gameObject, UITextData.LIST.COMMON, 1);
		noBox.text = gc.UIText.GetText(noBox.gameObject, UITextData.LIST.COMMON, 2);
	}
}
