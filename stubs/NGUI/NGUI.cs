// Stand-in for NGUI, the UI kit: its widgets and helpers as plain components that keep the values
// the game sets (nothing is drawn). UILabel, UISprite and UITexture derive from UIWidget as in NGUI.
// UILabel.relativeSize is measured from the text: width = longest line in characters / 2 (a glyph
// taken as half the font size wide), height = number of lines (at most maxLineCount when set).
// UICamera.mainCamera is the Camera beside the first live UICamera.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { Left, Center, Right }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public Material material;
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public UIFont font;
	public int maxLineCount;

	public Vector2 relativeSize
	{
		get
		{
			string[] lines = (text ?? string.Empty).Split('\n');
			int count = maxLineCount > 0 && lines.Length > maxLineCount ? maxLineCount : lines.Length;
			int longest = 0;
			for (int i = 0; i < count; i++)
				longest = lines[i].Length > longest ? lines[i].Length : longest;
			return new Vector2(longest * 0.5f, count);
		}
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
}

public class UIFont : MonoBehaviour
{
	/// <summary>Glyph height in pixels.</summary>
	public int size;
}

public class UIImageButton : MonoBehaviour
{
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

public class UICamera : MonoBehaviour
{
	public static Camera mainCamera
	{
		get
		{
			UICamera uiCamera = Object.FindObjectOfType(typeof(UICamera)) as UICamera;
			return uiCamera != null ? uiCamera.GetComponent<Camera>() : null;
		}
	}
}
