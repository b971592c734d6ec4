/*
 * Shows a choice between local and server ranking data and takes over the scene state while it is
 * open. OnEnable records which state to go back to and then sets NOTICE. The Local button loads
 * local rankings and returns at once. The Server button starts a coroutine that waits for the
 * total ranking's loading flag to turn true before it returns. OnDisable shows the leaderboard
 * again when the recorded state was LEADERBOARD.
 */
using UnityEngine;
using System.Collections;

public class DataSwitchNotice : MonoBehaviour {

	UILabel dialogBox;

	UILabel titleBox;
	UILabel localBox;
	UILabel serverBox;
	private bool proccessToClick = true;
	ControlUIPanel cUIPanel;
	/// <summary>
	/// The state restored on close: STAGES when the panel opens over the start notice, otherwise
	/// the state found on enable.
	/// </summary>
	private ControlUIPanel.SceneState saveState;
	void OnEnable()
	{
		Initialize();
		// A current state of NOTICE means the start notice is showing, so it is closed and STAGES
		// becomes the return state.
		if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE)
		{
			cUIPanel.PopupStartNotice(false);
			saveState = ControlUIPanel.SceneState.STAGES;
			cUIPanel.SetSceneState(ControlUIPanel.SceneState.NOTICE,true);
		}
		else
		{
			SetLeaderBoard(false);
			saveState = cUIPanel.GetSceneState();
			cUIPanel.SetSceneState(ControlUIPanel.SceneState.NOTICE, true);
		}
	}
	void OnDisable()
	{
		if(saveState == ControlUIPanel.SceneState.LEADERBOARD)
		{
			SetLeaderBoard(true);
		}
	}
	void Initialize()
	{
		// The lookups run only once, guarded by dialogBox, but the texts are refreshed on every
		// enable.
		if(dialogBox == null)
		{
			dialogBox = transform.Find("DialogBox").GetComponent<UILabel>();
			titleBox = transform.Find("Title").GetComponent<UILabel>();
			localBox = transform.Find("Local/DialogBox").GetComponent<UILabel>();
			serverBox = transform.Find("Server/DialogBox").GetComponent<UILabel>();
			cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
		}
		GameContext gc = GameContext.GetInstance;

		dialogBox.text = gc.UIText.GetText(dialogBox.gameObject,UITextData.LIST.POPUP,	15);
		titleBox.text = gc.UIText.GetText(titleBox.gameObject,UITextData.LIST.COMMON,	16);
		localBox.text = gc.UIText.GetText(localBox.gameObject,UITextData.LIST.POPUP,	17);
		serverBox.text = gc.UIText.GetText(serverBox.gameObject,UITextData.LIST.POPUP,16);
	}
	void SetLeaderBoard(bool onoff)
	{
		cUIPanel.leaderBoard.leaderBoard.SetActive(onoff);
	}
	IEnumerator DisableWhenDataLoaded()
	{
		GameContext gc = GameContext.GetInstance;

		Debug.Log("Start Disable");
		// Polls once per frame while loading is false, so the saved state is restored only after
		// the flag turns true.
		while(gc.totalRanking.loading == false)
		{
			Debug.Log("Waiting.....");
			yield return 0;
		}
		Debug.Log(cUIPanel.GetSceneState() +" : Next : "+ saveState);
		cUIPanel.SetSceneState(saveState,true);
		// On returning to STAGES, the stage selection popup is reopened at the current theme and
		// layer.
		if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.STAGES)
		{
			Debug.Log("Stage Thig");
			GameObject.Find("Stages").GetComponent<StageSelectNew>().PopuiSelectStage(gc.ThemeLevel, gc.LayerLevel);
		}
		Debug.Log("End");
		gameObject.SetActive(false);
		
	}
	void ClickButton(GameObject btn)
	{
		HubManager hub = HubManager.Instance;
		GameContext gc = GameContext.GetInstance;

		switch(btn.name)
		{
		case "Local":
			Debug.Log ("touch uses local");
			gc.totalRanking.LoadInLocal();
			gc.stageRanking.LoadLocal();
			cUIPanel.SetSceneState(saveState, true);
			gameObject.SetActive(false);
			break;

		case "Server":
			StartCoroutine(DisableWhenDataLoaded());
			break;
		}
		cUIPanel.MoveInBackBtn();
	}

}
