/*
 * Android implementation of FlurryPluginInterface. The constructor creates a Java
 * WrapperStatistics object, and Start and End invoke its static FlurryStart and FlurryEnd methods.
 */
using UnityEngine;

public class FlurryPlugin : FlurryPluginInterface
{
	private AndroidJavaObject flurry;

	public FlurryPlugin()
	{
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = up.GetStatic<AndroidJavaObject>("currentActivity");
		Debug.Log("FlurryPluginInit");
		flurry = new AndroidJavaObject("com.galrarex.wrapper.WrapperStatistics");
	}
	public override void Start()
	{		
		flurry.CallStatic("FlurryStart","YOUR_FLURRY_API_KEY",false);	
	}
	
	public override void End()
	{
		flurry.CallStatic("FlurryEnd");	
	}
} // end of class
