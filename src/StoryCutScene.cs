/*
 * Starts the story cut-scene movie and its BGM for the current theme when the scene starts.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class StoryCutScene : MonoBehaviour 
{
	ScaleformCamera scaleCam;
 
 	void Awake()
	{		
		GameObject scaleformCameraObject = GameObject.Find("ScaleformCamera");
		// Requires a ScaleformCamera object in the scene, found by name.
		scaleCam = scaleformCameraObject.GetComponent<ScaleformCamera>();
	}
	
	// Use this for initialization
	void Start () 
	{
		GameContext gameContext = GameContext.GetInstance;

		// Theme 3 gives "theme03".
		string	storyFileName = "theme" + gameContext.ThemeLevel.ToString("00");
		string	storyBgmName = string.Empty;
		

		// Below stage 20 this gives "theme03.swf" with BGM "Rooms_Cut3". From stage 20 it plays
		// the Marionette movie, and every theme shares "Rooms_New_Cut".
		if(gameContext.stageLevel < 20)
		{
			storyFileName += ".swf";
			storyBgmName = "Rooms_Cut" + gameContext.ThemeLevel.ToString();
		}
		else
		{
			storyFileName += "_Marionette" + ".swf";

			switch(gameContext.ThemeLevel)
			{
			case 1:
				storyBgmName = "Rooms_New_Cut";
				break;
			case 2:
				storyBgmName = "Rooms_New_Cut";
				break;
			case 3:
				storyBgmName = "Rooms_New_Cut";
				break;
			case 4:
				storyBgmName = "Rooms_New_Cut";
				break;
			default:
				storyBgmName = "Rooms_New_Cut";
				break;
			}

		}

		// The movie reference is not kept; it is only created here.
		StoryMovie seq = new StoryMovie(scaleCam.GetSFManager(), 
						scaleCam.CreateMovieCreationParams(storyFileName));
		gameContext.Audio.PlayBGM(storyBgmName, true);
	}

	void OnDestroy()
	{
	}	
}
