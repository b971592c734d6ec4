/*
 * Shows collected keys in the HUD. ResetKeyHolder hides the gold, silver and bronze icons. While
 * the game runs, Update asks the main character whether it holds key indices 0, 1 and 2, activates
 * each newly held icon once and spawns a key effect there. Once all three icons are active, the
 * character is no longer queried.
 */
using UnityEngine;

public class KeyHolder : MonoBehaviour {
	public GameObject keyGold;
	public GameObject keySilver;
	public GameObject keyBronze;

	private FXFactory _fxFactory = null;
	protected FXFactory fxFactory {
		get {
			if (_fxFactory == null) {
				GameObject o = GameObject.Find("FXFactory");
				if (o != null) {
					_fxFactory = o.GetComponent<FXFactory>();
				}
			}
			
			return _fxFactory;
		}
	}

	public void ResetKeyHolder () {
		keyGold.SetActive (false);
		keySilver.SetActive (false);
		keyBronze.SetActive (false);
	}

	// Use this for initialization
	void Start () {
		ResetKeyHolder();
	}
	
	// Update is called once per frame
	void Update () {
		GameContext context = GameContext.GetInstance;
		if (!context.isGameStart) {return;}
		
		if ( !keyGold.activeSelf || !keySilver.activeSelf || !keyBronze.activeSelf ) {
			Character character = context.stage.mainCharacter;
			
			// A missing character skips the frame, so icons catch up once the character exists.
			if ( character == null ) {return;}
			
			if ( !keyGold.activeSelf && character.IsGetKey(0) ) {
				keyGold.SetActive(true);
				fxFactory.CreateKeyEffect(keyGold.transform.position, 0, 2);
			}
			if ( !keySilver.activeSelf && character.IsGetKey(1) ) {
				keySilver.SetActive(true);
				// Each key effect spawns at its own key's position, with that key's index.
				fxFactory.CreateKeyEffect(keySilver.transform.position, 1, 2);
			}
			if ( !keyBronze.activeSelf && character.IsGetKey(2) ) {
				keyBronze.SetActive(true);
				fxFactory.CreateKeyEffect(keyBronze.transform.position, 2, 2);
			}
		}
	}
}
