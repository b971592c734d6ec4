/*
 * Shows a prompt offering to buy the theme selected in the game context, then sends the answer to
 * the in-app store or back to a playable theme. OnEnable fills the localized texts, sets the
 * NOTICE scene state and opens a store session, and OnDisable closes that session, so the session
 * lasts exactly as long as the prompt is shown. Clicks go through the shared UI button lock. The
 * No path and the success, fail and cancel callbacks all close through DisableNeedNotice(true),
 * which leaves the lock alone.
 */
using UnityEngine;

public class NeedNotice : MonoBehaviour {
	#region UI
	private ControlUIPanel cUIPanel;
	
	private UILabel dialogBox;
	private UILabel yesBox;
	private UILabel noBox;
	#endregion
	
	private ThemeSelect themeSelect;
	private MainMenuCoinBoard cBoard;
	
	private void Awake()
	{
		// GameObject.Find only returns active objects, so these three must be active in the scene
		// when this component wakes.
		cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
		themeSelect = GameObject.Find("Mansions").GetComponent<ThemeSelect>();
		cBoard = GameObject.Find("CoinBoard").GetComponent<MainMenuCoinBoard>();
	}
	
	private void OnEnable()
	{
		// The child labels are looked up on the first enable and reused afterwards.
		if(dialogBox == null)
		{
			dialogBox = transform.Find("DialogBox").GetComponent<UILabel>();
			yesBox = transform.Find("BuyYes/DialogBox").GetComponent<UILabel>();
			noBox = transform.Find("BuyNo/DialogBox").GetComponent<UILabel>();
		}
		GameContext _context = GameContext.GetInstance;
		cUIPanel.SetSceneState(ControlUIPanel.SceneState.NOTICE, true);
		// Hides the back button while the prompt is up; the No path and the success, fail and
		// cancel callbacks bring it back with MoveInBackBtn.
		cUIPanel.MoveOutBackBtn();
		dialogBox.text = _context.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP , 6);
		yesBox.text = _context.UIText.GetText(yesBox.gameObject, UITextData.LIST.COMMON,5);
		noBox.text = _context.UIText.GetText(noBox.gameObject, UITextData.LIST.COMMON,2);
		
