using UnityEngine;

/// <summary>
/// Starts the game on the console host: boots, opens the menu, starts level 1 of chapter 1 as a
/// player's click would, and flies the mission, since the flight model is not part of these files.
/// </summary>
public static class Program {
	public static int Main(){
		Scenes.Register();
		Application.LoadLevel("Boot");
		Host.Frame();
		Application.LoadLevel("MainMenu");
		Host.Run(1);
		Debug.Log("Menu open on chapter "+Scenes.menu.chapterText.text);

		Debug.Log("Player starts level 1 of chapter 1");
		Scenes.menu.LevelButtonClick("1","1");
		Host.Frame();
		Debug.Log("Loading screen shows the "+(Scenes.loadWorld.firstTimeText.enabled ? "first-time text" : "loading text"));
		for(int n=0;n<500 && Application.loadedLevelName!="Game";n++) Host.Frame();

		CheckPoint[] mission=Scenes.levelData.checkPoints;
		Transform aircraft=AircraftController.controller.thisTransform;
		int fired=0;
		for(float flown=0;fired<mission.Length && flown<60;flown+=Host.step){
			aircraft.position+=new Vector3(0,5,40)*Host.step;
			Host.Frame();
			for(;fired<mission.Length && mission[fired].checkPointTriggered;fired++)
				Debug.Log("Checkpoint fired: "+mission[fired].notificationMessage);
		}
		Debug.Log(fired==mission.Length ? "Mission complete" : "Mission not complete");
		return 0;
	}
}
