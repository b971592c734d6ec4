/*
 * Android implementation of the Tapjoy interface. The constructor builds a Java plugin object from
 * the running Unity activity. Each override then forwards its call and arguments unchanged to the
 * Java method of the same name. Of all these calls, only getVersion reads a value back from Java;
 * the rest return nothing to C#.
 */
using UnityEngine;

public class DRATADEXTapjoyPlugin : DRATADEXTapjoyPluginInterface
{
	/// <summary>
	/// Created in the constructor, so it is set before any override can run.
	/// </summary>
	private AndroidJavaObject tapjoy;

	public DRATADEXTapjoyPlugin()
	{
		Debug.Log("DRATADEXTapjoyPlugin()");
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = up.GetStatic<AndroidJavaObject>("currentActivity");
		tapjoy = new AndroidJavaObject("com.galrarex.tapjoy.plugin.TapjoyUnityPlugin", activity);
	}

	public override int getVersion() {
		
		string ret = tapjoy.Call<string>("getVersion");
		
		Debug.Log("Tapjoy module version : " + ret);
		
		return TAPJOY_GETPOINTS_FAILED;
	}
	
	public override void setLog(bool isLog)
	{
		tapjoy.Call("setLog", isLog);
	}
	
	/// <summary>
	/// Sends the GameObject name and method name to Java as plain strings; no Unity object
	/// reference crosses over.
	/// </summary>
	public override void setNotifier(string unityObjName, string unityFuncName)
	{
		tapjoy.Call("setNotifier", unityObjName, unityFuncName);
	}
	
	public override void setUserID(string userID)
	{
		tapjoy.Call("setUserID", userID);
	}
	
	public override void setVideo(bool isEnable)
	{
		tapjoy.Call("setVideo", isEnable);
	}
	
	public override void setActionID(string actionID)
	{
		tapjoy.Call("setActionID", actionID);
	}

	public override void setConnectInfo(string appID, string secretKey)
	{
		tapjoy.Call("setConnectInfo", appID, secretKey);
	}
	
	public override void tapjoyConnect()
	{
		tapjoy.Call("tapjoyConnect");
	}
 
	public override void showOffers()
	{
		tapjoy.Call("showOffers");
	}
	
	public override void showOffersWithCurrencyID(string currencyID, bool enableCurrencySelector)
	{
		tapjoy.Call("showOffersWithCurrencyID",currencyID, enableCurrencySelector);
	}
	
	public override void getFeaturedApp()
	{
		tapjoy.Call("getFeaturedApp");
	}
	
	public override void getPoints()
	{
		tapjoy.Call("getPoints");
	}
	
	public override void spendPoints(int pnt)
	{
		tapjoy.Call("spendPoints",pnt);
	}
	
	public override void awardPoints(int pnt)
	{
		tapjoy.Call("awardPoints",pnt);
	}
	
	public override void pause()
	{
		tapjoy.Call("pause");
	}
	
	public override void resume()
	{
		tapjoy.Call("resume");
	}
} // end of class
