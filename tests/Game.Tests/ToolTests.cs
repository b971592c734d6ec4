using System.Linq;
using Scaleform.GFx;
using UnityEngine;
using Xunit;

// Issue 9: tutorials, story cut scenes, the map tool and the debug screens.
public class ToolTests
{
	static GameContext NewGame()
	{
		GameHost.NewGame();
		Natives.Install();
		GameContext gc = GameContext.GetInstance;
		gc.InitGameContext();
		return gc;
	}

	[Fact]
	public void StoryCutScenePlaysTheMarionettePageTurnsOnSwipesAndLoadsLoadingAtTheEnd()
	{
		GameContext gc = NewGame();
		gc.ThemeLevel = 2;
		gc.stageLevel = 22;
		var camera = new GameObject("ScaleformCamera").AddComponent<ScaleformCamera>();
		new GameObject("StoryCutScene").AddComponent<StoryCutScene>();
		EngineHost.Frame();
		var movie = (StoryMovie)camera.GetSFManager().SFMovieList.Single();
		Assert.Equal("theme02_Marionette.swf", movie.MovieName);

		// Flash registers its names: the language and the page, and the root that takes the swipes.
		var names = new Value();
		var root = new Value();
		movie.OnRegisterLocalNameCallback(names, root);
		Assert.Equal(2, names.Members["Lang"]);
		Assert.Equal(2, names.Members["page"]);

		Input.SetTouches(new Touch(new Vector2(400, 100), TouchPhase.Began));
		EngineHost.Frame();
		Input.SetTouches(new Touch(new Vector2(200, 100), TouchPhase.Ended));
		EngineHost.Frame();
		Input.SetTouches(new Touch(new Vector2(100, 100), TouchPhase.Began));
		EngineHost.Frame();
		Input.SetTouches(new Touch(new Vector2(105, 100), TouchPhase.Ended));
		EngineHost.Frame();
		Assert.Equal(new[] { "onEventNext" }, root.Invoked);

		movie.EndFrame();
		EngineHost.Frame();
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Empty(camera.GetSFManager().SFMovieList);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void MapSelectLaunchesTheChosenThemeSceneAtTheChosenStage()
	{
		GameContext gc = NewGame();
		new GameObject("MapSelect").AddComponent<MapSelect>();
		GUI.Press("Theme3");
		EngineHost.Frame();
		GUI.Press("7");
		EngineHost.RunFrames(2);
		Assert.Equal("theme03", Application.loadedLevelName);
		Assert.Equal(3, gc.ThemeLevel);
		Assert.Equal(7, gc.stageLevel);
	}

	[Fact]
	public void RequestScreenSendsItsRequestToTheHubAndShowsTheAnswer()
	{
		NewGame();
		DebugWindow.debugString = string.Empty;
		for (int i = 1; i <= 9; i++)
			EngineHost.RegisterAsset("progress_" + i, new Texture2D(8, 8));
		new GameObject("DebugWindow").AddComponent<DebugWindow>();
		new GameObject("ProgressView").AddComponent<ProgressView>();
		new GameObject("Request").AddComponent<Request>();
		EngineHost.Frame();

		GUI.Press("My Info");
		EngineHost.Frame();
		GUI.Press("Request");
		EngineHost.RunFrames(3);
		Assert.Contains("[C2SHub] AsyncRequest user/me ", EngineHost.Log);
		Assert.Contains("error_code", DebugWindow.debugString);

		GUI.Press("Back");
		EngineHost.RunFrames(2);
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}
}
