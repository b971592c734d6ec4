/*
 * Drives the theme-select controls: the next and previous theme arrows and four bottom theme
 * icons. Awake looks up the scene objects once. MoveIn shows each arrow only where
 * GameContext.ThemeLevel allows and then refreshes the icons for PlayedThemeLevel through
 * ActiveateBottomThemeButton. That method picks each icon's artwork from the highlighted theme and
 * from the open flags in SaveDataManager. MoveOut retracts everything, and the single-arrow
 * methods let callers move one arrow without any theme check.
 */
using UnityEngine;

public class ThemePanel : MonoBehaviour {
	private Vector3 pos_Next = new Vector3(-18f, 0f, 50f);
	private Vector3 pos_Prev = new Vector3(18f, 0f, 50f);
	/// <summary>
	/// Icons sit 45 units apart, centred on x 0: -67.5, -22.5, 22.5 and 67.5, all at y 23.5.
	/// </summary>
	private Vector3 pos_Theme1 = new Vector3(-67.5f, 23.5f, 50f);
	private Vector3 pos_Theme2 = new Vector3(-22.5f, 23.5f, 50f);
	private Vector3 pos_Theme3 = new Vector3(22.5f, 23.5f, 50f);
	private Vector3 pos_Theme4 = new Vector3(67.5f, 23.5f, 50f);
		
	/// <summary>
	/// Theme bounds used by MoveIn to hide the arrow that would leave the 1 to 4 range.
	/// </summary>
	private readonly int firstThemeLevel = 1;
	private readonly int lastThemeLevel = 4;

	private UIAnimation ani_Next;
	private UIAnimation ani_Prev;
	private UIAnimation ani_Theme1;
	private UIAnimation ani_Theme2;
	private UIAnimation ani_Theme3;
	private UIAnimation ani_Theme4;
	
	private UIImageButton imgBtn_Theme1;
	private UIImageButton imgBtn_Theme2;
	private UIImageButton imgBtn_Theme3;
	private UIImageButton imgBtn_Theme4;
	
	private UISprite spr_Theme1;
	private UISprite spr_Theme2;
	private UISprite spr_Theme3;
	private UISprite spr_Theme4;
	
	/// <summary>
	/// Runs once per object. The lookups use GameObject.Find, which only finds active objects, so
	/// the named buttons must be active by then.
	/// </summary>
	private void Awake() {
		Initialization();
	}

	/// <summary>
	/// ThemeLevel 4 shows only the previous arrow; 0 and 1 show only the next arrow; 2 and 3 show
	/// both. The icons follow PlayedThemeLevel, which can differ from ThemeLevel.
	/// </summary>
	public void MoveIn () {		
		GameContext context = GameContext.GetInstance;
		if(context.ThemeLevel != lastThemeLevel) {
			ani_Next.MoveUI(pos_Next, 1f, iTween.EaseType.easeInExpo, 0f);
			ani_Next.BounceUI(UIAnimation.Direction.RIGHT, 5f, 0.08f);
		}
		if(context.ThemeLevel != 0 && context.ThemeLevel != firstThemeLevel ) {
			ani_Prev.MoveUI(pos_Prev, 1f, iTween.EaseType.easeInExpo, 0f);
			ani_Prev.BounceUI(UIAnimation.Direction.LEFT, 5f, 0.08f);
		}
				
		ActiveateBottomThemeButton(context.PlayedThemeLevel);
		
		ani_Theme1.MoveUI(pos_Theme1, 1f, iTween.EaseType.easeInExpo, 0f);
		ani_Theme2.MoveUI(pos_Theme2, 1f, iTween.EaseType.easeInExpo, 0f);
		ani_Theme3.MoveUI(pos_Theme3, 1f, iTween.EaseType.easeInExpo, 0f);
		ani_Theme4.MoveUI(pos_Theme4, 1f, iTween.EaseType.easeInExpo, 0f);
	}
	
	/// <summary>
	/// All six elements go back to their recorded original positions, whatever the current theme.
	/// </summary>
	public void MoveOut () {
		ani_Next.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		ani_Prev.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		ani_Theme1.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		ani_Theme2.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		ani_Theme3.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		ani_Theme4.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
	}
	
