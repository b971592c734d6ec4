/*
 * Drives the in-game item bar: eight item buttons whose visibility, slot order, icon colour and
 * count label are rebuilt from the stage's usable-item list, save data and costume state, plus a
 * vertical drag-scroll of that list inside a rectangular zone. Start runs Initialization once to
 * cache each button's sprites, labels, glow renderers and original positions, then ItemIconUpdate
 * lays out the usable buttons. Each frame Update calls ItemScroll, which either drags the list
 * through Swiping or springs it back through ItemPositionBack. ShowItemUsePopup takes the pressed
 * button's GameObject, records useItem and opens a popup, and UseIAPItem later consumes that same
 * item and refreshes the icons, so the popup call must come first.
 */
using UnityEngine;

public class InGameItems : MonoBehaviour
{
    //맨 처음 시작할때만 필요한 변수들.
    private Transform myTrans;               //아이템리스트가 붙어있는 게임오브젝트
    /// <summary>
    /// Moved directly with Translate while dragging and tweened by ItemPositionBack; its original
    /// position and its child count set the lower and upper scroll limits.
    /// </summary>
    private UIAnimation itemList;            //아이템들을 스크롤 시키기 위한 UIAnimation 클래스
    /// <summary>
    /// With scrollPointRD this bounds the drag zone: the pointer's x must lie between the two
    /// markers' x, and its y below this marker's y and above the other's.
    /// </summary>
    private Transform scrollPointLU;         //왼쪽 위
    private Transform scrollPointRD;         //오른쪽 아래
    private Camera uiCamera;                 //uicamera
    /// <summary>
    /// Running sum of y deltas during a drag; scrolling only starts once its absolute value passes
    /// 5.5, and it is reset to zero when a drag that did scroll is released.
    /// </summary>
    private float totalMoveDistance = 0.0f;  //아이템리스트 이동한 거리(음수값임)
    /// <summary>
    /// Set once the drag threshold is crossed; a release only resets the drag and snaps the list
    /// back when this is true.
    /// </summary>
    private bool enableSwipe = false;
    /// <summary>
    /// These inspector slots are overwritten in Initialization with the first Renderer under each
    /// button's icon sprite and switched off there; ShowItemUsePopup turns the pressed item's glow
    /// off again.
    /// </summary>
    public Renderer glow_Remote;
    public Renderer glow_Cell;
    public Renderer glow_Key;
    public Renderer glow_Bless;
    public Renderer glow_Bomb;
    public Renderer glow_Magnet;
    public Renderer glow_Compass;
    public Renderer glow_Remover;

    //아이템들의 온오프를 지정하기 위해..
    public GameObject Remote;
    public GameObject Cell;
    public GameObject Key;
    public GameObject Bless;
    public GameObject Bomb;
    public GameObject Magnet;
    public GameObject Compasss;
    public GameObject Remover;

    /// <summary>
    /// Reference point of the drag; set on press and moved forward only on frames where the list
    /// actually scrolls.
    /// </summary>
    private Vector3 touchOldPosition = Vector3.zero;    //스와이핑 만들기 위한 임시 변수들
    private Vector3 touchDeltaPosition = Vector3.zero;
    /// <summary>
    /// Multiplies the y delta before translating; since the delta is old minus current, the
    /// negative sign makes the list follow the pointer at 80 percent of its travel, e.g. a 2-unit
    /// upward move gives delta -2 and a translate of +1.6.
    /// </summary>
    private float moveSpeed = (-0.8f);
    /// <summary>
    /// Found by the GameObject name PopUpMsgPanel in Initialization; shows either the use prompt or
    /// the out-of-items prompt.
    /// </summary>
    private PopupMessage popupMessage; // 팝업 메시지

    /// <summary>
    /// Button components of the eight objects; their normal, hover and pressed sprite names are
    /// always set together so the icon colour is the same in every button state.
    /// </summary>
    private UIImageButton btn_Remote;
    private UIImageButton btn_Cell;
    private UIImageButton btn_Key;
    private UIImageButton btn_Bless;
    private UIImageButton btn_Bomb;
    private UIImageButton btn_Magnet;
    private UIImageButton btn_Compass;
    private UIImageButton btn_Remover;
    private UISprite spr_Remote;
    private UISprite spr_Cell;
    private UISprite spr_Key;
    private UISprite spr_Bless;
    private UISprite spr_Bomb;
    private UISprite spr_Magnet;
    private UISprite spr_Compass;
    private UISprite spr_Remover;
    /// <summary>
    /// ItemCount child labels showing stock from save data; they start fully transparent and get
    /// savedColor back only when their button is laid out by ItemIconUpdate.
    /// </summary>
    private UILabel count_Remote;
    private UILabel count_Cell;
    private UILabel count_Key;
    private UILabel count_Bless;
    private UILabel count_Bomb;
    private UILabel count_Magnet;
    private UILabel count_Compass;
    private UILabel count_Remover;

