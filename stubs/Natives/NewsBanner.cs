// Stand-in for the native news-banner plugin (com.galrarex.module.newsbanner2.plugin.NewsBannerPlugin)
// behind C2SNewsBanner2Plugin: it keeps whether the banner is shown and reports ready/open/close.
public class NewsBannerNative
{
	const int READY = 0, OPEN = 1, CLOSE = 2;
	string notifyObject, notifyMethod;
	public bool Showing;

	public void setNotifier(string unityObjName, string unityFuncName) { notifyObject = unityObjName; notifyMethod = unityFuncName; }
	public void setUnityCPINotifier(string unityObjName, string unityFuncName) { }
	public void newsbannerUnityInit(int orientation, int position, int offsetVal) { Natives.Send(notifyObject, notifyMethod, READY.ToString()); }

	public void newsBannerShow()
	{
		Showing = true;
		Natives.Send(notifyObject, notifyMethod, OPEN.ToString());
	}

	public void newsBannerHide()
	{
		if(!Showing) return;
		Showing = false;
		Natives.Send(notifyObject, notifyMethod, CLOSE.ToString());
	}
}
