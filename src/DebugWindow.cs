/*
 * Keeps one on-screen log panel that persists across scenes. Text builds up in the static
 * debugString through PushDebugMessage or SetDebugMessage, and DrawDebugWindow renders it with
 * IMGUI inside a scroll view in the lower part of the screen. Awake keeps only the first instance
 * alive across scene loads and builds the black background texture that DrawDebugWindow puts into
 * its box style. DrawDebugWindow uses GUI calls, so it has to be called during an OnGUI pass.
 */
using UnityEngine;


public class DebugWindow : MonoBehaviour
{
	#region Private Variable
	private static DebugWindow _instance = null;
	#endregion

	#region Static Variable
	public static string debugString;
	#endregion
	
	#region Private Member Reference	
	private GUIStyle debugWindowGUIStyle;
	private Texture2D texture;
	private Rect debugWindowRect;
	private Vector2 scrollViewPosition = new Vector2(0, 0);
	#endregion

	#region Properties
	public static DebugWindow Instance
	{
		get
		{
			if (_instance == null) 
			{
				// Returns null when no DebugWindow exists in the loaded scenes; Awake normally
				// sets _instance before this lookup is needed.
				_instance = FindObjectOfType(typeof(DebugWindow)) as DebugWindow;
			}
			
			return _instance;
		}
	}
		

	#endregion

	#region Public Methods
	public void PushDebugMessage(string debugMessage)
	{
		// Prepends, so the newest message appears on the top line. On the first push debugString
		// is null, and string concatenation treats it as empty.
		debugString = debugMessage + "\n" + debugString;
	}
	
	
	
	public void SetDebugMessage(string debugMessage)
	{
		debugString = debugMessage;
	}
	
	public void DrawDebugWindow()
	{
		// Calculate Size
		debugWindowGUIStyle = new GUIStyle(GUI.skin.box);
		debugWindowGUIStyle.fontSize = 20;
		debugWindowGUIStyle.alignment = TextAnchor.UpperLeft;
		debugWindowGUIStyle.stretchWidth = false;
		debugWindowGUIStyle.normal.background = texture;
		Vector2 debugTextSize = debugWindowGUIStyle.CalcSize(new GUIContent(debugString));
		
		// The content rect is at least 80% of the screen wide and 30% high. On a 1000x500 screen,
		// text measuring 300x50 gives an 800x150 content rect inside an 850x150 viewport, so
		// scrolling appears only once the text outgrows that size.
		if(debugTextSize.x < Screen.width * 0.8f)
			debugTextSize.x = Screen.width * 0.8f;
		
		if(debugTextSize.y < Screen.height * 0.3f)
			debugTextSize.y = Screen.height * 0.3f;
		
		
		Rect menuItemRect = new Rect(0, 0, debugTextSize.x, debugTextSize.y);
		scrollViewPosition = GUI.BeginScrollView(new Rect(Screen.width * 0.1f, Screen.height * 0.6f, Screen.width * 0.85f, Screen.height * 0.3f), scrollViewPosition, menuItemRect);
		
		// Display text
		GUI.Box(menuItemRect, debugString, debugWindowGUIStyle);
		GUI.EndScrollView();
	}
	
	#endregion

	#region Unity Callback Methods
	private void Awake()
	{
		// Setup Dontdestroy, check duplication.
		if (_instance == null) 
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		} 
		else if (_instance != this)
		{
			// Destroy(this) removes only this duplicate component; its GameObject stays.
			Destroy(this);
			return;
		}
		
		// Setup Background Texture
		texture = new Texture2D((int)(Screen.width * 0.8f), (int)(Screen.height * 0.3f));
		for (int y = 0; y < texture.height; ++y)
		{
			for (int x = 0; x < texture.width; ++x)
			{
				texture.SetPixel(x, y, Color.black);
			}
		}
		texture.Apply();
	}
	#endregion
}
