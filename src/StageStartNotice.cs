/*
 * Runs the popup that appears before a stage starts. It fills labels with the stage name,
 * localized button texts and the saved score, and it lights golden puzzle pieces and shows
 * recommended items on request. While the popup is enabled it turns off the colliders of the
 * bottom layer markers, coin board and shop button so they cannot be clicked behind it, and it
 * turns them back on when disabled. Scene lookups happen once, on the first enable, while the text
 * is refreshed on every enable. Clicking a recommended item closes the popup and opens the item
 * shop on that item.
 */
using UnityEngine;

public class StageStartNotice : MonoBehaviour {
	private UILabel stageName;
	private UILabel recommend;
	private UILabel noBox;
	private UILabel yesBox;
	private UILabel score;
	
	private GameObject	puzzleL;
	private GameObject	puzzleC;
	private GameObject	puzzleR;
	
	private RecomendItemUI		recomendItem;
	private ControlUIPanel		cUIPanel;
	private GameObject 			botLayer1;
	private GameObject 			botLayer2;
	private GameObject 			coinBoard;
	private GameObject 			shopButton;
	
	/// <summary>
	/// Initialize must come first because it fills the GameObject fields that ButtonEnables uses.
	/// </summary>
	private void OnEnable () {
		Initialize();
		ButtonEnables(false);
	}
	
	private void OnDisable () {
		ButtonEnables(true);
	}
	
	private void Initialize () {
		// stageName doubles as the "already looked up" flag; on later enables only SetText runs.
		if(stageName == null) {
			stageName = transform.Find("StageName").GetComponentInChildren<UILabel>();
			recommend = transform.Find("RecomendItem").GetComponentInChildren<UILabel>();
			recomendItem = transform.Find("RecomendItem").GetComponent<RecomendItemUI>();
			noBox = transform.Find("NoButton").GetComponentInChildren<UILabel>();
			yesBox = transform.Find("YesButton").GetComponentInChildren<UILabel>();
			score = transform.Find("StageScore").GetComponentInChildren<UILabel>();
			
			puzzleC = transform.Find("StageStartPuzzle/PuzzleC/OnSprite").gameObject;
			puzzleL = transform.Find("StageStartPuzzle/PuzzleL/OnSprite").gameObject;
			puzzleR = transform.Find("StageStartPuzzle/PuzzleR/OnSprite").gameObject;
			
			cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
			botLayer1 = GameObject.Find("BottomNextLayer");
			botLayer2 = GameObject.Find("BottomPrevLayer");
			coinBoard = GameObject.Find("CoinBoard");
			shopButton = GameObject.Find("ShopButton");
			
			if(stageName != null) {
				SetText();
			}
		} else {
			SetText();
		}
	}
	
	/// <summary>
	/// false blocks clicks on the four background controls while the notice is shown; true restores
	/// them.
	/// </summary>
	private void ButtonEnables (bool onoff) {
		botLayer1.collider.enabled = onoff;
		botLayer2.collider.enabled = onoff;
		coinBoard.collider.enabled = onoff;
		shopButton.collider.enabled = onoff;
	}
	
	private void SetText () {
		GameContext context = GameContext.GetInstance;
		// Name and score are read from GameContext's ThemeLevel and stageLevel at enable time, so
		// those must already hold the chosen stage.
		stageName.text = context.stageName.GetName(context.ThemeLevel, context.stageLevel);
		recommend.text = context.UIText.GetText(recommend.gameObject, UITextData.LIST.INGAME, 6);
		noBox.text = context.UIText.GetText(noBox.gameObject, UITextData.LIST.COMMON, 2);
		yesBox.text = context.UIText.GetText(yesBox.gameObject, UITextData.LIST.COMMON, 1);
		
		SaveDataManager save = SaveDataManager.GetInstance;
		score.text = save.GetStageScore(context.ThemeLevel, context.stageLevel).ToString();
	}
	
	public void SetRecommendItems (int theme, int stage) {
		GameContext context = GameContext.GetInstance;
		IAPItem[] items = context.GetPlayStageRecomendItem(theme, stage);
		// Only the first two recommended items are shown, so the returned array must hold at least
		// two entries.
		recomendItem.SetRecomendItem(items[0], items[1]);
	}
	
	public void SetPuzzles (int theme, int stage) {
		SaveDataManager saveManager = SaveDataManager.GetInstance;
		int		goldenPuzzle = saveManager.GetGoldenPuzzle(theme, stage);
		// The saved count lights pieces in a fixed order, left, then centre, then right; for
		// example 2 turns on L and C and leaves R off. Values outside 0 to 3 leave the pieces
		// unchanged.
		switch(goldenPuzzle) 
		{
			case 0:
				puzzleC.SetActive(false);
				puzzleL.SetActive(false);
				puzzleR.SetActive(false);
				break;
			case 1:
				puzzleC.SetActive(false);
				puzzleL.SetActive(true);
				puzzleR.SetActive(false);
				break;
			case 2:
				puzzleC.SetActive(true);
				puzzleL.SetActive(true);
				puzzleR.SetActive(false);
				break;
			case 3:
				puzzleC.SetActive(true);
				puzzleL.SetActive(true);
				puzzleR.SetActive(true);
				break;
		}
	}
	
	private void ClickRecommend (GameObject btn) {
		GameContext context = GameContext.GetInstance;
		// This is the reverse of the stage panel's guard: it acts only while the notice is the
		// current scene state.
		if(!context.UIButtonController.ButtonEnabled || cUIPanel.GetSceneState() != ControlUIPanel.SceneState.NOTICE)
		{
			return;
		}
		
		context.UIButtonController.SetButtonEnabled(false, false, 1f);
		
		// Only "Item1" and "Item2" open the shop; any other button just locks and unlocks the
		// controller.
		if(btn.name == "Item1" || btn.name == "Item2") {
			RecomendItemTypeUI recomendType = btn.GetComponent<RecomendItemTypeUI>();
			// The notice closes and the layer and shop buttons retract before the shop opens.
			// STAGES is recorded as the state to return to before the scene switches to SHOP.
			cUIPanel.PopupStartNotice(false);
			cUIPanel.MoveOutLayerButtons();
			cUIPanel.MoveOutShopButton();
			cUIPanel.OpenItemShop(recomendType.RecomendItem);
			cUIPanel.SetPrevStateForShop(ControlUIPanel.SceneState.STAGES);
			cUIPanel.SetSceneState(ControlUIPanel.SceneState.SHOP, true);
		}
		
		context.UIButtonController.SetButtonEnabled(true, false, 1f);
	}
}
