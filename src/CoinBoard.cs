using UnityEngine;

/// <summary>
/// The coin counter ("CoinBoard" in the main menu, "InGameCoinBoard" in a stage) and the real-money
/// purchase of coin bundles. MainMenuCoinBoard and InGameCoinBoard open their coin shop on a click.
/// </summary>
public class CoinBoard : MonoBehaviour
{
    protected UILabel dialogBox;

    /// <summary>
    /// The bonus items of a coin-shop promotion, credited with the bundle when it is paid.
    /// </summary>
    private IapItemSet bonusItem1;
    private IapItemSet bonusItem2;
    private int buyCoinID;

    protected void Awake()
    {
        dialogBox = transform.GetComponentInChildren<UILabel>();
        ResetCoinBoard();
    }

    /// <summary>
    /// Shows the saved coin count.
    /// </summary>
    public void ResetCoinBoard()
    {
        dialogBox.text = SaveDataManager.GetInstance.GetCoinNumber().ToString();
    }

    protected virtual void ClickCoinBoard()
    {
    }

    /// <summary>
    /// Buys coin bundle coinID (1 to 6, GalrarexWrapper.PID_LIST COIN_100 to COIN_4200) from the
    /// store. Only the store's paid answer credits the coins. Bundle 0 is the free offer-wall row,
    /// which has no store product, so nothing is bought for it.
    /// </summary>
    public void AddCoins(int coinID)
    {
        AddCoins(coinID, new IapItemSet(), new IapItemSet());
    }

    public void AddCoins(int coinID, IapItemSet bonus1, IapItemSet bonus2)
    {
        if(coinID < (int)GalrarexWrapper.PID_LIST.COIN_100 || coinID > (int)GalrarexWrapper.PID_LIST.COIN_4200)
        {
            return;
        }
        buyCoinID = coinID;
        bonusItem1 = bonus1;
        bonusItem2 = bonus2;
        GalrarexWrapper.InAppBuyItem((GalrarexWrapper.PID_LIST)coinID, BuySuccessCoin, BuyFailCoin, BuyCancelCoin);
    }

    private void BuySuccessCoin()
    {
        IAPManager iap = IAPManager.GetInstance;
        iap.BuyCoin(buyCoinID);
        iap.AddItem(bonusItem1.item, (uint)bonusItem1.count);
        iap.AddItem(bonusItem2.item, (uint)bonusItem2.count);
        ResetCoinBoard();
        if(Application.loadedLevelName.StartsWith("MainMenu"))
        {
            ControlUIPanel cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
            cUIPanel.PopupNetworkNotice();
            cUIPanel.networkNotice.GetComponent<NetworkNotice>().Init_BuySuccess(buyCoinID);
        }
        else
        {
            GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>().popups.PopupNetwork();
            (FindObjectOfType(typeof(NetworkPopup)) as NetworkPopup).Init_BuySuccess(buyCoinID);
            GameContext.GetInstance.iapCoinProcess = false;
        }
    }

    /// <summary>
    /// A failed purchase credits nothing and says so. In the main menu the notice's confirm ends the
    /// purchase; the stage's popup does not, so it is ended here.
    /// </summary>
    private void BuyFailCoin()
    {
        if(Application.loadedLevelName.StartsWith("MainMenu"))
        {
            ControlUIPanel cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
            cUIPanel.PopupNetworkNotice();
            cUIPanel.networkNotice.GetComponent<NetworkNotice>().Init_IAP_BuyFailed();
        }
        else
        {
            GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>().popups.PopupNetwork();
            (FindObjectOfType(typeof(NetworkPopup)) as NetworkPopup).Init_IAP_BuyFailed();
            GameContext.GetInstance.iapCoinProcess = false;
        }
    }

    private void BuyCancelCoin()
    {
        GameContext.GetInstance.iapCoinProcess = false;
    }
}
