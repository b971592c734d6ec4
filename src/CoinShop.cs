/*
 * Runs a coin purchase screen of seven coin rows, with names taken from IAPManager, plus a price
 * label, a description label and a buy label. OnEnable rebuilds every reference, decides whether
 * the promotion is on, and focuses row 1. Focusing a row, from OnEnable or ClickCoins, fills in
 * the price, lights that row and sets the bonus items. Each frame Update lets the pointer drag the
 * row list sideways, or the description text up and down, while the pointer is inside the matching
 * anchor box, then keeps each one within range. ClickCoinBuy turns the focused row's name into an
 * index and passes it, with bonuses while the promotion is on, to the coin board.
 */
using UnityEngine;

public class CoinShop : MonoBehaviour 
{

		private InGameUIPanelManager uiPM;
		private ControlUIPanel cUIPanel;
		private Camera uiCamera;
		private UILabel dialogBox;
		private Transform itemAnchorRD;
		private Transform itemAnchorLU;
		private Transform textAnchorRD;
		private Transform textAnchorLU;
		private Transform itemList;
		private UIAnimation ani_DialogBox;
		private UIAnimation ani_List;
		/// <summary>
		/// Turns pointer delta into list or text movement. It is negative because the delta is old
		/// minus new, so the sign flips back and the content follows the finger at 1.4 times its
		/// travel.
		/// </summary>
		private float themeMoveSpeed = -1.4f;
		private Vector3 touchOldPosition = Vector3.zero;
		private Vector3 touchDeltaPosition = Vector3.zero;
		/// <summary>
		/// Leftmost allowed local position of the coin list. ListPositionBack tweens the list here
		/// when a drag leaves it further left than x -350.
		/// </summary>
		private Vector3 targetPosition = new Vector3(-350f, 0f, 0f);
		/// <summary>
		/// Recomputed by TextPositionBack before each tween that pulls the description up to its
		/// lowest allowed spot, so the initial value is replaced before it is used.
		/// </summary>
		private Vector3 textLastPosition = new Vector3(-95f, 0f, 0f);
		/// <summary>
		/// Drag distance summed over frames and shared by horizontal and vertical dragging. Nothing
		/// moves until its magnitude passes 50 for the list or 0.2 for the text, and it returns to
		/// 0 when a drag that moved is released.
		/// </summary>
		private float totalMoveDistance;
		/// <summary>
		/// Set once the threshold is passed. Release resets the drag and snaps back only when this
		/// is true, so a plain tap leaves the list alone.
		/// </summary>
		private bool enableSwipe;
		private bool scrollItem;
		private bool scrollText;
		/************************************************************/
		private UILabel coin1;
		private UILabel coin2;
		private UILabel coin3;
		private UILabel coin4;
		private UILabel coin5;
		private UILabel coin6;
		private UILabel coin7;
		private UILabel coinPrice;
		public GameObject light_Coin1;
		public GameObject light_Coin2;
		public GameObject light_Coin3;	
		public GameObject light_Coin4;
		public GameObject light_Coin5;
		public GameObject light_Coin6;
		public GameObject light_Coin7;
		public GameObject hot_Coin1;
		public GameObject hot_Coin2;
		public GameObject hot_Coin3;
		public GameObject hot_Coin4;
		public GameObject hot_Coin5;
		public GameObject hot_Coin6;
		public GameObject hot_Coin7;
		public GameObject event_Coin1;
		public GameObject event_Coin2;
		public GameObject event_Coin3;
		public GameObject event_Coin4;
		public GameObject event_Coin5;
		public GameObject event_Coin6;
		public GameObject event_Coin7;
		public GameObject coinEvent1;
		public GameObject coinEvent2;
		private UILabel coinEvent1Box;
		private UILabel coinEvent2Box;	
		private UISprite coinEvent1Sprite;
		private UISprite coinEvent2Sprite;
		/// <summary>
		/// Parent of the lit highlight, a row named CoinN. ClickCoinBuy derives the purchase index
		/// from its name, so SetItemFocus must set it before any buy click.
		/// </summary>
		private GameObject selectedObject;
		
