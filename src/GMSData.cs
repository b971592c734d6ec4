/*
 * Keeps a player's log of asset changes and a list of stage records that failed to upload, and
 * carries all traffic to the game server through one encrypted request routine. Each request
 * method builds a JSON data object and passes it to SendPacket. SendPacket wraps it with the
 * protocol name, version and session key, AES-encrypts it, posts it, decrypts the reply and
 * accepts it only when ResultCode is 100. Login must run first: until it sets userNo, SendPacket
 * refuses every other protocol. The log and the fail list are saved through SaveDataManager as
 * string exports and are cleared after a successful send.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using C2SHub2Plugin;

public class GMSData
{
    // GMS_SERVER_URL, when set, points the game at another server (e.g. the stand-in on 127.0.0.1).
    static string ServerUrl { get { return Environment.GetEnvironmentVariable("GMS_SERVER_URL") ?? "http://game-hub.example/entryway.php"; } }

    /// <summary>
    /// Request members run 0 to 9. SendPacket puts the member name on the wire with ToString, so
    /// renaming a Req member changes the protocol string the server receives.
    /// </summary>
    public enum ProtocolName
    {
        //request
        ReqLogin,
        ReqNoticeList,
        ReqGiftList,
        ReqGiftReceiveConfirm,
        ReqRankRecord,
        ReqStageRanking,
        ReqRoomRanking,
        ReqTotalRanking,
        ReqAssetVarLog,
        ReqEventIAPCoin,

        //response
        ResLogin = 100,
        ResNoticeList,
        ResGiftList,
        ResGiftReceiveConfirm,
        ResRankRecord,
        ResStageRanking,
        ResRoomRanking,
        ResTotalRanking,
        ResAssetVarLog,
        ResEventIAPCoin
    }

    /// <summary>
    /// Index is the item's position in the server reply, filled from the loop counter in
    /// GetNoticeList, not an id from the server.
    /// </summary>
    public struct NoticeItem
    {
        public int Index;
        public string comment;
        public string regDate;
    }

    /// <summary>
    /// Index holds the server's GiftIdx, the value GiftReceiveConfirm expects as giftNo.
    /// </summary>
    public struct GiftItem
    {
        public int Index;
        public string comment;
        public int count;
    }

    /// <summary>
    /// Rows built from ranking replies use -1 or null for fields the server left out. StageNo is
    /// set only by ReqRoomRanking and maxClearStage only by ReqTotalRanking; the other fields stay
    /// at their default of 0.
    /// </summary>
    public struct LeaderboardPlayerInfo
    {
        public int userNo;
        public string userName;
        public string PictureUrl;
        public int score;
        public int rank;
        public int StageNo;
        public int maxClearStage;
    }

    //--------------------------------------------------

    // 유저 번호
    public int userNo = -1;

    /// <summary>
    /// Each entry is one printed JSON object from AddLogData, kept in the order logged until a
    /// successful SendAssetVarLog empties the list.
    /// </summary>
    List<string> assetVarLog = new List<string>();
    /// <summary>
    /// Holds stage codes of the form theme * 100 + stage; theme 2 stage 15 is stored as 215.
    /// </summary>
    public List<int> SendFailStageList = new List<int>();
    List<string> RankDataListLog = new List<string>();

    /// <summary>
    /// Text of the last SendPacket outcome: the printed reply on success, an error description
    /// otherwise. GetResponse reads it.
    /// </summary>
    string receiveMessage = string.Empty;

    /// <summary>
    /// Id-to-name tables loaded from the item and action files; AddLogData uses them to put
    /// readable names into each record.
    /// </summary>
    Dictionary<int, string> Item;
    Dictionary<int, string> Action;


    public static string actionFilePath = "etc/actionID.pdt";
    public static string itemFilePath = "etc/itemID.pdt";
    private DateTime lastSyncTime;

    /// <summary>
    /// Both tables are loaded at construction. A duplicate id in either file makes Dictionary.Add
    /// throw, so the object is not created.
    /// </summary>
    public GMSData()
    {
        InitItem();
        InitAction();
    }

    /// <summary>
    /// Reads LineMaxNum rows, each holding an id followed by a name. Rows with a null name are
    /// skipped.
    /// </summary>
    public void InitItem()
    {
        Item = new Dictionary<int, string>();

        CSVLoader itemInfo = new CSVLoader(itemFilePath);

        int itemID = 0;
        string itemName = string.Empty;
        for (int i = 0; i < itemInfo.LineMaxNum; ++i)
        {
            itemID = itemInfo.GetInt();
            itemName = itemInfo.GetString();

            if (itemName != null)
            {
                Item.Add(itemID, itemName);
            }

            // NextLine runs for skipped rows too; without it the reader would stay on the same row
            // and read it again.
            itemInfo.NextLine();
        }
    }

    /// <summary>
    /// Built the same way as the item table. AddLogData indexes this table directly, so logging an
    /// action id that is missing from the file throws KeyNotFoundException.
    /// </summary>
    public void InitAction()
    {
        Action = new Dictionary<int, string>();

        CSVLoader actionInfo = new CSVLoader(actionFilePath);

        int actionID = 0;
        string actionName = string.Empty;
        for (int i = 0; i < actionInfo.LineMaxNum; ++i)
        {
            actionID = actionInfo.GetInt();
            actionName = actionInfo.GetString();

            if (actionName != null)
            {
                Action.Add(actionID, actionName);
            }

            actionInfo.NextLine();
        }
    }

    /// <summary>
    /// Writes one stage code per line. An empty list gives an empty string.
    /// ParseStringToDataForSendFail reads this format back.
    /// </summary>
    public string ExportToStringForSendFail()
    {
        StringBuilder sb = new StringBuilder(10000);

        foreach (int item in SendFailStageList)
        {
            sb.AppendLine(item.ToString());
        }

        return sb.ToString();
    }

    /// <summary>
    /// Null or empty input returns false and leaves the list as it was. Otherwise the list is
    /// replaced with every line that parses as an int; other lines are dropped, and the result is
    /// true even if none parsed.
    /// </summary>
    public bool ParseStringToDataForSendFail(string targetData)
    {

        if (targetData == null || targetData.Length < 1)
        {
            return false;
        }

        StringReader sr = new StringReader(targetData);

        string strLine = null;
        SendFailStageList.Clear();
        while ((strLine = sr.ReadLine()) != null)
        {
            int num = 0;
            if (int.TryParse(strLine, out num))
            {
                SendFailStageList.Add(num);
            }
        }

        return true;
    }

    /// <summary>
    /// Produces {"GMSData":[...]} with one element per log entry, or null when the log is empty.
    /// </summary>
    public string ExportToString()
    {
        if (assetVarLog.Count == 0)
        {
            return null;
        }

        JSONObject outter = new JSONObject(JSONObject.Type.OBJECT);

        JSONObject list = new JSONObject(JSONObject.Type.ARRAY);

        for (int i = 0; i < assetVarLog.Count; ++i)
        {
            list.Add(new JSONObject(assetVarLog[i], true));
        }
        outter.AddField("GMSData", list);

        return outter.print();
    }

    /// <summary>
    /// Expects the layout written by ExportToString. It reads the value of the first field whatever
    /// its key, then replaces the whole log with its elements.
    /// </summary>
    public void ParseStringToData(string targetData)
    {
        if (targetData == null || targetData.Length < 1)
        {
            return;
        }

        StringReader sr = new StringReader(targetData);

        JSONObject dumpedData = new JSONObject(sr.ReadToEnd(), true);
        JSONObject list = (JSONObject)dumpedData.list[0];
        assetVarLog.Clear();
        foreach (JSONObject log in list.list)
        {
            assetVarLog.Add(log.print());
        }
    }

    /// <summary>
    /// Returns the timestamp from the last log entry, or null when the log is empty.
    /// </summary>
    public string GetLastUpdateTime()
    {
        Debug.Log("GetLastUpdateTime : " + assetVarLog.Count);
        if (assetVarLog.Count <= 0)
        {
            return null;
        }

        int date = assetVarLog.BinarySearch("date");
        string timeStr = string.Empty;

        foreach (string log in assetVarLog)
        {
            int dateKeyIndex = log.IndexOf("date");
            // In printed JSON "date" is followed by the three characters quote, colon, quote, so
            // offset 7 from the start of the key lands on the value. Length 19 matches the
            // "yyyy-MM-dd HH:mm:ss" format written in AddLogData.
            timeStr = log.Substring(dateKeyIndex + 7, 19);
        }

        return timeStr;
    }


    /// <summary>
    /// Appends one asset-change record and saves it straight away, so the entry is kept even if the
    /// game closes before the next upload. An unknown item id becomes "not_found", but an unknown
    /// action id throws.
    /// </summary>
    public void AddLogData(int actionID, int itemID, int amountPrev, int amountVar, int amountCurr)
    {
        JSONObject outter = new JSONObject(JSONObject.Type.OBJECT);

        // This format is exactly 19 characters long, which GetLastUpdateTime relies on when it
        // slices the value out.
        outter.AddField("date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        outter.AddField("ActionID", actionID);
        outter.AddField("ActionName", Action[actionID]);
        outter.AddField("ItemID", itemID);

        if (Item.ContainsKey(itemID))
        {
            outter.AddField("ItemName", Item[itemID]);
        }
        else
        {
            outter.AddField("ItemName", "not_found");
        }

        outter.AddField("AmountPrev", amountPrev);
        outter.AddField("AmountVar", amountVar);
        outter.AddField("AmountCurr", amountCurr);

        assetVarLog.Add(outter.print());

        SaveDataManager.GetInstance.SaveGMSData();
    }

    /// <summary>
    /// Sends the whole log as one array. UserNo is added at send time, so every entry carries the
    /// current userNo rather than the one in effect when it was logged. On failure the log and its
    /// saved copy are kept for a later attempt.
    /// </summary>
    public void SendAssetVarLog()
    {
        if (assetVarLog.Count == 0)
        {
            return;
        }

        JSONObject list = new JSONObject(JSONObject.Type.ARRAY);
        foreach (string log in assetVarLog)
        {
            JSONObject log_obj = new JSONObject(log, true);
            log_obj.AddField("UserNo", userNo);
            list.Add(log_obj);
        }
        SaveDataManager saveData = SaveDataManager.GetInstance;

        string outData;
        if (SendPacket(GMSData.ProtocolName.ReqAssetVarLog, list, out outData))
        {
            assetVarLog.Clear();
            saveData.DeleteGMSData();
            lastSyncTime = DateTime.Now;
        }
    }

    public bool IsGMSDataExist()
    {
        if (assetVarLog.Count > 0)
        {
            return true;
        }
        return false;
    }

    public string GetResponse()
    {
        return receiveMessage;
    }

    private string GetSavefileName()
    {
        string filename = "GMSData" + HubManager.Instance.hubuid;
        return filename;
    }


    /// <summary>
    /// The one request SendPacket allows before userNo is known. On success it stores the returned
    /// UserNo and loads rankings when a hub uid exists. It then reloads saved logs and rank records
    /// and resends them.
    /// </summary>
    public void SendLoginInfo()
    {
        JSONObject list = new JSONObject(JSONObject.Type.OBJECT);

        list.AddField("HubUid", HubManager.Instance.hubuid);
        list.AddField("GuestUid", HubManager.Instance.GetGuestuid());
        list.AddField("NickName", SaveDataManager.GetInstance.UserName);
        list.AddField("OSType", Application.platform.ToString());
        list.AddField("MarketName", ComponentSwitch.marketType.ToString());
        list.AddField("DeviceModel", SystemInfo.deviceModel);
        list.AddField("OSVersion", SystemInfo.operatingSystem);
        list.AddField("AppVersion", ComponentSwitch.Version);
        list.AddField("CoinQuantity", SaveDataManager.GetInstance.GetCoinNumber());
        list.AddField("AppID", C2SHub.APP_ID);
        list.AddField("DeviceID", HubManager.Instance.did);
        list.AddField("GameIndex", ComponentSwitch.GameIndex);
        list.AddField("Pushkey", PushManager.Instance.GetPushKey());

        //유저 인벤토리 로그 
        SaveDataManager sd = SaveDataManager.GetInstance;
        list.AddField("PuzzleCnt1", sd.GetPuzzlesInTheme(1));
        list.AddField("PuzzleCnt2", sd.GetPuzzlesInTheme(2));
        list.AddField("PuzzleCnt3", sd.GetPuzzlesInTheme(3));

        list.AddField("Theme2", sd.GetThemeOpen(2));
        list.AddField("Theme3", sd.GetThemeOpen(3));
        list.AddField("Remote", sd.GetIapItemCount(IAPItem.RemoteGear));
        list.AddField("Phone", sd.GetIapItemCount(IAPItem.Phone));
        list.AddField("MasterKey", sd.GetIapItemCount(IAPItem.Masterkey));
        list.AddField("Bless", sd.GetIapItemCount(IAPItem.Bless));
        list.AddField("Bomb", sd.GetIapItemCount(IAPItem.Bomb));
        list.AddField("Magnet", sd.GetIapItemCount(IAPItem.Magnetic));

        string outData;

        bool result = SendPacket(ProtocolName.ReqLogin, list, out outData);

        if (result)
        {
            JSONObject json = new JSONObject(outData, false);

            JSONObject Data = json.GetField("Data");
            if (Data.HasField("UserNo"))
            {
                if (Data.GetField("UserNo").type == JSONObject.Type.NUMBER)
                {
                    userNo = (int)Data.GetField("UserNo").n;
                }
                else if (Data.GetField("UserNo").type == JSONObject.Type.STRING)
                {
                    // The server may send UserNo as a string; int.Parse throws if the text is not
                    // numeric.
                    userNo = int.Parse(Data.GetField("UserNo").str);
                }
                sd.UserNumber = userNo.ToString();

                sd.SaveSystemData();

                if (!string.IsNullOrEmpty(HubManager.Instance.hubuid))
                {
                    GameContext.GetInstance.totalRanking.LoadInServer();
                    GameContext.GetInstance.stageRanking.LoadServer();
                    lastSyncTime = DateTime.Now;
                }

                // The flag is written only here, so the first branch runs once until PlayerPrefs
                // is cleared. After that, loads pass true.
                int firstLogin = PlayerPrefs.GetInt("firstLogin", 0);
                if (firstLogin == 0)
                {
                    Debug.Log("firstLogin");
                    bool noload = sd.LoadGMSData(false);    //전송 성공 GMS data만 불러올 경우
                    sd.LoadSendFailRankData(false);//전송 성공 rank data만 불러올 경우
                    PlayerPrefs.SetInt("firstLogin", 1);
                }
                else
                {
                    bool load = sd.LoadGMSData(true); //전송 실패 GMS data까지 불러올 경우
                    sd.LoadSendFailRankData(true);  //전송 실패 rank data까지 불러올 경우
                }

                // These sends run after the loads so that restored entries go out in the same
                // upload.
                sd.GMS_SendAssetVarLog();
                sd.GMS_SendUserRankNotTransmittedData();
            }
        }
        else
        {
            Debug.Log("Fail ReqLogin");
        }
    }

    /// <summary>
    /// Returns an empty list, never null, when the request fails or Data is absent. checkSession is
    /// false here.
    /// </summary>
    public List<NoticeItem> GetNoticeList()
    {
        List<NoticeItem> noticeList = new List<NoticeItem>();

        JSONObject list = new JSONObject(JSONObject.Type.OBJECT);

        list.AddField("UserNo", userNo);
        list.AddField("Lang", SaveDataManager.GetInstance.GetLangStr());
        // Keeps the first two characters of the market type name in lower case; a name like "Abcd"
        // becomes "ab". A name shorter than two characters makes Remove throw.
        list.AddField("Market", ComponentSwitch.marketType.ToString().Remove(2).ToLower());

        string outData;
        bool result = SendPacket(ProtocolName.ReqNoticeList, list, out outData, false);

        if (result)
        {
            JSONObject json = new JSONObject(outData, true);

            JSONObject Data = json.GetField("Data");
            if (Data != null)
            {
                noticeList = new List<NoticeItem>();
                for (int i = 0; i < Data.list.Count; ++i)
                {
                    JSONObject notice = (JSONObject)Data.list[i];
                    NoticeItem nItem;
                    nItem.Index = i;
                    nItem.comment = notice.GetField("Comment").str;
                    nItem.regDate = notice.GetField("RegDate").str;

                    noticeList.Add(nItem);
                }
                lastSyncTime = DateTime.Now;
            }
        }

        return noticeList;
    }

    /// <summary>
    /// Returns an empty list when the request fails. Each item's Index is the server GiftIdx to
    /// pass back to GiftReceiveConfirm.
    /// </summary>
    public List<GiftItem> GetGiftList()
    {
        List<GiftItem> giftList = new List<GiftItem>();

        JSONObject list = new JSONObject(JSONObject.Type.OBJECT);

        list.AddField("UserNo", userNo);
        list.AddField("Lang", SaveDataManager.GetInstance.GetLangStr());

        string outData;
        bool result = SendPacket(ProtocolName.ReqGiftList, list, out outData);

        if (result)
        {
            JSONObject json = new JSONObject(outData, true);

            JSONObject Data = json.GetField("Data");
            if (Data != null)
            {
                giftList = new List<GiftItem>();
                for (int i = 0; i < Data.list.Count; ++i)
                {
                    JSONObject gift = (JSONObject)Data.list[i];
                    GiftItem gItem;

                    gItem.Index = (int)gift.GetField("GiftIdx").n;
                    gItem.comment = gift.GetField("Comment").str;
                    gItem.count = (int)gift.GetField("Count").n;

                    giftList.Add(gItem);
                }
                lastSyncTime = DateTime.Now;
            }
        }

        return giftList;
    }

    /// <summary>
    /// True only when the server answers with ResultCode 100.
    /// </summary>
    public bool GiftReceiveConfirm(int giftNo)
    {

        JSONObject list = new JSONObject(JSONObject.Type.OBJECT);

        list.AddField("UserNo", userNo);
        list.AddField("GiftIdx", giftNo);

        string outData;
        bool result = SendPacket(ProtocolName.ReqGiftReceiveConfirm, list, out outData);

        if (result)
        {
            lastSyncTime = DateTime.Now;
            return true;
        }

        return false;
    }

    public bool IsSendFailListExits()
    {
        if (SendFailStageList.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sends every pending failed stage together with the current stage in one request. Codes split
    /// back as 307 / 100 = theme 3 and 307 - 300 = stage 7. On failure only the current stage is
    /// queued, because the pending ones are already in the list.
    /// </summary>
    public void SendRankRecord(bool isClear)
    {
        GameContext gameContext = GameContext.GetInstance;

        JSONObject list = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject subList = new JSONObject(JSONObject.Type.ARRAY);
        JSONObject subList_Item = null;

        foreach (int stageNo in SendFailStageList)
        {
            subList_Item = new JSONObject(JSONObject.Type.OBJECT);

            int ThemeLevel = stageNo / 100;
            int StageLevel = stageNo - ThemeLevel * 100;

            subList_Item.AddField("UserNo", userNo);
            subList_Item.AddField("ClearStage", stageNo);
            subList_Item.AddField("Score", SaveDataManager.GetInstance.GetStageScore(ThemeLevel, StageLevel));
            subList.Add(subList_Item);
        }

        // 현재 스테이지
        subList_Item = new JSONObject(JSONObject.Type.OBJECT);
        subList_Item.AddField("UserNo", userNo);
        subList_Item.AddField("ClearStage", (gameContext.ThemeLevel * 100 + gameContext.stageLevel));
        // An uncleared attempt is reported with score 0 instead of the stored stage score.
        if (isClear)
        {
            subList_Item.AddField("Score", SaveDataManager.GetInstance.GetStageScore(gameContext.ThemeLevel, gameContext.stageLevel));
        }
        else
        {
            subList_Item.AddField("Score", 0);
        }
        subList.Add(subList_Item);
        //================


        list.AddField("TotalScore", SaveDataManager.GetInstance.GetTotalScore());
        list.AddField("MaxClearStage", SaveDataManager.GetInstance.GetTotalStageClearCount());
        // Set to 1 here; the fail-list resend in SendRankRecord_faillist sends 0.
        list.AddField("PushUse", 1);
        list.AddField("recordList", subList);

        string outData;
        bool result = SendPacket(ProtocolName.ReqRankRecord, list, out outData, true);

        if (result)
        {
            SendFailStageList.Clear();
            SaveDataManager.GetInstance.SaveSendFailRankData();
            lastSyncTime = DateTime.Now;
        }
        else
        {
            AddRankRecord();
        }
    }


    /// <summary>
    /// Resends only the queued stages, with no current-stage entry. It does nothing when the queue
    /// is empty, and a failed send leaves the queue as it was.
    /// </summary>
    public void SendRankRecord_faillist()
    {
        if (SendFailStageList.Count == 0)
        {
            return;
        }

        JSONObject list = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject subList = new JSONObject(JSONObject.Type.ARRAY);
        JSONObject subList_Item = null;

        SaveDataManager saveData = SaveDataManager.GetInstance;

        foreach (int stageNo in SendFailStageList)
        {
            subList_Item = new JSONObject(JSONObject.Type.OBJECT);

            int ThemeLevel = stageNo / 100;
            int StageLevel = stageNo - ThemeLevel * 100;

            subList_Item.AddField("UserNo", userNo);
            subList_Item.AddField("ClearStage", stageNo);
            subList_Item.AddField("Score", saveData.GetStageScore(ThemeLevel, StageLevel));
            subList.Add(subList_Item);
        }

        list.AddField("TotalScore", saveData.GetTotalScore());
        list.AddField("MaxClearStage", saveData.GetTotalStageClearCount());
        list.AddField("PushUse", 0);
        list.AddField("recordList", subList);

        string outData;
        bool result = SendPacket(ProtocolName.ReqRankRecord, list, out outData, true);

        if (result)
        {
            SendFailStageList.Clear();
            saveData.SaveSendFailRankData();
        }
    }

    /// <summary>
    /// Queues the current stage code at most once. The saved copy is rewritten only when a new code
    /// was added.
    /// </summary>
    public void AddRankRecord()
    {
        GameContext gameContext = GameContext.GetInstance;

        int currentStage = gameContext.ThemeLevel * 100 + gameContext.stageLevel;
        if (!SendFailStageList.Contains(currentStage))
        {
            SendFailStageList.Add(currentStage);
            SaveDataManager.GetInstance.SaveSendFailRankData();
        }
    }

    /// <summary>
    /// Returns null when the request fails, unlike the notice and gift lists, so callers must check
    /// for null.
    /// </summary>
    public List<LeaderboardPlayerInfo> ReqRoomRanking() // stage
    {
        List<LeaderboardPlayerInfo> stageListScore = null;

        JSONObject list = new JSONObject(JSONObject.Type.OBJECT);

        list.AddField("UserNo", userNo);

        string outData;
        bool result = SendPacket(ProtocolName.ReqRoomRanking, list, out outData);

        if (result == true)
        {
            JSONObject CommonResult = new JSONObject(outData, false);
            stageListScore = new List<LeaderboardPlayerInfo>();


            JSONObject Data = CommonResult.GetField("Data");
            for (int i = 0; i < Data.list.Count; ++i)
            {
                JSONObject score = (JSONObject)Data.list[i];

                LeaderboardPlayerInfo infoScore = new LeaderboardPlayerInfo();

                //값이 들어오지 않아 실패로 draw될 수 있어서 null이 아닌지, UserNO가 -1이 아닌지 조건 첨부
                if (score.HasField("UserNo"))
                    infoScore.userNo = (int)score.GetField("UserNo").n;
                else
                    infoScore.userNo = -1;

                if (score.HasField("StageNo"))
                    infoScore.StageNo = (int)score.GetField("StageNo").n;
                else
                    infoScore.StageNo = -1;

                if (score.HasField("UserName"))
                    infoScore.userName = score.GetField("UserName").str;
                else
                    infoScore.userName = null;


                if (score.HasField("Picture"))
                    infoScore.PictureUrl = score.GetField("Picture").str;
                else
                    infoScore.PictureUrl = null;


                if (score.HasField("Score"))
                    infoScore.score = (int)score.GetField("Score").n;
                else
                    infoScore.score = -1;

                if (score.HasField("Rank"))
                    infoScore.rank = (int)score.GetField("Rank").n;
                else
                    infoScore.rank = -1;


                stageListScore.Add(infoScore);
            }
            lastSyncTime = DateTime.Now;
        }

        return stageListScore;
    }

    /// <summary>
    /// Returns null on failure. Rank is never read from this reply and stays 0. lastSyncTime is
    /// still updated inside SendPacket on success.
    /// </summary>
    public List<LeaderboardPlayerInfo> ReqTotalRanking()
    {
        List<LeaderboardPlayerInfo> totalListScore = null;

        JSONObject list = new JSONObject(JSONObject.Type.OBJECT);

        list.AddField("UserNo", userNo);

        string outData;

        bool result = SendPacket(ProtocolName.ReqTotalRanking, list, out outData);

        if (result == true)
        {
            JSONObject CommonResult = new JSONObject(outData, false);
            totalListScore = new List<LeaderboardPlayerInfo>();


            JSONObject Data = CommonResult.GetField("Data");
            for (int i = 0; i < Data.list.Count; ++i)
            {
                JSONObject score = (JSONObject)Data.list[i];
                Debug.Log(score.ToString());
                LeaderboardPlayerInfo infoScore = new LeaderboardPlayerInfo();

                //값이 들어오지 않아 실패로 draw될 수 있어서 null이 아닌지, UserNO가 -1이 아닌지 조건 첨부
                if (score.HasField("UserNo"))
                    infoScore.userNo = (int)score.GetField("UserNo").n;
                else
                    infoScore.userNo = -1;

                if (score.HasField("UserName"))
                    infoScore.userName = score.GetField("UserName").str;
                else
                    infoScore.userName = null;

                if (score.HasField("Picture"))
                    infoScore.PictureUrl = score.GetField("Picture").str;
                else
                    infoScore.PictureUrl = null;

                if (score.HasField("Score"))
                    infoScore.score = (int)score.GetField("Score").n;
                else
                    infoScore.score = -1;

                if (score.HasField("MaxClearStage"))
                    infoScore.maxClearStage = (int)score.GetField("MaxClearStage").n;
                else
                    infoScore.maxClearStage = -1;

                totalListScore.Add(infoScore);
            }
        }

        return totalListScore;
    }

    /// <summary>
    /// True only when Data.Event is the string "1". The value is read through .str, so a numeric 1
    /// gives false.
    /// </summary>
    public bool GetIapEvent()
    {
        JSONObject list = new JSONObject(JSONObject.Type.OBJECT);

        list.AddField("MarketName", ComponentSwitch.marketType.ToString().Remove(2).ToLower());

        string outData;
        bool result = SendPacket(ProtocolName.ReqEventIAPCoin, list, out outData);

        bool freeEvent = false;

        if (result)
        {
            JSONObject json = new JSONObject(outData, false);

            JSONObject Data = json.GetField("Data");

            if (Data != null)
            {
                if (Data.GetField("Event").str == "1")
                {
                    freeEvent = true;
                }
            }
        }
        return freeEvent;
    }

    public DateTime GetLastSyncTime()
    {
        return lastSyncTime;
    }

    /// <summary>
    /// Checks run in order: login gating, session key, reachability. Then the envelope is built,
    /// encrypted and sent, and the reply is decrypted and checked. Every failure path returns false
    /// with a description in outData.
    /// </summary>
    bool SendPacket(ProtocolName protocolName, JSONObject data, out string outData, bool checkSession = true)
    {
        if (!protocolName.Equals(ProtocolName.ReqLogin) && userNo == -1)
        {
            outData = receiveMessage = "UserNo is null";
            return false;
        }
        //ReqLogin 이 아닌 다른 프로토콜을 호출할 때 Session key가 없을 경우
        if (HubManager.Instance.sessionKey == null || HubManager.Instance.sessionKey.Length <= 0)
        {
            //Null을 리턴했더니 user정보를 업데이트하는 쪽에서 누락된 경우가 많다. 따라서 무조껀 보내보는걸로 수정
            if (checkSession)
            {
                outData = receiveMessage = "Session key is null";
            }
        }

        // Returns before any request is built when the device reports no network, so offline calls
        // fail at once.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            outData = receiveMessage = "Network not reachable";
            return false;
        }

        JSONObject sendData = new JSONObject(JSONObject.Type.OBJECT);

        sendData.AddField("Protocol", protocolName.ToString());
        sendData.AddField("Version", ComponentSwitch.Version);
        // The session key is sent even when it is empty, because the earlier check only records a
        // message.
        sendData.AddField("SessionKey", HubManager.Instance.sessionKey);
        sendData.AddField("Data", data);

        string res = null;

        string sendData_plainText = sendData.print();

        // The same key and IV are used to decrypt the reply, so both sides must share them.
        sendData_plainText = Cryptography.EncryptAES(sendData_plainText, "YOUR_AES_KEY_16B", "YOUR_AES_IV_16BY");
        try
        {
            // ServerUrl is read from the environment on every call, so a changed value applies to
            // the next request.
            res = WebClient.httpWebRequestAndResponse(ServerUrl, sendData_plainText);
        }
        catch (Exception e)
        {
            outData = receiveMessage = "http Web request failed : " + e.ToString();
            return false;
        }

        if (res == null)
        {
            outData = receiveMessage = "No response";
            return false;
        }

        else if (res.Equals("false"))
        {
            // The literal reply "false" is checked before decryption because it comes back
            // unencrypted.
            outData = receiveMessage = "server failed to parse send packet";
            return false;
        }

        try
        {
            res = Cryptography.DecryptAES(res, "YOUR_AES_KEY_16B", "YOUR_AES_IV_16BY");
        }
        catch (Exception e)
        {
            outData = "GMS data decryption error " + e.ToString();

            return false;
        }

        // Parses the decrypted text; a reply without ResultCode is treated as an error.
        JSONObject outJson = new JSONObject(res, true);

        if (outJson != null)
        {
            if (outJson.HasField("ResultCode"))
            {
                // Only code 100 counts as success. Any other code, for example 200, gives "Result
                // code is : 200" and returns false at the end.
                if (outJson.GetField("ResultCode").n == 100)
                {
                    outData = receiveMessage = outJson.print();

                    lastSyncTime = DateTime.Now;
                    return true;
                }
                else
                {
                    outData = receiveMessage = "Result code is : " + outJson.GetField("ResultCode").n;
                }
            }
            else
            {
                outData = receiveMessage = "Error : No Result code";
                return false;
            }
        }
        else
        {
            outData = receiveMessage = "failed to parse send packet ";
        }
        return false;

    }
}
