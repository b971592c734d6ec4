/*
 * Drives the main-menu panel made of the shop button, coin board, puzzle board and top bar. Awake
 * looks up their UIAnimation components, fills in the back label and picks the bar width. MoveIn
 * and MoveOut slide the elements to fixed targets or back where they began, and Fade tweens the
 * bar's tint alpha. Each element is reached by a name string routed through a switch, and the shop
 * glow is set from the coin count as the shop slides in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneralPanel : MonoBehaviour 
{
	// animations
	UIAnimation ani_Back    	= null;
	UIAnimation ani_Shop    	= null;
	UIAnimation ani_Bar     	= null;
	UIAnimation ani_CoinBoard	= null;
	UIAnimation ani_PuzzleBoard	= null;
	
	/// <summary>
	/// These are the targets that MoveInByName passes to MoveUI; moving out calls
	/// BackToOrinalPostion instead of using them.
	/// </summary>
	Vector3	pos_Back	= new Vector3(42.45f, -20f	, 50);
	
	Vector3	pos_CoinBoard	= new Vector3(-48.31f, -20	, 0);
	
	Vector3 pos_Shop 	= new Vector3(-31    , 31	, 50);
	Vector3 pos_Bar 	= new Vector3(0      , 29	, 53);
	Vector3 pos_PuzzleBoard = new Vector3(-51, -70		, 60);
	
	// components
	UILabel				backBox;
	
	GameObject			shopGlow;
	
	
	#region Unity functions
	void Awake()
	{
		Initialization();
	}
	#endregion

	
	#region Public functions
	/// <summary>
	/// This only toggles the glow sprite; it does not check the coin count the way the Shop move-in
	/// does.
	/// </summary>
	public void SetShopGlows(bool onoff)
	{
		shopGlow.SetActive(onoff);
	}
	
	public void Fade(bool onoff)
	{
		StartCoroutine(FadeBar(onoff));
	}
	#endregion
	
	#region Check Results Functions
	public void MoveIn()
	{
		MoveInByName("Shop");
		MoveInByName("CoinBoard");
		MoveInByName("Back");
		MoveInByName("PuzzleBoard");
	}

	public void MoveOut()
	{
		MoveOutByName("Shop");
		MoveOutByName("CoinBoard");
		MoveOutByName("Back");
		MoveOutByName("PuzzleBoard");
	}
	
	public void MoveInforNextTheme()
	{
		MoveInByName("Shop");
		MoveInByName("CoinBoard");
		MoveInByName("PuzzleBoard");
	}
	#endregion

	#region Main Menu UI Animation
	// MoveIn
	public void MoveInByName(string name)
	{
		// A name that matches no case does nothing, the Back case does nothing, and Bar moves only
		// when it is asked for by name.
		switch(name)
		{
		case "Shop":
			// The glow lights at 25 or more saved coins: 30 coins shows it and 24 hides it.
			if(SaveDataManager.GetInstance.GetCoinNumber() >= 25)
			{
				shopGlow.SetActive(true);
			}
			else
			{
				shopGlow.SetActive(false);
			}
			
			ani_Shop.MoveUI(pos_Shop, 1f, iTween.EaseType.easeInExpo, 0, string.Empty);
			
			break;
			
		case "CoinBoard":
			ani_CoinBoard.MoveUI(pos_CoinBoard, 1f, iTween.EaseType.easeInExpo, 0, string.Empty);
			break;
			
		case "Back":
			break;

		case "Bar":
			ani_Bar.MoveUI(pos_Bar, 1f, iTween.EaseType.easeInExpo, 0, string.Empty);

			break;
		case "PuzzleBoard":
			ani_PuzzleBoard.MoveUI(pos_PuzzleBoard, 1f, iTween.EaseType.easeInExpo, 0, string.Empty);
			break;
		}
	}
	
	// MoveOut
	public void MoveOutByName(string name)
	{
		switch(name)
		{
		case "Shop":
			shopGlow.SetActive(false);
			ani_Shop.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
			break;

		case "CoinBoard":
			ani_CoinBoard.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
			break;
		
		case "Back":
			break;

		case "Bar":
			ani_Bar.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);

			break;
		case "PuzzleBoard":
			ani_PuzzleBoard.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
			break;
		}
	}
	#endregion
	
	// Private Function
	void Initialization()
    {
		ani_Back    	= GameObject.Find("BackButton").GetComponent<UIAnimation>();
		ani_Shop    	= GameObject.Find("ShopButton").GetComponent<UIAnimation>();
		ani_CoinBoard	= GameObject.Find("CoinBoard").GetComponent<UIAnimation>();
		ani_Bar     	= GameObject.Find("MainUI_bar").GetComponent<UIAnimation>();
		ani_PuzzleBoard	= GameObject.Find("PuzzleBoard").GetComponent<UIAnimation>();
		
		backBox     = GameObject.Find("BackButton").GetComponentInChildren<UILabel>();
		
		shopGlow	= ani_Shop.transform.Find("GlowSprite").gameObject;
		
		backBox.text     = GameContext.GetInstance.UIText.GetText(backBox.gameObject, UITextData.LIST.COMMON, 17);
		
		// The bar is 512 wide instead of 600 on screens that GetRes4_3 accepts.
		if(GetRes4_3(Screen.height, Screen.width))
		{
			ani_Bar.transform.localScale = new Vector3(512, 64, 0.1f);
		}
		else
		{
			ani_Bar.transform.localScale = new Vector3(600, 64, 0.1f);
		}
    }

	bool GetRes4_3(int height, int width)
	{
		// Integer division truncates, so any width-to-height ratio from 4/3 up to just under 5/3
		// passes. For example, 1024x768 gives 3072/768 = 4, 1280x800 gives 3840/800 = 4.8, cut to
		// 4, and 1136x640 gives 5, which fails.
		if(width * 3 / height == 4)
		{
			return true;
		}
		return false;
	}

	// Coroutine
	IEnumerator FadeBar(bool onoff)
	{
		Color endColor = Color.white;
		
		// False means fade out, and the _TintColor alpha drops by 0.12 each frame. For example,
		// 0.5 goes to 0.38, 0.26, 0.14, 0.02 and then -0.10, so the loop stops after five frames.
		if(!onoff) //fade out
		{
			while(ani_Bar.gameObject.renderer.material.GetColor("_TintColor").a > 0)
			{
				endColor = ani_Bar.gameObject.renderer.material.GetColor("_TintColor"); 
				endColor.a -= 0.12f; 
				ani_Bar.gameObject.renderer.material.SetColor("_TintColor", endColor);
				
				yield return 0;
			}
			
			//if fade out complete, set to alpha 0
			{ 
				// The last step can overshoot below zero, so the alpha is pinned to exactly 0.
				endColor = ani_Bar.gameObject.renderer.material.GetColor("_TintColor"); 
				endColor.a = 0f; 
				ani_Bar.gameObject.renderer.material.SetColor("_TintColor", endColor);
			}
		}
		else //fade in
		{
			// Fade in stops at half opacity. From 0 the alpha climbs 0.12 per frame to 0.60 in
			// five frames and is then pinned back to 0.5.
			while(ani_Bar.gameObject.renderer.material.GetColor("_TintColor").a < 0.5f)
			{
				endColor = ani_Bar.gameObject.renderer.material.GetColor("_TintColor"); 
				endColor.a += 0.12f; 
				ani_Bar.gameObject.renderer.material.SetColor("_TintColor", endColor);
				
				yield return 0;
			}
			
			//if fade in complete, set to alpha 0.5
			{ 
				endColor = ani_Bar.gameObject.renderer.material.GetColor("_TintColor"); 
				endColor.a = 0.5f; 
				ani_Bar.gameObject.renderer.material.SetColor("_TintColor", endColor); 
			}
		}


	}
}
