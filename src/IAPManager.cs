/*
 * Manages the coin balance and coin spending for in-game items, item packages, costumes, costume
 * packages and the infinite-move purchase, and consumes items during a stage. Prices come from
 * IAPSellGoodsData, which reads a CSV once when the singleton is built and keys each price by the
 * integer value of an IAPGoods. IAPItem, HeroCostume and GMSItemID values are cast to and from
 * IAPGoods, so their numbers must line up with the price table. A purchase reads the balance from
 * SaveDataManager, spends coins, grants the goods and records a GMS entry with the balance before,
 * the cost and the balance after. When the network is reachable it then asks the scene's
 * GMSManager to push the purchase.
 */
using UnityEngine;

/// <summary>
/// 인앱 상품, 코인구매를 처리하는 관리자
/// </summary>
public class IAPManager
{
    private IAPSellGoodsData itemData;
    private CoinPriceData coinData;

    /// <summary>
    /// The constructor is private, so the only instance comes through the Singleton accessor, and
    /// building IAPSellGoodsData here reads the price CSV once.
    /// </summary>
    private IAPManager()
    {
        itemData = new IAPSellGoodsData();
        coinData = new CoinPriceData();
    }

    public static IAPManager GetInstance {
        get { return Singleton<IAPManager>.GetInstance; }    
    }

    /// <summary>
    /// 코스튬에 상응하는 무료 인앱 상품을 가져온다.
    /// </summary>
    public IAPItem GetCostumeFreeItem(HeroCostume costume)
    {
        // Subtracts 10000 from the costume's value, so a costume numbered 20003 maps to item
        // 10003.
        return (IAPItem)((int)costume - 20000 + 10000);
    }

    ///디버깅용 코인을 증가시키는 함수
    public void AddMoney(int addMoney)
    {
        // Zero or negative amounts are ignored, so this can only raise the balance.
        if (addMoney <= 0) {
            return;
        }

        SaveDataManager saveData = SaveDataManager.GetInstance;
        saveData.AddCoindNumber(addMoney);
    }

    #region 인앱상점에서 코인사는 처리.
    public void BuyCoin(int coinID)
    {
        // coinData maps the coin product id to the number of coins it grants.
        var coin = coinData.GetCoinNumber(coinID);
        GameContext context = GameContext.GetInstance;

        SaveDataManager saveData = SaveDataManager.GetInstance;
        // GMS - Coin
        saveData.GMS_AddData(GMSMessage.Coin_Get, GMSItemID.Coin, saveData.GetCoinNumber(), coin,
                             saveData.GetCoinNumber() + coin);
        // The log entry above uses the balance from before AddCoindNumber, so it records the old
        // balance, the amount and their sum. Unlike the other purchases, the send here does not
        // check the network.
        saveData.GMS_SendAssetVarLog();
        saveData.AddCoindNumber(coin);
    }
    #endregion

    #region ingame item 추가관련
    /// <summary>
    /// 인게임에서 무브를 추가하는 함수
    /// 코인이 충분히 있다면 애드무브를 사용한다.
    /// </summary>
    /// <returns>성공여부(코인이 없으면 실행 않함)</returns>
    public bool UseExtraMove()
    {
        SaveDataManager saveData = SaveDataManager.GetInstance;
        var iapPrice = GetIAPGoodsPrice(IAPGoods.Extramove);
        var coinCount = saveData.GetCoinNumber();

        // This only compares the balance against the price, so a zero price succeeds even with
        // zero coins.
        if (coinCount < iapPrice) {
            return false;
        }

        // Coins are spent before logging, and coinCount still holds the balance from before the
        // spend for the log.
        saveData.UseCoin(iapPrice);

        // GMS - Extramove
        GameContext context = GameContext.GetInstance;

        saveData.GMS_AddData(GMSMessage.ExtraMove_Get, GMSItemID.ExtraMove, coinCount, iapPrice,
                             coinCount - iapPrice);
        // Without network only the send is skipped.
        if (context.IsNetWorkReachable()) {
            saveData.GMS_SendAssetVarLog();
        }

        return true;
    }

    /// <summary>
    /// 아이템을 추가한다.
    /// </summary>
    public void AddItem(IAPItem itemType, uint addNumber = 1)
    {
        // NoItem does nothing.
        if (itemType == IAPItem.NoItem) {
            return;
        }

        SaveDataManager saveData = SaveDataManager.GetInstance;
        saveData.AddIAPitem(itemType, (int)addNumber);
    }
    #endregion

