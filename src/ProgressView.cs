/*
 * Persistent singleton that loads nine frames, progress_1 to progress_9, from Resources in Awake.
 * When asked, it draws one frame as a centred 72-pixel square, picked from the current millisecond
 * so the frames cycle about once a second.
 */
using UnityEngine;

public class ProgressView : MonoBehaviour {
	
	static ProgressView _instance = null;

	public static ProgressView Instance {
		get {
			if( _instance == null ) {
				_instance = FindObjectOfType( typeof (ProgressView) ) as ProgressView;
			}
			return _instance;
		}
	}

	Texture2D[] progressViewTexture;

	int textureIndex;

	public void start() {
	}

	public void DrawProgressView() {

		int now = System.DateTime.Now.Millisecond;

		int fps = 9;

		int num = 1000;
		// num becomes 999, giving each frame 111 ms; at 500 ms the index is 500 / 111 = 4.
		num = num / fps * fps;
		textureIndex = (now % num) / (num / fps);

		GUI.DrawTexture(new Rect(Screen.width / 2 - 36, Screen.height / 2 - 36, 72, 72), progressViewTexture[textureIndex]);
	}

	void Awake () {
		if( _instance == null ) {
			_instance = this;
			DontDestroyOnLoad(gameObject);
		} else if( _instance != this ) {
			Destroy( this );
		}

		textureIndex = 0;

		progressViewTexture = new Texture2D[9];
		for( int i = 0; i < 9; i++ ) {
			string name = "progress_" + (i+1).ToString();
			progressViewTexture[i] = (Texture2D)Resources.Load(name);
		}
	}
}