    /// <summary>
    /// CostumeSprite children shown in place of the count label when the worn costume grants that
    /// item for free.
    /// </summary>
    private UISprite spr_Remote_costume;
    private UISprite spr_Cell_costume;
    private UISprite spr_Key_costume;
    private UISprite spr_Bless_costume;
    private UISprite spr_Bomb_costume;
    private UISprite spr_Magnet_costume;
    private UISprite spr_Compass_costume;
    private UISprite spr_Remover_costume;

    // 자동 정렬 관련
    private Vector3[] itemPosition = new Vector3[8];

    // 초기화때 세팅
    private Color savedColor;

    // UI Panel Manager 검사용
    private InGameUIPanelManager uiPM;

    // 현재 사용 가능한 아이템 갯수
    int useableItemCount = 0;

    // 사용할 아이템에 대한 정보
    IAPItem useItem = IAPItem.NoItem;

    // 스와입 활성화 ?
    bool swipeActivate = false;

    //--------------------------------------------------------------//

    void Start()
    {
        //각 변수별 초기화 함수
        Initialization();
    }

    /// <summary>
    /// Pointer state is polled every frame, so both drag scrolling and snap-back depend on this
    /// call.
    /// </summary>
    void Update()
    {
        ItemScroll();
    }

    // 초반에 필요한 변수 초기화
    void Initialization()
    {
        myTrans = transform;

        // All eight buttons are switched on while references are gathered and switched off again
        // at the end, leaving ItemIconUpdate to reactivate only the usable ones.
        Remote.SetActive(true);
        Cell.SetActive(true);
        Key.SetActive(true);
        Bless.SetActive(true);
        Bomb.SetActive(true);
        Magnet.SetActive(true);
        Compasss.SetActive(true);
        Remover.SetActive(true);

        // A missing ItemList child makes the chained GetComponent call throw here; a missing
        // scroll marker only surfaces later, when ItemScroll reads its position.
        itemList = myTrans.Find("ItemList").GetComponent<UIAnimation>();
        scrollPointLU = myTrans.Find("ItemScrollPointLU");
        scrollPointRD = myTrans.Find("ItemScrollPointRD");
        // Takes the first Camera anywhere under the root object; ItemScroll casts its pointer ray
        // from it.
        uiCamera = myTrans.root.GetComponentInChildren<Camera>();
        print("Initialization" + uiCamera.name);

        // 버튼 얻기
        btn_Remote = Remote.GetComponent<UIImageButton>();
        btn_Cell = Cell.GetComponent<UIImageButton>();
        btn_Key = Key.GetComponent<UIImageButton>();
        btn_Bless = Bless.GetComponent<UIImageButton>();
        btn_Bomb = Bomb.GetComponent<UIImageButton>();
        btn_Magnet = Magnet.GetComponent<UIImageButton>();
        btn_Compass = Compasss.GetComponent<UIImageButton>();
        btn_Remover = Remover.GetComponent<UIImageButton>();

        // 버튼 위치 저장
        itemPosition[0] = btn_Remote.transform.localPosition;
        itemPosition[1] = btn_Cell.transform.localPosition;
        itemPosition[2] = btn_Key.transform.localPosition;
        itemPosition[3] = btn_Bless.transform.localPosition;
        itemPosition[4] = btn_Bomb.transform.localPosition;
        itemPosition[5] = btn_Magnet.transform.localPosition;
        itemPosition[6] = btn_Compass.transform.localPosition;
        itemPosition[7] = btn_Remover.transform.localPosition;

        //아이템 수 얻기
        count_Remote = btn_Remote.transform.Find("ItemCount").GetComponent<UILabel>();
        count_Cell = btn_Cell.transform.Find("ItemCount").GetComponent<UILabel>();
        count_Key = btn_Key.transform.Find("ItemCount").GetComponent<UILabel>();
        count_Bless = btn_Bless.transform.Find("ItemCount").GetComponent<UILabel>();
        count_Bomb = btn_Bomb.transform.Find("ItemCount").GetComponent<UILabel>();
        count_Magnet = btn_Magnet.transform.Find("ItemCount").GetComponent<UILabel>();
        count_Compass = btn_Compass.transform.Find("ItemCount").GetComponent<UILabel>();
        count_Remover = btn_Remover.transform.Find("ItemCount").GetComponent<UILabel>();

        // 카운터 색 저장( 지우기 )
        savedColor = count_Remote.color;
        count_Remote.color = Color.clear;
        count_Cell.color = Color.clear;
        count_Key.color = Color.clear;
        count_Bless.color = Color.clear;
        count_Bomb.color = Color.clear;
        count_Magnet.color = Color.clear;
        count_Compass.color = Color.clear;
        count_Remover.color = Color.clear;

        // 스프라이트 얻기
        spr_Remote = btn_Remote.transform.Find("RemoteSprite").GetComponent<UISprite>();
        spr_Cell = btn_Cell.transform.Find("CellSprite").GetComponent<UISprite>();
        spr_Key = btn_Key.transform.Find("MasterKeySprite").GetComponent<UISprite>();
        spr_Bless = btn_Bless.transform.Find("BlessingSprite").GetComponent<UISprite>();
        spr_Bomb = btn_Bomb.transform.Find("BombSprite").GetComponent<UISprite>();
        spr_Magnet = btn_Magnet.transform.Find("MagnetSprite").GetComponent<UISprite>();
        spr_Compass = btn_Compass.transform.Find("CompassSprite").GetComponent<UISprite>();
        spr_Remover = btn_Remover.transform.Find("RemoverSprite").GetComponent<UISprite>();

        // 글로우 렌더러 얻기
        glow_Remote = btn_Remote.transform.Find("RemoteSprite").GetComponentInChildren<Renderer>();
        glow_Cell = btn_Cell.transform.Find("CellSprite").GetComponentInChildren<Renderer>();
        glow_Key = btn_Key.transform.Find("MasterKeySprite").GetComponentInChildren<Renderer>();
        glow_Bless = btn_Bless.transform.Find("BlessingSprite").GetComponentInChildren<Renderer>();
        glow_Bomb = btn_Bomb.transform.Find("BombSprite").GetComponentInChildren<Renderer>();
        glow_Magnet = btn_Magnet.transform.Find("MagnetSprite").GetComponentInChildren<Renderer>();
        glow_Compass = btn_Compass.transform.Find("CompassSprite").GetComponentInChildren<Renderer>();
        glow_Remover = btn_Remover.transform.Find("RemoverSprite").GetComponentInChildren<Renderer>();

        // 글로우 초기화
        glow_Remote.enabled = false;
        glow_Cell.enabled = false;
        glow_Key.enabled = false;
        glow_Bless.enabled = false;
        glow_Bomb.enabled = false;
        glow_Magnet.enabled = false;
        glow_Compass.enabled = false;
        glow_Remover.enabled = false;

        // 코스튬 아이콘 얻기
        spr_Remote_costume = btn_Remote.transform.Find("CostumeSprite").GetComponent<UISprite>();
        spr_Cell_costume = btn_Cell.transform.Find("CostumeSprite").GetComponent<UISprite>();
        spr_Key_costume = btn_Key.transform.Find("CostumeSprite").GetComponent<UISprite>();
        spr_Bless_costume = btn_Bless.transform.Find("CostumeSprite").GetComponent<UISprite>();
        spr_Bomb_costume = btn_Bomb.transform.Find("CostumeSprite").GetComponent<UISprite>();
        spr_Magnet_costume = btn_Magnet.transform.Find("CostumeSprite").GetComponent<UISprite>();
        spr_Compass_costume = btn_Compass.transform.Find("CostumeSprite").GetComponent<UISprite>();
        spr_Remover_costume = btn_Remover.transform.Find("CostumeSprite").GetComponent<UISprite>();

        // 코스튬 스프라이트 끄기
        spr_Remote_costume.enabled = false;
        spr_Cell_costume.enabled = false;
        spr_Key_costume.enabled = false;
        spr_Bless_costume.enabled = false;
        spr_Bomb_costume.enabled = false;
        spr_Magnet_costume.enabled = false;
        spr_Compass_costume.enabled = false;
        spr_Remover_costume.enabled = false;

        // 팝업 메시지 잡기
        popupMessage = GameObject.Find("PopUpMsgPanel").GetComponent<PopupMessage>();
        // UI 패널 매니저 잡기
        uiPM = GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>();

        // 일단 다 꺼두고 아이콘 세팅 들어감..
        Remote.SetActive(false);
        Cell.SetActive(false);
        Key.SetActive(false);
        Bless.SetActive(false);
        Bomb.SetActive(false);
        Magnet.SetActive(false);
        Compasss.SetActive(false);
        Remover.SetActive(false);

        // 아이템 초기화
        ItemIconUpdate();
    }

