// Stand-ins for the ad and dialog services, which are not rebuilt here: Unity Ads
// (UnityEngine.Advertisements), the Android ad plug-in (GoogleMobileAd with the UnionAssets.FLE
// dispatcher) and the Android dialog plug-in (EtceteraAndroid). A Unity Ads video is ready a second
// after initializing and interstitials load at once, while the network is reachable; shown ads and
// dialogs are only logged.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool isSupported=true;
		internal static bool initialized;
		static float readyTime;
		public static void Initialize(string gameId,bool testMode){ initialized=true; readyTime=Time.time+1; Debug.Log("Unity Ads initialized"); }
		public static bool IsReady(){ return initialized && Time.time>=readyTime && Application.internetReachability!=NetworkReachability.NotReachable; }
		public static void Show(string zoneId,ShowOptions options){
			Debug.Log("Unity Ads video shown");
			options.resultCallback(ShowResult.Finished);
		}
	}
}

namespace UnionAssets.FLE {
	public delegate void EventHandlerFunction();

	public class EventDispatcher {
		readonly Dictionary<string,List<EventHandlerFunction>> listeners=new Dictionary<string,List<EventHandlerFunction>>();
		public void addEventListener(string eventName,EventHandlerFunction handler){
			if(!listeners.ContainsKey(eventName)) listeners[eventName]=new List<EventHandlerFunction>();
			listeners[eventName].Add(handler);
		}
		public void dispatch(string eventName){
			List<EventHandlerFunction> handlers;
			if(listeners.TryGetValue(eventName,out handlers)) foreach(EventHandlerFunction h in handlers.ToArray()) h();
		}
	}
}

public static class GoogleMobileAd {
	public static EventDispatcher controller;
	public static void Init(){ controller=new EventDispatcher(); }
	public static void LoadInterstitialAd(){
		Debug.Log("Interstitial ad requested");
		controller.dispatch(Application.internetReachability!=NetworkReachability.NotReachable ? "on_interstitial_ad_loaded" : "on_interstitial_ad_failed_loading");
	}
	public static void ShowInterstitialAd(){ Debug.Log("Interstitial ad shown"); }
}

public static class EtceteraAndroid {
	public static bool progressDialogShowing;
	public static void showProgressDialog(string title,string message){ progressDialogShowing=true; Debug.Log("Progress dialog: "+title+" "+message); }
	public static void hideProgressDialog(){ progressDialogShowing=false; Debug.Log("Progress dialog hidden"); }
}
