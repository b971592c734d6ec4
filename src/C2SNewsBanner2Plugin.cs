/*
 * Forwards the news banner calls of C2SNewsBanner2PluginInterface to a Java object built in the
 * constructor from the current Unity activity. Most C# methods map to Java methods with other
 * names, such as init to newsbannerUnityInit, setCPINotifier to setUnityCPINotifier and show to
 * newsBannerShow. Renaming either side therefore means updating the method strings here.
 */
using UnityEngine;


public class C2SNewsBanner2Plugin : C2SNewsBanner2PluginInterface
{
	private AndroidJavaObject newsbanner2;

	public C2SNewsBanner2Plugin() 
	{				
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");			
		newsbanner2 = new AndroidJavaObject("com.galrarex.module.newsbanner2.plugin.NewsBannerPlugin", context);
	}
	
	public override string getVersion()
	{	
		return newsbanner2.Call<string>("getVersion");
	}
	
	public override void init(int orientation, int position, int offsetVal)
	{	
		// The three ints go through raw; the orientation and position constants on the interface
		// list the values it defines.
		newsbanner2.Call("newsbannerUnityInit", orientation, position, offsetVal);
	}
	
	public override void setNotifier(string unityObjName, string unityFuncName)
	{
		newsbanner2.Call("setNotifier", unityObjName, unityFuncName);			
	}
	
	public override void setCPINotifier(string unityObjName, string unityFuncName)
	{
		newsbanner2.Call("setUnityCPINotifier", unityObjName, unityFuncName);	
	}
	
	public override void setHubUID(string uid) 
	{	
		newsbanner2.Call("newsBannerSetHubUID", uid);			
	}
	
	public override void show()
	{
		newsbanner2.Call("newsBannerShow");			
	}
	
	public override void forceShow(bool showTab)
	{	
		newsbanner2.Call("newsBannerForceShow", showTab);	
	}
	
	public override void hide()
	{
		newsbanner2.Call("newsBannerHide");
	}
	
	public override void destroy()
	{		
		newsbanner2.Call("newsBannerDestroy");
	}
	
	public override void rotate(int orientation)
	{
		
	}
	
	public override void suspend()
	{		
		newsbanner2.Call("newsBannerSuspend");
	}
	
	public override void resume()
	{
		newsbanner2.Call("newsBannerResume");
	}

}
