/*
 * Drives a scrollable item shop that works both in the main menu and inside a stage: eight
 * single-item cards and four two-item package cards, a description label, a price, owned counts
 * and a purchase flow. Each frame, Update routes pointer input either to horizontal dragging of
 * the card list or to vertical dragging of the description text, then eases whichever moved back
 * into range when the drag ends or the pointer leaves its area. Card click handlers set
 * selectedItem through SetItemFocus and gate the buy button with BuyEnable against a cap of 99
 * owned. ClickItemBuy opens a confirmation popup, and BuyCheckProcess polls
 * GameContext.ItemBuyProcess before calling IAPManager.BuyItem. Scene-specific collaborators are
 * found once in Initialization: ShopPanel in a scene whose name starts with MainMenu, PopupMessage
 * and InGameUIPanelManager otherwise. OnEnable has to run Initialization before anything that
 * reads them.
 */
using UnityEngine;
using System.Collections;

public class ItemShop : MonoBehaviour {
	/// <summary>
	/// Card container that is dragged horizontally; ListPositionBack keeps its local x between
	/// targetPosition.x (-965) and the original x recorded by ani_List.
	/// </summary>
	private Transform itemList;												// information list
	
	private Camera uiCamera;												// UI camera
	private ControlUIPanel cUIPanel;										// control UI panel(popup UI panel)
	/// <summary>
	/// Tween helper on itemList; it supplies the rest position and the eased moves used when the
	/// list is pushed past either end.
	/// </summary>
	private UIAnimation ani_List;											// UIAnimation
	/// <summary>
	/// Set once a drag passes its threshold. The single-item click handlers return early while it
	/// is true, so releasing a drag over a card does not select that card. It is cleared on release
	/// together with totalMoveDistance.
	/// </summary>
	private bool enableSwipe = false;
	/// <summary>
	/// Running sum of deltas along the drag axis, compared against 50 for the list and 0.2 for the
	/// text. Both drag kinds share it, and it is reset only when a drag that passed its threshold
	/// ends.
	/// </summary>
	private float totalMoveDistance = 0f;
	
	// Buy
	private GameObject buyButton;
	private UIImageButton buyImg;
	private UISprite buySpr;
	private UILabel buyBtn;
	/// <summary>
	/// Description label; vertical dragging moves this label itself, so its local y is the scroll
	/// offset of the text.
	/// </summary>
	private UILabel dialogBox;												// information dialog box
	private UIAnimation ani_DialogBox;										// Text box Animation
	/// <summary>
	/// The two item anchors bound the screen area that accepts list drags: the pointer's x must be
	/// below LU and above RD, and its y below LU and above RD.
	/// </summary>
	private Transform itemAnchorLU;											// LU
	private Transform itemAnchorRD;											// RD
	/// <summary>
	/// Text anchors bound the drag area of the description the same way; RD's y is also the line
	/// the bottom of the label eases back to when pushed too far up.
	/// </summary>
	private Transform textAnchorRD;											// RD
	private Transform textAnchorLU;											// LU
	private UILabel itemPrice;
	/// <summary>
	/// Goods currently shown, and the value bought; NONE blocks buying. Single items are cast
	/// directly to IAPItem further down, so those IAPGoods values are expected to match the IAPItem
	/// ones.
	/// </summary>
	private IAPGoods selectedItem;
	
	// main menu button
	private Transform btn_BlessingPowder;
	private Transform btn_CellPhone;
	private Transform btn_Granede;
	private Transform btn_Magnetic;
	private Transform btn_MasterKey;
	private Transform btn_Remote;
	private Transform btn_Compass;
	private Transform btn_Remover;
	private Transform btn_Package1;
	private Transform btn_Package2;
	private Transform btn_Package3;
	private Transform btn_Package4;
	private CoinBoard coinBoard;
	
	// Light Panel
	private Transform light_BlessingPowder;
	private Transform light_CellPhone;
	private Transform light_Granede;
	private Transform light_Magnetic;
	private Transform light_MasterKey;
	private Transform light_Remote;
	private Transform light_Compass;
	private Transform light_Remover;
	private Transform light_Package1;
	private Transform light_Package2;
	private Transform light_Package3;
	private Transform light_Package4;
	
	// ItemCount
	private UILabel count_BlessingPowder;
	private UILabel count_CellPhone;
	private UILabel count_Granede;
	private UILabel count_Magnetic;
	private UILabel count_MasterKey;
	private UILabel count_Remote;
	private UILabel count_Compass;
	private UILabel count_Remover;
	
	// Tutorial
	private UILabel tuto_BlessingPowder;
	private UILabel tuto_CellPhone;
	private UILabel tuto_Granede;
	private UILabel tuto_Magnetic;
	private UILabel tuto_MasterKey;
	private UILabel tuto_Remote;
	private UILabel tuto_Compass;
	private UILabel tuto_Remover;
	
	// Touch Device
	private bool touchDevice;
	/// <summary>
	/// Pointer position at press time, or at the last frame that moved the list or the text once
	/// the threshold was passed; the delta is this minus the current position.
	/// </summary>
	private Vector3 touchOldPosition = Vector3.zero;
	private Vector3 touchDeltaPosition = Vector3.zero;
	
	// Swipe Moving Speed
	private float themeMoveSpeed = -1.4f;
	// target position
	private Vector3 targetPosition = new Vector3(-965f, 0f, 0f);
	
	// Tutorial Highlight
	private bool tutorialHighlight;
	
	// ShopPanel
	private ShopPanel shopPanel;
	
	// PopupMessage
	private PopupMessage popupMessage;
	
	// whether item-bar/text-bar is scrolling
	private bool scrollItem = false;
	/// <summary>
	/// The two flags make ScrollItems and ScrollText skip each other; the position-back methods
	/// clear them.
	/// </summary>
	private bool scrollText = false;
	
	// description position target-object
	private Vector3 textLastPosition = Vector3.zero;
		
	// NEW SPRITE
	public GameObject new_BlessingPowder;
	/// <summary>
	/// Badge objects assigned in the Inspector; TutorialHighlighted shows one of them, and
	/// OnDisable hides all twelve when in the main menu.
	/// </summary>
	public GameObject new_CellPhone;
	public GameObject new_Granede;
	public GameObject new_Magnetic;
	public GameObject new_MasterKey;
	public GameObject new_Remote;
	public GameObject new_Compass;
	public GameObject new_Remover;
	public GameObject new_Package1;
	public GameObject new_Package2;
	public GameObject new_Package3;
	public GameObject new_Package4;
	
	// HOT SPRITE
	public GameObject hot_BlessingPowder;
	public GameObject hot_CellPhone;
	public GameObject hot_Granede;
	public GameObject hot_Magnetic;
	public GameObject hot_MasterKey;
	public GameObject hot_Remote;
	public GameObject hot_Compass;
	public GameObject hot_Remover;
	public GameObject hot_Package1;
	public GameObject hot_Package2;
	public GameObject hot_Package3;
	public GameObject hot_Package4;
	
	// EVENT SPRITE
	public GameObject event_BlessingPowder;
	public GameObject event_CellPhone;
	public GameObject event_Granede;
	public GameObject event_Magnetic;
	public GameObject event_MasterKey;
	public GameObject event_Remote;
	public GameObject event_Compass;
	public GameObject event_Remover;
	public GameObject event_Package1;
	public GameObject event_Package2;
	public GameObject event_Package3;
	public GameObject event_Package4;
	
	// DISCOUNT SPRITE
	private UILabel discount_Package1;
	private UILabel discount_Package2;
	private UILabel discount_Package3;
	private UILabel discount_Package4;
	
	// QUANTITY CONTROLLER
	private GameObject quantityController;
	private UILabel quantityBox;
	/// <summary>
	/// Units to buy. It is 1 after a buyable card is selected and 0 when the cap is reached, and
	/// ControlQuantity keeps it no higher than 99 minus the relevant owned count.
	/// </summary>
	private uint quantity = 1;
	
	// PopupUI
	private InGameUIPanelManager uiPM;

	// Use this for initialization
	void Awake () {
		// Searches everything under the root object, so a CoinBoard has to exist somewhere under
		// the same root; it is refreshed after each successful purchase.
		coinBoard = transform.root.GetComponentInChildren<CoinBoard>();
		
		// Only Android and iOS players count as touch devices; every other platform, the editor
		// included, takes the mouse path in ScrollItems.
		switch(Application.platform) {
		case RuntimePlatform.Android:
		case RuntimePlatform.IPhonePlayer:
			touchDevice = true;
			break;
		default:
			touchDevice = false;
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The two scroll calls each return early while the other's flag is set.
		// DisableOverlapedLabel runs last, so label visibility follows this frame's popup state.
		ScrollItems();
		ScrollText();
		DisableOverlapedLabel();
	}
	
	void OnEnable() {
		// Initialization must come first because it resolves every field the later calls read. On
		// the first enable it also finds the scene-specific panels that the guard in ClickRemote
		// dereferences.
		Initialization();
		SetItemList();
		SetItemCount(IAPItem.NoItem);
		// Selects Remote Gear by default so that the description, price, highlight and buy button
		// agree when the shop opens. The guard makes the call do nothing if a notice or popup is
		// already showing.
		ClickRemote();
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			ClearedTutorial();
		}
	}
	
