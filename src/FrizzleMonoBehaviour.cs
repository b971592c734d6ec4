/*
 * Base for scene scripts. Awake takes the debug window and progress view instances, adds a centred
 * header text near the top and unblocks input. Each OnGUI pass draws the subclass's OnMyGUI and
 * the debug window, greyed out while blocked, then re-enables GUI and overlays the progress view.
 */
using UnityEngine;
using C2SHub2Plugin;

public class FrizzleMonoBehaviour : MonoBehaviour {

	protected DebugWindow debugWindow;
	protected ProgressView progressView;
	public string textHeader;

	bool interfaceBlocked;

	void Awake() {

		debugWindow = DebugWindow.Instance;
		progressView = ProgressView.Instance;

		Debug.Log ("MonoBehaviour Awake() progressView : " + progressView.ToString ());

		GameObject textHeaderObject = new GameObject("textHeader");
		textHeaderObject.AddComponent(typeof(GUIText));
		GUIText textHeaderGUIText = (GUIText)textHeaderObject.GetComponent(typeof(GUIText));
		textHeaderGUIText.alignment = TextAlignment.Center;
		textHeaderGUIText.anchor = TextAnchor.MiddleCenter;
		textHeaderGUIText.transform.position = new Vector3(0.5F, 0.95f, 0);
		textHeaderGUIText.text = textHeader;

		BlockInterface (false);
	}

	protected void BlockInterface(bool _interfaceBlocked) {
		interfaceBlocked = _interfaceBlocked;
	}

	/// <summary>
	/// Scales a rect given as screen fractions to pixels in place, so x 0.5 on a 1024-wide screen
	/// becomes 512.
	/// </summary>
	public void CalculateRect(ref Rect r) {
		r.x *= Screen.width;
		r.y *= Screen.height;
		r.width *= Screen.width;
		r.height *= Screen.height;
	}

	public virtual void OnMyGUI() {
	}

	void OnGUI() {
		GUI.enabled = !interfaceBlocked;
		
		OnMyGUI ();
		
		debugWindow.DrawDebugWindow ();

		GUI.enabled = true;
		
		if (interfaceBlocked) {
			progressView.DrawProgressView ();
		}
	}
}
