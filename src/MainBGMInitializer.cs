/*
 * On Awake, picks the background music from the loaded scene's name and plays it through
 * GameContext's audio, with true as the second argument.
 */
using UnityEngine;

public class MainBGMInitializer : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
		GameContext gc = GameContext.GetInstance;
		string bgmFileName = null;

		if(Application.loadedLevelName == "MainMenu_working")
		{
			bgmFileName = "rooms_title";
		}
		else if(Application.loadedLevelName == "CutScene01")
		{
			bgmFileName ="Rooms_Cut1";
		}
		else if(Application.loadedLevelName == "CutScene02")
		{
			bgmFileName ="Rooms_Cut2";
		}
		else if(Application.loadedLevelName == "CutScene03")
		{
			bgmFileName ="Rooms_Cut3";
		}
		else if(Application.loadedLevelName == "CutScene04")
		{
			bgmFileName ="Rooms_Cut4";
		}

		// Any other scene leaves bgmFileName null, and that null is passed to PlayBGM.
		gc.Audio.PlayBGM(bgmFileName, true);
	}
}
