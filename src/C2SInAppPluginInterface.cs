using UnityEngine;
 
/// <summary>
/// A MonoBehaviour, so the plugin sits on a GameObject. createPlugin must run before any iap call,
/// because it creates the Java object those calls use.
/// </summary>
public abstract class C2SInAppPluginInterface : MonoBehaviour
{
	//market number
	
	public const int GoogleInAppBilling = 1;
	/// <summary>
	/// Market numbers are the billingTarget values for iapInitialize. GoogleInAppBilling (1) and
	/// GooglePlayBilling (15) are separate targets.
	/// </summary>
	public const int TstoreBilling = 2;
	public const int ollehMarketBilling = 3;
	public const int OZstoreBilling = 4;
	public const int ThirdPartyBilling = 5;
	public const int qiipBilling = 6;
	public const int HamiBilling = 7;
	public const int LebiBilling = 8;
	public const int PlasmaBilling = 9;
	public const int AmazonBilling = 10;
	public const int KDDIBilling = 11;
	public const int MMBilling = 12;
	public const int MBizBilling = 13;
	/// <summary>
	/// The numbering skips 14 between MBizBilling and GooglePlayBilling.
	/// </summary>
	public const int GooglePlayBilling = 15;

	/** GET_ITEM_LIST, BUY_SUCSSES 시, 넘어오는 stateValue의 실제 값을 담고있는 const **/
	//Common stateMsg
	public const int MARKET_NUMBER = 0;
	/// <summary>
	/// The stateValue constants form one numbering shared by all markets and do not restart per
	/// market. MARKET_NUMBER and MARKET_NAME are common to all.
	/// </summary>
	public const int MARKET_NAME = 1;
	
	//GoogleStore success stateValue length
	public const int GOOGLEINAPP_RECEIPT = 2;
	/// <summary>
	/// Each market takes its own slots in the shared range. For example, the Google In-App receipt
	/// and signature are 2 and 3.
	/// </summary>
	public const int GOOGLEINAPP_SIGNATURE = 3;
	
	//TStore success stateValue length
	public const int TSTORE_TID = 4;
	public const int TSTORE_DATELOCAL = 5;
	
	//OllehMarket success stateValue length
	public const int OLLEHMARKET_TRANSACTIONID = 6;
	public const int OLLEHMARKET_DATELOCAL = 7;
	
	//OZStore success stateValue length
	public const int OZSTORE_DATELOCAL = 8;
	
	//ThirdParty success stateValue length
	public const int THIRDPARTY_ORDERKEY = 9;
	
	//TU Media Qiip success stateValue length
	public const int QIIP_DATELOCAL = 10;
	
	//Hami success stateValue length
	public const int HAMI_DATELOCAL = 11;
	
	//Lebi success stateValue length
	public const int LEBI_BILLINGNUM = 12;
	
	//Carrier billing implement Plasma success stateValue length
	public const int PLASMA_PAYMENTID = 13;
	/// <summary>
	/// Plasma is the largest group, with eight values from 13 to 20.
	/// </summary>
	public const int PLASMA_PURCHASEID= 14;
	public const int PLASMA_ITEMID = 15;
	public const int PLASMA_VERIFYURL = 16;
	public const int PLASMA_PARAM1 = 17;
	public const int PLASMA_PARAM2 = 18;
	public const int PLASMA_PARAM3 = 19;
	public const int PLASMA_PURCHASEDATE = 20;
	
	//Amazon success stateValue length
	public const int AMAZON_PRODUCTID = 21;
	public const int AMAZON_USERID = 22;
	public const int AMAZON_PURCHASETOKEN = 23;
	public const int AMAZON_REQUESTID = 24;

	//KDDI success stateValue length
	public const int KDDI_TRANSACTION = 25;
	public const int KDDI_SIGNATURE = 26;

	//MM success stateValue length
	public const int MM_ORDERID = 27;
	public const int MM_PURCHASEDATE = 28;

	//MBizEMoney success stateValue length
	public const int MBIZ_EMONEY = 29;
	public const int MBIZ_PURCHASEDATE = 30;

