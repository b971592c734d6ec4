/*
 * An in-game popup that asks the player to rate the game, with its message chosen per platform.
 * Enabling it puts the panel manager in POPUP. Either button records the choice with
 * SetReviewOffer, 2 for confirm and 1 for cancel. It then returns to CLEARMENU and removes the
 * popup.
 */
using UnityEngine;

public class ReviewNotice :	MonoBehaviour{
	UILabel confirmBox;

	UILabel dialogBox;
	UILabel cancelBox;
	InGameUIPanelManager uiPM;

	void Awake()
	{
		confirmBox = transform.Find("Confirm").GetComponentInChildren<UILabel>();
		cancelBox = transform.Find("Cancel").GetComponentInChildren<UILabel>();
		dialogBox = transform.Find("Message").GetComponentInChildren<UILabel>();
		uiPM = GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>();
	}


	void OnEnable()
	{
		SetText();
		uiPM.state = InGameUIPanelManager.UIState.POPUP;
	}

	void SetText()
	{
		GameContext gc = GameContext.GetInstance;
		confirmBox.text = gc.UIText.GetText(confirmBox.gameObject, UITextData.LIST.COMMON, 1);
		cancelBox.text = gc.UIText.GetText(cancelBox.gameObject, UITextData.LIST.COMMON, 2);

		// Android and all other platforms share text 40; only iPhone uses 41.
		if(Application.platform == RuntimePlatform.Android)
		{
			dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 40);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 41);
		}
		else
		{
			dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 40);
		}

	}
	void ClickButton(GameObject btn)
	{
		SaveDataManager sdm  = SaveDataManager.GetInstance;
		switch(btn.name)
		{
		case "Confirm":
		
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Application.OpenURL("http://store-link.example/r?c=5192");
				// Logged before the coins are added, so both GetCoinNumber calls read the old
				// count. With 250 coins the entry records 250, 100 and 350, and the balance then
				// becomes 350.
				sdm.GMS_AddData(GMSMessage.Review_Reward, GMSItemID.Coin, sdm.GetCoinNumber(), 100, sdm.GetCoinNumber() + 100);
				sdm.AddCoindNumber(100);
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				// Android opens the store page but grants no coins.
				Application.OpenURL("http://store-link.example/r?c=6571");
			}
			sdm.SetReviewOffer(2);
			break;
		case "Cancel":
			sdm.SetReviewOffer(1);

			break;
		}
		Debug.Log("Click Rating");
		uiPM.state = InGameUIPanelManager.UIState.CLEARMENU;
		uiPM.popups.DepopReview();
	}
}
