// Stand-in for the publisher's active-user (terms agreement) plugin, C2SActiveUserPlugin. On start() the native side
// answers the agreement callback at once (on a later frame, by UnitySendMessage) when no agreement screen is enabled,
// which is the case on every system but the one GalrarexWrapper enables it for. With the screen enabled it shows
// nothing and waits: the host's AgreeTerms() is the player agreeing.
using UnityEngine;

public class C2SActiveUserPlugin
{
	static C2SActiveUserPlugin waiting;

	string callbackObject;
	string callbackMethod;
	bool userAgreeUI;

	public void setLogged(bool logged) { }

	public void setUserAgreeCallback(string objectName, string method)
	{
		callbackObject = objectName;
		callbackMethod = method;
	}

	public void setEnableUserAgreeUI()
	{
		userAgreeUI = true;
	}

	public void start()
	{
		Debug.Log("[C2SActiveUser] start");
		if (userAgreeUI) waiting = this;
		else Answer();
	}

	public void showUserAgreeTerms()
	{
		Debug.Log("[C2SActiveUser] showUserAgreeTerms");
	}

	/// <summary>Host: the player agrees on the agreement screen.</summary>
	public static void AgreeTerms()
	{
		if (waiting != null) waiting.Answer();
		waiting = null;
	}

	void Answer()
	{
		C2SHub2Plugin.NativeCallbacks.Send(callbackObject, callbackMethod, "1");
	}
}
