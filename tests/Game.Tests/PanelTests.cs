/*
 * Both tests reset EngineHost first and build only what they use: a root with two child panels for
 * UIPanelManager, and a temporary persistentDataPath for DataIO_File.
 */
using UnityEngine;
using Xunit;

// A rule of src/ that runs on the stand-ins alone: UIPanelManager shows one panel and hides its siblings.
public class PanelTests
{
	[Fact]
	public void OnlyActiveShowsOnePanelAndHidesTheOthers()
	{
		EngineHost.Reset();
		var root = new GameObject("Panels");
		var a = new GameObject("TitlePanel"); a.transform.parent = root.transform;
		var b = new GameObject("SettingPanel"); b.transform.parent = root.transform;
		b.SetActive(false);
		var manager = root.AddComponent<UIPanelManager>();

		manager.ActivateUiPanel("SettingPanel", false, true);
		Assert.True(b.activeSelf);
		Assert.False(a.activeSelf);

		// An unknown name only logs its name; the panel already shown stays active.
		manager.SetActiveUiPanel("NoSuchPanel", true);
		Assert.Contains(EngineHost.Log, l => l.Contains("NoSuchPanel"));
		Assert.True(b.activeSelf);
	}

	[Fact]
	public void DataFileSavesAndLoadsAStringAndAMissingFileReadsNull()
	{
		EngineHost.Reset();
		Application.platform = RuntimePlatform.Android;
		// A fresh temporary directory means no file for "Nothing" exists yet, so Load returns
		// null. The saved text, newline included, comes back unchanged.
		Application.persistentDataPath = System.IO.Directory.CreateTempSubdirectory().FullName;
		var io = new DataIO_File();
		Assert.Null(io.Load("Nothing"));
		Assert.True(io.Save("Some", "line1\nline2"));
		Assert.Equal("line1\nline2", io.Load("Some"));
	}
}
