/*
 * Runs the title screen: it shows the localized title and a blinking start prompt, then either
 * slides in the setting, trophy and leaderboard buttons or, when the game context has a flow
 * pending, hands control to ThemeSelect and hides itself. Awake resolves references and briefly
 * blocks taps on the title. Start routes the first showing, and OnEnable handles later ones, with
 * firstRun telling the two apart. SetMainMenuUI fades the title out and slides the buttons back.
 */
using UnityEngine;
using System.Collections;

public class RoomsTitle : MonoBehaviour {
	#region public UI
	public GameObject copyright;
	#endregion
	
	#region private UI 
	private Transform titleButton;
	private UIAnimation ani_Setting;
	private UIAnimation ani_Trophy;
	private UIAnimation ani_LeaderBoard;
	private ThemeSelect themeSelect;
	private UISprite startSprite;
	private UISprite titleSprite;
	private UIImageButton titleImageBtn;
	
	
	
	private BoxCollider box;
	
	private UISprite hubSprite;
	private UIImageButton hubLogoImageBtn;
	
	private UILabel messageBox;
	
	#endregion
	
	#region vars
	/// <summary>
	/// These are the slid-in positions of the three buttons; MoveOut returns the buttons to their
	/// original positions.
	/// </summary>
	private Vector3 pos_Setting = new Vector3(-32,30,50);
	private Vector3 pos_Trophy = new Vector3(32,30,50);
	private Vector3 pos_LeaderBoard = new Vector3(0,30,50);
	
	/// <summary>
	/// Stays true until Start runs, so the first OnEnable, which Unity calls before Start, leaves
	/// MoveIn to Start.
	/// </summary>
	private bool firstRun = true;
	
	/// <summary>
	/// Seconds the title collider stays disabled after Awake, so taps on the title are ignored for
	/// that long.
	/// </summary>
	float initialStartWaitTime = 0.5f;
	#endregion
	
	#region coroutine function
	private IEnumerator InitialStart()
	{
		box.enabled = false;
		yield return new WaitForSeconds(initialStartWaitTime);
		box.enabled = true;
	}
	
	/// <summary>
	/// Deactivates this object only after the fade-out reports finished, so the title is not cut
	/// off mid-fade.
	/// </summary>
	private IEnumerator TitleFadeOut()
	{
		UIAnimation buttonAni = titleButton.GetComponent<UIAnimation>();
		buttonAni.FadeUI(UIAnimation.Fade.OUT);
		while(!buttonAni.IsFinishFade(UIAnimation.Fade.OUT))
		{
			yield return 0;
		}
		gameObject.SetActive(false);
		
		yield return 0;
	}
	
	private IEnumerator TitleFadeIn()
	{
		UIAnimation buttonAni = titleButton.GetComponent<UIAnimation>();
		buttonAni.FadeUI(UIAnimation.Fade.IN);
		while(!buttonAni.IsFinishFade(UIAnimation.Fade.IN))
		{
			yield return 0;
		}
		
		yield return 0;
	}
	
	
	/// <summary>
	/// Blinks the start sprite forever: each step changes alpha by 0.05, with a frame plus 0.01 s
	/// between steps, so a full fade takes about 20 steps each way. Each time alpha reaches 0,
	/// currCnt increments and the mismatch with delayCnt adds a one-second pause while the sprite
	/// is invisible; there is no pause at full opacity.
	/// </summary>
	private IEnumerator TwinkleSprite()
	{
		bool isFadingOut = true;
		int  delayCnt = 0;
		int currCnt = 0;
		while(true)
		{
			yield return 0;
			if(isFadingOut)
			{
				Color c =  startSprite.color;
				c.a -= 0.05f;
				// Clamps at 0 because repeated float steps seldom land exactly on zero.
				if(c.a <= 0)
				{
					isFadingOut = false;
					c.a = 0.0f;
					currCnt++;
				}
				startSprite.color = c;
				yield return new WaitForSeconds(0.01f);
			}
			else
			{
				Color c =  startSprite.color;
				c.a += 0.05f;
				if(c.a >= 1)
				{
					isFadingOut = true;
					c.a = 1;	
				}
				startSprite.color = c;
				yield return new WaitForSeconds(0.01f);
			}
			
			if(delayCnt != currCnt)
			{
				yield return new WaitForSeconds(1);
				delayCnt = currCnt;
			}
		}
	}
	#endregion 
	
	
	#region default unity function
	
	
	#region new
	/// <summary>
	/// Awake runs before OnEnable, so the references are ready for the first OnEnable.
	/// </summary>
	private void Awake()
	{
		Initialization();
		StartCoroutine(InitialStart());
		SetTitleImage(GameContext.GetInstance.currentLanguage);
	}
	
