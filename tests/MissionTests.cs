/*
 * Exercises the chapter loading screen, the aircraft's altitude, speed and surface readings, and
 * every checkpoint type by setting the aircraft's transform directly and advancing frames. Most
 * tests start from ToGame, with the aircraft on the runway of the Game scene; FlyTo spreads a move
 * over 50 frames to give the checkpoints a steady speed to read.
 */
using UnityEngine;
using Xunit;

public class MissionTests : HostTest {
	[Fact]
	public void LoadingScreenShowsTheFirstTimeTextOnceThenLoadsTheGameWithTheAircraft(){
		Boot();
		Load(Scenes.ChapterName(0));
		Assert.True(Scenes.loadWorld.firstTimeText.enabled);
		Assert.False(Scenes.loadWorld.loadingText.enabled);
		// The loading screen clears the first-play flag once it has shown the first-time text, so
		// a second load shows the loading text instead.
		Assert.False(PluginManager.manager.playingForTheFirstTime);
		Host.Frame();
		Assert.Equal(-612, AircraftController.controller.thisTransform.position.z);
		Host.Run(0.4f);
		Assert.Equal(Scenes.ChapterName(0), Application.loadedLevelName);
		Host.Run(2);
		// The aircraft created under the loading screen survives into Game, which loads just once.
		Assert.Equal(1, Count("Loaded scene Game"));
		Assert.True(AircraftController.controller);

		Load(Scenes.ChapterName(0));
		Assert.True(Scenes.loadWorld.loadingText.enabled);
		Assert.False(Scenes.loadWorld.firstTimeText.enabled);
	}

	[Theory]
	[InlineData(1440, 0.22f, 1)]
	[InlineData(2560, 0, 2.370f)]
	public void LoadingBackgroundFitsTheScreen(int width, float x, float scale){
		Screen.width = width;
		Load(Scenes.ChapterName(0));
		Host.Frame();
		Transform background = Scenes.loadWorld.backGroundImage;
		Assert.Equal(x, background.localPosition.x, 3);
		Assert.Equal(scale, background.localScale.x, 3);
	}

	[Fact]
	public void AircraftMeasuresAltitudeSpeedAndTheSurfaceUnderIt(){
		AircraftController aircraft = ToGame();
		Transform t = aircraft.thisTransform;
		Host.Frame();
		// 3.281 ft is the 1 m the aircraft stands above the runway; 328.08 ft below is 100 m.
		Assert.Equal(3.281f, aircraft.altitudeInFts, 3);
		Assert.Equal(0, aircraft.speedInKnts, 3);
		Assert.Equal("Runway", aircraft.contactSurface.gameObject.name);
		Assert.Null(aircraft.waterContactSurface);

		t.position += new Vector3(0, 0, 1);
		Host.Frame();
		// 97.19 knots is 50 m/s: one metre covered in a 0.02 s frame.
		Assert.Equal(97.19f, aircraft.speedInKnts, 2);

		GameObject lake = new GameObject("Lake");
		// Layer 4 is Unity's Water layer: over it the aircraft reports water contact instead of
		// ground, and at 100 m up it reports neither.
		lake.layer = 4;
		lake.transform.position = new Vector3(0, 0, 500);
		lake.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		t.position = new Vector3(0, 1, 500);
		Host.Frame();
		Assert.Same(lake.transform, aircraft.waterContactSurface);
		Assert.Null(aircraft.contactSurface);
		t.position = new Vector3(0, 100, 500);
		Host.Frame();
		Assert.Null(aircraft.waterContactSurface);
		Assert.Equal(328.08f, aircraft.altitudeInFts, 2);
	}

	/// <summary>
	/// Moves in 50 equal steps of one frame each, so the speed is the distance over 50 frames;
	/// flying to the point already reached gives speed 0.
	/// </summary>
	static void FlyTo(float y, float z){
		Transform t = AircraftController.controller.thisTransform;
		Vector3 from = t.position;
		for(int i = 1; i <= 50; i++){
			t.position = from + (new Vector3(0, y, z) - from) * (i / 50f);
			Host.Frame();
		}
	}

