/*
 * Once in Awake, sets the tint of the UILabel on the same object from a preset or custom color,
 * applies a fixed x/y scale, then removes this component.
 */
using UnityEngine;

public class ColoredFont : MonoBehaviour {
	
	public enum FONTCOLOR {
		WHITE,
		RED,
		GREEN,
		YELLOW,
		RANKING_MAIN,
		CUSTOM
	}
	
	public FONTCOLOR colorState;
	public Color customColor = Color.white;
	
	
	public float fontSizeX = 10.0f;
	public float fontSizeY = 10.0f;
	
	private Vector3 fontSize = Vector3.one;
	void Awake() {
		UILabel thisLabel = this.GetComponent<UILabel>();
		
		switch(colorState) {
		case FONTCOLOR.WHITE:
			thisLabel.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			break;
		case FONTCOLOR.YELLOW:
			// Channels are 0–255 values divided by 255 into Unity's 0–1 range, e.g. 195/255 ≈
			// 0.765.
			thisLabel.color = new Color(195.0f/255.0f, 155.0f/255.0f, 104.0f/255.0f, 1.0f);
			break;
		case FONTCOLOR.GREEN:
			thisLabel.color = new Color(48.0f/255.0f, 59.0f/255.0f, 59.0f/255.0f, 1.0f);
			break;
		case FONTCOLOR.RED:
			thisLabel.color = new Color(77.0f/255.0f, 31.0f/255.0f, 31.0f/255.0f, 1.0f);
			break;
		case FONTCOLOR.RANKING_MAIN:
			thisLabel.color = new Color(239.0f/255.0f, 226.0f/255.0f, 197.0f/255.0f, 1.0f);
			break;
		case FONTCOLOR.CUSTOM:
			thisLabel.color = customColor;
			break;
		}
		
		
		// z is kept from the current scale, and only x and y take the configured sizes.
		fontSize = new Vector3(fontSizeX, fontSizeY, this.transform.localScale.z);
		this.transform.localScale = fontSize;
		
		// Removes only this component, so the color and scale already applied stay on the object.
		DestroyImmediate(this);
	}
}
