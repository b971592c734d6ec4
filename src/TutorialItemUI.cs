/*
 * Side panel that holds the single tutorial item button for the current stage. Awake parks the
 * panel 36 units right of its scene position and slides it in. Start maps stageLevel to an IAPItem
 * by adding 10000, then activates that item's button and shows it green. UseItem applies the item
 * to the main character and turns off the item's glow. For the phone, the button can turn grey
 * while a coroutine waits for the installed phone count to reach zero before it turns green again.
 */
using UnityEngine;
using System.Collections;

public class TutorialItemUI : MonoBehaviour
{
    /// <summary>
    /// One button per item; Start activates only the one that matches the stage.
    /// </summary>
    public Transform RemoteButton;
    public Transform PhoneButton;
    public Transform MasterkeyButton;
    public Transform BlessingButton;
    public Transform BombButton;
    public Transform MagnetButton;
    public Transform CompassButton;
    public Transform RemoverButton;

    /// <summary>
    /// Glow renderers per item; UseItem disables the one for the item just used.
    /// </summary>
    public Renderer glow_Remote;
    public Renderer glow_Phone;
    public Renderer glow_Key;
    public Renderer glow_Bless;
    public Renderer glow_Bomb;
    public Renderer glow_Magnet;
    public Renderer glow_Compass;
    public Renderer glow_Remover;


    /// <summary>
    /// Button and sprite of the active item, assigned in Start and restyled by UseItem and
    /// CheckCalling.
    /// </summary>
    private UISprite sprite;
    private UIImageButton btn;
    /// <summary>
    /// Suffix appended to "item_inGreen_", "item_inYellow_" and "item_inGray_" to build the sprite
    /// names.
    /// </summary>
    private string iapItemName = string.Empty;
    private IAPItem tutorialItem = IAPItem.NoItem;
    private Vector3 outsidePosition = Vector3.zero;
    private Vector3 insidePosition = Vector3.zero;
   
    public void OutsideMove()
    {
        // Disables the script before sliding out; only the slide-in's completion turns it back on.
        this.enabled = false;
        iTween.MoveTo(gameObject, iTween.Hash("position", outsidePosition, "time", 2.5f, "islocal", true, "esaeType", iTween.EaseType.easeOutExpo));
    }

    public void InsideMove()
    {
        // Clears any running tween first, and re-enables the script through EnableScript when the
        // move ends.
        RemoveAllItweens();
        iTween.MoveTo(gameObject, iTween.Hash("position", insidePosition, "time", 2.5f, "islocal", true, "esaeType", iTween.EaseType.easeOutExpo, "oncomplete", "EnableScript"));
    }

    void Awake()
    {
        // The scene position is the on-screen spot, and the panel starts 36 units further right on
        // x. For example, a scene x of 100 starts at 136 and slides back to 100.
        insidePosition = transform.localPosition;
        outsidePosition = insidePosition;
        outsidePosition.x += 36;
        transform.localPosition = outsidePosition;

        InsideMove();
    }

    // Use this for initialization
    void Start()
    {
        GameContext context = GameContext.GetInstance;
        // Stage level n selects the IAPItem whose value is 10000 + n; for example, level 3 gives
        // 10003.
        tutorialItem = (IAPItem)(10000 + context.stageLevel);

        switch(tutorialItem)
        {
            case IAPItem.RemoteGear:
                RemoteButton.gameObject.SetActive(true);                                
                btn = RemoteButton.GetComponent<UIImageButton>();
                sprite = RemoteButton.Find("RemoteSprite").GetComponent<UISprite>();
                iapItemName = "remote";

                break;

            case IAPItem.Phone:
                PhoneButton.gameObject.SetActive(true);
                btn = PhoneButton.GetComponent<UIImageButton>();
                sprite = PhoneButton.Find("CellSprite").GetComponent<UISprite>();
                iapItemName = "phone";

                break;

            case IAPItem.Masterkey:
                MasterkeyButton.gameObject.SetActive(true);
                btn = MasterkeyButton.GetComponent<UIImageButton>();
                sprite = MasterkeyButton.Find("MasterKeySprite").GetComponent<UISprite>();
                iapItemName = "key";
                break;

            case IAPItem.Bless:
                BlessingButton.gameObject.SetActive(true);
                btn = BlessingButton.GetComponent<UIImageButton>();
                sprite = BlessingButton.Find("BlessingSprite").GetComponent<UISprite>();
                iapItemName = "bless";
                break;

            case IAPItem.Bomb:
                BombButton.gameObject.SetActive(true);
                btn = BombButton.GetComponent<UIImageButton>();
                sprite = BombButton.Find("BombSprite").GetComponent<UISprite>();
                iapItemName = "bomb";

                break;

            case IAPItem.Magnetic:
                MagnetButton.gameObject.SetActive(true);
                btn = MagnetButton.GetComponent<UIImageButton>();
                sprite = MagnetButton.Find("MagnetSprite").GetComponent<UISprite>();
                iapItemName = "magnetic";

                break;

            case IAPItem.Compass:
                CompassButton.gameObject.SetActive(true);
                btn = CompassButton.GetComponent<UIImageButton>();
                sprite = CompassButton.Find("CompassSprite").GetComponent<UISprite>();
                iapItemName = "compass";
                break;

            case IAPItem.Remover:
                RemoverButton.gameObject.SetActive(true);
                btn = RemoverButton.GetComponent<UIImageButton>();
                sprite = RemoverButton.Find("RemoverSprite").GetComponent<UISprite>();
                iapItemName = "remover";
                break;

            default:

                break;
        }
        // After the switch, the collider is turned on and all three button states plus the sprite
        // use the green name for the chosen item.
        btn.collider.enabled = true;
        btn.normalSprite = "item_inGreen_" + iapItemName;
        btn.hoverSprite = "item_inGreen_" + iapItemName;
        btn.pressedSprite = "item_inGreen_" + iapItemName;
        sprite.spriteName = "item_inGreen_" + iapItemName;
    }

