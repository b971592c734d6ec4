/*
 * Shows a notice popup that asks the player whether to open the item shop. The first enable finds
 * and caches its labels, its sprites and the shop and control panels. Every enable refills the
 * localized text and puts the control panel in the NOTICE state. The Yes button opens the item
 * shop and hands `selectedItem` to the item shop and the costume shop. The No button returns to
 * the stage screen. Either button then hides the popup and brings the back button in.
 */
using UnityEngine;

public class ItemUnlockNotice : MonoBehaviour 
{

    private UILabel dialogBox;
    private ShopPanel shopPanel;
    private ItemShop itemShop;
    private UISprite itemSprite;
    private UILabel yesBox;
    private UILabel noBox;
    private ControlUIPanel cUIPanel;
    private CostumeShop costumeShop;
    private UISprite costumeSprite;

    /// <summary>
    /// The item passed to both shops when Yes is pressed. It starts as `NoItem`.
    /// </summary>
    private IAPItem selectedItem = IAPItem.NoItem;

	// Use this for initialization
	void OnEnable () 
    {
        // `dialogBox` also marks that the lookups are done. All the references are found together
        // on the first enable, so later enables skip the hierarchy searches. A missing child path
        // makes this block throw.
        if ( this.dialogBox == null )
        {
            this.dialogBox = this.transform.Find( "DialogBox" ).GetComponent<UILabel>();
            this.yesBox = this.transform.Find( "YesButton/DialogBox" ).GetComponent<UILabel>();
            this.noBox = this.transform.Find( "NoButton/DialogBox" ).GetComponent<UILabel>();
            this.shopPanel = GameObject.Find( "ShopPanel" ).GetComponent< ShopPanel >();
            this.itemShop = this.shopPanel.transform.Find( "ItemShop" ).GetComponent< ItemShop >();
            this.itemSprite = this.transform.Find( "Item/ItemSprite" ).GetComponent<UISprite>();
            this.cUIPanel = GameObject.Find( "ControlUIPanels" ).GetComponent<ControlUIPanel>();
            this.costumeShop = this.shopPanel.transform.Find( "CostumeShop" ).GetComponent< CostumeShop >();
            this.costumeSprite = this.transform.Find( "Costume/CostumeSprite" ).GetComponent<UISprite>();
        }

        GameContext context = GameContext.GetInstance;
        dialogBox.text = context.UIText.GetText( dialogBox.gameObject, UITextData.LIST.POPUP, 5 );
        yesBox.text = context.UIText.GetText( yesBox.gameObject, UITextData.LIST.COMMON, 1 );
        noBox.text = context.UIText.GetText( noBox.gameObject, UITextData.LIST.COMMON, 2 );

        // While the state is NOTICE, `MainMenuCoinBoard` ignores coin board clicks.
        cUIPanel.SetSceneState( ControlUIPanel.SceneState.NOTICE, true );
	}

    public void OpenPopupMessage( bool onoff ) 
    {
    }

    public void CallByAndroidSystemBack()
    {
        GameContext context = GameContext.GetInstance;
        // A global button lock: if another transition holds it, back is ignored. The lock is taken
        // and then released around the scene change.
        if( !context.UIButtonController.ButtonEnabled )
            return;

        context.UIButtonController.SetButtonEnabled( false );

        OpenPopupMessage(false);
        cUIPanel.SetSceneState( ControlUIPanel.SceneState.STAGES, true );

        context.UIButtonController.SetButtonEnabled( true );
    }

    private void CallButton( GameObject btn )
    {
        // Dispatches on the clicked object's name. Any other name skips both cases but still hides
        // the popup and moves the back button in.
        switch( btn.name )
        {
            case "YesButton" :
                shopPanel.OpenShopByName( ShopPanel.ShopState.ITEM );
                // Recording STAGES gives the shop a scene to return to when it closes.
                shopPanel.SetPreviousSceneState( ControlUIPanel.SceneState.STAGES );
                itemShop.SetInitItem( selectedItem );
                itemShop.TutorialHighlighted( selectedItem );
                costumeShop.SetOpenedItem( selectedItem );

                OpenPopupMessage(false);
                break;
            case "NoButton" :
                cUIPanel.SetSceneState( ControlUIPanel.SceneState.STAGES, true );
                break;
        }
        // Runs after either button, so the popup always closes itself here.
        gameObject.SetActive( false );
        cUIPanel.MoveInBackBtn();
    } 
}
