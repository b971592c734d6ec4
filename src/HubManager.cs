/*
 * Keeps one persistent hub login session and wraps the C2SHub plugin calls for login, cloud saves,
 * friend lists and social invites. Start initializes the plugin and asks whether the device is
 * registered. DeviceRegisterdCallback then either runs auth for a bound account or falls back to
 * guest create/auth, and each of those paths calls LoadingGameContents, which fires
 * OnLoggedInEvent once. Every plugin request passes this.gameObject and a callback method name as
 * a string, and the JSON reply comes back to that method, so callback methods must keep their
 * exact names. Cloud-save status fields hold 0 while a request is pending, 1 on success and -1 on
 * failure, for callers to poll. Friends who were already invited are stored per hubuid in
 * PlayerPrefs and hidden from the hub and Facebook friend lists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// hub 매니저 - SDK 이니셜라이징 및 각종 HubPlugin API 메서드 이용
/// </summary>
public class HubManager : MonoBehaviour {

	private const string FILE_NAME = "property.json";
	
	/// <summary>
	/// Set true by the guest create/auth, auth, reauth and bind callbacks, and reset to false in
	/// Start and on logout; GuestIDCreateOrLogin does nothing while it is true.
	/// </summary>
	public bool loggedin;
	
	/// <summary>
	/// hub 발급 uid - 허브 가입시 uid,auth에서 발급됨
	/// </summary>
	public string hubuid;
	/// <summary>
	/// Filled only by UserMeCallback, and only when the profile's fbid field is not JSON null.
	/// </summary>
	public string fbid;
	/// <summary>
	/// Device id, overwritten by the guest, auth and reauth callbacks.
	/// </summary>
	public string did;
	public string country;

	/// <summary>
	/// hub 발급 seessionKey - auth에서 발급됨
	/// </summary>
	public string sessionKey;
	
	/// <summary>
	/// Starts as GUEST, the enum's zero value. It decides what IsGuest and GetCurrentUid return,
	/// and whether save upload and download are attempted at all.
	/// </summary>
	private State state;
	private bool acquireUid;
	
	/// <summary>
	/// 퀘스트, 선물, 친구, 
	/// </summary>
	private JSONObject propertyJson;

    /// <summary>
    /// Raw friend_list arrays from the three hub friends endpoints. A callback replaces its cache
    /// only when error_code is 0, so after a failed request the previous value, or null, stays.
    /// </summary>
    private JSONObject FriendListAll = null;
    private JSONObject FriendListWithGame = null;
    private JSONObject FriendListNotGame = null;
    /// <summary>
    /// hub 게스트 uid
    /// </summary>
    private string guestuid = string.Empty;

    private enum State
    {
        GUEST = 0,
        BINDED = 1,
    }

    /// <summary>
    /// One friend entry. The three-argument constructor marks SNS friends with SocialType 1, and
    /// the other two constructors mark hub friends with 0.
    /// </summary>
    public struct FriendData
    {
        public int SocialType;
        public string id;
        public string uid;
        public string name;
        public string pictureURL;

        /// <summary>
        /// Used by FriendListCallback for Facebook users, which have no separate id, so id is left
        /// empty.
        /// </summary>
        public FriendData(string uid, string name, string pictureURL)
        {
            this.SocialType = 1;
            this.id = string.Empty;
            this.uid = uid;
            this.name = name;
            this.pictureURL = pictureURL;
        }

        public FriendData(string id, string uid, string name, string pictureURL)
        {
            this.SocialType = 0;
            this.id = id;
            this.uid = uid;
            this.name = name;
            this.pictureURL = pictureURL;
        }

        /// <summary>
        /// Builds a hub friend from the "id", "uid", "name" and "picture" keys of one friend_list
        /// element; "picture" goes into pictureURL.
        /// </summary>
        public FriendData(JSONObject jsonObject)
        {
            this.SocialType = 0;
            this.id = jsonObject.GetField("id").str;
            this.uid = jsonObject.GetField("uid").str;
            this.name = jsonObject.GetField("name").str;
            this.pictureURL = jsonObject.GetField("picture").str;
        }
    }

    public struct SocialShareParam
    {
        public string name;
        public string text;
        public string desc;
        public string pictureURL;
        public string link;
    }

    /// <summary>
    /// Rebuilt in place by the friend list callbacks. The getters return ToArray copies, so callers
    /// cannot change these lists.
    /// </summary>
    private List<FriendData> friendDataList_hub = new List<FriendData>();
    private List<FriendData> friendDataList_facebook = new List<FriendData>();
    private List<FriendData> friendDataList_googleplus = new List<FriendData>();

	private string filePath;

	private int _tag;
	/// <summary>
	/// Upload and download status: 0 pending or not started, 1 success, -1 failure.
	/// </summary>
	private int isCompleteUpload;
	private int isCompleteDownload;
	/// <summary>
	/// 1 when the server holds save data for the queried uid, -1 when it does not or the query
	/// failed, 0 while the query is pending.
	/// </summary>
	public int isExistData;
	
	
	/// <summary>
	/// GuestBindEndEvent runs once after a successful bind and is then cleared. OnLoggedInEvent
	/// runs once from LoadingGameContents.
	/// </summary>
	public Action GuestBindEndEvent;
	public Action OnLoggedInEvent;
	public Action OnServerDataLoadEvent;

    /// <summary>
    /// Uids already invited through the hub and through Facebook. They are reloaded from
    /// PlayerPrefs in UserMeCallback and used to drop those friends from the lists on display.
    /// </summary>
    private List<string> invited_hub_friends = new List<string>();

    private List<string> invited_fb_friends = new List<string>();

    /// <summary>
    /// Set by InviteGame so that the invite callbacks, which only get the server reply, know which
    /// uid to record as invited.
    /// </summary>
    private string invite_friend_uid = null;

	//----------------------------------------------------------------
	// Utility
	//----------------------------------------------------------------
	private static HubManager _instance = null;
	/// <summary>
	/// Returns the instance that Awake registered, or finds one in the scene on first use if Awake
	/// has not run yet.
	/// </summary>
	public static HubManager Instance {
        get {
            if (_instance == null) {
				_instance = FindObjectOfType(typeof(HubManager)) as HubManager;
            }
            return _instance;
        }
    }

    /// <summary>
    /// 하드코드로 텍스트 팝업 띄우기
    /// </summary>
    /// <returns>The current information.</returns>
    public string GetCurrentInformation() {
        // Builds debug text. A guest always gets a GUEST_ID line. A bound account gets its UID
        // line only when logged in, e.g. a logged-in bound user gives "STATE : BINDED\nLOGIN :
        // TRUE\nUID : " followed by hubuid.
        string str = string.Empty;
        if (this.state == State.GUEST) {
            str += "STATE : GUEST\n";
            if (this.loggedin) {
                str += "LOGIN : TRUE\n";
            } else {
				str += "LOGIN : FALSE\n";
			}
            str += "GUEST_ID : " + this.guestuid.ToString();
        } else {
            str += "STATE : BINDED\n";
            if (this.loggedin) {
                str += "LOGIN : TRUE\n";
                str += "UID : " + this.hubuid.ToString();
            } else {
				str += "LOGIN : FALSE";
			}
        }

        return str;
    }

	/// <summary>
	/// 허브 Guest 확인
	/// </summary>
	public bool IsGuest() {
	    // True until a successful auth, reauth or bind switches the state to BINDED; logout sets
	    // it back.
	    return this.state == State.GUEST;
    }

    /// <summary>
    /// 허브 바인드
    /// </summary>
    public void SetStateBinded() {
        this.state = State.BINDED;
    }

    /// <summary>
    /// 허브 Guestuid 저장
    /// </summary>
    public void SaveGuestuid(string _guestuid) {
        // Writes to both the field and PlayerPrefs. GuestBindCallback passes an empty string here
        // to forget the guest id after it has been bound.
        this.guestuid = _guestuid;
        PlayerPrefs.SetString("guestuid", _guestuid);
    }

    /// <summary>
    /// 허브 Guestuid 가져오기 
    /// </summary>
    public string GetGuestuid() {
		// Reloads the field from PlayerPrefs each time, so the value saved on disk wins over the
		// field, and an id that was never saved comes back as an empty string.
		return this.guestuid = PlayerPrefs.GetString("guestuid", string.Empty);
    }

    /// <summary>
    /// 허브 Candidate_UID 저장하기
    /// </summary>
    public string Candidate_UID {
        // Kept only in PlayerPrefs, so a candidate uid that is still waiting for a bind survives a
        // restart; GuestIDCreateOrLogin binds it after the next guest auth.
        get{return PlayerPrefs.GetString("candidate_uid", string.Empty);}
        set{PlayerPrefs.SetString("candidate_uid", value);}
    }

    /// <summary>
    /// 허브 현재  Uid 가져오기
    /// </summary>
    public string GetCurrentUid() {
        // A guest is identified by guestuid, a bound account by hubuid.
        return this.IsGuest() ? this.guestuid : this.hubuid;
    }

    /// <summary>
    /// Loads entry 202 of the COMMON text list and replaces "(user)" with the player's name plus a
    /// trailing space. A null socialType sends a hub message, and any other value goes through the
    /// SNS invitation path.
    /// </summary>
    public void InviteGame(string uid, string socialType = null)
    {
        this.invite_friend_uid = uid;

        GameContext ctx = GameContext.GetInstance;
        string invite_msg = ctx.UIText.GetText(UITextData.LIST.COMMON, 202);
        SaveDataManager save = SaveDataManager.GetInstance;
        invite_msg = invite_msg.Replace("(user)", save.UserName + " ");

        if (socialType == null)
        {
            this.RequestInviteFriendforHub(uid, invite_msg);
        }
        else 
        {
            this.RequestFriendInvitation(socialType, uid, invite_msg);
        }
    }

    /// <summary>
    /// hub 친구초대 보내기
    /// </summary>
	private void RequestInviteFriendforHub(string uid, string invite_msg) {
		// Request body is {"uid":<friend uid>,"text":<message>} sent to message/write.
		JSONObject options = new JSONObject(JSONObject.Type.OBJECT);
		options.AddField("uid", uid);
		options.AddField("text", invite_msg);

		int errorCode = C2SHub2Plugin.C2SHub.plugin.AsyncRequest("message/write", options.print(), this.gameObject, "RequestInviteFriendforHubCallBack");
		if(errorCode == 0) {
		}
	}

    /// <summary>
    /// Each time it is called, it counts one invite and adds invite_friend_uid to the persisted hub
    /// invited list (type 0). That keeps the friend out of the next not-in-game list.
    /// </summary>
    private void RequestInviteFriendforHubCallBack(string strJSON) {
	    Debug.Log("RequestInviteFriendforHubCallBack" + strJSON);
        SaveDataManager.GetInstance.InviteToFriendCounting();
        PlayerPrefs.SetString(this.hubuid + "HubFriendInvitelist", string.Empty);
        this.SetInvitedFriendList(0, this.invite_friend_uid);
    }

    /// <summary>
    /// hub 친구 리스트 불러오기
    /// </summary>
	public JSONObject GetHubFriendListAll() {
		return FriendListAll;
	}

    /// <summary>
    /// Returns a copy of the filtered hub friends who do not play the game, as built by
    /// FriendListNotGameCallBack.
    /// </summary>
    public FriendData[] GetHubFriendListNotGame()
    {
        if (this.friendDataList_hub == null)
        {
            return null;
        }

        return this.friendDataList_hub.ToArray();
    }

    /// <summary>
    /// Scans the hub list for the pending invite uid and returns that friend's id, keeping the last
    /// match. It returns an empty string when no entry matches.
    /// </summary>
    public string InviteFriendIDforHub() {
        string friend_uid = string.Empty;
                foreach (FriendData friend in this.friendDataList_hub)
        {
            if (friend.uid == invite_friend_uid)
            {
                friend_uid = friend.id;
            }
        }

        return friend_uid;
	}

    /// <summary>
    /// hub 친구리스트 : 친구 전체 목록을 가져옴
    /// </summary>
    public void SetHubFriendListAll() {
		// Each of these three requests fills one cache through its own named callback.
		C2SHub2Plugin.C2SHub.plugin.AsyncRequest("friends", string.Empty, this.gameObject, "FriendListAllCallback");
	}

    /// <summary>
    /// hub 친구리스트 : 친구 전체 목록에서 게임을 하는 친구리스트를 가져옴
    /// </summary>
	public void SetHubFriendListWithgame() {
		C2SHub2Plugin.C2SHub.plugin.AsyncRequest("friends/game", string.Empty, this.gameObject, "FriendListWithGameCallBack");
	}

    /// <summary>
    /// hub 친구리스트 : 친구 전체 목록에서 게임을 하지 않는 친구리스트를 가져옴
    /// </summary>
	public void SetHubFriendListNotgame() {
		C2SHub2Plugin.C2SHub.plugin.AsyncRequest("friends/other", string.Empty, this.gameObject, "FriendListNotGameCallBack");
	}

    /// <summary>
    /// hub 친구리스트 : 친구 전체 목록 콜백 - 불러온 후 처리 
    /// </summary>
    private void FriendListAllCallback(string strJSON)
    {
        // On success stores the whole friend_list node. No per-friend parsing happens here.
        JSONObject jsonData = new JSONObject(strJSON, false);
        JSONObject isError = jsonData.GetField("error_code");
        if (isError != null && (int)isError.n == 0) {
            this.FriendListAll = jsonData.GetField("friend_list");
        }
    }

    /// <summary>
    /// hub 친구리스트 : 게임하는 친구리스트 콜백 - 불러온 후 처리 
    /// </summary>
    private void FriendListWithGameCallBack(string strJSON) {
        JSONObject jsonData = new JSONObject(strJSON, false);
        JSONObject isError = jsonData.GetField("error_code");
        if (isError != null && (int)isError.n == 0) {
            this.FriendListWithGame = jsonData.GetField("friend_list");
        }
    }

    /// <summary>
    /// hub 친구리스트 : 게임하지 않는 친구리스트 콜백 - 불러온 후 처리 
    /// </summary>
	private void FriendListNotGameCallBack(string strJSON) {
		// Rebuilds friendDataList_hub only on success. The list is cleared first, so friends who
		// are no longer returned disappear.
		JSONObject jsonData = new JSONObject(strJSON, false);
		JSONObject isError = jsonData.GetField("error_code");
		if (isError != null && (int)isError.n == 0) {
            this.friendDataList_hub.Clear();
            this.FriendListNotGame = jsonData.GetField("friend_list");
            // A friend_list that prints as "[null]" is treated as empty and leaves the cleared
            // list empty.
            if (this.FriendListNotGame.print() != "[null]") {
                foreach (JSONObject friend in this.FriendListNotGame.list)
                {
                    // Friends whose uid is already in the invited hub list are skipped.
                    if (!this.invited_hub_friends.Contains(friend.GetField("uid").str))
                    {
                        FriendData friendData = new FriendData(friend);
                        this.friendDataList_hub.Add(friendData);
                    }
                }
            }
		}
	}

    #region callback
    /// <summary>
    /// 기기등록 여부 콜백 - 기기등록 유무 검사하는 Request 후 실행
    /// </summary>
	public void DeviceRegisterdCallback (string strJSON) {
		// Decides the login path from the device/registered reply sent by Start.
		JSONObject jsonData = new JSONObject(strJSON, false);
		JSONObject isError = jsonData.GetField("error_code");

		if(isError != null) {
			int errorcode = (int)isError.n;
			//200002 : 000F00 - common.error_code.invalid_request_parameters(필수 파라미터가 안넘어 왔을시)
			//200010 : 000F0A - common.error_code.device_not_registered(기기등록을 해야하는 상황일 경우)

			if(errorcode == 0) {
				// A registered device goes straight to auth. The state becomes BINDED only if the
				// plugin accepts the call (returns 0), and AuthCallback later confirms it or falls
				// back to guest login.
				if(jsonData.GetField("is_registered").b) {
					Debug.Log("is Registered");
					// 기기등록 상태가 true라면 auth 호출
					if(C2SHub2Plugin.C2SHub.plugin.Auth(this.gameObject, "AuthCallback") == 0) {
						this.state = State.BINDED;
					}
				} else {
					// An unregistered device logs in as a guest using the guest uid stored in
					// PlayerPrefs, or creates one when none is stored.
					Debug.Log("is not!!! Registered");
					this.state = State.GUEST;
					this.guestuid = PlayerPrefs.GetString("guestuid", string.Empty);
					this.GuestIDCreateOrLogin();
				}
			} else {
				// On a request error, LoadingGameContents still runs so that a waiting
				// OnLoggedInEvent fires even though nobody is logged in.
				Debug.Log("Device Registered Error \n ErrorCode:" + errorcode);
				// 인터넷이 끊어진 상태가 되어 버림
                LoadingGameContents();
			}
		} else {
			Debug.Log("DeviceCallback2");
			Debug.Log("Device Registered Error : not exist field \"error_code\" ");
            
            LoadingGameContents();
		}
	}

    /// <summary>
    /// hub 가입하기 - guestuid 가 없고 candidate_uid 가 발급된 후 
    /// </summary>
    public void HubJoin() {
	    // First step of joining the hub. AcquireUidCallback stores the candidate uid and then
	    // calls GuestBind to attach it to the current guest.
	    if(C2SHub2Plugin.C2SHub.plugin.GuestAcquireUid(this.gameObject, "AcquireUidCallback") == 0) {
            Debug.Log("Hub Join Success");
		}
	}

    /// <summary>
    /// RE-AUTH
    /// </summary>
    public void HubReAuth() {
        // The reload-to-main-menu action is attached only when the plugin accepts the auth call.
        // ReAuthCallback then triggers it through LoadingGameContents on both success and failure.
        if(C2SHub2Plugin.C2SHub.plugin.Auth(this.gameObject, "ReAuthCallback") == 0) {
            this.OnLoggedInEvent = () => {
                Application.LoadLevel("Loading");
			    LoadingSceneAni.nextLoadScene = LoadingSceneAni.LoadScene.MAINMENU;
            };
        }
    }

    /// <summary>
    /// 커뮤니티 호출하기
    /// </summary>
    public void ShowDialog() {
        // The dialog close reply goes to CallbackClose, which ignores it.
        C2SHub2Plugin.C2SHub.plugin.ShowDialog("home", this.gameObject, "CallbackClose");
    }

    /// <summary>
    /// 커뮤니티 페이스북으로 호출하기
    /// </summary>
    public void ShowDialogFB() {
        C2SHub2Plugin.C2SHub.plugin.ShowDialog("edit/facebook ", this.gameObject, "CallbackClose");
    }

    /// <summary>
    /// Polled after SaveDataUpload; see isCompleteUpload.
    /// </summary>
    public int IsCompleteUpload
    {
        get { return this.isCompleteUpload; }
    }
    
    /// <summary>
    /// 게임 데이터 서버에 Save하기
    /// </summary>
    public bool SaveDataUpload()
    {
        // Resets the status to 0 so a poller waits for this request's result. A guest never
        // uploads. When this returns false the status stays 0.
        this.isCompleteUpload = 0;
        Debug.Log("SaveDataUpload");
        if(!this.IsGuest())
        {
            Debug.Log("upload");
            string data = null;
            string hash = null;
            // SaveDataManager supplies the serialized save and its hash, which are sent as
            // {"data":...,"hash":...}.
            SaveDataManager.GetInstance.GetUserSaveData(out data, out hash);
            
            JSONObject jsonData = new JSONObject(JSONObject.Type.OBJECT);
            jsonData.AddField("data", data);
            jsonData.AddField("hash", hash);

            Debug.Log("Upload Base64 :" + data);
            Debug.Log("Upload Hash :" + hash);
            Debug.Log("Upload Data :" + jsonData);

            if(C2SHub2Plugin.C2SHub.plugin.AsyncRequest("savedata/upload", jsonData.print(), this.gameObject, "SaveDataUploadCallback") == 0)
            {
                Debug.Log("Call Upload Success !!!");
                return true;
            }        
        }        

        return false;
    }

    public int IsCompleteDownload
    {
        get { return this.isCompleteDownload; }
    }

    /// <summary>
    /// 서버에 저장된 저장 데이터 다운로드 하기
    /// </summary>
    public bool SaveDataDownload()
    {
        // Same contract as SaveDataUpload: the status is reset to 0, guests are skipped, and it
        // returns true only when the request was queued.
        this.isCompleteDownload = 0;

        if(!this.IsGuest())
        {
            if(C2SHub2Plugin.C2SHub.plugin.AsyncRequest("savedata/download", string.Empty, this.gameObject, "SaveDataDownloadCallback") == 0)
            {
                Debug.Log("Download Success !!!");
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// 서버에 저장된 저장 데이터 삭제하기
    /// </summary>
    private void DeleteServerData()
    {
        // Called from SaveDataDownloadCallback after downloaded data has been applied, so the
        // server copy is removed once it is restored locally.
        if(C2SHub2Plugin.C2SHub.plugin.AsyncRequest("savedata/delete", string.Empty, this.gameObject, "SaveDataDeleteCallback") == 0)
        {
            Debug.Log("DeleteServerData !!!");
        }
    }

    private void SaveDataDeleteCallback(string strJSON)
    {
        Debug.Log("SaveDataDeleteCallback");

        JSONObject jsonData = new JSONObject(strJSON, false);
        JSONObject jsonErrCode = jsonData.GetField("error_code");
        // Only logs the outcome; no state changes here.
        if(jsonErrCode != null && (int)jsonErrCode.n == 0)
        {
            Debug.Log("Complete Delete Server Data");
        }
        else
        {
            Debug.Log("fail Delete error_msg:" + jsonData.GetField("error_msg"));
        }
    }

    /// <summary>
    /// 게임데이터가 서버에 존재하는지 확인하기
    /// </summary>
    public void SaveDataExist(string userID)
    {
        // Resets isExistData to 0 and asks guest/status_savedata about the given uid.
        // SaveDataExistCallback sets the result.
        this.isExistData = 0;

        JSONObject jsonData = new JSONObject(JSONObject.Type.OBJECT);
        jsonData.AddField("uid", userID);
        
        if(C2SHub2Plugin.C2SHub.plugin.AsyncRequest("guest/status_savedata", jsonData.print(), this.gameObject, "SaveDataExistCallback") == 0)
        {
            Debug.Log("req guest/status_savedata ok!!!");
        }
    }

    private void CallbackClose(string strJSON)
    {
        // nothing
    }

    /// <summary>
    /// Whether the "data" field is present decides the outcome. The other fields are read into
    /// locals but do not change the result.
    /// </summary>
    private void SaveDataDownloadCallback(string strJSON)
    {
        Debug.Log("SaveDataDownloadCallback");
        JSONObject jsonData = new JSONObject(strJSON, false);
        JSONObject jsonErrCode = jsonData.GetField("error_code");

        if(jsonErrCode != null && (int)jsonErrCode.n == 0)
        {
            int result = 0;
            string data = null;
            string hash = null;
            bool retryRequired = false;
            int errorCode = 0;
            
            string str_type = jsonData.GetField("type").str;
            if(jsonData.HasField("result_code"))
            {
                result = (int)jsonData.GetField("result_code").n;
            }
            if(jsonData.HasField("data"))
            {
                data = jsonData.GetField("data").str;
            }
            if(jsonData.HasField("hash"))
            {
                hash = jsonData.GetField("hash").str;
            }
            if(jsonData.HasField("retry_required"))
            {
                retryRequired = jsonData.GetField("retry_required").b;
            }
            if(jsonData.HasField("error_code"))
            {
                errorCode = (int)jsonData.GetField("error_code").n;
            }
            
            // With data present, the status is set to 1 first. The save is then applied, rankings
            // are reloaded from the server, and the leaderboard, coin board, stage panel and
            // main-menu hero are refreshed. StageSelectNew, CoinBoard, LeaderBoard and a
            // "hero_dark" object must exist in the loaded scene when this reply arrives. Finally
            // the server copy is deleted.
            if(data != null)
            {
                this.isCompleteDownload = 1;
                
                SaveDataManager.GetInstance.SetGameplayDatFromServer(data);
                GameContext mContext = GameContext.GetInstance;
                mContext.totalRanking.LoadInServer();
                mContext.stageRanking.LoadServer();
                StageSelectNew mStageSelect = FindObjectOfType(typeof(StageSelectNew)) as StageSelectNew;
                CoinBoard mCoinBoard = FindObjectOfType(typeof(CoinBoard)) as CoinBoard;
                LeaderBoard mLeaderBoard = FindObjectOfType(typeof(LeaderBoard)) as LeaderBoard;
                mLeaderBoard.ResetMyRanking();
                mCoinBoard.ResetCoinBoard();
                mStageSelect.ResetSelectStagePanel();
                // 전체 코스튬을 코인으로 구매해야 하는 버그 수정
                HeroInMainMenu mHeroInMainMenu = GameObject.Find("hero_dark").GetComponent<HeroInMainMenu>();
                mHeroInMainMenu.SetCostume(false);
                this.DeleteServerData();
            }
            else
            {
                // A successful reply without data marks both the download and the existence check
                // as failed (-1).
                this.isCompleteDownload = -1;
                this.isExistData = -1;
                Debug.Log("Download Data null ");
            }
        }
        else // hub 다운로드 실패
        {
            // The download request itself failed.
            this.isCompleteDownload = -1;
        }
    }

    private void SaveDataUploadCallback(string strJSON)
    {
        JSONObject jsonData = new JSONObject(strJSON, false);
        JSONObject jsonErrCode = jsonData.GetField("error_code");

        // Success needs error_code 0; anything else, including a missing error_code, gives -1.
        if(jsonErrCode != null && (int)jsonErrCode.n == 0)
        {
            Debug.Log("SaveDataUploadCallback" + jsonData.GetField("type").str);
            Debug.Log("SaveDataUploadCallback" + jsonData.GetField("filesize").str);
            this.isCompleteUpload = 1;
        }
        else
        {
            // 허브 데이터 업로드 실패
            this.isCompleteUpload = -1;
        }
    }

    /// <summary>
    /// Maps data_status to isExistData: UPLOAD_CONFIRM and DOWNLOAD mean the server holds data (1).
    /// UPLOAD, DOWNLOAD_CONFIRM and any unknown status mean it does not (-1).
    /// </summary>
    private void SaveDataExistCallback(string strJSON)
    {
        JSONObject jsonData = new JSONObject(strJSON, false);
        int errcode = (int)jsonData.GetField("error_code").n;
        if(errcode == 0)
        {
            string dataStatus = jsonData.GetField("data_status").str;
            switch(dataStatus)
            {
            case "UPLOAD_CONFIRM":
            case "DOWNLOAD":
                // 서버에 데이터 있음
                this.isExistData = 1;
                break;
            case "UPLOAD":
            case "DOWNLOAD_CONFIRM":
            default:
                // 서버에 데이터 없음
                this.isExistData = -1;
                break;
            }
        }
        else
        {
            // error
            this.isExistData = -1;
            // On a non-zero error_code the reply is expected to carry error_msg.
            string msg = jsonData.GetField("error_msg").str;
            Debug.Log("error_code: " + errcode + ",msg: " + msg);            
        }
    }

    /// <summary>
    /// 게스트 아이디 바인드
    /// </summary>
    public void GuestBind(Action addAction = null) {
        // Handlers are added with +=, so several GuestBind calls made before a bind succeeds stack
        // their actions, and all of them run once on success.
        if(addAction != null) {
            this.GuestBindEndEvent += addAction;
        }

        // The guest uid and candidate uid are cleared by GuestBindCallback once the bind succeeds.
        if(C2SHub2Plugin.C2SHub.plugin.GuestBind(this.GetGuestuid(), this.Candidate_UID, this.gameObject, "GuestBindCallback") == 0) {
            Debug.Log("GuestBind  in  Acquire!!!");
        }
    }

    /// <summary>
    /// Does nothing when already logged in. Without a stored guest uid it calls guest/create.
    /// Otherwise it calls guest/auth, and if a candidate uid is waiting, it also sends the bind
    /// without waiting for the auth reply.
    /// </summary>
    private void GuestIDCreateOrLogin() {
        if(this.loggedin == false) {
            string guestuid = this.GetGuestuid();
            if(guestuid == string.Empty) {
                Debug.Log("Guest Create");
                if(C2SHub2Plugin.C2SHub.plugin.AsyncRequest("guest/create", string.Empty, this.gameObject, "GuestCallback") == 0) {
                    Debug.Log("Guest Create Success");
                }
            } 
            else {
                // The uid is inserted without quotes, e.g. a stored "123" produces the body
                // {"guest_uid":123}.
                if(C2SHub2Plugin.C2SHub.plugin.AsyncRequest("guest/auth", "{\"guest_uid\":" + guestuid.ToString() + "}", this.gameObject, "GuestCallback") == 0) {
                    Debug.Log("Guest Auth");
                    
                    if(this.Candidate_UID != string.Empty) {
                        if(C2SHub2Plugin.C2SHub.plugin.GuestBind(this.GetGuestuid(), this.Candidate_UID, this.gameObject, "GuestBindCallback") == 0) {
                            Debug.Log("GuestBind    in   Guest Auth");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// On success, copies the profile id and picture into SaveDataManager, stores country, requests
    /// the hub friends who are not playing, and reloads both invited lists from PlayerPrefs under
    /// the current hubuid.
    /// </summary>
    public void UserMeCallback(string strJSON) {
        JSONObject jsonData = new JSONObject(strJSON , false);
        JSONObject isErr = jsonData.GetField("error_code");
        if(isErr != null && (int)isErr.n == 0) {
            SaveDataManager.GetInstance.UserName = jsonData.GetField("id").str;
            SaveDataManager.GetInstance.Picture = jsonData.GetField("picture").str;
            SaveDataManager.GetInstance.GMS_SendLoginInfo();
            this.country = jsonData.GetField("country").str;
			// Only an account with a linked Facebook id requests the Facebook invitation list.
			if(jsonData.GetField("fbid").type != JSONObject.Type.NULL) 
			{
				this.fbid = jsonData.GetField("fbid").str;
				FriendInvite();
			}
            SetHubFriendListNotgame();

            Convert_StringToList(GetInvitedFriendList(0), this.invited_hub_friends);
            Convert_StringToList(GetInvitedFriendList(1), this.invited_fb_friends);
        }
	}

    /// <summary>
    /// 게스트 아이디에서 바인드 콜백
    /// </summary>
    private void GuestBindCallback(string strJSON) {
        // A successful bind forgets the guest uid and candidate uid, switches to a logged-in
        // BINDED state and fetches the profile. It then runs the login event and the one-shot bind
        // event. On failure nothing changes, so the candidate uid stays stored and the next guest
        // auth tries the bind again.
        Debug.Log("GuestBindCallback");
        JSONObject jsonData = new JSONObject(strJSON, false);
        JSONObject jsonErrCode = jsonData.GetField("error_code");
        if(jsonErrCode != null && (int)jsonErrCode.n == 0) {
            this.SaveGuestuid(string.Empty);
            this.Candidate_UID = string.Empty;
            this.SetStateBinded();
            this.loggedin = true;
            this.hubuid = jsonData.GetField("uid").str;
            this.sessionKey = jsonData.GetField("sessionkey").str;
            C2SHub2Plugin.C2SHub.plugin.AsyncRequest("user/me", string.Empty, this.gameObject, "UserMeCallback");
            
            Debug.Log("GuestBind Success");
            this.LoadingGameContents();
            if(this.GuestBindEndEvent != null) {
                this.GuestBindEndEvent();
				this.GuestBindEndEvent = null;
            }
        }
    }

    /// <summary>
    /// 허브 가입 콜백
    /// </summary>
    private void AcquireUidCallback(string strJSON) {
		// A reply with a "uid" field becomes the candidate uid and is bound at once. Without one,
		// OnLoggedInEvent is dropped so the pending login action never runs.
		JSONObject jsonData = new JSONObject(strJSON, false);
		JSONObject jsonCandidateUid = jsonData.GetField("uid");
		if(jsonCandidateUid != null) {
			this.Candidate_UID = jsonCandidateUid.str;
			this.acquireUid = true;

			this.GuestBind();
        } else {
            this.OnLoggedInEvent = null;
        }
	}

    /// <summary>
    /// 허브 guestuid 생성 혹은 로그인 콜백
    /// </summary>
    private void GuestCallback(string strJSON) {
        // The reply's "type" tells a create from an auth. Only a create stores a new guest uid,
        // and both set loggedin. LoadingGameContents and the login report run for any reply,
        // whatever its type.
        JSONObject jsonData = new JSONObject(strJSON, false);
        string jsonType = jsonData.GetField("type").str;

        this.did = jsonData.GetField("did").str;

        string requestType = "guest/create";
        if(jsonType.CompareTo(requestType) == 0) {
            Debug.Log("guest/create");

            this.SaveGuestuid(jsonData.GetField("guest_uid").str);
            
            // 게스트 만들었을 경우의 로그인 처리
            this.loggedin = true;
        }

        requestType = "guest/auth";
        if(jsonType.CompareTo(requestType) == 0) {
            Debug.Log("guest/auth");

            // 게스트 로그인 했을 경우의 로그인 처리
            this.loggedin = true;
        }

        this.LoadingGameContents();

		SaveDataManager.GetInstance.GMS_SendLoginInfo();
    }



    /// <summary>
    /// auth 콜백
    /// </summary>
    private void AuthCallback(string strJSON) {
        // Success means a bound login. Failure falls back to guest login. LoadingGameContents runs
        // in both cases, so on failure OnLoggedInEvent fires here before the guest reply arrives,
        // and GuestCallback then finds it already cleared.
        JSONObject jsonData = new JSONObject(strJSON, false);
        JSONObject isError = jsonData.GetField("error_code");
        
        Debug.Log("AuthCallback :"+jsonData.print());

        if(isError != null && (int)isError.n == 0) {
            this.loggedin = true;
            this.hubuid = jsonData.GetField("uid").str;
            this.did = jsonData.GetField("did").str;
			this.sessionKey = jsonData.GetField("sessionkey").str;
            C2SHub2Plugin.C2SHub.plugin.AsyncRequest("user/me", string.Empty, this.gameObject, "UserMeCallback");

			this.state = State.BINDED;
        } else {
			this.state = State.GUEST;
			this.guestuid = PlayerPrefs.GetString("guestuid", string.Empty);
			this.GuestIDCreateOrLogin();
			Debug.Log("Auth fail, So Guest Login");
        }
        this.LoadingGameContents();
    }

    /// <summary>
    /// reauth 콜백
    /// </summary>
    private void ReAuthCallback(string strJSON) {
        // Same as AuthCallback. On failure GuestIDCreateOrLogin reloads the guest uid itself
        // through GetGuestuid.
        JSONObject jsonData = new JSONObject(strJSON, false);
        JSONObject isError = jsonData.GetField("error_code");
        if(isError != null && (int)isError.n == 0) {
            this.loggedin = true;
            this.hubuid = jsonData.GetField("uid").str;
            this.did = jsonData.GetField("did").str;
			this.sessionKey = jsonData.GetField("sessionkey").str;
			this.state = State.BINDED;
            C2SHub2Plugin.C2SHub.plugin.AsyncRequest("user/me", string.Empty, this.gameObject, "UserMeCallback");
        } else{
			this.state = State.GUEST;
			this.GuestIDCreateOrLogin();
		}
        this.LoadingGameContents();
    }  

    #endregion callback

    /// <summary>
    /// 허브 로그아웃
    /// </summary>
    public void LogoutHub() {
        if(C2SHub2Plugin.C2SHub.plugin.Logout(this.gameObject, "LogoutCallback") == 0) {
            Debug.Log("LogoutHub");
        }
    }

    /// <summary>
    /// 허브 로그아웃 콜백
    /// </summary>
    private void LogoutCallback(string strJSON) {
        // A successful logout returns to a logged-out guest state, clears the SNS friend lists,
        // loads the ReHublogin scene and clears the invited lists.
        JSONObject jsonData = new JSONObject(strJSON, false);
        JSONObject jsonErrCode = jsonData.GetField("error_code");
        if (jsonErrCode != null && (int)jsonErrCode.n == 0) {
            this.state = State.GUEST;
            this.loggedin = false;
            this.hubuid = null;
            this.sessionKey = null;

            this.friendDataList_facebook.Clear();
            this.friendDataList_googleplus.Clear();

            Application.LoadLevel("ReHublogin");
            this.ClearInvitedFriendList();
        }
    }


    /// <summary>
    /// 허브 로딩 종료 후 호출
    /// </summary>
    private void LoadingGameContents() {
        // One-shot: the event is cleared after it runs, so later login callbacks do not run it
        // again unless a new action is assigned.
        if (this.OnLoggedInEvent != null) {
            this.OnLoggedInEvent();
            this.OnLoggedInEvent = null;
        }
    }

    /// <summary>
    /// Sns 친구초대
    /// </summary>
    public void FriendInvite() {
        // Requests the Facebook invitation list; FriendListCallback fills friendDataList_facebook.
        string serviceType = C2SHub2Plugin.SocialService.Facebook;
        this.RequestFriendList(serviceType);
    }

    /// <summary>
    /// Sns 친구초대 : 페북
    /// </summary>
    public void FriendInvite_Facebook() {
        this.RequestFriendInvitationDialog(C2SHub2Plugin.SocialService.Facebook);
    }

    /// <summary>
    /// Returns a copy for Facebook or GooglePlus, and null for any other service string.
    /// </summary>
    public FriendData[] GetFriendDatList(string socical)
    {
        if (socical == C2SHub2Plugin.SocialService.Facebook)
        {
            return this.friendDataList_facebook.ToArray();
        }
        else if (socical == C2SHub2Plugin.SocialService.GooglePlus)
        {
            return this.friendDataList_googleplus.ToArray();
        }

        return null;
    }

    public void ClearFriendList()
    {
        this.friendDataList_facebook.Clear();
        this.friendDataList_googleplus.Clear();
    }

	/// <summary>
	/// SocialRequestType: InvitationList sns 친구리스트 가져오기 Request
	/// </summary>
	public bool RequestFriendList(string serviceType) {
		// Returns false and logs when the plugin rejects the request. The result itself arrives
		// later in FriendListCallback.
		int errorCode = C2SHub2Plugin.C2SHub.plugin.SocialRequest(serviceType, C2SHub2Plugin.SocialRequestType.InvitationList, string.Empty, this.gameObject, "FriendListCallback");
		if (errorCode != 0) {
			Debug.Log("[HUB] " + C2SHub2Plugin.SocialService.Facebook + " : " + C2SHub2Plugin.SocialRequestType.InvitationList + " : " + errorCode);
			return false;
		}

        return true;
	}

	/// <summary>
	/// RequestFriendList Callback - sns 친구리스트 가져오기 콜백
	/// </summary>
	private void FriendListCallback(string strJSON) {
		// Always fills the Facebook list, whatever service was requested. The list is cleared only
		// when the reply has at least one entry, so an empty reply keeps the previous friends.
		// Parsing stops at the first JSON null entry, and uids already in the Facebook invited
		// list are skipped.
		JSONObject jsonData = new JSONObject(strJSON, false);
		JSONObject isError = jsonData.GetField("error_code");
		if (isError != null && (int)isError.n == 0) {
            JSONObject jsonFriendList = jsonData.GetField("users");
            List<FriendData> targetFriendList = null;

            targetFriendList = this.friendDataList_facebook;

            if (targetFriendList != null)
            {
                if (jsonFriendList.list.Count > 0)
                {
                    targetFriendList.Clear();
                    for (int i = 0; i < jsonFriendList.list.Count; ++i )
                    {
                        JSONObject jsonUserData = jsonFriendList[i];
                        if (jsonUserData.type == JSONObject.Type.NULL)
                        {
                            break;
                        }

                        string uid = jsonUserData.GetField("uid").str;

                        if (!this.invited_fb_friends.Contains(uid))
                        {
                            string name = jsonUserData.GetField("name").str;
                            string pictureUrl = jsonUserData.GetField("picture").str;
                            targetFriendList.Add(new FriendData(uid, name, pictureUrl));
                        }   
                    }
                }
            }
		}
	}

    /// <summary>
    /// On error_code 0, counts one invite and records invite_friend_uid in the Facebook invited
    /// list (type 1).
    /// </summary>
    private void InviteFriendCallback(string strJSON)
    {
        JSONObject jsonData = new JSONObject(strJSON, false);

        string str_type = jsonData.GetField("type").str;
        int errorcode = (int)jsonData.GetField("error_code").n;

        if(errorcode == 0)
        {
            SaveDataManager.GetInstance.InviteToFriendCounting();
            this.SetInvitedFriendList(1, this.invite_friend_uid);
        }
    }

    /// <summary>
	/// SocialRequestType: AppInvitation 친구 초대
	/// </summary>
    private void RequestFriendInvitationDialog(string socialType)
    {
        // Sends only a "message" parameter with entry 202 of the COMMON text, without the "(user)"
        // replacement done in InviteGame, and with no "to" recipient.
        UITextData text = GameContext.GetInstance.UIText;
        string invite_msgs = text.GetText(UITextData.LIST.COMMON, 202);

        Dictionary<string, string> paramalist = new Dictionary<string, string>();
        paramalist.Add("message", invite_msgs);
        JSONObject paramaJson = new JSONObject(paramalist);

        int errorCode = C2SHub2Plugin.C2SHub.plugin.SocialRequest(socialType, C2SHub2Plugin.SocialRequestType.AppInvitation, paramaJson.ToString(), this.gameObject, "InviteFriendCallback");
        if (errorCode != 0)
        {
            Debug.Log("ShowDialog return errorCode : " + errorCode.ToString());
        }
    }

    /// <summary>
    /// Sends "message" and "to" parameters as an AppInvitation to the Facebook service.
    /// </summary>
    private void RequestFriendInvitation(string socialType, string friend, string invite_msgs)
    {
        Dictionary<string, string> paramalist = new Dictionary<string, string>();
        paramalist.Add("message", invite_msgs);
        paramalist.Add("to", friend);
        JSONObject paramaJson = new JSONObject(paramalist);

        int errorCode = C2SHub2Plugin.C2SHub.plugin.SocialRequest(C2SHub2Plugin.SocialService.Facebook, C2SHub2Plugin.SocialRequestType.AppInvitation, paramaJson.ToString(), this.gameObject, "InviteFriendCallback");

        if (errorCode != 0)
        {
            Debug.Log("ShowDialog return errorCode : " + errorCode.ToString());
        }
    }

    /// <summary>
	/// SocialRequestType: AppMessage 앱 내 메시지 보내기
	/// </summary>
	public bool RequestAppMessage(string service, string message, string to) {
        // The "to" parameter is added only when the target is non-null and non-empty. Without it
        // the request carries just the message.
        Dictionary<string, string> paramalist = new Dictionary<string, string>();
        paramalist.Add("message", message);
        if (to != null && to.Length > 0)
        {
            paramalist.Add("to", to);
        }

        JSONObject paramaJson = new JSONObject(paramalist);

		// Returns false only when the plugin rejects the request; errors in the reply are only
		// logged by CommonErrorCheckCallback.
		int errorCode = C2SHub2Plugin.C2SHub.plugin.SocialRequest(service, C2SHub2Plugin.SocialRequestType.AppMessage, paramaJson.ToString(), this.gameObject, "CommonErrorCheckCallback");
		if (errorCode != 0) {
			Debug.Log("Request AppMessage Failed : " + errorCode);
			return false;
		}

        return true;
	}

	/// <summary>
	/// SocialRequestType: Share 공유하기
	/// </summary>
    public bool RequestAppShare(string service, SocialShareParam param)
    {
        // Maps desc to "description" and pictureURL to "picture"; the other fields keep their
        // names.
        Dictionary<string, string> paramalist = new Dictionary<string, string>();
        paramalist.Add("name", param.name);
        paramalist.Add("text", param.text);
        paramalist.Add("description", param.desc);
        paramalist.Add("picture", param.pictureURL);
        paramalist.Add("link", param.link);

        JSONObject paramaJson = new JSONObject(paramalist);
        string json = paramaJson.ToString();

        int errorCode = C2SHub2Plugin.C2SHub.plugin.SocialRequest(service, C2SHub2Plugin.SocialRequestType.Share, json, this.gameObject, "CommonErrorCheckCallback");
        if (errorCode != 0)
        {
            return false;
        }

        return true;
	}

	/// <summary>
	/// CommonErrorCheckCallback - SNS 공통 에러체크 콜백 - Session 끊어짐 등에 대한 메시지 처리
	/// </summary>
	private void CommonErrorCheckCallback(string strJSON) {
		// A reply without error_code, or with a true "result", counts as success and is ignored.
		// Otherwise type, error_code and any error_msg are logged.
		JSONObject jsonData = new JSONObject(strJSON, false);

		if (!jsonData.HasField("error_code")) {
			// 이벤트는 정상동작 - result return
			return;
		}

		if (jsonData.HasField("result") && jsonData.GetField("result").b) {
			return;
		}

        string log = "[Social Activity Common Error] - Type : " + jsonData.GetField("type").str + " - error_code " + System.Convert.ToInt32(jsonData.GetField("error_code").n);
		if (jsonData.HasField("error_msg")) {
			log += " : " + jsonData.GetField("error_msg").str;
		}

        Debug.Log(log);
	}

	/// <summary>
	/// The first instance is kept across scene loads. A later duplicate removes its own HubManager
	/// component, so the first instance stays the only one in use.
	/// </summary>
	void Awake() {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad(this.gameObject);
		} else if (_instance != this) {
			Destroy(this);
		}
	}

	/// <summary>
	/// The plugin must be initialized before any request. The device/registered request starts the
	/// whole login chain.
	/// </summary>
	void Start() {
        C2SHub2Plugin.C2SHub.plugin.Initialize();

		this.loggedin = false;
		this.country = string.Empty;

        C2SHub2Plugin.C2SHub.plugin.AsyncRequest("device/registered", null, this.gameObject, "DeviceRegisterdCallback");
	}

    /// <summary>
	/// hub 친구 초대리스트 PlayerPrefs에서 제거하기
	/// </summary>
	public void ClearInvitedFriendList() {
        // Blanks the PlayerPrefs keys built from the current hubuid and empties the in-memory
        // lists and the pending invite uid.
        PlayerPrefs.SetString(this.hubuid + "invitedHubFriend", string.Empty);
        PlayerPrefs.SetString(this.hubuid + "invitedFBFriend", string.Empty);

        this.invited_hub_friends.Clear();
        this.invited_fb_friends.Clear();

        this.invite_friend_uid = null;
	}

	/// <summary>
	/// hub 친구 초대리스트 PlayerPrefs에 set, get
	/// </summary>
    private string GetInvitedFriendList(int inviteType)
    {
        // Type 0 reads the hub invited list and type 1 the Facebook one. Any other type returns an
        // empty string.
        string invited_friend_list = string.Empty;

        if(inviteType == 0)
        {
            invited_friend_list = PlayerPrefs.GetString(this.hubuid + "invitedHubFriend", string.Empty);
        }
        else if(inviteType == 1)
        {
            invited_friend_list = PlayerPrefs.GetString(this.hubuid + "invitedFBFriend", string.Empty);
        }

        return invited_friend_list;
    }

    /// <summary>
    /// Appends the uid and rewrites the whole list to PlayerPrefs. Duplicates are not filtered, so
    /// inviting the same uid twice stores it twice.
    /// </summary>
    private void SetInvitedFriendList(int inviteType, string uid)
    {
        string inviter_uids = string.Empty;

        if (inviteType == 0)
        {
            this.invited_hub_friends.Add(uid);
            inviter_uids = this.Convert_ListToString(this.invited_hub_friends);
            PlayerPrefs.SetString(this.hubuid + "invitedHubFriend", inviter_uids);
        }
        else if (inviteType == 1)
        {
            this.invited_fb_friends.Add(uid);
            inviter_uids = this.Convert_ListToString(this.invited_fb_friends);
            PlayerPrefs.SetString(this.hubuid + "invitedFBFriend", inviter_uids);
        }
    }

    private string Convert_ListToString(List<string> list)
    {
        if (list == null)
        {
            return string.Empty;
        }

        // A comma goes before every uid, e.g. ["a","b"] becomes ",a,b", and an empty list becomes
        // an empty string.
        StringBuilder uids = new StringBuilder();
        foreach (string uid in list)
        {
            uids.Append(",");
            uids.Append(uid);
        }

        return uids.ToString();
    }

    private void Convert_StringToList(string data, List<string> list)
    {
        list.Clear();

        // Null or empty data leaves the list cleared.
        if (data == null || data == string.Empty || data == string.Empty)
        {
            return;
        }

        // Because of the leading comma, ",a,b" splits into "", "a", "b", so the list also holds an
        // empty string, and it is sorted afterwards.
        string[] uids = data.Split(',');
        foreach (string uid in uids)
        {
            list.Add(uid);
        }

        list.Sort();
    }
}