    // 아이템에 대한 스크롤을 구현한다.
    void ItemScroll()
    {
        // 마우스의 컬리젼을 알아야한다.
        Ray aim = uiCamera.ScreenPointToRay(Input.mousePosition);

        // 포인트들을 받아온다.
        if ((aim.GetPoint(10.0f).x > scrollPointLU.position.x) && (aim.GetPoint(10.0f).x < scrollPointRD.position.x))
        {
            // Y runs downward from the LU marker to the RD marker. When inside and the panel
            // manager reports PLAY, Swiping receives the point 10 units behind the ray origin;
            // drags compare such points between frames, so only their y difference matters.
            if ((aim.GetPoint(10.0f).y < scrollPointLU.position.y) && (aim.GetPoint(10.0f).y > scrollPointRD.position.y))
            {
                // 시스템 쪽이 다른 UI 판넬이 떠있다는 것을 알면 
                if (uiPM != null && uiPM.state == InGameUIPanelManager.UIState.PLAY)
                {
                    // 스와이프 한다.
                    Swiping(aim.GetPoint(-10.0f));
                }
            }

            // 슬롯 영역 위아래 밖에 있을때
            else
            {
                // Pointer above or below the zone: this runs every frame the pointer stays there,
                // but ItemPositionBack only starts a move when the list is past a limit.
                ItemPositionBack();
            }
        }

        // 슬롯 밖에 있을때
        else
        {
            // Same snap-back for a pointer outside the zone's x range.
            ItemPositionBack();
        }
    }

