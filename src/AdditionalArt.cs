using UnityEngine;

/// <summary>
/// The art that dresses the main menu around the mansions ("Additional_Art"): a cat sits in front
/// of each theme's mansion. It shows while the theme strip is up and fades away while that
/// theme's stage doors are open.
/// </summary>
public class AdditionalArt : MonoBehaviour {
	/// <summary>
	/// One cat per theme, children named "Cat01" to "Cat04".
	/// </summary>
	private FadeSelf[] cats = new FadeSelf[4];
	
	/// <summary>
	/// fadeout true means entering the theme's stage select, so its cat fades out; false brings it
	/// back. A theme outside 1 to 4 does nothing.
	/// </summary>
	public void CatFade(int themeNum, bool fadeout) {
		if(themeNum < 1 || themeNum > 4) return;
		if(cats[themeNum - 1] == null) {
			cats[themeNum - 1] = transform.Find("Cat" + themeNum.ToString("00")).GetComponent<FadeSelf>();
		}
		cats[themeNum - 1].Fade(fadeout);
	}
}
