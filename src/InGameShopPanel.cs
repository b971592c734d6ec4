/*
 * Opens and closes the in-game coin and item shop panels and keeps the two bottom shop tabs in
 * step with them. OpenShopByName, OpenItemShop and the click handlers show one shop, raise the
 * backdrop, slide the coin panel and back button in, store the shop in cntState and slide the
 * bottom tabs in with the chosen tab highlighted. CloseShopByName reverses those steps and
 * refreshes the item icons. Scene objects are looked up by name during Awake, so they must exist
 * before this panel wakes.
 */
using UnityEngine;

public class InGameShopPanel : MonoBehaviour
{
	// Shop Btn Animation
	private UIAnimation		ani_BotCoinShop;
	private UIAnimation		ani_BotItemShop;
	
	// Shop Animation
	private UIAnimation		ani_CoinShop;
	private UIAnimation		ani_ItemShop;
	
	// Bottom Shop Images
	private UIImageButton	imgBtn_Coinshop;
	private UIImageButton	imgBtn_ItemShop;
	private UISprite		spr_CoinShop;
	private UISprite		spr_ItemShop;
	
	/// <summary>
	/// Slide-in targets for the coin and item tabs, mirrored on x (45 and -45); closing uses
	/// BackToOrinalPostion rather than a stored out position.
	/// </summary>
	private Vector3			pos_BotCoinShop = new Vector3(45,21,0);
	private Vector3			pos_BotItemShop = new Vector3(-45,21,0);
	
	private InGameUI		inGameUI;
	private InGameBack		backBtn;
	private InGameUIControl	uiControl;
	private InGameItems		inGameItems;
	private UIAnimation		coinBoard_ui;
	
	public enum ShopState 
    {
    	ITEM,
    	COIN,
    }
    
    /// <summary>
    /// Last shop opened, written by both open paths and read through GetShopState; CloseShopByName
    /// leaves it unchanged.
    /// </summary>
    public ShopState cntState = ShopState.ITEM;
    
    private InGameUIPanelManager	uiPM;
    
    public GameObject backdrop;
    