		private InGameCoinBoard gCoinBoard = null;
		private MainMenuCoinBoard mCoinBoard = null;
		/// <summary>
		/// Holds a MainMenuCoinBoard or an InGameCoinBoard depending on the scene, and every
		/// purchase goes through this shared CoinBoard reference.
		/// </summary>
		private CoinBoard coinBoard = null;
		private UILabel buyBox;		
	
		/// <summary>
		/// True only when the network is reachable and the saved event flag is on at enable time.
		/// It gates both the bonus items and which AddCoins overload is used.
		/// </summary>
		private bool event_promotion = false;		
		
		/// <summary>
		/// Struct fields, so SetIapItems changes them in place. They hold the bonus for the focused
		/// row and are passed to AddCoins while the promotion is on.
		/// </summary>
		private IapItemSet bonusItem1;	
		private IapItemSet bonusItem2;
		
		static private System.Collections.Generic.Dictionary<string, int> hf;
		
		
		/*************************************************/
    void OnEnable()
    {
			GalrarexWrapper.InAppStoreStart();
			GalrarexWrapper.SpendAllTapjoyPoint();
			
		    // Runs on each enable, so every lookup and label text is refreshed whenever the shop
		    // opens.
		    Initialization();
			// Reset before the check so a promotion from an earlier opening doesn't carry over.
			event_promotion = false;
		
			if(GameContext.GetInstance.IsNetWorkReachable() && SaveDataManager.GetInstance.GMS_IapEvent()){
				event_Coin5.SetActive(true);
				event_Coin6.SetActive(true);
				event_Coin7.SetActive(true);
				event_promotion = true;
			}	
		
			// Must come after the promotion check because SetEventItems reads event_promotion. It
			// also sets selectedObject, which ClickCoinBuy needs.
			SetItemFocus(1);
			
    }

	void Update()
	{
        // Both run every frame. ScrollItems returns early while scrollText is set, and ScrollText
        // while scrollItem is set.
        ScrollItems();
        ScrollText();

    }

