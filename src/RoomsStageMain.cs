/*
 * Awake creates the stage in GameContext from ThemeLevel and stageLevel and loads its data;
 * quitting or destroying tears down the stage's objects and nulls it, and the null check stops the
 * second of these from repeating the teardown.
 */
using UnityEngine;

public class RoomsStageMain : MonoBehaviour 
{
	public RoomsStageMain(){ }

	void Awake () 
	{
		GameContext context = GameContext.GetInstance;

		//データベースにステージを作る
		context.stage = new GameField(context.ThemeLevel, context.stageLevel);


		//生成したステージにゲームデータを食わせる
		context.stage.SetGameData();
	
	}

	void OnApplicationQuit()
	{
		GameContext context = GameContext.GetInstance;

		if(context.stage != null)
		{
			context.stage.DestoryObjectInStage ();
			context.stage = null;
		}
	}

	void OnLevelWasLoaded(int level)
	{

	}

	void OnDestroy()
	{
		GameContext context = GameContext.GetInstance;
		
		if(context.stage != null)
		{
			context.stage.DestoryObjectInStage ();
			context.stage = null;
		}

	}



}
