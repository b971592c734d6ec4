/*
 * Runs the loading screen: Awake turns the background music off, then Start, as a coroutine, frees
 * memory and loads whichever scene the static nextLoadScene names. nextLoadScene is read once when
 * Start begins, so it has to be set before this scene starts. preLoadScene keeps the previous
 * target across scene loads, so a MAINMENU load does extra work depending on where it came from.
 * For INGAME and TUTORIAL, the main camera and this object are carried across the load and
 * destroyed once both scenes have finished loading.
 */
using UnityEngine;
using System.Collections;

public class LoadingSceneAni : MonoBehaviour {
	public enum LoadScene {INTRO, MAINMENU, INGAME, TUTORIAL};
	public static LoadScene nextLoadScene = LoadScene.MAINMENU;
	
	/// <summary>
	/// Static, so it survives scene changes; before any assignment it holds the enum's first value,
	/// INTRO, so the first MAINMENU load takes the INTRO branch.
	/// </summary>
	private static LoadScene preLoadScene;

	void Awake () {
		GameContext gc = GameContext.GetInstance;
		gc.Audio.OffBGM(0f);
	}
	
	// Use this for initialization
	public IEnumerator Start () {
		System.GC.Collect ();
		Resources.UnloadUnusedAssets ();
		switch(nextLoadScene) {
		case LoadScene.MAINMENU :
			if(preLoadScene == LoadScene.INTRO) {
				AsyncOperation fao = Application.LoadLevelAdditiveAsync("Factories");
				while(!fao.isDone) {
					yield return fao.progress;
				}
				// Looked up only after the additive Factories load reports isDone, since Find sees
				// only objects present in the loaded scenes.
				GameObject gmsmanager = GameObject.Find("GMSManager");
				gmsmanager.GetComponent<GMSManager>().TryInitDatas();
			} else if(preLoadScene == LoadScene.INGAME) {
				GameContext mgc = GameContext.GetInstance;
				if(mgc.IsNetWorkReachable()) {
					mgc.stageRanking.ReloadServer();
				}
			}
			
			AsyncOperation mao = Application.LoadLevelAsync("MainMenu_working");
			while(!mao.isDone) {
				yield return mao.progress;
			}
			break;
		case LoadScene.INGAME :
			GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera").gameObject;
			// LoadLevelAsync replaces the current scene, so without these two calls the camera
			// would vanish mid-load and this object, which runs the coroutine, would be destroyed
			// before the second load finishes.
			DontDestroyOnLoad(mainCamera);
			DontDestroyOnLoad(this.gameObject);
			
			GameContext gc = GameContext.GetInstance;
			// The theme scene name pads the level to two digits, so ThemeLevel 3 gives "theme03";
			// GamePlay is added on top of it.
			AsyncOperation ao1 = Application.LoadLevelAsync("theme" + (gc.ThemeLevel.ToString("00")));
			AsyncOperation ao2 = Application.LoadLevelAdditiveAsync("GamePlay");	
			while(!ao1.isDone) {
				yield return ao1.progress;
			}
			while(!ao2.isDone) {
				yield return ao2.progress;
			}
			
			// Both loads are complete here, so the carried-over camera and this loader are removed
			// immediately rather than at end of frame.
			DestroyImmediate(mainCamera);
			DestroyImmediate(this.gameObject);
			
			mainCamera = null;
			break;
		case LoadScene.TUTORIAL :
			GameObject mainCamera2 = GameObject.FindGameObjectWithTag("MainCamera").gameObject;
			DontDestroyOnLoad(mainCamera2);
			DontDestroyOnLoad(this.gameObject);
			
			AsyncOperation	tao1 = Application.LoadLevelAsync("theme01");
			AsyncOperation	tao2 = Application.LoadLevelAdditiveAsync("Tutorial");
			while(!tao1.isDone) {
				yield return tao1.progress;
			}
			while(!tao2.isDone) {
				yield return tao2.progress;
			}
			
			DestroyImmediate(mainCamera2);
			DestroyImmediate(this.gameObject);
			
			mainCamera2 = null;
			break;
		}
		// Recorded after the switch so the next MAINMENU load can tell whether it follows INTRO or
		// INGAME.
		preLoadScene = nextLoadScene;
	}
}
