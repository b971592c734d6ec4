/*
 * Initializes the game context and loads the ObjectFactory scene additively. Only after that load
 * finishes does it replace everything with Intro.
 */
using UnityEngine;
using System.Collections;

public class StartScene : MonoBehaviour 
{
	void Awake()
	{			
		GameContext gameContext = GameContext.GetInstance;
		gameContext.InitGameContext();
	}
	
	IEnumerator Start()
	{		
		AsyncOperation async = Application.LoadLevelAdditiveAsync("ObjectFactory");		
		while(!async.isDone)
		{
			yield return async.progress;	
		}
		
		async = Application.LoadLevelAsync("Intro");
		while(!async.isDone)
		{
			yield return async.progress;	
		}
		yield return 0;
	}
}
