/*
 * Holds the hub's friend leaderboard: a static map from user number to HubUser, plus two lists of
 * user numbers ranked by total score and by stage clear count. The map is filled from the server
 * ranking through a coroutine, or from a local binary file when the server returns nothing. Each
 * rebuild ends by sorting both rank lists again, because the ranking getters index them in step
 * with the map. The local user's number is static too, since the nested comparers read it and the
 * map to break ties in that user's favour. loading is false while a rebuild runs and true once the
 * lists are sorted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;


/// <summary>
/// 허브 내에서 친구 리스트 및 랭킹을 위해서 친구관련 데이터는 이쪽에서 처리한다.
/// </summary>
public class RoomsplayRanking
{
    /// <summary>
    /// Stays 0 until a user number is parsed, and is shared by every instance.
    /// </summary>
    static int                          myNumber = 0;
    static SortedDictionary<int, HubUser> friendList = new SortedDictionary<int, HubUser>();

	readonly string fileName = "hubFriendList";
    /// <summary>
    /// Defaults to DateTime.MinValue, so the five-minute refresh gate stays open until the first
    /// successful fetch.
    /// </summary>
    DateTime        rankUpdateTime;

    public bool loading;

    // 서버나 로컬에 있는 파일을 읽어들이기 전에 불리는 함수에 데이터들을 초기화한다.
    public void InitData()
    {
        myNumber = 0;
        friendList.Clear();
    }

    public int GetUserTotalScoreLanking()
    {
        // IndexOf gives a 0-based position, so the result is a 1-based rank, or 0 when the local
        // user is not in the list.
        return totalScoreRank.IndexOf(myNumber) + 1;
    }

    public int GetUserClearCountLanking()
    {
        return clearCountRank.IndexOf(myNumber) + 1;
    }

    public void SaveInLocal()
    {
        using (MemoryStream persistence = new MemoryStream()) {
			Debug.Log("SaveLocal");

            BinaryWriter binaryWriter = new BinaryWriter(persistence);
            // The layout is the count followed by each HubUser's own Write, and LoadInLocal reads
            // it back in the same order.
            binaryWriter.Write(friendList.Count);
            
            foreach(HubUser friend in friendList.Values) {
                friend.Write(binaryWriter);
            }
       
            fileIO.SaveBinaryFile(fileName, persistence.GetBuffer());
        }
        
    }

    public void LoadInLocal()
    {
        SaveDataManager saveData = SaveDataManager.GetInstance;

        byte[] raw = fileIO.LoadBinaryFile(fileName);
        if (raw == null) {
            return;
        }

        friendList.Clear();
        using(MemoryStream persistence = new MemoryStream(raw)) {
            BinaryReader binaryReader = new BinaryReader(persistence);
            
            var totalFriendCount = binaryReader.ReadInt32();
            HubUser friend = null;

            for (int i = 0; i < totalFriendCount; i++) {
                friend = new HubUser();
                friend.Read(binaryReader); // 데이터를 읽어드린다.

                // A duplicate user number in the file would make Add throw.
                friendList.Add(friend.UserNumber, friend);
            }
        }


        // int.Parse throws if UserNumber is not numeric. The local user's entry is refreshed from
        // the current save totals, or added without a picture, so the player appears in the loaded
        // ranking.
        myNumber = int.Parse(saveData.UserNumber);
        if(friendList.ContainsKey(myNumber)) {
            friendList[myNumber].TotalScore = saveData.GetTotalScore();
            friendList[myNumber].StageClearCount = saveData.GetTotalStageClearCount();
        } else {
            friendList.Add(myNumber, new HubUser(myNumber, saveData.UserName, saveData.GetTotalScore(), saveData.GetTotalStageClearCount(), null));
        }

        loading = true;
        SortTotalScore();
        SortStageclearCount();
    }

    public void LoadInServer()
    {
        GameContext context = GameContext.GetInstance;

        context.gcWorker.StartCoroutine(SetFriendList());
    }

    IEnumerator SetFriendList()
    {
        // Polls once per frame until a user number other than "-1" has been assigned.
        while (SaveDataManager.GetInstance.UserNumber == "-1") { // 유저 번호가 할당 되기전까지 대기
            yield return 0;         
        }

        // A number of 0 or below ends here without loading anything.
        if (int.Parse(SaveDataManager.GetInstance.UserNumber) > 0) {
            myNumber = int.Parse(SaveDataManager.GetInstance.UserNumber);

            SaveDataManager sdm = SaveDataManager.GetInstance;
            
            GMSData.LeaderboardPlayerInfo hostUser;
            hostUser = new GMSData.LeaderboardPlayerInfo();
            hostUser.userNo = int.Parse(sdm.UserNumber);
            hostUser.userName = sdm.UserName;
            hostUser.PictureUrl = sdm.Picture;
            hostUser.StageNo = 0;
            hostUser.score = sdm.GetTotalScore();
            hostUser.maxClearStage = sdm.GetTotalStageClearCount();

            var playerList = sdm.GMS_ReqTotalRanking();

             
            // 리스트를 가져왔다면 객체 리스트를 초기화 하고 다시 만든다.
            if(playerList != null) {
                loading = false;
                // The host is appended last, and the loop below keeps only the first entry for
                // each number, so the server's own entry for the host wins if there is one.
                playerList.Add(hostUser);

                friendList.Clear();
                HubUser friend = null;
                WWW www = null;
                foreach (var player in playerList) { // 리스트를 다시설정한다.
                    if (player.PictureUrl != null){
                        www = new WWW(player.PictureUrl);
                        // Pictures download one at a time, and the coroutine waits for each
                        // request to complete.
                        yield return www;

                            friend = new HubUser(player.userNo, player.userName, player.score, player.maxClearStage, www.texture); /// 텍스쳐넘겨줌
                            www.Dispose();
                            www = null;
                    }
                    else {
                        friend = new HubUser(player.userNo, player.userName, player.score, player.maxClearStage, null); /// 텍스쳐넘겨줌                    
                    }
                    
                    if (!friendList.ContainsKey(player.userNo)) {
                        friendList.Add(player.userNo, friend);
                    }
                }

                // Runs once, after the whole list is rebuilt and every request has been disposed.
                System.GC.Collect();
                Resources.UnloadUnusedAssets();

                loading = true;
                SortTotalScore();
                SortStageclearCount();
                SaveInLocal();
                rankUpdateTime = DateTime.Now;
            }
            else {
                // A null server list falls back to the local file.
                LoadInLocal(); // 로컬 데이터 가져온다.
            }
        }
        else {
            Debug.Log("Not Allocated Usernumber");
        }
        yield return 0;
    }


    public bool RenewalTotalRank(LeaderBoard board)
    {
        GameContext context = GameContext.GetInstance;

        // 유저번호 할당 안됬을시 폰아웃.
        if (!context.IsNetWorkReachable()) {
            return false;
        }
        if (HubManager.Instance.hubuid == null) {
            return false;
        }
        // Convert.ToInt32 lets 0 through, so only negative numbers are refused.
        if (Convert.ToInt32(SaveDataManager.GetInstance.UserNumber) < 0) {
            return false;
        }
        // If the last update was at 10:00, a call at 10:03 measures 3 minutes and returns false,
        // while a call at 10:05 starts the refresh.
        if(new TimeSpan(DateTime.Now.Ticks - rankUpdateTime.Ticks).TotalMinutes < 5) {// 일정 시간후에 다시 업데이트 가능하도록
            return false;
        }
        // 5분마다 리프레쉬 함 GMSManager에서 호출
        context.gcWorker.StartCoroutine(RewewalRank(board.ResetBoard));
        return true;
    }

    /// <summary>
    /// 리더보드 화면을 처음 열때가 아닌 곳에서 리로드를 해줄 때 사용하는 함수이다.
    /// 1. 디스플레이할 텍스쳐 오브젝트를 다시 읽는 건 비효율
    /// 2. 호스트 유저에 대해서는 이미 갱신되어 저장시켜 놨으므로 별도 갱신 없이 데이터 변경만 해줌
    /// 3. 게스트의 스코어 혹은 클리어 정보에 대해서만 갱신시켜준다.
    /// 4. 서버에서 갱신된 자료가 없으므로 OFF
    /// </summary>
    /// <returns></returns>
    IEnumerator RewewalRank(Action rankuiReset)
    {
        SaveDataManager sdm = SaveDataManager.GetInstance;
        var playerList = sdm.GMS_ReqTotalRanking();

        // 리스트를 가져왔다면 객체 리스트를 초기화 하고 다시 만든다.
        if (playerList != null) {
            loading = false;
            HubUser friend = null;
            WWW www = null;
            foreach (var player in playerList) { // 리스트를 다시설정한다.
                // Known players only get new totals and keep their stored pictures. Players
                // missing from the server list stay in the map.
                if (friendList.ContainsKey(player.userNo)) {
                    friendList[player.userNo].TotalScore = player.score;
                    friendList[player.userNo].StageClearCount = player.maxClearStage;
                }
                else { // 엘리베이터를 따로 만들지 않아서 데이터의 인덱스를 확인 할 수 없으므로 새로 해준다.
                    if (player.PictureUrl != null) {
                        www = new WWW(player.PictureUrl);
                        yield return www;
                        friend = new HubUser(player.userNo, player.userName, player.score, player.maxClearStage, www.texture); /// 텍스쳐넘겨줌
                        www.Dispose();
                        www = null;
                    }
                    else {
                        friend = new HubUser(player.userNo, player.userName, player.score, player.maxClearStage, null); /// 텍스쳐넘겨줌                    
                    }

                    // Add cannot meet a duplicate here, because existing numbers took the branch
                    // above.
                    friendList.Add(player.userNo, friend);
                }
            }


            SortTotalScore();
            SortStageclearCount();
            SaveInLocal();
            rankUpdateTime = DateTime.Now;
            loading = true;

            // The callback, which is the board's ResetBoard when started from RenewalTotalRank,
            // runs only after the lists are sorted and saved.
            if (rankuiReset != null) {
                rankuiReset();
            }
        }
        yield return 0;
    }

    public HubUser GetHubFriend(int userID)
    {
        HubUser retVal = null;
        if(!friendList.TryGetValue(userID, out retVal)) {
            // A miss logs an error and returns null.
            Debug.LogError("Not found user id : " + userID);
        }
        return retVal;
    }


    public HubUser[] GetTotalScoreLanking()
    {
        HubUser[] hubFriends = new HubUser[friendList.Count];
        // Needs totalScoreRank to hold one number per map entry, which is true after
        // SortTotalScore; the result is in descending total-score order.
        for(int i = 0; i < friendList.Count; i++) {
            hubFriends[i] = friendList[totalScoreRank[i]];
        }

        return hubFriends;
    }

    public HubUser[] GetClearLanking()
    {
        HubUser[] hubFriends = new HubUser[friendList.Count];
        for (int i = 0; i < friendList.Count; i++) {
            hubFriends[i] = friendList[clearCountRank[i]];
        }

        return hubFriends;
    }

    public void UpdateMyTotalScore(int updateScore)
    {
        if(friendList.ContainsKey(myNumber)) {
            friendList[myNumber].TotalScore = updateScore;
            // Removing the user and reinserting by binary search keeps the list sorted without a
            // full sort. The comparer puts the local user ahead of equal scores and never returns
            // 0 against another user, so the search always misses and ~index is the insert point.
            // With scores 500, 300 and 100 and a new score of 300, ~index is 1, and the user lands
            // ahead of the other 300.
            totalScoreRank.Remove(myNumber);
            int index = totalScoreRank.BinarySearch(myNumber, scoreDescending);
            if(index < 0) {
                totalScoreRank.Insert(~index, myNumber);
            }
        }
    }

    public void UpdateMyClearedStageCount(int clearCount)
    {
        if (!friendList.ContainsKey(myNumber)) { return; }

        friendList[myNumber].StageClearCount = clearCount;
        clearCountRank.Remove(myNumber);
        // Uses the same remove-and-reinsert step as the score update, with the clear-count
        // comparer.
        int index = clearCountRank.BinarySearch(myNumber, clearDescending);
        if (index < 0) {
            clearCountRank.Insert(~index, myNumber);
        }    
    }

    #region SortScore
    List<int>                   totalScoreRank = new List<int>();
    sortScoreDescendingHelper   scoreDescending = new sortScoreDescendingHelper();
    class sortScoreDescendingHelper : IComparer<int> {
        /// <summary>
        /// A negative result means x ranks higher: larger totals come first, and on a tie the local
        /// user comes first. Other tied users compare equal, and List.Sort is unstable, so their
        /// relative order can vary between sorts.
        /// </summary>
        public int Compare(int x, int y)
        {
            // x와 y의 총점을 비교해서 많게 정렬한다.
            var xscore = friendList[x].TotalScore;
            var yscore = friendList[y].TotalScore;

            if(xscore < yscore) {
                return 1;
            } else if(xscore > yscore) {
                return -1;
            } else {
                // 만약 점수가 같다면 로컬 유저 번호를 우선한다.
                if(y == myNumber) {
                    return 1;
                } else if(x == myNumber) {
                    return -1;
                } else {
                    return 0;
                }
            }
        }
    }

    void SortTotalScore()
    {
        totalScoreRank.Clear();
        foreach(var friend in friendList) {
            totalScoreRank.Add(friend.Key);
        }
        // The list is rebuilt from every key in the map, so its length matches friendList.Count.
        totalScoreRank.Sort(scoreDescending);
    }
    #endregion

    #region Sort ClearCount
    List<int>                       clearCountRank = new List<int>();
    sortClearDescendingHelper       clearDescending = new sortClearDescendingHelper();
    class sortClearDescendingHelper : IComparer<int>
    {
        /// <summary>
        /// Uses the same ordering as the score comparer, applied to StageClearCount.
        /// </summary>
        public int Compare(int x, int y)
        {
            // x와 y의 클리어 스테이지 수를 비교해서 많게 정렬한다.
            var xscore = friendList[x].StageClearCount;
            var yscore = friendList[y].StageClearCount;

            if (xscore < yscore) {
                return 1;
            }
            else if (xscore > yscore) {
                return -1;
            }
            else {
                // 만약 점수가 같다면 로컬 유저 번호를 우선한다.
                if (y == myNumber) {
                    return 1;
                }
                else if (x == myNumber) {
                    return -1;
                }
                else {
                    return 0;
                }
            }
        }
    }

    void SortStageclearCount()
    {
        clearCountRank.Clear();
        foreach (var friend in friendList) {
            clearCountRank.Add(friend.Key);
        }
        clearCountRank.Sort(clearDescending);
    }
    #endregion

    void AddFriend(HubUser friend)
    {
        // Leaves the rank lists alone; the sort methods rebuild them from the map.
        friendList.Add(friend.UserNumber, friend);
    }

    /// <summary>
    /// Used by SaveInLocal and LoadInLocal for the hubFriendList file.
    /// </summary>
    DataIO_File fileIO = new DataIO_File();
}
