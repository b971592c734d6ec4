/*
 * Each test starts a fresh game with Natives installed, drives the menu by clicks and SendMessage,
 * and then checks Natives' counters and pushes, the save data and EngineHost's log.
 * Natives.Install always runs after GameHost.NewGame and before Factories. Every test ends by
 * requiring an empty error list.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static MenuScene;

// Ads, the news banner, the offer wall and push, answered by the native stand-ins (stubs/Natives).
public class NativeTests
{
	/// <summary>A new game with the natives installed and the boot objects (MenuScene.Factories); the wrapper started as Intro starts it.</summary>
	static GalrarexWrapper StartWrapper()
	{
		GameHost.NewGame();
		Natives.Install();
		Factories();
		var wrapper = new GameObject("galrarexWorker").AddComponent<GalrarexWrapper>();
		GalrarexWrapper.Init();
		// Two frames run here so the wrapper's startup has run before the test acts.
		EngineHost.RunFrames(2);
		return wrapper;
	}

	[Fact]
	public void TitleShowsTheInterstitialThenTheBannerAfterItClosesAndTheThemeStripHidesIt()
	{
		StartWrapper();
		Assert.False(Natives.NewsBanner.Showing);

		// The banner must stay hidden until the interstitial has been shown once and CB_CLOSE is
		// logged; only then does the banner open.
		MenuTests.EnterMenu(false);
		Assert.Equal(1, Natives.Chartboost.Shown);
		Assert.Contains("CB_CLOSE", EngineHost.Log);
		Assert.True(Natives.NewsBanner.Showing);
		Assert.Contains("NewsBanner2Callback POST_NEWSBANNER_OPEN", EngineHost.Log);

		Click("ControlUIPanels", "MainToThemeSelect");
		Assert.False(Natives.NewsBanner.Showing);
		Assert.Contains("NewsBanner2Callback POST_NEWSBANNER_CLOSE", EngineHost.Log);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PushStartRemovesTheOldReminderAndTheSettingsToggleTurnsRemindersOffAndOn()
	{
		GameHost.NewGame();
		Natives.Install();
		// A reminder is seeded before the boot objects exist, so entering the menu has one to
		// remove (checked below).
		Natives.LocalPushes[PushManager.KEYRECV_PUSHID] = "left by the last session";
		Factories();
		MenuTests.EnterMenu(false);
		var push = PushManager.Instance;
		Assert.Empty(Natives.LocalPushes);
		Assert.StartsWith("push-", push.GetPushKey());

		Click("ControlUIPanels", "MainToSetting");
		EngineHost.RunFrames(40);
		var settings = Find("SettingPanel");
		// ClickPush flips the saved state. The first click turns it off, so RegiLocalPush then
		// registers nothing; the second click turns it back on.
		settings.SendMessage("ClickPush");
		Assert.False(SaveDataManager.GetInstance.GetPushState());
		push.RegiLocalPush(3600);
		Assert.Empty(Natives.LocalPushes);

		settings.SendMessage("ClickPush");
		Assert.True(SaveDataManager.GetInstance.GetPushState());
		push.RegiLocalPush(3600);
		Assert.True(Natives.LocalPushes.ContainsKey(PushManager.KEYRECV_PUSHID));
		push.UnRegiLocalPush();
		Assert.Empty(Natives.LocalPushes);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void CoinShopFirstRowOpensTheOfferWallAndOpeningTheShopCreditsThePointsAsCoins()
	{
		StartWrapper();
		Natives.TapjoyPoints = 30;
		MenuTests.EnterMenu(false);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		var save = SaveDataManager.GetInstance;
		int coins = save.GetCoinNumber();
		var shop = Find("ShopPanel").transform.Find("CoinShop").GetComponent<CoinShop>();

		Click("CoinBoard", "ClickCoinBoard");
		EngineHost.RunFrames(2);
		// All 30 points become coins: Tapjoy drops from 30 to 0 and the coin count rises by
		// exactly 30.
		Assert.Equal(0, Natives.TapjoyPoints);
		Assert.Equal(coins + 30, save.GetCoinNumber());
		// The credit is also written to a GMSData file somewhere under persistentDataPath, tagged
		// Coin_Tabjoy.
		Assert.Contains(Directory.GetFiles(Application.persistentDataPath, "GMSData*", SearchOption.AllDirectories),
			f => File.ReadAllText(f).Contains("Coin_Tabjoy"));

		shop.SendMessage("ClickCoinBuy");
		Assert.Equal(1, Natives.Tapjoy.OffersShown);
		Assert.Empty(EngineHost.Errors);
	}
}
