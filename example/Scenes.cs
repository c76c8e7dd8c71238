/*
 * Builds each scene in code at load time. Register ties scene names to builder methods; when a
 * scene loads, the host clears the old scene, calls its builder, and then wakes the new
 * behaviours. Builders create objects through Obj and Add and assign their scripts' public fields,
 * so every reference a script reads in Awake is already set. The static fields give callers the
 * built menu, loading screen, level data, camera, sliders and gyro, and they are overwritten each
 * time their scene is built again. In the game scene, each checkpoint lists the next in
 * enableObjectsOnTrigger, and every checkpoint after the first starts inactive.
 */
using UnityEngine;

/// <summary>
/// The host's stand-in for the game's scene files: builds in code what each scene holds and wires
/// every public field of its scripts as the editor would. The tests build their worlds here too.
/// </summary>
public static class Scenes {
	/// <summary>
	/// A layer number. The cockpit panel and the slider objects are put on this layer, and each
	/// slider gets it as the bit mask 1&lt;&lt;5 = 32.
	/// </summary>
	public const int uiLayer=5;
	/// <summary>
	/// Each of these is set when its scene is built. After another scene loads, they still point at
	/// the destroyed objects, which then compare equal to null.
	/// </summary>
	public static MainMenuControl menu;
	public static LoadWorld loadWorld;
	public static LevelData levelData;
	public static Camera uiCamera;
	public static InputSlider throttle, stick;
	public static GyroInput gyro;

	// Each chapter's name is also the name of its scene; the first keeps ChapterHolder's default.
	public static string ChapterName(int index){
		// For example, index 0 gives "Dehavilland Beaver" and index 2 gives "Chapter 3".
		return index==0 ? "Dehavilland Beaver" : "Chapter "+(index+1);
	}