	//google Play
	public const int GOOGLEPLAY_RECEIPT = 35;
	/// <summary>
	/// Google Play skips 31 to 34. Its 36 is one below MAX_SUCCESS_STATE_VALUE (37), which bounds
	/// the whole numbering.
	/// </summary>
	public const int GOOGLEPLAY_SIGNATURE = 36;

	//Max success stateValue length
	public const int MAX_SUCCESS_STATE_VALUE = 37;
		
	/**
	 * Function
	 * 
	 * 플러그인 객체를 생성합니다.
	 */
	public abstract void createPlugin();
	
	
	/** IInAppInterface **/
	
	/**
	 * Function
	 * 
	 * 플러그인의 callback 값을 전달받기 위해 사용됩니다.
	 * @param IinAppCallback 플러그인에서 콜백을 받기 위해 등록해야되는 인터페이스
	 */
	public abstract void setCallback(IInAppCallback IinAppCallback);
	
	/**
	 * Function
	 * 
	 * 플러그인의 IAP를 초기화 하기 위해 사용됩니다.
	 * 인앱 결제를 시작시 호출해야됩니다.
	 * @param billingTarget 사용할 플랫폼을 결정
	 * @param pids 아이템의 리스트를 가지고 있는 변수
	 * @param appid 인앱 변수
	 * @param autoverify default true
	 */
	public abstract int iapInitialize(int billingTarget, string[] pids, string appid, bool autoVerify);
	
	/**
	 * Function
	 * 
	 * iapInitialize memory free
	 * 인앱 결제가 끝난 후 호출해야됩니다.
	 */
	public abstract void iapUninitialize();
	
	/**
	 * Function
	 * 
	 * Store UI 시작
	 */
	public abstract void iapStoreStart();
	
	/**
	 * Function
	 * 
	 * Store UI 종료
	 */
	public abstract void iapStoreEnd();
	
	/**
	 * Function
	 * 
	 * 아이템 복구
	 * @param hubuid hub uid
	 */
	public abstract void iapRestoreItem(string hubuid);
	
	/**
	 * Function
	 * 
	 * IapBuy시 인자값을 전달하기 위해 호출
	 * @param pid item productId
	 * @param quantity 갯수
	 * @param hubuid hubuid
	 * @param orderKey billing number
	 */
	public abstract void iapBuyItem(string pid, int quantity, string hubuid, string orderKey);
	
	
	/**
	 * Function
	 * 
	 * iapInitialize를 테스트 모드로 전환 
	 */
	public abstract void iapUseTestServer();
	
	/**
	 * Function
	 * 
	 * 1개를 구매한 아이템인지 확인
	 */
	public abstract void iapBuyFinish();
	
	/**
	 * Function
	 * 
	 * 인앱 재화가 있는지 체크하여 불러옵니다.
	 * @param uid HUBUID
	 */
	public abstract int iapRequestBalance(string uid);	
	
	
	/** ILicenseInterface **/
	/**
	 * Function
	 * 
	 * 라이센스 확인
	 * @param licenseCallback ILicenseCallback 리스너
	 */
	public abstract void iapAuthorizeLicense(ILicenseCallback licenseCallback);
	
	/** ITargetInterface **/
	/**
	 * Function
	 * 
	 * 1스토어 인가를 받은 스토어의 번호를 반환
	 * @param selectTargetCallback ISelectTargetCallback 리스너
	 */
	public abstract void iapSelectTarget(ISelectTargetCallback selectTargetCallback);
	
	/**
	 * Function
	 * 
	 * 로그 출력시 셋팅
	 * @param b Log Setting
	 */
	public abstract void setLogged(bool b);
	
	/**
	 * Function
	 * 
	 * Activity Resumed
	 */	
	public abstract void onActivityResumed();
	
	/**
	 * Function
	 * 
	 * Activity Paused
	 */	
	public abstract void onActivityPaused();
	
	
	/**
	 * Function
	 * 
	 * 현재 플러그인 버전 확인
	 */		
	public abstract string getVersion();
}
