/*
 * Runs the in-game menus as a small state machine: the state field records which screen is up
 * (play, pause, stage select, clear, failed, popup or shop). Each handler reads it, switches
 * panels through the base class's ActivateUiPanel and DeactivateUiPanel, and then writes the new
 * state. Pausing from play and resuming through Escape both toggle GameContext.IsPause, the main
 * character component, the camera's iTween animations and the gear UI, so these steps come in
 * pairs. Several button handlers share GameContext.UIButtonController: they return early while
 * buttons are disabled, and they disable them around their work. Awake caches every panel and
 * scene object the handlers later use, so it has to run before any of them.
 */
using UnityEngine;

public class InGameUIPanelManager : UIPanelManager
{
    /// <summary>
    /// Slides out when play pauses and back in when Escape resumes it.
    /// </summary>
    public InGameUI gearUI;

    /// <summary>
    /// The coin board. MoveInCoinPanel moves it to pos_coinBoard, and it is moved back when the
    /// shop closes or returns to pause.
    /// </summary>
    private UIAnimation coinPanel;

    /// <summary>
    /// Taken from the gears_hide_button object in Awake. It hides the counter on restart, hides the
    /// UI on resume and moves items out when the shop returns to pause.
    /// </summary>
    private InGameUIControl uiControl;

    /// <summary>
    /// Reassigned in Awake from the PopUpMsgPanel object, replacing any inspector value. It shows
    /// the review popup in NextStage and SelectStage.
    /// </summary>
    public PopupMessage popups;

    /// <summary>
    /// The two hide-button offsets share y and differ only in x, so switching between them moves
    /// the button sideways.
    /// </summary>
    private Vector2 hideAnchorOffset_Origin = new Vector2(0.067f, -0.195f);

    private Vector2 hideAnchorOffset_Outside = new Vector2(2f, -0.195f);

    private GameFailed FailedMenuUI;

    private GameClear ClearMenuUI;

    private GameObject PauseMenuUI;

    public InGameShopPanel ShopPanelUI;

    /// <summary>
    /// The current screen. Every handler decides what to do from it, and POPUP makes the button
    /// handlers return early.
    /// </summary>
    public InGameUIPanelManager.UIState state;

    /// <summary>
    /// Set to the pre-shop state in CallItemShop, and reset to PLAY by ReplayStage and NextStage.
    /// </summary>
    public InGameUIPanelManager.UIState savedState;

    /// <summary>
    /// The target position for the coin board when the shop opens.
    /// </summary>
    private Vector3 pos_coinBoard = new Vector3(0f, -18.4f, 0f);

    private int firstReview;

    private UILabel backBox;

    private InGameBack backButtonAnimation;

    private UIAnchor hideAnchor;

    /// <summary>
    /// Steps back one screen. PLAY pauses, PAUSE resumes, STAGESELECT returns to the pause menu and
    /// CLEARSTAGESELECT returns to the clear menu. CLEARMENU, FAILED, POPUP and SHOP ignore it.
    /// </summary>
    public override void Escape()
    {
        GameContext instance = GameContext.GetInstance;
        switch (state)
        {
            case InGameUIPanelManager.UIState.PLAY:
            {
                CallMessageFromaGearScript();
                break;
            }
            // Undoes each step of CallMessageFromaGearScript: it hides the pause panel, clears
            // IsPause, re-enables the character component, resumes the camera tweens and brings
            // the gear UI back.
            case InGameUIPanelManager.UIState.PAUSE:
            {
                DeactivateUiPanel("PauseMenuPanel");
                instance.IsPause = false;
                instance.stage.mainCharacter.enabled = true;
                iTween.Resume(Camera.main.gameObject);
                gearUI.InsideMove();
                state = InGameUIPanelManager.UIState.PLAY;
                break;
            }
            case InGameUIPanelManager.UIState.STAGESELECT:
            {
                ActivateUiPanel("PauseMenuPanel", true);
                // Camera tweens are paused again because the game is back on the pause screen.
                iTween.Pause(Camera.main.gameObject);
                state = InGameUIPanelManager.UIState.PAUSE;
                break;
            }
            case InGameUIPanelManager.UIState.CLEARMENU:
            {
                break;
            }
            case InGameUIPanelManager.UIState.CLEARSTAGESELECT:
            {
                // The clear panel can still be active after SelectStage only slid it off screen;
                // in that case it is moved back in, and otherwise it is reactivated.
                if (ClearMenuUI.gameObject.activeSelf)
                {
                    ClearMenuUI.MoveInScreen();
                }
                else
                {
                    ActivateUiPanel("ClearPanel", true);
                }
                ClearMenuUI.MoveInScreen();
                state = InGameUIPanelManager.UIState.CLEARMENU;
                break;
            }
            case InGameUIPanelManager.UIState.FAILED:
            {
                break;
            }
            default:
            {
                break;
            }
        }
    }

