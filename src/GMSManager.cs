/*
 * Sends queued log and rank data to the server at start, every hour, after item purchases and
 * after stages end, checking network reachability before any send. DontDestroyOnLoad keeps the
 * object across scene loads, so the hourly coroutine keeps running. Each TryInitDatas call starts
 * another loop.
 */
using System.Collections;
using UnityEngine;

public class GMSManager : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void TryInitDatas()
    {
        UpdateData();
        StartCoroutine(DataUpdate());
    }
    public void TryUpdateItemBuy()
    {
        UpdateItemBuy();
    }
    public void TryUpdateStage(bool isClear)
    {
        UpdateStageClear(isClear);
    }

    IEnumerator DataUpdate()
    {
        while (true)
        {
            //serial Data Update with interval time
            yield return new WaitForSeconds(3600);
            UpdateData();
        }
    }

    #region private Functions
    void SendNotTransmittedData()
    {
        GameContext gc = GameContext.GetInstance;
        if (gc.IsNetWorkReachable())
        {
           SaveDataManager sdm = SaveDataManager.GetInstance;
            sdm.GMS_SendAssetVarLog();
            sdm.GMS_SendUserRankNotTransmittedData();
        }
    }

    /// <summary>
    /// Needs both reachability and IsPossibleUpload. Pending rank data is resent only when
    /// GMS_SendFailExist returns true.
    /// </summary>
    void UpdateData()      //regure time
    {
        //all transmite
        SaveDataManager sdm = SaveDataManager.GetInstance;
        GameContext gc = GameContext.GetInstance;
        if (gc.IsNetWorkReachable()&&sdm.IsPossibleUpload())
        {
            sdm.GMS_SendAssetVarLog();
            if (sdm.GMS_SendFailExist() == true) //if server connect fail -> retrytransmitte
            {
                sdm.GMS_SendUserRankNotTransmittedData();
            }
        }
    }

    /// <summary>
    /// Unlike UpdateData, this skips the IsPossibleUpload check and always resends pending rank
    /// data when the network is reachable.
    /// </summary>
    void UpdateItemBuy() //item buy
    {
        SaveDataManager sdm = SaveDataManager.GetInstance;
        GameContext gc = GameContext.GetInstance;
        if (gc.IsNetWorkReachable())
        {
            sdm.GMS_SendAssetVarLog();
            sdm.GMS_SendUserRankNotTransmittedData();
        }
    }

    /// <summary>
    /// Online, this stage's rank data is sent before the asset log. Offline, GMS_AddUserRankData is
    /// called instead and nothing is sent.
    /// </summary>
    void UpdateStageClear(bool isClear)   //stage clear
    {
        GameContext gc = GameContext.GetInstance;
        SaveDataManager sdm = SaveDataManager.GetInstance;
        if (gc.IsNetWorkReachable())
        {
            sdm.GMS_SendUserRankData(isClear);
            sdm.GMS_SendAssetVarLog();
        }
        else
        {
            sdm.GMS_AddUserRankData();
        }
    }
    #endregion
}