		// The session opened here is ended in OnDisable.
		GalrarexWrapper.InAppStoreStart();
	}
	
	private void OnDisable()
	{
		cUIPanel.SetSceneState(ControlUIPanel.SceneState.THEME, true);
		GalrarexWrapper.InAppStoreEnd();
	}
	
	/// <summary>
	/// With internalCall false, as from the system back button, this honours the button lock: it
	/// does nothing if buttons are already disabled, and otherwise locks them for the close and
	/// unlocks them afterwards. Internal callers pass true, and ClickButton already holds the lock
	/// itself.
	/// </summary>
	public void DisableNeedNotice(bool internalCall = false)
	{
		GameContext _context = GameContext.GetInstance;
		if(!internalCall)
		{
			if(!_context.UIButtonController.ButtonEnabled)
				return;
			_context.UIButtonController.SetButtonEnabled(false,false,1);	
		}
			
		cUIPanel.SetSceneState(ControlUIPanel.SceneState.THEME, true);
		// Deactivating runs OnDisable, which ends the store session.
		gameObject.SetActive(false);	
		if(!internalCall)
			_context.UIButtonController.SetButtonEnabled(true,false,1);	
	}
	
	#region CallByAndroidSystemBackButton
	public void CallByAndroidSystemBack()
	{
		DisableNeedNotice();
	}
	#endregion
	#region ClickButton
	private void ClickButton(GameObject btn)
	{
		SaveDataManager data = SaveDataManager.GetInstance;
		GameContext _context = GameContext.GetInstance;
		IAPManager IM = IAPManager.GetInstance;
		
		// Ignores the click while another UI action holds the lock; the lock is released at the
		// end whichever branch runs.
		if(!_context.UIButtonController.ButtonEnabled)
			return;
		_context.UIButtonController.SetButtonEnabled(false,false,1);
		
		// Dispatch is by the clicked object's name; any other name only locks and unlocks the
		// buttons.
		switch(btn.name)
		{
		case "BuyYes":
			if(_context.IsNetWorkReachable())
			{
				// Theme levels 2, 3 and 4 each map to their own product ID and share the same
				// callbacks; any other level starts no purchase.
				if(_context.ThemeLevel == 2)
				    GalrarexWrapper.InAppBuyItem(GalrarexWrapper.PID_LIST.THEME_2, BuySuccessTheme, BuyFailTheme, BuyCancelTheme);
				else if(_context.ThemeLevel == 3)
				    GalrarexWrapper.InAppBuyItem(GalrarexWrapper.PID_LIST.THEME_3, BuySuccessTheme, BuyFailTheme, BuyCancelTheme);
				else if(_context.ThemeLevel == 4)
				    GalrarexWrapper.InAppBuyItem(GalrarexWrapper.PID_LIST.THEME_4, BuySuccessTheme, BuyFailTheme, BuyCancelTheme);
			}
			else
			{
				// When offline, this closes without touching the lock and shows the network notice
				// instead.
				DisableNeedNotice(true);
				cUIPanel.PopupNetworkNotice();
			}
			break;
		case "BuyNo":
			// Returns to the last played theme if it is unlocked (GetThemeOpen returns 1),
			// otherwise to theme 1; for example, a locked PlayedThemeLevel 3 leads to
			// MoveToTheme(1).
			if(data.GetThemeOpen(_context.PlayedThemeLevel) == 1)
			{
				themeSelect.MoveToTheme(_context.PlayedThemeLevel);
			}
			else
			{
				themeSelect.MoveToTheme(1);
			}
			DisableNeedNotice(true);
			cUIPanel.MoveInBackBtn();
			break;
		}
		
		_context.UIButtonController.SetButtonEnabled(true,false,1);
	}
	#endregion
	
	#region SuccessCallBack
	private void BuySuccessTheme()
	{
		GameContext _context = GameContext.GetInstance;
		SaveDataManager data = SaveDataManager.GetInstance;
		data.SetThemeOpen(_context.ThemeLevel);
		themeSelect.ThemeGlows();
		cUIPanel.MoveInBackBtn();
		
		// Theme2 is the starting value, so any level other than 3 or 4 is recorded as Theme2.
		GMSItemID id = GMSItemID.Theme2;
		if(_context.ThemeLevel == 2)
			id = GMSItemID.Theme2;
		else if(_context.ThemeLevel == 3)
			id = GMSItemID.Theme3;
		else if(_context.ThemeLevel == 4)
			id = GMSItemID.Theme4;
		
			
		// The current coin total fills two slots of the event record; this method does not change
		// the coins.
		int totalSP = data.GetCoinNumber();
		data.GMS_AddData(GMSMessage.Theme_Get,id,totalSP,0,totalSP);
		
		DisableNeedNotice(true);
	}
	#endregion
	#region FailCallBack
	/// <summary>
	/// Recovers the same way as the No button, then closes and restores the back button.
	/// </summary>
	private void BuyFailTheme()
	{
		GameContext _context = GameContext.GetInstance;
		SaveDataManager data = SaveDataManager.GetInstance;
		if(data.GetThemeOpen(_context.PlayedThemeLevel) == 1)
		{
			themeSelect.MoveToTheme(_context.PlayedThemeLevel);
		}
		else
		{
			themeSelect.MoveToTheme(1);
		}
		DisableNeedNotice(true);
		cUIPanel.MoveInBackBtn();
	}
	#endregion
	#region CancelCallBack
	/// <summary>
	/// A cancel is handled exactly like a failed purchase.
	/// </summary>
	private void BuyCancelTheme()
	{
		GameContext _context = GameContext.GetInstance;
		SaveDataManager data = SaveDataManager.GetInstance;
		if(data.GetThemeOpen(_context.PlayedThemeLevel) == 1)
		{
			themeSelect.MoveToTheme(_context.PlayedThemeLevel);
		}
		else
		{
			themeSelect.MoveToTheme(1);
		}
		DisableNeedNotice(true);
		cUIPanel.MoveInBackBtn();
	}
	#endregion 
}
