using UnityEngine;

/// <summary>
/// The stage doors of the theme being played ("Stages"). Each layer holds ten normal doors and two
/// bonus doors: layer 1 stages 1 to 10 with bonus 21 and 22, layer 2 stages 11 to 20 with bonus 23
/// and 24 (the order ThemeSelect.CallNextStageSelect and SetNewStageLight use). The doors are this
/// object's children, hidden until their layer pops up, and named as SetNewStageLight finds them:
/// "T" + theme + "S" + stage for a normal door (T01S05) and "TB" for a bonus door (TB01S21). A door
/// shows its "lock" child while the stage is locked in SaveDataManager (STAGE_UNLOCK 0) and its
/// "_light" child once it is open.
/// </summary>
public class StageSelectNew : MonoBehaviour {
	private readonly int[] layer1Stages = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 21, 22 };
	private readonly int[] layer2Stages = { 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 23, 24 };
	
	private ControlUIPanel cUIPanel;
	private HeroInMainMenu hero;
	
	private int themeLevel = 1;
	private int layerLevel = 0;
	/// <summary>
	/// The door whose StageStartNotice is open; 0 while none is chosen.
	/// </summary>
	private int selectedStage = 0;
	
	/// <summary>
	/// Looked up on first use, so the scene objects need only exist once a door is touched.
	/// </summary>
	private void Initialization () {
		if(cUIPanel == null) {
			cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
			hero = GameObject.Find("hero_dark").GetComponent<HeroInMainMenu>();
		}
	}
	
	private int[] LayerStages (int layer) {
		return layer == 2 ? layer2Stages : layer1Stages;
	}
	
	/// <summary>
	/// The door object of a stage, e.g. theme 2 stage 4 gives "T02S04" and stage 22 "TB02S22".
	/// </summary>
	private Transform GetDoor (int theme, int stage) {
		string doorName = (stage <= 20 ? "T" : "TB") + theme.ToString("00") + "S" + stage.ToString("00");
		return transform.Find(doorName);
	}
	
	/// <summary>
	/// 0 is locked, 1 open and -1 cleared, as STAGE_UNLOCK keeps it.
	/// </summary>
	private bool IsOpen (int theme, int stage) {
		return SaveDataManager.GetInstance.GetUnLockStage(theme, stage) != 0;
	}
	
	private void SetDoorLock (Transform door, bool open) {
		foreach(Transform t in door.GetComponentsInChildren<Transform>(true)) {
			if(t.name == "lock") {
				t.gameObject.SetActive(!open);
			}
			else if(t.name.EndsWith("_light")) {
				t.gameObject.SetActive(open);
			}
		}
	}
	
	/// <summary>
	/// Shows the doors of one layer of a theme, each locked or lit as the saved data says. The
	/// doors of the layer shown before are dropped first.
	/// </summary>
	public void PopuiSelectStage (int theme, int layer) {
		if(layerLevel != 0 && (themeLevel != theme || layerLevel != layer)) {
			DropDownSelectStage(layerLevel);
		}
		themeLevel = theme;
		layerLevel = layer;
		foreach(int stage in LayerStages(layer)) {
			Transform door = GetDoor(theme, stage);
			door.gameObject.SetActive(true);
			SetDoorLock(door, IsOpen(theme, stage));
		}
		InitSelectionProcess();
	}
	
	/// <summary>
	/// Hides the doors of a layer of the theme last shown.
	/// </summary>
	public void DropDownSelectStage (int layer) {
		foreach(int stage in LayerStages(layer)) {
			GetDoor(themeLevel, stage).gameObject.SetActive(false);
		}
		if(layer == layerLevel) {
			layerLevel = 0;
		}
	}
	
	/// <summary>
	/// Clears the chosen door, so the next touch picks a door afresh.
	/// </summary>
	public void InitSelectionProcess () {
		selectedStage = 0;
	}
	
	/// <summary>
	/// After the saved data is reset or replaced, the doors shown take their locks again.
	/// </summary>
	public void ResetSelectStagePanel () {
		if(layerLevel != 0) {
			PopuiSelectStage(themeLevel, layerLevel);
		}
		InitSelectionProcess();
	}
	
	/// <summary>
	/// A door's button. Only an open door of the layer shown is taken, while stage select is up and
	/// the buttons are free: the heroine walks to it and StageStartNotice opens for it. A locked
	/// door is refused.
	/// </summary>
	private void ClickStage (GameObject door) {
		Initialization();
		GameContext gc = GameContext.GetInstance;
		if(cUIPanel.GetSceneState() != ControlUIPanel.SceneState.STAGES || !gc.UIButtonController.ButtonEnabled || selectedStage != 0) {
			return;
		}
		int stage = int.Parse(door.name.Substring(door.name.Length - 2));
		if(!IsOpen(themeLevel, stage)) {
			return;
		}
		gc.UIButtonController.SetButtonEnabled(false, false, 1f);
		
		selectedStage = stage;
		// StageStartNotice reads the stage from the context when it opens.
		gc.ThemeLevel = themeLevel;
		gc.stageLevel = stage;
		hero.SetAnnePosition(themeLevel, stage);
		cUIPanel.PopupStartNotice(true);
		cUIPanel.SetPuzzleInStartNotice(themeLevel, stage);
		cUIPanel.SetRecommendItems(themeLevel, stage);
		
		gc.UIButtonController.SetButtonEnabled(true, false, 1f);
	}
	
	/// <summary>
	/// StageStartNotice's buttons. Yes plays the chosen stage: the context takes its theme, stage
	/// and layer, and the Loading scene loads theme0N with GamePlay. A theme's first stage and its
	/// bonus stages 21-24, while not yet cleared, first play their story in "CutScene0N", whose end
	/// loads Loading. No closes the notice.
	/// </summary>
	private void ClickStartNotice (GameObject btn) {
		Initialization();
		GameContext gc = GameContext.GetInstance;
		if(!gc.UIButtonController.ButtonEnabled || selectedStage == 0) {
			return;
		}
		switch(btn.name) {
			case "YesButton":
				gc.UIButtonController.SetButtonEnabled(false, false, 1f);
				gc.ThemeLevel = themeLevel;
				gc.stageLevel = selectedStage;
				gc.LayerLevel = layerLevel;
				gc.Audio.PlaySound("snd_MainUI_enter");
				LoadingSceneAni.nextLoadScene = LoadingSceneAni.LoadScene.INGAME;
				bool story = (selectedStage == 1 || selectedStage > 20) && SaveDataManager.GetInstance.GetUnLockStage(themeLevel, selectedStage) != -1;
				Application.LoadLevel(story ? "CutScene0" + themeLevel : "Loading");
				gc.UIButtonController.SetButtonEnabled(true, false, 1f);
				break;
			case "NoButton":
				cUIPanel.PopupStartNotice(false);
				break;
		}
	}
}
