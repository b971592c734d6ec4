/*
 * Drives the shops through the menu handlers a player triggers, checking coins, items and unlocks
 * after each step. ShopMenu builds the menu with the hub manager and store wrapper ready; Page
 * presses a button and returns the page a frame later; Confirm answers the buy notice; GmsLog
 * reads the queued asset log. Store purchases credit coins or open a theme only on a paid answer.
 * Coin purchases cover prices, the 99 cap, packages, too few coins, the one-time special, costumes
 * and the in-stage shop.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static MenuScene;
using State = ControlUIPanel.SceneState;

// The shops and purchases, through the menu's handlers; real money goes through
// GalrarexWrapper and C2SInAppPlugin to the billing stand-in (stubs/Natives/InAppBilling.cs).
public class ShopTests
{
	/// <summary>
	/// The menu as a player reaches it: the hub manager and the store wrapper from Intro (the
	/// billing stand-in registered), then the first menu entry; online afterwards.
	/// </summary>
	static ControlUIPanel ShopMenu(int coins = 0)
	{
		// Install comes first so that the store wrapper, created below, can reach billing when it
		// starts.
		InAppBilling.Install();
		GameHost.NewGame();
		Factories();
		new GameObject("C2S_HUB_Mgr").AddComponent<HubManager>();
		new GameObject("galrarexWorker").AddComponent<GalrarexWrapper>();
		// One frame lets the new components run their start-up before the wrapper's static Init.
		EngineHost.RunFrames(1);
		GalrarexWrapper.Init();
		SaveDataManager.GetInstance.AddCoindNumber(coins);
		var cp = MenuTests.EnterMenu(false);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		return cp;
	}

	static List<string> GmsLog()
	{
		// gmsData and assetVarLog are private fields, so reflection is used to reach the queue; if
		// either field is renamed, GetField returns null and this line throws.
		object gms = typeof(SaveDataManager).GetField("gmsData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SaveDataManager.GetInstance);
		return (List<string>)gms.GetType().GetField("assetVarLog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gms);
	}

	static string Label(string path) { return Find("UI Root").transform.Find(path).GetComponent<UILabel>().text; }

	static GameObject Child(GameObject parent, string path) { return parent.transform.Find(path).gameObject; }

	/// <summary>A shop page, a frame after the button that opens it was pressed (target's handler).</summary>
	static GameObject Page(string page, string target, string method, GameObject button = null)
	{
		Click(target, method, button);
		EngineHost.RunFrames(1);
		return Find(page);
	}

	/// <summary>Answers the buy-confirm notice as the player would.</summary>
	static void Confirm(ControlUIPanel cp, bool yes)
	{
		Assert.True(cp.CheckBuyNotice.activeSelf);
		// The Yes or No child is passed as the clicked button; two frames let the purchase and the
		// notices after it settle.
		cp.CheckBuyNotice.SendMessage("ClickButton", Child(cp.CheckBuyNotice, yes ? "YesButton" : "NoButton"));
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void CoinsAreCreditedOnlyForAPaidPurchaseAndShowOnTheCoinBoard()
	{
		var cp = ShopMenu();
		var sdm = SaveDataManager.GetInstance;
		var coinShop = Page("CoinShop", "CoinBoard", "ClickCoinBoard");
		// Coin3 selects the pack, and its price label is checked before buying.
		coinShop.SendMessage("ClickCoins", Find("Coin3"));
		Assert.Equal("$2.99", Label("ControlUIPanels/ShopPanel/CoinShop/CoinDescription/CoinPrice/DialogBox"));

		// The default billing answer is not a payment: the store records coin_325, but no coins
		// are credited and the network notice shows popup text 42.
		coinShop.SendMessage("ClickCoinBuy");
		EngineHost.RunFrames(2);
		Assert.Equal(new[] { "coin_325" }, InAppBilling.Purchases);
		Assert.Equal(325, GalrarexWrapper.GetCoinAmount("coin_325"));
		Assert.Equal(0, sdm.GetCoinNumber());
		Assert.True(cp.networkNotice.activeSelf);
		Assert.Equal(GameContext.GetInstance.UIText.GetText(UITextData.LIST.POPUP, 42), Label("ControlUIPanels/NetworkErrorNotice/DialogBox"));
		cp.networkNotice.SendMessage("Confirm");
		// Confirming the notice clears iapCoinProcess, so the shop takes another buy.
		Assert.False(GameContext.GetInstance.iapCoinProcess);

		// With Pay, the same pack credits 325 coins, updates the coin board and queues a GMS entry
		// with that amount.
		InAppBilling.NextAnswer = InAppBilling.Answer.Pay;
		coinShop.SendMessage("ClickCoinBuy");
		EngineHost.RunFrames(2);
		Assert.Equal(325, sdm.GetCoinNumber());
		Assert.Equal("325", Find("CoinBoard").GetComponentInChildren<UILabel>().text);
		Assert.Contains(GmsLog(), l => l.Contains("\"AmountVar\":325"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void OfflineTheStoreIsNotAskedAndACancelledPurchaseFreesTheCoinShop()
	{
		var cp = ShopMenu();
		var coinShop = Page("CoinShop", "CoinBoard", "ClickCoinBoard");
		coinShop.SendMessage("ClickCoins", Find("Coin2"));
		Application.internetReachability = NetworkReachability.NotReachable;
		// Offline, ClickCoinBuy stops at the network notice and never reaches the store.
		coinShop.SendMessage("ClickCoinBuy");
		Assert.True(cp.networkNotice.activeSelf);
		Assert.Empty(InAppBilling.Purchases);
		cp.networkNotice.SendMessage("Confirm");

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		InAppBilling.NextAnswer = InAppBilling.Answer.Cancel;
		coinShop.SendMessage("ClickCoinBuy");
		// iapCoinProcess is set at once and cleared when the cancelled answer comes back two
		// frames later.
		Assert.True(GameContext.GetInstance.iapCoinProcess);
		EngineHost.RunFrames(2);
		Assert.Equal(new[] { "coin_100" }, InAppBilling.Purchases);
		Assert.False(GameContext.GetInstance.iapCoinProcess);
		Assert.Equal(0, SaveDataManager.GetInstance.GetCoinNumber());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheItemShopBuysAtTheListedPriceUpTo99AndAsksForCoinsWhenShort()
	{
		var cp = ShopMenu(1000);
		var sdm = SaveDataManager.GetInstance;
		var iap = IAPManager.GetInstance;
		var shop = Page("ItemShop", "ShopPanel", "ClickItemShop", Find("ShopButton"));
		var plus = Child(shop, "ItemDescription/ItemQuantity/QuantityPlus");
		int price = iap.GetIAPGoodsPrice(IAPGoods.Item_Compass);
		shop.SendMessage("ClickCompass");
		// After selecting the compass, one press of plus makes the quantity 2, so the price label
		// shows twice the listed price.
		shop.SendMessage("ControlQuantity", plus);
		Assert.Equal((price * 2).ToString(), Label("ControlUIPanels/ShopPanel/ItemShop/ItemDescription/ItemPrice/Label"));

		// No buys nothing; yes buys two at the listed price.
		shop.SendMessage("ClickItemBuy");
		Confirm(cp, false);
		Assert.Equal(0, sdm.GetIapItemCount(IAPItem.Compass));
		shop.SendMessage("ClickItemBuy");
		Confirm(cp, true);
		Assert.Equal(2, sdm.GetIapItemCount(IAPItem.Compass));
		Assert.Equal(1000 - price * 2, sdm.GetCoinNumber());
		Assert.True(cp.ConfirmBuyNotice.activeSelf);
		cp.ConfirmBuyNotice.SendMessage("ClickButton");

		// The quantity stops where the owned count reaches 99.
		sdm.SetIapItemCount(IAPItem.Compass, 97);
		shop.SendMessage("ClickCompass");
		for (int i = 0; i < 5; i++) shop.SendMessage("ControlQuantity", plus);
		Assert.Equal("2", Label("ControlUIPanels/ShopPanel/ItemShop/ItemDescription/ItemQuantity/DialogBox"));

		// A package adds both of its items.
		shop.SendMessage("ClickPackage", Child(shop, "ItemDetails/ItemList/Package2"));
		shop.SendMessage("ClickItemBuy");
		Confirm(cp, true);
		cp.ConfirmBuyNotice.SendMessage("ClickButton");
		Assert.Equal(1, sdm.GetIapItemCount(IAPItem.RemoteGear));
		Assert.Equal(1, sdm.GetIapItemCount(IAPItem.Bomb));

		// Too few coins: nothing is bought and the coin notice offers the coin shop.
		sdm.UseCoin(sdm.GetCoinNumber() - 1);
		shop.SendMessage("ClickRemover");
		shop.SendMessage("ClickItemBuy");
		Confirm(cp, true);
		Assert.Equal(0, sdm.GetIapItemCount(IAPItem.Remover));
		Assert.True(cp.buyCoinNotice.activeSelf);
		// Yes on the coin notice opens the coin shop while the menu stays in the shop state.
		cp.buyCoinNotice.SendMessage("ClickButton", Child(cp.buyCoinNotice, "YesButton"));
		EngineHost.RunFrames(1);
		Assert.True(Find("CoinShop").activeSelf);
		Assert.Equal(State.SHOP, cp.GetSceneState());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheSpecialShopSellsUnlimitedMovesOnce()
	{
		var cp = ShopMenu(1000);
		var sdm = SaveDataManager.GetInstance;
		var shop = Page("SpecialShop", "ShopPanel", "ClickSpecialShop");
		shop.SendMessage("BuySpecial");
		Confirm(cp, true);
		Assert.True(sdm.GetBuyMoveFree());
		Assert.Equal(1000 - IAPManager.GetInstance.GetIAPGoodsPrice(IAPGoods.InfiniteMove), sdm.GetCoinNumber());
		// After the buy, the special's buy button loses its collider, so it cannot be pressed
		// again.
		Assert.False(Child(shop, "SpecialDescription/SpecialBuy").GetComponent<BoxCollider>().enabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ACostumeIsBoughtWithCoinsWornAndGivesItsFreeItemInAStage()
	{
		var cp = ShopMenu(1000);
		var sdm = SaveDataManager.GetInstance;
		var gc = GameContext.GetInstance;
		sdm.SetUnLockStage(104);	// opens 1-5, where the engineer's remote gear comes
		var shop = Page("CostumeShop", "ShopPanel", "ClickCostumeShop");

		// Not yet offered: the coming-soon notice names its stage.
		shop.SendMessage("ClickCostume", Find("THIEF"));
		// Buying THIEF shows the coming-soon notice, and ComeSoonConfirm closes it.
		shop.SendMessage("ClickCostumeBuy");
		Assert.True(cp.comeSoonNotice.activeSelf);
		cp.ComeSoonConfirm();

		shop.SendMessage("ClickCostume", Find("ENGINEER"));
		Assert.Equal(gc.UIText.GetText(UITextData.LIST.MAINMENU, 503), Label("ControlUIPanels/ShopPanel/CostumeShop/CostumeDescription/DescriptionLabel/DialogBox"));
		Assert.Equal(IAPManager.GetInstance.GetCostumePrice(HeroCostume.ENGINEER).ToString(), Label("ControlUIPanels/ShopPanel/CostumeShop/CostumeDescription/CostumePrice/DialogBox"));
		shop.SendMessage("ClickCostumeBuy");
		Confirm(cp, true);
		Assert.True(sdm.GetBuyCostume(HeroCostume.ENGINEER));
		Assert.Equal(1000 - IAPManager.GetInstance.GetCostumePrice(HeroCostume.ENGINEER), sdm.GetCoinNumber());
		cp.ConfirmBuyNotice.SendMessage("ClickButton");

		// On a costume already owned, the same buy button puts it on, and both GameContext and the
		// save record it as worn.
		shop.SendMessage("ClickCostumeBuy");
		Assert.Equal(HeroCostume.ENGINEER, gc.WearsCostume);
		Assert.Equal(HeroCostume.ENGINEER, sdm.GetCurrentCostume());

		// InitIngame sets FreeCostumeItem for the worn costume, whose free item is the remote
		// gear.
		gc.InitIngame();
		Assert.True(gc.FreeCostumeItem);
		Assert.Equal(IAPItem.RemoteGear, IAPManager.GetInstance.GetCostumeFreeItem(gc.WearsCostume));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AThemeOpensOnlyForAPaidStorePurchase()
	{
		var cp = ShopMenu();
		var sdm = SaveDataManager.GetInstance;
		Click("ControlUIPanels", "MainToThemeSelect");
		// 35 frames let the theme select screen come up before the next theme, still closed, is
		// asked for.
		EngineHost.RunFrames(35);
		Click("Mansions", "ClickNextTheme");
		EngineHost.RunFrames(2);
		var yes = Child(cp.needPuzzleNotice, "BuyYes");

		// Yes starts a store purchase of theme_2; with no payment, theme 2 stays closed and
		// ThemeLevel stays at 1.
		cp.needPuzzleNotice.SendMessage("ClickButton", yes);
		EngineHost.RunFrames(3);
		Assert.Equal(new[] { "theme_2" }, InAppBilling.Purchases);
		Assert.Equal(0, sdm.GetThemeOpen(2));
		Assert.Equal(1, GameContext.GetInstance.ThemeLevel);

		Click("Mansions", "ClickNextTheme");
		EngineHost.RunFrames(2);
		// With Pay, theme 2 opens, the notice closes and the menu stays on theme select.
		InAppBilling.NextAnswer = InAppBilling.Answer.Pay;
		cp.needPuzzleNotice.SendMessage("ClickButton", yes);
		EngineHost.RunFrames(3);
		Assert.Equal(1, sdm.GetThemeOpen(2));
		Assert.False(cp.needPuzzleNotice.activeSelf);
		Assert.Equal(State.THEME, cp.GetSceneState());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void InAStageTheShopPanelSellsItemsAndTheCoinBoardOpensTheCoinShop()
	{
		GameHost.NewGame();
		Factories();
		var sdm = SaveDataManager.GetInstance;
		sdm.AddCoindNumber(500);
		// The stage is kept offline; the purchase below uses coins only.
		Application.internetReachability = NetworkReachability.NotReachable;
		OpenStageShop();
		var pop = Find("PopUpMsgPanel");

		var shop = Page("ItemShop", "InGameShopPanel", "ClickShop");
		shop.SendMessage("ClickBlessingPowder");
		shop.SendMessage("ClickItemBuy");
		EngineHost.RunFrames(1);
		var check = pop.transform.Find("CheckBuyPopup").gameObject;
		Assert.True(check.activeSelf);
		// The in-stage confirm goes through PopUpMsgPanel's ClickCheckBuy rather than the menu's
		// CheckBuyNotice.
		pop.SendMessage("ClickCheckBuy", Child(check, "YesButton"));
		EngineHost.RunFrames(2);
		Assert.Equal(1, sdm.GetIapItemCount(IAPItem.Bless));
		Assert.Equal(500 - IAPManager.GetInstance.GetItemPrice(IAPItem.Bless), sdm.GetCoinNumber());
		Assert.Equal(sdm.GetCoinNumber().ToString(), Find("InGameCoinBoard").GetComponentInChildren<UILabel>().text);

		// Opening the coin shop from the in-stage coin board hides the item shop and keeps the
		// panel manager in its SHOP state.
		Assert.True(Page("CoinShop", "InGameCoinBoard", "ClickCoinBoard").activeSelf);
		Assert.False(shop.activeSelf);
		Assert.Equal(InGameUIPanelManager.UIState.SHOP, Get<InGameUIPanelManager>("ControlPanels").state);
		Assert.Empty(EngineHost.Errors);
	}
}