    // pc에서 스와이핑 만들어 주는 부분
    void SwipeOnPC(Vector3 pos)
    {
        // Mouse-button counterpart of Swiping: press records the start point, holding accumulates
        // the y delta and scrolls past the 5.5 threshold, release resets and snaps back. pos is a
        // world point on the camera ray, not a screen position.
        Vector3 touchPosition = Vector3.zero;        //현재 screenPosition을 담을 변수?.
        touchPosition = pos;                         //현재 screenPosition을 담는다.   

        //아이템 리스트부분에 스크롤을 만들어줌..
        if (Input.GetMouseButtonDown(0))         //처음 마우스를 누르는 순간
        {
            touchOldPosition = touchPosition;
        }
        else if (Input.GetMouseButton(0))        //마우스를 누르고 있는 도중
        {
            // Delta is old minus current, so upward motion is negative. Until scrolling starts the
            // old point stays at the press point, so each frame adds the whole distance from it to
            // the total.
            touchDeltaPosition = touchOldPosition - touchPosition;
            totalMoveDistance += touchDeltaPosition.y;

            // Example: deltas of -3 and then -4 make the total -7, whose absolute value exceeds
            // 5.5; from then on the list moves every frame and the reference point follows the
            // pointer.
            if (Mathf.Abs(totalMoveDistance) > 5.5f)
            {
                enableSwipe = true;

                itemList.transform.Translate(0, touchDeltaPosition.y * moveSpeed, 0);
                touchOldPosition = touchPosition;
            }

        }
        else if (Input.GetMouseButtonUp(0))     //마우스를 풀었을때..
        {
            // A release after a press that never crossed the threshold leaves totalMoveDistance as
            // it is and does not snap back.
            if (enableSwipe)
            {
                totalMoveDistance = 0.0f;
                enableSwipe = false;
                ItemPositionBack();                 //아이템을 다시 원래위치로 되돌리는 함수
            }
        }
    }

    // 스와이핑을 만들어 주는 부분
    void Swiping(Vector3 pos)
    {
        // Touch version of the same drag logic; it only acts while exactly one touch is down, and
        // phases other than Began, Moved and Ended change nothing.
        Vector3 touchPosition = Vector3.zero;        //현재 screenPosition을 담을 변수?.

        if (Input.touchCount == 1)
        {
            touchPosition = pos;                         //현재 screenPosition을 담는다.   

            //아이템 리스트부분에 스크롤을 만들어줌..
            if (Input.GetTouch(0).phase == TouchPhase.Began)     //처음 손가락이 화면에 닿았을때.
            {
                touchOldPosition = touchPosition;
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved)    //손가락이 화면에 닿아있으면서 움직이면..
            {
                // Same delta rule as the mouse version: old minus current in y, summed into
                // totalMoveDistance until its absolute value passes 5.5.
                touchDeltaPosition = touchOldPosition - touchPosition;
                totalMoveDistance += touchDeltaPosition.y;

                if (Mathf.Abs(totalMoveDistance) > 5.5f)
                {
                    enableSwipe = true;

                    itemList.transform.Translate(0, touchDeltaPosition.y * moveSpeed, 0);
                    touchOldPosition = touchPosition;
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended)   //이동 도중 마지막 손가락이 화면과 떨어짐..
            {
                // Ended only finishes a drag that crossed the threshold; a short tap leaves the
                // accumulated distance in place for the next touch.
                if (enableSwipe)
                {
                    totalMoveDistance = 0.0f;
                    enableSwipe = false;
                    ItemPositionBack();                 //아이템을 다시 원래위치로 되돌리는 함수
                }
            }
        }
    }

    //아이템 원래 위치로 되돌리는 함수?...
    void ItemPositionBack()
    {
        //아이템 리스트가 최초 위치보다 작으면 최초위치로 돌아가고
        if (itemList.transform.localPosition.y < itemList.GetOrigianlPosition().y)
        {
            // Below its starting y the list tweens back to the original position over 0.5 seconds
            // with easeOutQuint.
            itemList.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutQuint);
        }
        //아이템 리스트의 위치가 아이템리스트의 자식*10보다 크면 그 위치로 되돌림
        else if (itemList.transform.localPosition.y > (itemList.transform.GetChildCount() * 10.0f))
        {
            // The upper limit is 10 units per direct child of the list, inactive buttons included;
            // with eight buttons that is y = 80, reached over 0.5 seconds with easeInExpo. Between
            // the two limits nothing moves.
            itemList.MoveUI(new Vector3(0, (itemList.transform.GetChildCount() * 10.0f), 0), 0.5f, iTween.EaseType.easeInExpo, 0, string.Empty);
        }
    }