    /// <summary>
    /// Both hide-button moves only swap the anchor's relative offset, and they do nothing if Awake
    /// found no UIAnimation-style UIAnchor on gears_hide_button.
    /// </summary>
    public void MoveInHideBtn()
    {
        if (this.hideAnchor != null)
        {
            this.hideAnchor.relativeOffset = this.hideAnchorOffset_Origin;
        }
    }

    public void MoveOutHideBtn()
    {
        if (this.hideAnchor != null)
        {
            this.hideAnchor.relativeOffset = this.hideAnchorOffset_Outside;
        }
    }

    public void MoveInBackBtn()
    {
        backButtonAnimation.MoveIn();
    }

    public void MoveOutBackBtn()
    {
        backButtonAnimation.MoveOut();
    }

    /// <summary>
    /// Pauses only when a main character exists and is neither exiting nor cleared. Pausing the
    /// camera tweens and disabling the character component freezes play until Escape's PAUSE branch
    /// reverses each step.
    /// </summary>
    public void CallMessageFromaGearScript()
    {
        GameContext instance = GameContext.GetInstance;
        if (instance.stage.mainCharacter != null && instance.stage.mainCharacter.State != CharacterState.Exit && instance.stage.mainCharacter.State != CharacterState.Clear)
        {
            instance.Audio.PlaySound("snd_UI_btnRelease");
            iTween.Pause(Camera.main.gameObject);
            instance.IsPause = true;
            ActivateUiPanel("PauseMenuPanel", true);
            state = InGameUIPanelManager.UIState.PAUSE;
            instance.stage.mainCharacter.enabled = false;
            gearUI.OutsideMove();
        }
    }

    /// <summary>
    /// A clear shows the trophy panel and leaves state unchanged. A failure goes through
    /// FailedStage, which sets FAILED.
    /// </summary>
    public void EndStage(bool isClear)
    {
        if (isClear)
        {
            SetActiveUiPanel("TrophyPanel", true, true);
        }
        else
        {
            FailedStage();
        }
    }

    public void ClearStage()
    {
        ActivateUiPanel("ClearPanel", true);
        state = InGameUIPanelManager.UIState.CLEARMENU;
    }

    public void FailedStage()
    {
        ActivateUiPanel("FailedPanel", true);
        state = InGameUIPanelManager.UIState.FAILED;
    }

    /// <summary>
    /// Both coin panel moves take 0.3 seconds.
    /// </summary>
    public void MoveInCoinPanel()
    {
        coinPanel.MoveUI(pos_coinBoard, 0.3f, iTween.EaseType.easeInExpo, 0f, string.Empty);
    }

    public void MoveOutCoinPanel()
    {
        coinPanel.BackToOrinalPostion(0.3f, iTween.EaseType.easeOutQuint);
    }