    //When Btn Clicked
    private void UseItem()
    {
        GameContext context = GameContext.GetInstance;
        // Items are applied only after the game has started; each case then turns off that item's
        // glow.
        if (context.isGameStart)
        {
            Character ch = context.stage.mainCharacter;

            switch (tutorialItem)
            {
                case IAPItem.Bless:
                    ch.UseInappItemBlessing();

                    glow_Bless.enabled = false;
                    break;
                case IAPItem.Bomb:
                    ch.UseInappItemBomb();

                    glow_Bomb.enabled = false;
                    break;
                case IAPItem.Phone:
                    string s = null;
                    // If the character's phone use returns true, the button turns yellow and stays
                    // clickable. Otherwise, with exactly one installed phone the method returns
                    // with no visual change. Any other count disables the button's collider, greys
                    // it out and starts CheckCalling.
                    if (ch.UseInappItemCellPhone())
                    {
                        s = "item_inYellow_" + iapItemName;                        
                    }
                    else
                    {
                        int count = CellPhone.GetInstallCellPhoneCount();

                        if (count == 1) return;

                        btn.collider.enabled = false;
                        s = "item_inGray_" + iapItemName;
                        StartCoroutine(CheckCalling());
                    }

                    btn.normalSprite = s;
                    btn.hoverSprite = s;
                    btn.pressedSprite = s;
                    sprite.spriteName = s;

                    glow_Phone.enabled = false;
                    break;
                case IAPItem.Magnetic:
                    ch.UseInappItemMagnetic();

                    glow_Magnet.enabled = false;
                    break;
                case IAPItem.Masterkey:
                    ch.UseInappItemMasterkey();

                    glow_Key.enabled = false;
                    break;
                case IAPItem.RemoteGear:
                    ch.UseInappItemRemoteGear();

                    glow_Remote.enabled = false;
                    break;
                case IAPItem.Compass:
                    ch.UseInappItemCompass();

                    glow_Compass.enabled = false;
                    break;
                case IAPItem.Remover:
                    ch.UseInappItemRemover();

                    glow_Remover.enabled = false;
                    break;
                default:
                    break;
            }            
        }
    }

    private void EnableScript()
    {
        enabled = true;
    }

    private void RemoveAllItweens()
    {
        iTween[] iTweens = gameObject.GetComponents<iTween>();

        foreach (var child in iTweens)
        {
            Destroy(child);
        }

    }

    private IEnumerator CheckCalling()
    {
        // Checks once per frame until no installed phones remain, then restores the collider and
        // the green sprites.
        while(CellPhone.GetInstallCellPhoneCount() != 0)
        {
            yield return 0;
        }
        btn.collider.enabled = true;
        btn.normalSprite = "item_inGreen_" + iapItemName;
        btn.hoverSprite = "item_inGreen_" + iapItemName;
        btn.pressedSprite = "item_inGreen_" + iapItemName;
        sprite.spriteName = "item_inGreen_" + iapItemName;
        yield return 0;
    }
}