    // 아이템 카운트를 설정
    void SetItemCount(IAPItem stat)
    {
        // Writes stock counts from save data into labels: a single item updates only its own
        // label, NoItem refreshes all eight, and any other value changes nothing.
        SaveDataManager db = SaveDataManager.GetInstance;

        switch (stat)
        {
            case IAPItem.RemoteGear:
                count_Remote.text = db.GetIapItemCount(stat).ToString();
                break;
            case IAPItem.Bless:
                count_Bless.text = db.GetIapItemCount(stat).ToString();
                break;
            case IAPItem.Bomb:
                count_Bomb.text = db.GetIapItemCount(stat).ToString();
                break;
            case IAPItem.Magnetic:
                count_Magnet.text = db.GetIapItemCount(stat).ToString();
                break;
            case IAPItem.Masterkey:
                count_Key.text = db.GetIapItemCount(stat).ToString();
                break;
            case IAPItem.Phone:
                count_Cell.text = db.GetIapItemCount(stat).ToString();
                break;
            case IAPItem.Compass:
                count_Compass.text = db.GetIapItemCount(stat).ToString();
                break;
            case IAPItem.Remover:
                count_Remover.text = db.GetIapItemCount(stat).ToString();
                break;
            case IAPItem.NoItem:
                // NoItem은 전체 카운트,,
                count_Remote.text = db.GetIapItemCount(IAPItem.RemoteGear).ToString();
                count_Bless.text = db.GetIapItemCount(IAPItem.Bless).ToString();
                count_Bomb.text = db.GetIapItemCount(IAPItem.Bomb).ToString();
                count_Magnet.text = db.GetIapItemCount(IAPItem.Magnetic).ToString();
                count_Key.text = db.GetIapItemCount(IAPItem.Masterkey).ToString();
                count_Cell.text = db.GetIapItemCount(IAPItem.Phone).ToString();
                count_Compass.text = db.GetIapItemCount(IAPItem.Compass).ToString();
                count_Remover.text = db.GetIapItemCount(IAPItem.Remover).ToString();
                break;
        }
    }

