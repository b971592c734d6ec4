/*
 * Base class for the game's Scaleform movies. It takes focus when created, can destroy itself, and
 * maps the current language to the numeric code the movies read.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class RoomsMovie : Movie
{
    public bool isPlay = true;

    public RoomsMovie(SFManager sfmgr, SFMovieCreationParams cp)
        : base(sfmgr, cp)
	{
        SetFocus(true);
    }

    public void DestoryMovie()
    {
        sfMgr.DestroyMovie(this);
    }

    /// <summary>
    /// Subclasses may override this. StoryMovie's end callbacks go through this version, so they
    /// load the Loading scene.
    /// </summary>
    protected virtual void EndMovie()
    {
        isPlay = false;
        sfMgr.DestroyMovie(this);
        Application.LoadLevel("Loading");
    }	
	
	protected int SetLanguage()
	{
		int languageNum = 0;
		SaveDataManager saveData = SaveDataManager.GetInstance;
		// Codes run from Korean 1 to German 7; any other language falls back to 2, the same code
		// as English.
		switch( GameContext.GetInstance.currentLanguage )
		{
            case LanguageState.Korean:
                languageNum = 1;
                break;
			case LanguageState.English:
				languageNum = 2;
				break;
			case LanguageState.Japanese:
				languageNum = 3;
				break;
			case LanguageState.Chinese_Sim:
				languageNum = 4;
				break;
			case LanguageState.Chinese_Old:
				languageNum = 5;
				break;
			case LanguageState.French:
				languageNum = 6;
				break;
			case LanguageState.German:
				languageNum = 7;
				break;
            default:
                languageNum = 2;
                break;
		}
		return languageNum;
	}
	
}