	/// <summary>
	/// Routes the first showing. A pending NextStageProcess goes straight to
	/// ThemeSelect.NextStageProcess; NotFirstPlayed false shows the title with its buttons;
	/// otherwise TutorialEnd chooses the item shop or the level flow. In every redirect case the
	/// title deactivates itself at once.
	/// </summary>
	private void Start()
	{
		GalrarexWrapper.ChartBoostShow();
		firstRun = false;
		
		GameContext _context = GameContext.GetInstance;
		if(!_context.NextStageProcess)
		{
			if(!_context.NotFirstPlayed)
			{
				MoveIn();
			}
			else if(_context.NotFirstPlayed)
			{
				//스토리 모드일 때
				if(_context.TutorialEnd)
				{
					UnityEngine.Debug.Log("Here to Process to ItemShop");
					themeSelect.ItemShopProcess();
					gameObject.SetActive(false);
				}
				//튜토리얼 모드일 때
				else
				{
					UnityEngine.Debug.Log("Here To Process to LevelSelect");
					themeSelect.NextStageProcess();
					gameObject.SetActive(false);
				}
			}
		}
		else
		{
			UnityEngine.Debug.Log("Here To Process to NextStage");
			themeSelect.NextStageProcess();
			gameObject.SetActive(false);
		}
	}
	#endregion 

	private void OnEnable()
	{
		GameContext _context = GameContext.GetInstance;
		// Starts a fresh blink, since Unity stops this object's coroutines when it is deactivated.
		StartCoroutine(TwinkleSprite());
		
		SetTitleImage(_context.currentLanguage);
		
		if(!_context.NextStageProcess)
		{
			StartCoroutine(TitleFadeIn());
			// On the first enable, firstRun is still true and Start makes the MoveIn decision;
			// later enables slide the buttons in here.
			if(!firstRun)
			{
				MoveIn();
			}
		}
	}
	
	/// <summary>
	/// Gives all three button states the same title sprite, so the title does not change when
	/// pressed. Korean and English share the default art, and only German has its own start-prompt
	/// sprite. A second switch picks the logo set for the hub button, where English differs from
	/// every other language.
	/// </summary>
	void SetTitleImage(LanguageState state)
	{
		switch (state)
		{
		case LanguageState.Korean :
		case LanguageState.English :	
		
			titleSprite.spriteName = "rooms2_title"; 	
			titleImageBtn.normalSprite = "rooms2_title";
			titleImageBtn.hoverSprite = "rooms2_title";
			titleImageBtn.pressedSprite = "rooms2_title";
			
			startSprite.spriteName = "touchStart"; 	
		break;
		
		case LanguageState.Japanese :	
		
			titleSprite.spriteName = "rooms2_title_jpn"; 	
			titleImageBtn.normalSprite = "rooms2_title_jpn";
			titleImageBtn.hoverSprite = "rooms2_title_jpn";
			titleImageBtn.pressedSprite = "rooms2_title_jpn";
			
			startSprite.spriteName = "touchStart"; 	
		break;
		case LanguageState.French :	
			
			titleSprite.spriteName = "rooms2_title_fra"; 	
			titleImageBtn.normalSprite = "rooms2_title_fra";
			titleImageBtn.hoverSprite = "rooms2_title_fra";
			titleImageBtn.pressedSprite = "rooms2_title_fra";
			startSprite.spriteName = "touchStart"; 	
		break;
		case LanguageState.German :	
			
			titleSprite.spriteName = "rooms2_title_ger"; 	
			titleImageBtn.normalSprite = "rooms2_title_ger";
			titleImageBtn.hoverSprite = "rooms2_title_ger";
			titleImageBtn.pressedSprite = "rooms2_title_ger";
			startSprite.spriteName = "touchStart_ger"; 	
		break;
		
		case LanguageState.Chinese_Sim :
			
			titleSprite.spriteName = "rooms2_title_chS"; 	
			titleImageBtn.normalSprite = "rooms2_title_chS";
			titleImageBtn.hoverSprite = "rooms2_title_chS";
			titleImageBtn.pressedSprite = "rooms2_title_chS";
			startSprite.spriteName = "touchStart"; 	
		break;
		case LanguageState.Chinese_Old :	
			
			titleSprite.spriteName = "rooms2_title_chT"; 	
			titleImageBtn.normalSprite = "rooms2_title_chT";
			titleImageBtn.hoverSprite = "rooms2_title_chT";
			titleImageBtn.pressedSprite = "rooms2_title_chT";
			
			startSprite.spriteName = "touchStart"; 	
		break;
		
		default:
			
			titleSprite.spriteName = "rooms2_title"; 	
			titleImageBtn.normalSprite = "rooms2_title";
			titleImageBtn.hoverSprite = "rooms2_title";
			titleImageBtn.pressedSprite = "rooms2_title";
			
			startSprite.spriteName = "touchStart"; 
		break;
		}
		
		
		
		switch(state)
		{
			case LanguageState.English :
			hubSprite.spriteName = "facebook";
			hubLogoImageBtn.normalSprite = "facebook";
			hubLogoImageBtn.hoverSprite = "facebook_touch";
			hubLogoImageBtn.pressedSprite = "facebook_touch";
			break;
			
			case LanguageState.Chinese_Old : 
			case LanguageState.Chinese_Sim :
			hubSprite.spriteName = "galrarexHub";
			hubLogoImageBtn.normalSprite = "galrarexHub";
			hubLogoImageBtn.hoverSprite = "galrarexHub_touch";
			hubLogoImageBtn.pressedSprite = "galrarexHub_touch";
			
			break;
			
			default :
			hubSprite.spriteName = "galrarexHub"; 
			hubLogoImageBtn.normalSprite = "galrarexHub";
			hubLogoImageBtn.hoverSprite = "galrarexHub_touch";
			hubLogoImageBtn.pressedSprite = "galrarexHub_touch";
			break;
		}
		
	}
	
	
	#endregion
	