    // 아이템 아이콘 업데이트
    public void ItemIconUpdate()
    {
        // 세이브 데이터 매니저
        SaveDataManager db = SaveDataManager.GetInstance;

        // 초기화
        SetItemCount(IAPItem.NoItem);

        // The array is read by fixed index: slot 0 must hold RemoteGear, slot 1 Phone and so on
        // through slot 7 Remover for that button to show, and it needs at least eight entries.
        GameContext context = GameContext.GetInstance;
        IAPItem[] itemArray = context.GetPlayStageUsableItem();

        // curPosCount advances once per shown button, so usable buttons fill itemPosition from
        // index 0 in fixed order; e.g. with only Key and Bomb usable, Key takes itemPosition[0]
        // and Bomb itemPosition[1].
        useableItemCount = 0;
        int curPosCount = 0;

        // This method only activates buttons; switching all eight off happens in Initialization.
        if (itemArray[0] == IAPItem.RemoteGear)
        {
            useableItemCount++;
            Remote.SetActive(true);
            btn_Remote.transform.localPosition = itemPosition[curPosCount++];

            // normal로 약속한 스프라이트중 프리 코스튬이 있을때만 비정상적으로 설정됨.
            spr_Remote_costume.enabled = false;
            // Label and costume icon are reset first so a costume state from an earlier call does
            // not carry over to this one.
            count_Remote.enabled = true;
            count_Remote.color = savedColor;

            // 설정한 코스튬에 리모트가 먼저 판별
            if (context.WearsCostume == HeroCostume.ENGINEER && context.FreeCostumeItem)
            {
                // Costume grants this item free: the count label is hidden, the costume icon shown
                // instead, and the blue icon set even if stock is also above zero.
                count_Remote.enabled = false;
                spr_Remote_costume.enabled = true;
                btn_Remote.normalSprite = "item_inBlue_remote";
                btn_Remote.hoverSprite = "item_inBlue_remote";
                btn_Remote.pressedSprite = "item_inBlue_remote";
                spr_Remote.spriteName = "item_inBlue_remote";
            }
            else if (db.GetIapItemCount(IAPItem.RemoteGear) > 0)
            {
                btn_Remote.normalSprite = "item_inGreen_remote";
                btn_Remote.hoverSprite = "item_inGreen_remote";
                btn_Remote.pressedSprite = "item_inGreen_remote";
                spr_Remote.spriteName = "item_inGreen_remote";
            }
            else
            {
                btn_Remote.normalSprite = "item_inGray_remote";
                btn_Remote.hoverSprite = "item_inGray_remote";
                btn_Remote.pressedSprite = "item_inGray_remote";
                spr_Remote.spriteName = "item_inGray_remote";
            }
        }

        // Phone has one extra state between costume and stock: yellow when CellPhone reports
        // exactly one installed phone, checked before stock so an installed phone shows yellow
        // even with spares left.
        if (itemArray[1] == IAPItem.Phone)
        {
            useableItemCount++;
            Cell.SetActive(true);
            btn_Cell.transform.localPosition = itemPosition[curPosCount++];

            spr_Cell_costume.enabled = false;
            count_Cell.enabled = true;
            count_Cell.color = savedColor;

            // 무조건설치가 되는 무기도 판별,,(코스튬을 입은 무기 판별)
            if (context.WearsCostume == HeroCostume.HIGHSCHOOLGIRL && context.FreeCostumeItem)
            {
                count_Cell.enabled = false;
                spr_Cell_costume.enabled = true;
                btn_Cell.normalSprite = "item_inBlue_phone";
                btn_Cell.hoverSprite = "item_inBlue_phone";
                btn_Cell.pressedSprite = "item_inBlue_phone";
                spr_Cell.spriteName = "item_inBlue_phone";
            }
            // 설치 되었는지를 판별
            else if (CellPhone.GetInstallCellPhoneCount() == 1)
            {
                btn_Cell.normalSprite = "item_inYellow_phone";
                btn_Cell.hoverSprite = "item_inYellow_phone";
                btn_Cell.pressedSprite = "item_inYellow_phone";
                spr_Cell.spriteName = "item_inYellow_phone";
            }
            // 설치를 하지 않았을때 가지고 있는 무기판별
            else if (db.GetIapItemCount(IAPItem.Phone) > 0)
            {
                btn_Cell.normalSprite = "item_inGreen_phone";
                btn_Cell.hoverSprite = "item_inGreen_phone";
                btn_Cell.pressedSprite = "item_inGreen_phone";
                spr_Cell.spriteName = "item_inGreen_phone";
            }
            // 무기 없을때 회색..
            else
            {
                btn_Cell.normalSprite = "item_inGray_phone";
                btn_Cell.hoverSprite = "item_inGray_phone";
                btn_Cell.pressedSprite = "item_inGray_phone";
                spr_Cell.spriteName = "item_inGray_phone";
            }
        }

        // Key uses the Remote pattern with the THIEF costume: blue when free, green with stock
        // above zero, else gray.
        if (itemArray[2] == IAPItem.Masterkey)
        {
            useableItemCount++;
            Key.SetActive(true);
            btn_Key.transform.localPosition = itemPosition[curPosCount++];

            spr_Key_costume.enabled = false;
            count_Key.enabled = true;
            count_Key.color = savedColor;

            if (context.WearsCostume == HeroCostume.THIEF && context.FreeCostumeItem)
            {
                count_Key.enabled = false;
                spr_Key_costume.enabled = true;
                btn_Key.normalSprite = "item_inBlue_key";
                btn_Key.hoverSprite = "item_inBlue_key";
                btn_Key.pressedSprite = "item_inBlue_key";
                spr_Key.spriteName = "item_inBlue_key";
            }
            else if (db.GetIapItemCount(IAPItem.Masterkey) > 0)
            {
                btn_Key.normalSprite = "item_inGreen_key";
                btn_Key.hoverSprite = "item_inGreen_key";
                btn_Key.pressedSprite = "item_inGreen_key";
                spr_Key.spriteName = "item_inGreen_key";
            }
            else
            {
                btn_Key.normalSprite = "item_inGray_key";
                btn_Key.hoverSprite = "item_inGray_key";
                btn_Key.pressedSprite = "item_inGray_key";
                spr_Key.spriteName = "item_inGray_key";
            }
        }

        // Bless uses the same pattern with the ANGEL costume.
        if (itemArray[3] == IAPItem.Bless)
        {
            useableItemCount++;
            Bless.SetActive(true);
            btn_Bless.transform.localPosition = itemPosition[curPosCount++];

            spr_Bless_costume.enabled = false;
            count_Bless.enabled = true;
            count_Bless.color = savedColor;

            if (context.WearsCostume == HeroCostume.ANGEL && context.FreeCostumeItem)
            {
                count_Bless.enabled = false;
                spr_Bless_costume.enabled = true;
                btn_Bless.normalSprite = "item_inBlue_bless";
                btn_Bless.hoverSprite = "item_inBlue_bless";
                btn_Bless.pressedSprite = "item_inBlue_bless";
                spr_Bless.spriteName = "item_inBlue_bless";
            }
            else if (db.GetIapItemCount(IAPItem.Bless) > 0)
            {
                btn_Bless.normalSprite = "item_inGreen_bless";
                btn_Bless.hoverSprite = "item_inGreen_bless";
                btn_Bless.pressedSprite = "item_inGreen_bless";
                spr_Bless.spriteName = "item_inGreen_bless";
            }
            else
            {
                btn_Bless.normalSprite = "item_inGray_bless";
                btn_Bless.hoverSprite = "item_inGray_bless";
                btn_Bless.pressedSprite = "item_inGray_bless";
                spr_Bless.spriteName = "item_inGray_bless";
            }
        }

        // Bomb uses the same pattern with the MILITARYGIRL costume.
        if (itemArray[4] == IAPItem.Bomb)
        {
            useableItemCount++;
            Bomb.SetActive(true);
            btn_Bomb.transform.localPosition = itemPosition[curPosCount++];

            spr_Bomb_costume.enabled = false;
            count_Bomb.enabled = true;
            count_Bomb.color = savedColor;

            if (context.WearsCostume == HeroCostume.MILITARYGIRL && context.FreeCostumeItem)
            {
                count_Bomb.enabled = false;
                spr_Bomb_costume.enabled = true;
                btn_Bomb.normalSprite = "item_inBlue_bomb";
                btn_Bomb.hoverSprite = "item_inBlue_bomb";
                btn_Bomb.pressedSprite = "item_inBlue_bomb";
                spr_Bomb.spriteName = "item_inBlue_bomb";
            }
            else if (db.GetIapItemCount(IAPItem.Bomb) > 0)
            {
                btn_Bomb.normalSprite = "item_inGreen_bomb";
                btn_Bomb.hoverSprite = "item_inGreen_bomb";
                btn_Bomb.pressedSprite = "item_inGreen_bomb";
                spr_Bomb.spriteName = "item_inGreen_bomb";
            }
            else
            {
                btn_Bomb.normalSprite = "item_inGray_bomb";
                btn_Bomb.hoverSprite = "item_inGray_bomb";
                btn_Bomb.pressedSprite = "item_inGray_bomb";
                spr_Bomb.spriteName = "item_inGray_bomb";
            }
        }

        // Magnet uses the same pattern with the SCIENTIST costume and the Magnetic stock count.
        if (itemArray[5] == IAPItem.Magnetic)
        {
            useableItemCount++;
            Magnet.SetActive(true);
            btn_Magnet.transform.localPosition = itemPosition[curPosCount++];

            spr_Magnet_costume.enabled = false;
            count_Magnet.enabled = true;
            count_Magnet.color = savedColor;

            if (context.WearsCostume == HeroCostume.SCIENTIST && context.FreeCostumeItem)
            {
                count_Magnet.enabled = false;
                spr_Magnet_costume.enabled = true;
                btn_Magnet.normalSprite = "item_inBlue_magnetic";
                btn_Magnet.hoverSprite = "item_inBlue_magnetic";
                btn_Magnet.pressedSprite = "item_inBlue_magnetic";
                spr_Magnet.spriteName = "item_inBlue_magnetic";
            }
            else if (db.GetIapItemCount(IAPItem.Magnetic) > 0)
            {
                btn_Magnet.normalSprite = "item_inGreen_magnetic";
                btn_Magnet.hoverSprite = "item_inGreen_magnetic";
                btn_Magnet.pressedSprite = "item_inGreen_magnetic";
                spr_Magnet.spriteName = "item_inGreen_magnetic";
            }
            else
            {
                btn_Magnet.normalSprite = "item_inGray_magnetic";
                btn_Magnet.hoverSprite = "item_inGray_magnetic";
                btn_Magnet.pressedSprite = "item_inGray_magnetic";
                spr_Magnet.spriteName = "item_inGray_magnetic";
            }
        }

        // Compass uses the same pattern with the MARINE costume.
        if (itemArray[6] == IAPItem.Compass)
        {
            useableItemCount++;
            Compasss.SetActive(true);
            btn_Compass.transform.localPosition = itemPosition[curPosCount++];

            spr_Compass_costume.enabled = false;
            count_Compass.enabled = true;
            count_Compass.color = savedColor;

            if (context.WearsCostume == HeroCostume.MARINE && context.FreeCostumeItem)
            {
                count_Compass.enabled = false;
                spr_Compass_costume.enabled = true;
                btn_Compass.normalSprite = "item_inBlue_compass";
                btn_Compass.hoverSprite = "item_inBlue_compass";
                btn_Compass.pressedSprite = "item_inBlue_compass";
                spr_Compass.spriteName = "item_inBlue_compass";
            }
            else if (db.GetIapItemCount(IAPItem.Compass) > 0)
            {
                btn_Compass.normalSprite = "item_inGreen_compass";
                btn_Compass.hoverSprite = "item_inGreen_compass";
                btn_Compass.pressedSprite = "item_inGreen_compass";
                spr_Compass.spriteName = "item_inGreen_compass";
            }
            else
            {
                btn_Compass.normalSprite = "item_inGray_compass";
                btn_Compass.hoverSprite = "item_inGray_compass";
                btn_Compass.pressedSprite = "item_inGray_compass";
                spr_Compass.spriteName = "item_inGray_compass";
            }
        }

        // Remover uses the same pattern with the SPECIALAGENT costume; as the last slot it takes
        // whichever itemPosition entry curPosCount has reached.
        if (itemArray[7] == IAPItem.Remover)
        {
            useableItemCount++;
            Remover.SetActive(true);
            btn_Remover.transform.localPosition = itemPosition[curPosCount++];

            spr_Remover_costume.enabled = false;
            count_Remover.enabled = true;
            count_Remover.color = savedColor;

            if (context.WearsCostume == HeroCostume.SPECIALAGENT && context.FreeCostumeItem)
            {
                count_Remover.enabled = false;
                spr_Remover_costume.enabled = true;
                btn_Remover.normalSprite = "item_inBlue_remover";
                btn_Remover.hoverSprite = "item_inBlue_remover";
                btn_Remover.pressedSprite = "item_inBlue_remover";
                spr_Remover.spriteName = "item_inBlue_remover";
            }
            else if (db.GetIapItemCount(IAPItem.Remover) > 0)
            {
                btn_Remover.normalSprite = "item_inGreen_remover";
                btn_Remover.hoverSprite = "item_inGreen_remover";
                btn_Remover.pressedSprite = "item_inGreen_remover";
                spr_Remover.spriteName = "item_inGreen_remover";
            }
            else
            {
                btn_Remover.normalSprite = "item_inGray_remover";
                btn_Remover.hoverSprite = "item_inGray_remover";
                btn_Remover.pressedSprite = "item_inGray_remover";
                spr_Remover.spriteName = "item_inGray_remover";
            }
        }
    }

