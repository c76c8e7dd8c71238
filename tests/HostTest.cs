using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a new world, as a fresh install, with the example's scenes registered and
/// the log captured.
/// </summary>
public abstract class HostTest {
	protected readonly StringWriter log = new StringWriter();

	protected HostTest(){
		Host.Reset();
		Scenes.Register();
		PlayerPrefs.DeleteAll();
		System.Console.SetOut(log);
	}

	protected int Count(string text){ return Regex.Matches(log.ToString(), Regex.Escape(text)).Count; }

	protected static void Load(string scene){
		Application.LoadLevel(scene);
		Host.Frame();
	}

	// The game's first scene: PluginManager starts on the frame after it loads.
	protected static void Boot(){
		Load("Boot");
		Host.Frame();
	}

	protected static MainMenuControl Menu(int levelProgress = 1, int lastLoadedChapter = -1){
		Boot();
		PlayerPrefs.SetInt("LevelProgress", levelProgress);
		PlayerPrefs.SetInt("LastLoadedChapter", lastLoadedChapter);
		Load("MainMenu");
		Host.Run(1);
		return Scenes.menu;
	}

	// From the first chapter's loading screen into the Game scene; returns the kept aircraft.
	protected static AircraftController ToGame(){
		Boot();
		Load(Scenes.ChapterName(0));
		Host.Run(0.6f);
		Assert.Equal("Game", Application.loadedLevelName);
		return AircraftController.controller;
	}
}