	/// <summary>
	/// true slides the next arrow in with a bounce and false retracts it; the caller decides
	/// whether the theme allows it.
	/// </summary>
	public void MoveNextThemeButton (bool inout) {
		if(inout) {
			ani_Next.MoveUI(pos_Next, 1f, iTween.EaseType.easeInExpo, 0f);
			ani_Next.BounceUI(UIAnimation.Direction.RIGHT, 5f, 0.08f);
		} else {
			ani_Next.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		}
	}
	
	public void MovePrevThemeButton (bool inout) {
		if(inout) {
			ani_Prev.MoveUI(pos_Prev, 1f, iTween.EaseType.easeInExpo, 0f);
			ani_Prev.BounceUI(UIAnimation.Direction.LEFT, 5f, 0.08f);
		} else {
			ani_Prev.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		}
	}
	
	/// <summary>
	/// Shrinks the given object to zero scale over the given time with iTween; the object itself
	/// stays active.
	/// </summary>
	public void HideNoticePanel (Transform t, float time) {
		iTween.ScaleTo(t.gameObject, Vector3.zero, time);
	}
	
	/// <summary>
	/// themeNum picks the highlighted icon, which uses its "_touch" art for the normal, hover and
	/// pressed states; 0 is treated as 1. Each of themes 2 to 4 uses "icon_mansion0n" art when
	/// GetThemeOpen(n) returns exactly 1 and "unknown_mansion0n" art otherwise. Theme 1 is never
	/// checked and only its normal sprite is set. Values outside 0 to 4 change nothing.
	/// </summary>
	public void ActiveateBottomThemeButton (int themeNum) {
		SaveDataManager save = SaveDataManager.GetInstance;
		switch(themeNum) {
			case 0: case 1:
				spr_Theme1.spriteName = "icon_mansion01_touch";
				imgBtn_Theme1.normalSprite = "icon_mansion01_touch";
				// An open icon that is not highlighted idles on plain art and switches to "_touch"
				// on hover and press. A locked icon uses one name for all three states.
				if(save.GetThemeOpen(2) == 1) {
					spr_Theme2.spriteName = "icon_mansion02";
					imgBtn_Theme2.normalSprite = "icon_mansion02";
					imgBtn_Theme2.hoverSprite = "icon_mansion02_touch";
					imgBtn_Theme2.pressedSprite = "icon_mansion02_touch";
				} else {
					spr_Theme2.spriteName = "unknown_mansion02";
					imgBtn_Theme2.normalSprite = "unknown_mansion02";
					imgBtn_Theme2.hoverSprite = "unknown_mansion02";
					imgBtn_Theme2.pressedSprite = "unknown_mansion02";
				}
				if(save.GetThemeOpen(3) == 1) {
					spr_Theme3.spriteName = "icon_mansion03";
					imgBtn_Theme3.normalSprite = "icon_mansion03";
					imgBtn_Theme3.hoverSprite = "icon_mansion03_touch";
					imgBtn_Theme3.pressedSprite = "icon_mansion03_touch";
				} else {
					spr_Theme3.spriteName = "unknown_mansion03";
					imgBtn_Theme3.normalSprite = "unknown_mansion03";
					imgBtn_Theme3.hoverSprite = "unknown_mansion03";
					imgBtn_Theme3.pressedSprite = "unknown_mansion03";
				}
				if(save.GetThemeOpen(4) == 1) {
					spr_Theme4.spriteName = "icon_mansion04";
					imgBtn_Theme4.normalSprite = "icon_mansion04";
					imgBtn_Theme4.hoverSprite = "icon_mansion04_touch";
					imgBtn_Theme4.pressedSprite = "icon_mansion04_touch";
				} else {
					spr_Theme4.spriteName = "unknown_mansion04";
					imgBtn_Theme4.normalSprite = "unknown_mansion04";
					imgBtn_Theme4.hoverSprite = "unknown_mansion04";
					imgBtn_Theme4.pressedSprite = "unknown_mansion04";
				}
				break;
			// For example, themeNum 2 with theme 2 locked still highlights that icon, using
			// "unknown_mansion02_touch".
			case 2:
				spr_Theme1.spriteName = "icon_mansion01";
				imgBtn_Theme1.normalSprite = "icon_mansion01";
				if(save.GetThemeOpen(2) == 1) {
					spr_Theme2.spriteName = "icon_mansion02_touch";
					imgBtn_Theme2.normalSprite = "icon_mansion02_touch";
					imgBtn_Theme2.hoverSprite = "icon_mansion02_touch";
					imgBtn_Theme2.pressedSprite = "icon_mansion02_touch";
				} else {
					spr_Theme2.spriteName = "unknown_mansion02_touch";
					imgBtn_Theme2.normalSprite = "unknown_mansion02_touch";
					imgBtn_Theme2.hoverSprite = "unknown_mansion02_touch";
					imgBtn_Theme2.pressedSprite = "unknown_mansion02_touch";
				}
				if(save.GetThemeOpen(3) == 1) {
					spr_Theme3.spriteName = "icon_mansion03";
					imgBtn_Theme3.normalSprite = "icon_mansion03";
					imgBtn_Theme3.hoverSprite = "icon_mansion03_touch";
					imgBtn_Theme3.pressedSprite = "icon_mansion03_touch";
				} else {
					spr_Theme3.spriteName = "unknown_mansion03";
					imgBtn_Theme3.normalSprite = "unknown_mansion03";
					imgBtn_Theme3.hoverSprite = "unknown_mansion03";
					imgBtn_Theme3.pressedSprite = "unknown_mansion03";
				}
				if(save.GetThemeOpen(4) == 1) {
					spr_Theme4.spriteName = "icon_mansion04";
					imgBtn_Theme4.normalSprite = "icon_mansion04";
					imgBtn_Theme4.hoverSprite = "icon_mansion04_touch";
					imgBtn_Theme4.pressedSprite = "icon_mansion04_touch";
				} else {
					spr_Theme4.spriteName = "unknown_mansion04";
					imgBtn_Theme4.normalSprite = "unknown_mansion04";
					imgBtn_Theme4.hoverSprite = "unknown_mansion04";
					imgBtn_Theme4.pressedSprite = "unknown_mansion04";
				}
				break;
			// Same pattern with theme 3 highlighted; icons 2 and 4 fall back to their plain or
			// unknown art.
			case 3:
				spr_Theme1.spriteName = "icon_mansion01";
				imgBtn_Theme1.normalSprite = "icon_mansion01";
				if(save.GetThemeOpen(2) == 1) {
					spr_Theme2.spriteName = "icon_mansion02";
					imgBtn_Theme2.normalSprite = "icon_mansion02";
					imgBtn_Theme2.hoverSprite = "icon_mansion02_touch";
					imgBtn_Theme2.pressedSprite = "icon_mansion02_touch";
				} else {
					spr_Theme2.spriteName = "unknown_mansion02";
					imgBtn_Theme2.normalSprite = "unknown_mansion02";
					imgBtn_Theme2.hoverSprite = "unknown_mansion02";
					imgBtn_Theme2.pressedSprite = "unknown_mansion02";
				}
				if(save.GetThemeOpen(3) == 1) {
					spr_Theme3.spriteName = "icon_mansion03_touch";
					imgBtn_Theme3.normalSprite = "icon_mansion03_touch";
					imgBtn_Theme3.hoverSprite = "icon_mansion03_touch";
					imgBtn_Theme3.pressedSprite = "icon_mansion03_touch";
				} else {
					spr_Theme3.spriteName = "unknown_mansion03_touch";
					imgBtn_Theme3.normalSprite = "unknown_mansion03_touch";
					imgBtn_Theme3.hoverSprite = "unknown_mansion03_touch";
					imgBtn_Theme3.pressedSprite = "unknown_mansion03_touch";
				}
				if(save.GetThemeOpen(4) == 1) {
					spr_Theme4.spriteName = "icon_mansion04";
					imgBtn_Theme4.normalSprite = "icon_mansion04";
					imgBtn_Theme4.hoverSprite = "icon_mansion04_touch";
					imgBtn_Theme4.pressedSprite = "icon_mansion04_touch";
				} else {
					spr_Theme4.spriteName = "unknown_mansion04";
					imgBtn_Theme4.normalSprite = "unknown_mansion04";
					imgBtn_Theme4.hoverSprite = "unknown_mansion04";
					imgBtn_Theme4.pressedSprite = "unknown_mansion04";
				}
				break;
			// Theme 4 highlighted; the other three icons use their non-highlighted art.
			case 4:
				spr_Theme1.spriteName = "icon_mansion01";
				imgBtn_Theme1.normalSprite = "icon_mansion01";
				if(save.GetThemeOpen(2) == 1) {
					spr_Theme2.spriteName = "icon_mansion02";
					imgBtn_Theme2.normalSprite = "icon_mansion02";
					imgBtn_Theme2.hoverSprite = "icon_mansion02_touch";
					imgBtn_Theme2.pressedSprite = "icon_mansion02_touch";
				} else {
					spr_Theme2.spriteName = "unknown_mansion02";
					imgBtn_Theme2.normalSprite = "unknown_mansion02";
					imgBtn_Theme2.hoverSprite = "unknown_mansion02";
					imgBtn_Theme2.pressedSprite = "unknown_mansion02";
				}
				if(save.GetThemeOpen(3) == 1) {
					spr_Theme3.spriteName = "icon_mansion03";
					imgBtn_Theme3.normalSprite = "icon_mansion03";
					imgBtn_Theme3.hoverSprite = "icon_mansion03_touch";
					imgBtn_Theme3.pressedSprite = "icon_mansion03_touch";
				} else {
					spr_Theme3.spriteName = "unknown_mansion03";
					imgBtn_Theme3.normalSprite = "unknown_mansion03";
					imgBtn_Theme3.hoverSprite = "unknown_mansion03";
					imgBtn_Theme3.pressedSprite = "unknown_mansion03";
				}
				if(save.GetThemeOpen(4) == 1) {
					spr_Theme4.spriteName = "icon_mansion04_touch";
					imgBtn_Theme4.normalSprite = "icon_mansion04_touch";
					imgBtn_Theme4.hoverSprite = "icon_mansion04_touch";
					imgBtn_Theme4.pressedSprite = "icon_mansion04_touch";
				} else {
					spr_Theme4.spriteName = "unknown_mansion04_touch";
					imgBtn_Theme4.normalSprite = "unknown_mansion04_touch";
					imgBtn_Theme4.hoverSprite = "unknown_mansion04_touch";
					imgBtn_Theme4.pressedSprite = "unknown_mansion04_touch";
				}
				break;
		}
	}
	
