/*
 * Builds and drives a horizontally scrolling row of 3D trophy models with a title and a
 * description label for the selected trophy. Awake instantiates the models under "TrophyList",
 * tints each by whether save data marks it earned, lays the items out and records one snap target
 * per item. Each frame, a drag inside the anchor rectangle moves the row, and on release
 * ListPositionBack snaps it to the nearest target and sets the static _state. SetTrophyText then
 * highlights that trophy and fills the labels from '#'-separated lines of a localized trophy.txt,
 * which OnEnable reloads before showing the saved state.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class TrophyPanel : MonoBehaviour {

/// <summary>
/// The code never casts these values to int. SetTrophyText and ShowInitialTrophy map each name to
/// its slot explicitly, so GetPuzzle250 (23 here) is slot 3 and T4Clear (24 here) is slot 7.
/// </summary>
public enum TrophyState    	{GetPuzzle25,		// 0 
							GetPuzzle80,     	// 1
							GetPuzzle130,     	// 2
							T1Clear,						// 3
							T2Clear,						// 4
							T3Clear,						// 5
							Comstume4,						// 6
							ExtraMove30,					// 7
							IAPItem30,						// 8
							GameOver15,						// 9
							FirstClass,							// 10
							FirstClassLayer,					// 11
							LampUse200, 					// 12
							NoDeleteOver100Days,			// 13
							Trophy10,						// 14
							Trophy20,						// 15
							DestroyWall50,					// 16
							MarionetteComplete15,			// 17
							MarionetteKill15 ,				// 18
							RoomMove400,					// 19
							InviteFriend,					// 20
							InviteFriend10,					// 21
							InviteFriend30,					// 22
							GetPuzzle250,					// 23
							T4Clear,						// 24 
							RoomRotate100,					// 25
							NONE};							// 26
	
	/// <summary>
	/// Static, so every TrophyPanel shares it and it survives disabling: the panel reopens on the
	/// trophy that was last snapped to.
	/// </summary>
	private static TrophyState _state = TrophyState.GetPuzzle25;
	
	/// <summary>
	/// Entry 0 is treated as the row itself: it is translated while dragging and tweened when
	/// snapping. Entries 1 and up are the items that InitTrophyPosition spaces out.
	/// </summary>
	private UIAnimation[] ani_Tropies;
	
	private Transform scrollAnchorRD;
	private Transform scrollAnchorLU;
	private Transform trophyList;
	/// <summary>
	/// Pointer point from the previous accepted move, in the world space of the ray's sample point.
	/// </summary>
	private Vector3 touchOldPosition = Vector3.zero;
	private Vector3 touchDeltaPosition = Vector3.zero;
	/// <summary>
	/// Sum of the per-frame x deltas since the press. It gates dragging at 0.2 and is cleared only
	/// on a release that followed a real drag.
	/// </summary>
	private float totalMoveDistance;
	/// <summary>
	/// Negative because a delta is old minus new, so the product moves the row the same way as the
	/// pointer, at 1.4 times its x change.
	/// </summary>
	private float trophyMoveSpeed = -1.4f;
	private int skiped;
	/// <summary>
	/// Half-width of each snap window in ListPositionBack.
	/// </summary>
	private float midValue = 50.0f;
	private ControlUIPanel cUIPanel;
	
	/// <summary>
	/// Set once a drag passes the threshold, so a release snaps the row only after an actual drag.
	/// </summary>
	private bool enableSwipe = false;
	private Camera uiCamera;
	
	/// <summary>
	/// Row x positions that centre each item: entry k-1 belongs to ani_Tropies[k].
	/// </summary>
	private Vector3[] trophyPosition;
	
	private UILabel title;
	private UILabel description;
	
	/// <summary>
	/// Replaced by each Split in SetTrophyText. Fields 0 and 2 are used for earned trophies, fields
	/// 3 and 1 otherwise.
	/// </summary>
	private string[] nameNdescript = new string[3];
	/// <summary>
	/// One line of trophy.txt per slot, indexed with the same slot numbers as TrophyEarned.
	/// </summary>
	private string[] descriptions;
	
	// 획득하지 못했을 경우  color 와 reflection 
	private Color unGetColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	private Color unGetReflect = new Color(0.0f, 0.0f, 0.0f, 0.0f);

	// 획득 시  color 와 reflection 
	private Color getColor = new Color(( 110.0f / 255.0f), (72.0f / 255.0f), 0.0f, 1.0f);
	private Color getReflect = new Color( (110.0f / 255.0f), (72.0f / 255.0f), 0.0f, 1.0f);
	
	// 선택되었을 시 color 와 reflection 
	private Color selectedColor = new Color((226.0f / 255.0f), (161.0f / 255.0f), (37.0f / 255.0f), 1.0f);
	private Color selectedReflect = new Color((253.0f / 255.0f), (161.0f / 255.0f), (89.0f / 255.0f), (26.0f / 255.0f));
	
	// trophy.txt 설명 읽어 오기 
	private readonly string m_File = "trophy.txt";
	/// <summary>
	/// Static cache of the file text. While it is non-null, FileRead returns it without touching
	/// the file again.
	/// </summary>
	private static string contents;
	

	
	private TrophyFactory _tf;
	
	/// <summary>
	/// Looks up the "TrophyFactory" object on first use and caches the component in _tf.
	/// </summary>
	public TrophyFactory trophyFactory { 
		get { 
			if ( _tf == null )
			{
				_tf = GameObject.Find("TrophyFactory").GetComponent<TrophyFactory>();
			}
			return _tf; 
		} 
	}
	
	// Use this for initialization
	void Awake () {
		
		// trophy list 를 가져와야 한다. 
		trophyList = GameObject.Find("TrophyList").transform;
		// 트로피를 생성한다. 
		CreateTrophyList();
		
		// ui animations
		ani_Tropies = trophyList.GetComponentsInChildren<UIAnimation>();
		// ui animations position
		trophyPosition = new Vector3[ani_Tropies.Length - 1];
		
		
		// UI 초기, 시작 위치. 
		InitTrophyPosition();

		// The two anchors bound the rectangle in which ScrollTrophies accepts drags. The ray point
		// must lie strictly between their x and y values.
		scrollAnchorRD = GameObject.Find("TrophyScrollAnchorRD").transform;
		scrollAnchorLU  = GameObject.Find("TrophyScrollAnchorLU").transform;
		
		cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
		
		// The first Camera under this panel's root turns the pointer position into a ray in
		// ScrollTrophies.
		uiCamera = transform.root.GetComponentInChildren<Camera>();
		
		title = transform.Find("TrophyTitle").GetComponent<UILabel>();
		description = transform.Find("TrophyDescription").GetComponent<UILabel>();
		
		// Runs last in Awake, after the labels exist, and fills descriptions before OnEnable can
		// call SetTrophyText.
		ContentsOptimizer();
	}
	
	// Update is called once per frame
	void Update () {
		// Polls input every frame. There is no event callback, so the anchor rectangle check
		// decides whether input is handled.
		ScrollTrophies();
	}
	
	/// <summary>
	/// Unity calls this after Awake whenever the panel is activated, so the text is reloaded for
	/// the current language before the saved state is shown.
	/// </summary>
	void OnEnable()
	{	
		
		ContentsOptimizerAgain();
		
		// 메뉴가 처음 열릴때 초기ㅗ 상황 
		ShowInitialTrophy();
	}
	
	// 트로피 생성 
	void CreateTrophyList()
	{
		// The last prefab in trophyFactory.trophy is not instantiated. Each copy starts at the
		// row's origin and is spread out later by InitTrophyPosition.
		for ( int i = 0; i < trophyFactory.trophy.Length - 1; i++ ) {
			GameObject go = Instantiate(trophyFactory.trophy[i], Vector3.zero, Quaternion.identity) as GameObject;
			go.transform.parent = trophyList;
			// z of -50 matches the z that InitTrophyPosition keeps when it repositions items.
			go.transform.localPosition = new Vector3(0.0f, 0.0f, -50.0f);
			go.transform.localScale = new Vector3(10.0f, 10.0f, 10.0f);
		}
		
		// Colours are applied right after creation, so unearned trophies never show their prefab
		// colours.
		SetTrophyRenderer();
	}
	
	// trophy renderer를 설정하는 메소드. 
	void SetTrophyRenderer()
	{		
		
		int i;
		// Goes by child count, so any child past slot 25 gets the unearned colours, because
		// TrophyEarned returns false for it.
		for ( i = 0; i < trophyList.GetChildCount(); i++ ) {
			SetRender(i);
		}
	}
	
	// 특정 트로피를 설정함. 
	void SetRender(int num)
	{
		
		// r.material gives each renderer its own material instance, so tinting one trophy leaves
		// the shared prefab material unchanged.
		if ( TrophyEarned(num) ) {
			Renderer[] renderer = trophyList.GetChild(num).GetComponentsInChildren<Renderer>();
			foreach ( Renderer r in renderer ) {
				r.material.SetColor("_MainColor", getColor);
				r.material.SetColor("_ReflectionColor", getReflect);
			}
		}
		
		else
		{
			Renderer[] renderer = trophyList.GetChild(num).GetComponentsInChildren<Renderer>();
			foreach ( Renderer r in renderer ) {
				r.material.SetColor("_MainColor", unGetColor);
				r.material.SetColor("_ReflectionColor", unGetReflect);
			}	
		}				
	}
	
	/// <summary>
	/// Only earned trophies are highlighted. An unearned selection keeps the colours
	/// SetTrophyRenderer just gave it.
	/// </summary>
	void SelectedTrophy(int trophyNum)
	{
		Renderer[] renderer = trophyList.GetChild(trophyNum).GetComponentsInChildren<Renderer>();
		
		if ( TrophyEarned(trophyNum) )
		{
			foreach ( Renderer r in renderer ) {
				r.material.SetColor("_MainColor", selectedColor);
				r.material.SetColor("_ReflectionColor", selectedReflect);
			}
		}
	}
	
	/// <summary>
	/// Maps a display slot to the save-data key checked by SaveDataManager. These slot numbers are
	/// the ones SetTrophyText produces, not the enum values.
	/// </summary>
	bool TrophyEarned(int index) {
		SaveDataManager _sm = SaveDataManager.GetInstance;
		string tVarName = string.Empty;
		switch(index) {
		case 0: tVarName="GetPuzzle25"; break;
		case 1: tVarName="GetPuzzle80"; break;
		case 2: tVarName="GetPuzzle130"; break;
		case 3: tVarName="GetPuzzle250"; break;
		case 4: tVarName="T1Clear"; break;
		case 5: tVarName="T2Clear"; break;
		case 6: tVarName="T3Clear"; break;
		case 7: tVarName="T4Clear"; break;
		case 8: tVarName="CostumeBuyed4"; break;
		case 9: tVarName="ExtraMove30"; break;
		case 10: tVarName="ItemUse30"; break;
		case 11: tVarName="GameOver15"; break;
		case 12: tVarName="FirstClass1"; break;
		case 13: tVarName="FirstClassLayer1"; break;
		case 14: tVarName="LampUseOver200"; break;
		case 15: tVarName="NoDeleteOver100Days"; break;
		case 16: tVarName="TrophyOver10"; break;
		case 17: tVarName="TrophyOver20"; break;
		case 18: tVarName="DestroyWall50"; break;
		case 19: tVarName="CompleteMarionette15"; break;
		case 20: tVarName="DestroyMarionette15"; break;
		case 21: tVarName="RoomMoveOver400"; break;
		case 22: tVarName="RoomRotateOver100"; break;
		case 23: tVarName="InviteFriend"; break;
		case 24: tVarName="InviteFriend10"; break;
		case 25: tVarName="InviteFriend30"; break;
		// Any index outside 0..25 counts as not earned, without a save-data lookup.
		default: return false;
		}
		return _sm.GetEarnedTrophy(tVarName);
	}
	
	// 트로피 설명
	void SetTrophyText(TrophyState tState)
	{
		// Stays 0 for NONE, because no case matches it, so NONE shows slot 0's text.
		int num = 0;
		
		switch (tState)
		{
		case TrophyState.GetPuzzle25 :
			num = 0;
			break;
		case TrophyState.GetPuzzle80:
			num = 1;
			break;
		case TrophyState.GetPuzzle130 :
			num = 2;
			break;
		case TrophyState.GetPuzzle250:
			num = 3;
			break;
		case TrophyState.T1Clear:
			num = 4;
			break;
		case TrophyState.T2Clear:
			num = 5;
			break;
		case TrophyState.T3Clear:
			num = 6;
			break;
		case TrophyState.T4Clear:
			num = 7;
			break;
		case TrophyState.Comstume4:
			num = 8;
			break;
		case TrophyState.ExtraMove30:
			num = 9;
			break;
		case TrophyState.IAPItem30:
			num = 10;
			break;
		case TrophyState.GameOver15:
			num = 11;
			break;
		case TrophyState.FirstClass:
			num = 12;
			break;
		case TrophyState.FirstClassLayer:
			num = 13;
			break;
		case TrophyState.LampUse200:
			num = 14;
			break;
		case TrophyState.NoDeleteOver100Days:
			num = 15;
			break;
		case TrophyState.Trophy10:
			num = 16;
			break;
		case TrophyState.Trophy20:
			num = 17;
			break;
		case TrophyState.DestroyWall50:
			num = 18;
			break;
		case TrophyState.MarionetteComplete15:
			num = 19;
			break;
		case TrophyState.MarionetteKill15:
			num = 20;
			break;
		case TrophyState.RoomMove400:
			num = 21;
			break;
		case TrophyState.RoomRotate100:
			num = 22;
			break;
		case TrophyState.InviteFriend:
			num = 23;
			break;
		case TrophyState.InviteFriend10:
			num = 24;
			break;
		case TrophyState.InviteFriend30:
			num = 25;
			break;
		}
		// 트로피  획득 리스트를 보여주는 거라 항상 색깔을 세팅해줄 필요는 없지만
		// 혹시 몰라서 넣는다. 
		SetTrophyRenderer();
		// 선택한 트로피의 색깔을 바꾼다. 
		SelectedTrophy(num);
		
		// Splitting line num on '#' needs at least four fields, since indices 0 to 3 are read
		// below.
		nameNdescript = descriptions[num].Split('#');
		
		// Earned: field 0 is the title and field 2 the description. Otherwise field 3 is the title
		// and field 1 the description.
		if ( TrophyEarned(num) ) {
			title.text = nameNdescript[0];
			description.text = nameNdescript[2];
		}
		else
		{
			title.text = nameNdescript[3];
			description.text = nameNdescript[1];
		}
	}
	
	// 초기 트로피 상황을 보여줌. 
	void ShowInitialTrophy  ()
	{	
		// Moves the row to the saved trophy's target in 0.1 s, quicker than the 0.5 s snap after a
		// drag, so opening the panel lands there almost at once.
		switch ( _state )
		{
		case TrophyState.GetPuzzle25:
			ani_Tropies[0].MoveUI(trophyPosition[0], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.GetPuzzle80:
			ani_Tropies[0].MoveUI(trophyPosition[1], 0.1f, iTween.EaseType.easeInExpo);
			break ;
		case TrophyState.GetPuzzle130:
			ani_Tropies[0].MoveUI(trophyPosition[2], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.GetPuzzle250:
			ani_Tropies[0].MoveUI(trophyPosition[3], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.T1Clear:
			ani_Tropies[0].MoveUI(trophyPosition[4], 0.1f, iTween.EaseType.easeInExpo);
			break ;
		case TrophyState.T2Clear:
			ani_Tropies[0].MoveUI(trophyPosition[5], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.T3Clear:
			ani_Tropies[0].MoveUI(trophyPosition[6], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.T4Clear:
			ani_Tropies[0].MoveUI(trophyPosition[7], 0.1f, iTween.EaseType.easeInExpo);
			break ;
		case TrophyState.Comstume4:
			ani_Tropies[0].MoveUI(trophyPosition[8], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.ExtraMove30:
			ani_Tropies[0].MoveUI(trophyPosition[9], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.IAPItem30:
			ani_Tropies[0].MoveUI(trophyPosition[10], 0.1f, iTween.EaseType.easeInExpo);
			break ;
		case TrophyState.GameOver15:
			ani_Tropies[0].MoveUI(trophyPosition[11], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.FirstClass:
			ani_Tropies[0].MoveUI(trophyPosition[12], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.FirstClassLayer:
			ani_Tropies[0].MoveUI(trophyPosition[13], 0.1f, iTween.EaseType.easeInExpo);
			break ;
		case TrophyState.LampUse200:
			ani_Tropies[0].MoveUI(trophyPosition[14], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.NoDeleteOver100Days:
			ani_Tropies[0].MoveUI(trophyPosition[15], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.Trophy10:
			ani_Tropies[0].MoveUI(trophyPosition[16], 0.1f, iTween.EaseType.easeInExpo);
			break ;
		case TrophyState.Trophy20:
			ani_Tropies[0].MoveUI(trophyPosition[17], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.DestroyWall50:
			ani_Tropies[0].MoveUI(trophyPosition[18], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.MarionetteComplete15:
			ani_Tropies[0].MoveUI(trophyPosition[19], 0.1f, iTween.EaseType.easeInExpo);
			break ;
		case TrophyState.MarionetteKill15:
			ani_Tropies[0].MoveUI(trophyPosition[20], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.RoomMove400:
			ani_Tropies[0].MoveUI(trophyPosition[21], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.RoomRotate100:
			ani_Tropies[0].MoveUI(trophyPosition[22], 0.1f, iTween.EaseType.easeInExpo);
			break ;
		case TrophyState.InviteFriend:
			ani_Tropies[0].MoveUI(trophyPosition[23], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.InviteFriend10:
			ani_Tropies[0].MoveUI(trophyPosition[24], 0.1f, iTween.EaseType.easeInExpo);
			break;
		case TrophyState.InviteFriend30:
			ani_Tropies[0].MoveUI(trophyPosition[25], 0.1f, iTween.EaseType.easeInExpo);
			break;
		}
		
		// Sets the text even for NONE, which no case above moves the row for.
		SetTrophyText(_state);
	}	
	
	// 시작 위치를 정해줌. 스크롤은 항상 이 위치로 맞춘다.
	// 트로피의 차이가 100 이므로. 
	void InitTrophyPosition()
	{
		
		// Item i gets local x = 100 * i, so item 1 is at 100 and item 2 at 200. Index 0 is skipped
		// because it is the row itself.
		for ( int i = 1; i < ani_Tropies.Length; i++ ) {
			ani_Tropies[i].transform.localPosition = new Vector3(100.0f * i , 0.0f, -50.0f);
			// The negated world x of item i gives the row x that brings that item to the origin.
			// Because items lie further right as i grows, targets decrease: trophyPosition[0].x is
			// greater than trophyPosition[1].x.
			trophyPosition[i-1] = new Vector3(-ani_Tropies[i].transform.position.x, ani_Tropies[0].transform.position.y, ani_Tropies[0].transform.position.z);
		}

	}
	
	// 보이는 트로피를 스크롤 함.
	void ScrollTrophies()
	{
		// GetPoint(-10) takes the point 10 units back along the ray from its origin. Every check
		// and drag below uses that same point.
		Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
		
		if ( ray.GetPoint(-10.0f).x < scrollAnchorLU.position.x ) {
			if ( ray.GetPoint(-10.0f).x > scrollAnchorRD.position.x ) {
				if ( ray.GetPoint(-10.0f).y < scrollAnchorLU.position.y ) {
					if ( ray.GetPoint(-10.0f).y > scrollAnchorRD.position.y ) {
						// Touch devices use the touch phases and other devices use mouse button 0.
						// Both paths share the same drag fields.
						if ( GameContext.GetInstance.TouchDevice)
                        {
                            Swiping(ray.GetPoint(-10.0f));
                        }
                        else
                        {
                            SwipeOnPC(ray.GetPoint(-10.0f));
                        }
                        
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Only single-finger input is handled. With two or more touches nothing changes, not even the
	/// drag state.
	/// </summary>
	void Swiping(Vector3 pos)
	{
		Vector3 p = Vector3.zero;
			
        if (Input.touchCount == 1)
		{
			p = pos;
			
			
			if (Input.GetTouch(0).phase == TouchPhase.Began) 
			{
                    touchOldPosition = p;
	       	}
	     	else if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
                    // Until the threshold is passed, touchOldPosition stays at the press point, so
                    // each frame adds the whole offset from the press. For example, 0.1 then 0.2
                    // to the left gives deltas of 0.1 and 0.2, a total of 0.3, and the second
                    // frame moves the row by 0.2 * -1.4 = -0.28.
                    touchDeltaPosition = touchOldPosition - p;
                	
                totalMoveDistance += touchDeltaPosition.x;
							
					// Movement is also ignored unless ControlUIPanel reports the TROPHY scene, so
					// drags made while another panel is active do not scroll the row.
					if ( Mathf.Abs(totalMoveDistance) > 0.2f && cUIPanel.GetSceneState() == ControlUIPanel.SceneState.TROPHY )
					{
						enableSwipe = true;
                        // Translate works in the row's own axes. Only x changes, so the row stays
                        // at the y and z that InitTrophyPosition measured.
                        ani_Tropies[0].transform.Translate(touchDeltaPosition.x * trophyMoveSpeed, 0, 0);
                        touchOldPosition = p;
 						
					}
					
					
	     	}
			else if (Input.GetTouch(0).phase == TouchPhase.Ended) 
			{
				// A tap that never passed the threshold does not snap or change _state.
				if ( enableSwipe )
				{	
					totalMoveDistance = 0.0f;
					enableSwipe = false;
					ListPositionBack();
				}
			}
		}
	}
	
	// PC 버젼/
	void SwipeOnPC(Vector3 pos)
	{
		// Same logic as Swiping: the button-down frame records the start point, held frames drag,
		// and the release frame snaps.
		Vector3 p = Vector3.zero;
		p = pos;

        if (Input.GetMouseButtonDown(0))
        {
            touchOldPosition = p;
        }
        else if (Input.GetMouseButton(0))
        {
            // GetMouseButton is also true on the press frame, but the else-if sends that frame to
            // the branch above.
            touchDeltaPosition = touchOldPosition - p;

            totalMoveDistance += touchDeltaPosition.x;

            if (Mathf.Abs(totalMoveDistance) > 0.2f && cUIPanel.GetSceneState() == ControlUIPanel.SceneState.TROPHY)
            {
                enableSwipe = true;
                ani_Tropies[0].transform.Translate(touchDeltaPosition.x * trophyMoveSpeed, 0, 0);
                touchOldPosition = p;
            }

        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (enableSwipe)
            {
                totalMoveDistance = 0.0f;
                enableSwipe = false;
                ListPositionBack();
            }
        }
	}
	
	// 근처 transform 위치로 돌아감. 
	void ListPositionBack()
	{
				
		// Tests snap windows from slot 0 down to slot 25. The first window is open to the right,
		// each middle window covers [target - midValue, target + midValue), and the last is open
		// to the left. For example, a row at trophyPosition[3].x + 30 falls in the slot 3 window
		// and tweens there over 0.5 s with _state GetPuzzle250. Slots up to 25 are indexed, so the
		// row needs at least 27 UIAnimation entries.
		if ( ani_Tropies[0].transform.position.x >= trophyPosition[0].x - midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[0], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.GetPuzzle25;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[1].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[1].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[1], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState. GetPuzzle80;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[2].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[2].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[2], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.GetPuzzle130;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[3].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[3].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[3], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.GetPuzzle250;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[4].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[4].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[4], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.T1Clear;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[5].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[5].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[5], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.T2Clear;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[6].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[6].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[6], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.T3Clear;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[7].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[7].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[7], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.T4Clear;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[8].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[8].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[8], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.Comstume4;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[9].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[9].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[9], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.ExtraMove30;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[10].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[10].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[10], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.IAPItem30;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[11].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[11].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[11], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.GameOver15;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[12].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[12].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[12], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.FirstClass;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[13].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[13].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[13], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.FirstClassLayer;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[14].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[14].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[14], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.LampUse200;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[15].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[15].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[15], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.NoDeleteOver100Days;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[16].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[16].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[16], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.Trophy10;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[17].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[17].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[17], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.Trophy20;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[18].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[18].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[18], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.DestroyWall50;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[19].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[19].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[19], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.MarionetteComplete15;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[20].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[20].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[20], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.MarionetteKill15;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[21].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[21].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[21], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.RoomMove400;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[22].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[22].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[22], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.RoomRotate100;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[23].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[23].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[23], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.InviteFriend;
		}
		else if ( ani_Tropies[0].transform.position.x >= trophyPosition[24].x - midValue 
			&& ani_Tropies[0].transform.position.x < trophyPosition[24].x + midValue )
		{
			ani_Tropies[0].MoveUI(trophyPosition[24], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.InviteFriend10;
		}		
		else if 	( ani_Tropies[0].transform.position.x < trophyPosition[25].x + midValue )
		{
			// Catches everything left of the slot 25 window, so dragging past the end still snaps
			// to the last trophy.
			ani_Tropies[0].MoveUI(trophyPosition[25], 0.5f, iTween.EaseType.easeInExpo);
			_state = TrophyState.InviteFriend30;	
		}	
		
		
		
		// If no window matched, the row is left where it was and the previous _state is shown
		// again.
		SetTrophyText(_state);

	}
	
	// 처음 읽어 온 때에는 UI개수가 6개 이상이여서 로컬라이즈 적용이 되지 않는다. 
	// 그래서 필요할 때만 파일을 읽어서 컨텐츠 텍스트에 넣는다.
	void ContentsOptimizer()
	{
		// Uses the cached text when there is any, so only the first Awake actually reads the file.
		if(FileRead()) descriptions = contents.Split('\n');
	}
	
	void ContentsOptimizerAgain()
	{
		// Always rereads the file. On a failed load, descriptions keeps its previous lines.
		if(FileReadManual()) descriptions = contents.Split('\n');
	}
	
	// 강제로 파일 읽어서 변경. 
	private bool FileReadManual()
	{
		// Cleared before loading, so a failed load leaves contents empty rather than null, and a
		// later FileRead treats that empty text as loaded.
		contents = string.Empty;

		CFileManager fManager = CFileManager.GetInstance;
		GameContext _gameContext = GameContext.GetInstance;

		// The path comes from the language in GameContext at the time of the call, so reopening
		// the panel after a language change picks up the new file.
		Stream myFile = fManager.LoadFile(LocalizationScript.GetLocalizePathManual(_gameContext.currentLanguage) + m_File);

		// A null stream means the file could not be loaded. The caller then keeps its current
		// descriptions.
		if(myFile == null) return false;

		// The final true lets a byte order mark override Encoding.Default. Closing the reader also
		// closes myFile.
		StreamReader theReader = new StreamReader(myFile, Encoding.Default, true);

		contents = theReader.ReadToEnd();
		
		theReader.Close();

		return true;
	}	
	
	// txt 파일 읽기. 
	private bool FileRead ()
	{
		// Also true after FileReadManual has filled or emptied contents, because both leave it
		// non-null.
		if(contents != null) return true;

		CFileManager fManager = CFileManager.GetInstance;
		
		// Unlike FileReadManual, the path comes from GetLocalizePath() with no language argument.
		Stream myFile = fManager.LoadFile(LocalizationScript.GetLocalizePath() + m_File);
		
		if(myFile == null) return false;
		
		// internal read attemp
		StreamReader theReader = new StreamReader(myFile, Encoding.Default, true);
		
		contents = theReader.ReadToEnd();
		
		theReader.Close();
		
		return true;
		
	}	
}