	#region initialzation
	
	/// <summary>
	/// Must run before SetTitleImage, MoveIn or the coroutines use these fields; the
	/// GameObject.Find targets must be active at Awake.
	/// </summary>
	private void Initialization()
	{
		titleButton = transform.Find("Title");
		
		titleSprite = titleButton.Find("TitleSprite").GetComponent<UISprite>();
		titleImageBtn = titleButton.GetComponent<UIImageButton>();
		
		ani_Setting = GameObject.Find("SettingButton").GetComponent<UIAnimation>();
		ani_Trophy = GameObject.Find("TrophyButton").GetComponent<UIAnimation>();
		ani_LeaderBoard = GameObject.Find("LeaderBoardButton").GetComponent<UIAnimation>();
		themeSelect = GameObject.Find("Mansions").GetComponent<ThemeSelect>();
		startSprite = GameObject.Find("StartSprite").GetComponent<UISprite>();
	
		box = titleButton.GetComponent<BoxCollider>();
		
		hubLogoImageBtn = transform.Find("GalrarexHubAnchor/HubButton").GetComponent<UIImageButton>();
		hubSprite = hubLogoImageBtn.transform.GetComponentInChildren<UISprite>();
		
		copyright.SetActive(true);
		messageBox = transform.Find("Copyright").GetComponentInChildren<UILabel>();
		copyright.SetActive(false);
	}
	#endregion 
	
	public void SetMainMenuUI()
	{
     	// TitleFadeOut also deactivates this object once the fade ends, while MoveOut slides the
     	// buttons back.
     	StartCoroutine(TitleFadeOut());
		MoveOut();
	}
	
	#region RoomsTitleMove
	public void MoveIn()
	{
		// Each button travels to its slot in 1 s with linear easing; MoveOut sends them back in
		// 0.1 s.
		ani_Setting.MoveUI(pos_Setting,1,iTween.EaseType.linear,0,string.Empty);
		ani_Trophy.MoveUI(pos_Trophy,1,iTween.EaseType.linear,0,string.Empty);
		ani_LeaderBoard.MoveUI(pos_LeaderBoard,1,iTween.EaseType.linear,0,string.Empty);	
		copyright.SetActive(true);
		messageBox.enabled = true;
	}
	
	
	
	public void MoveOut()
	{
		ani_Setting.BackToOrinalPostion(0.1f,iTween.EaseType.easeOutQuint);
		ani_Trophy.BackToOrinalPostion(0.1f,iTween.EaseType.easeOutQuint);
		ani_LeaderBoard.BackToOrinalPostion(0.1f,iTween.EaseType.easeOutQuint);
		
		copyright.SetActive(false);
		messageBox.enabled = false;
	}
	#endregion
}
