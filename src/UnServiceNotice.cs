/*
 * Shows a service-end notice dialog. Each time the object is enabled, it fills the button and
 * message labels with localized text and switches the panel controller to the NOTICE state.
 * Confirm switches the panel back to THEME, hides this object and brings the back button in again.
 */
using UnityEngine;

// ------------------------------------------------------------
// サービス終了案内
// ------------------------------------------------------------
public class UnServiceNotice : MonoBehaviour
{
    private UILabel		 confirmBox;		// ダイアログ上ボタンラベル
    private UILabel		 dialogBox;			// ダイアログコメント
    private ControlUIPanel	 cUIPanel;

    void OnEnable()
    {
	Initialize();
    }

    //==============================================================================================================
    // 初回呼び出し
    //==============================================================================================================
    void Initialize()
    {
	// Only confirmBox is checked, so the three lookups run once and later enables reuse the cached
	// references, while the texts and state are reapplied every time.
	if (confirmBox == null )	    // 未設定時はオブジェクト取得
	{
	    confirmBox = transform.Find("Confirm/DialogBox").GetComponent<UILabel>();
	    dialogBox  = transform.Find("DialogBox").GetComponent<UILabel>();
	    cUIPanel   = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
	}
	GameContext context = GameContext.GetInstance;
	confirmBox.text = context.UIText.GetText( confirmBox.gameObject, UITextData.LIST.COMMON, 1 );
	dialogBox.text  = context.UIText.GetText( dialogBox.gameObject,  UITextData.LIST.POPUP,  14 );
	cUIPanel.SetSceneState( ControlUIPanel.SceneState.NOTICE, true);
    }

    //==============================================================================================================
    // ダイアログ消去
    //==============================================================================================================
    void Confirm()
    {
	GameContext context = GameContext.GetInstance;

	// Presses are ignored while buttons are globally disabled, and they stay disabled during the
	// transition so a repeated press cannot run it twice.
	if ( context.UIButtonController.ButtonEnabled == false )  { return; }
	context.UIButtonController.SetButtonEnabled( false, false, 1f );
	cUIPanel.SetSceneState( ControlUIPanel.SceneState.THEME, true);
	// Deactivating means the next activation runs OnEnable and Initialize again.
	gameObject.SetActive(false);
	cUIPanel.MoveInBackBtn();
	context.UIButtonController.SetButtonEnabled( true, false, 1f );
    }
}