	private void Initialization () {
		// ani_Next serves as the "already looked up" flag, so the scene searches run only once.
		if(ani_Next == null) {
			ani_Next = GameObject.Find("NextButton").GetComponent<UIAnimation>();
			ani_Prev = GameObject.Find("PrevButton").GetComponent<UIAnimation>();
			
			ani_Theme1 = GameObject.Find("Theme1Button").GetComponent<UIAnimation>();
			// The image button is taken from the icon object itself. The sprite comes from
			// GetComponentInChildren, which also checks the object itself before its children.
			imgBtn_Theme1 = ani_Theme1.transform.GetComponent<UIImageButton>();
			spr_Theme1 = ani_Theme1.transform.GetComponentInChildren<UISprite>();
			ani_Theme2 = GameObject.Find("Theme2Button").GetComponent<UIAnimation>();
			imgBtn_Theme2 = ani_Theme2.transform.GetComponent<UIImageButton>();
			spr_Theme2 = ani_Theme2.transform.GetComponentInChildren<UISprite>();
			ani_Theme3 = GameObject.Find("Theme3Button").GetComponent<UIAnimation>();
			imgBtn_Theme3 = ani_Theme3.transform.GetComponent<UIImageButton>();
			spr_Theme3 = ani_Theme3.transform.GetComponentInChildren<UISprite>();
			ani_Theme4 = GameObject.Find("Theme4Button").GetComponent<UIAnimation>();
			imgBtn_Theme4 = ani_Theme4.transform.GetComponent<UIImageButton>();
			spr_Theme4 = ani_Theme4.transform.GetComponentInChildren<UISprite>();
		}
	}
}
