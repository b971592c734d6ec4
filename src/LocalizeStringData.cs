/*
 * Holds two font prefabs loaded from Resources for the current language: a general label font and
 * a special one. Awake keeps the component across scene loads and picks fonts from GameContext's
 * current language, and SetFont can be called again to switch. English, French, German and
 * unlisted languages get a separate notice font, while Korean, Japanese and both Chinese variants
 * use one prefab for both fields.
 */
using UnityEngine;

public class LocalizeStringData : MonoBehaviour {
	public GameObject UILabelFont;
	public GameObject UILabelFont_Special;

	public void SetFont(LanguageState lst)
	{
		switch(lst)
		{
			case LanguageState.English:
			case LanguageState.French:
			case LanguageState.German:
			UILabelFont = Resources.Load("Languages/font_English") as GameObject;
			UILabelFont_Special = Resources.Load("Languages/font_EnglishNotice") as GameObject;
			break;
			case LanguageState.Korean:
			// The chained assignment makes both fields reference the same loaded prefab.
			UILabelFont_Special = UILabelFont = Resources.Load("Languages/font_Korean") as GameObject;
			break;
			case LanguageState.Japanese:
			UILabelFont_Special = UILabelFont = Resources.Load("Languages/font_Japanese") as GameObject;
			break;
			case LanguageState.Chinese_Old:
			case LanguageState.Chinese_Sim:
			UILabelFont_Special = UILabelFont = Resources.Load("Languages/font_Chinese") as GameObject;
			break;
			default:
			UILabelFont = Resources.Load("Languages/font_English") as GameObject;
			UILabelFont_Special = Resources.Load("Languages/font_EnglishNotice") as GameObject;
			break;
		}
	}
	
	void Awake () 
	{
		// Passing the component keeps its whole GameObject alive across scene loads.
		DontDestroyOnLoad(this);
		LoadLocalizeFont();
	}
	void LoadLocalizeFont()
	{
		GameContext gc = GameContext.GetInstance;
		
		SetFont(gc.currentLanguage);
	}
}
