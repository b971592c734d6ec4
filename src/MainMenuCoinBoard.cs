/*
 * Opens the coin shop when the coin board is clicked on the main menu. `Awake` calls the base
 * setup and then finds the theme, control, shop and stage panels under the scene root. A click is
 * ignored in the NOTICE or SHOP state or while the global button lock is off. Otherwise it records
 * THEME or STAGES as the shop's previous scene, moves that screen's panels out and opens the COIN
 * shop, holding the button lock during the switch.
 */
using UnityEngine;

public class MainMenuCoinBoard : CoinBoard 
{
    private ThemePanel themePanel;
    private ControlUIPanel cUIPanel;
    private ShopPanel shopPanel;
    private StageSelectPanel stageSelectPanel;

    protected override void ClickCoinBoard()
    {
        GameContext gameContext = GameContext.GetInstance;

        if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE ||
            cUIPanel.GetSceneState() == ControlUIPanel.SceneState.SHOP ||
            !gameContext.UIButtonController.ButtonEnabled )
        {
            return;
        }

        gameContext.UIButtonController.SetButtonEnabled( false );

     
        // From any other state, the coin shop opens without a previous scene being recorded.
        if( cUIPanel.GetSceneState() == ControlUIPanel.SceneState.THEME )
        {
            shopPanel.SetPreviousSceneState( ControlUIPanel.SceneState.THEME );
            // The puzzle notice is closed before the theme panel moves out, if it is showing.
            if ( cUIPanel.needPuzzleNotice.activeSelf )
            {
                cUIPanel.ActivateNeedNotice( false );
            }
            themePanel.MoveOut();
        }
        else if( cUIPanel.GetSceneState() == ControlUIPanel.SceneState.STAGES )
        {
            shopPanel.SetPreviousSceneState( ControlUIPanel.SceneState.STAGES );
            stageSelectPanel.MoveOutByName( "NextLayer" );
            stageSelectPanel.MoveOutByName( "PrevLayer" );
            stageSelectPanel.MoveOutByName( "BotNextLayer" );
            stageSelectPanel.MoveOutByName( "BotPrevLayer" );
        }

        shopPanel.OpenShopByName( ShopPanel.ShopState.COIN );
        gameContext.UIButtonController.SetButtonEnabled( true );
    }

    protected void Awake()
    {
        base.Awake();

        this.themePanel = this.transform.root.GetComponentInChildren< ThemePanel >();
        this.cUIPanel = this.transform.root.GetComponentInChildren< ControlUIPanel >();
        // The shop and stage panels are searched under the control panel, so `cUIPanel` must be
        // found first.
        this.shopPanel = cUIPanel.transform.GetComponentInChildren< ShopPanel >();
        this.stageSelectPanel = cUIPanel.transform.GetComponentInChildren< StageSelectPanel >();
    }

} // MainMenuCoinBoard
