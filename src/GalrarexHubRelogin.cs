using UnityEngine;
using DW;

public class GalrarexHubRelogin : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Re-authenticates first, then resets the game context and stops the background music
		// immediately.
		HubManager.Instance.HubReAuth();
		GameContext gameContext = GameContext.GetInstance;
		gameContext.ResetGameContext();
		gameContext.Audio.OffBGM(0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
