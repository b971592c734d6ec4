using UnityEngine;

/// <summary>
/// Map-test preview of a speech bubble, under "Lamp_bubble" or "Anne_bubble" in the MapTest scene.
/// MapTestHandle's Confirm puts the line typed for this bubble into its label and refits the
/// nine-slice bubble to it, the way InterBubble fits its own; the language button swaps the label
/// font between Korean and English.
/// </summary>
public class BubbleLineTest : MonoBehaviour
{
	const float OFFSET_WIDTH = 26.66666f;
	const float OFFSET_HEIGHT = 26.666668f;
	const float OFFSET_BASIC = 13.3333f;
	// Height of the middle pieces for 1 to 4 lines.
	readonly float[] lineHeights = new float[] { 0.1f, 0.3f, 0.58f, 0.98f };

	UILabel label;
	MapTestHandle handle;

	void Awake()
	{
		label = GetComponentInChildren<UILabel>();
		handle = GameObject.Find("MapTestHandle").GetComponent<MapTestHandle>();
	}

	/// <summary>
	/// Lines are split where the text holds a written "\n", as in the dialog file; at most 4 are
	/// shown. The width follows the label's size and is capped at 2.6 basic units.
	/// </summary>
	public void ResizeBubble()
	{
		label.text = transform.root.name == "Lamp_bubble" ? handle.stringToLamp : handle.stringToAnne;
		label.maxLineCount = System.Math.Min(label.text.Split(new string[] { "\\n" }, System.StringSplitOptions.None).Length, 4);

		float width = System.Math.Min(label.relativeSize.x * label.font.size / 140.0f, 2.6f);
		float height = lineHeights[label.maxLineCount - 1];
		float moveX = OFFSET_BASIC * width - OFFSET_BASIC;
		float moveY = OFFSET_BASIC * height - OFFSET_BASIC;

		foreach (Transform piece in GetComponentsInChildren<Transform>())
		{
			Vector3 pos = piece.localPosition;
			switch(piece.name)
			{
			case "down_mid":
				piece.localScale = new Vector3(width, 1, 1);
				break;
			case "down_r":
				piece.localPosition = new Vector3(OFFSET_WIDTH + moveX, pos.y, pos.z);
				break;
			case "mid_l":
				piece.localScale = new Vector3(1, 1, height);
				break;
			case "mid_mid":
				piece.localScale = new Vector3(width, 1, height);
				break;
			case "mid_r":
				piece.localPosition = new Vector3(OFFSET_WIDTH + moveX, pos.y, pos.z);
				piece.localScale = new Vector3(1, 1, height);
				break;
			case "up_l":
				piece.localPosition = new Vector3(pos.x, OFFSET_HEIGHT + moveY, pos.z);
				break;
			case "up_mid":
				piece.localPosition = new Vector3(pos.x, OFFSET_HEIGHT + moveY, pos.z);
				piece.localScale = new Vector3(width, 1, 1);
				break;
			case "up_r":
				piece.localPosition = new Vector3(OFFSET_WIDTH + moveX, OFFSET_HEIGHT + moveY, pos.z);
				break;
			}
		}
	}

	public void SetKoreanFont()
	{
		SetFont("Languages/font_Korean");
	}

	public void SetEnglishFont()
	{
		SetFont("Languages/font_English");
	}

	void SetFont(string path)
	{
		label.font = (Resources.Load(path) as GameObject).GetComponent<UIFont>();
	}
}