  	void OnDisable()
    {
			// Paired with InAppStoreStart in OnEnable.
			GalrarexWrapper.InAppStoreEnd();
    }

		
		/// <summary> 초기화 </summary>
		void Initialization()
		{						
			// Each path below must exist. Find returns null for a missing object and the chained
			// GetComponent call then throws.
			GameContext game = GameContext.GetInstance;									
			
			UILabel head = GameObject.Find("CoinShopTitle").GetComponentInChildren<UILabel>();
			head.text = game.UIText.GetText(head.gameObject, UITextData.LIST.MAINMENU, 101);	

			coin1 = transform.Find("CoinDetails/CoinList/Coin1/CoinNumber").GetComponent<UILabel>();
			coin2 = transform.Find("CoinDetails/CoinList/Coin2/CoinNumber").GetComponent<UILabel>();
			coin3 = transform.Find("CoinDetails/CoinList/Coin3/CoinNumber").GetComponent<UILabel>();
			coin4 = transform.Find("CoinDetails/CoinList/Coin4/CoinNumber").GetComponent<UILabel>();
			coin5 = transform.Find("CoinDetails/CoinList/Coin5/CoinNumber").GetComponent<UILabel>();
			coin6 = transform.Find("CoinDetails/CoinList/Coin6/CoinNumber").GetComponent<UILabel>();
			coin7 = transform.Find("CoinDetails/CoinList/Coin7/CoinNumber").GetComponent<UILabel>();
			
			coinPrice = transform.Find("CoinDescription/CoinPrice/DialogBox").GetComponent<UILabel>();
			
			// The main menu and in-game scenes use different object names for the panel
			// controller, camera and coin board. Only one of cUIPanel and uiPM is set; cUIPanel
			// stays null in game, and the swipe methods use that to skip the scene-state test.
			if(Application.loadedLevelName.StartsWith("MainMenu"))
			{
				cUIPanel	= GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
				uiCamera  = GameObject.Find("UICamera").GetComponent<Camera>();
				coinBoard = GameObject.Find("CoinBoard").GetComponent<MainMenuCoinBoard>();
			}
			else
			{
				uiPM			= GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>();
				uiCamera  = GameObject.Find("UI/Camera").GetComponent<Camera>();
				coinBoard = GameObject.Find("InGameCoinBoard").GetComponent<InGameCoinBoard>();
			}
    	dialogBox = transform.Find("CoinDescription/DescriptionLabel/DialogBox").GetComponent<UILabel>();
			itemAnchorLU = transform.Find("CoinAnchorLU");
			itemAnchorRD = transform.Find("CoinAnchorRD");
			textAnchorLU = transform.Find("CoinDescription/DescriptionLabel/CoinTextAnchorLU");
			textAnchorRD = transform.Find("CoinDescription/DescriptionLabel/CoinTextAnchorRD");
			itemList = transform.Find("CoinDetails/CoinList");
			ani_List = itemList.GetComponent<UIAnimation>();
			ani_DialogBox = dialogBox.gameObject.GetComponent<UIAnimation>();	
			
			string itemName;
			string itemPrice;
			
			// Indexes 0 to 6 map to rows Coin1 to Coin7. Only the name is used here; SetItemFocus
			// shows the price later.
			IAPManager.GetInstance.GetCoinInfo(0,out itemName,out itemPrice);
			coin1.text = itemName;
			
			IAPManager.GetInstance.GetCoinInfo(1,out itemName,out itemPrice);
			coin2.text = itemName;
			
			IAPManager.GetInstance.GetCoinInfo(2,out itemName,out itemPrice);
			coin3.text = itemName;
			
			IAPManager.GetInstance.GetCoinInfo(3,out itemName,out itemPrice);
			coin4.text = itemName;
			
			IAPManager.GetInstance.GetCoinInfo(4,out itemName,out itemPrice);
			coin5.text = itemName;
			
			IAPManager.GetInstance.GetCoinInfo(5,out itemName,out itemPrice);
			coin6.text = itemName;
			
			IAPManager.GetInstance.GetCoinInfo(6,out itemName,out itemPrice);
			coin7.text = itemName;

			// Placeholder until SetItemFocus fills in the focused row's price.
			coinPrice.text = "0";
			
			dialogBox.text  = game.UIText.GetText(UITextData.LIST.MAINMENU, 801);
			
			buyBox = transform.Find("CoinDescription/CoinBuy/DialogBox").GetComponent<UILabel>();
			buyBox.text = game.UIText.GetText(UITextData.LIST.COMMON, 5);				
			
			coinEvent1Box = coinEvent1.transform.Find("DialogBox").GetComponent<UILabel>();
			coinEvent1Sprite = coinEvent1.transform.Find("Sprite").GetComponent<UISprite>();
			coinEvent2Box = coinEvent2.transform.Find("DialogBox").GetComponent<UILabel>();			
			coinEvent2Sprite = coinEvent2.transform.Find("Sprite").GetComponent<UISprite>();
			
			// Both bonus panels start hidden on every enable.
			coinEvent1.SetActive(false);
			coinEvent2.SetActive(false);

		}

		/////// Swipe! ///////	
		void SwipeOnPC(Vector3 pos)
		{
				// Mouse form of Swiping. Pressing the button records the anchor point, holding it
				// adds up the distance and moves the list, and releasing it snaps the list into
				// range.
				Vector3 touchPosition = Vector3.zero;
        touchPosition = pos;
        if (Input.GetMouseButtonDown(0))
        {
            touchOldPosition = touchPosition;
        }
        else if (Input.GetMouseButton(0))
        {
            // Until the threshold is passed the anchor stays at the press point, so each frame
            // adds the whole offset from it. After that the anchor moves every frame and only the
            // new step is added and applied. Example: anchor x 0 and pointer x -0.2 give delta 0.2
            // and a list move of -0.28.
            touchDeltaPosition = touchOldPosition - touchPosition;
            totalMoveDistance += touchDeltaPosition.x;

            if (cUIPanel != null)
            {
                // In the main menu the list moves only while the panel's scene state is SHOP; in
                // game there is no such check.
                if (Mathf.Abs(totalMoveDistance) > 50f && cUIPanel.GetSceneState() == ControlUIPanel.SceneState.SHOP)
                {
                    enableSwipe = true;
                    itemList.Translate(touchDeltaPosition.x * themeMoveSpeed, 0, 0);
                    touchOldPosition = touchPosition;
                }
            }
            else
            {
                if (Mathf.Abs(totalMoveDistance) > 50f)
                {
                    enableSwipe = true;
                    itemList.Translate(touchDeltaPosition.x * themeMoveSpeed, 0, 0);
                    touchOldPosition = touchPosition;
                }
            }
        }
        else if (Input.GetMouseButtonUp(0) && enableSwipe)
        {
            totalMoveDistance = 0f;
            enableSwipe = false;

            ListPositionBack();
        }			
		}

