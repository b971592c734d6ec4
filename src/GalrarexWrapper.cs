/*
 * Wraps the C2S and DRATADEX plugin objects and a social-platform object behind static methods.
 * Init must be called once. It locates the scene instance, stores it in the static wrapper, then
 * creates each plugin whose ComponentSwitch flag is set. Most static methods test wrapper and
 * forward to an instance method, so they do nothing or return a default before Init. Each plugin
 * is given this object's name and the name of a private *Callback method here as strings, and that
 * method receives the plugin's numeric result codes. Purchase results arrive on the nested
 * InAppCB, which runs the callbacks registered by InAppBuyItem.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class GalrarexWrapper : MonoBehaviour
{
	// C2Susdk Base Variables
	private string storeAppID;
	private string downloadedData;
	[HideInInspector]
	public string deviceId;

	/// <summary>
	/// Set by ActiveUserCallback once the plugin replies; read through ActiveUserComplete.
	/// </summary>
	private bool activeUserComplete = false;
	private bool hubSaveDataExists = false;
	private bool isLoggedIn = false;

	// C2Susdk Plugins
	private C2SChartboostPlugin chartboost = null;
	private C2SActiveUserPlugin activeUser = null;
	private DRATADEXTapjoyPlugin tapjoy = null;
	private C2SNewsBanner2Plugin newsBanner2 = null;
	/// <summary>
	/// Static so the nested InAppCB, which holds no reference to the wrapper instance, can call
	/// iapBuyFinish on it.
	/// </summary>
	static C2SInAppPlugin inAppUnityPlugin = null;
	// TapJoy point
	private int tapjoyPoint = 0;
	
	/// <summary>
	/// Maps the numeric pid column of the market product file, whose values match PID_LIST, to that
	/// market's product ID string. InAppInit fills it.
	/// </summary>
	Dictionary<int, string> productID = new Dictionary<int, string>();
	/// <summary>
	/// Maps a store product ID to its coin count. Only coin packs, with pid up to COIN_4200, are
	/// added.
	/// </summary>
	Dictionary<string, int> productCoin = new Dictionary<string, int>();
	
	public string appID = C2SHub2Plugin.C2SHub.APP_ID;
	/// <summary>
	/// Starts as a DummySocialPlatform. Because it is a public field it can be replaced, and each
	/// social static method below uses whatever object is assigned at call time.
	/// </summary>
	public ISocialPlatformPlugin gamecenter = new DummySocialPlatform();
	
	public delegate void CallbackFunction();
	private CallbackFunction OnSuccess;
	private CallbackFunction OnFail;
	public CallbackFunction onLoginSuccess;
	private CallbackFunction OnLoginFail;
	/// <summary>
	/// A single receiver for all purchase results, so it keeps only the callbacks of the latest
	/// InAppBuyItem.
	/// </summary>
	private InAppCB inappcb;
	
	#region constructor
	/// <summary>
	/// Set only through Init; until then it is null, which is what the static forwarders and
	/// IsUsable test.
	/// </summary>
	private static GalrarexWrapper wrapper = null;
	
	private void Awake()
	{
		// Keeps the plugins, and the component that InAppInit adds to this object, alive across
		// scene loads.
		DontDestroyOnLoad(gameObject);
	}
	#endregion
	
	#region Singleton
	/// <summary>
	/// Assigns wrapper before the plugins are initialized. This order matters because
	/// ChartBoostInit calls the static ChartBoostLoad, which forwards only when wrapper is already
	/// set. A second call to Init does nothing.
	/// </summary>
	public static void Init()
	{
		if(wrapper == null)
		{
			wrapper = GetInstance;
			wrapper.InitializeGalrarexWrapper();
		}		
	}
	
	/// <summary>
	/// Each plugin is created only when its ComponentSwitch flag is on; otherwise its field stays
	/// null.
	/// </summary>
	private void InitializeGalrarexWrapper()
	{
		if(ComponentSwitch.c2sActiveUser)
		{
			ActiveUserInit();
		}
		
		if(ComponentSwitch.c2sTapjoy)
		{
			TapjoyInit();
		}
		
		if(ComponentSwitch.c2sChartboost)
		{
			ChartBoostInit();
		}
		
		if(ComponentSwitch.c2sNewsbanner2)
		{
			NewsBanner2Init();
		}
		
		if(ComponentSwitch.inAppModule)
		{
			InAppInit();
		}
	}

	/// <summary>
	/// Searches the loaded scenes for the component. When none is found it logs an error and
	/// returns null.
	/// </summary>
	private static GalrarexWrapper GetInstance 
	{
		get {
			if (!wrapper) 
			{
				wrapper = FindObjectOfType(typeof(GalrarexWrapper)) as GalrarexWrapper;
				if (!wrapper) 
				{
					Debug.LogError ("Galrarex Worker is not included in this scene");
				}
			}
			return wrapper;
		}
	}
	#endregion 
	
	private void OnApplicationPause(bool isPause)
	{
	}
	
	public static bool IsUsable
	{
		get {
			// Uses Unity's bool conversion of a UnityEngine.Object, so a destroyed wrapper also
			// counts as not usable.
			return wrapper ? true : false;
		}
	}
	
	#region ActiveUser Plugin
	private void ActiveUserInit()
	{
		activeUser = new C2SActiveUserPlugin();
		// Plugin logging follows whether this is a development build.
		if(UnityEngine.Debug.isDebugBuild)
		{
			activeUser.setLogged(true);
		}
		// The plugin is handed ActiveUserCallback by name as a string, so that method must keep
		// its name.
		activeUser.setUserAgreeCallback("galrarexWorker", "ActiveUserCallback");
		
		// show active user ui at korea
		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			// The agreement UI is enabled only when the device language is Korean.
			activeUser.setEnableUserAgreeUI();
		}
		
		UnityEngine.Debug.Log("Activeuser start");
		activeUser.start();
	}

	private void ActiveUserCallback(string msg)
	{
		UnityEngine.Debug.Log("Activeuser callback - " + msg);
		// Any reply, whatever msg holds, marks the agreement step complete.
		activeUserComplete = true;
	}
	
	public static void ActiveUserShowUserAggreeTerms()
	{
		if(wrapper)
		{
			wrapper.ActiveUser_ShowUserAggreeTerms();
		}
	}

	public void ActiveUser_ShowUserAggreeTerms()
	{
		UnityEngine.Debug.Log("ShowUserAgreeTerms");
		// activeUser exists only if ComponentSwitch.c2sActiveUser was on when Init ran.
		activeUser.showUserAgreeTerms();
	}
	
	#endregion
	
	#region Tapjoy Plugin
	
	private void TapjoyInit()
	{
		tapjoy = new DRATADEXTapjoyPlugin();
		// TapjoyCallback is named here as a string and receives every result code from this
		// plugin.
		tapjoy.setNotifier("galrarexWorker", "TapjoyCallback");
		
		if(UnityEngine.Debug.isDebugBuild == true)
		{
			tapjoy.setLog(true);
		}
		else
		{
			tapjoy.setLog(false);
		}
		
		tapjoy.setConnectInfo("YOUR_TAPJOY_SDK_KEY", "YOUR_TAPJOY_SECRET_KEY");
		tapjoy.tapjoyConnect();
	}
	
	private void Tapjoy_Show_Offers()
	{
		if(ComponentSwitch.c2sTapjoy == false)
		{
			Debug.Log("Tapjoy component is disabled.");
			return;
		}
		
		// Checks only the flag; tapjoy was created by TapjoyInit if the same flag was on at Init.
		tapjoy.showOffers();
	}
	
	public static void TapjoyShowOffers()
	{
		{
			var gameState = GameContext.GetInstance;
			// Offers open only when the network is reachable and the device is a touch device.
			// Otherwise a network popup is shown on whichever panel the current scene has, chosen
			// by whether the scene name starts with MainMenu.
			if(gameState.IsNetWorkReachable() && gameState.TouchDevice)
			{
				if(wrapper != null)
					wrapper.Tapjoy_Show_Offers();
			}
			else
			{
				if(Application.loadedLevelName.StartsWith("MainMenu"))
				{
					GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>().PopupNetworkNotice();
				}
				else
				{
					GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>().popups.PopupNetwork();
				}
			}
		}
		
		// Runs on every path, including the one where the offers are not shown.
		GameContext.GetInstance.iapCoinProcess = false;
	}
	
public void Tapjoy_GetPoints()
	{
		// The balance arrives later through the default branch of TapjoyCallback, not as a return
		// value.
		if(tapjoy != null)
			tapjoy.getPoints();
	}
	
	public static void TapjoyGetPoints()
	{
		if(wrapper)
		{
			wrapper.Tapjoy_GetPoints();
		}
	}
	
	public void GetTapjoyFeaturedApp()
	{
		if(ComponentSwitch.c2sTapjoy == false)
		{
			Debug.Log("Tapjoy component is disabled.");
			return;
		}
		
		tapjoy.getFeaturedApp();
	}
	
	void Spend_All_Tapjoy_Point()
	{
		// Does nothing when there is no plugin or the balance is zero.
		if(tapjoy == null || tapjoyPoint == 0)
			return;
		
		int addValue = tapjoyPoint;
		tapjoy.spendPoints(tapjoyPoint);
		
		var saveDataMgr = SaveDataManager.GetInstance;
		// Records the coin count before, the amount added and the total after, then adds the
		// coins. With 120 coins and a balance of 25 it logs 120, 25, 145. The points are also
		// spent on the plugin side, and the local balance is cleared so the same points are not
		// credited again.
		saveDataMgr.GMS_AddData(GMSMessage.Coin_Tabjoy, GMSItemID.Coin, saveDataMgr.GetCoinNumber(), addValue, saveDataMgr.GetCoinNumber() + addValue);
		saveDataMgr.AddCoindNumber(addValue);
		tapjoyPoint = 0;
	}
	
	public static void SpendAllTapjoyPoint()
	{
		if(wrapper)
		{
			wrapper.Spend_All_Tapjoy_Point();
		}
	}
	
	private void TapjoyCallback(string callbackMsg)
	{
		// Convert.ToInt32 throws on a message that is not an integer string.
		int localCallbackMsg = System.Convert.ToInt32(callbackMsg);
		switch(localCallbackMsg)
		{
		case DRATADEXTapjoyPluginInterface.TAPJOY_GETPOINTS:
			break;
		case DRATADEXTapjoyPluginInterface.TAPJOY_FEATUREDAPP:
			break;
		case DRATADEXTapjoyPluginInterface.TAPJOY_SPENDPOINTS:
			break;
		case DRATADEXTapjoyPluginInterface.TAPJOY_AWARDPOINTS:
			break;
		case DRATADEXTapjoyPluginInterface.TAPJOY_CLOSE:
			// When the offer screen closes, the point balance is requested again, and the reply
			// comes back through this same method.
			tapjoy.getPoints();
			break;
		case DRATADEXTapjoyPluginInterface.TAPJOY_GETPOINTS_FAILED:
			break;
		case DRATADEXTapjoyPluginInterface.TAPJOY_FEATUREDAPP_FAILED:
			break;
		case DRATADEXTapjoyPluginInterface.TAPJOY_SPENDPOINTS_FAILED:
			break;
		case DRATADEXTapjoyPluginInterface.TAPJOY_AWARDPOINTS_FAILED:
			// didn't subscribe fail call back because we don't use it
			break;
		default: // get points success callback
			// Any code not matched above is taken as a point balance and divided by 100 with
			// integer division, so 2599 becomes 25.
			tapjoyPoint = localCallbackMsg;
			tapjoyPoint /= 100;
			break;
		}
	}
	
	#endregion
	
	#region ChartBoost Plugin
	private void ChartBoostInit()
	{
		chartboost = new C2SChartboostPlugin();
		if(UnityEngine.Debug.isDebugBuild == true)
		{
			chartboost.setLog(true);
		}
		else
		{
			chartboost.setLog(false);
		}
		
		chartboost.install("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
		
		chartboost.setNotifier("galrarexWorker", "ChartboostCallback");
		// Enables ads and starts loading an interstitial right away. ChartBoostLoad reaches
		// CharboostLoad only because Init set wrapper first.
		ChartboostEnable(true);
		ChartBoostLoad();
		UnityEngine.Debug.Log("chartboost int !!!!   ");
	}
	
	public void ChartboostEnable(bool enable)
	{
		if(ComponentSwitch.c2sChartboost == false)
		{
			Debug.Log("chartboost component is disabled.");
			return;
		}
		
		chartboost.setEnable(enable);
	}
	
	private void CharboostLoad()
	{
		if(ComponentSwitch.c2sChartboost == false)
		{
			Debug.Log("chartboost component is disabled.");
			return;
		}
		
		chartboost.loadInterstitial();
	}
	public static void ChartBoostLoad()
	{
		{
			if(wrapper)
			{
				wrapper.CharboostLoad();
			}
		}
	}
	
	private void ChartboostShow()
	{
		if(ComponentSwitch.c2sChartboost == false)
		{
			Debug.Log("chartboost component is disabled.");
			return;
		}
		
		chartboost.showInterstitial();
	}
	
	public static void ChartBoostShow()
	{
		{
			if(wrapper)
			{
				wrapper.ChartboostShow();
			}
		}
	}

	
	private void ChartboostCallback(string callbackMsg)
	{
		UnityEngine.Debug.Log("ChartboostCallback  callback  msg:" +callbackMsg);
		// 0으로 들어옴, string값 처리해줘야함
		int localCallbackMsg = System.Convert.ToInt32(callbackMsg);
		switch(localCallbackMsg)
		{
		case C2SChartboostPluginInterface.CB_REQUEST:
			UnityEngine.Debug.Log("CB_REQUEST");
			break;
		case C2SChartboostPluginInterface.CB_CANCEL_SUCCESS:
			UnityEngine.Debug.Log("CB_CANCEL_SUCCESS");
			break;
		case C2SChartboostPluginInterface.CB_CANCEL_FAILED:
			UnityEngine.Debug.Log("CB_CANCEL_FAILED");
			break;
		case C2SChartboostPluginInterface.CB_LOAD_SUCCESS:
			UnityEngine.Debug.Log("CB_LOAD_SUCCESS");
			break;
		case C2SChartboostPluginInterface.CB_LOAD_FAILED:
			UnityEngine.Debug.Log("CB_LOAD_FAILED");
			break;
		case C2SChartboostPluginInterface.CB_CLOSE:
			UnityEngine.Debug.Log("CB_CLOSE");
			// After an interstitial is closed or clicked, ads are disabled and the news banner is
			// shown instead when its switch is on.
			ChartboostEnable(false);
			if(ComponentSwitch.c2sNewsbanner2)
				NewsBanner2Show();
			break;
		case C2SChartboostPluginInterface.CB_CLICK:
			ChartboostEnable(false);
			if(ComponentSwitch.c2sNewsbanner2)
				NewsBanner2Show();
			UnityEngine.Debug.Log("CB_CLICK");
			break;
		}
	}
	#endregion

	
	#region NewsBanner2 Plugin
	
	private void NewsBanner2Init()
	{
		newsBanner2 = new C2SNewsBanner2Plugin();
		newsBanner2.setNotifier("galrarexWorker", "NewsBanner2Callback");
		newsBanner2.setCPINotifier("galrarexWorker", "NewsBanner2CPIRewardCallback");

		newsBanner2.init(C2SNewsBanner2PluginInterface.NEWSBANNER_ORIENTATION_90, C2SNewsBanner2PluginInterface.NewsBannerPosition_CeilingCenter, 0);
	}
	
	private void NewsBanner2_Show() 
	{
		UnityEngine.Debug.Log("NEWSBANNER SHOW ");
		if(ComponentSwitch.c2sNewsbanner2 == false)
		{
			Debug.Log("newsBanner2 component is disabled.");
			return;
		}
		
		newsBanner2.show();
	}
	
	public static void NewsBanner2Show() 
	{
		{
			if(wrapper)
			{
				wrapper.NewsBanner2_Show();
			}
		}
	}
	
	private void NewsBanner2_Hide() 
	{
		if(ComponentSwitch.c2sNewsbanner2 == false)
		{
			Debug.Log("newsBanner2 component is disabled.");
			return;
		}
		
		newsBanner2.hide();
	}
	
	public static void NewsBanner2Hide() 
	{
		if(wrapper)
		{
			wrapper.NewsBanner2_Hide();
		}
	}
	
	private void NewsBanner2Callback(string callbackMsg)
	{
		int localCallbackMsg = System.Convert.ToInt32(callbackMsg);
		// Builds one log line from the result code; a code not listed appends the raw message.
		string debugText = "NewsBanner2Callback ";
		switch(localCallbackMsg)
		{
		case C2SNewsBanner2PluginInterface.POST_NEWSBANNER_SUCCESS_READY:
			debugText += "POST_NEWSBANNER_SUCCESS_READY";
			break;
		case C2SNewsBanner2PluginInterface.POST_NEWSBANNER_OPEN:
			debugText += "POST_NEWSBANNER_OPEN";
			break;
		case C2SNewsBanner2PluginInterface.POST_NEWSBANNER_CLOSE:
			debugText += "POST_NEWSBANNER_CLOSE";
			break;
		case C2SNewsBanner2PluginInterface.POST_NEWSBANNER_FAIL_HTTP_ERROR:
			debugText += "POST_NEWSBANNER_FAIL_HTTP_ERROR";
			break;
		case C2SNewsBanner2PluginInterface.POST_NEWSBANNER_FAIL_CONNECT_ERROR:
			debugText += "POST_NEWSBANNER_FAIL_CONNECT_ERROR";
			break;
		case C2SNewsBanner2PluginInterface.POST_NEWSBANNER_FAIL_BACKOFFICE:
			debugText += "POST_NEWSBANNER_FAIL_BACKOFFICE";
			break;
		case C2SNewsBanner2PluginInterface.POST_NEWSBANNER_FAIL_NO_BANNER:
			debugText += "POST_NEWSBANNER_FAIL_NO_BANNER";
			break;
		case C2SNewsBanner2PluginInterface.POST_NEWSBANNER_FAIL_NO_HUBUID:
			debugText += "POST_NEWSBANNER_FAIL_NO_BANNER";
			break;
		default:
			debugText += callbackMsg;
			break;
		}

		UnityEngine.Debug.Log(debugText);
	}
	
	private void NewsBanner2CPIRewardCallback(string rewardPointMsg)
	{
	}

	#endregion
	
	#region InApp
	private void InAppInit()
	{
		inappcb = new InAppCB();
		UnityEngine.Debug.Log("In app init");
		// The purchase plugin is added as a component of this persistent object, so it lives as
		// long as the wrapper does.
		inAppUnityPlugin = gameObject.AddComponent<C2SInAppPlugin>();
		inAppUnityPlugin.setCallback(inappcb);
		
		inAppUnityPlugin.createPlugin();
		if ( UnityEngine.Debug.isDebugBuild == true )
		{
			inAppUnityPlugin.setLogged(true);
		}
		else 
		{
			inAppUnityPlugin.setLogged(false);
		}
		
		string filename = null;
		
		// Selects which product file to read. NONE uses the same file as GOOGLE_PLAY, and a market
		// with no case leaves filename null, which concatenates as an empty string.
		switch (ComponentSwitch.marketType) {
		case ComponentSwitch.MARKET.GOOGLE_PLAY:
			filename = "googlePlay";
			break;
		case ComponentSwitch.MARKET.T_STORE:
			filename = "tstore";
			break;
		case ComponentSwitch.MARKET.OLLEH: 
			filename = "olleh";
			break;
		case ComponentSwitch.MARKET.OZ:
			filename = "oz";
			break;
		case ComponentSwitch.MARKET.APPLE_APPSTORE:
			filename = "appstore";
			break;
		case ComponentSwitch.MARKET.NONE:
			filename = "googlePlay";
			break;	
		default:
			break;
		}
		
		UnityEngine.Debug.Log("READING FILE");
		// The first line of this file holds the store app ID. Each later line holds a numeric pid,
		// a name that is read but not kept, and the store product ID.
		var fn = "market/" + filename + ".pdt";
		var marketProductListLoader = new CSVLoader(fn);
		
		storeAppID = marketProductListLoader.GetString().Trim();
		marketProductListLoader.NextLine();
		int pid;
		string pidString = null;
		var coinPriceData = new CoinPriceData();
		// Runs once for each line number from 2 to LineMaxNum. Dictionary.Add throws if a pid or a
		// coin-pack product ID appears twice.
		for(int lineCount = 2; lineCount <= marketProductListLoader.LineMaxNum; lineCount++)
		{
			pid = marketProductListLoader.GetInt();
			pidString = marketProductListLoader.GetString();
			string storeProductID = marketProductListLoader.GetString();
			storeProductID = storeProductID.Trim();
			productID.Add(pid, storeProductID);
			// For a pid of 3, the product ID on that line maps to coinPriceData.GetCoinNumber(3).
			// Theme pids 7 to 9 get no coin entry.
			if(pid <= (int)PID_LIST.COIN_4200)
				productCoin.Add(storeProductID, coinPriceData.GetCoinNumber(pid));
			marketProductListLoader.NextLine();
		}
		
		// Needs all pids from 1 to 9 in the file; a missing one makes the indexer throw
		// KeyNotFoundException.
		var items = new string[]{
			productID[1],
			productID[2],
			productID[3],
			productID[4],
			productID[5],
			productID[6],
			productID[7],
			productID[8],
			productID[9],
		};
		
		
		if(inAppUnityPlugin != null) {
			// Registers the nine product IDs together with the market type's numeric value and the
			// store app ID.
			int result = inAppUnityPlugin.iapInitialize((int)ComponentSwitch.marketType, items, storeAppID, true);
		}
	}
	
	public void InAppSelectTarget()
	{
		if(ComponentSwitch.inAppModule == false)
		{
			Debug.Log("inApp component is disabled.");
			return;
		}
		
		if ( UnityEngine.Debug.isDebugBuild == true ) {
			inAppUnityPlugin.setLogged(true);
		}
		else  {
			inAppUnityPlugin.setLogged(true);
		}
		

		if(inAppUnityPlugin != null) {
			// Targeting results arrive on inappcb through ISelectTargetCallback.
			inAppUnityPlugin.iapSelectTarget(inappcb);
		}
	}
	
	public void InAppAuthorizeLicense()
	{
		if(ComponentSwitch.inAppModule == false)
		{
			Debug.Log("inApp component is disabled.");
			return;
		}
		
		UnityEngine.Debug.Log("AuthorizeLicense");
		if(inAppUnityPlugin != null) {
		// License results arrive on inappcb through ILicenseCallback.
		inAppUnityPlugin.iapAuthorizeLicense(inappcb);	
		}
	}
	
	private void InAppStore_Start()
	{
		if(ComponentSwitch.inAppModule == false)
		{
			Debug.Log("inApp component is disabled.");
			return;
		}
		
		UnityEngine.Debug.Log("iapStoreStart");
		if(inAppUnityPlugin != null) {
			inAppUnityPlugin.iapStoreStart();
			}
	}
	
	
	public static void InAppStoreStart()
	{
		{
			if(wrapper)
			{
				wrapper.InAppStore_Start();
			}
		}
	}
	
	private void InAppStore_End()
	{
		if(ComponentSwitch.inAppModule == false)
		{
			Debug.Log("inApp component is disabled.");
			return;
		}
		
		UnityEngine.Debug.Log("iapStoreEnd");
		if(inAppUnityPlugin != null) {
			inAppUnityPlugin.iapStoreEnd();
		}
	}
	
	public static void InAppStoreEnd()
	{
		if(wrapper)
		{
			wrapper.InAppStore_End();
		}
	}
	
	private void In_App_Buy_Item(PID_LIST product, CallbackFunction onSuccess, CallbackFunction onFail, CallbackFunction onCancel)
	{	if(ComponentSwitch.inAppModule == false)
		{
			Debug.Log("inApp component is disabled.");
			return;
		}
		// Appending the current time's ticks makes the order key differ from one purchase to the
		// next.
		var orderKey = "com.SelreRix.Rooms2/" + System.DateTime.Now.Ticks.ToString();
		// productID is indexed by the enum value, so COIN_100, which is 1, buys the product listed
		// on the pid 1 line.
		inAppUnityPlugin.iapBuyItem(productID[(int)product], 1, HubManager.Instance.GetCurrentUid(), orderKey);
		// Replaces the callbacks of any earlier purchase.
		inappcb.OnPurchaseSuccess = onSuccess;
		inappcb.OnPurchaseFail = onFail;
		inappcb.OnPurchaseCancel = onCancel;
	}
	
	public static void InAppBuyItem(PID_LIST product, CallbackFunction onSuccess, CallbackFunction onFail, CallbackFunction onCancel)
	{
        if(wrapper)
		{
			wrapper.In_App_Buy_Item(product, onSuccess, onFail, onCancel);
		}
	}
	#endregion
		
	public static int GetCoinAmount(string pid)
	{
		if(wrapper)
		{
			return wrapper.Get_Coin_Amount_By_Pid(pid);
		}
		return 0;
	}
	
	private int Get_Coin_Amount_By_Pid(string pid)
	{
		// Throws KeyNotFoundException for a product ID that is not a coin pack.
		return productCoin[pid];
	}

	#region CJO
	public static void ConnectGemeCenter()
	{
		if(wrapper)
		{
			wrapper.gamecenter.Connect();
		}
	}
	
	public static void SyncServer()
	{
		if(wrapper)
		{
			wrapper.gamecenter.SyncServer();
		}
	}
	
	public static void ReportAchievement (string achievementID, double progress)
	{
		if(wrapper)
		{
			wrapper.gamecenter.ReportAchievement(achievementID, progress);
		}
	}

	public static void ReportLeaderboard (string leaderboardID, long score)
	{
		if(wrapper)
		{
			wrapper.gamecenter.ReportLeaderboard(leaderboardID, score);
		}
	}
	
	public static void ShowAchievementsUI ()
	{
		if(wrapper)
		{
			wrapper.gamecenter.ShowAchievementsUI();
		}
	}
	
	public static void ShowLeaderboardUI ()
	{
		if(wrapper)
		{
			wrapper.gamecenter.ShowLeaderboardUI();
		}
	}
	
	public static CallbackFunction GetLeaderboadUICallback ()
	{		
		if(wrapper)
		{
			// Returns a delegate bound to the current gamecenter object, so assigning a new
			// gamecenter later does not change what the returned callback calls.
			return wrapper.gamecenter.ShowLeaderboardUI;
		}
		return null;
	}
	#endregion
	
	#region Getter and Setter
	public static string DownloadedData
	{
		get{
			if(wrapper)
				return wrapper.downloadedData;
			return string.Empty;
		}
	}
	
	public static string AppID
	{
		get{
			if(wrapper)
				return wrapper.appID;
			return string.Empty;
		}
	}
	
	public static string DeviceID
	{
		get{
			if(wrapper)
				return wrapper.deviceId;
			return string.Empty;
		}
	}
	#endregion
	public static bool ActiveUserComplete
	{
		get {
			if(wrapper)
				return wrapper.activeUserComplete;
			// Reports true when there is no wrapper, so a check that waits on this flag passes.
			return true;
		}
	}
	
	#region login
	public static void OnLoginSuccess()
	{
		// Invokes whatever delegate is assigned to the public onLoginSuccess field, if one is set.
		if(wrapper && wrapper.onLoginSuccess != null)
		{
			wrapper.onLoginSuccess();
		}
	}

	#endregion
	#region iap related
	/// <summary>
	/// Receives purchase, license and targeting results from the plugin. In_App_Buy_Item sets its
	/// three public delegates for each purchase.
	/// </summary>
	class InAppCB : IInAppCallback, ILicenseCallback, ISelectTargetCallback
	{
		public CallbackFunction OnPurchaseSuccess;
		public CallbackFunction OnPurchaseFail;
		public CallbackFunction OnPurchaseCancel;
		
		public void GET_ITEM_LIST(string pid, int quantity, string hubuid, string orderKey, object stateValue)
		{
			UnityEngine.Debug.Log("GET_ITEM_LIST");
			ItemList[] itemListArray = (ItemList[])stateValue;			
			for(int i=0; i<itemListArray.Length; ++i)
			{
			}
		}
		
		public void BUY_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue)
		{
			// stateValue is a string array whose first element is a state number. That number
			// selects which later elements are logged; state 4, for example, logs element 8.
			string[] stateString = (string[])stateValue;			
			int state = int.Parse(stateString[0]);
			switch (state) // state value
			{
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				UnityEngine.Debug.Log("stateValue OZSTORE_DATELOCAL : " + stateString[8]);
				
				break;
			case 5:
				UnityEngine.Debug.Log("stateValue THIRDPARTY_ORDERKEY : " + stateString[9]);
				
				break;
			case 6:
				UnityEngine.Debug.Log("stateValue QIIP_DATELOCAL : " + stateString[10]);
				
				break;
			case 7:
				UnityEngine.Debug.Log("stateValue HAMI_DATELOCAL : " + stateString[11]);
				
				break;
			case 8:
				UnityEngine.Debug.Log("stateValue LEBI_BILLINGNUM : " + stateString[12]);
				
				break;
			case 9:
				UnityEngine.Debug.Log("stateValue PLASMA_PAYMENTID : " + stateString[13]);
				UnityEngine.Debug.Log("stateValue PLASMA_PURCHASEID : " + stateString[14]);
				UnityEngine.Debug.Log("stateValue PLASMA_ITEMID : " + stateString[15]);
				UnityEngine.Debug.Log("stateValue PLASMA_VERIFYURL : " + stateString[16]);
				UnityEngine.Debug.Log("stateValue PLASMA_PARAM1 : " + stateString[17]);
				UnityEngine.Debug.Log("stateValue PLASMA_PARAM2 : " + stateString[18]);
				UnityEngine.Debug.Log("stateValue PLASMA_PARAM3 : " + stateString[19]);
				
				break;
			case 10:
				UnityEngine.Debug.Log("stateValue AMAZON_PRODUCTID : " + stateString[21]);
				UnityEngine.Debug.Log("stateValue AMAZON_USERID : " + stateString[22]);
				UnityEngine.Debug.Log("stateValue AMAZON_PURCHASETOKEN : " + stateString[23]);
				UnityEngine.Debug.Log("stateValue AMAZON_REQUESTID : " + stateString[24]);				
				break;
			case 11:
				UnityEngine.Debug.Log("stateValue KDDI_TRANSACTION : " + stateString[25]);
				UnityEngine.Debug.Log("stateValue KDDI_SIGNATURE : " + stateString[26]);				
				break;
			case 12:
				UnityEngine.Debug.Log("stateValue MM_ORDERID : " + stateString[27]);
				UnityEngine.Debug.Log("stateValue MM_PURCHASEDATE : " + stateString[28]);			
				break;
			default:
				break;
			}
			
			// Completes the transaction with the plugin before the game's success callback runs.
			inAppUnityPlugin.iapBuyFinish();
			
			if(OnPurchaseSuccess != null)
			{
				OnPurchaseSuccess();
			}
		}
		
		public void BUY_FAILED(string pid, int quantity, string hubuid, string orderKey, object stateValue)
		{
			SaveDataManager saveDataMgr = SaveDataManager.GetInstance;
			// Logs the failure with an unchanged coin count: before and after are equal and the
			// change is 0.
			saveDataMgr.GMS_AddData(GMSMessage.Purchase_Failed, GMSItemID.Coin, saveDataMgr.GetCoinNumber(), 0, saveDataMgr.GetCoinNumber());
			
			// The cast throws InvalidCastException if the plugin passes a different type.
			ErrorStateValue stateValueClass = (ErrorStateValue)stateValue;
			
			if(OnPurchaseFail != null)
			{
				OnPurchaseFail();
			}
		}
		
		public void BUY_CANCELED(string pid, int quantity, string hubuid, string orderKey, object stateValue)
		{
			if(OnPurchaseCancel != null)
			{
				OnPurchaseCancel();
			}
		}
		
		/// <summary>
		/// Only logs; unlike BUY_SUCCESS it calls neither iapBuyFinish nor a game callback.
		/// </summary>
		public void RESTORE_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue)
		{
			string[] stateString = (string[])stateValue;			
			int state = int.Parse(stateString[0]);
			switch (state) // state value
			{
			case 1:
				break;
			case 2:
				UnityEngine.Debug.Log("stateValue TSTORE_TID : " + stateString[4]);
				UnityEngine.Debug.Log("stateValue TSTORE_DATELOCAL : " + stateString[5]);
				
				break;
			case 3:
				UnityEngine.Debug.Log("stateValue OLLEHMARKET_TRANSACTIONID : " + stateString[6]);
				UnityEngine.Debug.Log("stateValue OLLEHMARKET_DATELOCAL : " + stateString[7]);
				
				break;
			case 4:
				UnityEngine.Debug.Log("stateValue OZSTORE_DATELOCAL : " + stateString[8]);
				
				break;
			case 5:
				UnityEngine.Debug.Log("stateValue THIRDPARTY_ORDERKEY : " + stateString[9]);
				
				break;
			case 6:
				UnityEngine.Debug.Log("stateValue QIIP_DATELOCAL : " + stateString[10]);
				
				break;
			case 7:
				UnityEngine.Debug.Log("stateValue HAMI_DATELOCAL : " + stateString[11]);
				
				break;
			case 8:
				UnityEngine.Debug.Log("stateValue LEBI_BILLINGNUM : " + stateString[12]);
				
				break;
			case 9:
				UnityEngine.Debug.Log("stateValue PLASMA_PAYMENTID : " + stateString[13]);
				UnityEngine.Debug.Log("stateValue PLASMA_PURCHASEID : " + stateString[14]);
				UnityEngine.Debug.Log("stateValue PLASMA_ITEMID : " + stateString[15]);
				UnityEngine.Debug.Log("stateValue PLASMA_VERIFYURL : " + stateString[16]);
				UnityEngine.Debug.Log("stateValue PLASMA_PARAM1 : " + stateString[17]);
				UnityEngine.Debug.Log("stateValue PLASMA_PARAM2 : " + stateString[18]);
				UnityEngine.Debug.Log("stateValue PLASMA_PARAM3 : " + stateString[19]);
				
				break;
			case 10:
				UnityEngine.Debug.Log("stateValue AMAZON_PRODUCTID : " + stateString[21]);
				UnityEngine.Debug.Log("stateValue AMAZON_USERID : " + stateString[22]);
				UnityEngine.Debug.Log("stateValue AMAZON_PURCHASETOKEN : " + stateString[23]);
				UnityEngine.Debug.Log("stateValue AMAZON_REQUESTID : " + stateString[24]);				
				break;
			case 11:
				UnityEngine.Debug.Log("stateValue KDDI_TRANSACTION : " + stateString[25]);
				UnityEngine.Debug.Log("stateValue KDDI_SIGNATURE : " + stateString[26]);				
				break;
			case 12:
				UnityEngine.Debug.Log("stateValue MM_ORDERID : " + stateString[27]);
				UnityEngine.Debug.Log("stateValue MM_PURCHASEDATE : " + stateString[28]);			
				break;
			default:
				break;
			}		
		}
		
		public void AUTHORIZE_LICENSE_SUCCESS(object stateValue)
		{
			
		}
		
		public void AUTHORIZE_LICENSE_FAILED(object stateValue)
		{
		
		}
		
		public void TARGETING_SUCCESS(int target)		
		{
		}
		
		public void TARGETING_FAILED(int error)
		{
		}
	}
	
	public enum PID_LIST
	{
		/// <summary>
		/// Starts at 1 so the values match the pid column of the product file and the keys of
		/// productID. COIN_4200 is 6, the last coin pack.
		/// </summary>
		COIN_100 = 1,
		COIN_325,
		COIN_550,
		COIN_1200,
		COIN_2600,
		COIN_4200,
		THEME_2,
		THEME_3,
		THEME_4,
	}
	
	public static int GetProductKey(string pid)
	{
		if(wrapper)
		{
			// Linear reverse lookup over productID. When no entry matches, FirstOrDefault yields
			// 0; -1 is returned only when there is no wrapper.
			var wh  = from kvp in wrapper.productID
				where kvp.Value == pid
					select kvp.Key;
			
			return wh.FirstOrDefault();
		}
		return -1;
	}

	public static int GetProductCoin(int key)
	{
		if(wrapper)
		{
			// Takes two lookups and throws KeyNotFoundException for a key that is missing from
			// productID or is not a coin pack.
			return wrapper.productCoin[wrapper.productID[key]];
		}
		return -1;
	}
	
	public static string GetProduct(int key)
	{
		if(wrapper)
		{
			// Throws KeyNotFoundException for an unknown key; null is returned only when there is
			// no wrapper.
			return wrapper.productID[key];
		}
		return null;
	}
	#endregion
}