    #region 골드인앱 상품 구매
    /// <summary>
    /// 인게임에서 사용하는 아이템을 구매한다.
    /// </summary>
    /// <param name="buyNumber">한번에 구매하는 수량</param>
    public bool BuyItem(IAPItem itemType, uint buyNumber = 1)
    {
        SaveDataManager ssd = SaveDataManager.GetInstance;

        // 코인갯수 확인한다.
        var coinCount = ssd.GetCoinNumber();
        // A zero balance fails before the price lookup, even for a free item.
        if (coinCount == 0) {
            return false;
        }

        // This relies on each IAPItem value equalling its IAPGoods price key. A key missing from
        // the table makes the dictionary indexer throw KeyNotFoundException.
        var coinPrice = itemData.GetIAPGoodsPrice((IAPGoods)itemType);
        // Cost scales with quantity: price 30 and buyNumber 3 cost 90, and with 100 coins the log
        // records 100, 90 and 10.
        var buyCost = coinPrice * (int)buyNumber;

        if (coinCount < buyCost) {
            return false;
        }

        GameContext context = GameContext.GetInstance;

        // Coins are deducted before the items are granted, and the log uses the balance read
        // earlier.
        ssd.UseCoin(buyCost);
        ssd.AddIAPitem(itemType, (int)buyNumber);

        //GMS
        GMSItemID gmsitemid = (GMSItemID)itemType;
        ssd.GMS_AddData(GMSMessage.Item_Get, gmsitemid, coinCount, buyCost, coinCount - buyCost);

        if (context.IsNetWorkReachable()) {
            // GMSManager is found by object name on each purchase, so it must exist in the scene
            // whenever the network is reachable.
            GameObject.Find("GMSManager").GetComponent<GMSManager>().TryUpdateItemBuy();

        }
        return true;
    }

    /// <summary>
    /// 골드인앱으로 패키지 상품을 구매하는 함수
    /// 이벤트에 등록되어도 상관없는 아이템 코드는 무조껀 0으로 기술해야 문제가 생기지 않는다.
    /// </summary>
    /// <param name="itemType"></param>
    /// <param name="buyNumber"></param>
    /// <returns></returns>
    public bool BuyItem(IAPGoods itemType, uint buyNumber = 1)
    {
        SaveDataManager ssd = SaveDataManager.GetInstance;

        // 코인갯수 확인한다.
        var coinCount = ssd.GetCoinNumber();
        if (coinCount == 0) {
            return false;
        }

        var coinPrice = itemData.GetIAPGoodsPrice(itemType);
        var buyCost = coinPrice * (int)buyNumber;

        if (coinCount < buyCost) {
            return false;
        }

        GameContext context = GameContext.GetInstance;

        ssd.UseCoin(buyCost);

        // Each of the four package goods grants buyNumber of two items. Any other goods value is
        // cast straight to IAPItem, so single-item goods must share their numbers with IAPItem.
        switch (itemType) {
            case IAPGoods.Package_IapItem1 :
                ssd.AddIAPitem(IAPItem.Masterkey, (int)buyNumber);
                ssd.AddIAPitem(IAPItem.Phone, (int)buyNumber);
                break;
            case IAPGoods.Package_IapItem2 :
                ssd.AddIAPitem(IAPItem.RemoteGear, (int)buyNumber);
                ssd.AddIAPitem(IAPItem.Bomb, (int)buyNumber);
                break;
            case IAPGoods.Package_IapItem3 :
                ssd.AddIAPitem(IAPItem.Bless, (int)buyNumber);
                ssd.AddIAPitem(IAPItem.Magnetic, (int)buyNumber);
                break;
            case IAPGoods.Package_IapItem4 :
                ssd.AddIAPitem(IAPItem.Compass, (int)buyNumber);
                ssd.AddIAPitem(IAPItem.Remover, (int)buyNumber);
                break;
            default :
                ssd.AddIAPitem((IAPItem)itemType, (int)buyNumber);
                break;
        }

        //GMS

        GMSItemID gmsitemid = (GMSItemID)itemType;
        // The GMS id is the goods value itself, so a package is logged under its package number
        // rather than the items it grants.
        ssd.GMS_AddData(GMSMessage.Item_Get, gmsitemid, coinCount, buyCost, coinCount - buyCost);

        if (context.IsNetWorkReachable()) {
            GameObject.Find("GMSManager").GetComponent<GMSManager>().TryUpdateItemBuy();
        }
        return true;
    }
    #endregion

