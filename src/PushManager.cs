/*
 * Wraps a push plugin for a single scheduled local notification. The first instance to reach Start
 * becomes the persistent singleton, and later ones destroy themselves. A coroutine then waits for
 * the game context and its UI text, loads the localized texts, creates the plugin and clears any
 * pending notification. RegiLocalPush and UnRegiLocalPush do nothing when Enable is false.
 */
using UnityEngine;
using System.Collections;

public class PushManager : MonoBehaviour 
{
	/// <summary>
	/// One ID serves for both registering and unregistering, so every call targets the same
	/// notification.
	/// </summary>
	public const int KEYRECV_PUSHID = 55555;

	string TICKER_MSG = "Default Ticker Message";
	string NOTI_MSG = "Default Noti Message";
	string TITLE_MSG = "Default Tiitle Message";

	private DRATADEXPushPlugin pushPlugin;	
	private PushCallback pushCallback;

	/// <summary>
	/// Set from saved data in Start.
	/// </summary>
	public bool Enable = true;
	
	static PushManager instance;
	public static PushManager Instance
	{
		get
		{			
			return instance;
		}
	}

	void Awake()
	{
	}

	// Use this for initialization
	void Start () 
	{
		if( instance != null)
		{
			DestroyObject(gameObject);
			return;
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(this);
		}

		Enable = SaveDataManager.GetInstance.GetPushState();
		
		StartCoroutine(PushInit());
	}

	IEnumerator PushInit()
	{
		// Yields one frame at a time. The plugin stays null until this coroutine ends, so the
		// register methods must not run with Enable true before then.
		while(GameContext.GetInstance == null){yield return 0;}
		GameContext gameContext = GameContext.GetInstance;
		while(gameContext.UIText == null){yield return 0;}
		TICKER_MSG = gameContext.UIText.GetText(null, UITextData.LIST.POPUP, 200);
		TITLE_MSG = gameContext.UIText.GetText(null, UITextData.LIST.POPUP, 201);
		NOTI_MSG = gameContext.UIText.GetText(null, UITextData.LIST.POPUP, 202);
		
		pushCallback = new PushCallback();
		pushPlugin = gameObject.AddComponent<DRATADEXPushPlugin>();
		pushPlugin.createPlugin();
		pushPlugin.setLogged(false);
		pushPlugin.setOperationLocalPushOnRunning(false);		
		
		UnRegiLocalPush();
	}


	public void RegiLocalPush(long notiAfterSecond)
	{
		if(Enable == true)
		{
			pushPlugin.registerUnityCallbackHandler(pushCallback);
			// The delay is in seconds from now, as the log line shows.
			pushPlugin.registerLocalpush(KEYRECV_PUSHID , TITLE_MSG, NOTI_MSG, TICKER_MSG, "bar,popup", string.Empty, string.Empty, "app", notiAfterSecond);
			Debug.Log("Regi push : " + (notiAfterSecond) + " sec");		
		}
	}
	
	public void UnRegiLocalPush()
	{
		if(Enable == true)
		{
			pushPlugin.unRegisterUnityCallbackHandler();
			pushPlugin.unRegisterLocalpush(KEYRECV_PUSHID);
		}
	}


	public string GetPushKey()
	{
		return pushPlugin.getRegistrationId();
	}
	
	void OnDestroy()
	{
		if(pushPlugin != null)
		{
			pushPlugin.destroy();
		}
	}	
}


internal class PushCallback : DRATADEXPushCallback
{
	public PushCallback()
	{
	}
	public void onReceivedGCMPush(int pushID, int remainPushCallback)
	{
		Debug.Log("onReceivedGCMPush pushID : " + pushID + ", remainPushCallback : " + remainPushCallback );
	}
	
	public void onReceivedLocalPush(int pushID, int remainPushCallback)
	{
		Debug.Log("onReceivedLocalPush pushID : " + pushID + ", remainPushCallback : " + remainPushCallback );
	}
}
