/*
 * Bridges in-app billing to a Java plugin object. Outgoing calls such as buy, restore and balance
 * are forwarded by name to that object. Incoming results arrive as strings through private setters
 * that fill static fields, and sendCallback then parses them by event name and hands typed values
 * to the registered IInAppCallback. ItemList and ErrorStateValue are the typed shapes built from
 * tab-separated text. createPlugin must run before any forwarded call, and setCallback before any
 * event, because neither reference is checked.
 */
using UnityEngine;

/// <summary>
/// One purchasable item, filled in order from one group of four tab-separated tokens in a
/// GET_ITEM_LIST event.
/// </summary>
public class ItemList
{
    public string productID;
	public string formattedString;
    public string localizedTitle;
    public string localizedDescription;
}
 
 /// <summary>
 /// Fields start empty, so a failure message with fewer than three tokens leaves the missing ones
 /// as empty strings rather than null.
 /// </summary>
 public class ErrorStateValue 
{
	public string errorCode = string.Empty;
	public string errorValue = string.Empty;
	public string errorMsg= string.Empty;
}

public class C2SInAppPlugin : C2SInAppPluginInterface
{
	//IInAppCallback Interface
	private static IInAppCallback Icb;
	
	//ILicenseCallback Interface
	private static ILicenseCallback Ilicensecb;
	
	//ISelectTargetCallback Interface
	private static ISelectTargetCallback Itargetcb;

	//For callback value
	private static ItemList[] itemList;
	private static ErrorStateValue errorStateValue;
	private static string pid;
	private static int quantity;
	private static string uid;
	private static string orderKey;
	/// <summary>
	/// Holds the raw string until sendCallback replaces it with the parsed object (ItemList[],
	/// string[] or ErrorStateValue), so its type depends on the event.
	/// </summary>
	private static object stateValue;

	
	//Java class object
	private AndroidJavaObject exClass;
	
	public C2SInAppPlugin() 
	{
		
	}
	
