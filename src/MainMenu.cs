/*
 * Slides the main menu's title, coin board, setting and trophy buttons on and off screen through
 * UIAnimation components, and moves two 3D scene objects with iTween alongside them. OnEnable
 * plays the slide-in, MoveOutScreen ends by deactivating the panel, and each Set/Back pair moves a
 * group away and brings it back. The screen-wide methods raise onAnimaiton, and a coroutine clears
 * it once IsMove is false on the animations it polls.
 */
using System.Collections;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// True from the start of a screen-wide move until its coroutine sees the polled animations
	/// stopped. The setting-only and trophy-only methods leave it as it is.
	/// </summary>
	private bool onAnimaiton;

	/// <summary>
	/// The positions passed to MoveUI when an element slides into view.
	/// </summary>
	private readonly Vector3 backButtonPositon = new Vector3(-453f, 288f, 0f);

	private readonly Vector3 mantionNamePositon = new Vector3(0f, -49f, 0f);

	private readonly Vector3 coinBoardPositon = new Vector3(426f, 275f, 0f);

	private readonly Vector3 settingButtonPositon = new Vector3(536f, -64f, 0f);

	private readonly Vector3 trophyButtonPosition = new Vector3(-349.46f, -148.09f, 0f);

	private UIAnimation ani_backButton;

	private UIAnimation ani_settingButton;

	private UIAnimation ani_mansionName;

	private UIAnimation ani_coinBoard;

	private UIAnimation ani_trophyButton;

	private GameObject settingObject;

	private GameObject trophyObject;

	private Transform myTrans;

	public bool OnAnimaiton
	{
		get
		{
			return this.onAnimaiton;
		}
	}

	/// <summary>
	/// The title and coin board start after a 0.7 second delay and the buttons start at once. The
	/// 3D setting and trophy objects slide to x 75.7 and -80.45 over 1 second.
	/// </summary>
	public void MoveInScreen()
	{
		this.onAnimaiton = true;
		this.ani_mansionName.MoveUI(this.mantionNamePositon, 1.3f, iTween.EaseType.easeOutCubic, 0.7f, string.Empty);
		this.ani_coinBoard.MoveUI(this.coinBoardPositon, 1f, iTween.EaseType.easeOutCubic, 0.7f, string.Empty);
		this.ani_settingButton.MoveUI(this.settingButtonPositon, 1f, iTween.EaseType.easeOutExpo, 0f, string.Empty);
		this.ani_trophyButton.MoveUI(this.trophyButtonPosition, 1f, iTween.EaseType.easeOutCubic, 0f, string.Empty);
		iTween.MoveTo(this.settingObject, iTween.Hash(new object[] { "position", new Vector3(75.7f, -20f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
		iTween.MoveTo(this.trophyObject, iTween.Hash(new object[] { "position", new Vector3(-80.45f, -9f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
		// ani_backButton is polled as well, so onAnimaiton stays true while it moves.
		base.StartCoroutine(this.CheckCompletedAnimaition(this.ani_backButton, this.ani_mansionName, this.ani_coinBoard, this.ani_settingButton, this.ani_trophyButton));
	}

	/// <summary>
	/// Sends the four elements back with BackToOrinalPostion and pushes the 3D objects out to x 130
	/// and -210. DeactivatePanel then switches the panel off.
	/// </summary>
	public void MoveOutScreen()
	{
		this.onAnimaiton = true;
		this.ani_mansionName.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		this.ani_coinBoard.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		this.ani_settingButton.BackToOrinalPostion(1f, iTween.EaseType.easeOutExpo);
		this.ani_trophyButton.BackToOrinalPostion(1f, iTween.EaseType.easeOutExpo);
		iTween.MoveTo(this.settingObject, iTween.Hash(new object[] { "position", new Vector3(130f, -20f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
		iTween.MoveTo(this.trophyObject, iTween.Hash(new object[] { "position", new Vector3(-210f, -9f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
		base.StartCoroutine(this.DeactivatePanel());
	}

	/// <summary>
	/// Clears all four elements, coin board included. BackShowTrophyState brings them back with the
	/// same delays and targets as MoveInScreen.
	/// </summary>
	public void SetShowTrophyState()
	{
		this.onAnimaiton = true;
		this.ani_mansionName.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		this.ani_settingButton.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		this.ani_trophyButton.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		this.ani_coinBoard.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		iTween.MoveTo(this.settingObject, iTween.Hash(new object[] { "position", new Vector3(130f, -20f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
		iTween.MoveTo(this.trophyObject, iTween.Hash(new object[] { "position", new Vector3(-210f, -9f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
		base.StartCoroutine(this.CheckCompletedAnimaition(new UIAnimation[] { this.ani_mansionName, this.ani_settingButton, this.ani_trophyButton, this.ani_coinBoard }));
	}

	public void BackShowTrophyState()
	{
		this.onAnimaiton = true;
		this.ani_mansionName.MoveUI(this.mantionNamePositon, 1.3f, iTween.EaseType.easeOutCubic, 0.7f, string.Empty);
		this.ani_coinBoard.MoveUI(this.coinBoardPositon, 1f, iTween.EaseType.easeOutCubic, 0.7f, string.Empty);
		this.ani_settingButton.MoveUI(this.settingButtonPositon, 1f, iTween.EaseType.easeOutExpo, 0f, string.Empty);
		this.ani_trophyButton.MoveUI(this.trophyButtonPosition, 1f, iTween.EaseType.easeOutCubic, 0f, string.Empty);
		iTween.MoveTo(this.settingObject, iTween.Hash(new object[] { "position", new Vector3(75.7f, -20f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
		iTween.MoveTo(this.trophyObject, iTween.Hash(new object[] { "position", new Vector3(-80.45f, -9f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
		base.StartCoroutine(this.CheckCompletedAnimaition(new UIAnimation[] { this.ani_mansionName, this.ani_settingButton, this.ani_coinBoard, this.ani_trophyButton }));
	}

	/// <summary>
	/// Unlike SetShowTrophyState, this leaves the coin board where it is.
	/// </summary>
	public void SetSelectStageState()
	{
		this.onAnimaiton = true;
		this.ani_mansionName.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		this.ani_settingButton.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		this.ani_trophyButton.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		iTween.MoveTo(this.settingObject, iTween.Hash(new object[] { "position", new Vector3(130f, -20f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
		iTween.MoveTo(this.trophyObject, iTween.Hash(new object[] { "position", new Vector3(-210f, -9f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
		base.StartCoroutine(this.CheckCompletedAnimaition(new UIAnimation[] { this.ani_mansionName, this.ani_settingButton, this.ani_trophyButton }));
	}

	/// <summary>
	/// Restores the three elements with no delay on the title. Only the title and setting button
	/// are polled, so onAnimaiton can clear while the trophy button is still moving.
	/// </summary>
	public void BackSelectStageState()
	{
		this.onAnimaiton = true;
		this.ani_mansionName.MoveUI(this.mantionNamePositon, 1.3f, iTween.EaseType.easeOutCubic, 0f, string.Empty);
		this.ani_settingButton.MoveUI(this.settingButtonPositon, 1f, iTween.EaseType.easeOutExpo, 0f, string.Empty);
		this.ani_trophyButton.MoveUI(this.trophyButtonPosition, 1f, iTween.EaseType.easeOutExpo, 0f, string.Empty);
		iTween.MoveTo(this.settingObject, iTween.Hash(new object[] { "position", new Vector3(75.7f, -20f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
		iTween.MoveTo(this.trophyObject, iTween.Hash(new object[] { "position", new Vector3(-80.45f, -9f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
		base.StartCoroutine(this.CheckCompletedAnimaition(new UIAnimation[] { this.ani_mansionName, this.ani_settingButton }));
	}

	/// <summary>
	/// Moves only the setting button and setting object, and leaves onAnimaiton unchanged. The
	/// trophy pair below does the same for the trophy button and trophy object.
	/// </summary>
	public void SetGameOptionState()
	{
		this.ani_settingButton.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		iTween.MoveTo(this.settingObject, iTween.Hash(new object[] { "position", new Vector3(130f, -20f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
	}

	public void BackGameOptionState()
	{
		this.ani_settingButton.MoveUI(this.settingButtonPositon, 1f, iTween.EaseType.easeOutExpo, 0f, string.Empty);
		iTween.MoveTo(this.settingObject, iTween.Hash(new object[] { "position", new Vector3(75.7f, -20f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
	}

	public void SetTrophyState()
	{
		this.ani_trophyButton.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		iTween.MoveTo(this.trophyObject, iTween.Hash(new object[] { "position", new Vector3(-210f, -9f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
	}

	public void BackTrophyState()
	{
		this.ani_trophyButton.MoveUI(this.trophyButtonPosition, 1f, iTween.EaseType.easeOutExpo, 0f, string.Empty);
		iTween.MoveTo(this.trophyObject, iTween.Hash(new object[] { "position", new Vector3(-80.45f, -9f, -158f), "time", 1f, "easeType", iTween.EaseType.easeOutExpo }));
	}

	private IEnumerator DeactivatePanel()
	{
		// The loop keeps waiting while any of the five is moving, so the panel is switched off once
		// all of them stop.
		while (this.ani_backButton.IsMove || (this.ani_mansionName.IsMove || (this.ani_coinBoard.IsMove || (this.ani_settingButton.IsMove || this.ani_trophyButton.IsMove))))
		{
			yield return 0;
		}
		// Disabling runs the empty OnDisable. The next enable runs OnEnable, which starts
		// MoveInScreen again.
		base.gameObject.SetActive(false);
		this.onAnimaiton = false;
	}

	/// <summary>
	/// The yield follows each check, so the coroutine waits at least one frame and clears
	/// onAnimaiton one frame after it finds every listed animation stopped. Because of params,
	/// callers pass either separate arguments or an array.
	/// </summary>
	private IEnumerator CheckCompletedAnimaition(params UIAnimation[] args)
	{
		if (args == null)
		{
			Debug.LogError(" 1 more param ");
		}
		bool isAnimation = true;
		while (isAnimation)
		{
			isAnimation = false;
			foreach (UIAnimation ui in args)
			{
				if (ui.IsMove)
				{
					isAnimation = true;
					break;
				}
			}
			yield return 0;
		}
		this.onAnimaiton = false;
	}

	/// <summary>
	/// The five UIAnimations are children found by name under this transform. The two 3D objects
	/// are found scene-wide and must be active at this point.
	/// </summary>
	private void Awake()
	{
		this.myTrans = base.transform;
		this.ani_backButton = this.myTrans.Find("BackButton").GetComponent<UIAnimation>();
		this.ani_mansionName = this.myTrans.Find("MansionTitle").GetComponent<UIAnimation>();
		this.ani_coinBoard = this.myTrans.Find("CoinBoard").GetComponent<UIAnimation>();
		this.ani_settingButton = this.myTrans.Find("SettingButton").GetComponent<UIAnimation>();
		this.ani_trophyButton = this.myTrans.Find("TrophyButton").GetComponent<UIAnimation>();
		this.settingObject = GameObject.Find("mainUI_setting");
		this.trophyObject = GameObject.Find("mainUI_trophy");
	}

	/// <summary>
	/// Every activation, including the first, plays the slide-in.
	/// </summary>
	private void OnEnable()
	{
		MoveInScreen();
	}

	private void OnDisable()
	{
	}
}
