/*
 * Wraps an Android Java push-notification object so Unity scripts can switch push, sound and
 * vibration settings, schedule or cancel local notifications, and receive results. createPlugin
 * builds the Java object from the running Unity activity and must run before any other method,
 * since each of them calls through pushPlugin. Results come back as tab-separated strings to
 * setOnReceivedGCMPush and setOnReceivedLocalPush. Those methods parse the strings and pass them
 * to the callback stored by registerUnityCallbackHandler.
 */
using UnityEngine;
using System;

public class DRATADEXPushPlugin : MonoBehaviour
{
	public const int GCMPush = 1;
	public const int LocalPush = 2;

	public const int DEFAULT_FALSE = 0;
	public const int DEFAULT_TRUE = 1;
	public const int USER_FALSE = 2;
	public const int USER_TRUE = 3;

	/// <summary>
	/// Null until createPlugin runs; every other method dereferences it.
	/// </summary>
	private AndroidJavaObject pushPlugin;
	/// <summary>
	/// Set only by registerUnityCallbackHandler and read with no null check by the two
	/// setOnReceived methods, so a handler must be registered before any result string arrives.
	/// </summary>
	private DRATADEXPushCallback pushCB;
	
	public void createPlugin()
	{
		// The Java constructor takes the running Android activity, read from the static
		// currentActivity field of UnityPlayer.
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = up.GetStatic<AndroidJavaObject>("currentActivity");
		pushPlugin = new AndroidJavaObject("com.galrarex.module.push.unityplugin.PushUnityPlugin",activity);
		
	}
	
	public string getVersion()
	{
		string ret = pushPlugin.Call<string>("getVersion");
		return ret;
	}
	
	
	public void setPush(int push)
	{
		pushPlugin.Call("setPush",push);
	}
	public void setSound(int sound)
	{
		pushPlugin.Call("setSound",sound);
	}
	public void setVib(int vib)
	{
		pushPlugin.Call("setVib",vib);
	}

	public int getPush()
	{
		int result = pushPlugin.Call<int>("getPush");
		return result;
	}

	public int getSound()
	{
		int result = pushPlugin.Call<int>("getSound");
		return result;
	}

	public int getVib()
	{
		int result = pushPlugin.Call<int>("getVib");
		return result;
	}



	/// <summary>
	/// Each overload forwards its arguments in the same order, and the Java overload is chosen by
	/// the count and types of those arguments. after must therefore stay a long to match a Java
	/// long parameter.
	/// </summary>
	public void registerLocalpush (int pushID, string title, string msg, string ticker, string type, string icon,  string sound, string active, long after)
	{
		pushPlugin.Call("registerLocalpush", pushID, title, msg, ticker, type, icon, sound, active, after);
	}

	public void registerLocalpush (int pushID, string title, string msg, string ticker, string type, string icon, string sound, string active, long after, string broadcastAction)
	{
		pushPlugin.Call("registerLocalpush", pushID, title, msg, ticker, type, icon, sound, active, after, broadcastAction);
	}

	public void registerLocalpush (int pushID, string title, string msg, string bigmsg, string ticker, string type, string icon, string sound, string active, long after, string broadcastAction)
	{
		pushPlugin.Call("registerLocalpush", pushID, title, msg, bigmsg, ticker, type, icon, sound, active, after, broadcastAction);
	}
	
	public void registerLocalpush (int pushID, string title, string msg, string bigmsg, string ticker, string type, string icon, string sound, string active, long after, string broadcastAction, int buckettype, int bucketsize)
	{
		pushPlugin.Call("registerLocalpush", pushID, title, msg, bigmsg, ticker, type, icon, sound, active, after, broadcastAction, buckettype, bucketsize);
	}
	
	/// <summary>
	/// Sends all the notification fields as one JSON string instead of as separate arguments.
	/// </summary>
	public void registerLocalpush (string jsonPushData)
	{
		pushPlugin.Call("registerLocalpush", jsonPushData);
	}
	
	public void unRegisterLocalpush (int pushID)
	{
		pushPlugin.Call("unRegisterLocalpush", pushID);
	}
	
	/// <summary>
	/// Only this GameObject's name is passed to Java; the C# callback itself stays in pushCB for
	/// the setOnReceived methods to use.
	/// </summary>
	public void registerUnityCallbackHandler(DRATADEXPushCallback pushCallback)
	{
		pushCB = pushCallback;
		pushPlugin.Call("registerUnityCallbackHandler", gameObject.name);
	}
	
	public void unRegisterUnityCallbackHandler()
	{
		pushPlugin.Call("unRegisterUnityCallbackHandler");
	}
	
	public void setOperationLocalPushOnRunning(bool b)
	{
		pushPlugin.Call("setOperationLocalPushOnRunning", b);
	}
	
	public void setOperationGCMPushOnRunning(bool b)
	{
		pushPlugin.Call("setOperationGCMPushOnRunning", b);
	}
	
	public void setLogged(bool b)
	{
		pushPlugin.Call("setLogged", b);
	}
	
	public void setAppIdForIdentity(string _appid)
	{
		pushPlugin.Call("setAppIdForIdentity", _appid);
	}
	
	public void destroy()
	{
		pushPlugin.Call("destroy");
	}
	
	/// <summary>
	/// Expects a result and an error code as two integers separated by a tab. For example, "1\t0"
	/// splits into ["1","0"], giving result 1 and errorCode 0. A message with no tab leaves one
	/// element, so data[1] throws, and non-numeric text makes int.Parse throw a FormatException.
	/// </summary>
	public void setOnReceivedGCMPush(string pushGCMCallbackMsg)
	{
		string[] data = pushGCMCallbackMsg.Split('\t');
		int result = int.Parse(data[0]);
		int errorCode = int.Parse(data[1]);
		pushCB.onReceivedGCMPush(result,errorCode);
	}
	
	/// <summary>
	/// Uses the same tab-separated format and parsing as the GCM handler, but the values go to
	/// onReceivedLocalPush.
	/// </summary>
	public void setOnReceivedLocalPush(string pushLocalCallbackMsg)
	{
		string[] data = pushLocalCallbackMsg.Split('\t');
        int result = int.Parse(data[0]);
        int errorCode = int.Parse(data[1]);
		pushCB.onReceivedLocalPush(result,errorCode);
	}
	
	public string getRegistrationId()
	{
		string ret = pushPlugin.Call<string>("getRegistrationId");
		return ret;
	}

	public void setOperationOnRunning(bool b)
	{
		pushPlugin.Call("setOperationOnRunning", b);
	}

} // end of class