		void Swiping(Vector3 pos)
    {
        Vector3 touchPosition = Vector3.zero;        
        // Only single-touch input is handled; with two or more fingers nothing happens this frame.
        if (Input.touchCount == 1)
        {
            touchPosition = pos;                      
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                touchOldPosition = touchPosition;                
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
              

                touchDeltaPosition = touchOldPosition - touchPosition;
                                                                                                                       
                totalMoveDistance += touchDeltaPosition.x;

                if (cUIPanel != null)
                {
                    if (Mathf.Abs(totalMoveDistance) > 50f && cUIPanel.GetSceneState() == ControlUIPanel.SceneState.SHOP)
                    {
                        enableSwipe = true;
                        itemList.Translate(touchDeltaPosition.x * themeMoveSpeed, 0, 0);
                        touchOldPosition = touchPosition;
                    }
                }
                else
                {
                    if (Mathf.Abs(totalMoveDistance) > 50f)
                    {
                        enableSwipe = true;
                        itemList.Translate(touchDeltaPosition.x * themeMoveSpeed, 0, 0);
                        touchOldPosition = touchPosition;
                    }
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended && enableSwipe)
            {
                totalMoveDistance = 0f;
                enableSwipe = false;

                ListPositionBack();
            }
        }

    }

		void VerticalSwipeOnPC(Vector3 pos)
		{
			Vector3 touchPosition = Vector3.zero;		
			touchPosition = pos;
			if (Input.GetMouseButtonDown(0))
			{
				touchOldPosition = touchPosition;
			}
			else if (Input.GetMouseButton(0))
			{
				touchDeltaPosition = touchOldPosition - touchPosition;
				// Same flow as SwipeOnPC but on y, moving the description label. The threshold is
				// only 0.2, so the text scrolls almost at once.
				totalMoveDistance += touchDeltaPosition.y;

				if (cUIPanel != null)
				{
					if (Mathf.Abs(totalMoveDistance) > 0.2f && cUIPanel.GetSceneState() == ControlUIPanel.SceneState.SHOP)
					{
						enableSwipe = true;
						dialogBox.transform.Translate(0, touchDeltaPosition.y * themeMoveSpeed, 0);
						touchOldPosition = touchPosition;
					}
				}
				else
				{
					if (Mathf.Abs(totalMoveDistance) > 0.2f)
					{
						enableSwipe = true;
						dialogBox.transform.Translate(0, touchDeltaPosition.y * themeMoveSpeed, 0);
						touchOldPosition = touchPosition;
					}
				}
			}
			else if (Input.GetMouseButtonUp(0) && enableSwipe)
			{
				totalMoveDistance = 0f;
				enableSwipe = false;

				TextPositionBack();
			}			
		}
		
