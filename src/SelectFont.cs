/*
 * Applies the shared localized font to this object's UILabel. On enable, and in LateUpdate
 * whenever UIText's manual-change flag is set, it takes fonts from the LocalizeStringData on the
 * object named FontFactory, using the special font for objects whose name starts with Trophy. On a
 * change it also reloads the text registered through SetTextNumber and clears the shared flag 0.2
 * seconds later, during which other instances see it too. SetText shortens text with an ellipsis
 * to fit a given width.
 */
using UnityEngine;
using System.Collections;

public class SelectFont : MonoBehaviour {

	UILabel label;
	UITextData.LIST textType;
	int textNum = 0;
	bool uiText = false;

	void OnEnable()
	{
		SetUIFonts();
	}
	
	void LateUpdate()
	{
		if(GameContext.GetInstance.UIText.ChangedManualiy)
		{
			SetUIFonts(false);
		}
	}
	
	void SetUIFonts(bool init = true)
	{
		GameContext gc = GameContext.GetInstance;

		label = gameObject.GetComponent<UILabel>();
		LocalizeStringData sd = GameObject.Find("FontFactory").GetComponent<LocalizeStringData>();

		// 특수한 케이스 폰트 셋팅
		if ( gameObject.name.StartsWith("Trophy") ) {
			label.font = sd.UILabelFont_Special.GetComponent<UIFont>();
		} // 일반 폰트
		else { label.font = sd.UILabelFont.GetComponent<UIFont>(); }
		

		// textNum 0 means no text was registered, so only the font changes; the OnEnable path
		// never rewrites text.
		if(init == false && textNum != 0)
		{
			label.text = gc.UIText.GetText(gameObject, textType, textNum);
		}
		if(GameContext.GetInstance.UIText.ChangedManualiy)
			StartCoroutine(FontChangeComplete());
	}
	
	IEnumerator FontChangeComplete()
	{
		yield return new WaitForSeconds(0.2f);
		GameContext.GetInstance.UIText.ChangedManualiy = false;
	}
	
	public void SetTextNumber(UITextData.LIST listType, int lineNum)
	{
		textType = listType;
		textNum = lineNum;
	}
	
	public void SetText(string setText, float maxLabelWidth = 0)
	{
		label.text = (setText);
		
		if(maxLabelWidth != 0) {
			
			if(label.relativeSize.x > maxLabelWidth) {
				
				// If "ABCDEFGH" is too wide it becomes "ABCDEF...", and each loop removes the
				// character just before the dots, e.g. "ABCDE...", until it fits.
				string newText = setText.Remove(setText.Length - 2) + "...";
				
				label.text = newText;
				
				while(label.relativeSize.x > maxLabelWidth) {
					
					newText = newText.Remove(newText.Length - 4,1);
					
					label.text = newText;
					
				}
				
			}
			
		}
	}
}
