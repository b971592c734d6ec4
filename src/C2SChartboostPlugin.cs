/*
 * Wraps a Java plugin object on Android and forwards each abstract call of
 * C2SChartboostPluginInterface to the Java method of the same name, passing the arguments through
 * unchanged. The constructor builds that single Java object from the current Unity activity, and
 * every later call goes through it, so an instance can only be made where the Unity player class
 * is present.
 */
using UnityEngine;


public class C2SChartboostPlugin : C2SChartboostPluginInterface
{
	private AndroidJavaObject chartboost;
	
	public C2SChartboostPlugin() 
	{
		Debug.Log("C2SChartboostPlugin()");
		
		// The activity is read from the player's static currentActivity field and handed to the
		// Java constructor as its only argument.
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");			
		chartboost = new AndroidJavaObject("com.galrarex.cpi.chartboost.plugin.ChartboostUnityPlugin", context);
	}
	
	public override int getVersion()
	{		
		// The version comes back as an int, unlike the string versions returned by the other
		// plugin wrappers.
		return chartboost.Call<int>("getVersion");
	}
	
	public override void setLog(bool isLog)
	{		
		chartboost.Call("setLog", isLog);			
	}
	
	public override void setEnable(bool isEnable)
	{
		chartboost.Call("setEnable", isEnable);			
	}
	
	public override void setNotifier(string unityObjName, string unityFuncName)
	{
		chartboost.Call("setNotifier", unityObjName, unityFuncName);			
	}
	
	public override void install(string appID, string appSignature) 
	{		
		chartboost.Call("install", appID, appSignature);			
	}
	
	public override void loadInterstitial()
	{
		chartboost.Call("loadInterstitial");			
	}
	
	public override void showInterstitial()
	{		
		chartboost.Call("showInterstitial");			
	}
	
	public override void pause()
	{		
		chartboost.Call("pause");			
	}
	
	public override void resume()
	{		
		chartboost.Call("resume");			
	}
}
