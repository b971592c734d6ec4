/*
 * Cycles a mesh's background texture through one of four theme arrays and copies each choice onto
 * a MapGoal material. Awake starts on theme 1. SetTheme swaps the array and resets to its first
 * image. The OnGUI arrow buttons step bgID with wraparound before SelectBG applies it.
 * currentThemaImage, maxImageCount and bgID are the state these methods share.
 */
using UnityEngine;

public class MapBG : MonoBehaviour {
	public MapGoal mapGoal;

	private int themaLevel = 1;
	
	public Texture[] BackgroundTheme1;
	public Texture[] BackgroundTheme2;
	public Texture[] BackgroundTheme3;
	public Texture[] BackgroundTheme4;
	
	private Texture[] currentThemaImage;
	public int bgID = 0;
	private int maxImageCount;
	
	public void SetTheme(int level)
	{
		themaLevel = level;
		switch (themaLevel) {
		case 1:
			currentThemaImage = BackgroundTheme1;
			break;
		case 2:
			currentThemaImage = BackgroundTheme2;
			break;
		case 3:
			currentThemaImage = BackgroundTheme3;
			break;
		case 4:
			currentThemaImage = BackgroundTheme4;
			break;
		// Any level other than 1 to 4 falls back to theme 1.
		default:
			currentThemaImage = BackgroundTheme1;
			break;
		}
		maxImageCount = currentThemaImage.Length;
		MeshRenderer renderer = this.gameObject.GetComponent<MeshRenderer>();
    	renderer.material.mainTexture = currentThemaImage[0];
		mapGoal.SetImage(renderer.material.mainTexture);
		bgID = 0;
	}
	
	public Texture GetImage()
	{
		return currentThemaImage[bgID];
	}
	
	public void SelectBG(int id)
	{
		MeshRenderer renderer = this.gameObject.GetComponent<MeshRenderer>();
    	renderer.material.mainTexture = currentThemaImage[id];
		mapGoal.SetImage(renderer.material.mainTexture);
	}
	
	// Use this for initialization
	void Awake () 
	{
		currentThemaImage = BackgroundTheme1;
		maxImageCount = currentThemaImage.Length;
		
		MeshRenderer renderer = this.gameObject.GetComponent<MeshRenderer>();
    	renderer.material.mainTexture = currentThemaImage[bgID];
		mapGoal.SetImage(renderer.material.mainTexture);
	}
	
	void OnGUI()
	{
		if(GUI.Button(new Rect(40, Screen.height/2 - 25, 30, 50), "◀")){
			bgID--;
			// Wraps to the last image: with 3 images, stepping left from 0 gives -1, which becomes
			// 2.
			if (bgID < 0) { bgID = maxImageCount - 1; }
			SelectBG(bgID);
		}
		
		if(GUI.Button(new Rect(Screen.width - 70, Screen.height/2 - 25, 30, 50), "▶")){
			bgID++;
			// Wraps to the first image: with 3 images, stepping right from 2 gives 3, which
			// becomes 0.
			if (bgID >= maxImageCount) { bgID = 0; }
			SelectBG(bgID);
		}
	}
}
