/*
 * Sizes a nine-piece speech bubble to fit its label text. SetSpeechText flips the bubble and label
 * when the reverse flag changes and caps the lines at four. It derives X and Y stretch factors
 * from text width and line count and places the label. ResizeBuble then scales the middle pieces
 * and moves the edge pieces to match. Start must run first, since it finds the frame and label,
 * and OnGUI offers two buttons that show testText normal or reversed.
 */
using UnityEngine;
using System.Collections.Generic;


// 현재 캐릭터의 스피치 기능만 지원, 추후 확장을 위해 고객 코드 추가 하여 분리
public class SpeechBubble2 : MonoBehaviour
{
	public string testText;
	Transform myTrans;
	UILabel speechText;
	Transform bubbleFrame;
	/// <summary>
	/// Tracks the current orientation so rotations are written only when the requested one differs.
	/// </summary>
	bool isReversed = false;
	static Dictionary<string, int> textIndexTable; // 불러올 텍스트의 인덱스
	
	/// <summary>
	/// Both axes scale from this base: size = base * (1 + factor).
	/// </summary>
	readonly float adjustBubbleLegth = 13.3333f; // 자르기 전체 너비의 x길이 13.3333이 A Speech Bubble Full Size 84x64이며, height가 2.5로 Standard UI Scale Width가 33~37일때 알맞은 길이
	/// <summary>
	/// Label z offset, whose sign flips when the bubble is reversed.
	/// </summary>
	float textDepth = 7.0f;

	public void SetSpeechText(string setText, bool setReverse)
	{
		if(isReversed == true && setReverse == false)
		{
			// No Reverse
			bubbleFrame.transform.rotation = Quaternion.identity;
			speechText.transform.localRotation = Quaternion.identity;
			isReversed = false;
		}
		else if(isReversed == false && setReverse == true)
		{
			// Reverse
			bubbleFrame.transform.rotation = new Quaternion(180, 0, 0, 0);
			speechText.transform.localRotation = new Quaternion(180, 0, 0, 0);
			isReversed = true;
		}
		
	
		speechText.text = setText;
		// Counts newline-separated lines, so 6 lines yield maxLineCount 4.
		string[] lines = speechText.text.Split('\n');
		speechText.maxLineCount = (lines.Length > 4) ? 4 : lines.Length;

		float scaleX = 0.1f;
		float scaleY = 0.0f;

		if(speechText.relativeSize.x > 2.2f)
		{
			// Wider text stretches further: relativeSize.x 5 gives 5*0.42-0.9 = 1.2. At or below
			// 2.2 the default 0.1 stays.
			scaleX = speechText.relativeSize.x * 0.42f - 0.9f;
		}
		// Two lines give 0.1 + 0.6 = 0.7.
		scaleY = 0.1f + 0.3f * speechText.maxLineCount;

		if(setReverse == true)
		{
			// Two lines put the label at y 20.
			speechText.transform.localPosition = new Vector3(7.0f, 16.0f + 2 * speechText.maxLineCount, -textDepth);
		}
		else
		{
			speechText.transform.localPosition = new Vector3(7.0f, 16.0f + 2 * speechText.maxLineCount, textDepth);
		}

		ResizeBuble(scaleX, scaleY);
	}

	void ResizeBuble(float setScaleX, float setScaleY)
	{
		// With scaleX 1.2 the right pieces move to 13.3333*2.2, about 29.3.
		float adjustBubbleXsize = adjustBubbleLegth + adjustBubbleLegth * setScaleX;
		float adjustBubbleYsize = adjustBubbleLegth + adjustBubbleLegth * setScaleY;

		Transform[] bubbles = bubbleFrame.GetComponentsInChildren<Transform>();
		foreach(Transform bubble in bubbles)
		{
			switch(bubble.name)
			{
			// The bottom-left corner is the anchor and never moves.
			case "down_l":
				break;
			case "down_mid":
					bubble.transform.localScale = new Vector3(setScaleX, 1.0f, 1.0f);
					break;
			case "down_r":
					bubble.transform.localPosition = new Vector3(adjustBubbleXsize, bubble.transform.localPosition.y, bubble.transform.localPosition.z);
					break;
			case "mid_l":
					bubble.transform.localScale = new Vector3(1.0f, 1.0f, setScaleY);
					break;
			case "mid_mid":
					bubble.transform.localScale = new Vector3(setScaleX, 1.0f, setScaleY);
					break;
			case "mid_r":
					bubble.transform.localScale = new Vector3(1.0f, 1.0f, setScaleY);
					bubble.transform.localPosition = new Vector3(adjustBubbleXsize, bubble.transform.localPosition.y, bubble.transform.localPosition.z);
					break;
			case "up_l":
					bubble.transform.localPosition = new Vector3(bubble.transform.localPosition.x, adjustBubbleYsize, bubble.transform.localPosition.z);
					break;
			case "up_mid":
					bubble.transform.localScale = new Vector3(setScaleX, 1.0f, 1.0f);
					bubble.transform.localPosition = new Vector3(bubble.transform.localPosition.x, adjustBubbleYsize, bubble.transform.localPosition.z);
					break;
			case "up_r":
					bubble.transform.localPosition = new Vector3(adjustBubbleXsize, adjustBubbleYsize, bubble.transform.localPosition.z);
					break;
			}
		}
	}

	void Start()
	{
		myTrans = transform;
		bubbleFrame = myTrans.Find("speech_bubble");
		speechText = bubbleFrame.Find("DialogBox").GetComponent<UILabel>(); 
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	void OnGUI()
	{
		if(GUI.Button(new Rect(100.0f, 100.0f, 100.0f, 100.0f), "11"))
		{
			SetSpeechText(testText, false);
		}
		if(GUI.Button(new Rect(100.0f, 250.0f, 100.0f, 100.0f), "22"))
		{
			SetSpeechText(testText, true);
		}
	}
}
