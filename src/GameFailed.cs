/*
 * Drives the level-failed screen. Awake builds the costumed hero and caches scene objects.
 * OnEnable records the played level, shows the backdrop and high-score block, fills localized
 * texts and recommended items, and starts the fail animation and music. DisablePanel hides those
 * parts and deactivates the object, which runs OnDisable to restore the hidden button and
 * backdrop.
 */
using UnityEngine;
using System.Collections;

public class GameFailed : MonoBehaviour {
	
	// Lazy Pattern
	ObjectFactory _of;
	/// <summary>
	/// Looks up the factory on first use only, then reuses the cached component.
	/// </summary>
	ObjectFactory objectFactory {
		get {
			if(_of == null)
				_of = GameObject.Find("ObjectFactory").GetComponent<ObjectFactory>();
			return _of;
		}
	}

	GameObject failedCharacter;
	Transform	failedBubble;				// Failed Speech Bubble
	UILabel		failedDialogBox;			// Failed Dialog Box
	UILabel		title;
	/// <summary>
	/// Not serialized, so other code must assign it before this object is enabled; OnEnable,
	/// OnDisable and EventPanel all dereference it.
	/// </summary>
	[System.NonSerialized]
	public GameObject backdrop;
	GameObject	highscore;
	Vector3		pos_coinBoard = new Vector3(-23.68f, -18.4f, 0);

	InGameUIPanelManager uiPM;
	public bool enableButtons = false;

	public RecomendItemUI recomendItem;

	UILabel replayBox, mainmenuBox;
	Collider highscoreColl;
	
	public void DisablePanel() {
		EventPanel(-1);
		enableButtons=false;
		highscoreColl.enabled = false;
	}
	
	IEnumerator DeactivePanel(float time) {
		if(time > 0)
			yield return new WaitForSeconds(time);
		
		gameObject.SetActive(false);
		yield return 0;
	}
	
	void Awake() {
		SaveDataManager dbInst = SaveDataManager.GetInstance;

		// Character setting
		failedCharacter = objectFactory.CreateHeroforCostumeShop(Vector3.zero, dbInst.GetCurrentCostume());
		failedCharacter.transform.parent = GameObject.Find("CharacterAnchor").transform;
		// The hero is scaled by ten and offset 35 units within the anchor.
		failedCharacter.transform.localScale = Vector3.one * 10;
		failedCharacter.transform.localPosition = new Vector3(35, 0);
		
		// Light setting
		Light lightRooms = GameObject.Find("RoomsLight").GetComponent<Light>();
		lightRooms.range = 116;

		// Bubble setting
		failedBubble = GameObject.Find("faild_bubble").transform;
		failedDialogBox = failedBubble.GetComponentInChildren<UILabel>();
		title = transform.Find("FailedTitle").GetComponent<UILabel>();

		// Anchor setting
		highscore = transform.Find("HighScoreAnchor/HighScore").gameObject;
		highscoreColl = highscore.transform.Find("LogOutMode/LogInButton").gameObject.collider;
		uiPM = GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>();

		replayBox = transform.Find("ButtonAnchor/Replay_button").GetComponentInChildren<UILabel>();
		mainmenuBox = transform.Find("ButtonAnchor/Levels_button").GetComponentInChildren<UILabel>();
	}
	
	void OnEnable() {
		var gcInst = GameContext.GetInstance;
		gcInst.PlayedThemeLevel = gcInst.ThemeLevel;
		gcInst.PlayedStageLevel = gcInst.stageLevel;

		EventPanel(1);
		// Records FAILED as the saved state in the panel manager.
		uiPM.savedState = InGameUIPanelManager.UIState.FAILED;	// Maintain state.

		enableButtons = true;
		highscoreColl.enabled = true;

		// Texts come from the INGAME list by index: 7 title, 8 bubble, 11 replay, 10 main menu.
		title.text = gcInst.UIText.GetText(title.gameObject, UITextData.LIST.INGAME, 7);
		failedDialogBox.text = gcInst.UIText.GetText(failedDialogBox.gameObject, UITextData.LIST.INGAME, 8);

		replayBox.text = gcInst.UIText.GetText(replayBox.gameObject, UITextData.LIST.INGAME, 11);
		mainmenuBox.text = gcInst.UIText.GetText(mainmenuBox.gameObject, UITextData.LIST.INGAME, 10);

		// Recomended Item Setting.
		IAPItem[] items = gcInst.GetPlayStageRecomendItem(0, 0);
		// The returned array is read at indexes 0 and 1, so it needs at least two entries.
		recomendItem.SetRecomendItem(items[0], items[1]);
		
		// Animation.
		failedCharacter.animation.Rewind("ann_fail_01");
		failedCharacter.animation.Play("ann_fail_01");

		uiPM.MoveOutHideBtn();
		
		// Play Audio - 4 Music on fail.
		gcInst.Audio.PlayBGM("Rooms_Fail_Music", true);
	}
	
	void OnDisable() {
		uiPM.MoveInHideBtn();
		backdrop.SetActive(false);
	}
	
	// way == 1 : Activate GameFailed GameObject entirely.
	// way == -1 : Deactivate GameFailed GameObject entirely.
	void EventPanel(int way) {
		switch(way) {
		case 1:
			backdrop.SetActive(true);
			highscore.SetActive(true);
			break;
		case -1:
			backdrop.SetActive(false);
			highscore.SetActive(false);
			// With a zero delay the coroutine skips its wait, so SetActive(false) runs inside this
			// StartCoroutine call and OnDisable fires right away.
			StartCoroutine(DeactivePanel(0));
			break;
		}
	}
}
