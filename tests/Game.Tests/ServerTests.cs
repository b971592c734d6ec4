using System.IO;
using System.Linq;
using C2SHub2Plugin;
using UnityEngine;
using Xunit;

/// <summary>
/// GMS against the game server stand-in (GameServer, on 127.0.0.1; GMS_SERVER_URL points GMSData at it).
/// A "session" is one run of the program: a new game process over the same save folder, launched to the menu.
/// </summary>
public class ServerTests
{
	/// <summary>The previous run (if any) is quit, as the player leaves the game; a new one starts over the save.</summary>
	static HubManager Session(string save, string memberUid = null, string name = null)
	{
		if (HubManager.Instance != null) EngineHost.ApplicationQuit();
		GameHost.NewGame(save);
		if (memberUid != null) C2SHub.SignInMember(memberUid, name);
		return Launch.Run();
	}

	/// <summary>What GameField does when a stage ends: the score is kept and GMSManager sends it.</summary>
	static void ClearStage(int theme, int stage, int score)
	{
		GameContext gc = GameContext.GetInstance;
		SaveDataManager sdm = SaveDataManager.GetInstance;
		gc.ThemeLevel = theme;
		gc.stageLevel = stage;
		sdm.SetStageScore(theme, stage, score);
		sdm.SetGoldenPuzzle(3);
		GameObject.Find("GMSManager").GetComponent<GMSManager>().TryUpdateStage(true);
	}

	[Fact]
	public void GmsLoginKeepsTheUserNumberAndSendsTheQueuedLogs()
	{
		GameServer.Reset();
		string save = GameHost.NewGame();
		Session(save);
		string userNo = SaveDataManager.GetInstance.UserNumber;
		Assert.NotNull(GameServer.FindUser(int.Parse(userNo)));

		// Offline, a coin log stays queued in the save.
		GameServer.Stop();
		SaveDataManager sdm = SaveDataManager.GetInstance;
		sdm.GMS_AddData(GMSMessage.Coin_Get, GMSItemID.Coin, 0, 100, 100);
		sdm.GMS_SendAssetVarLog();
		Assert.Empty(GameServer.AssetLogs);
		GameServer.Start();

		Session(save);
		Assert.Equal(userNo, SaveDataManager.GetInstance.UserNumber);
		Assert.Single(GameServer.Users);
		Assert.Contains(GameServer.AssetLogs, l => l.Contains("\"ActionID\":111") && l.Contains("\"UserNo\":" + userNo));
	}

	[Fact]
	public void ServerDownKeepsTheRankRecordAndSendsItAtTheNextLogin()
	{
		GameServer.Reset();
		string save = GameHost.NewGame();
		Session(save);
		GameServer.Stop();
		ClearStage(1, 3, 420);
		GameServer.Start();
		Assert.Empty(GameServer.FindUser(int.Parse(SaveDataManager.GetInstance.UserNumber)).StageScores);

		Session(save);
		GameServer.User user = GameServer.FindUser(int.Parse(SaveDataManager.GetInstance.UserNumber));
		Assert.Equal(420, user.StageScores[103]);
		Assert.Equal(420, user.TotalScore);
	}

	[Fact]
	public void RankUploadAndLeaderboardsAreSortedAndCached()
	{
		GameServer.Reset();
		Session(null, "800000001", "Bob");
		ClearStage(1, 1, 500);
		Session(null, "800000002", "Carol");
		ClearStage(1, 1, 900);
		ClearStage(1, 2, 100);

		EngineHost.ApplicationQuit();
		string save = GameHost.NewGame();
		SaveDataManager.GetInstance.SetStageScore(1, 1, 700);
		C2SHub.SignInMember("800000003", "Alice");
		Launch.Run();
		GameContext gc = GameContext.GetInstance;
		Assert.True(EngineHost.RunUntil(() => gc.totalRanking.loading, 100));
		int bob = GameServer.Users["hub:800000001"].UserNo, carol = GameServer.Users["hub:800000002"].UserNo;
		int alice = int.Parse(SaveDataManager.GetInstance.UserNumber);

		Assert.Equal(new[] { "Carol", "Alice", "Bob" }, gc.totalRanking.GetTotalScoreLanking().Select(u => u.Nickname).ToArray());
		Assert.Equal(new[] { carol, alice, bob }, gc.stageRanking.GetStageLaking(1, 1).Select(r => r.userNumber).ToArray());
		Assert.Equal(carol, gc.stageRanking.GetStageHighscorer(1, 1));
		Assert.True(File.Exists(Path.Combine(save, "hubFriendList.SAV")));
		Assert.True(File.Exists(Path.Combine(save, "StageLanking.SAV")));

		// Offline next time: the caches stand in for the server.
		gc.totalRanking.InitData();
		gc.stageRanking.InitData();
		gc.totalRanking.LoadInLocal();
		gc.stageRanking.LoadLocal();
		Assert.Equal(new[] { "Carol", "Alice", "Bob" }, gc.totalRanking.GetTotalScoreLanking().Select(u => u.Nickname).ToArray());
		Assert.Equal(carol, gc.stageRanking.GetStageHighscorer(1, 1));
	}
}
