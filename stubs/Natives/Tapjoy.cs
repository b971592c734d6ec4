// Stand-in for the native offer-wall plugin (com.galrarex.tapjoy.plugin.TapjoyUnityPlugin) behind
// DRATADEXTapjoyPlugin. The points are Natives.TapjoyPoints. A points answer is sent as points*100 (the
// game divides it by 100; that keeps it apart from the result codes 1..5); spending takes points away.
public class TapjoyNative
{
	const int SPENDPOINTS = 3, CLOSE = 5, SPENDPOINTS_FAILED = -3;
	string notifyObject, notifyMethod;
	public int OffersShown;

	public void setNotifier(string unityObjName, string unityFuncName) { notifyObject = unityObjName; notifyMethod = unityFuncName; }
	public void setLog(bool isLog) { }
	public void setConnectInfo(string appID, string secretKey) { }
	public void tapjoyConnect() { }
	public void getFeaturedApp() { }

	/// <summary>The offer wall shows nothing; closing it is reported at once.</summary>
	public void showOffers()
	{
		OffersShown++;
		UnityEngine.Debug.Log("Tapjoy offer wall shown");
		Natives.Send(notifyObject, notifyMethod, CLOSE.ToString());
	}

	public void getPoints() { Natives.Send(notifyObject, notifyMethod, (Natives.TapjoyPoints * 100).ToString()); }

	public void spendPoints(int pnt)
	{
		if(pnt < 0 || pnt > Natives.TapjoyPoints)
		{
			Natives.Send(notifyObject, notifyMethod, SPENDPOINTS_FAILED.ToString());
			return;
		}
		Natives.TapjoyPoints -= pnt;
		Natives.Send(notifyObject, notifyMethod, SPENDPOINTS.ToString());
	}
}
