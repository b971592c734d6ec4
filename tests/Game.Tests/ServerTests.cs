/*
 * Runs GMS traffic against a local game server that the tests can stop and start, across sessions
 * that reuse one save folder. Session quits any running game and launches a new one, optionally
 * signed in as a hub member. ClearStage stores a stage result and asks GMSManager to send it. The
 * tests check that the user number survives restarts, that logs and rank records made offline
 * reach the server later, that rankings come back sorted and cached to disk, and that menu
 * notices, gifts and the coin shop event follow what the server offers.
 */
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
		// A set HubManager.Instance marks a running game; quitting it first lets the next NewGame
		// act like a fresh process over the save.
		if (HubManager.Instance != null) EngineHost.ApplicationQuit();
		GameHost.NewGame(save);
		// Signing in before Launch.Run makes that launch log in with this member id and name.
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
		// TryUpdateStage runs after the score is stored, so what it sends is the new score.
		GameObject.Find("GMSManager").GetComponent<GMSManager>().TryUpdateStage(true);
	}

	[Fact]
	public void GmsLoginKeepsTheUserNumberAndTheLogsReachTheServer()
	{
		GameServer.Reset();
		string save = GameHost.NewGame();
		Session(save);
		string userNo = SaveDataManager.GetInstance.UserNumber;
		// The first login registered the user, and the server finds it under the number the save
		// now holds.
		Assert.NotNull(GameServer.FindUser(int.Parse(userNo)));

		// Offline, a coin log stays queued in the save.
		GameServer.Stop();
		SaveDataManager sdm = SaveDataManager.GetInstance;
		// A Coin_Get entry is queued; with the server stopped, sending it reaches nothing, so it
		// stays in the queue.
		sdm.GMS_AddData(GMSMessage.Coin_Get, GMSItemID.Coin, 0, 100, 100);
		sdm.GMS_SendAssetVarLog();
		Assert.Empty(GameServer.AssetLogs);
		GameServer.Start();

		Session(save);
		sdm = SaveDataManager.GetInstance;
		// The second session reuses the stored user number instead of registering again, so the
		// server still has one user, and it sends the entry left from the offline run.
		Assert.Equal(userNo, sdm.UserNumber);
		Assert.Single(GameServer.Users);
		Assert.Contains(GameServer.AssetLogs, l => l.Contains("\"ActionID\":111") && l.Contains("\"UserNo\":" + userNo));

		// GMSManager's hourly update sends what was queued since.
		sdm.GMS_AddData(GMSMessage.Review_Reward, GMSItemID.Coin, 100, 100, 200);
		// At 60 seconds a frame, 59 frames make 3540 seconds, still short of an hour, so nothing
		// is sent; two more frames pass 3600 and the entry goes out.
		Time.deltaTime = 60f;
		EngineHost.RunFrames(59);
		Assert.DoesNotContain(GameServer.AssetLogs, l => l.Contains("\"ActionID\":119"));
		EngineHost.RunFrames(2);
		Assert.Contains(GameServer.AssetLogs, l => l.Contains("\"ActionID\":119"));

		// A purchase with coins is sent at once (TryUpdateItemBuy).
		sdm.AddCoindNumber(500);
		// The 500 coins added first let BuyItem pay for the Bomb and return true.
		Assert.True(IAPManager.GetInstance.BuyItem(IAPItem.Bomb));
		Assert.Contains(GameServer.AssetLogs, l => l.Contains("\"ActionID\":101") && l.Contains("\"ItemID\":" + (int)GMSItemID.Bomb));
	}

	[Fact]
	public void ServerDownKeepsTheRankRecordAndSendsItAtTheNextLogin()
	{
		GameServer.Reset();
		string save = GameHost.NewGame();
		Session(save);
		// The clear happens while the server is stopped, so right after the restart the user
		// record holds no stage scores yet.
		GameServer.Stop();
		ClearStage(1, 3, 420);
		GameServer.Start();
		Assert.Empty(GameServer.FindUser(int.Parse(SaveDataManager.GetInstance.UserNumber)).StageScores);

		Session(save);
		GameServer.User user = GameServer.FindUser(int.Parse(SaveDataManager.GetInstance.UserNumber));
		// Key 103 is theme 1, stage 3, as theme * 100 + stage; the total is 420 because this is
		// the only score.
		Assert.Equal(420, user.StageScores[103]);
		Assert.Equal(420, user.TotalScore);
	}

	[Fact]
	public void RankUploadAndLeaderboardsAreSortedAndCached()
	{
		GameServer.Reset();
		// The first member clears 1-1 with 500; the second clears 1-1 with 900 and 1-2 with 100.
		Session(null, "800000001", "Bob");
		ClearStage(1, 1, 500);
		Session(null, "800000002", "Carol");
		ClearStage(1, 1, 900);
		ClearStage(1, 2, 100);

		EngineHost.ApplicationQuit();
		string save = GameHost.NewGame();
		// This 700 on 1-1 is stored before sign-in and launch, so the ranking fetched during that
		// launch already includes it.
		SaveDataManager.GetInstance.SetStageScore(1, 1, 700);
		C2SHub.SignInMember("800000003", "Alice");
		Launch.Run(menu: true);
		GameContext gc = GameContext.GetInstance;
		int bob = GameServer.Users["hub:800000001"].UserNo, carol = GameServer.Users["hub:800000002"].UserNo;
		int alice = int.Parse(SaveDataManager.GetInstance.UserNumber);
		// The order follows the 1-1 scores from high to low: 900, 700, 500.
		Assert.Equal(new[] { carol, alice, bob }, gc.stageRanking.GetStageLaking(1, 1).Select(r => r.userNumber).ToArray());
		Assert.Equal(carol, gc.stageRanking.GetStageHighscorer(1, 1));
		// The launch writes the friend list and the stage ranking as files in the save folder.
		Assert.True(File.Exists(Path.Combine(save, "hubFriendList.SAV")));
		Assert.True(File.Exists(Path.Combine(save, "StageLanking.SAV")));

		// The first menu entry opens the leaderboard after the notice.
		ControlUIPanel cp = Launch.OpenMenu();
		cp.GMSNotice.SendMessage("Confirm");
		Assert.True(EngineHost.RunUntil(() => cp.GetSceneState() == ControlUIPanel.SceneState.LEADERBOARD, 10));
		EngineHost.RunFrames(2);
		Assert.Equal(new[] { "Carol", "Alice", "Bob" }, Rows(cp));

		// DataSwitchNotice: "Local" takes the cached rankings.
		gc.totalRanking.InitData();
		gc.stageRanking.InitData();
		// Make gives the notice its dialog, title and Local and Server button children, with the
		// components named in each path, before DataSwitchNotice is attached.
		MenuScene.Make(cp.dataSwitchNotice, "DialogBox:UILabel,SelectFont", "Title:UILabel,SelectFont",
			"Local/DialogBox:UILabel,SelectFont", "Server/DialogBox:UILabel,SelectFont");
		cp.dataSwitchNotice.AddComponent<DataSwitchNotice>();
		cp.PopupDataSwitchNotice();
		// Once the notice is up, the leaderboard stays hidden until a source is chosen.
		Assert.False(cp.leaderBoard.leaderBoard.activeSelf);
		cp.dataSwitchNotice.SendMessage("ClickButton", cp.dataSwitchNotice.transform.Find("Local").gameObject);
		Assert.False(cp.dataSwitchNotice.activeSelf);
		Assert.True(cp.leaderBoard.leaderBoard.activeSelf);
		Assert.Equal(ControlUIPanel.SceneState.LEADERBOARD, cp.GetSceneState());
		Assert.Equal(new[] { "Carol", "Alice", "Bob" }, gc.totalRanking.GetTotalScoreLanking().Select(u => u.Nickname).ToArray());
		Assert.Equal(carol, gc.stageRanking.GetStageHighscorer(1, 1));
	}

	static string[] Rows(ControlUIPanel cp)
	{
		// The row template (left inactive) is among them under the first row's name.
		Transform users = cp.leaderBoard.transform.Find("LogIn/UserList/Users");
		// Only active children whose names start with User are read, which leaves out the inactive
		// template and any other children.
		return Enumerable.Range(0, users.childCount).Select(i => users.GetChild(i).gameObject).Where(g => g.activeSelf && g.name.StartsWith("User"))
			.Select(g => g.transform.Find("UserName").GetComponent<UILabel>().text).ToArray();
	}

	[Fact]
	public void NoticesAndGiftsOnEnteringTheMenu()
	{
		GameServer.Reset();
		// One notice and one 100-coin gift are set up before the launch, so the first menu entry
		// has something to show.
		GameServer.Notices.Add(new[] { "The east wing is open", "2026-12-13" });
		GameServer.Gifts.Add(new GameServer.Gift { GiftIdx = 7, Comment = "Welcome back", Count = 100 });
		GameHost.NewGame();
		Launch.Run(menu: true);
		SaveDataManager sdm = SaveDataManager.GetInstance;
		int coins = sdm.GetCoinNumber();

		ControlUIPanel cp = Launch.OpenMenu();
		// Each notice line in the label ends with a newline.
		Assert.Equal("The east wing is open\n", cp.GMSNotice.transform.Find("GMS").GetComponent<UILabel>().text);
		cp.GMSNotice.SendMessage("Confirm");
		Assert.True(EngineHost.RunUntil(() => cp.CSNotice.activeSelf, 5));
		Assert.Equal("Welcome back +100\n", cp.CSNotice.transform.Find("CS").GetComponent<UILabel>().text);
		// The gift's 100 coins are credited when it is received, and the server records the gift
		// index as received.
		Assert.Equal(coins + 100, sdm.GetCoinNumber());
		Assert.Contains(7, GameServer.FindUser(int.Parse(sdm.UserNumber)).GiftsReceived);

		cp.CSNotice.SendMessage("Confirm");
		Assert.True(EngineHost.RunUntil(() => cp.GetSceneState() == ControlUIPanel.SceneState.LEADERBOARD, 10));
		// The received gift is no longer in the list the save keeps.
		Assert.Empty(sdm.GMS_GetGiftList());
	}

	[Fact]
	public void CoinShopEventTurnsTheBonusRowsOn()
	{
		GameServer.Reset();
		GameServer.IapCoinEvent = true;
		GameHost.NewGame();
		Launch.Run(menu: true);
		ControlUIPanel cp = Launch.OpenMenu();
		Launch.PassNotices(cp);
		CoinShop shop = cp.GetComponentInChildren<ShopPanel>().transform.Find("CoinShop").GetComponent<CoinShop>();
		GameObject[] rows = { shop.event_Coin5, shop.event_Coin6, shop.event_Coin7 };
		// The rows are hidden first, so finding them active after the click shows that the event
		// answer turned them on.
		foreach (GameObject row in rows) row.SetActive(false);

		MenuScene.Click("CoinBoard", "ClickCoinBoard");
		EngineHost.RunFrames(2);
		Assert.True(shop.gameObject.activeSelf);
		Assert.All(rows, row => Assert.True(row.activeSelf));
		// The coin board click sends ReqEventIAPCoin to the server.
		Assert.Contains("ReqEventIAPCoin", GameServer.Protocols);
	}
}
