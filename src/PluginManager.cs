using UnityEngine;
using UnityEngine.Advertisements;
using UnionAssets.FLE;
using System.Collections.Generic;


public class PluginManager : MonoBehaviour
{	
	public float splashScreenTime=2.0f;
	[HideInInspector]
	public bool playingForTheFirstTime;	// Set by "PLAYER DATA" script: easy way to ask the manager that
	public static PluginManager manager;	// just for saving processing power in processes that doesn't work with the manager (Manager shouldn't work while loading)
	public static bool isFBInit = false;
	
	string tabletInterstitialAdId = "YOUR_TABLET_INTERSTITIAL_AD_ID";
	string phoneInterstitialAdId = "YOUR_PHONE_INTERSTITIAL_AD_ID";
	private string interstitialAdId;
	
	string tabletBannerAdID = "YOUR_TABLET_BANNER_AD_ID";
	string phoneBannerAdID = "YOUR_PHONE_BANNER_AD_ID";
	private string bannerAdId;
	
	NetworkReachability prevNetworkReachability;
	
	int interstitialCounter;
	int interstitialFrequency = 4;
	bool mopubBannerAdLoaded, moPubInterstitialAdLoaded, moPubInterstitialAdLoading;	// We need these so bools to know if ad are created or not.
	
	public static string googlePlayStoreURL = "http://store.example/app";
	bool intFlag=false;
	bool quitGameRequest=false;


	/// Android Only =============================
	static Dictionary<string, int> intPreferences;		// for integer preferences
	static Dictionary<string, int> stringPreferences;	// for string preferences
	/// =========================================
	
	void Start()
	{
		manager = this;	// Setup manager for scripts
        moPubInterstitialAdLoaded = false;
        moPubInterstitialAdLoading = false;
		DontDestroyOnLoad(gameObject);	//This object is set to be persistent
		// Must run before the banner branch below, because only SetupPlayerData sets
		// playingForTheFirstTime.
		SetupPlayerData();	// Recovering player history and options from last game (with a lot of work from playerData, this is REALLY important to know if user is playing for the first time or not)
		
		if(playingForTheFirstTime)
			Invoke("CreateBannerAd", 30.0f);	// Create the adBanner
		else
			CreateBannerAd();
		
		prevNetworkReachability = Application.internetReachability;	// Set the "network status" reference
		
		PlayerPrefs.SetInt("LoadLevel", -1);
		PlayerPrefs.Save();

		// Experimental unity Ads
		if (Advertisement.isSupported && Application.internetReachability != NetworkReachability.NotReachable){
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		}
		interstitialCounter = 0;



        // THIS IS FOR ANDROID ***************************
		if(SystemInfo.systemMemorySize > 500)	// If the device has more than 512 ram (~5th gen) Then we initialize adMob for a better experience, We don't want low-tec devices to have "Get a NEW device" to run our game, do we?
		{
			// Google mobile ad support livin this heah!*
			GoogleMobileAd.Init();

			// Event propagation
			GoogleMobileAd.controller.addEventListener("on_interstitial_ad_loaded", OnInterstitialsLoaded);
			GoogleMobileAd.controller.addEventListener("on_interstitial_ad_failed_loading", onInterstitialFailedEvent);
		}
	}
	
	void SetupPlayerData()		// Setup PlayerSettings or load saved ones.
	{
        const int preCurrentVersion = 100;
        const int currentVersion = 1000;

		if(PlayerPrefs.HasKey(preCurrentVersion.ToString()) && !PlayerPrefs.HasKey(preCurrentVersion.ToString()))	// Update from pre-1.0 to current version
		{			
			PlayerPrefs.DeleteAll();			
			PlayerPrefs.Save();
			PlayerPrefs.SetInt(currentVersion.ToString(), currentVersion);
			
			// Restoring freeFlight Levels
			for(int i = 3; i <= 8; i++)
				PlayerPrefs.SetInt("CH" + i + "FreeFlightLocked", 0);
		}
		
		// A missing version key counts as a new install. All saved prefs are wiped before defaults
		// are written, and only this path sets playingForTheFirstTime.
		if(!PlayerPrefs.HasKey(preCurrentVersion.ToString()))		// New install (First time playing this game)
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			PlayerPrefs.SetInt(preCurrentVersion.ToString(), preCurrentVersion);		// Save version number
            PlayerPrefs.SetInt("PlayCount", 0);
            PlayerPrefs.SetInt("AlreadyRated", 0);
			PlayerPrefs.SetInt("DifficultyMode", 0);
			PlayerPrefs.SetInt("LevelProgress", 1);
			
			// FreeFlight
			for(int i = 1; i <= 12; i++)
			{
				for(int k = 1; k <= 5; k++)		// 5 levels per chapter
					PlayerPrefs.SetInt("CH" + i + "LV" + k, 0);
				
				// Chapters 1–3 start unlocked; chapters 4–12 start locked.
				PlayerPrefs.SetInt("CH" + i + "FreeFlightLocked", i < 4 ? 0 : 1);
			}
			
			// Options
			PlayerPrefs.SetInt("PitchSensitivity", 5);
			PlayerPrefs.SetInt("RollSensitivity", 5);
			PlayerPrefs.SetInt("SoundVolume", 10);
			// InverseLerp clamps to 0..1, so 1000 MB gives 5 and 2000 MB or more gives 10.
			PlayerPrefs.SetInt("TerrainQuality", Mathf.RoundToInt(10 * Mathf.InverseLerp(0.0f, 2000.0f, SystemInfo.systemMemorySize)));
			PlayerPrefs.SetInt("Trees", SystemInfo.systemMemorySize > 1100 ? 1 : 0);
			PlayerPrefs.SetInt("Shadows", SystemInfo.systemMemorySize > 500 ? 1 : 0);
			PlayerPrefs.SetInt("Vibration", 0);
			PlayerPrefs.SetString("Language", "" + Application.systemLanguage);
			PlayerPrefs.SetInt("AdsEnabled", 1);
			PlayerPrefs.SetInt("RewindCounter", 3);
			
			playingForTheFirstTime = true;
		}
		
