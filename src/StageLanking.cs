/*
 * Caches per-stage leaderboards keyed by theme × 100 + stage and merges the local player's saved
 * score into them on request. LoadServer waits in a coroutine until a user number is assigned,
 * then fetches the server ranking. It groups the ranking by stage, saves it to a local binary file
 * and records the fetch time; if the fetch returns null, it reads that file instead. ReloadServer
 * fetches again at most every five minutes. Queries read only the cache and the saved score.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageLanking
{ 
    #region member variables
    // 로컬 캐싱 순위
    private SortedDictionary<int, List<Ranking>> stageRankList = new SortedDictionary<int, List<Ranking>>();   // Key = Theme * 100 + Stage ::  Value = RankerData
    /// <summary>
    /// Time of the last successful server fetch; ReloadServer measures the five-minute gap from
    /// this value.
    /// </summary>
    private DateTime rankUpdateTime;

    private DataIO_File fileIO = new DataIO_File();
    private readonly string localFilename = "StageLanking"; 
    #endregion member variables

    #region 생성자 파괴자
    public StageLanking()
    {
    }
    #endregion 생성자 파괴자

    #region 함수
    // 정적 변수 초기화
    public void InitData()
    {
        stageRankList.Clear();
    }

    public Ranking[] GetStageLaking(int themeLevel, int stageLevel)
    {
        SaveDataManager sdm = SaveDataManager.GetInstance;
        // For example, theme 2 and stage 7 give key 207.
        int key_StageNumber = themeLevel * 100 + stageLevel;

        List<Ranking> rankingData = null;
        List<Ranking> rankingData_ret = null;

        int myScore = sdm.GetStageScore(themeLevel, stageLevel);

        if (stageRankList.TryGetValue(key_StageNumber, out rankingData) == true)
        {
            // A copy is returned, so adding the player's entry never changes the cached list.
            rankingData_ret = rankingData.GetRange(0, rankingData.Count);
        }
        else
        {
            rankingData_ret = new List<Ranking>();
        }

        // A score of zero or less means the player gets no entry, and the cached ranking is
        // returned as is.
        if (myScore > 0)
        {
            Ranking myRank = new Ranking();
            myRank.score = myScore;
            myRank.userNumber = int.Parse(sdm.UserNumber);

            bool insertData = false;
            if (rankingData != null)
            {
                for (int i = 0; i < rankingData.Count; i++)
                {
                    var rank = rankingData[i];
                    // The player goes before the first ranker whose score is equal or lower, so
                    // ties put the player above. For example, scores 900, 700, 500 with a player
                    // score of 700 give 900, player, 700, 500. If every score is higher, the
                    // player goes last.
                    if (myScore >= rank.score)
                    {
                        rankingData_ret.Insert(i, myRank);
                        insertData = true;
                        break;
                    }
                }
                if (insertData == false)
                {
                    rankingData_ret.Add(myRank);
                }
            }
            else
            {
                rankingData_ret.Add(myRank);
            }
        }

        return rankingData_ret.ToArray();
    }

    /// <summary>
    /// Returns the top scorer's user number for a stage. The player wins a tie with the first
    /// cached entry, and a player with a positive score wins when no list is cached. A result of -1
    /// means there is no scorer.
    /// </summary>
    public int GetStageHighscorer(int themeLevel, int stageLevel)
    {
        int key_StageNumber = themeLevel * 100 + stageLevel;
        SaveDataManager sdm = SaveDataManager.GetInstance;
        int myScore = sdm.GetStageScore(themeLevel, stageLevel);

        if (stageRankList.ContainsKey(key_StageNumber) == true)
        {
            List<Ranking> rankingData = stageRankList[key_StageNumber];

            if (myScore >= rankingData[0].score)
            {
                return int.Parse(sdm.UserNumber);
            }
            else
            {
                return rankingData[0].userNumber;
            }
        }
        else
        {
            if (myScore > 0)
            {
                return int.Parse(sdm.UserNumber);
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns the first cached entry as the server sent it, without the player's own score, or
    /// null when the stage has no list.
    /// </summary>
    public Ranking GetStageHighscorer_serveData(int themeLevel, int stageLevel)
    {
        int key_StageNumber = themeLevel * 100 + stageLevel;
        SaveDataManager sdm = SaveDataManager.GetInstance;
        int myScore = sdm.GetStageScore(themeLevel, stageLevel);

        if (stageRankList.ContainsKey(key_StageNumber) == true)
        {
            List<Ranking> rankingData = stageRankList[key_StageNumber];
            return rankingData[0];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// File layout, which LoadLocal reads back in the same order: the stage count, then for each
    /// stage its key and entry count, then each entry's user number, picture URL string and score.
    /// </summary>
    public void SaveLocal()
    {
        using (MemoryStream ms = new MemoryStream())
        {
            BinaryWriter bw = new BinaryWriter(ms);

            // 1. 테마정보
            bw.Write(stageRankList.Count);

            List<Ranking> outRankData = null;
            foreach (KeyValuePair<int, List<Ranking>> pair in stageRankList)
            {
                outRankData = pair.Value;

                bw.Write(pair.Key);
                bw.Write(outRankData.Count);

                foreach (Ranking userRankData in outRankData)
                {
                    bw.Write(userRankData.userNumber);
                    bw.Write(userRankData.userURL);
                    bw.Write(userRankData.score);
                }
            }
            fileIO.SaveBinaryFile(localFilename, ms.GetBuffer());
        }
    }

    public void LoadLocal()
    {
        byte[] loadData = fileIO.LoadBinaryFile(localFilename);

        // With no file, the current cache stays as it is; with a file, the cache is cleared and
        // replaced by the file's contents.
        if (loadData == null) // 파일없음
        {
            return;
        }

        stageRankList.Clear();

        using (MemoryStream ms = new MemoryStream(loadData))
        {
            BinaryReader br = new BinaryReader(ms);

            int numThemeData = br.ReadInt32();

            List<Ranking> rankingList = null;
            Ranking stageRank = null;
            for (int i = 0; i < numThemeData; i++)
            {
                rankingList = new List<Ranking>();
                int readKey = br.ReadInt32();
                int rnakingData_len = br.ReadInt32();
                for (int j = 0; j < rnakingData_len; j++)
                {
                    stageRank = new Ranking();
                    stageRank.userNumber = br.ReadInt32();
                    stageRank.userURL = br.ReadString();
                    stageRank.score = br.ReadInt32();
                    rankingList.Add(stageRank);
                }

                // Each stage key may appear only once in the file, because Dictionary.Add throws
                // on a duplicate key.
                stageRankList.Add(readKey, rankingList);
            }
        }
    }

    // 게임 시작시 서버데이터 로딩
    public void LoadServer()
    {
        GameContext gameContext = GameContext.GetInstance;
        // Runs on the shared worker MonoBehaviour, because this class is not a component and
        // cannot start coroutines itself.
        gameContext.gcWorker.StartCoroutine(LoadData());
    }

	IEnumerator LoadData()
	{
        // 유저넘버를 받을 때 까지
        while (SaveDataManager.GetInstance.UserNumber == "-1")
        {
            yield return 0;
        }

        // A user number of zero or below skips loading, and the cache stays as it was.
        if (int.Parse(SaveDataManager.GetInstance.UserNumber) > 0)
        {
            stageRankList.Clear();

			// 게임서버에서 랭킹 데이터 획득
            SaveDataManager sdm = SaveDataManager.GetInstance;
            List<GMSData.LeaderboardPlayerInfo> reqList = sdm.GMS_ReqRoomRanking();
			if(reqList != null)
			{
            	// Sorting by stage and then by rank puts each stage's entries in one run, best
            	// rank first. The loop below relies on this order: it starts a new list whenever
            	// the stage number changes.
            	reqList.Sort(new sortAscendingHelper());
            	
            	Ranking stageRank = null;
            	int key_StageNumber = -1;
            	List<Ranking> rankingData = null;
                for (int i = 0; i < reqList.Count; i++)
                {
                    // Entries with rank -1 are skipped before the stage check, so they never start
                    // a stage list.
                    if (reqList[i].rank == -1)
                    {
                        continue;
                    }

            	    if (key_StageNumber != reqList[i].StageNo)
            	    {
            	        rankingData = new List<Ranking>();
            	        key_StageNumber = reqList[i].StageNo;
            	        stageRankList.Add(key_StageNumber, rankingData);
            	    }
            	    stageRank = new Ranking();
            	    stageRank.userNumber = reqList[i].userNo;
            	    stageRank.userURL = reqList[i].PictureUrl;
                    stageRank.score = reqList[i].score;
            	    rankingData.Add(stageRank);
            	}
            	// The new cache is saved and timestamped only after a fetch that returned data.
            	SaveLocal();
                rankUpdateTime = DateTime.Now;
			}
			else	// 통신오류면 로컬 데이터 로딩
			{
				LoadLocal();
			}
        }
	}

    // 로비로 갈 때
    public void ReloadServer()
    {
        GameContext gameContext = GameContext.GetInstance;

        // Each guard returns without touching the cache: no network, no hub id, no user number
        // yet, or a fetch less than five minutes ago.
        if (gameContext.IsNetWorkReachable() == false)
        {
            return;
        }

        if (HubManager.Instance.hubuid == null)
        {
            return;
        }

        if (SaveDataManager.GetInstance.UserNumber == "-1")
        {
            return;
        }

        // For example, 4 minutes after the last fetch the call returns early, and at 6 minutes the
        // refresh runs.
        TimeSpan span = new TimeSpan(DateTime.Now.Ticks - rankUpdateTime.Ticks);

        if (span.TotalMinutes < 5)
        {
            return;
        }

        gameContext.gcWorker.StartCoroutine(ResetData());
    }

    IEnumerator ResetData()
	{
        // The cache is cleared before the fetch; when the fetch returns null, nothing is reloaded
        // from the local file.
        stageRankList.Clear();

		// 게임서버에서 랭킹 데이터 획득
        SaveDataManager sdm = SaveDataManager.GetInstance;
        List<GMSData.LeaderboardPlayerInfo> reqList = sdm.GMS_ReqRoomRanking();
		if(reqList != null)
		{
        	reqList.Sort(new sortAscendingHelper());
        	
        	Ranking stageRank = null;
        	int key_StageNumber = -1;
        	List<Ranking> rankingData = null;
            for(int i = 0; i < reqList.Count; i++)
            {
                if (reqList[i].rank == -1)
                {
                    continue;
                }

            	if(key_StageNumber != reqList[i].StageNo)
            	{
            	    rankingData = new List<Ranking>();
            	    key_StageNumber = reqList[i].StageNo;
            	    stageRankList.Add(key_StageNumber, rankingData);
            	}

            	stageRank = new Ranking();
            	stageRank.userNumber = reqList[i].userNo;
            	stageRank.userURL = reqList[i].PictureUrl;
                stageRank.score = reqList[i].score;
            	rankingData.Add(stageRank);
        	}
        	SaveLocal();
            rankUpdateTime = DateTime.Now;
		}
		
        yield return 0;
	}

    /// <summary>
    /// One leaderboard row: the server user number, the picture URL and the score.
    /// </summary>
    public class Ranking
    {
        public int userNumber;
        public string userURL;
        public int score;
    };

    // 오름차순 비교
    private class sortAscendingHelper : IComparer<GMSData.LeaderboardPlayerInfo>
    {
        /// <summary>
        /// Orders by stage number and then by rank, both ascending; for example, (101, rank 2)
        /// sorts after (101, 1) and before (102, 1).
        /// </summary>
        public int Compare(GMSData.LeaderboardPlayerInfo x, GMSData.LeaderboardPlayerInfo y)
        {
            int retX = x.StageNo;
            int retY = y.StageNo;

            // 1. 스테이지번호
            if (retX > retY)
            {
                return 1;
            }
            else if (retX < retY)
            {
                return -1;
            }

            retX = x.rank;
            retY = y.rank;

            // 2. 등수
            if (retX > retY)
            {
                return 1;
            }
            else if (retX < retY)
            {
                return -1;
            }

            return 0;
        }

    }

    #endregion 함수
}
