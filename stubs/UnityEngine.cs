// Stand-in for the Unity engine's UnityEngine namespace, written from what the scripts call so that
// they build and run on .NET. It is not Unity: objects, messages, timers, scenes, preferences and input
// are kept in memory and driven frame by frame by the host side (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }
		public static implicit operator bool(Object o){ return o != null && !o.destroyed; }

		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject copy = Engine.Copy(source, null);
			copy.name += "(Clone)";
			if(original is GameObject)
				return copy as T;
			return (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
		}
		public static void Destroy(Object o){
			// Given a component, this destroys the component's whole GameObject at the end of the
			// frame, unlike Unity, which removes only that component.
			Engine.doomed.Add(o as GameObject ?? ((Component)o).gameObject);
		}
		public static Object[] FindObjectsOfType(Type type){
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g))
				.Where(type.IsInstanceOfType).ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public Transform transform { get; }

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value){
			active = value;
			Engine.Refresh(this);
		}
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Engine.Attach(c, this);
			return c;
		}
		public T GetComponent<T>(){
			return components.OfType<T>().FirstOrDefault();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>(){ return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localScale = Vector3.one;
		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				Engine.Refresh(gameObject);
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index){ return children[index]; }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; Engine.Refresh(gameObject); } }
	}

	/// <summary>Receives OnEnable, Start and Update by name, as the engine sends them.</summary>
	public class MonoBehaviour : Behaviour {
		internal bool live, started;

		public void Invoke(string method, float time){ InvokeRepeating(method, time, 0); }
		public void InvokeRepeating(string method, float time, float repeatRate){
			Engine.Run(this, Repeat(method, time, repeatRate), true);
		}
		IEnumerator Repeat(string method, float time, float repeatRate){
			yield return new WaitForSeconds(time);
			do {
				Engine.Send(this, method);
				yield return new WaitForSeconds(repeatRate);
			} while(repeatRate > 0);
		}
		public void CancelInvoke(){
			foreach(Engine.Routine r in Engine.routines.Where(r => r.owner == this && r.invoke))
				r.done = true;
		}
		public void StartCoroutine(string method){
			StartCoroutine((IEnumerator)GetType().GetMethod(method, Engine.Any).Invoke(this, null));
		}
		public void StartCoroutine(IEnumerator routine){ Engine.Run(this, routine, false); }
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}
	public class AsyncOperation {
		public bool isDone { get; internal set; }
	}

	/// <summary>The engine's side: the active scene's objects, the clock, messages and scene loading.</summary>
	internal static class Engine {
		internal class Routine {
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal bool invoke, done;
			internal double wake;
			internal long frame;
		}
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static string scene, loading;
		internal static AsyncOperation loadOperation;
		internal static double time;
		internal static long frame;
		static bool building;

		internal static void Attach(Component c, GameObject go){
			c.gameObject = go;
			go.components.Add(c);
			if(c is MonoBehaviour)
				Refresh(go);
		}
		internal static GameObject Copy(GameObject source, Transform parent){
			GameObject copy = new GameObject(source.name);
			copy.SetActive(source.activeSelf);
			foreach(Component c in source.components.Skip(1)){
				Component clone = (Component)typeof(object).GetMethod("MemberwiseClone", Any).Invoke(c, null);
				if(clone is MonoBehaviour m)
					m.live = m.started = false;
				Attach(clone, copy);
			}
			foreach(Transform child in source.transform.children)
				Copy(child.gameObject, copy.transform);
			copy.transform.parent = parent;
			return copy;
		}

		/// <summary>Sends OnEnable to each MonoBehaviour that has just become enabled and active in the hierarchy.</summary>
		internal static void Refresh(GameObject go){
			foreach(MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray()){
				bool now = m.enabled && go.activeInHierarchy && !building && !go.destroyed;
				if(now && !m.live){
					m.live = true;
					Send(m, "OnEnable");
				}else if(!now)
					m.live = false;
			}
			foreach(Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}
		internal static void Send(MonoBehaviour m, string message){
			try {
				m.GetType().GetMethod(message, Any, Type.EmptyTypes)?.Invoke(m, null);
			} catch(TargetInvocationException e){
				Debug.LogError(e.InnerException);
			}
		}
		internal static void Run(MonoBehaviour owner, IEnumerator body, bool invoke){
			Routine r = new Routine { owner = owner, body = body, invoke = invoke };
			routines.Add(r);
			Step(r);
		}
		static void Step(Routine r){
			bool more = r.body.MoveNext();
			r.done |= !more;
			r.wake = time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
			r.frame = frame;
		}
		static bool Ready(Routine r){
			return r.frame < frame && r.wake <= time + 1e-6 && !(r.body.Current is AsyncOperation op && !op.isDone);
		}

		/// <summary>One frame: Start, then Update, then timers and coroutines; destruction and scene loading at its end.</summary>
		internal static void Frame(double step){
			frame++;
			time += step;
			MonoBehaviour[] live = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
			foreach(MonoBehaviour m in live.Where(m => m.live && !m.started)){
				m.started = true;
				Send(m, "Start");
			}
			foreach(MonoBehaviour m in live.Where(m => m.live && m.started))
				Send(m, "Update");
			foreach(Routine r in routines.ToArray())
				if(!r.done && !r.owner.destroyed && Ready(r))
					try { Step(r); } catch(Exception e){ r.done = true; Debug.LogError(e); }
			routines.RemoveAll(r => r.done || r.owner.destroyed);
			foreach(GameObject go in doomed.ToArray())
				Kill(go);
			doomed.Clear();
			keys.Clear();
			if(loading != null)
				Open();
		}
		static void Kill(GameObject go){
			go.destroyed = true;
			foreach(Component c in go.components)
				c.destroyed = true;
			objects.Remove(go);
			foreach(Transform child in go.transform.children.ToArray())
				Kill(child.gameObject);
			if(go.transform.parent)
				go.transform.parent.children.Remove(go.transform);
		}
		internal static void Clear(){
			foreach(GameObject go in objects.ToArray())
				Kill(go);
			routines.Clear();
			keys.Clear();
		}
		static void Open(){
			Clear();
			scene = loading;
			loading = null;
			building = true;
			scenes[scene]();
			building = false;
			foreach(GameObject go in objects.Where(g => g.transform.parent == null).ToArray())
				Refresh(go);
			if(loadOperation != null)
				loadOperation.isDone = true;
			loadOperation = null;
		}
	}

	public record struct Color(float r, float g, float b, float a) {
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}
	public record struct Vector3(float x, float y, float z) {
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	}
	public static class Mathf {
		public static int Clamp(int value, int min, int max){ return Math.Max(min, Math.Min(max, value)); }
	}
	public enum KeyCode { Return, Escape, UpArrow, DownArrow }
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

	public static class Input {
		public static bool GetKeyDown(KeyCode key){ return Engine.keys.Contains(key); }
		/// <summary>
		/// An axis that was never set reads as 0 here, unlike Unity, which throws an
		/// ArgumentException for an axis not set up in its input settings.
		/// </summary>
		public static float GetAxisRaw(string axisName){ return Engine.axes.GetValueOrDefault(axisName); }
	}

	/// <summary>Preferences by key, kept in memory for as long as the program runs.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key){ return values.ContainsKey(key); }
		public static int GetInt(string key){ return values.GetValueOrDefault(key) is int v ? v : 0; }
		public static float GetFloat(string key){ return values.GetValueOrDefault(key) is float v ? v : 0; }
		public static string GetString(string key){ return values.GetValueOrDefault(key) as string ?? string.Empty; }
		public static void SetInt(string key, int value){ values[key] = value; }
		public static void SetFloat(string key, float value){ values[key] = value; }
		public static void SetString(string key, string value){ values[key] = value; }
		public static void DeleteAll(){ values.Clear(); }
	}

	public static class Application {
		internal static List<string> opened = new List<string>();
		/// <summary>
		/// Defaults to the program's own folder rather than a per-user data folder as in Unity; the
		/// host can set it elsewhere.
		/// </summary>
		public static string persistentDataPath { get; internal set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static void OpenURL(string url){
			// Opens nothing: the address is only recorded and printed, where Unity hands it to the
			// system's browser.
			opened.Add(url);
			Console.WriteLine("OpenURL " + url);
		}
	}

	public static class Debug {
		/// <summary>
		/// Fixed at false here, whereas Unity reports true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message){ Console.WriteLine(message); }
		public static void LogWarning(object message){ Console.WriteLine("Warning: " + message); }
		public static void LogError(object message){ Console.WriteLine("Error: " + message); }
	}

	/// <summary>Stand-in for the sign-in service: the local user signs in once Play Games is activated.</summary>
	public static class Social {
		internal static bool activated;
		internal static Dictionary<string, long> scores = new Dictionary<string, long>();
		public static LocalUser localUser { get; } = new LocalUser();
		public static void ReportScore(long score, string board, Action<bool> callback){
			// Keeps only the last score per board and reports success at once, where a real
			// platform may fail or answer later.
			scores[board] = score;
			callback(true);
		}
		public static void ShowLeaderboardUI(){
			Console.WriteLine("Leaderboard: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
		}
	}
	public class LocalUser {
		public bool authenticated { get; internal set; }
		public void Authenticate(Action<bool> callback){
			authenticated = Social.activated;
			callback(authenticated);
		}
	}

	public class Texture2D : Object { }
	public class Sprite : Object { }
	public class Material : Object {
		readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
		public void SetTexture(string name, Texture2D value){ textures[name] = value; }
		public Texture2D GetTexture(string name){ return textures.GetValueOrDefault(name); }
	}
	public class Canvas : Behaviour {
		/// <summary>
		/// Starts as ScreenSpaceCamera here, whereas a Canvas added in Unity starts as
		/// ScreenSpaceOverlay.
		/// </summary>
		public RenderMode renderMode = RenderMode.ScreenSpaceCamera;
	}
	public class AudioSource : Behaviour {
		public float volume = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only a playing flag is kept, with no clip or position, so Play and UnPause both just set
		/// it, whereas in Unity Play starts the clip over and UnPause goes on from the pause.
		/// </summary>
		public void Play(){ isPlaying = true; }
		public void Pause(){ isPlaying = false; }
		public void UnPause(){ isPlaying = true; }
	}
}
