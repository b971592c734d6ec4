/*
 * Shows one special item, infinite moves, and rebuilds its whole display each time the panel is
 * enabled: references, labels, buy button state, description and price. Whether the item is
 * already owned comes from SaveDataManager.GetBuyMoveFree and decides both the button look and the
 * text. Buying opens a confirmation notice and starts a coroutine. The coroutine waits on the
 * shared GameContext.ItemBuyProcess flag until the notice answers, attempts the purchase on
 * BUY_OK, refreshes the coin board, and resets the flag.
 */
using UnityEngine;
using System.Collections;

public class SpecialShop : MonoBehaviour 
{
	private UILabel specialDescriptionBox;
	private UILabel titleBox;
	private UILabel buyBox;
	private UIImageButton imgBtn_Buy;
	private UISprite spr_Buy;
	private UILabel priceBox;
	private string selected;
	
	private CoinBoard coinBoard;
	
	private ControlUIPanel cUIPanel;
    private GameObject moveSelected;

    private BoxCollider itemBuyCollider;

	/// <summary>
	/// Initialize runs on every enable, so references and localized titles are fetched again each
	/// time the panel is shown, and they must be in place before the calls that follow.
	/// </summary>
	void OnEnable()
	{
		Initialize();
        // The selection marker starts hidden and is shown again by ClickItems only while the item
        // is still unbought.
        moveSelected.SetActive(false);
        SetItemImage(IAPGoods.InfiniteMove);
        ClickItems();
	}
	
	void Initialize()
	{
		titleBox = transform.Find("SpecialShopTitle").GetComponentInChildren<UILabel>();
		specialDescriptionBox = transform.Find("SpecialDescription/DescriptionLabel/DialogBox").GetComponent<UILabel>();
		imgBtn_Buy = transform.Find("SpecialDescription/SpecialBuy").GetComponent<UIImageButton>();
		buyBox = transform.Find("SpecialDescription/SpecialBuy").GetComponentInChildren<UILabel>();
		itemBuyCollider = transform.Find("SpecialDescription/SpecialBuy").GetComponent<BoxCollider>();
		spr_Buy = imgBtn_Buy.GetComponentInChildren<UISprite>();
		priceBox = transform.Find("SpecialDescription/SpecialPrice").GetComponentInChildren<UILabel>();
		
		coinBoard = GameObject.Find("CoinBoard").GetComponent<CoinBoard>();
		cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();

        moveSelected = transform.Find("SpecialDetails/SpecialList/MoveFree/SelectedSprite").gameObject;
        moveSelected.SetActive(false);

        GameContext gc = GameContext.GetInstance;
        titleBox.text = gc.UIText.GetText(titleBox.gameObject, UITextData.LIST.MAINMENU, 701);
        buyBox.text = gc.UIText.GetText(buyBox.gameObject, UITextData.LIST.COMMON, 5);
	}
	
	/// <summary>
	/// Only InfiniteMove is handled; any other value leaves the button untouched. When the item is
	/// owned, all three button sprites use the off image, the label switches to text 15 in another
	/// color, and the collider is disabled so taps no longer reach BuySpecial. Otherwise the normal
	/// sprites, text 5 and the collider are restored.
	/// </summary>
	void SetItemImage(IAPGoods iapGood)
	{
		SaveDataManager saveDtMgr = SaveDataManager.GetInstance;
        GameContext gc = GameContext.GetInstance;

        if (iapGood == IAPGoods.InfiniteMove)
        {
            if (saveDtMgr.GetBuyMoveFree())
            {
                imgBtn_Buy.normalSprite = "purchase_button_off";
                imgBtn_Buy.pressedSprite = "purchase_button_off";
                imgBtn_Buy.hoverSprite = "purchase_button_off";
                spr_Buy.spriteName = "purchase_button_off";
                buyBox.color = new Color(0.7647059f, 0.60784316f, 0.40784314f);
                buyBox.text = gc.UIText.GetText(buyBox.gameObject, UITextData.LIST.COMMON, 15);
                itemBuyCollider.enabled = false;
            }
            else
            {
                imgBtn_Buy.normalSprite = "purchase_button";
                imgBtn_Buy.pressedSprite = "purchase_button_on";
                imgBtn_Buy.hoverSprite = "purchase_button_on";
                spr_Buy.spriteName = "purchase_button";
                buyBox.color = new Color(0.1882353f, 0.23137255f, 0.23137255f);
                buyBox.text = gc.UIText.GetText(buyBox.gameObject, UITextData.LIST.COMMON, 5);
                itemBuyCollider.enabled = true;
            }
        }
	}

    /// <summary>
    /// The notice and the coroutine start together. The coroutine learns the player's choice only
    /// through the flag that the notice side sets.
    /// </summary>
    void BuySpecial()
    {
        IAPManager iapMgr = IAPManager.GetInstance;
        GameContext gc = GameContext.GetInstance;

        cUIPanel.OpenCheckBuyNotice();
        StartCoroutine(BuyCheckProcess(selected));
	}

    IEnumerator BuyCheckProcess(string selected)
    {
        GameContext gc = GameContext.GetInstance;

        // Yields one frame per loop until the flag leaves BUY_UNPROCESSED. Any result other than
        // BUY_OK, such as a cancel, skips the purchase but still reaches the reset below. Without
        // that reset, the next purchase would act at once on the stale result.
        while (gc.ItemBuyProcess == BuyProcess.BUY_UNPROCESSED)
            yield return 0;

        // Buy It!!
        if (gc.ItemBuyProcess == BuyProcess.BUY_OK)
        {
            // 실제 아이템 구입 처리.
            IAPManager iap = IAPManager.GetInstance;
            
            // 아이템 구입 성공.
            if (iap.BuyMovefreeInStage())
            {
                // 상점에 Sold Text를 출력한다.
                SetItemImage(IAPGoods.InfiniteMove);
                cUIPanel.OpenConfirmBuyNotice();
            }
            // 아이템 구입 실패.
            else
            {
                cUIPanel.PopupCoinNotice(true);

                // 코인 부족 팝업 세팅. 
                cUIPanel.buyCoinNotice.GetComponent<BuyCoinNotice>().CallByShop();
            }

            // 코인보드 갱신.
            coinBoard.ResetCoinBoard();

        }
        // 구입 처리가 완료됐으니 Flag를 Unprocessed로 바꿔준다.
        gc.ItemBuyProcess = BuyProcess.BUY_UNPROCESSED;

    }

	/// <summary>
	/// Shows description 702 and the store price while the item is unbought. Once it is bought,
	/// only description 704 is written, and the price label keeps whatever text it already had.
	/// </summary>
	void ClickItems()
	{
        GameContext gc = GameContext.GetInstance;
        SaveDataManager saveDtMgr = SaveDataManager.GetInstance;
        IAPManager iapMgr = IAPManager.GetInstance;

        SetItemImage(IAPGoods.InfiniteMove);

        if (!saveDtMgr.GetBuyMoveFree())
        {
            moveSelected.SetActive(true);
            specialDescriptionBox.text = gc.UIText.GetText(specialDescriptionBox.gameObject, UITextData.LIST.MAINMENU, 702);
            priceBox.text = iapMgr.GetIAPGoodsPrice(IAPGoods.InfiniteMove).ToString();
        }
        else
        {
            specialDescriptionBox.text = gc.UIText.GetText(specialDescriptionBox.gameObject, UITextData.LIST.MAINMENU, 704);
        }
	}
}
