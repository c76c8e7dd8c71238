/*
 * Checks the main menu's layout, chapter paging, level buttons, ad unlocking, modes, settings,
 * language and back key by calling its handlers directly and setting key and touch input. Key and
 * Swipe set input and advance frames themselves. Most tests start from Menu, which boots, seeds
 * the progress and last chapter, opens MainMenu and runs it for a second.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MainMenuTests : HostTest {
	static void Key(KeyCode key){
		Input.keyUp = key;
		Host.Frame();
	}

	/// <summary>
	/// A touch that begins at fromX and ends at toX one frame later; clearing the list afterwards
	/// stops the ended touch from being read again in later frames.
	/// </summary>
	static void Swipe(float fromX, float toX){
		Input.touches = new[]{ new Touch{ position = new Vector2(fromX, 500), phase = TouchPhase.Began } };
		Host.Frame();
		Input.touches = new[]{ new Touch{ position = new Vector2(toX, 500), phase = TouchPhase.Ended } };
		Host.Frame();
		Input.touches = new Touch[0];
	}

	[Fact]
	public void OpeningLaysOutTheChaptersAndAnimatesTheMenu(){
		MainMenuControl m = Menu();
		Assert.Equal(1200, m.chapters[2].thisTransform.localPosition.x - m.chapters[1].thisTransform.localPosition.x, 2);
		LevelButton[] levels = m.chapters[0].levels;
		Assert.Equal(224, levels[1].thisTransform.localPosition.x - levels[0].thisTransform.localPosition.x, 0);
		Assert.Equal("Dehavilland Beaver", m.chapterText.text);
		Assert.True(m.menuMusic.isPlaying);
		// Matches SoundVolume / 20: the fresh install's 10 gives 0.5, as 4 gives 0.2 in the
		// settings test.
		Assert.Equal(0.5f, AudioListener.volume, 3);
		Assert.Equal(1, m.chaptersScreenPanel.alpha);
		Assert.Equal(-634, m.pointerTransform.localPosition.x, 2);

		float offset = m.backGroundRenderer.material.GetTextureOffset("_MainTex").x;
		float waves = m.bottomBGWaves.leftAnchor.absolute;
		m.ModeButtonClick();
		Host.Frame();
		Assert.True(m.backGroundRenderer.material.GetTextureOffset("_MainTex").x > offset);
		Assert.Equal(10 * 16f / 9, m.backGroundTransform.localScale.x, 3);
		Assert.NotEqual(waves, m.bottomBGWaves.leftAnchor.absolute);
		float pointerY = m.pointerTransform.localPosition.y;
		// One frame in, the pointer is partway to y = 100 and the chapters panel is fading out,
		// while the mode panel has not yet begun to fade in.
		Assert.InRange(pointerY, 100.5f, 199.5f);
		Assert.InRange(m.chaptersScreenPanel.alpha, 0.1f, 0.99f);
		Assert.Equal(0, m.modeScreenPanel.alpha);
		Host.Run(3);
		Assert.Equal(100, m.pointerTransform.localPosition.y, 0);
		Assert.Equal(0, m.chaptersScreenPanel.alpha);
		Assert.Equal(1, m.modeScreenPanel.alpha);
	}

	[Theory]
	[InlineData(1440, 12, -1, "German", 164, "Chapter 3", "German")]
	[InlineData(1920, 12, 5, "Klingon", 224, "Chapter 5", "English")]
	public void OpeningFollowsTheScreenTheProgressAndTheSavedChoices(int width, int progress, int lastChapter, string saved, int spacing, string chapter, string language){
		Screen.width = width;
		Boot();
		PlayerPrefs.SetString("Language", saved);
		MainMenuControl m = Menu(progress, lastChapter);
		LevelButton[] levels = m.chapters[0].levels;
		Assert.Equal(spacing, levels[5].thisTransform.localPosition.x - levels[4].thisTransform.localPosition.x, 0);
		Assert.Equal(chapter, m.chapterText.text);
		Assert.Equal(language, Localization.language);
	}

	[Fact]
	public void ArrowsAndSwipesStepOneChapterWithinTheEnds(){
		Boot();
		Load("MainMenu");
		Host.Frame();
		MainMenuControl m = Scenes.menu;
		m.RightArrowClick();	// the chapters panel is still fading in
		Host.Run(1);
		// The click during the fade was ignored; at the first chapter the left arrow is hidden and
		// clicking it does nothing.
		Assert.Equal("Dehavilland Beaver", m.chapterText.text);
		Assert.False(m.leftArrow.activeSelf);
		m.LeftArrowClick();
		Assert.Equal("Dehavilland Beaver", m.chapterText.text);

		m.RightArrowClick();
		Assert.Equal("Chapter 2", m.chapterText.text);
		// The current chapter's indicator takes the second sprite and the others the first.
		Assert.Equal("Airplane Circle 2", m.chapterIndicators[1].spriteName);
		Assert.Equal("Airplane Circle 1", m.chapterIndicators[0].spriteName);
		Assert.True(m.leftArrow.activeSelf && m.rightArrow.activeSelf);

		// A 300-pixel swipe to the left pages forward and 300 to the right pages back, while the
		// 100-pixel swipe in between changes nothing.
		Swipe(1200, 900);
		Assert.Equal("Chapter 3", m.chapterText.text);
		Swipe(900, 1000);
		Assert.Equal("Chapter 3", m.chapterText.text);
		Swipe(700, 1000);
		Assert.Equal("Chapter 2", m.chapterText.text);

		// Ten clicks from Chapter 2 stop at Chapter 9, where the right arrow hides.
		for(int i = 0; i < 10; i++) m.RightArrowClick();
		Assert.Equal("Chapter 9", m.chapterText.text);
		Assert.False(m.rightArrow.activeSelf);
	}

	[Fact]
	public void LevelButtonsShowLocksBadgesAndAdIcons(){
		Boot();
		// Scores 3 and 1 show as the Realistic and Idealistic badges. Progress 17 leaves chapter
		// 4's first two levels open and the third locked, and the ad icon marks the first level
		// but not the second while CH4FreeFlightLocked is still 1 from the fresh install.
		PlayerPrefs.SetInt("CH4LV1", 3);
		PlayerPrefs.SetInt("CH4LV2", 1);
		MainMenuControl m = Menu(17, 4);
		LevelButton[] levels = m.chapters[3].levels;
		Assert.False(levels[0].lockIcon.enabled);
		Assert.True(levels[0].videoAdIcon.enabled);
		Assert.True(levels[0].badgeIcon.enabled);
		Assert.Equal("Realistic", levels[0].badgeIcon.spriteName);
		Assert.False(levels[1].lockIcon.enabled);
		Assert.False(levels[1].videoAdIcon.enabled);
		Assert.Equal("Idealistic", levels[1].badgeIcon.spriteName);
		Assert.True(levels[2].lockIcon.enabled);
		Assert.False(levels[2].badgeIcon.enabled);
		Assert.False(m.comingSoonText.enabled);

		// Chapter 9's buttons all show the lock, with no number and no ad icon, and the
		// coming-soon text appears.
		for(int i = 0; i < 5; i++) m.RightArrowClick();
		Assert.All(m.chapters[8].levels, l => Assert.True(l.lockIcon.enabled && !l.levelText.enabled && !l.videoAdIcon.enabled));
		Assert.True(m.comingSoonText.enabled);
	}

	[Fact]
	public void UnlockedLevelLoadsItsChapterAndLockedOnesDoNothing(){
		MainMenuControl m = Menu();
		// Arguments are level, then chapter: level 2 of chapter 1 lies beyond progress 1 and
		// chapter 9 is locked, so neither click loads a scene.
		m.LevelButtonClick("2", "1");
		m.LevelButtonClick("1", "9");
		Host.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		m.LevelButtonClick("1", "1");
		Host.Frame();
		Assert.Equal("Dehavilland Beaver", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("LastLoadedLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("LastLoadedChapter"));
	}

	[Fact]
	public void WatchingAnAdUnlocksTheChapterAndLoadsIt(){
		MainMenuControl m = Menu(15, 4);
		// Chapter 4's first level is still ad-locked, so the click opens the ad screen instead of
		// loading.
		m.LevelButtonClick("1", "4");
		Host.Frame();
		Assert.True(m.aDScreen.activeSelf);
		Assert.Equal("Chapter 4", m.adScreenLabel.text);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		m.AdYesButtonClick();
		Host.Frame();
		Assert.Equal(0, PlayerPrefs.GetInt("CH4FreeFlightLocked"));
		Assert.Equal(4, PlayerPrefs.GetInt("LastLoadedChapter"));
		Assert.Equal("Chapter 4", Application.loadedLevelName);
	}

	[Fact]
	public void WithNoAdReadyTheNotificationOpensAndNoGoesBackAChapter(){
		MainMenuControl m = Menu(15, 4);
		// Offline, no ad can be ready, so Yes opens the notification and leaves chapter 4 locked;
		// No then returns to the chapters one chapter back, at Chapter 3.
		Application.internetReachability = NetworkReachability.NotReachable;
		m.LevelButtonClick("1", "4");
		m.AdYesButtonClick();
		Assert.True(m.notificationScreen.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("CH4FreeFlightLocked"));
		m.AdNoButtonClick();
		Assert.True(m.chaptersScreen.activeSelf);
		Assert.Equal("Chapter 3", m.chapterText.text);
	}

	[Fact]
	public void ModeSelectionSavesTheModeAndHighlightsIt(){
		MainMenuControl m = Menu();
		m.ModeButtonClick();
		Assert.True(m.modeSelectionScreen.activeSelf);
		m.Mode2Select();
		// Mode 2 is saved as 1, counting from zero; its button hides and its sprite grows to 1.1
		// while another shrinks to 0.95.
		Assert.Equal(1, PlayerPrefs.GetInt("DifficultyMode"));
		Assert.False(m.modeButtons[1].activeSelf);
		Assert.True(m.modeButtons[0].activeSelf);
		Assert.Equal(1.1f, m.modeSprites[1].localScale.x, 3);
		Assert.Equal(0.95f, m.modeSprites[2].localScale.x, 3);
	}

	[Fact]
	public void SettingsShowTheSavedValuesAndSaveEachChange(){
		Boot();
		PlayerPrefs.SetInt("PitchSensitivity", 3);
		MainMenuControl m = Menu();
		m.SettingsButtonClick();
		// Sliders hold a tenth of the saved integers: 3 shows as 0.3, and 0.73 is saved rounded,
		// as 7.
		Assert.Equal(0.3f, m.pitchSensitivitySlider.value, 3);
		Assert.Equal(1, m.volumeSlider.value);
		Assert.Equal(1, m.shadowsToggle.value);

		m.pitchSensitivitySlider.value = 0.73f;
		m.UpdateSettingsScreen(m.pitchSensitivitySlider);
		Assert.Equal(7, PlayerPrefs.GetInt("PitchSensitivity"));
		m.volumeSlider.value = 0.4f;
		m.UpdateSettingsScreen(m.volumeSlider);
		Assert.Equal(4, PlayerPrefs.GetInt("SoundVolume"));
		Assert.Equal(0.2f, AudioListener.volume, 3);
		m.ShadowButtonClick();
		Assert.Equal(0, PlayerPrefs.GetInt("Shadows"));

		m.SettingsDefaultButtonClick();
		Assert.Equal(5, PlayerPrefs.GetInt("PitchSensitivity"));
		Assert.Equal(0.5f, m.pitchSensitivitySlider.value, 3);
		Assert.Equal(0, m.shadowsToggle.value);
	}

	[Fact]
	public void LanguageButtonStepsThroughTheKnownLanguagesAndWraps(){
		MainMenuControl m = Menu();
		m.SettingsButtonClick();
		Assert.Equal("English", m.languageLabel.text);
		m.SettingsLanguageButtonClick();
		Assert.Equal("French", m.languageLabel.text);
		Assert.Equal("French", PlayerPrefs.GetString("Language"));
		// Four clicks from English come back to it, so the header of Localization.csv names four
		// languages, with French after English.
		m.SettingsLanguageButtonClick();
		m.SettingsLanguageButtonClick();
		m.SettingsLanguageButtonClick();
		Assert.Equal("English", Localization.language);
		Assert.Equal("English", m.languageLabel.text);
	}

	[Fact]
	public void BackKeyMovesBetweenTheScreensAndQuitAsksToQuit(){
		MainMenuControl m = Menu();
		Key(KeyCode.Escape);
		Assert.True(m.quitScreen.activeSelf);
		// Escape on the chapters opens the quit screen; a second Escape fades the chapters back
		// in, as it also does from settings.
		Host.Run(1);
		Assert.Equal(1, m.quitScreenPanel.alpha);
		Key(KeyCode.Escape);
		Host.Run(1);
		Assert.Equal(1, m.chaptersScreenPanel.alpha);
		Assert.Equal(0, m.quitScreenPanel.alpha);

		m.SettingsButtonClick();
		Host.Run(1);
		Key(KeyCode.Escape);
		Host.Run(1);
		Assert.Equal(1, m.chaptersScreenPanel.alpha);
		Assert.Equal(0, m.settingsScreenPanel.alpha);

		Key(KeyCode.Escape);
		Host.Run(1);
		m.DontQuitButtonClick();
		Host.Run(1);
		Assert.Equal(1, m.chaptersScreenPanel.alpha);
		Assert.False(Application.quitRequested);
		m.QuitButtonClick();
		Assert.True(Application.quitRequested);
	}

	[Theory]
	[InlineData(false, 3)]
	[InlineData(true, 10)]
	public void ReconnectedAdsShowProgressUntilAnAdIsReady(bool networkDropsAgain, float seconds){
		Application.internetReachability = NetworkReachability.NotReachable;
		Menu();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Waits up to 100 frames for the periodic network check to notice the connection and show
		// the progress dialog.
		for(int n = 0; n < 100 && !EtceteraAndroid.progressDialogShowing; n++) Host.Frame();
		Assert.True(EtceteraAndroid.progressDialogShowing);
		if(networkDropsAgain) Application.internetReachability = NetworkReachability.NotReachable;
		for(int n = 0; n < 100 && !networkDropsAgain && !Advertisement.IsReady(); n++) Host.Frame();
		// The dialog stays about 3 seconds after an ad becomes ready, or about 10 when the network
		// drops again and no ad comes; stopping 0.2 s short and then 0.2 s past checks both sides
		// of that moment.
		Host.Run(seconds - 0.2f);
		Assert.True(EtceteraAndroid.progressDialogShowing);
		Host.Run(0.4f);
		Assert.False(EtceteraAndroid.progressDialogShowing);
	}

	[Fact]
	public void ComingBackFromPauseChecksTheConnectionAtOnce(){
		Application.internetReachability = NetworkReachability.NotReachable;
		Menu();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Within 0.2 s the periodic check has not yet run, but resuming from pause runs it on the
		// next frame.
		Host.Run(0.2f);
		Assert.False(EtceteraAndroid.progressDialogShowing);
		Host.Pause(false);
		Host.Frame();
		Assert.True(EtceteraAndroid.progressDialogShowing);
	}
}
