/*
 * Runs one dialog for three confirmations, chosen by saveNotice: quitting the app (0), uploading
 * save data (1) and downloading it (2). OnEnable fills the quit texts. StartUpload and
 * StartDownload switch the mode, hide MoreGames, raise the message and set their own texts, so
 * they must be called after activation or OnEnable overwrites those texts. ClickButton acts on the
 * current mode, restores the quit layout and resets the mode to 0.
 */
using UnityEngine;
using System.Collections;

public class QuitGame : MonoBehaviour {
	
	private ControlUIPanel cUIPanel;
	private UILabel title;
	private UILabel message;
	private UILabel yesButton;
	private UILabel noButton;
	private GameObject moreGames;
	
	private Vector3 yesButtonOrinalPos = Vector3.zero;
	
	private int saveNotice = 0;
	//0 quit
	//1 upload
	// 2 download
	
	private void OnEnable()
	{
		// These references are resolved once here and also used by StartUpload and StartDownload,
		// so the dialog must have been enabled before either one is called.
		if(cUIPanel == null)
		{
			cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
			title = transform.Find("QuitTitle").GetComponent<UILabel>();
			message = transform.Find("Quit").GetComponent<UILabel>();
			yesButton = transform.Find("QuitConfirm").GetComponentInChildren<UILabel>();
			noButton = transform.Find("QuitCancel").GetComponentInChildren<UILabel>();
			moreGames = transform.Find("MoreGames").gameObject;
		}

		cUIPanel.SetSceneState(ControlUIPanel.SceneState.NOTICE, true);	
		GameContext _context = GameContext.GetInstance;
			
		
		title.text = _context.UIText.GetText(title.gameObject, UITextData.LIST.MAINMENU, 601);
		message.text = _context.UIText.GetText(message.gameObject, UITextData.LIST.POPUP , 9);
		yesButton.text = _context.UIText.GetText(yesButton.gameObject, UITextData.LIST.COMMON,1);
		noButton.text = _context.UIText.GetText(noButton.gameObject, UITextData.LIST.COMMON,2);
	}

	

	private void ClickButton(GameObject btn)
	{
		switch (btn.name)
		{
		case "QuitConfirm":
			// Mode 0 quits the application.
			if(saveNotice == 0)
			{
				Application.Quit();
			}
			else if(saveNotice == 1)
			{
				//upload here
				moreGames.SetActive(true);
				// Leaving a save mode puts the message back at y = -27 and shows MoreGames,
				// undoing the -10 layout the Start methods set.
				message.transform.localPosition = new Vector3(0.5f,-27,0);
			
				// The settings panel carries out the upload; this dialog only hides itself and
				// restores the back button.
				GameObject.Find("SettingPanel").GetComponent<SettingPanel>().UploadNotice();
				gameObject.SetActive(false);
				
				cUIPanel.MoveInBackBtn();
			}
			else if(saveNotice == 2)
			{
				moreGames.SetActive(true);
				message.transform.localPosition = new Vector3(0.5f,-27,0);
			
				GameObject.Find("SettingPanel").GetComponent<SettingPanel>().DownloadNotice();
				gameObject.SetActive(false);
				
				
				cUIPanel.MoveInBackBtn();
			}
			// Resetting after every confirm makes a later opening default to the quit prompt.
			saveNotice = 0;
			break;
		case "QuitCancel":
			// In quit mode, cancel closes the quit notice and releases the button lock; in a save
			// mode it returns to the settings screen instead.
			if(saveNotice == 0)
			{
				cUIPanel.DePopQuitNotice();
				GameContext.GetInstance.UIButtonController.SetButtonEnabled(true,false,1);	
			}
			else
			{
				moreGames.SetActive(true);
				message.transform.localPosition = new Vector3(0.5f,-27,0);

				cUIPanel.SetSceneState(ControlUIPanel.SceneState.SETTING, true);
				gameObject.SetActive(false);
				GameObject.Find("SettingPanel").GetComponent<SettingPanel>().DepopNotice();
				saveNotice = 0;
				cUIPanel.MoveInBackBtn();
				GameContext.GetInstance.UIButtonController.SetButtonEnabled(true,false,1);	
			}
			break;
		
		case "MoreGames":
			// Opens an external page in the system browser.
			Application.OpenURL("http://moregames.example/main/android?nolayout=true");
			break;
		}
	}
	
	public void StartUpload()
	{
		moreGames.SetActive(false);
		message.transform.localPosition = new Vector3(0.5f,-10,0);
		
		saveNotice = 1;
		GameContext _context = GameContext.GetInstance;
		title.text = _context.UIText.GetText(title.gameObject, UITextData.LIST.POPUP , 24);
		message.text = string.Empty;
		// The message starts empty and the coroutine fills it in once the save-existence check
		// answers.
		StartCoroutine(WarningDataUploadMasseage());
	}
	
	private IEnumerator WarningDataUploadMasseage()
	{
		HubManager hub = HubManager.Instance;
		hub.SaveDataExist(hub.hubuid);
		// Polls once per frame while isExistData is 0; then 1 selects text 28 and any other
		// non-zero value selects text 25.
		while(hub.isExistData == 0)
			yield return 0;
		
		GameContext gc = GameContext.GetInstance;
		
		if(hub.isExistData == 1)
		{
			message.text = gc.UIText.GetText(message.gameObject, UITextData.LIST.POPUP , 28);
		}
		else
		{
			message.text = gc.UIText.GetText(message.gameObject, UITextData.LIST.POPUP , 25);
		}
	}
	
	public void StartDownload()
	{
		moreGames.SetActive(false);
		message.transform.localPosition = new Vector3(0.5f,-10,0);
		
		saveNotice = 2;
		GameContext _context = GameContext.GetInstance;
		title.text = _context.UIText.GetText(message.gameObject, UITextData.LIST.POPUP , 26);
		message.text = _context.UIText.GetText(message.gameObject, UITextData.LIST.POPUP , 27);
	}
    
}
