/*
 * Checks PluginManager's first-run defaults, ad start-up, interstitial pacing, reconnection
 * reporting, quit dialog and banner forwarding, each after Boot. Results are read from
 * PlayerPrefs, Advertisement.IsReady and the log lines counted by Count; the dialog's answers are
 * fed in by reflection through Answer.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class PluginManagerTests : HostTest {
	[Fact]
	public void FreshInstallWritesTheDefaultsAndStartsTheAdServices(){
		// A fresh install wipes earlier keys, locks chapters 4 and 12 behind ads while chapter 3
		// stays open, picks settings for 1000 MB of memory and takes the language from the system.
		SystemInfo.systemMemorySize = 1000;
		Application.systemLanguage = SystemLanguage.French;
		PlayerPrefs.SetInt("Leftover", 1);
		Boot();
		Assert.True(PluginManager.manager.playingForTheFirstTime);
		Assert.False(PlayerPrefs.HasKey("Leftover"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelProgress"));
		Assert.Equal(0, PlayerPrefs.GetInt("CH3FreeFlightLocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("CH4FreeFlightLocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("CH12FreeFlightLocked"));
		Assert.Equal(0, PlayerPrefs.GetInt("CH12LV5", -1));
		Assert.Equal(5, PlayerPrefs.GetInt("RollSensitivity"));
		Assert.Equal(10, PlayerPrefs.GetInt("SoundVolume"));
		Assert.Equal(5, PlayerPrefs.GetInt("TerrainQuality"));
		Assert.Equal(0, PlayerPrefs.GetInt("Trees"));
		Assert.Equal(1, PlayerPrefs.GetInt("Shadows"));
		Assert.Equal("French", PlayerPrefs.GetString("Language"));
		Assert.Equal(1, PlayerPrefs.GetInt("AdsEnabled"));
		Assert.Equal(3, PlayerPrefs.GetInt("RewindCounter"));
		Assert.Equal(-1, PlayerPrefs.GetInt("LastLoadedLevel"));
		Host.Run(1.1f);
		Assert.True(Advertisement.IsReady());
		Assert.NotNull(GoogleMobileAd.controller);
	}

	[Fact]
	public void LaterStartKeepsTheProgressAndResetsTheLastLoadedLevel(){
		Boot();
		PlayerPrefs.SetInt("LevelProgress", 7);
		PlayerPrefs.SetInt("LastLoadedChapter", 2);
		// Host.Reset keeps PlayerPrefs, so this Boot is a later start: the progress stays and the
		// last chapter returns to -1.
		Host.Reset();
		Boot();
		Assert.False(PluginManager.manager.playingForTheFirstTime);
		Assert.Equal(7, PlayerPrefs.GetInt("LevelProgress"));
		Assert.Equal(-1, PlayerPrefs.GetInt("LastLoadedChapter"));
	}

	[Fact]
	public void OfflineSmallDeviceStartsWithoutAdsAndLowSettings(){
		// 500 MB gives terrain quality 2 and no shadows; offline at boot, the ad services stay
		// unstarted even after the network returns.
		SystemInfo.systemMemorySize = 500;
		Application.internetReachability = NetworkReachability.NotReachable;
		Boot();
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Assert.False(Advertisement.IsReady());
		Assert.Null(GoogleMobileAd.controller);
		Assert.Equal(2, PlayerPrefs.GetInt("TerrainQuality"));
		Assert.Equal(0, PlayerPrefs.GetInt("Shadows"));
	}

	[Fact]
	public void InterstitialIsRequestedAheadAndShownAtTheFrequency(){
		Boot();
		PluginManager manager = PluginManager.manager;
		// By the comments, the count grows by 2 for true and 1 for false; a request goes out at 2
		// when nothing is loaded, and from 4 a loaded ad is shown and the excess kept.
		manager.ShowInterstitialAd(true);	// 2: requested, and it loads
		manager.ShowInterstitialAd(false);	// 3: already loaded, no new request
		Assert.Equal(1, Count("Interstitial ad requested"));
		Assert.Equal(0, Count("Interstitial ad shown"));
		manager.ShowInterstitialAd(true);	// 5: shown, 1 carried over
		Assert.Equal(1, Count("Interstitial ad shown"));
		manager.ShowInterstitialAd(false);	// 2: a new cycle requests again
		Assert.Equal(2, Count("Interstitial ad requested"));
	}

	[Fact]
	public void FailedInterstitialLetsTheNextCallRequestAgainAndNothingIsShown(){
		Boot();
		Application.internetReachability = NetworkReachability.NotReachable;
		PluginManager manager = PluginManager.manager;
		// A failed load leaves nothing loaded, so the next call requests again, and at 4 there is
		// nothing to show.
		manager.ShowInterstitialAd(true);	// 2: requested, fails
		manager.ShowInterstitialAd(false);	// 3: requested again
		manager.ShowInterstitialAd(false);	// 4: nothing loaded to show
		manager.ShowInterstitialAd(false);	// 1
		Assert.Equal(2, Count("Interstitial ad requested"));
		Assert.Equal(0, Count("Interstitial ad shown"));
	}

	[Theory]
	[InlineData(500, 1)]
	[InlineData(2048, 0)]
	public void InterstitialsNeverCountOnSmallDevicesOrWithAdsOff(int memory, int adsEnabled){
		SystemInfo.systemMemorySize = memory;
		Boot();
		PlayerPrefs.SetInt("AdsEnabled", adsEnabled);
		for(int i = 0; i < 4; i++) PluginManager.manager.ShowInterstitialAd(true);
		// Small memory or AdsEnabled 0 stops every interstitial log line, requested or shown.
		Assert.Equal(0, Count("Interstitial ad"));
	}

	[Fact]
	public void AdAutoConnectionAnswersOnlyTheFirstCallAfterTheNetworkReturns(){
		Application.internetReachability = NetworkReachability.NotReachable;
		Boot();
		PluginManager manager = PluginManager.manager;
		Assert.False(manager.AdAutoConnection());
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Only the first call after the network returns reports it.
		Assert.True(manager.AdAutoConnection());
		Assert.False(manager.AdAutoConnection());
		Host.Run(1.1f);
		Assert.True(Advertisement.IsReady());
		// With Unity Ads initialized, the network coming back makes an ad ready: nothing to report.
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.False(manager.AdAutoConnection());
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Assert.False(manager.AdAutoConnection());
	}

	// As the dialog plug-in calls it, by name.
	static void Answer(string button){
		// PopUpButtonClicked is private, so it is found by name and invoked on the manager.
		typeof(PluginManager).GetMethod("PopUpButtonClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(PluginManager.manager, new object[]{ button });
	}

	[Fact]
	public void QuitRequestIsAnsweredOnceByTheDialog(){
		Boot();
		PluginManager.manager.QuitGame();
		PluginManager.manager.QuitGame();
		Answer("Yes");
		Assert.True(Application.quitRequested);
		Application.quitRequested = false;
		// A second Yes with no quit pending does not quit; after a frame the log names scene '17'.
		Answer("Yes");
		Host.Frame();
		Assert.False(Application.quitRequested);
		Assert.Contains("Scene '17'", log.ToString());
		PluginManager.manager.QuitGame();
		Answer("No");
		Answer("No");
		Assert.False(Application.quitRequested);
		PluginManager.manager.LoadMenu();
		Host.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void BannerLoadedGoesToTheUICameraWhereThereIsOne(){
		Boot();
		// The Boot scene has no UI Root, so nothing is sent; in MainMenu the notice goes to UI
		// Root by SendMessage.
		PluginManager.manager.BannerAdLoaded();
		Assert.Equal(0, Count("BannerAdLoaded"));
		Load("MainMenu");
		PluginManager.manager.BannerAdLoaded();
		Assert.Equal(1, Count("SendMessage BannerAdLoaded to UI Root"));
	}
}