    #region 아이템 사용
    /// <summary>
    /// 인게임에서 사용하는 인앱 상품을 사용한다.
    /// </summary>
    public void UseInappItem(IAPItem itemType)
    {
        // The saved count drops only when the character actually used the item.
        if (UseIAPIngameItem(itemType)) {
            SaveDataManager ssd = SaveDataManager.GetInstance;
            var count = ssd.GetIapItemCount(itemType);

            ssd.SetIapItemCount(itemType, count - 1);

            // RemoteGear, Magnetic and Phone skip the event flag. Every other item that was used
            // sets the flag and records which item triggered it.
            if (itemType != IAPItem.RemoteGear && 
                itemType != IAPItem.Magnetic &&
                itemType != IAPItem.Phone) {
                GameContext.GetInstance.iapEventStart = true;
                GameContext.GetInstance.usedIapItem = itemType; // 인게임 아이템 구매.
            }
        }
    }

    /// <summary>
    /// 코스튬 전용 아이템
    /// 캐릭터 기능중에 인앱 아이템 기능과 상호 작용이 없다.
    /// 사용한 아이템이유무를 데이터에 기록하기 때문에 로컬 세이브까지만 바꿔 놓는다.
    /// </summary>
    public void UseInappItemAtCostume(IAPItem itemType)
    {
        // The effect goes through the same character dispatch, but the saved item count is not
        // decremented; on success only the free costume item flag is cleared.
        if (UseIAPIngameItem(itemType)) {
            GameContext.GetInstance.FreeCostumeItem = false;
        }
    }
    #endregion

    #region 코스튬 구매
    public bool BuyCostume(HeroCostume buyCostume)
    {
        SaveDataManager ssd = SaveDataManager.GetInstance;
        var coinCount = ssd.GetCoinNumber();
        if (coinCount == 0) {
            return false;
        }

        // The costume's numeric value doubles as its price key.
        var coinPrice = itemData.GetIAPGoodsPrice((IAPGoods)buyCostume);
        if (coinCount < coinPrice) {
            return false;
        }

        // GMS
        GMSItemID gmsitemid = (GMSItemID)buyCostume;

        // Here the log and the grant come before the coin deduction. The logged balances are
        // computed from coinCount, so this order does not change them.
        ssd.GMS_AddData(GMSMessage.Costume_Get, gmsitemid, coinCount, coinPrice, coinCount - coinPrice);
        ssd.BuyCostume(buyCostume);
        ssd.UseCoin(coinPrice);


        GameContext context = GameContext.GetInstance;

        if (context.IsNetWorkReachable()) {
            GameObject.Find("GMSManager").GetComponent<GMSManager>().TryUpdateItemBuy();
        }
        return true;
    }

    /// <summary>
    /// 이벤트에 등록된 파라미터의 정보를 처리해서 구매 처리를 한다.
    /// </summary>
    /// <param name="buyCostume"></param>
    /// <returns></returns>
    public bool BuyCostume(IAPGoods buyCostume)
    {
        SaveDataManager ssd = SaveDataManager.GetInstance;
        var coinCount = ssd.GetCoinNumber();
        if (coinCount == 0) {
            return false;
        }

        var coinPrice = itemData.GetIAPGoodsPrice(buyCostume);
        if (coinCount < coinPrice) {
            return false;
        }

        GameContext context = GameContext.GetInstance;

        ssd.UseCoin(coinPrice);

        // Each costume package grants two costumes for one price, and other goods values are cast
        // straight to HeroCostume.
        switch (buyCostume) {
            case IAPGoods.Package_Costume1 :
                ssd.BuyCostume(HeroCostume.THIEF);
                ssd.BuyCostume(HeroCostume.HIGHSCHOOLGIRL);
                break;
            case IAPGoods.Package_Costume2 :
                ssd.BuyCostume(HeroCostume.ENGINEER);
                ssd.BuyCostume(HeroCostume.MILITARYGIRL);
                break;
            case IAPGoods.Package_Costume3 :
                ssd.BuyCostume(HeroCostume.ANGEL);
                ssd.BuyCostume(HeroCostume.SCIENTIST);
                break;
            case IAPGoods.Package_Costume4 :
                ssd.BuyCostume(HeroCostume.MARINE);
                ssd.BuyCostume(HeroCostume.SPECIALAGENT);
                break;
            default :
                ssd.BuyCostume((HeroCostume)buyCostume);
                break;
        }

        GMSItemID gmsitemid = (GMSItemID)buyCostume;
        ssd.GMS_AddData(GMSMessage.Costume_Get, gmsitemid, coinCount, coinPrice, coinCount - coinPrice);

        if (context.IsNetWorkReachable()) {
            GameObject.Find("GMSManager").GetComponent<GMSManager>().TryUpdateItemBuy();
        }
        return true;
    }
    #endregion

