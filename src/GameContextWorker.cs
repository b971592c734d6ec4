/*
 * Keeps one object alive across scene loads and drives GameContext by passing it Time.deltaTime
 * each frame. It saves the game when the app is paused outside the "Start" and "Intro" scenes, and
 * when the app quits. It also holds an F12 screenshot routine that numbers files after the highest
 * existing one, and function-key handlers that unlock, lock or reset save data through
 * SaveDataManager or open trophies.
 */
using UnityEngine;

public class GameContextWorker : MonoBehaviour
{

	// Use this for initialization
	void Awake()	//게임 실행 시 무조건 실행 딱 1회
	{
		// DontDestroyOnLoad keeps this component through Application.LoadLevel, so GameContext
		// keeps getting Update ticks and save hooks in every scene.
		DontDestroyOnLoad(this);
	}

	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		GameContext instance = GameContext.GetInstance;
		instance.Update(Time.deltaTime);
	}
	
	void OnGUI()
	{
		GUI.Box(new Rect(0, 0, 1, 1),string.Empty);
	}
	
	void OnApplicationPause(bool pause)
	{
		// No save happens in the "Start" or "Intro" scenes, and only pause == true saves; resuming
		// does nothing.
		if (Application.loadedLevelName != "Start" && Application.loadedLevelName != "Intro") {
			GameContext gc = GameContext.GetInstance;
			if (pause == true) {
				gc.GameSave();
			}
		}
	}
	
	void OnApplicationQuit()
	{
		GameContext gc = GameContext.GetInstance;
		gc.GameSave();
	}

	void ScreenShot()
	{
		if(Input.GetKeyDown(KeyCode.F12))
		{
			 string fileDirPath = "Data/ScreenShot/";	
			if(!System.IO.Directory.Exists(fileDirPath))
			{
				System.IO.Directory.CreateDirectory(fileDirPath);
			}
			 // The next number is found by scanning existing PNGs: each path is cut at its first
			 // "." and the first 34 characters are dropped. "Data/ScreenShot/" (16) plus
			 // "Rooms2_ScreenShot_" (18) is 34, so "Data/ScreenShot/Rooms2_ScreenShot_7.png"
			 // yields "7" when the path keeps that prefix.
			 string[] files= System.IO.Directory.GetFiles(fileDirPath,"*.png");
			 string[] parseFile= null;
			 string[] split  = {"."}; 
			int fileEndValue = 0;
			for(int ii=0;ii<files.Length;ii++)				
			{					
				parseFile= files[ii].Split(split, System.StringSplitOptions.None );						
				if(parseFile[0].Length>34)						
				{
					System.Text.StringBuilder StrTemp=new System.Text.StringBuilder();
					StrTemp.Append(parseFile[0]);
					StrTemp.Remove(0,34);
					int resultF=0;
					// Names whose remainder does not parse as an int are ignored, so stray PNGs do
					// not affect numbering.
					if(int.TryParse( StrTemp.ToString().Trim(),out resultF))
					{
						if(fileEndValue<resultF)
						{
							fileEndValue=resultF;
						}
					}
				}							
			}
			// With no numbered files fileEndValue stays 0, so the first capture is
			// Rooms2_ScreenShot_1.png; otherwise it is the highest found plus one.
			fileEndValue++;				
			string screenFileName = "Rooms2_ScreenShot_" +fileEndValue.ToString() + ".png";
			Debug.Log("ScreentShot " + screenFileName);
			Application.CaptureScreenshot(fileDirPath +screenFileName);
		}
	}
	
	void CheatKey()
	{
		// Each key is tested separately, so several of these save-data actions can run in the same
		// frame.
		if(Input.GetKeyDown(KeyCode.F1))
		{
			SaveDataManager manager = SaveDataManager.GetInstance;
			
			manager.UnLockAllData();
		}
		
		if(Input.GetKeyDown(KeyCode.F2))
		{
			SaveDataManager manager = SaveDataManager.GetInstance;
			
			manager.LockAllData();
		}
		
		if(Input.GetKeyDown(KeyCode.F3))
		{
			SaveDataManager manager = SaveDataManager.GetInstance;
			
			manager.ResetAllData();
		}
		if(Input.GetKeyDown(KeyCode.F6))
		{
			SaveDataManager manager = SaveDataManager.GetInstance;
			manager.OpenTrophy();
		}
	}
}
