using UnityEngine; 
using System.Collections;
using Scaleform;

public class ScaleformCamera : SFCamera
{
	/// <summary>
	/// FMOD native library is loaded before the Scaleform manager is created.
	/// </summary>
	public override void Awake()
	{
		LoadFMOD();
		
		SFMgr = new SFManager(InitParams);
	}
	
	public IEnumerator Start()
	{					
	    // Kept across scenes, so Intro and StoryCutScene can find it by name "ScaleformCamera".
	    DontDestroyOnLoad(gameObject);      

		SFMgr.Init();
		InitParams.Print();

		// Flush any GL errors that could have been left around by the Scaleform initialization. 
        UnityRenderEvent(0);
		
		GL.InvalidateState ();
		
		yield return StartCoroutine("CallPluginAtEndOfFrames");
	}
	
	/// <summary>
	/// Order matters: queued commands first, then update, then advance by the frame time.
	/// </summary>
	public override void Update()
	{
		// If there are commands which need to be executed immediately,
		// ProcessCommands will execute them right away and won't queue for
		// later execution.
		if (SFMgr != null)
		{
			SFMgr.ProcessCommands();
			SFMgr.Update();
			SFMgr.Advance(Time.deltaTime);
		}
	}

	public void LoadFMOD()
	{
		AndroidJavaClass FMODUnityObject = new AndroidJavaClass("com.Autodesk.HelloWorldDemo.FMODSample");
		FMODUnityObject.CallStatic("Loadfmodex");
	}
}
