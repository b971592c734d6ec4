// Stand-in for the native (Java) sides of the ad, offer-wall, push and analytics plugins that the game's
// plugin classes reach through AndroidJavaObject. Natives.Install() registers each under the Java class
// name the plugin asks for; the host calls it once after EngineHost.Reset(). Answers go back the way
// UnitySendMessage delivers them: GameObject.Find(objectName).SendMessage(method, message).
using System.Collections.Generic;
using UnityEngine;

public static partial class Natives
{
	/// <summary>Offer-wall points on the device (the host sets them; 0 by default).</summary>
	public static int TapjoyPoints;
	/// <summary>Local reminders the push service holds, by push id (kept across plugin instances, as the OS keeps them).</summary>
	public static readonly Dictionary<int, string> LocalPushes = new Dictionary<int, string>();
	/// <summary>The device's push registration id, given on the first ask.</summary>
	internal static string PushRegistrationId;

	public static ChartboostNative Chartboost { get; private set; }
	public static NewsBannerNative NewsBanner { get; private set; }
	public static TapjoyNative Tapjoy { get; private set; }

	public static void Install()
	{
		TapjoyPoints = 0;
		LocalPushes.Clear();
		PushRegistrationId = null;
		Chartboost = null; NewsBanner = null; Tapjoy = null;
		AndroidJavaObject.RegisterNative("com.galrarex.cpi.chartboost.plugin.ChartboostUnityPlugin", a => Chartboost = new ChartboostNative());
		AndroidJavaObject.RegisterNative("com.galrarex.module.newsbanner2.plugin.NewsBannerPlugin", a => NewsBanner = new NewsBannerNative());
		AndroidJavaObject.RegisterNative("com.galrarex.tapjoy.plugin.TapjoyUnityPlugin", a => Tapjoy = new TapjoyNative());
		AndroidJavaObject.RegisterNative("com.galrarex.module.push.unityplugin.PushUnityPlugin", a => new PushNative());
		AndroidJavaObject.RegisterNative("com.galrarex.wrapper.WrapperStatistics", a => new FlurryNative());
	}

	/// <summary>UnitySendMessage: a message to an object that is not in the scene is dropped.</summary>
	internal static void Send(string objectName, string method, string message)
	{
		if(string.IsNullOrEmpty(objectName)) return;
		GameObject target = GameObject.Find(objectName);
		if(target != null) target.SendMessage(method, message);
	}
}
