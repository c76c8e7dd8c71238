// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, time, input,
// physics, scene loading and player prefs, with Unity's behaviour where the game's scripts rely on
// it. Written for this console host, not Unity's code; Host below plays the engine's frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		static bool Dead(Object o){ return (object)o==null || o.destroyed; }
		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a,Object b){ return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a,b); }
		public static bool operator !=(Object a,Object b){ return !(a==b); }
		public static implicit operator bool(Object o){ return !Dead(o); }
		public static void Destroy(Object obj){ Host.Destroy(obj); }
		public static void Destroy(Object obj,float t){ Host.destroys.Add(Tuple.Create(obj,Time.time+t)); }
		public static void DontDestroyOnLoad(Object obj){ (obj as GameObject ?? ((Component)obj).gameObject).kept=true; }
	}

	public class GameObject : Object {
		public string name;
		public string tag="Untagged";
		public int layer;
		public readonly Transform transform;
		internal bool active=true, kept;
		internal readonly List<Component> components=new List<Component>();
		public GameObject(string name){
			this.name=name;
			transform=new Transform();
			transform.gameObject=this;
			components.Add(transform);
			Host.objects.Add(this);
		}
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent==null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// This only sets the flag. Unlike Unity, no OnEnable or OnDisable is sent. Behaviours on a
		/// newly active object get Awake only at the host's next Awaken pass.
		/// </summary>
		public void SetActive(bool value){ active=value; }
		// New strings and arrays start empty, as Unity's serializer leaves them.
		public T AddComponent<T>() where T : Component, new() {
			// Unlike Unity, which runs Awake inside AddComponent on an active object, Awake here
			// waits for the host's next Awaken pass. Fields set right after AddComponent are
			// therefore in place when Awake runs.
			T c=new T();
			c.gameObject=this;
			foreach(FieldInfo f in typeof(T).GetFields(BindingFlags.Public|BindingFlags.Instance)){
				if(f.GetValue(c)!=null) continue;
				if(f.FieldType==typeof(string)) f.SetValue(c,"");
				else if(f.FieldType.IsArray) f.SetValue(c,Array.CreateInstance(f.FieldType.GetElementType(),0));
			}
			components.Add(c);
			return c;
		}
		public void SendMessage(string methodName){
			// Every call is also written to the console, which Unity does not do.
			Debug.Log("SendMessage "+methodName+" to "+name);
			if(!Host.Send(this,methodName,null,false)) Debug.LogError("SendMessage "+methodName+" has no receiver!");
		}
		public static GameObject FindGameObjectWithTag(string tag){
			return Host.objects.FirstOrDefault(o => o.tag==tag && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public void SendMessage(string methodName){ gameObject.SendMessage(methodName); }
	}

	public class Behaviour : Component {
		public bool enabled=true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public void Invoke(string methodName,float time){ Host.invokes.Add(Tuple.Create(this,methodName,Time.time+time)); }
	}

	// Positions only: no rotation or scale in the hierarchy.
	public class Transform : Component {
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale=Vector3.one;
		public Transform parent {
			get { return parentTransform; }
			set { Vector3 p=position; parentTransform=value; position=p; }
		}
		public Vector3 position {
			get { return parent ? parent.position+localPosition : localPosition; }
			set { localPosition=parent ? value-parent.position : value; }
		}
		public Vector3 InverseTransformPoint(Vector3 p){ return p-position; }
	}

	public class Collider : Component {
		public bool enabled=true, isTrigger;
		internal bool Live { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size=Vector3.one;
		internal Vector3 Min { get { return transform.position+center-size/2; } }
		internal Vector3 Max { get { return transform.position+center+size/2; } }
		internal bool Overlaps(BoxCollider o){
			for(int a=0;a<3;a++) if(Min[a]>=o.Max[a] || o.Min[a]>=Max[a]) return false;
			return true;
		}
		// Distance along the ray to the box; a ray starting inside does not hit it, as in Unity.
		internal bool Hit(Ray ray,out float distance){
			float near=0, far=float.PositiveInfinity;
			bool inside=true;
			distance=0;
			for(int a=0;a<3;a++){
				float o=ray.origin[a], d=ray.direction[a], lo=Min[a], hi=Max[a];
				inside&=o>=lo && o<=hi;
				if(Math.Abs(d)<1e-9){
					if(o<lo || o>hi) return false;
					continue;
				}
				float t1=(lo-o)/d, t2=(hi-o)/d;
				near=Math.Max(near,Math.Min(t1,t2));
				far=Math.Min(far,Math.Max(t1,t2));
			}
			distance=near;
			return !inside && near<=far;
		}
	}

	// Keeps its texture offsets; colours are not drawn, so nothing keeps them.
	public class Material {
		readonly Dictionary<string,Vector2> offsets=new Dictionary<string,Vector2>();
		public void SetColor(string name,Color color){}
		public void SetTextureOffset(string name,Vector2 offset){ offsets[name]=offset; }
		public Vector2 GetTextureOffset(string name){ Vector2 o; offsets.TryGetValue(name,out o); return o; }
	}

	public class Renderer : Component {
		public bool enabled=true;
		/// <summary>
		/// A plain field. Unlike Unity's renderer.material, reading it does not make a per-renderer
		/// copy.
		/// </summary>
		public Material material=new Material();
	}

	public class SpriteRenderer : Renderer {}

	public class AudioSource : Behaviour {
		/// <summary>
		/// Only Play sets this, and nothing clears it. In Unity, isPlaying is read-only and turns
		/// false when the clip ends.
		/// </summary>
		public bool isPlaying;
		public void Play(){ isPlaying=true; }
	}

	public class AudioListener : Behaviour {
		public static float volume;
	}

	// An orthographic camera looking along +z.
	public class Camera : Behaviour {
		public float orthographicSize=5;
		public Ray ScreenPointToRay(Vector3 p){
			float h=orthographicSize, w=h*Screen.width/Screen.height;
			return new Ray(transform.position+new Vector3((p.x/Screen.width*2-1)*w,(p.y/Screen.height*2-1)*h,0),new Vector3(0,0,1));
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin,Vector3 direction){ this.origin=origin; this.direction=direction.normalized; }
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public struct LayerMask {
		public int value;
		public static implicit operator LayerMask(int value){ return new LayerMask{ value=value }; }
	}

	public static class Physics {
		public static bool Raycast(Vector3 origin,Vector3 direction,out RaycastHit hitInfo,float maxDistance){
			return Raycast(new Ray(origin,direction),out hitInfo,maxDistance,~(1<<2));
		}
		// The nearest enabled box collider on an active object of the masked layers.
		public static bool Raycast(Ray ray,out RaycastHit hitInfo,float maxDistance,int layerMask){
			hitInfo=new RaycastHit{ distance=maxDistance };
			foreach(BoxCollider c in Host.Alive<BoxCollider>()){
				float d;
				if(c.Live && (layerMask & (1<<c.gameObject.layer))!=0 && c.Hit(ray,out d) && d<=hitInfo.distance)
					hitInfo=new RaycastHit{ point=ray.origin+ray.direction*d, distance=d, collider=c };
			}
			return hitInfo.collider!=null;
		}
	}

	public static class Time {
		public static float time, deltaTime, unscaledTime, unscaledDeltaTime, timeSinceLevelLoad;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public class Gyroscope {
		public bool enabled;
		public float updateInterval;
		public Quaternion attitude=Quaternion.identity;
	}

	// Set by the host as a phone would deliver them; keyUp lasts one frame.
	public static class Input {
		public static Touch[] touches;
		public static KeyCode keyUp;
		public static Gyroscope gyro;
		public static int touchCount { get { return touches.Length; } }
		// The mouse button follows the first touch, as on a touch screen.
		public static bool GetMouseButtonDown(int button){ return button==0 && touchCount>0 && touches[0].phase==TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button){ return button==0 && touchCount>0 && (touches[0].phase==TouchPhase.Ended || touches[0].phase==TouchPhase.Canceled); }
		public static bool GetKeyUp(KeyCode key){ return keyUp==key; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English, French, German, Spanish, Japanese }

	public static class Screen { public static int width, height; }
	public static class SystemInfo {
		public static int systemMemorySize;
		public static bool supportsGyroscope;
	}

	public static class Application {
		public static NetworkReachability internetReachability;
		public static SystemLanguage systemLanguage;
		public static string loadedLevelName;
		public static bool quitRequested;
		// The scene is built at the end of the frame.
		public static void LoadLevel(string name){ Host.levelToLoad=name; }
		public static void Quit(){ quitRequested=true; Debug.Log("Application.Quit"); }
	}

	// Kept in PlayerPrefs.txt in the current folder: one "i" or "s", key and value a line, tab separated.
	public static class PlayerPrefs {
		const string file="PlayerPrefs.txt";
		static Dictionary<string,object> loaded;
		static Dictionary<string,object> Prefs {
			get {
				if(loaded==null){
					loaded=new Dictionary<string,object>();
					if(File.Exists(file)) foreach(string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')))
						loaded[p[1]]=p[0]=="i" ? (object)int.Parse(p[2]) : p[2];
				}
				return loaded;
			}
		}
		public static bool HasKey(string key){ return Prefs.ContainsKey(key); }
		public static int GetInt(string key,int defaultValue=0){ object v; return Prefs.TryGetValue(key,out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key,string defaultValue=""){ object v; return Prefs.TryGetValue(key,out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key,int value){ Prefs[key]=value; }
		public static void SetString(string key,string value){ Prefs[key]=value; }
		public static void DeleteAll(){ Prefs.Clear(); }
		/// <summary>
		/// Only Save writes the file. Unity also writes PlayerPrefs when the application quits.
		/// </summary>
		public static void Save(){ File.WriteAllLines(file,Prefs.Select(p => (p.Value is int ? "i" : "s")+"\t"+p.Key+"\t"+p.Value)); }
	}

	public static class Debug {
		public static void Log(object message){ Console.WriteLine(message); }
		public static void LogError(object message){ Console.WriteLine("Error: "+message); }
	}

	// The editor's gizmo pass: keeps the colour, draws nothing.
	public static class Gizmos {
		public static Color color;
		public static void DrawWireSphere(Vector3 center,float radius){}
	}

	public class HideInInspector : Attribute {}
}
