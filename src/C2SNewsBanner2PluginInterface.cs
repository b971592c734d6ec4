using UnityEngine;
using System;

/// <summary>
/// Contract for the native news banner. The Android implementation forwards every call as it is, so
/// the constants below reach the native side as plain ints.
/// </summary>
public abstract class C2SNewsBanner2PluginInterface : C2SCommonPluginInterface{
	
	/*
	 * NewsBanner Callback 정보
	 */
	public const int POST_NEWSBANNER_CPI_SUCCESS = 0;				//CPI Callback

	/// <summary>
	/// Shares the value 0 with POST_NEWSBANNER_CPI_SUCCESS, so a handler cannot tell the two apart
	/// by value alone.
	/// </summary>
	public const int POST_NEWSBANNER_SUCCESS_READY = 0;				//Default
	public const int POST_NEWSBANNER_OPEN = 1;						//NewsBanner open
	public const int POST_NEWSBANNER_CLOSE = 2;						//NewsBanner close

	/// <summary>
	/// Failures are negative and success or state events are zero or positive, so a sign test
	/// separates them.
	/// </summary>
	public const int POST_NEWSBANNER_FAIL_HTTP_ERROR = -1;			//HTTP Error
	public const int POST_NEWSBANNER_FAIL_CONNECT_ERROR = -2;		//No Connection
	public const int POST_NEWSBANNER_FAIL_BACKOFFICE = -3;			//Back Office Ban
	public const int POST_NEWSBANNER_FAIL_NO_BANNER = -4;			//Cannot find Banner
	public const int POST_NEWSBANNER_FAIL_NO_HUBUID = -5;			//Cannot find HUBUID

	/*
	 * NewsBanner 초기화에 사용되는 orientation, 위치정보
	 */	
	public const int NEWSBANNER_ORIENTATION_0 = 1;			//Portrait
	/// <summary>
	/// Orientation codes start at 1 and do not follow degree order: 180 is 2 and 90 is 3.
	/// </summary>
	public const int NEWSBANNER_ORIENTATION_180 = 2;		//Portrait Reverse
	public const int NEWSBANNER_ORIENTATION_90 = 3;			//Landscape
	public const int NEWSBANNER_ORIENTATION_270 = 4;		//Landscape Reverse
	
	/// <summary>
	/// Position codes also start at 1. Neither group has a 0 value.
	/// </summary>
	public const int NewsBannerPosition_CeilingCenter = 1;	//Ceiling
	public const int NewsBannerPosition_GroundCenter = 2;   //Ground
	public const int NewsBannerPosition_TopRight = 3;       //Right
	public const int NewsBannerPosition_TopLeft = 4;		//Left

	
	/**
	 * NewsBanner
	 * 	Function Group
	 * 
	 * @param orientation orientation 지정, 위에 주어진 레퍼런스 참조
	 * @param position 위치정보 지정, 위에 주어진 레퍼런스 참조
	 * @param offsetVal offset 간의 차이
	 */
	public abstract void init(int orientation, int position, int offsetVal);
		
	/**
	 * NewsBanner
	 * @param unityObjName NewsBanner Object 지정
	 * @param unityFuncName 지정된 function에 callback 값 반환
	 */
	public abstract void setNotifier(string unityObjName, string unityFuncName);
	
	/**
	 * NewsBanner
	 * @param unityObjName NewsBanner Object 지정
	 * @param unityFuncName 지정된 function에 callback 값 반환
	 */
	public abstract void setCPINotifier(string unityObjName, string unityFuncName);

	/**
	 * NewsBanner
	 * UserData에 Hubuid를 지정하여 줍니다.
	 * @param uid hubUid String
	 */
	public abstract void setHubUID(string uid);
	
	/**
	 * NewsBanner
	 * banner를 보여줍니다. 기본적으로 noUI(툴바없이 배너이미지만) 출력합니다.
	 */
	public abstract void show();
	
	/**
	 * NewsBanner
	 * banner를 보여줍니다. showTab이 true인 경우 툴바없이 강제 배너출력입니다.
	 * showTap이 false인 경우는 일반 툴바를 출력합니다.
	 * @param showTab Tap default true
	 */
	public abstract void forceShow(bool showTab);
	
	/**
	 * NewsBanner
	 * banner를 숨기고, volume move로 복귀합니다.
	 */
	public abstract void hide();
	
	/**
	 * NewsBanner
	 * 배너를 삭제합니다. 이는 application kill 전이나, onpause시에 반드시 호출합니다.
	 */
	public abstract void destroy();
	
	/**
	 * NewsBanner
	 * @param orientation orientation 지정, 위에 주어진 레퍼런스 참조
	 * 해당 orientation으로 rotate 합니다.
	 */
	public abstract void rotate(int orientation);
	
	/**
	 * NewsBanner
	 * Activity Pause에서 호출됩니다.
	 */
	public abstract void suspend();
	
	/**
	 * NewsBanner
	 * Activity Resume에서 호출됩니다.
	 */
	public abstract void resume();
	
	/**
	 * NewsBanner
	 * NewsBanner Version Check
	 */
	public abstract string getVersion();
	
}
