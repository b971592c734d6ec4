/*
 * Switches between four shop sub-panels under this object (item, special, costume, coin) and
 * drives a row of four bottom shop buttons found elsewhere in the scene. Awake caches every
 * reference. The click handlers reject repeated or blocked taps, disable UI buttons, call
 * OpenShopByName, and then re-enable buttons. Opening sets the parent ControlUIPanel to SHOP,
 * shows one sub-panel, records it in cntState, highlights its bottom button, slides the buttons in
 * and moves theme and general panel parts out; CloseShopByName undoes most of this. saveState
 * keeps the scene the top item-shop button was pressed from.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour 
{
	public enum ShopState
	{	
		ITEM,
		SPECIAL,
		COSTUME,
		COIN,
		NULL
	}

	/// <summary>
	/// The sub-panel currently open, or NULL when none is. Most click handlers compare against it
	/// to ignore a tap on the shop that is already showing.
	/// </summary>
	private ShopState cntState = ShopState.NULL;

	private UIAnimation ani_BotCoinShop;
	private UIAnimation ani_BotCostumeShop;
	private UIAnimation ani_BotItemShop;
	private UIAnimation ani_BotSpecialShop;
	private UIAnimation ani_CoinShop;
	private UIAnimation ani_CostumeShop;
	private UIAnimation ani_ItemShop;
	private UIAnimation ani_SpecialShop;
	
	private UIImageButton imgBtn_Coinshop;
	private UIImageButton imgBtn_CostumeShop;
	private UIImageButton imgBtn_ItemShop;
	private UIImageButton imgBtn_SpecialShop;
	
	private UISprite spr_CoinShop;
	private UISprite spr_CostumeShop;
	private UISprite spr_ItemShop;
	private UISprite spr_SpecialShop;

    private ThemePanel themePanel;
    private ControlUIPanel cUIPanel;

    private GeneralPanel generalPanel;

    /// <summary>
    /// Target positions for BottomIconMoveIn, 45 units apart on one row: item at -67.5, costume at
    /// -22.5, special at 22.5 and coin at 67.5.
    /// </summary>
    private Vector3 pos_BotCoinShop = new Vector3(67.5f,23.5f,0.0f);
    private Vector3 pos_BotCostumeShop = new Vector3(-22.5f,23.5f,0.0f);
    private Vector3 pos_BotItemShop = new Vector3(-67.5f,23.5f,0.0f);
    private Vector3 pos_BotSpecialShop = new Vector3(22.5f,23.5f,0.0f);

    /// <summary>
    /// Scene that ClickItemShop entered the shop from, either THEME or STAGES, read back through
    /// GetPreviousSceneState.
    /// </summary>
    private ControlUIPanel.SceneState saveState;

    void Awake()
	{
		// Every field stays null until this runs, so any open or close call made before Awake
		// would throw.
		Initialization();
	}

    void OnEnable()
    {
		// Tapjoy 오퍼웰 PopUP 했을 때, App에 Offer가 사라지지 않아서 다시 Get
        GalrarexWrapper.TapjoyGetPoints();
    }

	/// <summary>
	/// The bottom buttons are looked up by global name with GameObject.Find, which only finds
	/// active objects, so they must be active at Awake. The sub-panels must be direct children of
	/// this transform, and ThemePanel, ControlUIPanel and GeneralPanel must come from the parent. A
	/// missing name yields null, and the chained GetComponent then throws NullReferenceException.
	/// </summary>
	void Initialization()
	{
		ani_BotCoinShop = GameObject.Find("BottomCoinShop").GetComponent<UIAnimation>();
		imgBtn_Coinshop = ani_BotCoinShop.transform.GetComponent<UIImageButton>();
		// GetComponentInChildren checks the object itself before its children, so the button's own
		// UISprite is taken first if it has one.
		spr_CoinShop = ani_BotCoinShop.transform.GetComponentInChildren<UISprite>();
		
		ani_BotCostumeShop = GameObject.Find("BottomCostumeShop").GetComponent<UIAnimation>();
		imgBtn_CostumeShop = ani_BotCostumeShop.transform.GetComponent<UIImageButton>();
		spr_CostumeShop = ani_BotCostumeShop.transform.GetComponentInChildren<UISprite>();
		
		ani_BotItemShop = GameObject.Find("BottomItemShop").GetComponent<UIAnimation>();
		imgBtn_ItemShop = ani_BotItemShop.transform.GetComponent <UIImageButton>();
		spr_ItemShop = ani_BotItemShop.transform.GetComponentInChildren<UISprite>();
		
		ani_BotSpecialShop = GameObject.Find("BottomSpecialShop").GetComponent<UIAnimation>();
		imgBtn_SpecialShop = ani_BotSpecialShop.GetComponent<UIImageButton>();
		spr_SpecialShop = ani_BotSpecialShop.GetComponentInChildren<UISprite> ();
		
		ani_CoinShop = transform.Find("CoinShop").GetComponent<UIAnimation>();
		ani_CostumeShop = transform.Find("CostumeShop").GetComponent<UIAnimation>();
		ani_ItemShop = transform.Find("ItemShop").GetComponent<UIAnimation>();
		ani_SpecialShop = transform.Find("SpecialShop").GetComponent<UIAnimation>();

        themePanel = transform.parent.Find("ThemePanel").GetComponent<ThemePanel>();
        cUIPanel = transform.parent.GetComponent<ControlUIPanel>();

        generalPanel = transform.parent.GetComponentInChildren<GeneralPanel>();
	}

	/// <summary>
	/// All four buttons get identical MoveUI arguments except for their target, so they travel
	/// together to the fixed pos_ values above.
	/// </summary>
	void BottomIconMoveIn()
	{
        ani_BotCoinShop.MoveUI(pos_BotCoinShop, 1, iTween.EaseType.easeInExpo, 0, string.Empty);
        ani_BotCostumeShop.MoveUI(pos_BotCostumeShop, 1, iTween.EaseType.easeInExpo, 0, string.Empty);
        ani_BotItemShop.MoveUI(pos_BotItemShop, 1, iTween.EaseType.easeInExpo, 0, string.Empty);
        ani_BotSpecialShop.MoveUI(pos_BotSpecialShop, 1, iTween.EaseType.easeInExpo, 0, string.Empty);
	}

	/// <summary>
	/// Reverses BottomIconMoveIn by sending each button back to the position UIAnimation recorded
	/// as its original one.
	/// </summary>
	void BottomIconMoveOut()
	{
		ani_BotCoinShop.BackToOrinalPostion(1.0f, iTween.EaseType.easeOutQuint);
		ani_BotCostumeShop.BackToOrinalPostion(1.0f, iTween.EaseType.easeOutQuint);
		ani_BotItemShop.BackToOrinalPostion(1.0f, iTween.EaseType.easeOutQuint);
		ani_BotSpecialShop.BackToOrinalPostion(1.0f, iTween.EaseType.easeOutQuint);
	}

	/// <summary>
	/// Exactly one icon gets its "_touch" sprite and the other three are reset to their plain
	/// names. Both the shown sprite and the button's normalSprite are set so that the two agree.
	/// NULL matches no case, and every sprite keeps its current name.
	/// </summary>
	void SetSelectedShopBtnImg(ShopState state)
	{
		switch(state)
		{
		case ShopState.COIN:
			spr_CoinShop.spriteName = "icon_shop_coin_touch";
			spr_CostumeShop.spriteName = "icon_shop_costume";
			spr_ItemShop.spriteName = "icon_shop_expendable";
			spr_SpecialShop.spriteName = "icon_shop_special";
			imgBtn_Coinshop.normalSprite = "icon_shop_coin_touch";
			imgBtn_CostumeShop.normalSprite = "icon_shop_costume";
			imgBtn_ItemShop.normalSprite = "icon_shop_expendable";
			imgBtn_SpecialShop.normalSprite = "icon_shop_special";
			break;
		case ShopState.COSTUME:
			spr_CoinShop.spriteName = "icon_shop_coin";
			spr_CostumeShop.spriteName = "icon_shop_costume_touch";
			spr_ItemShop.spriteName = "icon_shop_expendable";
			spr_SpecialShop.spriteName = "icon_shop_special";
			imgBtn_Coinshop.normalSprite = "icon_shop_coin";
			imgBtn_CostumeShop.normalSprite = "icon_shop_costume_touch";
			imgBtn_ItemShop.normalSprite = "icon_shop_expendable";
			imgBtn_SpecialShop.normalSprite = "icon_shop_special";
			break;
		case ShopState.ITEM:
			spr_CoinShop.spriteName = "icon_shop_coin";
			spr_CostumeShop.spriteName = "icon_shop_costume";
			spr_ItemShop.spriteName = "icon_shop_expendable_touch";
			spr_SpecialShop.spriteName = "icon_shop_special";
			imgBtn_Coinshop.normalSprite = "icon_shop_coin";
			imgBtn_CostumeShop.normalSprite = "icon_shop_costume";
			imgBtn_ItemShop.normalSprite = "icon_shop_expendable_touch";
			imgBtn_SpecialShop.normalSprite = "icon_shop_special";
			break;
		case ShopState.SPECIAL:
			spr_CoinShop.spriteName = "icon_shop_coin";
			spr_CostumeShop.spriteName = "icon_shop_costume";
			spr_ItemShop.spriteName = "icon_shop_expendable";
			spr_SpecialShop.spriteName = "icon_shop_special_touch";
			imgBtn_Coinshop.normalSprite = "icon_shop_coin";
			imgBtn_CostumeShop.normalSprite = "icon_shop_costume";
			imgBtn_ItemShop.normalSprite = "icon_shop_expendable";
			imgBtn_SpecialShop.normalSprite = "icon_shop_special_touch";
			break;
		}
	}

    /// <summary>
    /// Uses integer math, so the check is whether width*3/height truncates to 4. For 1024x768,
    /// 3072/768 = 4 gives true. For 1280x800 (16:10), 3840/800 = 4.8, which truncates to 4 and also
    /// gives true. For 1920x1080, 5760/1080 = 5.33 truncates to 5 and gives false. Any aspect from
    /// 4:3 up to, but not including, 5:3 passes. Callers pass height first. A height of zero throws
    /// DivideByZeroException.
    /// </summary>
    bool GetRes4_3(int height, int width)
    {
        int num = (width * 3) / height;
        if (num == 4)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each named case shows its own sub-panel and hides the other three. With NULL, no panel
    /// changes, yet cntState still becomes NULL and the rest of the sequence still runs.
    /// </summary>
    public void OpenShopByName(ShopState state)
    {
        cUIPanel.SetSceneState(ControlUIPanel.SceneState.SHOP, true);

        switch(state)
        {
            case ShopState.COIN:
                ani_CoinShop.gameObject.SetActive(true);
                ani_CostumeShop.gameObject.SetActive(false);
                ani_ItemShop.gameObject.SetActive(false);
                ani_SpecialShop.gameObject.SetActive(false);
                break;
            case ShopState.COSTUME:
                ani_CostumeShop.gameObject.SetActive(true);
                ani_CoinShop.gameObject.SetActive(false);
                ani_ItemShop.gameObject.SetActive(false);
                ani_SpecialShop.gameObject.SetActive(false);
                break;
            case ShopState.ITEM:
                ani_ItemShop.gameObject.SetActive(true);
                ani_CoinShop.gameObject.SetActive(false);
                ani_CostumeShop.gameObject.SetActive(false);
                ani_SpecialShop.gameObject.SetActive(false);
                break;
            case ShopState.SPECIAL:
                ani_SpecialShop.gameObject.SetActive(true);
                ani_CoinShop.gameObject.SetActive(false);
                ani_CostumeShop.gameObject.SetActive(false);
                ani_ItemShop.gameObject.SetActive(false);
                break;
        }

        cntState = state;

        // On near-4:3 screens all four sub-panels are shrunk to 0.9. Nothing in this class sets
        // the scale back to 1, so the shrink persists once applied.
        if(GetRes4_3(Screen.height, Screen.width))
        {
            ani_SpecialShop.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            ani_CoinShop.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            ani_CostumeShop.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            ani_ItemShop.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }

        SetSelectedShopBtnImg(state);

        BottomIconMoveIn();
        themePanel.MoveOut();
        
        // Only this path, with ITEM, reaches ItemShop.ClearedTutorial; OpenItemShop does not call
        // it.
        if(state == ShopState.ITEM)
        {
            ani_ItemShop.gameObject.GetComponent<ItemShop>().ClearedTutorial();
        }

        // Both parts are hidden here, but CloseShopByName brings back only PuzzleBoard.
        generalPanel.MoveOutByName("PuzzleBoard");
        generalPanel.MoveOutByName("Shop");
    }

    /// <summary>
    /// Only the sub-panel named by state is deactivated. If a different state is passed than the
    /// one open, the open panel stays active while cntState is still reset to NULL.
    /// </summary>
    public void CloseShopByName(ShopState state)
    {
        switch(state)
        {
            case ShopState.COIN:
                ani_CoinShop.gameObject.SetActive(false);
                break;
            case ShopState.COSTUME:
                ani_CostumeShop.gameObject.SetActive(false);
                break;
            case ShopState.ITEM:
                ani_ItemShop.gameObject.SetActive(false);
                break;
            case ShopState.SPECIAL:
                ani_SpecialShop.gameObject.SetActive(false);
                break;
        }

        cntState = ShopState.NULL;

        generalPanel.MoveInByName("PuzzleBoard");

        BottomIconMoveOut();


        if (cUIPanel.comeSoonNotice.activeSelf)
        {
            //ComeSoonの画面を出て消す
            cUIPanel.ComeSoonConfirm();
        }
    }

    public void SetPreviousSceneState(ControlUIPanel.SceneState state)
    {
        saveState = state;
    }

    public ControlUIPanel.SceneState GetPreviousSceneState()
    {
        return saveState;
    }

    public ShopState GetShopState()
    {
        return this.cntState;
    }

    /// <summary>
    /// Opens the item shop with an optional item to focus. Unlike OpenShopByName, it deactivates
    /// only the coin sub-panel, leaving costume and special as they were. It also does not call
    /// ClearedTutorial or hide the general panel's Shop part.
    /// </summary>
    public void OpenItemShop(IAPItem focusItem = IAPItem.NoItem)
    {
        this.cUIPanel.SetSceneState(ControlUIPanel.SceneState.SHOP, true);
        this.ani_ItemShop.gameObject.SetActive(true);
        this.ani_CoinShop.gameObject.SetActive(false);

        ItemShop focusController = this.ani_ItemShop.gameObject.GetComponent<ItemShop>();
        // The IAPItem value is cast straight to IAPGoods, so the focus works only if both enums
        // give the same underlying number to the same goods. The default NoItem is passed through
        // the same cast.
        focusController.SetItemFocus((IAPGoods)focusItem);

        if (GetRes4_3(Screen.height, Screen.width))
        {
            ani_SpecialShop.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            ani_CoinShop.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            ani_CostumeShop.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            ani_ItemShop.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }

        SetSelectedShopBtnImg(ShopState.ITEM);

        BottomIconMoveIn();
        themePanel.MoveOut();
        generalPanel.MoveOutByName("PuzzleBoard");

        cntState = ShopState.ITEM;

        this.BottomIconMoveIn();
    }

    /// <summary>
    /// Unlike the other handlers, this one refuses whenever the scene is already SHOP, not just
    /// when the item shop is open. From any open shop, this button does nothing.
    /// </summary>
    void ClickShop()  // Bottom의 Item Shop 버튼을 클릭했을 때 작동함. 
    {
        GameContext gc = GameContext.GetInstance;

        if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.SHOP || cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE || !gc.UIButtonController.ButtonEnabled)
            return;

        // The disable and re-enable calls bracket the whole open sequence so that its steps run
        // with buttons off.
        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);

        OpenShopByName(ShopState.ITEM);     // Item Shop만 오픈. 
        themePanel.MoveOut();
        // OpenShopByName leaves the general panel's Back part alone, so each handler brings it in
        // after opening.
        generalPanel.MoveInByName("Back");  
        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);
    }

    /// <summary>
    /// Because the guard checks cntState instead of the scene state, a tap here switches over from
    /// another open shop, while a tap on an already open coin shop is ignored.
    /// </summary>
    void ClickCoinShop()
    {
        GameContext gc = GameContext.GetInstance;

        if (cntState == ShopState.COIN || cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE || !gc.UIButtonController.ButtonEnabled)
            return;

        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);
        OpenShopByName(ShopState.COIN);
        themePanel.MoveOut();
        generalPanel.MoveInByName("Back");
        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);
    }

    void ClickCostumeShop()
    {
        GameContext gc = GameContext.GetInstance;

        if (cntState == ShopState.COSTUME || cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE || !gc.UIButtonController.ButtonEnabled)
            return;

        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);
        OpenShopByName(ShopState.COSTUME);
        themePanel.MoveOut();
        generalPanel.MoveInByName("Back");
        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);
    }

    /// <summary>
    /// Decides which scene to remember before opening. From THEME, it saves THEME and moves the
    /// theme panel out. From a shop that was entered from THEME, it keeps THEME; for example,
    /// theme, then item shop, then coin shop, then this button still remembers THEME. In any other
    /// case it saves STAGES, and in both of the last two cases it moves the layer buttons out.
    /// </summary>
    void ClickItemShop(GameObject btn) // Top 의 Item Shop 버튼을 클릭 했을 때. 
    {

        GameContext gc = GameContext.GetInstance;

        if (cntState == ShopState.ITEM || cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE || !gc.UIButtonController.ButtonEnabled)
            return;

        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);

        // A visible need-puzzle notice is dismissed first so it does not stay over the shop.
        if (cUIPanel.needPuzzleNotice.activeSelf)
        {
            cUIPanel.ActivateNeedNotice(false);
        }

        if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.THEME)
        {
            SetPreviousSceneState(ControlUIPanel.SceneState.THEME);
            themePanel.MoveOut();
        }
        else if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.SHOP && GetPreviousSceneState() == ControlUIPanel.SceneState.THEME)
        {
            SetPreviousSceneState(ControlUIPanel.SceneState.THEME);
            cUIPanel.MoveOutLayerButtons();
        }
        else
        {
            SetPreviousSceneState(ControlUIPanel.SceneState.STAGES);
            cUIPanel.MoveOutLayerButtons();
        }

        

        OpenShopByName(ShopState.ITEM);

        generalPanel.MoveOutByName("Shop");
        generalPanel.MoveInByName("Back");

        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);
    }

    void ClickSpecialShop()
    {
        GameContext gc = GameContext.GetInstance;

        if (cntState == ShopState.SPECIAL || cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE || !gc.UIButtonController.ButtonEnabled)
            return;

        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);

        OpenShopByName(ShopState.SPECIAL);
        themePanel.MoveOut();
        generalPanel.MoveInByName("Back");
        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);
    }
}