	/// <summary>
	/// Passes the current activity and this GameObject's name to the Java constructor; exClass
	/// stays null until this runs.
	/// </summary>
	public override void createPlugin()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			
		exClass = new AndroidJavaObject("com.galrarex.module.inapp.unityplugin.InAppUnityPlugin", context, gameObject.name);
	}

		
	//IInAppInterface	
	public override void setCallback(IInAppCallback IinAppCallback)
	{
		Icb = IinAppCallback;						
	}
		
	public override int iapInitialize(int billingTarget, string[] pids, string appid, bool autoVerify)
	{		
		return exClass.Call<int>("iapInitialize", billingTarget, pids, appid, autoVerify);		
		
	}	
	
	public override void iapUninitialize()
	{		
		exClass.Call("iapUninitialize");		
	}
	
	public override void iapStoreStart()
	{	
		exClass.Call("iapStoreStart");					
	}
	
	public override void iapStoreEnd()
	{		
		exClass.Call("iapStoreEnd");					
	}
	
	public override void iapRestoreItem(string hubuid)
	{		
		exClass.Call("iapRestoreItem", hubuid);					
	}
	
	public override void iapBuyItem(string pid, int quantity, string hubuid, string orderKey)
	{		
		exClass.Call("iapBuyItem", pid, quantity, hubuid, orderKey);		
	}
	
	public override void iapUseTestServer()
	{		
		exClass.Call("iapUseTestServer");					
	}
	
	public override void iapBuyFinish()
	{		
		exClass.Call("iapBuyFinish");					
	}
	
	public override int iapRequestBalance(string uid)
	{		
		return exClass.Call<int>("iapRequestBalance", uid);	
	}

	//ILicenseInterface
	public override void iapAuthorizeLicense(ILicenseCallback licenseCallback)
	{
		// The license callback is stored before the request is sent; license and targeting results
		// go straight to their own callbacks, not through the static fields.
		Ilicensecb = licenseCallback;
		exClass.Call("iapAuthorizeLicense");		
	}
	
	//ITargetInterface
	public override void iapSelectTarget(ISelectTargetCallback selectTargetCallback)
	{
		Itargetcb = selectTargetCallback;
		exClass.Call("iapSelectTarget");			
	}

	
	public override void setLogged(bool b)
	{		
		exClass.Call ("setLogged", b);		
	}
	
	public override  void onActivityResumed()
	{	
		exClass.Call("onActivityResumed");			
	}
	
	public override  void onActivityPaused()
	{	
		exClass.Call("onActivityPaused");			
	}
	
	public override string getVersion()
	{		
		return exClass.Call<string>("getVersion");
	}
		
	private void setPid(string _pid)
	{
		pid = _pid;
	}
		
	/// <summary>
	/// A null string becomes -1, and a non-numeric one makes int.Parse throw.
	/// </summary>
	private void setQuantity(string _quantity)
	{
		if(_quantity != null)
			quantity = int.Parse(_quantity);	
		else
			quantity = -1;		
		
		Debug.Log("setQuantity : " + _quantity);
	}
	
	/// <summary>
	/// A null id is stored as the literal text "null"; setOrderKey and setStateValue do the same.
	/// </summary>
	private void setUid(string _uid)
	{
		uid = _uid;
			
		if(uid == null)
			uid = "null";		
		
		Debug.Log("setUid : " + uid);			
	}
	
	private void setOrderKey(string _orderKey)
	{
		orderKey = _orderKey;	
			
		if(orderKey == null)
			orderKey = "null";		
		
		Debug.Log("setOrderKey : " + orderKey);						
	}
	
	private void setStateValue(string _stateValue)
	{
		stateValue = _stateValue;		
		
		if(stateValue == null)
			stateValue = "null";
		
		Debug.Log("setStateValue : " + stateValue);
	}
	
	
	/// <summary>
	/// Reads the statics filled by the setters, so those must have run for the current event first.
	/// Every branch, including an unknown state, ends with resetSetting.
	/// </summary>
	private void sendCallback(string state)
	{
		if("GET_ITEM_LIST".CompareTo(state) == 0)
		{						
			string[] itemInfo = (stateValue as string).Split('\t');
			
			Debug.Log("strTokens.Length : " + itemInfo.Length);
			
			// The item count is the token count divided by four; for example, the tokens a, $1, A,
			// Alpha, b, $2, B, Beta are 8 tokens and yield 2 items.
			itemList = new ItemList[itemInfo.Length/4];
						
			int itemListCount = 0;
			int i = 0;
			foreach (string info in itemInfo)
			{
				// Position modulo 4 picks the field, and the fourth field completes the item and
				// advances itemListCount.
				if(i%4==0) //for productID
				{	
					itemList[itemListCount] = new ItemList();
					itemList[itemListCount].productID = info;
		            i++;
				}
				else if(i%4==1) //for formattedString
				{
					itemList[itemListCount].formattedString = info;
					i++;
				}
				else if(i%4==2) //for localizedTitle
				{
					itemList[itemListCount].localizedTitle = info;
					i++;
				}
				else if(i%4==3) //for localizedDescription
				{
					itemList[itemListCount].localizedDescription = info;
					itemListCount++;
					i++;
				}
			}
			
			// quantity is overwritten with the number of completed items, whatever setQuantity
			// stored.
			quantity = itemListCount;
			stateValue = itemList;
			
			if(stateValue == null)
				stateValue = "stateValue null";
			
			Icb.GET_ITEM_LIST(pid, quantity, uid, orderKey, stateValue);
			resetSetting();						
		}
		else if ("BUY_SUCCESS".CompareTo(state) == 0)
		{				
			// The raw string is replaced by its tab-separated tokens and passed on as a string[].
			string[] successInfo = (stateValue as string).Split('\t');

			stateValue = successInfo;			
			Icb.BUY_SUCCESS(pid, quantity, uid, orderKey, stateValue);			
			resetSetting();
		}
		else if ("BUY_FAILED".CompareTo(state) == 0)
		{			
			string[] failInfo	= (stateValue as string).Split('\t');
			errorStateValue = new ErrorStateValue ();
			
			// Only the first three tokens are kept, as code, value and message. For E1, V, boom,
			// x, the x is dropped.
			int i = 0;
			foreach (string fail in failInfo)
			{
				switch (i) {
				case 0:
					errorStateValue.errorCode = fail;
					i++;
					break;
				case 1:
					errorStateValue.errorValue = fail;
					i++;
					break;
				case 2:
					errorStateValue.errorMsg = fail;
					i++;
					break;
				default:
					break;
				}
			}
			stateValue = errorStateValue;
			
			if(stateValue == null)
				stateValue = "stateValue null";
			
			Icb.BUY_FAILED(pid, quantity, uid, orderKey, stateValue);
			resetSetting();
		}
		else if ("BUY_CANCELED".CompareTo(state) == 0)
		{					
			Icb.BUY_CANCELED(pid, quantity, uid, orderKey, stateValue);
			resetSetting();
		}
		else if ("RESTORE_SUCCESS".CompareTo(state) == 0)
		{			
			string[] successInfo = (stateValue as string).Split('\t');
			
			stateValue = successInfo;
			Icb.RESTORE_SUCCESS(pid, quantity, uid, orderKey, stateValue);
			resetSetting();
		}
		else
		{
			resetSetting();			
		}				
	}
	
	/// <summary>
	/// Clears every per-event field; quantity goes back to 0, not -1.
	/// </summary>
	private void resetSetting()
	{
		pid = null;
		quantity = 0;
		uid = null;
		orderKey = null;
		stateValue = null;		
	}
	
	private void setAUTHORIZE_LICENSE_SUCCESS(string stateValue)
	{
		Ilicensecb.AUTHORIZE_LICENSE_SUCCESS(stateValue);
	}
	
	private void setAUTHORIZE_LICENSE_FAILED(string stateValue)
	{
		Ilicensecb.AUTHORIZE_LICENSE_FAILED(stateValue);
	}

	/// <summary>
	/// The text is parsed to an int before it reaches the callback, and non-numeric text makes
	/// int.Parse throw.
	/// </summary>
	private void setTARGETING_SUCCESS(string target)
	{
		Itargetcb.TARGETING_SUCCESS(int.Parse(target));
	}

	private void setTARGETING_FAILED(string error)
	{
		Itargetcb.TARGETING_FAILED(int.Parse(error));
	}

	
}
