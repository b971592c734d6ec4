/*
 * A confirmation prompt on the settings panel that either resets game progress or, once Logout
 * replaces its texts, logs the player out. OnEnable loads the reset texts with an empty title and
 * calls PopNotice on the settings panel. Logout must be called after OnEnable, because OnEnable
 * would overwrite its texts. Cancel and the reset confirm both return to SETTING, call DepopNotice
 * and close the prompt.
 */
using UnityEngine;
using System.Collections;

public class InitNotice : MonoBehaviour {

	UILabel confirmBox;
	UILabel cancelBox;
	UILabel dialogBox;
	UILabel titleBox;
	SettingPanel sPanel;
	ControlUIPanel cUIPanel;
	/// <summary>
	/// Set by Logout() and cleared when the prompt is cancelled, so only confirms on the logout
	/// prompt take the logout path.
	/// </summary>
	bool extraNotice;

	void OnEnable()
	{
		if(dialogBox == null)
		{
			dialogBox = transform.Find("DialogBox").GetComponent<UILabel>();
			confirmBox = transform.Find("Confirm/DialogBox").GetComponent<UILabel>();
			cancelBox = transform.Find("Cancel/DialogBox").GetComponent<UILabel>();
			titleBox = transform.Find("Title").GetComponent<UILabel>();
			sPanel = GameObject.Find("SettingPanel").GetComponent<SettingPanel>();
			cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
		}
		GameContext gc = GameContext.GetInstance;

		confirmBox.text = gc.UIText.GetText(confirmBox.gameObject, UITextData.LIST.COMMON, 1);
		cancelBox.text = gc.UIText.GetText(cancelBox.gameObject, UITextData.LIST.COMMON, 2);
		dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 45);
		titleBox.text = string.Empty;
		sPanel.PopNotice();
	}
	void ClickButton(GameObject btn)
	{
		switch(btn.name)
		{
		case "Confirm":
			// Returns before the shared close steps, so the prompt stays open and the scene state
			// is unchanged while the upload runs.
			if(extraNotice)
			{
				StartCoroutine(LogoutProcess());
				return;
			}
			else
			{

				// Save data is reset first, then played-stage info, the stage selection panel and
				// the theme puzzle totals.
				SaveDataManager.GetInstance.InitializeGamePlay();
				GameContext gc = GameContext.GetInstance;
				gc.ResetPlayedStageInfo();


				StageSelectNew stSelect =  FindObjectOfType(typeof(StageSelectNew)) as StageSelectNew;
				stSelect.ResetSelectStagePanel();

				GameObject.Find("PuzzleBoard").GetComponent<PuzzleBoard>().SetTotalPuzzleInTheme();
			}
			break;
		case "Cancel":
			extraNotice = false;
			break;
		}
		cUIPanel.SetSceneState(ControlUIPanel.SceneState.SETTING,true);
		cUIPanel.MoveInBackBtn();
		sPanel.DepopNotice();
		gameObject.SetActive(false);
	}

	public void Logout()
	{
        extraNotice = true;
        GameContext gc = GameContext.GetInstance;
        titleBox.text = gc.UIText.GetText(UITextData.LIST.POPUP, 46);
        dialogBox.text= gc.UIText.GetText(UITextData.LIST.POPUP, 47);
	}
    IEnumerator LogoutProcess()
    {
        HubManager hub = HubManager.Instance;
        hub.SaveDataUpload();
        // Waits while IsCompleteUpload is 0. Logout data is cleared and the hub logged out only
        // when it becomes 1, so any other value leaves the player logged in.
        while (hub.IsCompleteUpload == 0)
        {
            yield return 0;
        }
        if (hub.IsCompleteUpload == 1)
        {
            SaveDataManager sdm = SaveDataManager.GetInstance;
            sdm.LogoutData();
            hub.LogoutHub();
        }
        yield return 0;
    }
}
