/*
 * Drives the main menu of a chapter-and-level flying game: it animates the background, the menu
 * pointer and the chapter carousel every frame, and switches between the chapters, mode, settings,
 * quit, ad and notification panels. Panel changes all follow one pattern: the old panel goes into
 * previousPanel, the new one into currentPanel with alpha 0, and Update fades the old one out
 * before fading the new one in. Player progress, star counts, settings and per-chapter unlock
 * flags are read from and written to PlayerPrefs. A chapter's first level can be gated behind a
 * rewarded Unity ad, and Update also retries the ad connection and shows an Android progress
 * dialog while an ad loads.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class MainMenuControl : MonoBehaviour {

	#region External References
		#region Menu Background
		public Transform backGroundTransform;
		public Renderer backGroundRenderer;
		public float backGroundScrollSpeed;
		public UISprite bottomBGWaves;
		public float bottomBgSpeed;
		public float bottomBgAmp;
		#endregion

		#region General Menu
		public UIButton playButton;
		public UIButton modeButton;
		public UIButton settingsButton;
		public Transform pointerTransform;
		public float pointerMovementSpeed;
		 
		public UIPanel chaptersScreenPanel;
		public UIPanel modeScreenPanel;
		public UIPanel settingsScreenPanel;
		public UIPanel quitScreenPanel;
		public UIPanel aDScreenPanel;
		public UIPanel notificationPanel;

		public float transparencySpeed;
		#endregion

		#region Chapters and Levels
		// Chapters
		public GameObject chaptersScreen;
		public UISprite[] chapterIndicators;
		public GameObject leftArrow,rightArrow;
		// ModeSelection
		public GameObject modeSelectionScreen;
		public GameObject[] modeButtons;
		public Transform[] modeSprites;
		// Settings
		public GameObject settingsScreen;
		public GameObject quitScreen;
		public GameObject aDScreen;
		public GameObject notificationScreen;
		public UISlider rollSensitivitySlider;
		public UISlider pitchSensitivitySlider;
		public UISlider treesToggle;
		public UISlider volumeSlider;
		public UISlider terrainQualitySlider;
		public UISlider shadowsToggle;
		public UISlider vibrationToggle;

		public UILabel languageLabel;
		public UILabel adScreenLabel;

		public ChapterHolder[] chapters;

		public UILabel chapterText;
		
		public Transform chaptersHolder;
		public UIPanel chaptersFadeObjects;
		public float chapterPanelMovementSpeed;
		public Transform leftEdge,rightEdge;

		public UISprite comingSoonText;
		#endregion

		#region Flight Camera and independent Stuff
		public Transform flightCameraTransform;
		public Material[] airplaneMaterials;
		public AudioSource menuMusic;
		#endregion
	#endregion

	#region Private Variables
	/// <summary>
	/// Shared loop counter used by Start, UpdateChapterNavigation, UpdateChapterIndicators and
	/// UpdateModeSelectionScreen; none of these loops call one another, so reusing the field does
	/// not corrupt an outer loop.
	/// </summary>
	int i;
	string colorProperty = "_Color";
	Vector3 pointerTargetPos;
	UIPanel currentPanel,previousPanel;
	int noOfChapters;
	/// <summary>
	/// Horizontal spacing between chapter pages, taken from the distance between the two edge
	/// markers; chapter i sits at x = i*chapDist inside chaptersHolder.
	/// </summary>
	float chapDist;
	/// <summary>
	/// Zero-based chapter index; it positions the carousel, the flight camera (x = 100 per chapter)
	/// and the indicator sprites.
	/// </summary>
	int currentChapter;
	Vector3 touchStartPosition, touchEndPosition;
	bool updateChapterText;
	float userVolume;
	float mainMenuDefVolume = 0.5f;
	/// <summary>
	/// One-based chapter number stored when the ad panel opens, so the ad callback knows which
	/// chapter to unlock and load.
	/// </summary>
	int adUnlockChapNum;
	#endregion

	// AD Notification
	float lastReconnectedCheckTime;
	float reconnectionCheckInterval = 1.0f;
	float lastAdLoadingNotificationTime;
	bool  showingAdNotification;
	bool  advertisementIsReadyFlag;

	void Start () {
		// Places the pointer 66 units right of the play button; only its y changes later, when a
		// menu button is chosen.
		pointerTransform.localPosition = new Vector3(playButton.transform.localPosition.x+66,pointerTransform.localPosition.y,0);
		pointerTargetPos = pointerTransform.localPosition;
		chaptersScreenPanel.alpha = 0;
		modeScreenPanel.alpha = 0;
		settingsScreenPanel.alpha = 0;
		NGUITools.SetActive(chaptersScreen,false);
		NGUITools.SetActive(modeSelectionScreen,false);
		NGUITools.SetActive(settingsScreen,false);

		noOfChapters = chapters.Length;
		// Chapters are laid out one edge-to-edge width apart, so sliding the holder by chapDist
		// shows exactly one chapter.
		chapDist = Mathf.Abs(rightEdge.localPosition.x-leftEdge.localPosition.x);

		for(i=0;i<chapters.Length;i++){
			chapters[i].thisTransform.localPosition = new Vector3(i*chapDist,0,0);
		}

		for(i=0;i<airplaneMaterials.Length;i++){
			airplaneMaterials[i].SetColor(colorProperty,new Color(1,1,1));
		}

		// Passing this.gameObject makes PlayButtonClick also call UpdateChaptersWindow, which
		// snaps the carousel to the saved chapter and refreshes its level buttons.
		PlayButtonClick(this.gameObject);

		SetupLanguage();

		menuMusic.Play();

		// SoundVolume is stored as an integer from 0 to 10; dividing by 10 gives the 0-1 slider
		// scale, and the menu then plays at half of that.
		userVolume = (float)PlayerPrefs.GetInt("SoundVolume")/10;

		AudioListener.volume = mainMenuDefVolume*userVolume;

		flightCameraTransform.position = new Vector3(currentChapter*100,9.5f,-18);
	
		float aspectRatio = (float)Screen.width/Screen.height;
		// Level spacing grows with screen width: at 4:3 it is 164 units, and at 16:9 (about 1.778)
		// it is about 164 + 135*0.444 ≈ 224.
		float offsetAmount = 164+134.99832f*(aspectRatio-1.333333f);

		// Six level buttons are placed symmetrically around the chapter centre at ±0.5, ±1.5 and
		// ±2.5 spacings, so every chapter needs at least six levels.
		for(int lvlCtr=0;lvlCtr<chapters.Length;lvlCtr++){
			chapters[lvlCtr].levels[0].thisTransform.localPosition = -Vector3.right*2.5f*offsetAmount;
			chapters[lvlCtr].levels[1].thisTransform.localPosition = -Vector3.right*1.5f*offsetAmount;
			chapters[lvlCtr].levels[2].thisTransform.localPosition = -Vector3.right*0.5f*offsetAmount;
			chapters[lvlCtr].levels[3].thisTransform.localPosition = Vector3.right*0.5f*offsetAmount;
			chapters[lvlCtr].levels[4].thisTransform.localPosition = Vector3.right*1.5f*offsetAmount;
			chapters[lvlCtr].levels[5].thisTransform.localPosition = Vector3.right*2.5f*offsetAmount;
		}
	}

	void Update(){

		Vector3 chaptersHolderVelocity = Vector3.zero;
		Vector3 cameraVelocity = Vector3.zero;

		// Background Texture Scrolling
		backGroundRenderer.material.SetTextureOffset("_MainTex",backGroundRenderer.material.GetTextureOffset("_MainTex")+new Vector2(backGroundScrollSpeed*Time.unscaledDeltaTime,0));
		// Aspect Ratio Correction
		float backGroundWidth = backGroundTransform.localScale.y*Screen.width/Screen.height;
		// Width is set from height times the screen aspect ratio, which keeps the background
		// texture from stretching on any screen shape.
		backGroundTransform.localScale = new Vector3(backGroundWidth,backGroundTransform.localScale.y,0);

		// Lower Waves Background Animation
		float offset = Mathf.Abs(bottomBgAmp*Mathf.Sin(Time.time*bottomBgSpeed));
		// The offset swings between 0 and bottomBgAmp, so the left anchor moves within [-amp, 0]
		// and the right within [amp, 2*amp], making the waves sway sideways.
		bottomBGWaves.leftAnchor.Set(0,offset-bottomBgAmp);
		bottomBGWaves.rightAnchor.Set(1,offset+bottomBgAmp);

		// Pointer Movement
		Vector3 pointerVelocity = Vector3.zero;
		pointerTransform.localPosition = Vector3.SmoothDamp(pointerTransform.localPosition,pointerTargetPos,ref pointerVelocity,pointerMovementSpeed);

		// Panel Fader
		if(previousPanel != null && previousPanel.alpha>0){
			previousPanel.alpha = Mathf.MoveTowards(previousPanel.alpha,0,Time.unscaledDeltaTime*transparencySpeed);
		}else{
			currentPanel.alpha = Mathf.MoveTowards(currentPanel.alpha,1,Time.unscaledDeltaTime*transparencySpeed);			
		}

		// Chapter Screen Panel
		// Damping
		chaptersHolder.localPosition = Vector3.SmoothDamp(chaptersHolder.localPosition,new Vector3(-currentChapter*chapDist,-305,0),ref chaptersHolderVelocity,0.06f);

		// Calculate how fast its moving
		float currentMovementSpeed = ((chaptersHolder.localPosition - new Vector3(-currentChapter*chapDist,-305,0)).magnitude)/chapDist;
		
		// Fade edges
		if(currentMovementSpeed < 0.5f){
			chaptersFadeObjects.alpha = Mathf.InverseLerp(0.1f,0,currentMovementSpeed);			
		}else{
			chaptersFadeObjects.alpha = Mathf.InverseLerp(0.9f,1,currentMovementSpeed);			
		}

		// The flag set by UpdateChapterNavigation makes this rewrite happen once per chapter
		// change, while the slide is still far from rest.
		if(currentMovementSpeed > 0.25f && updateChapterText){
			updateChapterText = false;
			chapterText.text = chapters[currentChapter].chapterName;
		}

		if(Input.GetMouseButtonDown(0) && Input.touchCount >0){
			touchStartPosition = Input.touches[0].position;
		}

		if(Input.GetMouseButtonUp(0)){
			if(Input.touchCount >0){
				touchEndPosition = Input.touches[0].position;
			}
			// A drag wider than a fifth of the screen height counts as a swipe, e.g. 216 pixels on
			// a 1080-pixel-high screen; dragging right goes to the previous chapter.
			float motionAmount = touchEndPosition.x-touchStartPosition.x;
			if(motionAmount > (Screen.height/5)){
				LeftArrowClick();
			}else if(motionAmount < (-Screen.height/5)){
				RightArrowClick();
			}
		}

		// Camera Damping
		flightCameraTransform.position = Vector3.SmoothDamp(flightCameraTransform.position,new Vector3(currentChapter*100,9.5f,-18),ref cameraVelocity,0.05f);
		// Android Button Press
		if((Input.GetKeyUp(KeyCode.Escape))){
			// Alpha is compared with exactly 1, so Escape acts only once a panel's fade-in has
			// finished; mode or settings go back to chapters, chapters open the quit panel, and
			// quit returns to chapters.
			if(modeScreenPanel.alpha == 1 || settingsScreenPanel.alpha == 1){
				PlayButtonClick(null);
			}else if(chaptersScreenPanel.alpha == 1){
				previousPanel = currentPanel;
				currentPanel = quitScreenPanel;
				currentPanel.alpha = 0;
				NGUITools.SetActive(quitScreen,true);
			}else if(quitScreenPanel.alpha == 1){
				previousPanel = currentPanel;
				currentPanel = chaptersScreenPanel;
				currentPanel.alpha = 0;
				NGUITools.SetActive(chaptersScreen,true);
			}
		}

		// ADS WITH UNITY
		if(PluginManager.manager != null && !Advertisement.IsReady()){
			if(Time.unscaledTime > (lastReconnectedCheckTime+reconnectionCheckInterval)){
				lastReconnectedCheckTime = Time.unscaledTime;
				bool reconnectedFlag = PluginManager.manager.AdAutoConnection();
				if(reconnectedFlag){
					lastAdLoadingNotificationTime = Time.unscaledTime;
					showingAdNotification = true;
					advertisementIsReadyFlag = true;

					EtceteraAndroid.showProgressDialog("Establishing connection", "Please wait ...");
				}
			}
			// The interval eases back toward one second at 0.25 per second after
			// OnApplicationPause has shortened it.
			reconnectionCheckInterval = Mathf.MoveTowards(reconnectionCheckInterval,1,Time.deltaTime*0.25f);
		}
		if(showingAdNotification){
			if(Advertisement.IsReady() && advertisementIsReadyFlag){
				advertisementIsReadyFlag = false; // Ensures this is done only once per notification
				// Moving the timestamp back 7 seconds closes the dialog about 3 seconds after the
				// ad becomes ready, instead of 10 seconds after the dialog opened.
				lastAdLoadingNotificationTime = Time.unscaledTime-7;
			}
			if(Time.unscaledTime > (lastAdLoadingNotificationTime+10)){
				showingAdNotification = false;
				EtceteraAndroid.hideProgressDialog();
			}
		}
	}

	// For reconnecting to internet automatically (called on direct switch from no connection to connection or vice-versa)
	void OnApplicationPause(bool pauseStatus){
		if(!pauseStatus){
			// On resume, the last check time is moved back by the old interval and the interval
			// shrinks to 0.1, so the next Update retries the ad connection almost at once.
			lastReconnectedCheckTime = Time.unscaledTime-reconnectionCheckInterval;
			reconnectionCheckInterval = 0.1f;
		}
	}

	public void QuitButtonClick(){
		Application.Quit();
	}

	/// <summary>
	/// Returns from the quit panel to the chapters panel through the usual fade.
	/// </summary>
	public void DontQuitButtonClick(){
		NGUITools.SetActive(chaptersScreen,true);
		previousPanel = currentPanel;
		currentPanel = chaptersScreenPanel;
		currentPanel.alpha = 0;
		NGUITools.SetActive(chaptersScreen,true);
	}

	// LEVEL BUTTON HANDLER
	public void LevelButtonClick(string levelName,string chapterName){

		// Both names are parsed as one-based numbers, so a name that is not an integer throws
		// here.
		int levelNum = int.Parse(levelName);
		int chapterNum = int.Parse(chapterName);
		// Only chapters 1 to 8 can be entered; higher chapters show the coming-soon state instead.
		if(chapterNum <= 8){
			if(levelNum == 1){
				// Progress counts five levels per chapter: the first level of chapter 3 needs a
				// LevelProgress of at least 10.
				if((levelNum-1+(chapterNum-1)*5)<=PlayerPrefs.GetInt("LevelProgress")){
					// A flag of 1 means the chapter's first level is still ad-locked, so the ad
					// prompt opens instead of the scene.
					if(PlayerPrefs.GetInt("CH"+chapterNum+"FreeFlightLocked") == 1){

						previousPanel = currentPanel;
						currentPanel = aDScreenPanel;
						adScreenLabel.text = chapters[chapterNum-1].chapterName;
						adUnlockChapNum = chapterNum;
						currentPanel.alpha = 0;
						NGUITools.SetActive(aDScreen,true);
					}else{
						PlayerPrefs.SetInt("LastLoadedLevel",levelNum);
						PlayerPrefs.SetInt("LastLoadedChapter",chapterNum);
						// The scene to load is named after the chapter, and the last loaded level
						// and chapter are stored so the menu can reopen on this chapter.
						Application.LoadLevel(chapters[chapterNum-1].chapterName);
					}
				}
			}
			else if((levelNum+(chapterNum-1)*5)<=PlayerPrefs.GetInt("LevelProgress")){
					PlayerPrefs.SetInt("LastLoadedLevel",levelNum);
					PlayerPrefs.SetInt("LastLoadedChapter",chapterNum);
					Application.LoadLevel(chapters[chapterNum-1].chapterName);
			}
		}
	}

	/// <summary>
	/// Plays the rewarded ad for the chapter in adUnlockChapNum; without a ready ad, the
	/// notification panel opens instead.
	/// </summary>
	public void AdYesButtonClick(){
		if(Advertisement.IsReady())
		{
			ShowOptions options = new ShowOptions();
			// Only a finished ad stores the unlock and the last loaded chapter before loading, so
			// the menu reopens on this chapter later.
			options.resultCallback = result => {
				if(result != ShowResult.Finished) return;
				PlayerPrefs.SetInt("CH"+adUnlockChapNum+"FreeFlightLocked",0);
				PlayerPrefs.SetInt("LastLoadedLevel",1);
				PlayerPrefs.SetInt("LastLoadedChapter",adUnlockChapNum);
				PlayerPrefs.Save();
				previousPanel = currentPanel;
				currentPanel = chaptersScreenPanel;
				currentPanel.alpha = 0;
				NGUITools.SetActive(chaptersScreen,true);
				Application.LoadLevel(chapters[adUnlockChapNum-1].chapterName);
			};
			Advertisement.Show(null,options);
		}else{
			previousPanel = currentPanel;
			currentPanel = notificationPanel;
			currentPanel.alpha = 0;
			NGUITools.SetActive(notificationScreen,true);
		}
	}

	/// <summary>
	/// Leaves the ad prompt and steps the carousel back one chapter; the step is clamped at the
	/// first chapter by UpdateChapterNavigation.
	/// </summary>
	public void AdNoButtonClick(){
		previousPanel = currentPanel;
		currentPanel = chaptersScreenPanel;
		currentPanel.alpha = 0;
		NGUITools.SetActive(chaptersScreen,true);
		
		currentChapter--;
		UpdateChapterNavigation();
	}

	public void ShadowButtonClick(){
		// Abs(value - 1) flips a toggle between 0 and 1; the slider is then passed as decider so
		// only its own setting is saved.
		shadowsToggle.value = Mathf.Abs(shadowsToggle.value-1);
		UpdateSettingsScreen(shadowsToggle);
	}

	public void VibrationButtonClick(){
		vibrationToggle.value = Mathf.Abs(vibrationToggle.value-1);
		UpdateSettingsScreen(vibrationToggle);
	}

	public void TreesButtonClick(){
		treesToggle.value = Mathf.Abs(treesToggle.value-1);
		UpdateSettingsScreen(treesToggle);
	}

	public void LeftArrowClick(){
		// Arrows and swipes work only once the chapters panel is almost fully faded in, which
		// blocks navigation from other panels.
		if(chaptersScreenPanel.alpha > 0.9f){
			currentChapter--;
			UpdateChapterNavigation();
		}
	}

	public void RightArrowClick(){
		if(chaptersScreenPanel.alpha > 0.9f){
			currentChapter++;
			UpdateChapterNavigation();
		}
	}

	/// <summary>
	/// Clamps the chapter index, updates the indicators and arrows, then sets each level button's
	/// lock, star and ad-unlock state from saved progress.
	/// </summary>
	public void UpdateChapterNavigation(){
		updateChapterText = true;
		currentChapter = Mathf.Clamp(currentChapter,0,chapters.Length-1);
		UpdateChapterIndicators();
		
		// Arrow buttons changes
		if(currentChapter == 0){
			NGUITools.SetActive(leftArrow,false);
			NGUITools.SetActive(rightArrow,true);
		}else if(currentChapter == (chapters.Length-1)){
			NGUITools.SetActive(leftArrow,true);
			NGUITools.SetActive(rightArrow,false);
		}else{
			NGUITools.SetActive(leftArrow,true);
			NGUITools.SetActive(rightArrow,true);
		}

		int levelProgress = PlayerPrefs.GetInt("LevelProgress");

		for(i=0;i<chapters[currentChapter].levels.Length;i++){			
			bool lockState = true;
			bool incentiveUnlockState = true;
			int stars = 0;
			if(i == 0){
				// The first level unlocks at 5*chapter progress and shows the ad badge while its
				// FreeFlightLocked flag is 1; level index i > 0 needs i+1+5*chapter, e.g. with
				// progress 3 in chapter 0, indices 0 to 2 are open and index 3 is locked.
				if((i+currentChapter*5) <= levelProgress){ 
					lockState = false;
					stars = PlayerPrefs.GetInt("CH"+(currentChapter+1)+"LV"+(i+1),0);
					if(PlayerPrefs.GetInt("CH"+(currentChapter+1)+"FreeFlightLocked") != 1){
						incentiveUnlockState = false;
					}
				}
			}else{
				incentiveUnlockState = false;
				if((i+1+currentChapter*5) <= levelProgress){ 
					lockState = false;
					stars = PlayerPrefs.GetInt("CH"+(currentChapter+1)+"LV"+(i+1),0);
				}
			}
			// Chapter indices 8 and above are shown fully locked, without stars or text, matching
			// the coming-soon label and the chapter limit in LevelButtonClick.
			if(currentChapter >= 8){
				incentiveUnlockState = false;
				lockState = true;
				stars = 0;
				chapters[currentChapter].levels[i].ToggleText(false);
			}
			chapters[currentChapter].levels[i].UpdateButtons(lockState,(!lockState && stars > 0),stars,incentiveUnlockState);
		}
		
		// Text update
		chapterText.text = chapters[currentChapter].chapterName;
	}

	/// <summary>
	/// Selects the chapters tab: it disables its own button, moves the pointer, hides the panel
	/// from the last switch, and makes chapters the panel to fade in.
	/// </summary>
	public void PlayButtonClick(GameObject decider){
		playButton.isEnabled = false;
		modeButton.isEnabled = true;
		settingsButton.isEnabled = true;
		
		pointerTargetPos = new Vector3(pointerTargetPos.x,playButton.transform.localPosition.y,0);
		
		if(previousPanel != null){
			NGUITools.SetActive(previousPanel.gameObject,false);
		}

		NGUITools.SetActive(chaptersScreen,true);
		previousPanel = currentPanel;
		currentPanel = chaptersScreenPanel;

		// Show Last Played Chapter
		chapterText.text = chapters[currentChapter].chapterName;

		// Check if the activation is called from the home button
		if(this.gameObject == decider){
			UpdateChaptersWindow();
		}
	}

	public void UpdateChaptersWindow(){// Checks and does the required panel and write up update
		int levelProgress = PlayerPrefs.GetInt("LevelProgress");
		// Integer division gives the chapter holding the next level, e.g. progress 12 gives index
		// 2; a stored LastLoadedChapter (one-based) takes priority.
		currentChapter = levelProgress/5;
		if(PlayerPrefs.GetInt("LastLoadedChapter")>0){
			currentChapter = PlayerPrefs.GetInt("LastLoadedChapter")-1;
		}
		// The holder snaps directly to the target, so no slide animation plays when the menu
		// opens.
		chaptersHolder.localPosition = new Vector3(-currentChapter*chapDist,-305,0);
		UpdateChapterNavigation();
	}

	public void UpdateChapterIndicators(){
		for(i=0;i<chapterIndicators.Length;i++){
			if(i == currentChapter){
				chapterIndicators[i].spriteName = "Airplane Circle 2";
			}else{
				chapterIndicators[i].spriteName = "Airplane Circle 1";
			}
		}
		// Index 8 and above shows the coming-soon text, the same range UpdateChapterNavigation
		// locks.
		comingSoonText.enabled = (currentChapter > 7);
	}

	/// <summary>
	/// Selects the mode tab in the same way PlayButtonClick selects chapters, then marks the saved
	/// difficulty.
	/// </summary>
	public void ModeButtonClick(){
		playButton.isEnabled = true;
		modeButton.isEnabled = false;
		settingsButton.isEnabled = true;
		
		pointerTargetPos = new Vector3(pointerTargetPos.x,modeButton.transform.localPosition.y,0);
		
		if(previousPanel != null){
			NGUITools.SetActive(previousPanel.gameObject,false);
		}

		NGUITools.SetActive(modeSelectionScreen,true);
		previousPanel = currentPanel;
		currentPanel = modeScreenPanel;

		UpdateModeSelectionScreen();
	}

	public void SettingsButtonClick(){
		playButton.isEnabled = true;
		modeButton.isEnabled = true;
		settingsButton.isEnabled = false;
		
		pointerTargetPos = new Vector3(pointerTargetPos.x,settingsButton.transform.localPosition.y,0);
		
		if(previousPanel != null){
			NGUITools.SetActive(previousPanel.gameObject,false);
		}
		
		NGUITools.SetActive(settingsScreen,true);
		previousPanel = currentPanel;
		currentPanel = settingsScreenPanel;
		
		UpdateSettingsScreen(this.gameObject);
		UpdateLanguageLabel();
	}

	public void UpdateModeSelectionScreen(){
		// Difficulty is 0, 1 or 2; the chosen mode's button is hidden and its sprite enlarged to
		// 1.1, while the others show at 0.95, so both arrays need at least three entries.
		int difficulty = PlayerPrefs.GetInt("DifficultyMode"); 
		for(i=0;i<3;i++){
			if(i == difficulty){
				NGUITools.SetActive(modeButtons[i],false);
				modeSprites[i].localScale = 1.1f*Vector3.one;
			}else{
				NGUITools.SetActive(modeButtons[i],true);
				modeSprites[i].localScale = 0.95f*Vector3.one;
			}	
		}		
	}

	/// <summary>
	/// With this object as decider, all stored settings are loaded into the controls; with a
	/// control as decider, only that control's value is saved, scaled back to 0-10, e.g. 0.73 is
	/// stored as 7.
	/// </summary>
	public void UpdateSettingsScreen(Object decider){
		if(decider == this.gameObject){
			pitchSensitivitySlider.value = (float)PlayerPrefs.GetInt("PitchSensitivity")/10;
			rollSensitivitySlider.value = (float)PlayerPrefs.GetInt("RollSensitivity")/10;
			volumeSlider.value = (float)PlayerPrefs.GetInt("SoundVolume")/10;
			terrainQualitySlider.value = (float)PlayerPrefs.GetInt("TerrainQuality")/10;
			treesToggle.value = PlayerPrefs.GetInt("Trees");
			shadowsToggle.value = PlayerPrefs.GetInt("Shadows");
			vibrationToggle.value = PlayerPrefs.GetInt("Vibration");

			settingsScreenPanel.Refresh();

		}else if(decider == pitchSensitivitySlider){
			PlayerPrefs.SetInt("PitchSensitivity",Mathf.RoundToInt(pitchSensitivitySlider.value*10));
		}else if(decider == rollSensitivitySlider){
			PlayerPrefs.SetInt("RollSensitivity",Mathf.RoundToInt(rollSensitivitySlider.value*10));
		}else if(decider == volumeSlider){
			PlayerPrefs.SetInt("SoundVolume",Mathf.RoundToInt(volumeSlider.value*10));
			userVolume = volumeSlider.value;
			// Volume changes apply immediately, at the same half scale the menu uses in Start.
			AudioListener.volume = mainMenuDefVolume*userVolume;
		}else if(decider == terrainQualitySlider){
			PlayerPrefs.SetInt("TerrainQuality",Mathf.RoundToInt(terrainQualitySlider.value*10));
		}else if(decider == treesToggle){
			PlayerPrefs.SetInt("Trees",Mathf.RoundToInt(treesToggle.value));
		}else if(decider == shadowsToggle){
			PlayerPrefs.SetInt("Shadows",Mathf.RoundToInt(shadowsToggle.value));
		}else if(decider == vibrationToggle){
			PlayerPrefs.SetInt("Vibration",Mathf.RoundToInt(vibrationToggle.value));
		}
		
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Resets only pitch and roll sensitivity to 5 (0.5 on the sliders), then reloads every control
	/// from PlayerPrefs.
	/// </summary>
	public void SettingsDefaultButtonClick(){
		PlayerPrefs.SetInt("PitchSensitivity",5);
		PlayerPrefs.SetInt("RollSensitivity",5);
		
		PlayerPrefs.Save();
		
		UpdateSettingsScreen(this.gameObject);
	}

	public void SetupLanguage(){
				
		// The saved language is used only if it matches a known localization; otherwise English is
		// used.
		string savedLanguage = PlayerPrefs.GetString("Language");
		bool languageDefined = false;
								
		for(int i=0;i<Localization.knownLanguages.Length;i++){
			if(savedLanguage.Equals(Localization.knownLanguages[i])){
				Localization.language = Localization.knownLanguages[i];
				languageDefined = true;
				break;
			}
		}
		
		if(!languageDefined){
			Localization.language = SystemLanguage.English.ToString();
		}
				
	}

	public void SettingsLanguageButtonClick(){
		
		string language = Localization.language;
		
		// Advances to the next known language and wraps after the last; comparing with the value
		// captured before the loop keeps one click from advancing more than once.
		for(int i=0;i<Localization.knownLanguages.Length;i++){
			if(language.Equals(Localization.knownLanguages[i])){
				if((i+1)>=Localization.knownLanguages.Length){
					Localization.language = Localization.knownLanguages[0];
				}else{
					Localization.language = Localization.knownLanguages[i+1];
				}
			}
		}
		PlayerPrefs.SetString("Language",Localization.language);
		PlayerPrefs.Save();
		
		UpdateLanguageLabel();
	}

	public void UpdateLanguageLabel(){
		languageLabel.text = Localization.language;
	}

	/// <summary>
	/// Each mode button stores its difficulty index, saves it, and refreshes the mode highlights.
	/// </summary>
	public void Mode1Select(){
		PlayerPrefs.SetInt("DifficultyMode",0);
		PlayerPrefs.Save();
		UpdateModeSelectionScreen();
	}

	public void Mode2Select(){
		PlayerPrefs.SetInt("DifficultyMode",1);
		PlayerPrefs.Save();
		UpdateModeSelectionScreen();
	}

	public void Mode3Select(){
		PlayerPrefs.SetInt("DifficultyMode",2);
		PlayerPrefs.Save();
		UpdateModeSelectionScreen();
	}
}