	/// <summary>
	/// Must run before any LoadLevel. The host logs an error and builds nothing for a name that has
	/// no builder. Registering a name again replaces its builder.
	/// </summary>
	public static void Register(){
		Host.Register("Boot",Boot);
		Host.Register("MainMenu",MainMenu);
		Host.Register("Game",Game);
		// All nine chapter scenes (indices 0 to 8) share one builder, so every chapter loads the
		// same aircraft and loading screen.
		for(int i=0;i<9;i++) Host.Register(ChapterName(i),Chapter);
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are an offset from the parent. With no
	/// parent they are world coordinates.
	/// </summary>
	static GameObject Obj(string name,Transform parent=null,float x=0,float y=0,float z=0){
		GameObject go=new GameObject(name);
		go.transform.parent=parent;
		go.transform.localPosition=new Vector3(x,y,z);
		return go;
	}

	/// <summary>
	/// Makes a new object of the given name that carries one fresh component T and returns that
	/// component.
	/// </summary>
	static T Add<T>(string name,Transform parent=null,float x=0,float y=0,float z=0) where T : Component, new() {
		return Obj(name,parent,x,y,z).AddComponent<T>();
	}

	/// <summary>
	/// The panel and the screen object that is passed out are the same GameObject. When active is
	/// false, the screen and all its children are out of the hierarchy until something activates
	/// them.
	/// </summary>
	static UIPanel Panel(string name,Transform parent,out GameObject screen,bool active=true){
		UIPanel panel=Add<UIPanel>(name,parent);
		screen=panel.gameObject;
		screen.SetActive(active);
		return panel;
	}

	static void Boot(){
		Add<PluginManager>("PluginManager");
	}

	static void MainMenu(){
		// An active object with this tag is what GameObject.FindGameObjectWithTag("UICamera")
		// returns.
		Obj("UI Root").tag="UICamera";
		MainMenuControl m=menu=Add<MainMenuControl>("Main Menu");
		Transform ui=m.transform;
		m.backGroundRenderer=Add<Renderer>("Background",ui,0,0,10);
		m.backGroundTransform=m.backGroundRenderer.transform;
		m.backGroundTransform.localScale=new Vector3(10,10,1);
		m.backGroundScrollSpeed=0.02f;
		m.bottomBGWaves=Add<UISprite>("Waves",ui);
		m.bottomBgSpeed=1;
		m.bottomBgAmp=20;
		// The three menu buttons stand 100 apart at x = -700. The pointer below starts at y = 200,
		// level with Play.
		m.playButton=Add<UIButton>("Play",ui,-700,200);
		m.modeButton=Add<UIButton>("Mode",ui,-700,100);
		m.settingsButton=Add<UIButton>("Settings",ui,-700,0);
		m.pointerTransform=Obj("Pointer",ui,0,200).transform;
		m.pointerMovementSpeed=0.1f;
		m.transparencySpeed=4;

		m.chaptersScreenPanel=Panel("Chapters Screen",ui,out m.chaptersScreen);
		m.modeScreenPanel=Panel("Mode Screen",ui,out m.modeSelectionScreen);
		m.settingsScreenPanel=Panel("Settings Screen",ui,out m.settingsScreen);
		// Of the six screens, only Chapters, Mode and Settings start active.
		m.quitScreenPanel=Panel("Quit Screen",ui,out m.quitScreen,false);
		m.aDScreenPanel=Panel("Ad Screen",ui,out m.aDScreen,false);
		m.notificationPanel=Panel("Notification Screen",ui,out m.notificationScreen,false);
		Transform chaptersUI=m.chaptersScreen.transform, modeUI=m.modeSelectionScreen.transform, settingsUI=m.settingsScreen.transform;

		m.modeButtons=new GameObject[3];
		m.modeSprites=new Transform[3];
		for(int i=0;i<3;i++){
			m.modeButtons[i]=Obj("Mode Button "+(i+1),modeUI);
			m.modeSprites[i]=Obj("Mode Sprite "+(i+1),modeUI).transform;
		}
		m.rollSensitivitySlider=Add<UISlider>("Roll Sensitivity",settingsUI);
		m.pitchSensitivitySlider=Add<UISlider>("Pitch Sensitivity",settingsUI);
		m.treesToggle=Add<UISlider>("Trees",settingsUI);
		m.volumeSlider=Add<UISlider>("Volume",settingsUI);
		m.terrainQualitySlider=Add<UISlider>("Terrain Quality",settingsUI);
		m.shadowsToggle=Add<UISlider>("Shadows",settingsUI);
		m.vibrationToggle=Add<UISlider>("Vibration",settingsUI);
		m.languageLabel=Add<UILabel>("Language",settingsUI);
		// This label is a child of the ad screen, so it is inactive whenever that screen is.
		m.adScreenLabel=Add<UILabel>("Ad Chapter",m.aDScreen.transform);

		m.chapterText=Add<UILabel>("Chapter Name",chaptersUI);
		m.leftArrow=Obj("Left Arrow",chaptersUI,-800);
		m.rightArrow=Obj("Right Arrow",chaptersUI,800);
		m.chaptersHolder=Obj("Chapters",chaptersUI,0,-305).transform;
		m.chaptersFadeObjects=Add<UIPanel>("Chapter Edges",chaptersUI);
		m.chapterPanelMovementSpeed=0.06f;
		m.leftEdge=Obj("Left Edge",chaptersUI,-600).transform;
		m.rightEdge=Obj("Right Edge",chaptersUI,600).transform;
		m.comingSoonText=Add<UISprite>("Coming Soon",chaptersUI);
		m.chapters=new ChapterHolder[9];
		m.chapterIndicators=new UISprite[9];
		for(int c=0;c<9;c++){
			// The indicators are spaced 40 apart around x = 0: c = 0 sits at -160 and c = 8 at
			// 160.
			m.chapterIndicators[c]=Add<UISprite>("Indicator "+(c+1),chaptersUI,c*40-160,-500);
			// The object name of each chapter equals its scene name, and chapterNumber counts from
			// 1.
			ChapterHolder chapter=m.chapters[c]=Add<ChapterHolder>(ChapterName(c),m.chaptersHolder);
			chapter.chapterNumber=c+1;
			// Chapter 0 keeps the chapterName that ChapterHolder starts with.
			if(c>0) chapter.chapterName=ChapterName(c);
			chapter.thisTransform=chapter.transform;
			chapter.levels=new LevelButton[6];
			for(int l=0;l<6;l++){
				// Each chapter gets six levels. levelNumber and the label text both run from 1 to
				// 6.
				LevelButton level=chapter.levels[l]=Add<LevelButton>("Level "+(l+1),chapter.transform);
				Transform t=level.transform;
				level.levelNumber=l+1;
				level.thisTransform=t;
				level.levelText=Add<UILabel>("Number",t);
				level.levelText.text=""+(l+1);
				level.levelBG=Add<UISprite>("Background",t);
				level.lockIcon=Add<UISprite>("Lock",t);
				level.badgeIcon=Add<UISprite>("Badge",t);
				level.videoAdIcon=Add<UISprite>("Video Ad",t);
				// The button and its collider go on the level's own object, not on a child.
				level.levelButton=level.gameObject.AddComponent<UIButton>();
				level.buttonCollider=level.gameObject.AddComponent<BoxCollider>();
			}
		}

		m.flightCameraTransform=Obj("Flight Camera").transform;
		m.airplaneMaterials=new Material[]{ new Material(), new Material() };
		m.menuMusic=m.gameObject.AddComponent<AudioSource>();
	}

	static void Chapter(){
		GameObject aircraft=Obj("Aircraft",null,0,50);
		// thisTransform is assigned here, before Awake runs after the build, because
		// AircraftController.Awake reads its position.
		aircraft.AddComponent<AircraftController>().thisTransform=aircraft.transform;
		// This solid box is what overlaps the gate's trigger collider when the aircraft flies
		// through it.
		aircraft.AddComponent<BoxCollider>().size=new Vector3(10,2,10);

		LoadWorld load=loadWorld=Add<LoadWorld>("Loading Screen");
		load.backGroundImage=Obj("Background",load.transform).transform;
		load.thisAudioListener=load.gameObject.AddComponent<AudioListener>();
		load.loadingText=Add<SpriteRenderer>("Loading Text",load.transform);
		load.firstTimeText=Add<SpriteRenderer>("First Time Text",load.transform);
	}

	// The mission: take off, climb, fly through the gate, leave the airport; each checkpoint arms the next.
	static void Game(){
		Add<GameManager>("GameManager");
		// The runway's centre is at z = -612 and it is 1200 long, so it spans z = -1212 to -12.
		// Its top is at y = 0.5. The start point at y = 1 is therefore 0.5 above it, inside
		// AircraftController's 1.5 downward ray.
		Add<BoxCollider>("Runway",null,0,0,-612).size=new Vector3(50,1,1200);

		LevelData level=levelData=Add<LevelData>("Level Data");
		level.startPosition=Obj("Start Point",null,0,1,-612).transform;
		level.startLandingGearValue=1;
		level.startBrakeValue=true;
		level.isDay=true;
		// Take-off has no predecessor, so it is the only checkpoint active at the start.
		CheckPoint takeOff=Point("Take off",CheckPoint.CheckPointType.VelocityEnter,null,0,0,-612);
		takeOff.velocityReachValue=60;
		CheckPoint climb=Point("Climb to 300 ft",CheckPoint.CheckPointType.AltitudeEnter,takeOff,0,0,-612);
		// 300 ft is about 91.4 m (300 / 3.28084). That lies inside the gate's height band of 71 to
		// 131 m.
		climb.altitudeReachValueInFt=300;
		CheckPoint gate=Point("Fly through the gate",CheckPoint.CheckPointType.ColliderEnter,climb,0,101,188);
		BoxCollider gateCollider=gate.gameObject.AddComponent<BoxCollider>();
		// Centred at y = 101 and z = 188, the gate spans y = 71 to 131 and z = 178 to 198.
		gateCollider.size=new Vector3(60,60,20);
		gateCollider.isTrigger=true;
		gate.thisCollider=gateCollider;
		CheckPoint leave=Point("Leave the airport",CheckPoint.CheckPointType.DistanceExit,gate,0,0,-612);
		leave.distanceTriggerValueInMt=1500;
		// The array is in mission order, which is the order Program reads checkPointTriggered in.
		level.checkPoints=new CheckPoint[]{ takeOff, climb, gate, leave };

		// At orthographic size 1 with the host's 1920x1080 screen, the view is 2 high and about
		// 3.56 wide. The screen centre (960, 540) casts a ray from (0, 0, -10) along +z.
		uiCamera=Add<Camera>("Cockpit Camera",null,0,0,-10);
		uiCamera.orthographicSize=1;
		BoxCollider panel=Add<BoxCollider>("Cockpit Panel",null,0,0,-1);
		// At 4 by 2, the panel covers the whole cockpit view.
		panel.size=new Vector3(4,2,0.1f);
		panel.gameObject.layer=uiLayer;
		// Both sliders sit on the panel's UI layer: the throttle at x = -1.4 and the stick at x =
		// 1.
		throttle=Slider("Throttle",-1.4f,InputSliderDirection.Vertical,InputSliderType.Static,panel);
		stick=Slider("Stick",1,InputSliderDirection.Horizontal,InputSliderType.Bouncing,panel);

		gyro=Add<GyroInput>("Gyro Input");
	}

	static CheckPoint Point(string message,CheckPoint.CheckPointType type,CheckPoint previous,float x,float y,float z){
		CheckPoint point=Add<CheckPoint>(message,null,x,y,z);
		point.checkPointType=type;
		// The message serves as both the object name and the notification text.
		point.notificationMessage=message;
		point.notificationMessageCall="ShowNotification";
		point.thisTransform=point.transform;
		point.checkPointEnabled=true;
		// The bool conversion of Object is false for the null passed to the first checkpoint.
		if(previous){
			point.gameObject.SetActive(false);
			// This replaces the previous checkpoint's array, so each checkpoint arms exactly one
			// successor.
			previous.enableObjectsOnTrigger=new GameObject[]{ point.gameObject };
		}
		return point;
	}

	// A track on the UI layer with a handle that slides along it, both with colliders.
	static InputSlider Slider(string name,float x,InputSliderDirection direction,InputSliderType type,Collider panel){
		GameObject track=Obj(name,null,x,-0.5f);
		GameObject handle=Obj(name+" Handle",track.transform);
		track.layer=handle.layer=uiLayer;
		InputSlider slider=track.AddComponent<InputSlider>();
		slider.uiCamera=uiCamera;
		slider.sliderParent=track.transform;
		slider.sliderHolder=handle.transform;
		BoxCollider handleCollider=handle.AddComponent<BoxCollider>();
		handleCollider.size=new Vector3(0.2f,0.2f,0.1f);
		// Offsetting the handle 0.1 toward the camera puts its front at z = -0.15, ahead of the
		// track's front at z = -0.025. A ray along +z therefore meets the handle first.
		handleCollider.center=new Vector3(0,0,-0.1f);
		BoxCollider trackCollider=track.AddComponent<BoxCollider>();
		// The track is 1.4 long along its slider direction and 0.2 across.
		trackCollider.size=direction==InputSliderDirection.Vertical ? new Vector3(0.2f,1.4f,0.05f) : new Vector3(1.4f,0.2f,0.05f);
		slider.thisCollider1=handleCollider;
		slider.thisCollider2=trackCollider;
		slider.disableColliders=new Collider[]{ panel };
		slider.uiLayer=1<<uiLayer;
		slider.movementSpeed=2;
		slider.swing=0.5f;
		slider.sliderDirection=direction;
		slider.sliderType=type;
		return slider;
	}
}
