/*
 * Draws an IMGUI picker that first shows four theme buttons. Choosing one sets gc.ThemeLevel and
 * switches to a grid of 20 stage buttons. Pressing a stage sets gc.stageLevel and loads that
 * theme's scene.
 */
using UnityEngine;

public class MapSelect : MonoBehaviour 
{
	private bool isStageSelect = false;
	
	/// <summary>
	/// These rects are computed from the screen size when the component is created.
	/// </summary>
	private Rect rectThema1 = new Rect(Screen.width/2f - 200.0f, Screen.height/2f - 20.0f, 80.0f, 40.0f);
	private Rect rectThema2 = new Rect(Screen.width/2f - 100.0f, Screen.height/2f - 20.0f, 80.0f, 40.0f);
	private Rect rectThema3 = new Rect(Screen.width/2f - 0.0f, Screen.height/2f - 20.0f, 80.0f, 40.0f);
	private Rect rectThema4 = new Rect(Screen.width/2f + 100.0f, Screen.height/2f - 20.0f, 80.0f, 40.0f);
	private Rect[] rectStage = new Rect[20]; 
	
	void Awake()
	{
		for(int i = 0;i < 4 ; i++)
		{
			for(int j = 0 ; j < 5 ; j++)
			{
				// Index i*5+j runs 0 to 19, and each row i sits 50 pixels higher than the one
				// before, so stages 1 to 5 form the bottom row.
				rectStage[i*5+j] = new Rect(Screen.width*0.3f + j*100.0f, Screen.height*0.6f - i*50.0f, 80.0f, 40.0f);    
			} 
		}
	}
	
	void OnGUI()
	{
		GameContext gc = GameContext.GetInstance;
		if(isStageSelect)
		{
			for(int i = 0; i< 4 ; i++)
			{
				for(int j = 0 ; j < 5 ; j++)
				{
					if(GUI.Button(rectStage[i*5+j], (i*5+j + 1).ToString()))
					{
						gc.stageLevel = i*5+j + 1 ; 
						
						// The theme is padded to two digits, so theme 3 loads scene "theme03".
						Application.LoadLevel("theme"+gc.ThemeLevel.ToString("00"));
					}
				}
			}
		}
		else
		{
			if(GUI.Button(rectThema1, "Theme1"))
			{
				gc.ThemeLevel = 1;
				isStageSelect = true;
			}
			
			if(GUI.Button(rectThema2, "Theme2"))
			{
				gc.ThemeLevel = 2;
				isStageSelect = true;
			}
			
			if(GUI.Button(rectThema3, "Theme3"))
			{
				gc.ThemeLevel = 3;
				isStageSelect = true;
			}
			
			if(GUI.Button(rectThema4, "Theme4"))
			{
				gc.ThemeLevel = 4;
				isStageSelect = true;
			}
		}
	}
}