		// Initialize the LoadLevelScreen
		PlayerPrefs.SetInt("LastLoadedLevel", -1);
		PlayerPrefs.SetInt("LastLoadedChapter", -1);
		PlayerPrefs.SetInt("LastCameraIndex", -1);		
		
		PlayerPrefs.Save();
	}
	
	public bool AdAutoConnection()
	{
		bool value = false;
		// Re-initializes only on a change from unreachable to reachable. prevNetworkReachability
		// is updated on every call, so each reconnection triggers at most once.
		if (Advertisement.isSupported && !Advertisement.IsReady() &&
		    prevNetworkReachability == NetworkReachability.NotReachable &&
		    Application.internetReachability != NetworkReachability.NotReachable)
		{
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
			value = true;
		}
		prevNetworkReachability = Application.internetReachability;
		return value;
	}
	
	public void CreateBannerAd()
	{	
	
	}
	
	public void ToggleBannerAd(bool state)
	{
		
	}

	public void ShowInterstitialAd(bool levelWin)
	{
		// The counter only grows here. On devices with 500 MB or less, or with ads off, it stays
		// at 0, so nothing is loaded or shown. This is the same memory threshold that gates AdMob
		// setup in Start.
		if(SystemInfo.systemMemorySize > 500)
		{
			if(PlayerPrefs.GetInt("AdsEnabled") == 1)
			{
				if(levelWin)
				{
					interstitialCounter++;
					interstitialCounter++;
				} 
				else
				{
					interstitialCounter++;
				}
			}
		}
			
			
		// Worked example with frequency 4: a win adds 2, so counter 0 becomes 2 (frequency-2) and
		// starts loading; a loss from 2 gives 3 (frequency-1). The loading flag keeps a second
		// call from sending another request.
		if(interstitialCounter == interstitialFrequency-1 || interstitialCounter == interstitialFrequency-2)
		{
			// if MoPub Ad hasn't been loaded yet
			// attempt to create and load one!
			if(!moPubInterstitialAdLoaded && !moPubInterstitialAdLoading)
			{
				moPubInterstitialAdLoading = true;
				GoogleMobileAd.LoadInterstitialAd();
			}
		}
			
		
		if(interstitialCounter >= interstitialFrequency)
		{
			if(moPubInterstitialAdLoaded)
				GoogleMobileAd.ShowInterstitialAd();
				
			// Subtracting instead of zeroing keeps the surplus. From 3, a win gives 5, which shows
			// an ad and leaves 1 toward the next one.
			interstitialCounter -= interstitialFrequency;
			// Both flags are cleared even when no ad was ready, so the next cycle requests a fresh
			// one.
			moPubInterstitialAdLoading = false;
			moPubInterstitialAdLoaded = false;
		}
	}
	
	public void LoadMenu()
	{
		Application.LoadLevel("MainMenu");
	}
	
	public void QuitGame()
	{
		// Repeated calls leave a single pending request.
		if(!quitGameRequest)
			quitGameRequest = true;
	}
	
	void PopUpButtonClicked(string button)
	{
		// The flag is cleared before the answer is read, so any button ends the quit request.
		// Without a pending request, "Yes" loads scene "17".
		if(quitGameRequest)
		{
			quitGameRequest = false;
			
			switch(button)
			{
				case "Yes": Application.Quit(); 
						break;
						
				case "No": break;
			}
			return;
		}
		switch(button)
		{
			case "Yes":
				Application.LoadLevel("17");
				break;
				
			case "No":
				break;
		}
	}
	
	public void ShowRateUsPopup()
	{
	}

	public void ShowEtceteraMessage(string title, string message, string buttonLabel)
	{
	}
	
	public void ShowToast(string text, bool useShortDuration)
	{
	}
	
 	public void BannerAdLoaded()
	{
		GameObject uiCamera = GameObject.FindGameObjectWithTag("UICamera");
		// With no object tagged "UICamera", the banner is hidden.
		if(uiCamera)
			uiCamera.SendMessage("BannerAdLoaded");
		else
			ToggleBannerAd(false);
	}
	
	// Banner Events
	void onAdFailedEvent()
	{
	}
	void onAdClickedEvent()
	{
	}
	void onAdExpandedEvent()
	{
	}
	void onAdCollapsedEvent()
	{
	}

	// Interstitial Events
	public void OnInterstitialsLoaded()
	{
		 moPubInterstitialAdLoaded = true;
	
	}
	
	/// <summary>
	/// Clearing the loading flag lets the next qualifying ShowInterstitialAd call request again.
	/// </summary>
	void onInterstitialFailedEvent()
	{
		moPubInterstitialAdLoading = false;	// Resend Interstitial Load request
	}
	
	void onInterstitialShownEvent()
	{		
		
	}
	
	void onInterstitialClickedEvent()
	{
	}
	
	void onInterstitialDismissedEvent()
	{
		
	}
}
