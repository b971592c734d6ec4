/*
 * A shared notice popup for network errors, purchase results, save failures and save upload or
 * download progress. Initialize runs on each enable: it records the scene state to return to, sets
 * NOTICE and loads the default network message. The Init_, Start and End methods then overwrite
 * the title and message for their own case. Confirm restores the scene state, sending save-related
 * notices back to SETTING. It then closes the popup, re-enables buttons and clears
 * GameContext.iapCoinProcess.
 */
using UnityEngine;
using System.Collections;

public class NetworkNotice : MonoBehaviour {

	UILabel title;
	UILabel _dialogBox
;	UILabel confirmBox;
    /// <summary>
    /// The setter logs whether the assigned label is null.
    /// </summary>
    UILabel dialogBox
    {
        get
        {
            return _dialogBox;
        }
        set
        {
            Debug.Log("Dialog Box : " + (value ==null));
            _dialogBox = value;
        }
    }
	ControlUIPanel cUIPanel;
	Transform coinShop;
	/// <summary>
	/// Set by the save, download and upload notices so that Confirm returns to SETTING and calls
	/// DepopNotice on the settings panel.
	/// </summary>
	bool saveNotice = false;
	/// <summary>
	/// Keeps ViewLoadingText animating; EndDownload and EndUpload clear it.
	/// </summary>
	bool isLoading = false;
	private ControlUIPanel.SceneState saveState = ControlUIPanel.SceneState.NOTICE;

	void OnEnable()
	{
		// Initialize stores the previous scene state before it sets NOTICE;
		// Confirm takes the SHOP branch only when that stored state is NOTICE.
		Initialize();
	}
	void Initialize()
	{
		// cUIPanel serves as the run-once guard for the lookups. CoinShop is optional, and
		// coinShop stays null when it is absent.
		if(cUIPanel == null)
		{
			dialogBox = transform.Find("DialogBox").GetComponent<UILabel>();
			title = transform.Find("NetworkTitle").GetComponent<UILabel>();
			confirmBox = transform.Find("NetworkConfirm/DialogBox").GetComponent<UILabel>();
			cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
			if(GameObject.Find("CoinShop") != null)
			{
				coinShop = GameObject.Find("CoinShop").transform;
			}
		}
		GameContext gc = GameContext.GetInstance;
		saveState = cUIPanel.GetSceneState();
		cUIPanel.SetSceneState(ControlUIPanel.SceneState.NOTICE,true);
		confirmBox.text = gc.UIText.GetText(confirmBox.gameObject, UITextData.LIST.COMMON, 1);
		dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 12);

