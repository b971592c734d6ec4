/*
 * Controls the in-game pause panel. Awake finds the panel manager on the parent and the four
 * button labels, fills their localized text, and widens or narrows the bottom bar by screen
 * aspect. Enabling the panel shows the backdrop. Every button handler returns without acting while
 * the panel manager is in POPUP state. Resume clears the pause flag, resumes camera tweens,
 * re-enables the character, sets the state back to PLAY and hides the panel and backdrop. The shop
 * handler keeps the backdrop and opens the item shop, and both menu handlers call GoToMainMenu on
 * the stage and disable the gear UI.
 */
using UnityEngine;




public class PauseMenu : MonoBehaviour 

{

	

	public 	InGameUI				UI_GearScript;

	public 	GameObject				backdrop;
	
	private InGameUIPanelManager	uiPM;

	private UILabel					resumeBox;
	private UILabel					restartBox;
	private UILabel					itemshopBox;
	private UILabel					levelselectBox;



	void Awake() {

		uiPM = transform.parent.GetComponent<InGameUIPanelManager>();

		Transform bgTransform = transform.Find("BottomBar");
		resumeBox = transform.Find("Resume_button").GetComponentInChildren<UILabel>();
		restartBox = transform.Find("Restart_button").GetComponentInChildren<UILabel>();
		itemshopBox = transform.Find("ItemShop_button").GetComponentInChildren<UILabel>();
		levelselectBox = transform.Find("Levels_button").GetComponentInChildren<UILabel>();

		SetButtonLanguages();
		
		// Screens that count as 4:3 get the narrower 256-wide bar; every other aspect gets 410.
		if (GetRes4_3(Screen.height, Screen.width)) {
			
			bgTransform.localScale = new Vector3(256, 64, 1);
						
		} else {
			
			bgTransform.localScale = new Vector3(410, 64, 1);
			
		}

	}

	void OnEnable() {
		backdrop.SetActive(true);
	}



	private void SetButtonLanguages() {
		
		GameContext gc = GameContext.GetInstance;
		
		// RESUME
		resumeBox.text = gc.UIText.GetText(resumeBox.gameObject, UITextData.LIST.INGAME, 13);
		// RESTART
		restartBox.text = gc.UIText.GetText(restartBox.gameObject, UITextData.LIST.INGAME, 11);
		// ITEM SHOP
		itemshopBox.text = gc.UIText.GetText(itemshopBox.gameObject, UITextData.LIST.INGAME, 12);
		// LEVEL SELECT
		levelselectBox.text = gc.UIText.GetText(levelselectBox.gameObject, UITextData.LIST.INGAME, 10);
	}

	
	private void ReturnToMainMenu() {

		// While a popup is open the pause buttons are ignored, so a tap cannot act on the panel
		// behind it.
		if (uiPM.state == InGameUIPanelManager.UIState.POPUP) {
			return;
		}

		GameContext gc = GameContext.GetInstance;
		GameField gf = gc.stage as GameField;
		gf.GoToMainMenu();
			
		this.gameObject.SetActive(false);
		UI_GearScript.enabled = false;

	}

	private void ReturnToLevelSelect()
	{	
		
		if (uiPM.state == InGameUIPanelManager.UIState.POPUP) {
			return;
		}
		
		GameContext gc = GameContext.GetInstance;
		GameField gf = gc.stage as GameField;
		
		gf.GoToMainMenu();
		
		this.gameObject.SetActive(false);

		UI_GearScript.enabled = false;
	}

	

	private void ResumeCurrentGame()

	{
		if (uiPM.state == InGameUIPanelManager.UIState.POPUP) {
			return;
		}

		GameContext gc = GameContext.GetInstance;

		// Resume undoes the pause in steps: clear the flag, restart the camera's iTween motion,
		// slide the gear UI back, then return the manager to PLAY.
		gc.IsPause = false;

		iTween.Resume(Camera.main.gameObject);

		UI_GearScript.InsideMove();

		uiPM.state = InGameUIPanelManager.UIState.PLAY;
		
		CharacterInputInLevelSelect(true);
		
		this.gameObject.SetActive(false);

		backdrop.SetActive(false);
	}



	private void OpenToItemShop() {

		if (uiPM.state == InGameUIPanelManager.UIState.POPUP) {
			return;
		}

		// The backdrop stays on while the shop panel replaces the pause panel.
		backdrop.SetActive(true);

		uiPM.ShopPanelUI.OpenShopByName(InGameShopPanel.ShopState.ITEM);

		this.gameObject.SetActive(false);
	}

	

	private void CharacterInputInLevelSelect(bool onoff){
		GameContext gc = GameContext.GetInstance;
		// Toggles the main character only when a stage and its character exist; otherwise nothing
		// happens.
		if(gc.stage != null && gc.stage.mainCharacter != null){
			Character character = gc.stage.mainCharacter;
			character.enabled = onoff;
		}
	}

	private bool GetRes4_3(int height, int width) {
		
		// Integer division truncates, so 1024x768 gives 3072/768 = 4 (true), 1280x800 gives
		// 3840/800 = 4 (also true), and 1136x640 gives 3408/640 = 5 (false).
		if (width*3/height == 4) {
			return true;
		} else {
			return false;
		}
	}
}
