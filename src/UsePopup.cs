/*
 * Fills the use popup's message and yes/no labels with localized text once, in Awake, so text that
 * changes later is not shown while the object lives.
 */
using UnityEngine;

public class UsePopup : MonoBehaviour {
	UILabel dialog;
	UILabel yesBox;
	UILabel noBox;
	
	void Awake () {
		dialog = transform.Find ("Message/DialogBox").GetComponent<UILabel> ();
		yesBox = transform.Find ("YesButton/DialogBox").GetComponent<UILabel> ();
		noBox = transform.Find ("NoButton/DialogBox").GetComponent<UILabel> ();
		
		GameContext context = GameContext.GetInstance;

		dialog.text = context.UIText.GetText (dialog.gameObject, UITextData.LIST.POPUP, 7);
		
		yesBox.text = context.UIText.GetText (yesBox.gameObject, UITextData.LIST.COMMON, 1);
		noBox.text = context.UIText.GetText (noBox.gameObject, UITextData.LIST.COMMON, 2);
	}
}