    void Awake()
    {
    	Initialization();
    }
    void OnEnable()
    {
    	// Runs on every enable, not only the first, so points are requested each time the panel is
    	// shown.
    	GalrarexWrapper.TapjoyGetPoints();
    }
    private void Initialization()
    {
    	// Only the lookups inside this block are guarded; the three lookups after it run on every
    	// call.
    	if(ani_BotCoinShop == null)
    	{
    		// Bottom Shop animations
    		ani_BotCoinShop = GameObject.Find("BottomCoinShop").GetComponent<UIAnimation>();
			imgBtn_Coinshop = ani_BotCoinShop.transform.GetComponent<UIImageButton>();
			spr_CoinShop = ani_BotCoinShop.transform.GetComponentInChildren<UISprite>();
			ani_BotItemShop = GameObject.Find("BottomItemShop").GetComponent<UIAnimation>();
			imgBtn_ItemShop = ani_BotItemShop.transform.GetComponent<UIImageButton>();
			spr_ItemShop = ani_BotItemShop.transform.GetComponentInChildren<UISprite>();
			
			// Shop animations
			ani_CoinShop = transform.Find("CoinShop").GetComponent<UIAnimation>();
			ani_ItemShop = transform.Find("ItemShop").GetComponent<UIAnimation>();
			
			// Other components
			inGameUI = GameObject.Find("UI").GetComponentInChildren<InGameUI>();
			backBtn = GameObject.Find("BackButton").GetComponent<InGameBack>();
    	}
    	uiControl = GameObject.Find("gears_hide_button").GetComponent<InGameUIControl>();
    	inGameItems = GameObject.Find("Items").GetComponent<InGameItems>();
    	
    	uiPM = GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>();
    }
    void BottomIconMoveIn()
    {
		ani_BotCoinShop.MoveUI(pos_BotCoinShop, 1, iTween.EaseType.easeInExpo, 0);
		ani_BotItemShop.MoveUI(pos_BotItemShop, 1, iTween.EaseType.easeInExpo, 0);
    }
    void BottomIconMoveOut()
    {
		ani_BotCoinShop.BackToOrinalPostion(1, iTween.EaseType.easeOutQuint);
		ani_BotItemShop.BackToOrinalPostion(1, iTween.EaseType.easeOutQuint);
    }
    /// <summary>
    /// Sets both the shown sprite and the button's normalSprite, so the highlight stays when the
    /// button returns to its normal look; the selected tab gets the _touch sprite.
    /// </summary>
    void SetSelectedShopBtnImg(ShopState state)
    {
    	switch(state)
    	{
    		case ShopState.COIN :
				spr_CoinShop.spriteName = "icon_shop_coin_touch";
				spr_ItemShop.spriteName = "icon_shop_expendable";
				imgBtn_Coinshop.normalSprite = "icon_shop_coin_touch";
				imgBtn_ItemShop.normalSprite = "icon_shop_expendable";
    		break;
    		case ShopState.ITEM :
				spr_CoinShop.spriteName = "icon_shop_coin";
				spr_ItemShop.spriteName = "icon_shop_expendable_touch";
				imgBtn_Coinshop.normalSprite = "icon_shop_coin";
				imgBtn_ItemShop.normalSprite = "icon_shop_expendable_touch";
    		break;
    	}
    }
    public void OpenShopByName(ShopState state)
    {
    	backdrop.SetActive(true);
    	
    	switch(state)
    	{
    		case ShopState.COIN :
    			ani_CoinShop.gameObject.SetActive(true);
    			ani_ItemShop.gameObject.SetActive(false);
    		break;
    		case ShopState.ITEM :
    			ani_ItemShop.gameObject.SetActive(true);
    			ani_CoinShop.gameObject.SetActive(false);
    		break;
    	}
    	
		// Only this open path sets inGameShopOpened; OpenItemShop does not.
		GameContext gc = GameContext.GetInstance;
		gc.inGameShopOpened = true;
    		
		//-------------------------------------------------------------
		// Shop Size Controll for iPad
		//-------------------------------------------------------------
		float screenRatio = ((float)Screen.width / (float)Screen.height);
		screenRatio = float.Parse(screenRatio.ToString(".#"));
		float iPadRatio = 1.3333333333333f;
		iPadRatio = float.Parse(iPadRatio.ToString(".#"));
		if(screenRatio == iPadRatio)
		{
			ani_ItemShop.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			ani_ItemShop.transform.localPosition = new Vector3(-30, 0f,-45f);
			
			ani_CoinShop.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			ani_CoinShop.transform.localPosition = new Vector3(-30, 0f,-45f);
		}
    		
		uiPM.MoveInCoinPanel();
		backBtn.MoveIn();
			
		cntState = state;
		SetSelectedShopBtnImg(state);
		BottomIconMoveIn();
    }
    /// <summary>
    /// The IAPItem value is cast to IAPGoods by its underlying number, so the two enums must keep
    /// matching values. Unlike OpenShopByName, this path hides the game UI and scales only the item
    /// shop, to 0.4 on a matching ratio.
    /// </summary>
    public void OpenItemShop(IAPItem focusItem = IAPItem.NoItem)
    {
    	// Open Shop
		ani_ItemShop.gameObject.SetActive(true);
		ani_CoinShop.gameObject.SetActive(false);
		
		// SetFocus
    	ItemShop itemShop = ani_ItemShop.GetComponent<ItemShop>();
    	itemShop.SetItemFocus((IAPGoods)focusItem);
    	
		//-------------------------------------------------------------
		// Shop Size Controll for iPad
		//-------------------------------------------------------------
		float screenRatio = ((float)Screen.width / (float)Screen.height);
		screenRatio = float.Parse(screenRatio.ToString(".#"));
		float iPadRatio = 1.3333333333333f;
		iPadRatio = float.Parse(iPadRatio.ToString(".#"));
		if(screenRatio == iPadRatio)
		{
			ani_ItemShop.transform.localScale = new Vector3(0.4f,0.4f,0.4f);
			ani_ItemShop.transform.localPosition = new Vector3(-30, 0f,-15f);
		}
			
		
  	  	uiPM.MoveInCoinPanel();
  	  	backdrop.SetActive(true);
  	  	
  	  	// The game UI is left as it is while the panel manager is in the FAILED state.
  	  	if(uiPM.state != InGameUIPanelManager.UIState.FAILED)
  	  	{
  	  		uiControl.HideUI(true);
  	  	}
  	  	backBtn.MoveIn();
		
		cntState = ShopState.ITEM;
		SetSelectedShopBtnImg(cntState);
		BottomIconMoveIn();
    }
    public void CloseShopByName(ShopState state)
    {
    	// Only the named shop is deactivated; the backdrop, coin panel, tabs and back button move
    	// out whatever state is passed.
    	backdrop.SetActive(false);
    	
    	switch(state)
    	{
    		case ShopState.COIN :
    			ani_CoinShop.gameObject.SetActive(false);
    		break;
    		case ShopState.ITEM :
    			ani_ItemShop.gameObject.SetActive(false);
    		break;
    	}
    	uiPM.MoveOutCoinPanel();
    	
    	BottomIconMoveOut();
    	
    	backBtn.MoveOut();
    	inGameItems.ItemIconUpdate();
    }
    
    public ShopState GetShopState()
    {
    	return cntState;
    }
    
    /// <summary>
    /// Dropped while buttons are disabled; buttons stay off for the duration of the open and are
    /// turned back on after.
    /// </summary>
    private void ClickShop()
    {
    	GameContext gc = GameContext.GetInstance;
    	if(!gc.UIButtonController.ButtonEnabled)
			return;
		gc.UIButtonController.SetButtonEnabled( false ,false ,1);
			
    	OpenShopByName(ShopState.ITEM);
    	
    	gc.UIButtonController.SetButtonEnabled( true , true ,1);
    }
    
    /// <summary>
    /// BottomCoinShop opens the coin shop and BottomItemShop the item shop; any other name opens
    /// nothing but still runs OutsideMove and the back-button move. Clicks are ignored while a
    /// popup is up.
    /// </summary>
    private void ClickBottomShop(GameObject obj)
    {
    	GameContext gc = GameContext.GetInstance;
    	if(uiPM.state == InGameUIPanelManager.UIState.POPUP || !gc.UIButtonController.ButtonEnabled)
			return;
		gc.UIButtonController.SetButtonEnabled( false ,false ,1);
			
    	switch(obj.name)
    	{
    		case "BottomCoinShop" :
    			OpenShopByName(ShopState.COIN);
    		break;
    		case "BottomItemShop" :
    			OpenShopByName(ShopState.ITEM);
    		break;
    	}
    	
    	inGameUI.OutsideMove();
    	backBtn.MoveIn();
    	gc.UIButtonController.SetButtonEnabled( true , true ,1);
    }
}
