// Stand-in for the native interstitial-ad plugin (com.galrarex.cpi.chartboost.plugin.ChartboostUnityPlugin)
// behind C2SChartboostPlugin: it loads at once, shows nothing and reports the ad closed.
public class ChartboostNative
{
	const int CB_LOAD_SUCCESS = 3, CB_CLOSE = 5;
	string notifyObject, notifyMethod;
	public bool Enabled;
	public int Shown;

	public void setLog(bool isLog) { }
	public void install(string appID, string appSignature) { }
	public void setNotifier(string unityObjName, string unityFuncName) { notifyObject = unityObjName; notifyMethod = unityFuncName; }
	public void setEnable(bool isEnable) { Enabled = isEnable; }
	public void loadInterstitial() { Natives.Send(notifyObject, notifyMethod, CB_LOAD_SUCCESS.ToString()); }

	/// <summary>A disabled plugin shows no ad and sends nothing.</summary>
	public void showInterstitial()
	{
		if(!Enabled) return;
		Shown++;
		Natives.Send(notifyObject, notifyMethod, CB_CLOSE.ToString());
	}
}
