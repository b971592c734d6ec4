/*
 * Spawns effect prefabs from inspector-filled arrays and puts a bomb texture onto the main
 * character's materials. The object survives scene loads, so any later scene can use it.
 */
using UnityEngine;

public class FXFactory : MonoBehaviour 
{	
	public GameObject[] RoomObjectEffects;
	public GameObject[] RoomEffects;
	public GameObject[] InGameUIEffects;
	public GameObject[] MainMenuUIEffects;
	public Material[] RoomWalls;
	public Shader[] Shaders;
	
	public Texture BombTex;		
	
	void Awake() 
	{
		DontDestroyOnLoad(this);
	}

	public GameObject CreateKeyEffect(Vector3 createPosition, int keyType, int eventMode)
	{		
		// Each key type owns three consecutive slots, one per event mode: keyType 2 with eventMode
		// 1 picks index 7.
		GameObject keyEffect = GameObject.Instantiate(RoomObjectEffects[(3 * keyType + eventMode)], createPosition, Quaternion.identity) as GameObject;
		return keyEffect;
	}
	
	public GameObject CreateExplodeToMarionetteEffect(Vector3 cretePosition)
	{	
		GameObject eff = GameObject.Instantiate(RoomObjectEffects[9] , cretePosition , Quaternion.identity) as GameObject;
		return eff;
	}

	public void SetBlackenAnn()
	{
		GameContext gameContext = GameContext.GetInstance;
			
		GameObject stageMarioneteeObj = gameContext.stage.mainCharacter.gameObject;	
		Character characters = stageMarioneteeObj.GetComponent<Character>();
			
		// Assumes renderBody and renderEye each hold at least two renderers.
		for(int i = 0; i < 2; i++)
		{
			characters.renderBody[i].material.SetTexture("_BombTex", BombTex);
			characters.renderEye[i].material.SetTexture("_BombTex", BombTex);
		}
		characters.renderFace.material.SetTexture("_BombTex", BombTex);
	}

}