    /// <summary>
    /// Back button handler. It is ignored in POPUP or while buttons are disabled. STAGESELECT
    /// returns to pause, CLEARSTAGESELECT returns to the clear menu and SHOP closes the shop. Any
    /// other state only locks and unlocks the buttons.
    /// </summary>
    public void ClickBackMenu()
    {
        GameContext instance = GameContext.GetInstance;
        if (state == InGameUIPanelManager.UIState.POPUP || !instance.UIButtonController.ButtonEnabled)
        {
            return;
        }
        // Locks the buttons during the switch; the matching unlock is the last line.
        instance.UIButtonController.SetButtonEnabled(false, false, 1f);
        if (state == InGameUIPanelManager.UIState.STAGESELECT)
        {
            ActivateUiPanel("PauseMenuPanel", true);
            state = InGameUIPanelManager.UIState.PAUSE;
        }
        else if (state == InGameUIPanelManager.UIState.CLEARSTAGESELECT)
        {
            if (ClearMenuUI.gameObject.activeSelf)
            {
                ClearMenuUI.MoveInScreen();
            }
            else
            {
                ActivateUiPanel("ClearPanel", true);
            }
            state = InGameUIPanelManager.UIState.CLEARMENU;
        }
        else if (state == InGameUIPanelManager.UIState.SHOP)
        {
            // The shop is closed by its current state name only while its panel is still active.
            if (ShopPanelUI.gameObject.activeSelf)
            {
                ShopPanelUI.CloseShopByName(ShopPanelUI.cntState);
            }
            // With a game under way, back returns to the pause menu, moves items and the coin
            // board out, and pauses again. Otherwise it reopens the failed panel, which
            // CallItemShop hid when it opened the shop.
            if (instance.isGameStart)
            {
                ActivateUiPanel("PauseMenuPanel", true);
                state = InGameUIPanelManager.UIState.PAUSE;
                uiControl.ItemsOut(1f);
                coinPanel.BackToOrinalPostion(0.3f, iTween.EaseType.easeOutQuint);
                instance.IsPause = true;
            }
            else
            {
                state = InGameUIPanelManager.UIState.FAILED;
                instance.IsPause = false;
                ActivateUiPanel("FailedPanel", true);
            }
            // Cleared on both paths; CallItemShop sets it when the shop opens.
            instance.inGameShopOpened = false;
        }
        instance.UIButtonController.SetButtonEnabled(true, true, 1f);
    }

    /// <summary>
    /// Restarts the stage from the clear or failed menu, but only once that menu's enableButtons is
    /// true. Any other state passes neither check.
    /// </summary>
    private void ReplayStage()
    {
        if (state == InGameUIPanelManager.UIState.CLEARMENU && !ClearMenuUI.enableButtons)
        {
            return;
        }
        if (state == InGameUIPanelManager.UIState.FAILED && !FailedMenuUI.enableButtons)
        {
            return;
        }
        GameContext instance = GameContext.GetInstance;
        if (state == InGameUIPanelManager.UIState.CLEARMENU)
        {
            ClearMenuUI.DisablePanel();
        }
        else if (state == InGameUIPanelManager.UIState.FAILED)
        {
            FailedMenuUI.DisablePanel();
        }
        // instance.stage has to be a GameField, because a failed cast leaves stage null before
        // ResetGame.
        GameField stage = instance.stage as GameField;
        // The flags are reset before ResetGame, and both states return to PLAY afterwards.
        instance.InterBubbleOnOff = true;
        instance.isGameStart = false;
        stage.ResetGame();
        state = InGameUIPanelManager.UIState.PLAY;
        savedState = InGameUIPanelManager.UIState.PLAY;
    }