		title.text = gc.UIText.GetText(title.gameObject, UITextData.LIST.COMMON, 14);
	}
	public void Init_IAP_BuyFailed()
	{
		GameContext gc =  GameContext.GetInstance;
		dialogBox.text =  gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 42);
		confirmBox.text =  gc.UIText.GetText(confirmBox.gameObject, UITextData.LIST.COMMON, 1);
		title.text = string.Empty;
	}
	public void Init_BuySuccess(int coinID)
	{
		GameContext gc = GameContext.GetInstance;
		CoinPriceData coinPrice = new CoinPriceData();
		string coinNumber = string.Empty;  string coinText = string.Empty;
		coinPrice.GetCoinInfo(coinID, out coinNumber, out coinText);
		// The template is split on '%' and must give at least three pieces. For example, "A%B%C"
		// gives "A" + number + "B" + coin text + "C" in English. Korean and Japanese drop the
		// first piece and put the coin text first.
		string[] buyText = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 19).Split("%"[0]);
		switch (gc.currentLanguage)
		{
			case LanguageState.Korean :
			case LanguageState.Japanese:
				dialogBox.text = coinText + buyText[1] + coinNumber + buyText[2];
				break;

			case LanguageState.English :
			case LanguageState.French :
			case LanguageState.German :
				dialogBox.text = buyText[0] + coinNumber + buyText[1] + coinText + buyText[2];
				break;

			case LanguageState.Chinese_Old :
			case LanguageState.Chinese_Sim :
				dialogBox.text = buyText[0] + coinText + buyText[1] + coinNumber + buyText[2];
				break;

			default :
				dialogBox.text = buyText[0] + coinNumber + buyText[1] + coinText + buyText[2];
				break;
		}
		title.text = gc.UIText.GetText(title.gameObject, UITextData.LIST.COMMON, 18);
	}
	public void Init_SaveFailed(bool isNetwork)
	{
		GameContext gc = GameContext.GetInstance;
		int num = 0;
		// Text 22 is used for a network failure and 23 otherwise.
		if(isNetwork)
			num = 22;
		else num = 23;
		saveNotice = true;
		dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, num);
		title.text = string.Empty;
	}
	void Confirm()
	{
		GameContext gc = GameContext.GetInstance;
		// Ignored while buttons are disabled. Buttons then stay locked until the popup has closed.
		if(gc.UIButtonController.ButtonEnabled == false)
		{
			return;
		}
		Debug.Log(saveState);
		gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);
		if(saveState == ControlUIPanel.SceneState.NOTICE)
		{
			cUIPanel.SetSceneState(ControlUIPanel.SceneState.SHOP,true);
          
		}
		else
		{
			cUIPanel.SetSceneState(saveState,true);
		}
		// Runs after the restore above, so save notices always end in SETTING whatever state was
		// stored.
		if(saveNotice)
        {
            cUIPanel.SetSceneState(ControlUIPanel.SceneState.SETTING,true);
            GameObject.Find("SettingPanel").GetComponent<SettingPanel>().DepopNotice();
			saveNotice = false;
		}
		gameObject.SetActive(false);
		// Main menu scenes also slide the back button in. The second SetButtonEnabled argument is
		// false there and true elsewhere.
		if(Application.loadedLevelName.StartsWith("MainMenu"))
		{
			cUIPanel.MoveInBackBtn();
			gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);
		}
		else
		{
			gc.UIButtonController.SetButtonEnabled(true, true, 1.0f);
		}
		Debug.Log("NetWork Notice......."+ GameContext.GetInstance.iapCoinProcess);
		GameContext.GetInstance.iapCoinProcess = false;
	}
	public void NotExistData()
	{
		saveNotice = true;
        GameContext gc = GameContext.GetInstance;
        title.text = gc.UIText.GetText(UITextData.LIST.POPUP, 26);
        dialogBox.text= gc.UIText.GetText(UITextData.LIST.POPUP, 34);

	}
    public void StartDownload()
    {
        saveNotice = true;
        GameContext gc = GameContext.GetInstance;
        title.text = gc.UIText.GetText(UITextData.LIST.POPUP, 26);
        // A fixed English string rather than a UIText lookup.
        dialogBox.text = "Downloading";
        isLoading = true;
    }
	public void EndDownload(bool result)
	{
        isLoading = false;
		Debug.Log("EndDownload " + result);
		GameContext gc = GameContext.GetInstance;
		// Only the message changes; the title set by StartDownload stays.
		if(result)
		{
			dialogBox.text = gc.UIText.GetText(UITextData.LIST.POPUP, 30);
		}
		else
		{
			dialogBox.text = gc.UIText.GetText(UITextData.LIST.POPUP, 31);
		}
    }
    public void StartUpload()
    {
        saveNotice = true;
        GameContext gc = GameContext.GetInstance;
        title.text = gc.UIText.GetText(UITextData.LIST.POPUP, 24);
        dialogBox.text = "Uploading";
        isLoading = true;
    }
    public void EndUpload(bool result)
	{
        isLoading = false;
		GameContext gc = GameContext.GetInstance;
		Debug.Log("EndUpload2" + (dialogBox == null));
		if(result)
		{
			dialogBox.text = gc.UIText.GetText(UITextData.LIST.POPUP, 32);
		}
		else
		{
			dialogBox.text = gc.UIText.GetText(UITextData.LIST.POPUP, 33);
		}

	}

    IEnumerator ViewLoadingText()
    {
        // The text at the start is kept as the base, so dots never pile up.
        string defaultText = dialogBox.text;
        string[] dotText = new string[] {string.Empty, ".",".." ,"..."};
        float updateTime = 0.5f;
        float time = 0.3f;
        int dotCount = 0;
        // Time starts at 0.3, so the first dot appears after about 0.2 s and then every 0.5 s.
        // dotCount cycles 1, 2, 3, 0, giving ".", "..", "..." and then the bare text.
        while (isLoading)
        {
            time += Time.deltaTime;
            if (time > updateTime)
            {
                time -= updateTime;
                dotCount++;
                if (dotCount > 3)
                {
                    dotCount = 0;
                }
                dialogBox.text = defaultText + dotText[dotCount];
            }
            yield return 0;
        }
        yield return 0;
    }
}
