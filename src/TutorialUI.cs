/*
 * Drives the tutorial's pause menu and stage-end reward popup on top of the UIPanelManager panel
 * set. A pause request freezes the camera tween, sets GameContext.IsPause, disables the main
 * character and shows PauseMenuPanel; resume undoes those steps. Level select and EndTutorial
 * leave through TutorailField.GoToMainMenu. Both menu handlers turn the shared button controller
 * off before their work and back on after it, and they ignore clicks while it reports buttons
 * disabled.
 */
using UnityEngine;

public class TutorialUI : UIPanelManager
{
    public enum UIState
    {
        PLAY,
        PAUSE,
        CLEARMENU,
        FAILED,
		POPUP
    }

    public TutorialGearUI gearUI;
    public TutorialItemUI itemUI;
	
	public GameObject rewardPopup;
	private UISprite rewardItemSprite;
	private UILabel dialogBox;
	private UILabel confirmBox;
    public UILabel levelsBox;
    public UILabel resumeBox;

    private GameClear ClearMenuUI;
    private Transform PauseMenuUI;

    public UIState state;

    public void Reset()
    {
        DeactivateUiPanel("PauseMenuPanel");
    }

    public void CallMessageFromaGearScript()
    {
        GameContext context = GameContext.GetInstance;
        iTween.Pause(Camera.main.gameObject);
        context.IsPause = true;
        ActivateUiPanel("PauseMenuPanel", true);
        state = UIState.PAUSE;
        context.stage.mainCharacter.enabled = false;
        // The labels are refilled from the localized text table each time the menu opens.
        levelsBox.text = context.UIText.GetText(levelsBox.gameObject,  UITextData.LIST.INGAME, 10);
        resumeBox.text = context.UIText.GetText(resumeBox.gameObject,  UITextData.LIST.INGAME, 13);
    }
    

    private void PaseMenuResume()
    {
        GameContext context = GameContext.GetInstance;
        // Drops the click while button input is locked, so a second press during a transition does
        // nothing.
        if (!context.UIButtonController.ButtonEnabled) return;

        // Clears iTween components left on this object before the camera's tween resumes.
        RemoveAllItweens();
        context.UIButtonController.SetButtonEnabled(false, true, 1);
        context.IsPause = false;
        iTween.Resume(Camera.main.gameObject);

        gearUI.InsideMove();
        itemUI.InsideMove();

        state = UIState.PLAY;
        context.stage.mainCharacter.enabled = true;
        PauseMenuUI.gameObject.SetActive(false);
        // Input is re-enabled last, after the panel is hidden and the play state is restored.
        context.UIButtonController.SetButtonEnabled(true, true, 1.5f);
    }

    private void PaseMenuLevelSelect()
    {
        GameContext context = GameContext.GetInstance;
        if (!context.UIButtonController.ButtonEnabled) return;
        context.UIButtonController.SetButtonEnabled(false, true, 1);

        // The cast yields null when the current stage is not a TutorailField.
        TutorailField field = context.stage as TutorailField;
        field.GoToMainMenu();

        PauseMenuUI.gameObject.SetActive(false);

        context.NotFirstPlayed = true;
        context.NextStageProcess = false;

        context.UIButtonController.SetButtonEnabled(true, true, 1);
    }
    private void RemoveAllItweens()
    {
        iTween[] anims = gameObject.GetComponents<iTween>();
        foreach (iTween itween in anims)
        {
            Destroy(itween);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Runs after base.Awake so that the inherited uiPanels lookup is available; if the key is
        // missing, PauseMenuUI stays null.
        uiPanels.TryGetValue("PauseMenuPanel", out PauseMenuUI);

		rewardItemSprite = rewardPopup.transform.Find("Item").GetComponentInChildren<UISprite>();
		dialogBox = rewardPopup.transform.Find("DialogBox").GetComponent<UILabel>();
		confirmBox = rewardPopup.transform.Find("Confirm/DialogBox").GetComponent<UILabel>();
		// The reward popup starts hidden until EndStage grants a bonus.
		rewardPopup.SetActive(false);
    }

	private void EndStage(bool isClear)
	{
		if (isClear)
		{
			SaveDataManager saveData = SaveDataManager.GetInstance;
			GameContext context = GameContext.GetInstance;
			
			// The reward id is 10000 plus the stage level, so level 3 gives item 10003. When
			// SetTutorialBonusItem returns false, the popup is skipped and the tutorial ends at
			// once.
			if (saveData.SetTutorialBonusItem((IAPItem)(10000 + context.stageLevel)))
			{
				rewardPopup.SetActive(true);
		       	switch((IAPItem)(10000 + context.stageLevel))
		        {
		            case IAPItem.RemoteGear:
						rewardItemSprite.spriteName = "item_inBlue_remote";
		                break;
		            case IAPItem.Bomb:
						rewardItemSprite.spriteName = "item_inBlue_bomb";
		                break;
		            case IAPItem.Masterkey:
						rewardItemSprite.spriteName = "item_inBlue_key";
		                break;
		            case IAPItem.Bless:
						rewardItemSprite.spriteName = "item_inBlue_bless";
		                break;
		            case IAPItem.Phone:
						rewardItemSprite.spriteName = "item_inBlue_phone";
		                break;
		            case IAPItem.Magnetic:
						rewardItemSprite.spriteName = "item_inBlue_magnetic";
		                break;
		            case IAPItem.Compass:
						rewardItemSprite.spriteName = "item_inBlue_compass";
		                break;
					case IAPItem.Remover:
						rewardItemSprite.spriteName = "item_inBlue_remover";
						break;
		        }
				dialogBox.text = context.UIText.GetText(dialogBox.gameObject,  UITextData.LIST.POPUP, 13);
				confirmBox.text = context.UIText.GetText(confirmBox.gameObject,  UITextData.LIST.COMMON, 1);
			}
			else EndTutorial();
		}
		else EndTutorial();
	}

	/// <summary>
	/// Hides the popup before leaving for the main menu.
	/// </summary>
	private void EndTutorial()
	{
		rewardPopup.SetActive(false);

		GameContext context = GameContext.GetInstance;
		TutorailField field = context.stage as TutorailField;
		field.GoToMainMenu();
	}
}