	// The mission's first checkpoint, at (0, 0, -612), as each type: set once the aircraft stands at
	// (y1, z0), quiet through the flight to (y1, z1), fired once by the flight to (y2, z2); the next
	// checkpoint, made code controlled, is armed by it.
	[Theory]
	[InlineData(CheckPoint.CheckPointType.DistanceEnter, 100, 1, -400, -400, 1, -612)]
	[InlineData(CheckPoint.CheckPointType.DistanceExit, 100, 1, -612, -612, 1, -400)]
	[InlineData(CheckPoint.CheckPointType.AltitudeEnter, 300, 1, -612, -612, 100, -612)]
	[InlineData(CheckPoint.CheckPointType.AltitudeExit, 300, 100, -612, -612, 1, -612)]
	[InlineData(CheckPoint.CheckPointType.VelocityEnter, 60, 1, -612, -612, 1, -512)]
	[InlineData(CheckPoint.CheckPointType.VelocityExit, 60, 1, -612, -512, 1, -512)]
	[InlineData(CheckPoint.CheckPointType.AirportReach, 10, 1, -612, -412, 1, -412)]
	public void EachCheckpointTypeFiresOnceWhenItsConditionHolds(CheckPoint.CheckPointType type, float value, float y1, float z0, float z1, float y2, float z2){
		AircraftController aircraft = ToGame();
		CheckPoint[] mission = Scenes.levelData.checkPoints;
		CheckPoint c = mission[0];
		// Both checkpoints are code controlled while the aircraft is placed, so nothing fires
		// before the tested type is set; every threshold field gets the same value, so whichever
		// one the type reads has it.
		c.checkPointType = mission[1].checkPointType = CheckPoint.CheckPointType.CodeControlled;
		aircraft.thisTransform.position = new Vector3(0, y1, z0);
		Host.Run(0.1f);
		c.checkPointType = type;
		c.distanceTriggerValueInMt = c.altitudeReachValueInFt = c.velocityReachValue = c.airportReachMaxSpeedValue = value;
		c.targetAirport = aircraft.contactSurface;
		// For VelocityEnter the first flight stays put at 0 knots, while the second covers 100 m
		// in 50 frames, 100 m/s, far above 60.
		FlyTo(y1, z1);
		Assert.False(c.checkPointTriggered);
		Assert.False(mission[1].gameObject.activeSelf);
		FlyTo(y2, z2);
		Host.Run(1);
		Assert.True(c.checkPointTriggered);
		Assert.True(mission[1].gameObject.activeSelf);
		Assert.Equal(1, Count("SendMessage ShowNotification to GameManager"));
	}

	[Theory]
	[InlineData(CheckPoint.CheckPointType.ColliderEnter)]
	[InlineData(CheckPoint.CheckPointType.ColliderExit)]
	public void ColliderCheckpointsFireOnTheirTriggerMessage(CheckPoint.CheckPointType type){
		Transform t = ToGame().thisTransform;
		CheckPoint gate = Scenes.levelData.checkPoints[2];
		gate.checkPointType = type;
		gate.gameObject.SetActive(true);
		// The gate's collider holds the first point and not the second: enter fires on arrival,
		// exit only after leaving.
		t.position = new Vector3(0, 101, 188);
		Host.Frame();
		Assert.Equal(type == CheckPoint.CheckPointType.ColliderEnter, gate.checkPointTriggered);
		t.position = new Vector3(0, 101, 400);
		Host.Frame();
		Assert.True(gate.checkPointTriggered);
	}

	[Fact]
	public void TimeTriggerFiresTriggerTimeAfterItsFirstCallAndCodeControlledOnlyOnADirectCall(){
		ToGame();
		CheckPoint timer = Scenes.levelData.checkPoints[0], code = Scenes.levelData.checkPoints[1];
		timer.checkPointType = CheckPoint.CheckPointType.TimeTrigger;
		timer.triggerTime = 1;
		code.checkPointType = CheckPoint.CheckPointType.CodeControlled;
		// The timer counts from its first check: not yet at 0.9 s, fired by 1.1 s.
		Host.Run(0.9f);
		Assert.False(timer.checkPointTriggered);
		Host.Run(0.2f);
		Assert.True(timer.checkPointTriggered);
		Host.Run(1);
		Assert.False(code.checkPointTriggered);
		code.CheckPointTriggered();
		Assert.True(code.checkPointTriggered);
	}

	[Theory]
	[InlineData("disabled")]
	[InlineData("crashed")]
	[InlineData("no aircraft")]
	public void NothingFiresWhenDisabledAfterACrashOrWithoutTheAircraft(string situation){
		if(situation == "no aircraft") Load("Game"); else ToGame();
		CheckPoint c = Scenes.levelData.checkPoints[0];
		c.checkPointType = CheckPoint.CheckPointType.TimeTrigger;
		// A trigger time of 0 would otherwise fire on the first frame.
		c.triggerTime = 0;
		c.checkPointEnabled = situation != "disabled";
		if(situation == "crashed") AircraftController.controller.crashed = true;
		Host.Run(1);
		Assert.False(c.checkPointTriggered);
	}

	[Fact]
	public void EmptyNotificationSendsNothingAndTheGizmoTurnsRedOnceFired(){
		Transform t = ToGame().thisTransform;
		CheckPoint c = Scenes.levelData.checkPoints[0];
		c.checkPointType = CheckPoint.CheckPointType.DistanceExit;
		c.distanceTriggerValueInMt = 100;
		// An empty notification name sends no message; the gizmo turns from green to red once
		// fired.
		c.notificationMessageCall = "";
		Host.DrawGizmos();
		Assert.Equal(Color.green, Gizmos.color);
		t.position = new Vector3(0, 1, -400);
		Host.Frame();
		Assert.True(c.checkPointTriggered);
		Assert.Equal(0, Count("SendMessage"));
		Host.DrawGizmos();
		Assert.Equal(Color.red, Gizmos.color);
	}
}
