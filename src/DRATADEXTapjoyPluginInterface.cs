/*
 * Abstract contract for the Tapjoy bridge, extending C2SCommonPluginInterface, with one abstract
 * method for each Java call so that callers can hold this type instead of the Android class. The
 * positive constants number the request kinds from 1 to 5. The failure constants are the negatives
 * of the first four, so each failure code is minus its request code, and TAPJOY_CLOSE has no
 * failure counterpart.
 */
using UnityEngine;

public abstract class DRATADEXTapjoyPluginInterface : C2SCommonPluginInterface
{
	
	public const int TAPJOY_GETPOINTS = 1;
	public const int TAPJOY_FEATUREDAPP = 2;
	public const int TAPJOY_SPENDPOINTS = 3;
	public const int TAPJOY_AWARDPOINTS = 4;
	public const int TAPJOY_CLOSE = 5;
	
	
	public const int TAPJOY_GETPOINTS_FAILED = -1;
	public const int TAPJOY_FEATUREDAPP_FAILED = -2;
	public const int TAPJOY_SPENDPOINTS_FAILED = -3;
	public const int TAPJOY_AWARDPOINTS_FAILED = -4;
	
	public abstract int getVersion();

	public abstract void setLog(bool isLog);

	public abstract void setNotifier(string unityObjName, string unityFuncName);

	public abstract void setUserID(string userID);
	
	public abstract void setVideo(bool isEnable);
	
	public abstract void setActionID(string actionID);
	
	public abstract void setConnectInfo(string appID, string secretKey);
	
	public abstract void tapjoyConnect();
	
	public abstract void showOffers();

	public abstract void showOffersWithCurrencyID(string currencyID, bool enableCurrencySelector);
	
	public abstract void getFeaturedApp();
	
	public abstract void getPoints();
	
	public abstract void spendPoints(int pnt);
	
	public abstract void awardPoints(int pnt);
	
	public abstract void pause();
	
	public abstract void resume();
	
} // end of class
