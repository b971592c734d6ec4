/*
 * Shows a timed hint bubble each time the object is enabled. OnEnable shrinks it to near-zero
 * scale and, only if GameContext.InterBubbleOnOff is set, assigns the label font, picks text by
 * PuzzleCount, resizes the bubble frame and starts PopBubble. The flag is cleared after one
 * showing, so later enables show nothing until it is set again. PopBubble waits 1 second, grows
 * the bubble, slides the dialog box beside the resized right edge piece, then shrinks the bubble
 * again 2.25 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InterBubble : MonoBehaviour {
	public GameObject dialogBox;
	
	private UILabel dialog;
	
	void OnEnable () {
		gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		
		GameContext appInfo = GameContext.GetInstance;
		
		if ( appInfo.InterBubbleOnOff )
		{
			dialog = dialogBox.GetComponentInChildren<UILabel>();
			LocalizeStringData data = GameObject.Find("FontFactory").GetComponent<LocalizeStringData>();
			dialog.font = data.UILabelFont.GetComponent<UIFont>();
		
			ShowInterText();
		}
	}
	
	void ShowInterText () {
	 	GameContext appInfo = GameContext.GetInstance;

		// PuzzleCount 1 to 3 selects the puzzle string with the same index; any other value leaves
		// the label's previous text.
		switch(appInfo.PuzzleCount) {
		case 1:
			dialog.text = appInfo.endData.GetPuzzleString(1);
			break;
		case 2:
			dialog.text = appInfo.endData.GetPuzzleString(2);
			break;
		case 3:
			dialog.text = appInfo.endData.GetPuzzleString(3);
			break;
		}
		
		ResizeBubbleFix(gameObject);
		
		StartCoroutine(PopBubble());
		
		// Resizing runs before PopBubble starts, so PopBubble's mid_r lookup sees the resized
		// position.
		appInfo.InterBubbleOnOff = false;
	}

	IEnumerator PopBubble ()
	{
		yield return new WaitForSeconds(1.0f);
		
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.3f, 0.3f, 0.1f), "time", 0.5f));
		
		Transform[] locFix = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform fixval in locFix)
		{
			if (fixval.name.Equals("mid_r"))
			{
				// The first tween moves the box 4 units right of mid_r at depth 18 over 0.3
				// seconds; the second sets depth 19 after a 0.3-second delay.
				iTween.MoveTo (dialogBox, iTween.Hash ("position", new Vector3(fixval.localPosition.x + 4.0f, fixval.localPosition.y, 18.0f), "time", 0.3f, "islocal", true));
				iTween.MoveTo (dialogBox, iTween.Hash ("position", new Vector3(fixval.localPosition.x + 4.0f, fixval.localPosition.y, 19.0f), "time", 0.2f, "delay", 0.3f, "islocal", true));
			}
		}
		
		yield return new WaitForSeconds(2.25f);
		
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 0.001f), "time", 0.5f));
		
		yield return null;
	}
	
	void ResizeBubbleFix (GameObject talkBubble) {
		Transform[] bubbleTrs = talkBubble.GetComponentsInChildren<Transform>();
		
		const float OFFSET_WIDTH = 26.66666f;
		const float OFFSET_HEIGHT = 26.666668f;
		
		const float OFFSET_BASIC = 13.3333f;
		
		float newHeight;
		float newWidth = 0.0f;
		float newHeightTrs = 0.0f;
		float newWidthTrs = 0.0f;
		
		float fixOffset = 0.0f;
		
		float heightOffset = 0.0f;
		
		// _BUBBLE_H_FIX
		UILabel uiLabel = talkBubble.GetComponentInChildren<UILabel>();
		
		string strFix = uiLabel.text;
		// The index takes the backslash character, so the text splits on backslashes; for example,
		// a text of a, backslash, n, b yields two parts. Because Split returns at least one part,
		// the line count ranges from 1 to 4 after the cap.
		string[] splitStr = strFix.Split ("\\n" [0]);
		
		uiLabel.maxLineCount = splitStr.Length;
		
		if ( uiLabel.maxLineCount > 4 ) 
		{
			uiLabel.maxLineCount = 4;
		}
		
		uiLabel.transform.localScale = new Vector3(5.0f, 5.0f, 1.0f);

		if (GameContext.GetInstance.currentLanguage == LanguageState.Japanese)
		{
			// Width scale is relativeSize.x times font size, divided by 100 for Japanese and 140
			// otherwise, then capped at 2.6. For example, 10 × 20 / 140 ≈ 1.43.
			fixOffset = ( uiLabel.relativeSize.x * uiLabel.font.size / 100.0f );
		}
		else
		{
			fixOffset = ( uiLabel.relativeSize.x * uiLabel.font.size / 140.0f );
		}
		
		uiLabel.transform.localRotation = new Quaternion(0,180.0f,0,0);
		
		if ( fixOffset > 2.6f ) fixOffset = 2.6f;
		
		uiLabel.text.Trim();
		
		// Vertical scale per line count; since the count is always 1 to 4, one case always
		// matches.
		switch (uiLabel.maxLineCount)
		{
			case 1 :
			{
				heightOffset = 0.1f;
				break;
			}
			case 2 :
			{
				heightOffset = 0.3f;
				break;
			}
			case 3 :
			{
				heightOffset = 0.58f;
				break;
			}
			case 4 :
			{
				heightOffset = 0.98f;
				break;
			}
		}

		// The right column shifts by 13.3333 × (fixOffset − 1), so fixOffset 2 gives a shift of
		// 13.3333. One line gives 13.3333 × 0.1 − 13.3333 ≈ −12.0 for the top row.
		newWidth = (OFFSET_BASIC * fixOffset);
		newWidthTrs = newWidth - OFFSET_BASIC;
		
		newHeight = (OFFSET_BASIC * heightOffset);
		newHeightTrs = newHeight - OFFSET_BASIC;
		
		
		// Pieces are matched by grid-slot name. The middle column scales with width, the middle
		// row scales on z with height, the right column is re-placed at OFFSET_WIDTH plus the
		// width shift, and the top row at OFFSET_HEIGHT plus the height shift; down_l is left
		// unchanged.
		foreach (Transform item in bubbleTrs)
		{
			string nameStr = item.name;
			
			switch(nameStr)
			{
			case "down_l" :
				break;
			case "down_mid" :
				item.transform.localScale = new Vector3(fixOffset, 1, 1);
				break;
			case "down_r" :
				item.transform.localPosition = new Vector3(OFFSET_WIDTH, item.transform.localPosition.y, item.transform.localPosition.z);					
				item.transform.localScale = new Vector3(1, 1, 1);
				item.transform.localPosition += new Vector3(newWidthTrs, 0, 0);					
				break;
			case "mid_l" :
				item.transform.localScale = new Vector3(1, 1, heightOffset);
				break;
			case "mid_mid" :
				item.transform.localScale = new Vector3(fixOffset, 1, heightOffset);
				break;
			case "mid_r" :
				item.transform.localPosition = new Vector3(OFFSET_WIDTH, item.transform.localPosition.y, item.transform.localPosition.z);
				item.transform.localScale = new Vector3(1, 1, heightOffset);
				item.transform.localPosition += new Vector3(newWidthTrs, 0, 0);	
				break;
			case "up_l" :
				item.transform.localPosition = new Vector3(item.transform.localPosition.x, OFFSET_HEIGHT, item.transform.localPosition.z);
				item.transform.localPosition += new Vector3(0.0f, newHeightTrs, 0.0f);
				break;
			case "up_mid" :
				item.transform.localPosition = new Vector3(item.transform.localPosition.x, OFFSET_HEIGHT, item.transform.localPosition.z);
				item.transform.localScale = new Vector3(fixOffset, 1, 1);
				item.transform.localPosition += new Vector3(0.0f, newHeightTrs, 0.0f);
				break;
			case "up_r" :
				item.transform.localPosition = new Vector3(OFFSET_WIDTH, OFFSET_HEIGHT, item.transform.localPosition.z);
				item.transform.localPosition += new Vector3(newWidthTrs, newHeightTrs, 0.0f);
				break;
			}
		}
	}
}
