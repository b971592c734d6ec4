/*
 * Runs a playable test stage built from a MapTemplate chosen by theme, stage and type. The
 * constructor loads the template, sets the render-texture camera from the template's background
 * image and finds the scene's MapTestHandle. Each Update either opens that handle's menu once the
 * main character has exited or died, or, while GameContext.isGameStart is set, runs stage events
 * and the input handler.
 */
using UnityEngine;

public class MapTestField : Stage
{

	private MapTestHandle stageHandle;

	public MapTestField(int theme, int stage, int type = 1)
	{
		this.mapTemplate = new MapTemplate(theme, stage, type);
		this.mapTemplate.LoadStage();
		GameContext context = GameContext.GetInstance;
		this.SetRederTextureCamera(context.ThemeLevel, this.mapTemplate.backGrooundImageID);
		this.stageHandle = GameObject.Find("MapTestHandle").GetComponent<MapTestHandle>();
	}

	public void RestartStage()
	{
		// Stage objects are destroyed before the rooms are rebuilt, and isGameStart is cleared so
		// Update skips events and input until it is set true again.
		this.DestoryObjectInStage();
		GameContext context = GameContext.GetInstance;	
		MapTestField mapTestField = context.stage as MapTestField;
		mapTestField.SetRoomsData();
		context.isGameStart = false;
	}

	public void SetRoomsData()
	{
		this.CreateRooms();
	}

	public bool IsStageClear()
	{
		if (mainCharacter.State != CharacterState.Exit)
		{
			return false;
		}
		return true;
	}

	public bool IsStageOver()
	{
		if (mainCharacter.State != CharacterState.Dead)
		{
			return false;
		}
		return true;
	}

	public bool IsStagePlay()
	{
		GameContext context = GameContext.GetInstance;
		if (!context.isGameStart)
		{
			return false;
		}
		return true;
	}
		
	public override void Update(float delta)
	{
		// Clear and over are checked first, so a finished stage only raises the menu (which pauses
		// time through MENU_ONOFF) and never runs events or input.
		if (this.IsStageClear() || this.IsStageOver())
		{
			stageHandle.MENU_ONOFF = true;
		}
		else if (this.IsStagePlay())
		{
			this.EventInStage();
			HandleInput.Invoke();
		}
	}
}