		void VerticalSwiping(Vector3 pos)
		{
			Vector3 touchPosition = Vector3.zero;        
			// Touch form of VerticalSwipeOnPC, also limited to one finger.
			if (Input.touchCount == 1)
			{
				touchPosition = pos;                      
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					touchOldPosition = touchPosition;                
				}
				else if (Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					touchDeltaPosition = touchOldPosition - touchPosition;                                                                                                                       
					totalMoveDistance += touchDeltaPosition.y;

					if (cUIPanel != null)
					{
						if (Mathf.Abs(totalMoveDistance) > 0.2f && cUIPanel.GetSceneState() == ControlUIPanel.SceneState.SHOP)
						{
							enableSwipe = true;
							dialogBox.transform.Translate(0, touchDeltaPosition.y * themeMoveSpeed, 0);
							touchOldPosition = touchPosition;
						}
					}
					else
					{
						if (Mathf.Abs(totalMoveDistance) > 0.2f)
						{
							enableSwipe = true;
							dialogBox.transform.Translate(0, touchDeltaPosition.y * themeMoveSpeed, 0);
							touchOldPosition = touchPosition;
						}
					}
				}
				else if (Input.GetTouch(0).phase == TouchPhase.Ended && enableSwipe)
				{
					totalMoveDistance = 0f;
					enableSwipe = false;

					TextPositionBack();
				}
			}		
		}

    void ListPositionBack()
    {
        // Keeps the list's x between targetPosition.x (-350) and its original x. Past the original
        // on the right it eases back, past -350 on the left it moves to -350, and inside that
        // range no tween starts.
        if (itemList.localPosition.x > ani_List.GetOrigianlPosition().x)
        {
						ani_List.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutQuint);
        }
        else if (itemList.localPosition.x < targetPosition.x)
        {
            ani_List.MoveUI(targetPosition, 0.5f, iTween.EaseType.easeInExpo, 0, string.Empty);
        }
				// Called on each frame the pointer is outside the list box, so this flag is
				// cleared then as well.
				scrollItem = false;
    }

		void TextPositionBack()
    {
        // Text that sits below its start position eases back up.
        if (dialogBox.transform.localPosition.y < ani_DialogBox.GetOrigianlPosition().y)
        {
						ani_DialogBox.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutQuint);
        }
        else if (dialogBox.transform.localPosition.y - dialogBox.relativeSize.y * dialogBox.transform.localScale.y > textAnchorRD.localPosition.y)
        {
            textLastPosition = new Vector3(dialogBox.transform.localPosition.x, textAnchorRD.localPosition.y + dialogBox.relativeSize.y * dialogBox.transform.localScale.y + 25f, 0f);
            ani_DialogBox.MoveUI(textLastPosition, 0.5f, iTween.EaseType.easeInExpo, 0, string.Empty);
        }
				scrollText = false;
    }

    void ScrollItems()
    {
				if(scrollText) return;
				
        // The UI camera ray for the pointer, taken 10 units behind its origin, gives the world
        // point that is tested against the anchors and handed to the drag handlers.
        Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);

        // The point counts as inside only when its x is below LU's x and above RD's x, and its y
        // is below LU's y and above RD's y.
        if (ray.GetPoint(-10f).x < itemAnchorLU.position.x)
        {
            if (ray.GetPoint(-10f).x > itemAnchorRD.position.x)
            {
                if (ray.GetPoint(-10f).y < itemAnchorLU.position.y)
                {
                    if (ray.GetPoint(-10f).y > itemAnchorRD.position.y)
                    {
                        if (GameContext.GetInstance.TouchDevice)
                        {
                            Swiping(ray.GetPoint(-10f));
                        }
                        else
                        {
                            SwipeOnPC(ray.GetPoint(-10f));
                        }
                        // Returning skips the snap-back, so the list isn't pulled while the
                        // pointer is over it.
                        return;
                    }
                }
            }
        }
        // Reached whenever the pointer is outside the box, so snap-back is requested on every such
        // frame.
        ListPositionBack();
    }
		
		void ScrollText()
    {
				if(scrollItem) return;
				
        Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				
        // Same box test against the text anchors: inside, the text is dragged; outside, it snaps
        // back.
        if (ray.GetPoint(-10f).x < textAnchorLU.position.x)
        {
            if (ray.GetPoint(-10f).x > textAnchorRD.position.x)
            {
                if (ray.GetPoint(-10f).y < textAnchorLU.position.y)
                {
                    if (ray.GetPoint(-10f).y > textAnchorRD.position.y)
                    {
                        if (GameContext.GetInstance.TouchDevice)
                        {
													VerticalSwiping(ray.GetPoint(-10f));
                        }
                        else
                        {
													VerticalSwipeOnPC(ray.GetPoint(-10f));
                        }
                        return;
                    }
                }
            }
        }
        TextPositionBack();
    }

		
		private void LightUpButton(int itemidx)
		{
			// Turns on exactly one of the seven highlights and records its parent as
			// selectedObject. If that highlight is already on nothing changes, and a value outside
			// 1 to 7 matches no case.
			switch(itemidx)
				{				
					case 1:						
					if(!light_Coin1.activeSelf)
					{
								light_Coin1.SetActive(true);
								light_Coin2.SetActive(false);
								light_Coin3.SetActive(false);
								light_Coin4.SetActive(false);
								light_Coin5.SetActive(false);
								light_Coin6.SetActive(false);
								light_Coin7.SetActive(false);				
								selectedObject = light_Coin1.transform.parent.gameObject;
					}
					break;
					
					case 2:
					if(!light_Coin2.activeSelf)
					{
								light_Coin1.SetActive(false);
								light_Coin2.SetActive(true);
								light_Coin3.SetActive(false);
								light_Coin4.SetActive(false);	
								light_Coin5.SetActive(false);
								light_Coin6.SetActive(false);
								light_Coin7.SetActive(false);				
								selectedObject = light_Coin2.transform.parent.gameObject;
					}
					break;
					
					case 3:
					if(!light_Coin3.activeSelf)
					{
								light_Coin1.SetActive(false);
								light_Coin2.SetActive(false);
								light_Coin3.SetActive(true);
								light_Coin4.SetActive(false);	
								light_Coin5.SetActive(false);
								light_Coin6.SetActive(false);
								light_Coin7.SetActive(false);				
								selectedObject = light_Coin3.transform.parent.gameObject;	
					}
					break;
					
					case 4:
					if(!light_Coin4.activeSelf)
					{
								light_Coin1.SetActive(false);
								light_Coin2.SetActive(false);
								light_Coin3.SetActive(false);
								light_Coin4.SetActive(true);
								light_Coin5.SetActive(false);
								light_Coin6.SetActive(false);
								light_Coin7.SetActive(false);				
								selectedObject = light_Coin4.transform.parent.gameObject;		
					}
					break;
					
					case 5:
					if(!light_Coin5.activeSelf)
					{
								light_Coin1.SetActive(false);
								light_Coin2.SetActive(false);
								light_Coin3.SetActive(false);
								light_Coin4.SetActive(false);
								light_Coin5.SetActive(true);
								light_Coin6.SetActive(false);
								light_Coin7.SetActive(false);				
								selectedObject = light_Coin5.transform.parent.gameObject;		
					}
					break;
					
					case 6:
					if(!light_Coin6.activeSelf)
					{
								light_Coin1.SetActive(false);
								light_Coin2.SetActive(false);
								light_Coin3.SetActive(false);
								light_Coin4.SetActive(false);
								light_Coin5.SetActive(false);
								light_Coin6.SetActive(true);
								light_Coin7.SetActive(false);				
								selectedObject = light_Coin6.transform.parent.gameObject;		
					}
					break;
					
					case 7:
					if(!light_Coin7.activeSelf)
					{
								light_Coin1.SetActive(false);
								light_Coin2.SetActive(false);
								light_Coin3.SetActive(false);
								light_Coin4.SetActive(false);
								light_Coin5.SetActive(false);
								light_Coin6.SetActive(false);
								light_Coin7.SetActive(true);				
								selectedObject = light_Coin7.transform.parent.gameObject;		
					}
					break;
			}
		}
		
	void SetItemFocus( int itemidx)
	{		
		// Rows are numbered from 1 but IAPManager indexes from 0, so row 5 reads entry 4.
		int normalIdx = itemidx -1;
				
		GameContext game = GameContext.GetInstance;	

		string itemName;
		string itemPrice;
		
		IAPManager.GetInstance.GetCoinInfo(normalIdx,out itemName,out itemPrice);
		coinPrice.text = itemPrice;

		// The description is reset to the same text entry on every focus.
		dialogBox.text  = game.UIText.GetText(dialogBox.gameObject, UITextData.LIST.MAINMENU, 801);

		LightUpButton(itemidx); 

		// Runs after LightUpButton on every focus change.
		SetEventItems(itemidx);
	}
	
	void ClickCoins(GameObject btn) 
	{
		// While a purchase is in progress the focus can't change, so selectedObject stays on the
		// row being bought.
		if(GameContext.GetInstance.iapCoinProcess)	return;

		// Button names Coin1 to Coin7 map to rows 1 to 7; any other name is ignored.
		switch(btn.name)
			{
				case "Coin1" : 
					SetItemFocus(1);
					break;
				case "Coin2" : 
					SetItemFocus(2);
					break;
				case "Coin3" : 
					SetItemFocus(3);
					break;					
				case "Coin4" :  
					SetItemFocus(4);
					break;
				case "Coin5" : 	
					SetItemFocus(5);
					break;
				case "Coin6" : 
					SetItemFocus(6);
					break;					
				case "Coin7" :  
					SetItemFocus(7);
					break;

			}
	}
	
	void ClickCoinBuy()
	{
		GameContext game = GameContext.GetInstance;
		if(game.iapCoinProcess)	return;


		// When offline, a network notice is shown through cUIPanel and iapCoinProcess stays false.
		if(!game.IsNetWorkReachable())
		{
			cUIPanel.PopupNetworkNotice();
			return;
		}	
		
		// Set before the purchase call. While it is true, both ClickCoins and this method return
		// at once.
		game.iapCoinProcess = true;	
		
		int itemIdx = 0;
		
		// Row Coin1 calls the wrapper's TapjoyShowOffers and keeps itemIdx at 0 for the call
		// below.
		if("Coin1" == selectedObject.name){
			GalrarexWrapper.TapjoyShowOffers();
		}
		else
		{								
			// Removes the four letters of "Coin" to get the row number: Coin5 gives 5, and minus 1
			// makes index 4.
			itemIdx = int.Parse(selectedObject.name.Remove(0,4)) - 1;
		}		
		// Bonus items are passed only during the promotion, holding what SetEventItems set for the
		// focused row.
		if(event_promotion){
			coinBoard.AddCoins(itemIdx,bonusItem1,bonusItem2);
		}else{
			coinBoard.AddCoins(itemIdx);
		}	
	}
	
	/// <summary>
	/// Only selections 5-7, the rows with promotion badges, set two bonus items with count 2 each; other rows clear both to NoItem
	/// with count 0. Called on every focus change, so the bonus always matches the focused row.
	/// </summary>
	void SetEventItems(int selected)
	{
		if(event_promotion)
		{
			switch(selected)
			{
				case 5 : 
					bonusItem1.SetIapItems(IAPItem.RemoteGear,2);
					bonusItem2.SetIapItems(IAPItem.Phone,2);
					break;
				case 6 : 
					bonusItem1.SetIapItems(IAPItem.Bless,2);
					bonusItem2.SetIapItems(IAPItem.Masterkey,2);
					break;
				case 7 :  
					bonusItem1.SetIapItems(IAPItem.Remover,2);
					bonusItem2.SetIapItems(IAPItem.Compass,2);
					break;
				default:
					bonusItem1.SetIapItems(IAPItem.NoItem,0);
					bonusItem2.SetIapItems(IAPItem.NoItem,0);
					break;				
			}
			// Pushes the chosen item and count to each bonus panel's CoinEvent component.
			coinEvent1.GetComponent<CoinEvent>().SetUI(bonusItem1.item,bonusItem1.count);
			coinEvent2.GetComponent<CoinEvent>().SetUI(bonusItem2.item,bonusItem2.count);
		}
	}
}

/// <summary>
/// Pairs an item with its count. As a struct its copies are independent, and calling SetIapItems on
/// a field such as bonusItem1 changes that field in place.
/// </summary>
public struct IapItemSet{
	public IAPItem item;
	public int count;
	public void SetIapItems(IAPItem setItem, int setCount){
		item = setItem;
		count = setCount;
	}
}