    #region 이용기간제 인앱
    /// <summary>
    /// 인게임에서의 구매는 따로 처리된다.
    /// 인게임에서의 이용기간제 인앱 상품구매.
    /// </summary>
    /// <returns></returns>
    public bool BuyMovefreeInStage()
    {
        SaveDataManager ssd = SaveDataManager.GetInstance;
        var coinCount = ssd.GetCoinNumber();
        var coinPrice = itemData.GetIAPGoodsPrice(IAPGoods.InfiniteMove);

        // There is no zero-balance check here; only price against balance decides.
        if (coinCount < coinPrice) {
            return false;
        }

        ssd.GMS_AddData(GMSMessage.Special_Get, GMSItemID.MoveFree, coinCount, coinPrice,
                        coinCount - coinPrice);
        // SetBuyMoveFree records the time-limited infinite-move purchase in the save data.
        ssd.SetBuyMoveFree();
        ssd.UseCoin(coinPrice);

        GameContext context = GameContext.GetInstance;

        if (context.IsNetWorkReachable()) {
            GameObject.Find("GMSManager").GetComponent<GMSManager>().TryUpdateItemBuy();
        }

        return true;
    }
    #endregion

    #region 아이템 가격 조회.
    /// <summary>
    /// 스토어에 인앱상품의 가격을 확인해서 우리 게임 상점에서 가격으로 인앱 서버에
    /// 전송하는 방식이다.
    /// </summary>
    /// <returns></returns>
    public int GetItemPrice(IAPItem item)
    {
        // The item is cast to goods, so items share price keys with their IAPGoods values.
        return itemData.GetIAPGoodsPrice((IAPGoods)item);
    }

    /// <summary>
    /// 코스튬 구매 가격을 가져온다.
    /// </summary>
    /// <returns></returns>
    public int GetCostumePrice(HeroCostume costume)
    {
        return itemData.GetIAPGoodsPrice((IAPGoods)costume);
    }

    public int GetIAPGoodsPrice(IAPGoods goods)
    {
        return itemData.GetIAPGoodsPrice(goods);
    }

    /// <summary>
    /// 코인 상품각 ID를 이용해서 코인 갯수와 가격을 가져온다.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="coinNumber"></param>
    /// <param name="coinPrice"></param>
    public void GetCoinInfo(int id, out string coinNumber, out string coinPrice)
    {
        // Both values come back as strings.
        coinData.GetCoinInfo(id, out coinNumber, out coinPrice);
    }
    #endregion

    /// <summary>
    /// Returns true only when the matching Character method reports that the item took effect, and
    /// any other item falls to default and returns false. It reads context.stage.mainCharacter, so
    /// a stage must be loaded.
    /// </summary>
    private bool UseIAPIngameItem(IAPItem itemType)
    {
        GameContext context = GameContext.GetInstance;

        Character mainCharacter = context.stage.mainCharacter;
        bool isUsedItem = false;
        switch (itemType) {
            case IAPItem.Bless :
                if (mainCharacter.UseInappItemBlessing()) {
                    isUsedItem = true;
                }
                break;
            case IAPItem.Bomb :
                if (mainCharacter.UseInappItemBomb()) {
                    isUsedItem = true;
                }
                break;
            case IAPItem.Phone :
                if (mainCharacter.UseInappItemCellPhone()) {
                    isUsedItem = true;
                }
                break;
            case IAPItem.Magnetic :
                if (mainCharacter.UseInappItemMagnetic()) {
                    isUsedItem = true;
                }
                break;
            case IAPItem.Masterkey :
                if (mainCharacter.UseInappItemMasterkey()) {
                    isUsedItem = true;
                }
                break;
            case IAPItem.RemoteGear :
                if (mainCharacter.UseInappItemRemoteGear()) {
                    isUsedItem = true;
                }
                break;
            case IAPItem.Compass :
                if (mainCharacter.UseInappItemCompass()) {
                    isUsedItem = true;
                }
                break;

            case IAPItem.Remover :
                if (mainCharacter.UseInappItemRemover()) {
                    isUsedItem = true;
                }
                break;
            default :
                break;
        }
        return isUsedItem;
    }
}
