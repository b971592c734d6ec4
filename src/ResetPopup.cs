/*
 * Builds the reset popup's text once, in Awake. It splits a localized message at '%', puts the
 * Extramove IAP price between the two halves, and sets the yes/no labels.
 */
using UnityEngine;

public class ResetPopup : MonoBehaviour {
	UILabel dialogBox;
	UILabel yesBox;
	UILabel noBox;

	void Awake () {
		dialogBox = transform.Find ("Message/DialogBox").GetComponent<UILabel> ();
		yesBox = transform.Find ("YesButton/DialogBox").GetComponent<UILabel> ();
		noBox = transform.Find ("NoButton/DialogBox").GetComponent<UILabel> ();

		GameContext context = GameContext.GetInstance;
		string text = context.UIText.GetText (dialogBox.gameObject, UITextData.LIST.POPUP, 1);
		string[] strList = text.Split ("%" [0]);
		IAPManager iapMgr = IAPManager.GetInstance;
		string goodsCount = iapMgr.GetIAPGoodsPrice (IAPGoods.Extramove).ToString (" 00 ");
		context.stage.GetLimitMoveCount(0);

		// The localized message must contain a '%', or strList[1] is out of range.
		dialogBox.text = strList [0] + goodsCount + strList [1];

		yesBox.text = context.UIText.GetText (yesBox.gameObject, UITextData.LIST.COMMON, 1);
		noBox.text = context.UIText.GetText (noBox.gameObject, UITextData.LIST.COMMON, 2);
	}
}
