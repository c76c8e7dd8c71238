// The engine's part of this console host, beside the Unity stand-in: it keeps the world's objects,
// builds the scenes registered by name, runs the frames at a fixed step and sends the engine's
// messages (Awake, Start, Update, triggers, Invoke, OnApplicationPause, OnDrawGizmos).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine {
	public static class Host {
		public static float step=0.02f;
		internal static readonly List<GameObject> objects=new List<GameObject>();
		internal static readonly List<Tuple<MonoBehaviour,string,float>> invokes=new List<Tuple<MonoBehaviour,string,float>>();
		internal static readonly List<Tuple<Object,float>> destroys=new List<Tuple<Object,float>>();
		internal static string levelToLoad;
		static readonly Dictionary<string,Action> scenes=new Dictionary<string,Action>();
		static HashSet<Tuple<Collider,Collider>> touching=new HashSet<Tuple<Collider,Collider>>();

		static Host(){ Reset(); }

		public static void Register(string scene,Action build){ scenes[scene]=build; }

		// Destroys every object and sets time, input and the device back to a phone's plain defaults.
		public static void Reset(){
			foreach(GameObject o in objects.ToArray()) Destroy(o);
			objects.Clear(); invokes.Clear(); destroys.Clear(); touching.Clear();
			levelToLoad=null;
			Time.time=Time.unscaledTime=Time.deltaTime=Time.unscaledDeltaTime=Time.timeSinceLevelLoad=0;
			Input.touches=new Touch[0]; Input.keyUp=KeyCode.None; Input.gyro=new Gyroscope();
			Screen.width=1920; Screen.height=1080;
			SystemInfo.systemMemorySize=2048; SystemInfo.supportsGyroscope=true;
			Application.internetReachability=NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.systemLanguage=SystemLanguage.English;
			Application.loadedLevelName=""; Application.quitRequested=false;
			AudioListener.volume=1; Gizmos.color=Color.white;
			Advertisement.initialized=false; GoogleMobileAd.controller=null; EtceteraAndroid.progressDialogShowing=false;
			Localization.language="English";
		}

		public static void Run(float seconds){
			for(int n=(int)Math.Round(seconds/step);n>0;n--) Frame();
		}

		public static void Frame(){
			Time.deltaTime=Time.unscaledDeltaTime=step;
			Time.time+=step; Time.unscaledTime+=step; Time.timeSinceLevelLoad+=step;
			Awaken();
			foreach(MonoBehaviour b in Running()) if(b.awoken && !b.started){ b.started=true; Call(b,"Start",null); }
			Triggers();
			foreach(MonoBehaviour b in Running()) if(b.started && b.enabled) Call(b,"Update",null);
			foreach(var i in invokes.Where(i => i.Item3<=Time.time).ToArray()){
				invokes.Remove(i);
				if(i.Item1) Call(i.Item1,i.Item2,null);
			}
			foreach(var d in destroys.Where(d => d.Item2<=Time.time).ToArray()){
				destroys.Remove(d);
				Destroy(d.Item1);
			}
			Input.keyUp=KeyCode.None;
			if(levelToLoad!=null) Load(levelToLoad);
			objects.RemoveAll(o => o.destroyed);
		}

		public static void Pause(bool paused){ foreach(MonoBehaviour b in Running()) Call(b,"OnApplicationPause",paused); }
		public static void DrawGizmos(){ foreach(MonoBehaviour b in Running()) Call(b,"OnDrawGizmos",null); }

		// Every object not kept by DontDestroyOnLoad goes; then the scene is built and awoken.
		static void Load(string name){
			levelToLoad=null;
			foreach(GameObject o in objects.ToArray()){
				Transform root=o.transform;
				while(root.parent) root=root.parent;
				if(!root.gameObject.kept) Destroy(o);
			}
			objects.RemoveAll(o => o.destroyed);
			Time.timeSinceLevelLoad=0;
			Action build;
			// Unlike Unity, an unknown name still clears the current scene before the error is
			// logged, and loadedLevelName keeps the old name.
			if(!scenes.TryGetValue(name,out build)){ Debug.LogError("Scene '"+name+"' couldn't be loaded"); return; }
			Application.loadedLevelName=name;
			Debug.Log("Loaded scene "+name);
			build();
			Awaken();
		}

		static void Awaken(){
			foreach(MonoBehaviour b in Running(false)) if(!b.awoken){ b.awoken=true; Call(b,"Awake",null); }
		}

		// The behaviours of active objects, enabled ones only unless told otherwise.
		static MonoBehaviour[] Running(bool enabledOnly=true){
			return Alive<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy && (b.enabled || !enabledOnly)).ToArray();
		}

		internal static T[] Alive<T>() where T : Component {
			return objects.ToArray().SelectMany(o => o.components.OfType<T>()).Where(c => !c.destroyed).ToArray();
		}

		internal static void Destroy(Object obj){
			if(obj==null) return;
			// Destruction takes effect at once, unlike Unity, which destroys at the end of the
			// frame.
			obj.destroyed=true;
			Component c=obj as Component;
			if(c!=null && !(c is Transform)){ c.gameObject.components.Remove(c); return; }
			GameObject go=obj as GameObject ?? c.gameObject;
			go.destroyed=true;
			foreach(Component part in go.components) part.destroyed=true;
			foreach(GameObject o in objects.Where(o => !o.destroyed && o.transform.parent && o.transform.parent.gameObject==go).ToArray()) Destroy(o);
		}

		// Each pair of overlapping colliders with a trigger among them gets OnTriggerEnter once and
		// OnTriggerExit when they part.
		static void Triggers(){
			BoxCollider[] live=Alive<BoxCollider>().Where(c => c.Live).ToArray();
			var now=new HashSet<Tuple<Collider,Collider>>();
			// Unlike Unity, no Rigidbody is needed. Any overlapping pair of box colliders on
			// different objects, with a trigger among them, counts.
			for(int i=0;i<live.Length;i++) for(int j=i+1;j<live.Length;j++)
				if((live[i].isTrigger || live[j].isTrigger) && live[i].gameObject!=live[j].gameObject && live[i].Overlaps(live[j]))
					now.Add(Tuple.Create((Collider)live[i],(Collider)live[j]));
			foreach(var p in now.Except(touching)){ Send(p.Item1.gameObject,"OnTriggerEnter",p.Item2,true); Send(p.Item2.gameObject,"OnTriggerEnter",p.Item1,true); }
			foreach(var p in touching.Except(now)){ Send(p.Item1.gameObject,"OnTriggerExit",p.Item2,true); Send(p.Item2.gameObject,"OnTriggerExit",p.Item1,true); }
			touching=now;
		}

		internal static bool Send(GameObject go,string message,object arg,bool activeOnly){
			bool received=false;
			if(go.activeInHierarchy || !activeOnly)
				foreach(MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) received|=Call(b,message,arg);
			return received;
		}

		static readonly Dictionary<Tuple<Type,string>,MethodInfo> methods=new Dictionary<Tuple<Type,string>,MethodInfo>();

		// Finds the message by name, public or private, and passes its one parameter where it has one.
		static bool Call(MonoBehaviour b,string message,object arg){
			var key=Tuple.Create(b.GetType(),message);
			MethodInfo m;
			if(!methods.TryGetValue(key,out m))
				methods[key]=m=b.GetType().GetMethod(message,BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance);
			if(m==null || b.destroyed) return false;
			// An exception thrown by a message propagates and ends the frame. Unity logs it and
			// goes on with the other scripts.
			m.Invoke(b,BindingFlags.DoNotWrapExceptions,null,m.GetParameters().Length==0 ? null : new[]{ arg },null);
			return true;
		}
	}
}
