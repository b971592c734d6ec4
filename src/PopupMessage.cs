using UnityEngine;

/// <summary>
/// In-game popups (the "PopUpMsgPanel" object): each popup is a child found by name and shown on
/// demand. While an item, move or buy popup is up, the panel manager's state is POPUP, which the
/// menus, the shop and the coin board take as "ignore input"; closing the last one restores the
/// state it had. The review, network and bought notices set the state themselves.
/// </summary>
public class PopupMessage : MonoBehaviour
{
	private GameObject useItemPopup;        // UsePopup: use the chosen item?
	private GameObject noItemPopup;         // ItemPopup: no item left, go to the shop?
	private GameObject noMoreChancePopup;   // ResetPopup: no move left, buy extra moves?
	private GameObject reviewPopup;         // ReviewNotice
	private GameObject networkPopup;        // NetworkPopup
	private GameObject checkBuyPopup;       // buy the chosen goods?
	private GameObject confirmBuyPopup;     // ConfirmBuyNotice: bought
	private GameObject coinNoticePopup;     // too few coins, go to the coin shop?

	private InGameUIPanelManager _uiPM;
	private InGameUIPanelManager.UIState savedState = InGameUIPanelManager.UIState.PLAY;

	private InGameUIPanelManager uiPM
	{
		get
		{
			if (_uiPM == null)
				_uiPM = GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>();
			return _uiPM;
		}
	}

	void Awake()
	{
		useItemPopup = FindPopup("UseItemPopup");
		noItemPopup = FindPopup("NoItemPopup");
		noMoreChancePopup = FindPopup("ResetPopup");
		reviewPopup = FindPopup("ReviewNotice");
		networkPopup = FindPopup("NetworkPopup");
		checkBuyPopup = FindPopup("CheckBuyPopup");
		confirmBuyPopup = FindPopup("ConfirmBuyNotice");
		coinNoticePopup = FindPopup("CoinNoticePopup");
	}

	private GameObject FindPopup(string popupName)
	{
		GameObject popup = transform.Find(popupName).gameObject;
		popup.SetActive(false);
		return popup;
	}

	/// <summary>
	/// 팝업이 하나라도 떠 있는지
	/// </summary>
	public bool GetPopupActivate()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).gameObject.activeSelf)
				return true;
		}
		return false;
	}

	private void Open(GameObject popup)
	{
		if (!GetPopupActivate())
		{
			savedState = uiPM.state;
		}
		uiPM.state = InGameUIPanelManager.UIState.POPUP;
		popup.SetActive(true);
	}

	private void Close(GameObject popup)
	{
		if (!popup.activeSelf)
			return;

		popup.SetActive(false);
		if (!GetPopupActivate())
		{
			uiPM.state = savedState;
		}
	}

	public void PopupUseItem()
	{
		Open(useItemPopup);
	}

	public void PopupNoMoreItem()
	{
		Open(noItemPopup);
	}

	public void DePopItem()
	{
		Close(useItemPopup);
		Close(noItemPopup);
	}

	public void PopupNoMoreChance()
	{
		Open(noMoreChancePopup);
	}

	public void PopupReview()
	{
		reviewPopup.SetActive(true);
	}

	public void DepopReview()
	{
		reviewPopup.SetActive(false);
	}

	public void PopupNetwork()
	{
		networkPopup.SetActive(true);
	}

	public void PopupCheckBuy()
	{
		Open(checkBuyPopup);
	}

	public void PopupConfirmBuy()
	{
		confirmBuyPopup.SetActive(true);
	}

	public void PopupCoinNotice(bool onoff)
	{
		if (onoff)
			Open(coinNoticePopup);
		else
			Close(coinNoticePopup);
	}

	/// <summary>
	/// 아이템 사용 팝업의 버튼: Yes uses the item InGameItems has chosen.
	/// </summary>
	private void ClickUseItem(GameObject btn)
	{
		DePopItem();
		if (btn.name == "YesButton")
		{
			GameObject.Find("Items").GetComponent<InGameItems>().UseIAPItem();
		}
	}

	/// <summary>
	/// 아이템 없음 팝업의 버튼: Yes opens the in-game item shop.
	/// </summary>
	private void ClickNoMoreItem(GameObject btn)
	{
		DePopItem();
		if (btn.name == "YesButton")
		{
			uiPM.ShopPanelUI.OpenShopByName(InGameShopPanel.ShopState.ITEM);
			uiPM.state = InGameUIPanelManager.UIState.SHOP;
		}
	}

	/// <summary>
	/// 이동 횟수 소진 팝업(ResetPopup)의 버튼: Yes buys extra moves with coins (IAPManager.UseExtraMove),
	/// which resets the counter to the stage's whole limit; too few coins opens the coin notice. No
	/// ends the stage as failed.
	/// </summary>
	private void ClickNoMoreChance(GameObject btn)
	{
		Close(noMoreChancePopup);

		GameContext gc = GameContext.GetInstance;
		if (btn.name == "YesButton")
		{
			if (IAPManager.GetInstance.UseExtraMove())
			{
				gc.playLog.UseExtramove();
				GameObject.Find("counter").GetComponent<RoomCounter>().SetCounter(gc.stage.GetLimitMoveCount(0));
			}
			else
			{
				PopupCoinNotice(true);
			}
		}
		else
		{
			GameField field = gc.stage as GameField;
			field.EndGame(false);
		}
	}

	/// <summary>
	/// 구매 확인 팝업의 버튼: the shop waits on GameContext.ItemBuyProcess for the answer.
	/// </summary>
	private void ClickCheckBuy(GameObject btn)
	{
		Close(checkBuyPopup);

		GameContext gc = GameContext.GetInstance;
		if (btn.name == "YesButton")
			gc.ItemBuyProcess = BuyProcess.BUY_OK;
		else
			gc.ItemBuyProcess = BuyProcess.BUY_CANCEL;
	}

	/// <summary>
	/// 코인 부족 팝업의 버튼: Yes opens the coin shop.
	/// </summary>
	private void ClickCoinNotice(GameObject btn)
	{
		PopupCoinNotice(false);
		if (btn.name == "YesButton")
		{
			uiPM.ShopPanelUI.OpenShopByName(InGameShopPanel.ShopState.COIN);
			uiPM.state = InGameUIPanelManager.UIState.SHOP;
		}
	}
}