    /// <summary>
    /// Advances stageLevel after a clear, slotting levels 21 to 24 between the numbered runs:
    /// 5→21→6, 10→22→11, 15→23→16, 20→24→25, and every other level +1. For example, clearing 10
    /// loads 22, and clearing 22 loads 11. It runs only when the clear menu's enableButtons is true
    /// and the buttons are unlocked.
    /// </summary>
    private void NextStage()
    {
        if (ClearMenuUI.enableButtons)
        {
            GameContext instance = GameContext.GetInstance;
            if (!instance.UIButtonController.ButtonEnabled)
            {
                return;
            }
            instance.UIButtonController.SetButtonEnabled(false, false, 1f);

            SaveDataManager saveManager = SaveDataManager.GetInstance;
            if (instance.stageLevel == 5)
            {
                instance.stageLevel = 21;
            }
            else
            {
                if (instance.stageLevel == 21)
                {
                    instance.stageLevel = 6;
                }
                else
                {
                    if (instance.stageLevel == 10)
                    {
                        instance.stageLevel = 22;
                    }
                    else
                    {
                        if (instance.stageLevel == 22)
                        {
                            // Leaving 22 while the review offer reads 0 shows the review popup and
                            // returns with stageLevel still 22. The buttons are unlocked here
                            // because the unlock at the end is skipped.
                            if (saveManager.GetReviewOffer() == 0)
                            {
                                popups.PopupReview();
                                instance.UIButtonController.SetButtonEnabled(true, true, 1f);
                                return;
                            }
                            instance.stageLevel = 11;
                        }
                        else
                        {
                            if (instance.stageLevel == 15)
                            {
                                instance.stageLevel = 23;
                            }
                            else
                            {
                                if (instance.stageLevel == 23)
                                {
                                    instance.stageLevel = 16;
                                }
                                else
                                {
                                    if (instance.stageLevel == 20)
                                    {
                                        instance.stageLevel = 24;
                                    }
                                    else
                                    {
                                        if (instance.stageLevel == 24)
                                        {
                                            instance.stageLevel = 25;
                                        }
                                        else
                                        {
                                            instance.stageLevel++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The game-started flag is cleared and both states are set to PLAY before the next
            // stage begins.
            instance.isGameStart = false;
            state = InGameUIPanelManager.UIState.PLAY;
            savedState = InGameUIPanelManager.UIState.PLAY;
            // Reaching 25 or above goes to SelectStage. Otherwise the clear panel is closed and
            // the background steps forward, which requires an active BackGround object with
            // BackGroundArt.
            if (instance.stageLevel > 24)
            {
                SelectStage();
            }
            else
            {
                ClearMenuUI.DisablePanel();
                BackGroundArt component = GameObject.Find("BackGround").GetComponent<BackGroundArt>();
                component.BGForward();
                instance.InterBubbleOnOff = true;
            }
            instance.UIButtonController.SetButtonEnabled(true, true, 1f);
        }
    }

    private void RestartPopup()
    {

    }

    /// <summary>
    /// Restarts from the pause menu: it shows the gear UI, hides the counter, pause panel, tutorial
    /// pointer and Backdrop, clears the start and pause flags, and then calls
    /// GameField.RestartStage.
    /// </summary>
    public void RestartStage()
    {
        GameContext instance = GameContext.GetInstance;
        gearUI.uiShow = true;
        uiControl.HideCounter();
        DeactivateUiPanel("PauseMenuPanel");
        // GameObject.Find only returns active objects, so Point_Tutorial and Backdrop must be
        // active when this runs.
        GameObject.Find("Point_Tutorial").GetComponentInChildren<Renderer>().enabled = false;
        GameObject.Find("Backdrop").SetActive(false);
        state = InGameUIPanelManager.UIState.PLAY;
        GameField stage = instance.stage as GameField;
        instance.InterBubbleOnOff = true;
        instance.isGameStart = false;
        instance.IsPause = false;
        stage.RestartStage();
    }

    /// <summary>
    /// Leaves the clear or failed screen for stage selection and sets CLEARSTAGESELECT, which
    /// Escape and ClickBackMenu reverse to CLEARMENU.
    /// </summary>
    public void SelectStage()
    {
        GameContext instance = GameContext.GetInstance;
        if (ClearMenuUI.enableButtons)
        {
            SaveDataManager saveDataManager = SaveDataManager.GetInstance;
            // After level 22, an offer value of 0 only shows the review popup and changes no
            // state.
            if (instance.PlayedStageLevel == 22 && saveDataManager.GetReviewOffer() == 0)
            {
                popups.PopupReview();
            }
            else
            {
                // FirstPlayed chooses between two paths. One sends ReturnToMainMenu with
                // NextStageProcess true; the other sends ReturnToLevelSelect with NotFirstPlayed
                // true. Both slide the clear panel off screen without deactivating it.
                if (ClearMenuUI.FirstPlayed())
                {
                    ClearMenuUI.MoveOutScreen();
                    PauseMenuUI.SetActive(true);
                    PauseMenuUI.SendMessage("ReturnToMainMenu", SendMessageOptions.DontRequireReceiver);
                    state = InGameUIPanelManager.UIState.CLEARSTAGESELECT;
                    instance.NextStageProcess = true;
                    instance.NotFirstPlayed = false;
                    instance.InterBubbleOnOff = true;
                }
                else
                {
                    ClearMenuUI.MoveOutScreen();
                    PauseMenuUI.SetActive(true);
                    PauseMenuUI.SendMessage("ReturnToLevelSelect", SendMessageOptions.DontRequireReceiver);
                    state = InGameUIPanelManager.UIState.CLEARSTAGESELECT;
                    instance.NextStageProcess = false;
                    instance.NotFirstPlayed = true;
                    instance.InterBubbleOnOff = true;
                }
            }
        }
        else if (FailedMenuUI.enableButtons)
        {
            PauseMenuUI.SetActive(true);
            PauseMenuUI.SendMessage("ReturnToLevelSelect", SendMessageOptions.DontRequireReceiver);
            PauseMenuUI.SetActive(false);
            state = InGameUIPanelManager.UIState.CLEARSTAGESELECT;
            instance.NextStageProcess = false;
            instance.NotFirstPlayed = true;
        }
    }

    /// <summary>
    /// Resumes from the pause menu. Tweens on this object are destroyed first, and then the pause
    /// menu handles ResumeCurrentGame. The unlock uses 1.5 rather than 1 as its third argument.
    /// </summary>
    public void PauseMenuResume()
    {
        GameContext instance = GameContext.GetInstance;
        if (state == InGameUIPanelManager.UIState.POPUP || !instance.UIButtonController.ButtonEnabled)
        {
            return;
        }
        instance.UIButtonController.SetButtonEnabled(false, false, 1f);
        RemoveAllItweens();
        PauseMenuUI.SendMessage("ResumeCurrentGame", SendMessageOptions.DontRequireReceiver);
        uiControl.HideUI(false);
        state = InGameUIPanelManager.UIState.PLAY;
        instance.UIButtonController.SetButtonEnabled(true, true, 1.5f);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the components stay attached until then.
    /// </summary>
    private void RemoveAllItweens()
    {
        iTween[] components = base.gameObject.GetComponents<iTween>();
        for (int i = 0; i < components.Length; i++)
        {
            iTween component = components[i];
            Object.Destroy(component);
        }
    }

    public void PaseMenuLevelSelect()
    {
        GameContext instance = GameContext.GetInstance;
        if (state == InGameUIPanelManager.UIState.POPUP || !instance.UIButtonController.ButtonEnabled)
        {
            return;
        }
        instance.UIButtonController.SetButtonEnabled(false, false, 1f);
        // Stage and theme are recorded as the played ones before ReturnToMainMenu is sent;
        // SelectStage compares PlayedStageLevel with 22.
        instance.PlayedStageLevel = instance.stageLevel;
        instance.PlayedThemeLevel = instance.ThemeLevel;
        PauseMenuUI.SendMessage("ReturnToMainMenu", SendMessageOptions.DontRequireReceiver);
        state = InGameUIPanelManager.UIState.STAGESELECT;
        instance.NotFirstPlayed = true;
        instance.NextStageProcess = false;
        instance.UIButtonController.SetButtonEnabled(true, true, 1f);
    }

    private void PaseMenuItemShop()
    {
        if (state == InGameUIPanelManager.UIState.POPUP)
        {
            return;
        }
        GameContext instance = GameContext.GetInstance;
        if (!instance.UIButtonController.ButtonEnabled)
        {
            return;
        }
        instance.UIButtonController.SetButtonEnabled(false, false, 1f);
        PauseMenuUI.SendMessage("OpenToItemShop", SendMessageOptions.DontRequireReceiver);
        MoveInCoinPanel();
        // State is checked again because SendMessage runs its receivers immediately, before this
        // line.
        if (state != InGameUIPanelManager.UIState.POPUP)
        {
            state = InGameUIPanelManager.UIState.SHOP;
        }
        instance.UIButtonController.SetButtonEnabled(true, true, 1f);
    }

    /// <summary>
    /// Only objects named Item1 or Item2 hide the failed panel, open the shop on that button's
    /// RecomendItem, save the current state in savedState and set inGameShopOpened. Any other
    /// caller only switches to SHOP.
    /// </summary>
    private void CallItemShop(GameObject callObject)
    {
        if (state == InGameUIPanelManager.UIState.POPUP)
        {
            return;
        }
        GameContext instance = GameContext.GetInstance;
        if (!instance.UIButtonController.ButtonEnabled)
        {
            return;
        }
        instance.UIButtonController.SetButtonEnabled(false, false, 1f);
        if (callObject.name == "Item1" || callObject.name == "Item2")
        {
            FailedMenuUI.gameObject.SetActive(false);
            RecomendItemTypeUI comp = callObject.GetComponent<RecomendItemTypeUI>();
            ShopPanelUI.OpenItemShop(comp.RecomendItem);
            savedState = state;
            instance.inGameShopOpened = true;
        }
        if (state != InGameUIPanelManager.UIState.POPUP)
        {
            state = InGameUIPanelManager.UIState.SHOP;
        }
        instance.UIButtonController.SetButtonEnabled(true, true, 1f);
    }

    /// <summary>
    /// base.Awake runs first, and then every panel and scene object the handlers use is cached.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GameContext instance = GameContext.GetInstance;
        Transform panelClear = null;
        // uiPanels must hold ClearPanel, PauseMenuPanel, FailedPanel and InGameShopPanel. A
        // missing key leaves the Transform null, and the GetComponent that follows throws.
        uiPanels.TryGetValue("ClearPanel", out panelClear);
        ClearMenuUI = panelClear.GetComponent<GameClear>();
        Transform panelPause = null;
        uiPanels.TryGetValue("PauseMenuPanel", out panelPause);
        PauseMenuUI = panelPause.gameObject;
        Transform panelFail = null;
        uiPanels.TryGetValue("FailedPanel", out panelFail);
        FailedMenuUI = panelFail.GetComponent<GameFailed>();
        Transform panelItemShop = null;
        uiPanels.TryGetValue("InGameShopPanel", out panelItemShop);
        ShopPanelUI = panelItemShop.GetComponent<InGameShopPanel>();
        // Each named object must exist and be active when Awake runs, because GameObject.Find
        // skips inactive objects.
        coinPanel = GameObject.Find("InGameCoinBoard").GetComponent<UIAnimation>();
        uiControl = GameObject.Find("gears_hide_button").GetComponent<InGameUIControl>();
        backBox = GameObject.Find("BackButton").GetComponentInChildren<UILabel>();
        popups = GameObject.Find("PopUpMsgPanel").GetComponent<PopupMessage>();
        backButtonAnimation = GameObject.Find("BackButton").GetComponent<InGameBack>();
        hideAnchor = GameObject.Find("gears_hide_button").GetComponent<UIAnchor>();

        // The back button label takes its localized text from the COMMON list.
        backBox.text = instance.UIText.GetText(backBox.gameObject, UITextData.LIST.COMMON, 17);

        SaveDataManager saveManager = SaveDataManager.GetInstance;
        // A stored review offer of 1 is reset to 0 on every Awake, so the offer == 0 checks in
        // NextStage and SelectStage apply again.
        if (saveManager.GetReviewOffer() == 1)
        {
            saveManager.SetReviewOffer(0);
        }
        this.firstReview = 0;
    }

    /// <summary>
    /// The screens tracked by state and savedState.
    /// </summary>
    public enum UIState
    {
        PLAY,
        PAUSE,
        STAGESELECT,
        CLEARMENU,
        CLEARSTAGESELECT,
        FAILED,
        POPUP,
        SHOP
    }
}
