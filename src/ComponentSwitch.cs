using UnityEngine;

/// <summary>
/// Build switches: the market the build is made for, its version and which vendor modules it
/// turns on. A module that is off makes GalrarexWrapper skip its plugin.
/// </summary>
public class ComponentSwitch
{
	/// <summary>
	/// The value is handed to the in-app plugin as its market number (GalrarexWrapper.InAppInit).
	/// </summary>
	public enum MARKET
	{
		NONE,
		GOOGLE_PLAY,
		T_STORE,
		OLLEH,
		OZ,
		APPLE_APPSTORE,
	}

	public static MARKET marketType = MARKET.GOOGLE_PLAY;

	public static string Version = "1.0.0";
	public static bool QA_Version = false;
	public static int GameIndex = 1;

	public static bool c2sActiveUser = true;
	public static bool c2sChartboost = true;
	public static bool c2sNewsbanner2 = true;
	public static bool c2sTapjoy = true;
	public static bool inAppModule = true;
}
