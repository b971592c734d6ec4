/*
 * Shows the server notice list, one line per comment, and sets GameContext.GMSNotice to true when
 * closed. Labels are looked up once in Awake. Each enable refreshes the title and button text and
 * sets the NOTICE scene state. The details are rebuilt only when the network is reachable.
 */
using UnityEngine;
using System.Collections.Generic;

public class GMSNotice : MonoBehaviour{

    UILabel title;
    UILabel btnText;
    UILabel details;
    ControlUIPanel cUIPanel;
    List<GMSData.NoticeItem> NoticeStrList = new List<GMSData.NoticeItem>();

    void Awake()
    {
        title = transform.Find("GMSTitle").GetComponent<UILabel>();
        btnText = transform.Find("GMSConfirm").GetComponentInChildren<UILabel>();
        details = transform.Find("GMS").GetComponent<UILabel>();
        cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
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
        cUIPanel.SetSceneState(ControlUIPanel.SceneState.NOTICE, true);
    }

    void SetDetails()
    {
        details.text = string.Empty;
        NoticeStrList = SaveDataManager.GetInstance.GMS_GetNoticeList();
        // An empty list closes the panel at once, so no blank notice is shown.
        if (NoticeStrList.Count > 0)
        {
            foreach (var notice in NoticeStrList)
            {
                Debug.Log(notice.Index.ToString() + "    " + notice.comment);
                // Comments are appended after the label is cleared, so two notices give two lines,
                // each ending in a newline.
                details.text += notice.comment + "\n";
            }
        }
        else
        {
            Confirm();
        }
    }
    public void CallByAndroidSystemBack()
    {
        GameContext gc = GameContext.GetInstance;
        // Ignored while buttons are disabled. Otherwise buttons are locked around the close and
        // then released.
        if (gc.UIButtonController.ButtonEnabled == false)
        {
            return;
        }
        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);
        gc.GMSNotice = true;
        gameObject.SetActive(false);
        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);
    }
    void Confirm()
    {
        GameContext gc = GameContext.GetInstance;
        gc.GMSNotice = true;
        gameObject.SetActive(false);
    }
}