    // 버튼에 대한 핸들러 : 사용을 팝업을 띄운다.
    void ShowItemUsePopup(GameObject obj)
    {
        // 게임 컨텍스트 검사
        GameContext context = GameContext.GetInstance;
        // Does nothing before the game has started or while the shared button controller is
        // disabled, which is also what makes the disable call below drop repeated presses until it
        // is turned back on.
        if (context.isGameStart == false || context.UIButtonController.ButtonEnabled == false)
            return;

        // 버튼을 덜컥 눌러도 팝업이 무한으로 뜨는 것을 막음,,
        context.UIButtonController.SetButtonEnabled(false, false, 1f);

        // 세이브 데이터도 검사
        SaveDataManager db = SaveDataManager.GetInstance;

        // Maps the pressed button by its GameObject name to an item and turns that item's glow
        // off; an unknown name selects NoItem, whose stock is then looked up like any other item.
        switch (obj.name)
        {
            case "1_RemoteButton":
                useItem = IAPItem.RemoteGear;
                glow_Remote.enabled = false;
                break;

            case "2_CellButton":
                useItem = IAPItem.Phone;
                glow_Cell.enabled = false;
                break;

            case "3_MasterKeyButton":
                useItem = IAPItem.Masterkey;
                glow_Key.enabled = false;
                break;

            case "4_BlessingButton":
                useItem = IAPItem.Bless;
                glow_Bless.enabled = false;
                break;

            case "5_BombButton":
                useItem = IAPItem.Bomb;
                glow_Bomb.enabled = false;
                break;

            case "6_MagnetButton":
                useItem = IAPItem.Magnetic;
                glow_Magnet.enabled = false;
                break;

            case "7_CompassButton":
                useItem = IAPItem.Compass;
                glow_Compass.enabled = false;
                break;

            case "8_RemoverButton":
                useItem = IAPItem.Remover;
                glow_Remover.enabled = false;
                break;

            default:
                useItem = IAPItem.NoItem;
                break;
        }

        int itemCount = db.GetIapItemCount(useItem);
        IAPManager iap = IAPManager.GetInstance;
        // costumeItem is the item the worn costume grants; it only counts when FreeCostumeItem is
        // true and it equals the chosen item.
        IAPItem costumeItem = iap.GetCostumeFreeItem(context.WearsCostume);

        // 폰은 하나만 설치 가능한 무기이기 때문에 이 무기의 팝업은 조금 틀리다,,
        if (useItem != IAPItem.Phone)
        {
            // Usable when granted free by the costume or when stock is above zero; e.g. stock 0
            // while wearing the costume that frees this item, with FreeCostumeItem set, still
            // gives the use prompt.
            if ((context.FreeCostumeItem && costumeItem == useItem) || itemCount > 0)
            {
                // 사용 할 수 있다는 팝업을 띄운다.
                popupMessage.PopupUseItem();
            }
            else
            {
                // 아이템 없다는 팝업을 띄운다.
                popupMessage.PopupNoMoreItem();
            }
        }
        else
        {
            // Phone also counts as usable when exactly one phone is installed, even with zero
            // stock.
            if ((context.FreeCostumeItem && costumeItem == useItem) ||
                CellPhone.GetInstallCellPhoneCount() == 1 ||
                itemCount > 0)
            {
                // 사용 할 수 있다는 팝업을 띄운다.
                popupMessage.PopupUseItem();
            }
            else
            {
                // 아이템 없다는 팝업을 띄운다.
                popupMessage.PopupNoMoreItem();
            }
        }


        // 버튼 다시 활성화 - 현재 액션 종료
        context.UIButtonController.SetButtonEnabled(true, true, 1f);
    }

    // 실제로 아이템을 사용 할 때 호출 됨.
    public void UseIAPItem()
    {
        GameContext context = GameContext.GetInstance;
        // Only the game-start check is made here; the item comes from the last ShowItemUsePopup
        // call through useItem.
        if (context.isGameStart == false)
            return;

        // A costume-free use goes to UseInappItemAtCostume and leaves the stock labels untouched;
        // any other use consumes stock through UseInappItem and refreshes that item's label.
        IAPManager iap = IAPManager.GetInstance;
        IAPItem costumeItem = iap.GetCostumeFreeItem(context.WearsCostume);

        // 여기서 핸들링,,
        if (context.FreeCostumeItem && useItem == costumeItem)
        {
            // 코스튬 무료 아이템으로 사용
            iap.UseInappItemAtCostume(costumeItem);
        }
        else
        {
            // 사용한다.
            iap.UseInappItem(useItem); // 실제 소모
            // Runs after UseInappItem so the label shows the count left after consumption.
            SetItemCount(useItem);
        }

        // 사용한 상태로 변경
        useItem = costumeItem;

        // 아이콘 새로 설정
        ItemIconUpdate();
    }

}