	void OnDisable() {
		// Clearing this flag ends the while loop in TutorialColorChange at its next check.
		tutorialHighlight = false;
		
		// NOT active SPRITE
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			// Only the main-menu hierarchy uses the new badges, so they are hidden only there.
			new_BlessingPowder.SetActive(false);
			new_CellPhone.SetActive(false);
			new_Granede.SetActive(false);
			new_Magnetic.SetActive(false);
			new_MasterKey.SetActive(false);
			new_Remote.SetActive(false);
			new_Compass.SetActive(false);
			new_Remover.SetActive(false);
			new_Package1.SetActive(false);
			new_Package2.SetActive(false);
			new_Package3.SetActive(false);
			new_Package4.SetActive(false);
			
		}
	}
	
	// to disable overlaped UILabel
	private void DisableOverlapedLabel() {
		// when main menu...
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			// Discount labels and the quantity box are hidden while a notice (main menu) or popup
			// (stage) is on top. discount_Package1.enabled serves as the flag for all five
			// widgets, so they are switched only when the state changes and not on every frame.
			if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
				if(discount_Package1.enabled) {
					discount_Package1.enabled = false;
					discount_Package2.enabled = false;
					discount_Package3.enabled = false;
					discount_Package4.enabled = false;
					quantityBox.enabled = false;
				}
			}
			else {
				if(!discount_Package1.enabled) {
					discount_Package1.enabled = true;
					discount_Package2.enabled = true;
					discount_Package3.enabled = true;
					discount_Package4.enabled = true;
					quantityBox.enabled = true;
				}
			}
		}
		// when stage...
		else {
			// uiPM is looked up only outside the main menu, which matches this branch.
			if(uiPM.state == InGameUIPanelManager.UIState.POPUP) {
				if(discount_Package1.enabled) {
					discount_Package1.enabled = false;
					discount_Package2.enabled = false;
					discount_Package3.enabled = false;
					discount_Package4.enabled = false;
					quantityBox.enabled = false;
				}
			}
			else {
				if(!discount_Package1.enabled) {
					discount_Package1.enabled = true;
					discount_Package2.enabled = true;
					discount_Package3.enabled = true;
					discount_Package4.enabled = true;
					quantityBox.enabled = true;
				}
			}
		}
	}
	
	// swipe function for PC
	private void SwipeOnPC(Vector3 pos) {
		// Mouse drag path. The delta is old minus current, so moving the pointer left by 2 units
		// gives delta.x = 2 and moves the list by 2 * -1.4 = -2.8. The list therefore follows the
		// pointer at 1.4 times its speed.
		Vector3 moveWay = Vector3.zero;
		
		moveWay = pos;

		if(Input.GetMouseButtonDown(0)) {
			// touchOldPosition stays at the press point until the threshold is passed. Each held
			// frame therefore adds the whole offset from the press point to totalMoveDistance:
			// holding 20 units away for three frames sums to 60 and starts the drag.
			touchOldPosition = moveWay;
		}
		else if(Input.GetMouseButton(0)) {
			touchDeltaPosition = touchOldPosition -  moveWay;
			totalMoveDistance += touchDeltaPosition.x;
			
			// main menu
			if(cUIPanel != null) {
				// In the main menu the list moves only while the scene state is SHOP. When
				// cUIPanel is null only the 50-unit threshold applies.
				if(Mathf.Abs (totalMoveDistance) > 50f && cUIPanel.GetSceneState() == ControlUIPanel.SceneState.SHOP) {
					enableSwipe = true;
					itemList.Translate(touchDeltaPosition.x * themeMoveSpeed, 0f, 0f);
					// Moving the reference point after each move makes later deltas per-frame
					// instead of measured from the press point.
					touchOldPosition = moveWay;
				}
			}
			// stage, huh?
			else {
				if(Mathf.Abs (totalMoveDistance) > 50f) {
					enableSwipe = true;
					itemList.Translate(touchDeltaPosition.x * themeMoveSpeed, 0f, 0f);
					touchOldPosition = moveWay;
				}
			}
		}
		else if(Input.GetMouseButtonUp(0)) {
			// A press released before the threshold skips this block, so its accumulated distance
			// carries over into the next press.
			if(enableSwipe) {
				totalMoveDistance = 0f;
				enableSwipe = false;

				// put moved ItemList back on the original position
				ListPositionBack();
			}
		}
	}
	
	// swipe function for Android, iOS
	private void Swiping(Vector3 pos) {
		// Touch version of SwipeOnPC with the same threshold, scaling and ease-back. Only
		// single-finger input is read, so while two fingers are down nothing moves and the drag
		// state is left as it is.
		Vector3 moveWay = Vector3.zero;
		
		if(Input.touchCount == 1) {
			moveWay = pos;
			
			if(Input.GetTouch(0).phase == TouchPhase.Began) {
				touchOldPosition = moveWay;
			}
			else if(Input.GetTouch(0).phase == TouchPhase.Moved) {
				touchDeltaPosition = touchOldPosition -  moveWay;
				totalMoveDistance += touchDeltaPosition.x;
				
				// main menu
				if(cUIPanel != null) {
					if(Mathf.Abs (totalMoveDistance) > 50f && cUIPanel.GetSceneState() == ControlUIPanel.SceneState.SHOP) {
						enableSwipe = true;
						itemList.Translate(touchDeltaPosition.x * themeMoveSpeed, 0f, 0f);
						touchOldPosition = moveWay;
					}
				}
				// stage, huh?
				else {
					if(Mathf.Abs (totalMoveDistance) > 50f) {
						enableSwipe = true;
						itemList.Translate(touchDeltaPosition.x * themeMoveSpeed, 0f, 0f);
						touchOldPosition = moveWay;
					}
				}
			}
			else if(Input.GetTouch(0).phase == TouchPhase.Ended) {
				if(enableSwipe) {
					totalMoveDistance = 0f;
					enableSwipe = false;
					
					// put moved ItemList back on the original position
					ListPositionBack();
				}
			}
		}
	}
	
	// swipe function for Android, iOS
	private void VerticalSwiping(Vector3 pos) {
		// Vertical counterpart for the description label, driven by the y delta with a 0.2
		// threshold. Moving a finger up 1 unit gives delta.y = -1 and moves the label up by 1.4.
		// Only touches are read, so a mouse alone never scrolls the text.
		Vector3 moveWay = Vector3.zero;
		
		if(Input.touchCount == 1) {
			moveWay = pos;
			
			if(Input.GetTouch(0).phase == TouchPhase.Began) {
				touchOldPosition = moveWay;
			}
			else if(Input.GetTouch(0).phase == TouchPhase.Moved) {
				touchDeltaPosition = touchOldPosition -  moveWay;
				totalMoveDistance += touchDeltaPosition.y;
				
				// main menu
				if(cUIPanel != null) {
					if(Mathf.Abs (totalMoveDistance) > 0.2f && cUIPanel.GetSceneState() == ControlUIPanel.SceneState.SHOP) {
						enableSwipe = true;
						dialogBox.transform.Translate(0f, touchDeltaPosition.y * themeMoveSpeed, 0f);
						touchOldPosition = moveWay;
					}
				}
				// stage, huh?
				else {
					if(Mathf.Abs (totalMoveDistance) > 0.2f) {
						enableSwipe = true;
						dialogBox.transform.Translate(0f, touchDeltaPosition.y * themeMoveSpeed, 0f);
						touchOldPosition = moveWay;
					}
				}
			}
			else if(Input.GetTouch(0).phase == TouchPhase.Ended) {
				if(enableSwipe) {
					totalMoveDistance = 0f;
					enableSwipe = false;
					
					// put moved text back on the original position
					TextPositionBack();
				}
			}
		}
	}
	
	// swipe , put moved ItemList back on the original position
	private void ListPositionBack() {
		// Runs on drag release and on every frame the pointer is outside the list area. It starts
		// a tween only when x is above the rest position or below -965; inside that range it only
		// clears scrollItem.
		scrollItem = false;
		
		// if go too left..
		if(itemList.localPosition.x > ani_List.GetOrigianlPosition().x) {
			// Overshoot on the positive side: ease back to the position ani_List recorded as
			// original over half a second.
			ani_List.BackToOrinalPostion(.5f, iTween.EaseType.easeOutQuint);
		}
		// if go too right..
		else if(itemList.localPosition.x < targetPosition.x) {
			// Overshoot on the negative side: ease to x = -965, the far end of the list, with no
			// delay.
			ani_List.MoveUI(targetPosition, .5f, iTween.EaseType.easeInExpo, 0f, string.Empty);
		}
	}
	
	// swipe , put moved Text back on the original position
	private void TextPositionBack() {
		// Same pattern as ListPositionBack, for the label's y instead of the list's x.
		scrollText = false;
		
		// if go down too much..
		if(dialogBox.transform.localPosition.y < ani_DialogBox.GetOrigianlPosition().y) {
			// Text dragged below its rest position eases straight back to it.
			ani_DialogBox.BackToOrinalPostion(.5f, iTween.EaseType.easeOutQuint);
		}
		// if go up too much..
		else if(dialogBox.transform.localPosition.y - dialogBox.relativeSize.y * dialogBox.transform.localScale.y > textAnchorRD.localPosition.y) {
			// Places the bottom edge 5 units above the anchor. With scale.y 20, relativeSize.y 10
			// and an anchor y of -100, the target y is -100 + 200 + 5 = 105.
			textLastPosition = new Vector3(dialogBox.transform.localPosition.x, textAnchorRD.localPosition.y + dialogBox.relativeSize.y * dialogBox.transform.localScale.y + 5f, 0f);
			ani_DialogBox.MoveUI(textLastPosition, .5f, iTween.EaseType.easeInExpo, 0f, string.Empty);
		}
	}
	
	/// <summary>
	/// The hierarchy lookups inside this block run once, guarded by itemList being null. The buy
	/// button lookups and localized texts below run on every enable. Find returns null when a path
	/// or name is absent, so each named object must exist or the next dereference throws.
	/// </summary>
	private void Initialization() {
		if(itemList == null) {
			// Every card, count label and highlight below is found relative to this container, so
			// the card names used here must match the child names.
			itemList = transform.Find("ItemDetails/ItemList");
			ani_List = itemList.GetComponent<UIAnimation>();
			uiCamera = transform.root.GetComponentInChildren<Camera>();
			cUIPanel = transform.root.GetComponentInChildren<ControlUIPanel>();
			
			itemAnchorLU = GameObject.Find("ItemAnchorLU").transform;
			itemAnchorRD = GameObject.Find("ItemAnchorRD").transform;
			textAnchorLU = GameObject.Find("ItemTextAnchorLU").transform;
			textAnchorRD = GameObject.Find("ItemTextAnchorRD").transform;
			
			dialogBox = GameObject.Find("ItemDescription").GetComponentInChildren<UILabel>();
			ani_DialogBox = dialogBox.transform.GetComponent<UIAnimation>();
			itemPrice = transform.Find("ItemDescription/ItemPrice").GetComponentInChildren<UILabel>();
			
			btn_BlessingPowder = itemList.Find("BlessingPowder");
			btn_CellPhone = itemList.Find("CellPhone");
			btn_Granede = itemList.Find("Granede");
			btn_Magnetic = itemList.Find("Magnetic");
			btn_MasterKey = itemList.Find("MasterKey");
			btn_Remote = itemList.Find("Remote");
			btn_Compass = itemList.Find("Compass");
			btn_Remover = itemList.Find("Remover");
			btn_Package1 = itemList.Find("Package1");
			btn_Package2 = itemList.Find("Package2");
			btn_Package3 = itemList.Find("Package3");
			btn_Package4 = itemList.Find("Package4");
			
			count_BlessingPowder = btn_BlessingPowder.Find("ItemCount").GetComponent<UILabel>();
			count_CellPhone = btn_CellPhone.Find("ItemCount").GetComponent<UILabel>();
			count_Granede = btn_Granede.Find("ItemCount").GetComponent<UILabel>();
			count_Magnetic = btn_Magnetic.Find("ItemCount").GetComponent<UILabel>();
			count_MasterKey = btn_MasterKey.Find("ItemCount").GetComponent<UILabel>();
			count_Remote = btn_Remote.Find("ItemCount").GetComponent<UILabel>();
			count_Compass = btn_Compass.Find("ItemCount").GetComponent<UILabel>();
			count_Remover = btn_Remover.Find("ItemCount").GetComponent<UILabel>();
			
			light_BlessingPowder = btn_BlessingPowder.Find("SelectedSprite");
			light_CellPhone = btn_CellPhone.Find("SelectedSprite");
			light_Granede = btn_Granede.Find("SelectedSprite");
			light_Magnetic = btn_Magnetic.Find("SelectedSprite");
			light_MasterKey = btn_MasterKey.Find("SelectedSprite");
			light_Remote = btn_Remote.Find("SelectedSprite");
			light_Compass = btn_Compass.Find("SelectedSprite");
			light_Remover = btn_Remover.Find("SelectedSprite");
			light_Package1 = btn_Package1.Find("SelectedSprite");
			light_Package2 = btn_Package2.Find("SelectedSprite");
			light_Package3 = btn_Package3.Find("SelectedSprite");
			light_Package4 = btn_Package4.Find("SelectedSprite");
			
			discount_Package1 = btn_Package1.Find("DiscountBox").GetComponent<UILabel>();
			discount_Package2 = btn_Package2.Find("DiscountBox").GetComponent<UILabel>();
			discount_Package3 = btn_Package3.Find("DiscountBox").GetComponent<UILabel>();
			discount_Package4 = btn_Package4.Find("DiscountBox").GetComponent<UILabel>();
			
			quantityController = transform.Find("ItemDescription/ItemQuantity").gameObject;
			quantityBox = transform.Find("ItemDescription/ItemQuantity/DialogBox").GetComponent<UILabel>();
			
			// Tutorial labels and ShopPanel exist only in the main-menu scene; stages provide the
			// popup message panel and the in-game panel manager instead. The click guards read
			// whichever set matches the scene.
			if(Application.loadedLevelName.StartsWith("MainMenu")) {
				shopPanel = GameObject.Find("ShopPanel").GetComponent<ShopPanel>();
				
				tuto_BlessingPowder = btn_BlessingPowder.Find("TutorialButton/DialogBox").GetComponent<UILabel>();
				tuto_CellPhone = btn_CellPhone.Find("TutorialButton/DialogBox").GetComponent<UILabel>();
				tuto_Granede = btn_Granede.Find("TutorialButton/DialogBox").GetComponent<UILabel>();
				tuto_Magnetic = btn_Magnetic.Find("TutorialButton/DialogBox").GetComponent<UILabel>();
				tuto_MasterKey = btn_MasterKey.Find("TutorialButton/DialogBox").GetComponent<UILabel>();
				tuto_Remote = btn_Remote.Find("TutorialButton/DialogBox").GetComponent<UILabel>();
				tuto_Compass = btn_Compass.Find("TutorialButton/DialogBox").GetComponent<UILabel>();
				tuto_Remover = btn_Remover.Find("TutorialButton/DialogBox").GetComponent<UILabel>();
			}
			else {
				popupMessage = GameObject.Find("PopUpMsgPanel").GetComponent<PopupMessage>();
				uiPM = GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>();
			}
			
			// Selection highlights start hidden; SetItemList and LightUpButton set them
			// afterwards.
			light_BlessingPowder.gameObject.SetActive(false);
			light_CellPhone.gameObject.SetActive(false);
			light_Granede.gameObject.SetActive(false);
			light_Magnetic.gameObject.SetActive(false);
			light_MasterKey.gameObject.SetActive(false);
			light_Remote.gameObject.SetActive(false);
			light_Package1.gameObject.SetActive(false);
			light_Package2.gameObject.SetActive(false);
			light_Package3.gameObject.SetActive(false);
			light_Package4.gameObject.SetActive(false);
			
		}
		
		// Texts come from UIText by list and index, with the label's GameObject passed along.
		GameContext gc = GameContext.GetInstance;
		UILabel title = GameObject.Find("ItemShopTitle").GetComponentInChildren<UILabel>();
		
		buyButton = transform.Find("ItemDescription/ItemBuy").gameObject;
		buyImg = buyButton.GetComponent<UIImageButton>();
		buySpr = buyButton.GetComponentInChildren<UISprite>();
		buyBtn = transform.Find("ItemDescription/ItemBuy/DialogBox").GetComponent<UILabel>();
		
		// MAINMENU entry 1 is the shop title and COMMON entry 5 is the buy button caption.
		title.text = gc.UIText.GetText(title.gameObject, UITextData.LIST.MAINMENU, 1);
		buyBtn.text = gc.UIText.GetText(buyBtn.gameObject, UITextData.LIST.COMMON, 5);
		
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			SetTutorialName();
		}
	}
	
	// Set tutorial label
	private void SetTutorialName() {
		// Each of the eight tutorial buttons receives the same COMMON text entry 4.
		GameContext gc = GameContext.GetInstance;
		
		tuto_BlessingPowder.text = gc.UIText.GetText(tuto_BlessingPowder.gameObject, UITextData.LIST.COMMON, 4);
		tuto_CellPhone.text = gc.UIText.GetText(tuto_CellPhone.gameObject, UITextData.LIST.COMMON, 4);
		tuto_Granede.text = gc.UIText.GetText(tuto_Granede.gameObject, UITextData.LIST.COMMON, 4);
		tuto_Magnetic.text = gc.UIText.GetText(tuto_Magnetic.gameObject, UITextData.LIST.COMMON, 4);
		tuto_MasterKey.text = gc.UIText.GetText(tuto_MasterKey.gameObject, UITextData.LIST.COMMON, 4);
		tuto_Remote.text = gc.UIText.GetText(tuto_Remote.gameObject, UITextData.LIST.COMMON, 4);
		tuto_Compass.text = gc.UIText.GetText(tuto_Compass.gameObject, UITextData.LIST.COMMON, 4);
		tuto_Remover.text = gc.UIText.GetText(tuto_Remover.gameObject, UITextData.LIST.COMMON, 4);
	}
	
	// setting buttons
	private void SetItemList() {
		// Sets the normal card art, hover and pressed variants and count label for all eight
		// single items, covering the same properties that SetItemLockImg changes. It then fills
		// the package discount labels.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		
		UIImageButton img = null;
		UISprite spr = null;
		
		// BLESSING POWDER
		img = btn_BlessingPowder.GetComponent<UIImageButton>();
		img.normalSprite = "item_card_bless";
		img.hoverSprite = "item_card_bless_touch";
		img.pressedSprite = "item_card_bless_touch";
		spr = btn_BlessingPowder.GetComponentInChildren<UISprite>();
		spr.spriteName = "item_card_bless";
		btn_BlessingPowder.Find("ItemCount").gameObject.SetActive(true);
		
		// CELL PHONE
		img = btn_CellPhone.GetComponent<UIImageButton>();
		img.normalSprite = "item_card_phone";
		img.hoverSprite = "item_card_phone_touch";
		img.pressedSprite = "item_card_phone_touch";
		spr = btn_CellPhone.GetComponentInChildren<UISprite>();
		spr.spriteName = "item_card_phone";
		btn_CellPhone.Find("ItemCount").gameObject.SetActive(true);
		
		// GRANEDE
		img = btn_Granede.GetComponent<UIImageButton>();
		img.normalSprite = "item_card_bomb";
		img.hoverSprite = "item_card_bomb_touch";
		img.pressedSprite = "item_card_bomb_touch";
		spr = btn_Granede.GetComponentInChildren<UISprite>();
		spr.spriteName = "item_card_bomb";
		btn_Granede.Find("ItemCount").gameObject.SetActive(true);
		
		// MAGNETIC
		img = btn_Magnetic.GetComponent<UIImageButton>();
		img.normalSprite = "item_card_magnetic";
		img.hoverSprite = "item_card_magnetic_touch";
		img.pressedSprite = "item_card_magnetic_touch";
		spr = btn_Magnetic.GetComponentInChildren<UISprite>();
		spr.spriteName = "item_card_magnetic";
		btn_Magnetic.Find("ItemCount").gameObject.SetActive(true);
		
		// MASTER KEY
		img = btn_MasterKey.GetComponent<UIImageButton>();
		img.normalSprite = "item_card_key";
		img.hoverSprite = "item_card_key_touch";
		img.pressedSprite = "item_card_key_touch";
		spr = btn_MasterKey.GetComponentInChildren<UISprite>();
		spr.spriteName = "item_card_key";
		btn_MasterKey.Find("ItemCount").gameObject.SetActive(true);
		
		// REMOTE GEAR
		light_Remote.gameObject.SetActive(true);
		img = btn_Remote.GetComponent<UIImageButton>();
		img.normalSprite = "item_card_remote";
		img.hoverSprite = "item_card_remote_touch";
		img.pressedSprite = "item_card_remote_touch";
		spr = btn_Remote.GetComponentInChildren<UISprite>();
		spr.spriteName = "item_card_remote";
		btn_Remote.Find("ItemCount").gameObject.SetActive(true);
		
		// TREASURE COMPASS
		light_Compass.gameObject.SetActive(true);
		img = btn_Compass.GetComponent<UIImageButton>();
		img.normalSprite = "item_card_compass";
		img.hoverSprite = "item_card_compass_touch";
		img.pressedSprite = "item_card_compass_touch";
		spr = btn_Compass.GetComponentInChildren<UISprite>();
		spr.spriteName = "item_card_compass";
		btn_Compass.Find("ItemCount").gameObject.SetActive(true);
		
		// TREASURE REMOVER
		light_Remover.gameObject.SetActive(true);
		img = btn_Remover.GetComponent<UIImageButton>();
		img.normalSprite = "item_card_remover";
		img.hoverSprite = "item_card_remover_touch";
		img.pressedSprite = "item_card_remover_touch";
		spr = btn_Remover.GetComponentInChildren<UISprite>();
		spr.spriteName = "item_card_remover";
		btn_Remover.Find("ItemCount").gameObject.SetActive(true);
		
		// when main menu...
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			// Tutorial buttons exist only in the main-menu hierarchy.
			btn_Remote.Find("TutorialButton").gameObject.SetActive(true);
			btn_BlessingPowder.Find("TutorialButton").gameObject.SetActive(true);
			btn_Magnetic.Find("TutorialButton").gameObject.SetActive(true);
			btn_CellPhone.Find("TutorialButton").gameObject.SetActive(true);
			btn_Granede.Find("TutorialButton").gameObject.SetActive(true);
			btn_MasterKey.Find("TutorialButton").gameObject.SetActive(true);
			btn_Compass.Find("TutorialButton").gameObject.SetActive(true);
			btn_Remover.Find("TutorialButton").gameObject.SetActive(true);
		}
		
		// DISCOUNT
		IAPManager iap = IAPManager.GetInstance;
		// A package's discount is its two single-item prices minus the package price: items at 300
		// and 200 with the package at 400 show 100. A package priced above its parts shows a
		// negative number.
		int value = iap.GetItemPrice(IAPItem.Masterkey) + iap.GetItemPrice(IAPItem.Phone) - iap.GetIAPGoodsPrice(IAPGoods.Package_IapItem1);
		discount_Package1.text = value.ToString();
		
		value = iap.GetItemPrice(IAPItem.RemoteGear) + iap.GetItemPrice(IAPItem.Bomb) - iap.GetIAPGoodsPrice(IAPGoods.Package_IapItem2);
		discount_Package2.text = value.ToString();
		
		value = iap.GetItemPrice(IAPItem.Bless) + iap.GetItemPrice(IAPItem.Magnetic) - iap.GetIAPGoodsPrice(IAPGoods.Package_IapItem3);
		discount_Package3.text = value.ToString();
		
		value = iap.GetItemPrice(IAPItem.Compass) + iap.GetItemPrice(IAPItem.Remover) - iap.GetIAPGoodsPrice(IAPGoods.Package_IapItem4);
		discount_Package4.text = value.ToString();
	}
	
	// if the user can't buy the steps..
	private void SetItemLockImg(Transform itemBtn) {
		// Switches a card to the lock art and hides its count, and in the main menu its tutorial
		// button too; SetItemList sets these back.
		UIImageButton img = itemBtn.GetComponent<UIImageButton>();
		img.normalSprite = "card_lock";
		img.hoverSprite = "card_lock_touch";
		img.pressedSprite = "card_lock_touch";
		UISprite spr = itemBtn.GetComponentInChildren<UISprite>();
		spr.spriteName = "card_lock";
		itemBtn.Find("ItemCount").gameObject.SetActive(false);
		
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			itemBtn.Find("TutorialButton").gameObject.SetActive(false);
		}
	}

	// make the itemList scroll
	private void ScrollItems() {
		// Item and text scrolling exclude each other through the scroll flags.
		if(scrollText) {
			return;
		}
		
		// The pointer is projected through the UI camera, and the point 10 units behind the ray
		// origin serves as its world position, both for the area test and for the drag deltas.
		Ray _ray = uiCamera.ScreenPointToRay(Input.mousePosition);
		// Nested bounds test: x must be below the LU anchor and above the RD anchor, and y below
		// LU and above RD. Any failed test eases the list back instead of dragging it.
		if(_ray.GetPoint(-10f).x < itemAnchorLU.position.x) {
			if(_ray.GetPoint(-10f).x > itemAnchorRD.position.x) {
				if(_ray.GetPoint(-10f).y < itemAnchorLU.position.y) {
					if(_ray.GetPoint(-10f).y > itemAnchorRD.position.y) {
						// PC
						if(!touchDevice) {
							SwipeOnPC(_ray.GetPoint(-10f));
						}
						else {
							Swiping(_ray.GetPoint(-10f));
						}
					}
					else {
						ListPositionBack();
					}
				}
				else {
					ListPositionBack();
				}
			}
			else {
				ListPositionBack();
			}
		}
		else {
			ListPositionBack();
		}
	}
	
	// make the text-box scroll
	private void ScrollText() {
		if(scrollItem) {
			return;
		}
		
		// Same projection and area test as ScrollItems, against the text anchors. Inside the area
		// only the touch-based VerticalSwiping runs.
		Ray _ray = uiCamera.ScreenPointToRay(Input.mousePosition);
		
		if(_ray.GetPoint(-10f).x < textAnchorLU.position.x) {
			if(_ray.GetPoint(-10f).x > textAnchorRD.position.x) {
				if(_ray.GetPoint(-10f).y < textAnchorLU.position.y) {
					if(_ray.GetPoint(-10f).y > textAnchorRD.position.y) {
						VerticalSwiping(_ray.GetPoint(-10f));
					}
					else {
						TextPositionBack();
					}
				}
				else {
					TextPositionBack();
				}
			}
			else {
				TextPositionBack();
			}
		}
		else {
			TextPositionBack();
		}
	}
	
	// when the button is pushed..
	private void LightUpButton(IAPGoods itemType) {
		// All twelve highlights are cleared first, so at most one stays lit. NONE, or any value
		// without a case, leaves all of them off.
		light_Remote.gameObject.SetActive(false);
		light_CellPhone.gameObject.SetActive(false);
		light_BlessingPowder.gameObject.SetActive(false);
		light_Granede.gameObject.SetActive(false);
		light_Magnetic.gameObject.SetActive(false);
		light_MasterKey.gameObject.SetActive(false);
		light_Compass.gameObject.SetActive(false);
		light_Remover.gameObject.SetActive(false);
		light_Package1.gameObject.SetActive(false);
		light_Package2.gameObject.SetActive(false);
		light_Package3.gameObject.SetActive(false);
		light_Package4.gameObject.SetActive(false);
		
		switch(itemType) {
		case IAPGoods.Item_RemoteGear:
			if(!light_Remote.gameObject.activeSelf) {
				light_Remote.gameObject.SetActive(true);
			}
			break;
		case IAPGoods.Item_Phone:
			if(!light_CellPhone.gameObject.activeSelf) {
				light_CellPhone.gameObject.SetActive(true);
			}
			break;
		case IAPGoods.Item_Masterkey:
			if(!light_MasterKey.gameObject.activeSelf) {
				light_MasterKey.gameObject.SetActive(true);
			}
			break;
		case IAPGoods.Item_Bless:
			if(!light_BlessingPowder.gameObject.activeSelf) {
				light_BlessingPowder.gameObject.SetActive(true);
			}
			break;
		case IAPGoods.Item_Bomb:
			if(!light_Granede.gameObject.activeSelf) {
				light_Granede.gameObject.SetActive(true);
			}
			break;
		case IAPGoods.Item_Magnetic:
			if(!light_Magnetic.gameObject.activeSelf) {
				light_Magnetic.gameObject.SetActive(true);
			}
			break;
		case IAPGoods.Item_Compass:
			if(!light_Compass.gameObject.activeSelf) {
				light_Compass.gameObject.SetActive(true);
			}
			break;
		case IAPGoods.Item_Remover:
			if(!light_Remover.gameObject.activeSelf) {
				light_Remover.gameObject.SetActive(true);
			}
			break;
		case IAPGoods.Package_IapItem1:
			if(!light_Package1.gameObject.activeSelf) {
				light_Package1.gameObject.SetActive(true);
			}
			break;
		case IAPGoods.Package_IapItem2:
			if(!light_Package2.gameObject.activeSelf) {
				light_Package2.gameObject.SetActive(true);
			}
			break;
		case IAPGoods.Package_IapItem3:
			if(!light_Package3.gameObject.activeSelf) {
				light_Package3.gameObject.SetActive(true);
			}
			break;
		case IAPGoods.Package_IapItem4:
			if(!light_Package4.gameObject.activeSelf) {
				light_Package4.gameObject.SetActive(true);
			}
			break;
		}
	}
	
	// then the description of item will be displayed..
	public void SetItemFocus(IAPGoods setItem) {
		// Maps the goods to a MAINMENU text index: 2 to 9 for single items and 51 to 54 for
		// packages. NONE and any unlisted value fall back to 2, the same text as the phone.
		int dialogBoxNum = 0;
		switch(setItem) {
		case IAPGoods.Item_Phone:
		case IAPGoods.NONE:
			dialogBoxNum = 2;
			break;
		case IAPGoods.Item_RemoteGear:
			dialogBoxNum = 3;
			break;
		case IAPGoods.Item_Magnetic:
			dialogBoxNum = 4;
			break;
		case IAPGoods.Item_Masterkey:
			dialogBoxNum = 5;
			break;
		case IAPGoods.Item_Bomb:
			dialogBoxNum = 6;
			break;
		case IAPGoods.Item_Bless:
			dialogBoxNum = 7;
			break;
		case IAPGoods.Item_Compass:
			dialogBoxNum = 8;
			break;
		case IAPGoods.Item_Remover:
			dialogBoxNum = 9;
			break;
		case IAPGoods.Package_IapItem1:
			dialogBoxNum = 51;
			break;
		case IAPGoods.Package_IapItem2:
			dialogBoxNum = 52;
			break;
		case IAPGoods.Package_IapItem3:
			dialogBoxNum = 53;
			break;
		case IAPGoods.Package_IapItem4:
			dialogBoxNum = 54;
			break;
		default:
			dialogBoxNum = 2;
			break;
		}
		// Stored before the text, price and highlight are set, because the price and highlight
		// read selectedItem.
		selectedItem = setItem;
								
		GameContext gc = GameContext.GetInstance;
		dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.MAINMENU, dialogBoxNum);
		IAPManager iap = IAPManager.GetInstance;
		// Shows the unit price; a purchase or a quantity change later replaces it with unit price
		// times quantity.
		itemPrice.text = iap.GetIAPGoodsPrice(selectedItem).ToString();
		
		LightUpButton(selectedItem);
	}
	
	// when Shop called, which button is selected?
	public void SetInitItem(IAPItem state) {
		// Opens the shop on a given item by running that item's click handler. The handler's swipe
		// and popup guards still apply and can leave the previous selection in place. NoItem and
		// unlisted values select nothing.
		switch(state) {
		case IAPItem.Bless:
			ClickBlessingPowder();
			break;
		case IAPItem.Bomb:
			ClickGranede();
			break;
		case IAPItem.Magnetic:
			ClickMagnetic();
			break;
		case IAPItem.Masterkey:
			ClickMasterKey();
			break;
		case IAPItem.Phone:
			ClickCellPhone();
			break;
		case IAPItem.RemoteGear:
			ClickRemote();
			break;
		case IAPItem.Compass:
			ClickCompass();
			break;
		case IAPItem.Remover:
			ClickRemover();
			break;
		}
	}
	
	// after tutorial bonus button is used, change the color
	public void ClearedTutorial() {
		// For each of the eight items, a cleared tutorial bonus switches the tutorial button to
		// the off art and greys its label to 150/255 (about 0.59) per channel; otherwise the
		// normal art is set. It reads the tuto_ labels, which exist only in the main menu.
		UIImageButton btn;
		SaveDataManager sdm = SaveDataManager.GetInstance;
		
		if(sdm.GetTutorialBonusClear(IAPItem.Bless)) {
			btn = btn_BlessingPowder.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_offbtn";
			btn.pressedSprite = "cardTutorial_offbtn_touch";
			btn.hoverSprite = "cardTutorial_offbtn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_offbtn";
			tuto_BlessingPowder.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
		}
		else {
			btn = btn_BlessingPowder.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_btn";
			btn.pressedSprite = "cardTutorial_btn_touch";
			btn.hoverSprite = "cardTutorial_btn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_btn";
		}
		
		if(sdm.GetTutorialBonusClear(IAPItem.Bomb)) {
			btn = btn_Granede.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_offbtn";
			btn.pressedSprite = "cardTutorial_offbtn_touch";
			btn.hoverSprite = "cardTutorial_offbtn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_offbtn";
			tuto_Granede.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
		}
		else {
			btn = btn_Granede.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_btn";
			btn.pressedSprite = "cardTutorial_btn_touch";
			btn.hoverSprite = "cardTutorial_btn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_btn";
		}
		
		if(sdm.GetTutorialBonusClear(IAPItem.Magnetic)) {
			btn = btn_Magnetic.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_offbtn";
			btn.pressedSprite = "cardTutorial_offbtn_touch";
			btn.hoverSprite = "cardTutorial_offbtn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_offbtn";
			tuto_Magnetic.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
		}
		else {
			btn = btn_Magnetic.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_btn";
			btn.pressedSprite = "cardTutorial_btn_touch";
			btn.hoverSprite = "cardTutorial_btn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_btn";
		}
		
		if(sdm.GetTutorialBonusClear(IAPItem.Masterkey)) {
			btn = btn_MasterKey.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_offbtn";
			btn.pressedSprite = "cardTutorial_offbtn_touch";
			btn.hoverSprite = "cardTutorial_offbtn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_offbtn";
			tuto_MasterKey.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
		}
		else {
			btn = btn_MasterKey.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_btn";
			btn.pressedSprite = "cardTutorial_btn_touch";
			btn.hoverSprite = "cardTutorial_btn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_btn";
		}
		
		if(sdm.GetTutorialBonusClear(IAPItem.Phone)) {
			btn = btn_CellPhone.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_offbtn";
			btn.pressedSprite = "cardTutorial_offbtn_touch";
			btn.hoverSprite = "cardTutorial_offbtn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_offbtn";
			tuto_CellPhone.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
		}
		else {
			btn = btn_CellPhone.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_btn";
			btn.pressedSprite = "cardTutorial_btn_touch";
			btn.hoverSprite = "cardTutorial_btn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_btn";
		}
		
		if(sdm.GetTutorialBonusClear(IAPItem.RemoteGear)) {
			btn = btn_Remote.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_offbtn";
			btn.pressedSprite = "cardTutorial_offbtn_touch";
			btn.hoverSprite = "cardTutorial_offbtn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_offbtn";
			tuto_Remote.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
		}
		else {
			btn = btn_Remote.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_btn";
			btn.pressedSprite = "cardTutorial_btn_touch";
			btn.hoverSprite = "cardTutorial_btn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_btn";
		}
		
		if(sdm.GetTutorialBonusClear(IAPItem.Compass)) {
			btn = btn_Compass.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_offbtn";
			btn.pressedSprite = "cardTutorial_offbtn_touch";
			btn.hoverSprite = "cardTutorial_offbtn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_offbtn";
			tuto_Compass.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
		}
		else {
			btn = btn_Compass.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_btn";
			btn.pressedSprite = "cardTutorial_btn_touch";
			btn.hoverSprite = "cardTutorial_btn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_btn";
		}
		
		if(sdm.GetTutorialBonusClear(IAPItem.Remover)) {
			btn = btn_Remover.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_offbtn";
			btn.pressedSprite = "cardTutorial_offbtn_touch";
			btn.hoverSprite = "cardTutorial_offbtn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_offbtn";
			tuto_Remover.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
		}
		else {
			btn = btn_Remover.Find("TutorialButton").GetComponent<UIImageButton>();
			btn.normalSprite = "cardTutorial_btn";
			btn.pressedSprite = "cardTutorial_btn_touch";
			btn.hoverSprite = "cardTutorial_btn_touch";
			btn.transform.Find("TutorialSprite").GetComponent<UISprite>().spriteName = "cardTutorial_btn";
		}
		
		btn = null;
	}
	
	/// <summary>
	/// Marks one item's tutorial button: it shows that card's new badge with a centred pivot and
	/// starts the pulsing color coroutine on the button sprite. The pulse runs until ClickTutorial
	/// or OnDisable clears tutorialHighlight.
	/// </summary>
	public void TutorialHighlighted(IAPItem state) {
		UISprite sprite = null;
		tutorialHighlight = true;
		
		switch(state) {
		case IAPItem.Bless:
			sprite = btn_BlessingPowder.Find("TutorialButton/TutorialSprite").GetComponent<UISprite>();
			new_BlessingPowder.SetActive(true);
			new_BlessingPowder.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			break;
		case IAPItem.Bomb:
			sprite = btn_Granede.Find("TutorialButton/TutorialSprite").GetComponent<UISprite>();
			new_Granede.SetActive(true);
			new_Granede.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			break;
		case IAPItem.Magnetic:
			sprite = btn_Magnetic.Find("TutorialButton/TutorialSprite").GetComponent<UISprite>();
			new_Magnetic.SetActive(true);
			new_Magnetic.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			break;
		case IAPItem.Masterkey:
			sprite = btn_MasterKey.Find("TutorialButton/TutorialSprite").GetComponent<UISprite>();
			new_MasterKey.SetActive(true);
			new_MasterKey.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			break;
		case IAPItem.Phone:
			sprite = btn_CellPhone.Find("TutorialButton/TutorialSprite").GetComponent<UISprite>();
			new_CellPhone.SetActive(true);
			new_CellPhone.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			break;
		case IAPItem.RemoteGear:
			sprite = btn_Remote.Find("TutorialButton/TutorialSprite").GetComponent<UISprite>();
			new_Remote.SetActive(true);
			new_Remote.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			break;
		case IAPItem.Compass:
			sprite = btn_Compass.Find("TutorialButton/TutorialSprite").GetComponent<UISprite>();
			new_Compass.SetActive(true);
			new_Compass.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			break;
		case IAPItem.Remover:
			sprite = btn_Remover.Find("TutorialButton/TutorialSprite").GetComponent<UISprite>();
			new_Remover.SetActive(true);
			new_Remover.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			break;
		default:
			break;
		}
		
		StartCoroutine(TutorialColorChange(sprite));
	}
	
	// change the tutorial sprite color back and forth while highlighted
	private IEnumerator TutorialColorChange(UISprite target) {
		// Waits one frame before the first color change.
		yield return null;
		
		bool countUp = true;
		// Per-frame steps: green falls by 0.35/255 and blue by 1.33/255. From white, both reach
		// 220/255 and 122/255 after about 100 frames (35 / 0.35 and 133 / 1.33), and the way back
		// up takes about as long.
		float greenChange = (0.35f / 255f) / 1f;
		float blueChange = (1.33f / 255f) / 1f;
		
		while(tutorialHighlight) {
			// countUp
			if(countUp) {
				// Direction flips only when both channels have reached the lower bound. The color
				// is then set to exactly 220/255 and 122/255, and the loop re-checks without
				// yielding, so that same frame takes the first step back up.
				if(target.color.g <= 220f / 255f) {
					if(target.color.b <= 122f / 255f) {
						countUp = false;
						target.color = new Color(target.color.r, 220f / 255f, 122f / 255f, target.color.a);
						continue;
					}
				}
				target.color = new Color(target.color.r, target.color.g - greenChange, target.color.b - blueChange, target.color.a);
				
			}
			// countDown
			else {
				// At the top, green and blue must both reach 1 before the color is set to opaque
				// white and the pulse heads down again.
				if(target.color.g >= 1f) {
					if(target.color.b >= 1f) {
						countUp = true;
						target.color = new Color(1f, 1f, 1f, 1f);
						continue;
					}
				}
				target.color = new Color(target.color.r, target.color.g + greenChange, target.color.b + blueChange, target.color.a);
			}
			
			yield return null;
		}
		
		// Sets plain white once the highlight flag is cleared.
		target.color = new Color(1f, 1f, 1f, 1f);
	}
	
	// Only in case not enough sum...
	private void BuyEnable(bool onoff, bool init = true) {
		// Sets the buy button art and collider together; with the collider off the button cannot
		// be clicked. With init true, the quantity is also reset to 1 or 0 through
		// InitQuantityBox. ControlQuantity passes false to keep the count it has just changed.
		if(onoff) {	// When Possible
			buyImg.normalSprite = "purchase_button";
			buyImg.hoverSprite = "purchase_button_on";
			buyImg.pressedSprite = "purchase_button_on";
			buySpr.spriteName = "purchase_button";
		}
		else {		// When NOT Possible
			buyImg.normalSprite = "purchase_button_off";
			buyImg.hoverSprite = "purchase_button_off";
			buyImg.pressedSprite = "purchase_button_off";
			buySpr.spriteName = "purchase_button_off";
		}
		if(init) {
			InitQuantityBox(onoff);
		}
		
		// The collider, not the sprite, is what stops clicks on a disabled button.
		buyButton.collider.enabled= onoff;
	}

	// under-construction
	public void QuantiControlEnable(bool onoff) {
		// Shows or hides the whole quantity widget.
		quantityController.SetActive(onoff);
	}
	
	// to tutorial of that item..
	private void LoadStage() {
		// Points the loading scene at the tutorial and loads the Loading scene; the GameContext
		// stage fields must be set before this runs.
		LoadingSceneAni.nextLoadScene = LoadingSceneAni.LoadScene.TUTORIAL;
		Application.LoadLevel("Loading");
	}
	
	// when button is clicked
	// Package
	private void ClickPackage(GameObject btn) {
		// Same notice and popup guard as the other click handlers; the GameObject argument
		// identifies the package by its name.
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
				return;
			}
		}
		else {
			if(popupMessage.GetPopupActivate()) {
				return;
			}
		}
		
		IAPManager iap = IAPManager.GetInstance;
		// Reset first so that an unrecognised button name leaves NONE, which ClickItemBuy treats
		// as nothing to buy.
		selectedItem = IAPGoods.NONE;
		SaveDataManager sdm = SaveDataManager.GetInstance;
		
		switch(btn.name) {
		case "Package1":
			selectedItem = IAPGoods.Package_IapItem1;
			// A package is blocked when either of its two items is already at the cap of 99.
			if(sdm.GetIapItemCount(IAPItem.Masterkey) >= 99 || sdm.GetIapItemCount(IAPItem.Phone) >= 99) {
				BuyEnable(false);
			}
			else {
				BuyEnable(true);
			}
			break;
		case "Package2":
			selectedItem = IAPGoods.Package_IapItem2;
			if(sdm.GetIapItemCount(IAPItem.RemoteGear) >= 99 || sdm.GetIapItemCount(IAPItem.Bomb) >= 99) {
				BuyEnable(false);
			}
			else {
				BuyEnable(true);
			}
			break;
		case "Package3":
			selectedItem = IAPGoods.Package_IapItem3;
			if(sdm.GetIapItemCount(IAPItem.Bless) >= 99 || sdm.GetIapItemCount(IAPItem.Magnetic) >= 99) {
				BuyEnable(false);
			}
			else {
				BuyEnable(true);
			}
			break;
		case "Package4":
			selectedItem = IAPGoods.Package_IapItem4;
			if(sdm.GetIapItemCount(IAPItem.Compass) >= 99 || sdm.GetIapItemCount(IAPItem.Remover) >= 99) {
				BuyEnable(false);
			}
			else {
				BuyEnable(true);
			}
			break;
		}
		
		LightUpButton(selectedItem);
		// SetItemFocus sets the description, unit price and highlight for the chosen package.
		SetItemFocus(selectedItem);
		// set Price
		itemPrice.text = iap.GetIAPGoodsPrice(selectedItem).ToString();
	}
	
	// CellPhone
	private void ClickCellPhone() {
		// Releasing a swipe over a card must not count as a click, hence the enableSwipe return.
		if(enableSwipe) {
			return;
		}
		
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
				return;
			}
		}
		else {
			if(popupMessage.GetPopupActivate()) {
				return;
			}
		}
		
		SaveDataManager sdm = SaveDataManager.GetInstance;
		// The focus changes even when the item is capped; only the buy button is disabled in that
		// case.
		SetItemFocus(IAPGoods.Item_Phone);
		if(sdm.GetIapItemCount(IAPItem.Phone) >= 99) {
			BuyEnable(false);
		}
		else {
			BuyEnable(true);
		}
	}
	
	// Remote Gear
	private void ClickRemote() {
		if(enableSwipe) {
			return;
		}
		
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
				return;
			}
		}
		else {
			if(popupMessage.GetPopupActivate()) {
				return;
			}
		}
		
		SaveDataManager sdm = SaveDataManager.GetInstance;
		// Same flow as ClickCellPhone: guard, focus, then the buy button state from the Remote
		// Gear count.
		SetItemFocus(IAPGoods.Item_RemoteGear);
		if(sdm.GetIapItemCount(IAPItem.RemoteGear) >= 99) {
			BuyEnable(false);
		}
		else {
			BuyEnable(true);
		}
	}

	// Magnetic
	private void ClickMagnetic() {
		if(enableSwipe) {
			return;
		}
		
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
				return;
			}
		}
		else {
			if(popupMessage.GetPopupActivate()) {
				return;
			}
		}
		
		SaveDataManager sdm = SaveDataManager.GetInstance;
		// Same flow as ClickCellPhone, with the cap checked on the Magnetic count.
		SetItemFocus(IAPGoods.Item_Magnetic);
		
		if(sdm.GetIapItemCount(IAPItem.Magnetic) >= 99) {
			BuyEnable(false);
		}
		else {
			BuyEnable(true);
		}
	}
	
	// MasterKey
	private void ClickMasterKey() {
		if(enableSwipe) {
			return;
		}
		
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
				return;
			}
		}
		else {
			if(popupMessage.GetPopupActivate()) {
				return;
			}
		}
		
		SaveDataManager sdm = SaveDataManager.GetInstance;
		// Same flow as ClickCellPhone, with the cap checked on the Masterkey count.
		SetItemFocus(IAPGoods.Item_Masterkey);
		
		if(sdm.GetIapItemCount(IAPItem.Masterkey) >= 99) {
			BuyEnable(false);
		}
		else {
			BuyEnable(true);
		}
	}
	
	// Granede
	private void ClickGranede() {
		if(enableSwipe) {
			return;
		}
		
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
				return;
			}
		}
		else {
			if(popupMessage.GetPopupActivate()) {
				return;
			}
		}
		
		SaveDataManager sdm = SaveDataManager.GetInstance;
		// Same flow as ClickCellPhone; the Granede card maps to the Bomb goods and count.
		SetItemFocus(IAPGoods.Item_Bomb);
		
		if(sdm.GetIapItemCount(IAPItem.Bomb) >= 99) {
			BuyEnable(false);
		}
		else {
			BuyEnable(true);
		}
	}
	
	// Blessing Powder
	private void ClickBlessingPowder() {
		if(enableSwipe) {
			return;
		}
		
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
				return;
			}
		}
		else {
			if(popupMessage.GetPopupActivate()) {
				return;
			}
		}
		
		SaveDataManager sdm = SaveDataManager.GetInstance;
		// Same flow as ClickCellPhone; the Blessing Powder card maps to the Bless goods and count.
		SetItemFocus(IAPGoods.Item_Bless);
		
		if(sdm.GetIapItemCount(IAPItem.Bless) >= 99) {
			BuyEnable(false);
		}
		else {
			BuyEnable(true);
		}
	}
	
	// Compass
	private void ClickCompass() {
		if(enableSwipe) {
			return;
		}
		
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
				return;
			}
		}
		else {
			if(popupMessage.GetPopupActivate()) {
				return;
			}
		}
		
		SaveDataManager sdm = SaveDataManager.GetInstance;
		// Same flow as ClickCellPhone, with the cap checked on the Compass count.
		SetItemFocus(IAPGoods.Item_Compass);
		
		if(sdm.GetIapItemCount(IAPItem.Compass) >= 99) {
			BuyEnable(false);
		}
		else {
			BuyEnable(true);
		}
	}
	
	// Remover
	private void ClickRemover() {
		if(enableSwipe) {
			return;
		}
		
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
				return;
			}
		}
		else {
			if(popupMessage.GetPopupActivate()) {
				return;
			}
		}
		
		SaveDataManager sdm = SaveDataManager.GetInstance;
		// Same flow as ClickCellPhone, with the cap checked on the Remover count.
		SetItemFocus(IAPGoods.Item_Remover);
		
		if(sdm.GetIapItemCount(IAPItem.Remover) >= 99) {
			BuyEnable(false);
		}
		else {
			BuyEnable(true);
		}
	}

	// when tutorial button is pressed..
	private void ClickTutorial(GameObject btn) {
		// In the main menu, the tutorial stage is chosen from the name of the card above the
		// clicked button: ThemeLevel 99 plus a stageLevel from 1 to 8, so Compass gives 7. An
		// unlisted parent name keeps the previous stageLevel. Outside the main menu the handler
		// only clears the highlight, unless a popup is open.
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
				return;
			}
			
			GameContext gc = GameContext.GetInstance;
			gc.ThemeLevel = 99;						// Tutorial 
			switch(btn.transform.parent.name) {
			case "Remote":
				gc.stageLevel = 1;
				break;
			case "CellPhone":
				gc.stageLevel = 2;
				break;
			case "MasterKey":
				gc.stageLevel = 3;
				break;
			case "BlessingPowder":
				gc.stageLevel = 4;
				break;
			case "Granede":
				gc.stageLevel = 5;
				break;
			case "Magnetic":
				gc.stageLevel = 6;
				break;
			case "Compass":
				gc.stageLevel = 7;
				break;
			case "Remover":
				gc.stageLevel = 8;
				break;
			default:
				break;
			}
			
			// LoadStage starts the scene change, and the highlight flag below is still cleared in
			// this same call.
			LoadStage();
		}
		else {
			if(popupMessage.GetPopupActivate()) {
				return;
			}
			
			
		}
		
		tutorialHighlight = false;
	}
	
	// Buy the item!
	private void ClickItemBuy() {
		// Checks run in this order: nothing selected, cap reached (which also disables the
		// button), then notice or popup open. Only after all three pass is the confirmation shown
		// and the result coroutine started.
		if(selectedItem == IAPGoods.NONE) {
			return;
		}
		
		SaveDataManager sdm = SaveDataManager.GetInstance;
		// Values below Item_Error are the single items and are cast straight to IAPItem for the
		// count lookup. Larger values are packages, each checked against both of its items.
		if(selectedItem < IAPGoods.Item_Error) {
			if(sdm.GetIapItemCount((IAPItem)selectedItem) >= 99) {
				BuyEnable(false);
				return;
			}
		}
		else {
			if((selectedItem == IAPGoods.Package_IapItem1 && (sdm.GetIapItemCount(IAPItem.Masterkey) >= 99 || sdm.GetIapItemCount(IAPItem.Phone) >= 99)	||
				selectedItem == IAPGoods.Package_IapItem2 && (sdm.GetIapItemCount(IAPItem.RemoteGear) >= 99 || sdm.GetIapItemCount(IAPItem.Bomb) >= 99) 	||
				selectedItem == IAPGoods.Package_IapItem3 && (sdm.GetIapItemCount(IAPItem.Bless) >= 99 || sdm.GetIapItemCount(IAPItem.Magnetic) >= 99)	||
				selectedItem == IAPGoods.Package_IapItem4 && (sdm.GetIapItemCount(IAPItem.Compass) >= 99 || sdm.GetIapItemCount(IAPItem.Remover) >= 99))) {
				BuyEnable(false);
				return;
			}
		}
		
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
				return;
			}
		}
		else {
			if(popupMessage.GetPopupActivate()) {
				return;
			}
		}
		
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			cUIPanel.OpenCheckBuyNotice();
		}
		else {
			// Stage scenes reach the popup through a fresh lookup of ControlPanels instead of the
			// cached uiPM.
			GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>().popups.PopupCheckBuy();
		}
		
		StartCoroutine(BuyCheckProcess());
	}
	
	/// <summary>
	/// Polls GameContext each frame until the confirmation popup moves ItemBuyProcess off
	/// BUY_UNPROCESSED. BUY_OK attempts the purchase with the current quantity; any other result
	/// only resets the flag. The reset at the end lets the next purchase wait again.
	/// </summary>
	private IEnumerator BuyCheckProcess() {
		GameContext gc = GameContext.GetInstance;
		
		while(gc.ItemBuyProcess == BuyProcess.BUY_UNPROCESSED) {
			yield return null;
		}

		if(gc.ItemBuyProcess == BuyProcess.BUY_OK) {
			IAPManager iap = IAPManager.GetInstance;
			
			// A false return from BuyItem leads to the coin notice in the else branch.
			if(iap.BuyItem(selectedItem, quantity)) {
				IAPItem buyItem = (IAPItem)selectedItem;
				
				// update item count
				SetItemCount(buyItem);
				coinBoard.ResetCoinBoard();
				
				if(Application.loadedLevelName.StartsWith("MainMenu")) {
					cUIPanel.OpenConfirmBuyNotice();
				}
				else {
					GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>().popups.PopupConfirmBuy();
				}
				
				SaveDataManager sdm = SaveDataManager.GetInstance;
				// The cap is checked again after the purchase. BuyEnable then resets the quantity
				// to 1, or to 0 once the cap is reached.
				if(selectedItem < IAPGoods.Item_Error && sdm.GetIapItemCount(buyItem) >= 99) {
					BuyEnable(false, true);
				}
				else {
					if((selectedItem == IAPGoods.Package_IapItem1 && (sdm.GetIapItemCount(IAPItem.Masterkey) >= 99 || sdm.GetIapItemCount(IAPItem.Phone) >= 99)		||
						selectedItem == IAPGoods.Package_IapItem2 && (sdm.GetIapItemCount(IAPItem.RemoteGear) >= 99 || sdm.GetIapItemCount(IAPItem.Bomb) >= 99)		||
						selectedItem == IAPGoods.Package_IapItem3 && (sdm.GetIapItemCount(IAPItem.Bless) >= 99 || sdm.GetIapItemCount(IAPItem.Magnetic) >= 99)		||
						selectedItem == IAPGoods.Package_IapItem4 && (sdm.GetIapItemCount(IAPItem.Compass) >= 99 || sdm.GetIapItemCount(IAPItem.Remover) >= 99))) {
						BuyEnable(false, true);
					}
					else {
						BuyEnable(true);
					}
				}
				
				// The price is shown for the reset quantity: unit price times 1, or 0 when the cap
				// was reached.
				itemPrice.text = (iap.GetIAPGoodsPrice(selectedItem) * quantity).ToString();
				
			}
			else {
				// popupMessage is set only outside the main menu, so this null check chooses
				// between the stage and main-menu coin notices.
				if(popupMessage != null) {
					popupMessage.PopupCoinNotice(true);
				}
				else {
					cUIPanel.PopupCoinNotice(true);
					cUIPanel.buyCoinNotice.GetComponent<BuyCoinNotice>().CallByShop();
				}
			}
		}
		
		// Cleared whatever the outcome, so the next ClickItemBuy waits for a fresh answer.
		gc.ItemBuyProcess = BuyProcess.BUY_UNPROCESSED;
	}
	
	/// <summary>
	/// Writes owned counts as at least two digits, so 5 becomes "05" and 99 stays "99". A
	/// single-item value updates its own label; NoItem or any unlisted value updates all eight.
	/// </summary>
	private void SetItemCount(IAPItem stat) {
		SaveDataManager sdm = SaveDataManager.GetInstance;
		
		switch(stat) {
		case IAPItem.RemoteGear:
			count_Remote.text = sdm.GetIapItemCount(stat).ToString("00");
			break;
		case IAPItem.Bless:
			count_BlessingPowder.text = sdm.GetIapItemCount(stat).ToString("00");
			break;
		case IAPItem.Bomb:
			count_Granede.text = sdm.GetIapItemCount(stat).ToString("00");
			break;
		case IAPItem.Magnetic:
			count_Magnetic.text = sdm.GetIapItemCount(stat).ToString("00");
			break;
		case IAPItem.Masterkey:
			count_MasterKey.text = sdm.GetIapItemCount(stat).ToString("00");
			break;
		case IAPItem.Phone:
			count_CellPhone.text = sdm.GetIapItemCount(stat).ToString("00");
			break;
		case IAPItem.Compass:
			count_Compass.text = sdm.GetIapItemCount(stat).ToString("00");
			break;
		case IAPItem.Remover:
			count_Remover.text = sdm.GetIapItemCount(stat).ToString("00");
			break;
		case IAPItem.NoItem:
		default: 
			count_Remote.text = sdm.GetIapItemCount(IAPItem.RemoteGear).ToString("00");
			count_BlessingPowder.text = sdm.GetIapItemCount(IAPItem.Bless).ToString("00");
			count_Granede.text = sdm.GetIapItemCount(IAPItem.Bomb).ToString("00");
			count_Magnetic.text = sdm.GetIapItemCount(IAPItem.Magnetic).ToString("00");
			count_MasterKey.text = sdm.GetIapItemCount(IAPItem.Masterkey).ToString("00");
			count_CellPhone.text = sdm.GetIapItemCount(IAPItem.Phone).ToString("00");
			count_Compass.text = sdm.GetIapItemCount(IAPItem.Compass).ToString("00");
			count_Remover.text = sdm.GetIapItemCount(IAPItem.Remover).ToString("00");
			break;
		}
	}
	
	/// <summary>
	/// Quantity starts at 1 when buying is allowed and at 0 when it is not, and the box shows the
	/// same number.
	/// </summary>
	private void InitQuantityBox(bool available) {
		if(available) {
			quantity = 1;
		}
		else {
			quantity = 0;
		}
		
		quantityBox.text = quantity.ToString();
	}
	
	// control quantity amount..
	private void ControlQuantity(GameObject btn) {
		// Finds the owned amount that limits this selection: the item's own count, or for a
		// package the larger of its two counts. With Masterkey at 40 and Phone at 95, leftAmount
		// is 99 - 95 = 4, so Plus stops at 4. With nothing selected, leftAmount is 99.
		if(Application.loadedLevelName.StartsWith("MainMenu")) {
			if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
				return;
			}
		}
		else {
			if(popupMessage.GetPopupActivate()) {
				return;
			}
		}
		
		IAPManager iap = IAPManager.GetInstance;
		SaveDataManager sdm = SaveDataManager.GetInstance;
		
		int currentAmount = 0;
		switch(selectedItem) {
		case IAPGoods.Item_RemoteGear:
		case IAPGoods.Item_Phone:
		case IAPGoods.Item_Masterkey:
		case IAPGoods.Item_Bless:
		case IAPGoods.Item_Bomb:
		case IAPGoods.Item_Magnetic:
		case IAPGoods.Item_Compass:
		case IAPGoods.Item_Remover:
			currentAmount = sdm.GetIapItemCount((IAPItem)selectedItem);
			break;
		case IAPGoods.Package_IapItem1:
			currentAmount = sdm.GetIapItemCount(IAPItem.Masterkey);
			if(currentAmount < sdm.GetIapItemCount(IAPItem.Phone)) {
				currentAmount = sdm.GetIapItemCount(IAPItem.Phone);
			}
			break;
		case IAPGoods.Package_IapItem2:
			currentAmount = sdm.GetIapItemCount(IAPItem.RemoteGear);
			if(currentAmount < sdm.GetIapItemCount(IAPItem.Bomb)) {
				currentAmount = sdm.GetIapItemCount(IAPItem.Bomb);
			}
			break;
		case IAPGoods.Package_IapItem3:
			currentAmount = sdm.GetIapItemCount(IAPItem.Bless);
			if(currentAmount < sdm.GetIapItemCount(IAPItem.Magnetic)) {
				currentAmount = sdm.GetIapItemCount(IAPItem.Magnetic);
			}
			break;
		case IAPGoods.Package_IapItem4:
			currentAmount = sdm.GetIapItemCount(IAPItem.Compass);
			if(currentAmount < sdm.GetIapItemCount(IAPItem.Remover)) {
				currentAmount = sdm.GetIapItemCount(IAPItem.Remover);
			}
			break;
		default:
			break;
		}
		int leftAmount = 99 - currentAmount;
		
		Debug.Log(btn.name + " : " + quantity + " : " + leftAmount);
		switch(btn.name) {
		case "QuantityPlus":
			// Plus is allowed while quantity is below leftAmount, and Minus stops at 0.
			// QuantityPlus and QuantityMinus pick the action; any other button name only refreshes
			// the display.
			if((long)quantity < leftAmount) {
				quantity++;
			}
			break;
		case "QuantityMinus":
			if(quantity > 0) {
				quantity--;
			}
			break;
		}
		
		// At 0 buying is disabled, and through init the quantity is set to 0 again. Any positive
		// value keeps the button enabled without resetting the count.
		if(quantity <= 0) {
			BuyEnable(false);
		}
		else {
			BuyEnable(true, false);
		}
		
		// The total is unit price times quantity, so 120 * 3 shows 360.
		itemPrice.text = (iap.GetIAPGoodsPrice(selectedItem) * quantity).ToString();
		quantityBox.text = quantity.ToString();
	}
}
