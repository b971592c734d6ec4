using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the gifts the server holds for the player; each one is confirmed with the server before its coins are
/// credited, so a gift is never given twice. Closing it sets gc.CSNotice so the caller knows the gifts were
/// handled. It opens right after the GMS notice, whose scene state (NOTICE) it keeps.
/// </summary>
public class CSNotice : MonoBehaviour{

    UILabel title;
    UILabel btnText;
    UILabel details;
    List<GMSData.GiftItem> GiftList = new List<GMSData.GiftItem>();

    void Awake()
    {
        title = transform.Find("CSTitle").GetComponent<UILabel>();
        btnText = transform.Find("CSConfirm").GetComponentInChildren<UILabel>();
        details = transform.Find("CS").GetComponent<UILabel>();
    }

    void OnEnable()
    {
        Initialize();
        if (GameContext.GetInstance.IsNetWorkReachable() == true)
        {
            SetDetails();
        }
    }

    void Initialize()
    {
        GameContext gc = GameContext.GetInstance;
        title.text = gc.UIText.GetText(title.gameObject, UITextData.LIST.COMMON, 9);
        btnText.text = gc.UIText.GetText(btnText.gameObject, UITextData.LIST.COMMON, 1);
    }

    void SetDetails()
    {
        details.text = string.Empty;
        SaveDataManager sdm = SaveDataManager.GetInstance;
        GiftList = sdm.GMS_GetGiftList();
        foreach (var gift in GiftList)
        {
            if (sdm.GMS_GiftReceiveConfirm(gift.Index))
            {
                // GMS - Coin
                sdm.GMS_AddData(GMSMessage.Coin_Gift, GMSItemID.Coin, sdm.GetCoinNumber(), gift.count, sdm.GetCoinNumber() + gift.count);
                sdm.AddCoindNumber(gift.count);
                details.text += gift.comment + " +" + gift.count + "\n";
            }
        }
        CoinBoard coinBoard = FindObjectOfType(typeof(CoinBoard)) as CoinBoard;
        if (coinBoard != null)
        {
            coinBoard.ResetCoinBoard();
        }
        // Nothing received closes the popup at once, so an empty gift list is never shown.
        if (details.text == string.Empty)
        {
            Confirm();
        }
    }

    void Confirm()
    {
        GameContext gc = GameContext.GetInstance;
        gc.CSNotice = true;
        gameObject.SetActive(false);
    }
}
