// Stand-in for the Unity engine, which is a host program and is not rebuilt here: only the members
// the game's scripts and the start call, plus Engine, the controls with which the start plays the
// engine's part (scenes, frames, keys).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum KeyCode { None, Escape }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork }
	public enum RuntimePlatform { WindowsEditor, Android }

	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Writes only the exception's type name and message to the console, whereas Unity also
		/// logs the stack trace.
		/// </summary>
		public static void LogException(Exception exception) { Console.WriteLine(exception.GetType().Name + ": " + exception.Message); }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	public static class Input
	{
		internal static KeyCode pressed;

		public static bool GetKeyDown(KeyCode key) { return key == pressed; }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		/// <summary>
		/// In this stub isDone is fixed at true because LoadLevelAsync loads at once; in Unity it
		/// stays false until loading finishes.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// This stub keeps prefs in a tab-separated file in the working folder, where Unity uses a
		/// per-platform store such as the registry or shared preferences.
		/// </summary>
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, object> prefs;

		static Dictionary<string, object> Prefs
		{
			get
			{
				if(prefs == null)
				{
					prefs = new Dictionary<string, object>();
					foreach(string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
					{
						string[] parts = line.Split('\t');
						prefs[parts[0]] = parts[1] == "i" ? int.Parse(parts[2]) : parts[1] == "f" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
					}
				}
				return prefs;
			}
		}

		static T Get<T>(string key, T missing) { object value; return Prefs.TryGetValue(key, out value) && value is T ? (T)value : missing; }

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, ""); }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save()
		{
			File.WriteAllLines(path, Prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static NetworkReachability internetReachability;
		public static RuntimePlatform platform;
		public static int loadedLevel;
		public static string loadedLevelName;
		public static event Action quitting;

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		public static void Quit()
		{
			PlayerPrefs.Save();
			quitting?.Invoke();
		}

		/// <summary>
		/// An unknown name gives index -1, and LoadLevel(int) then throws; Unity logs an error
		/// instead.
		/// </summary>
		public static void LoadLevel(string name) { LoadLevel(Engine.scenes.FindIndex(s => s.name == name)); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return new AsyncOperation();
		}

		// A scene with a builder replaces every object; one without leaves them all as they are.
		public static void LoadLevel(int index)
		{
			// The switch happens inside this call, while Unity completes a level load only in the
			// next frame.
			loadedLevel = index;
			loadedLevelName = Engine.scenes[index].name;
			if(Engine.scenes[index].build != null)
			{
				foreach(GameObject gameObject in Engine.objects.ToList())
				{
					gameObject.SetActive(false);
				}
				Engine.objects.Clear();
				Engine.routines.Clear();
				Engine.scenes[index].build();
			}
		}
	}

	// The engine's own part: the build's scene list, the objects of the loaded scene, and the frames.
	public static class Engine
	{
		public static List<(string name, Action build)> scenes = new List<(string name, Action build)>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static int frameCount;

		public static void Press(KeyCode key) { Input.pressed = key; }

		public static void Frame(float seconds)
		{
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			List<MonoBehaviour> behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
			// Runs Start, Update, then FixedUpdate once each per frame, whereas Unity calls
			// FixedUpdate on its own fixed timestep, before Update.
			foreach(string message in new[]{"Start", "Update", "FixedUpdate"})
			{
				foreach(MonoBehaviour behaviour in behaviours.Where(b => message != "Start" || !b.started))
				{
					behaviour.started = true;
					try
					{
						behaviour.Send(message, null, out _);
					}
					catch(Exception exception)
					{
						Debug.LogException(exception);
					}
				}
			}
			Input.pressed = KeyCode.None;
			foreach(Routine routine in routines.ToList())
			{
				if(routine.frame == frameCount || !routines.Contains(routine))
					continue;
				routine.wait -= Time.deltaTime;
				if(routine.wait <= 0f)
				{
					routines.Remove(routine);
					routine.Step();
				}
			}
		}
	}

	// A coroutine, or an Invoke when it has a method name instead of an enumerator.
	internal class Routine
	{
		internal MonoBehaviour owner;
		internal IEnumerator enumerator;
		internal string method;
		internal float wait;
		internal int frame;

		internal void Step()
		{
			frame = Engine.frameCount;
			try
			{
				if(method != null)
				{
					owner.Send(method, null, out _);
				}
				else if(enumerator.MoveNext())
				{
					WaitForSeconds seconds = enumerator.Current as WaitForSeconds;
					wait = seconds == null ? 0f : seconds.seconds;
					Engine.routines.Add(this);
				}
			}
			catch(Exception exception)
			{
				Debug.LogException(exception);
			}
		}
	}

	public class GameObject
	{
		public string name;
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }

		/// <summary>
		/// Matches on the object's own active flag only, so a child of an inactive parent is still
		/// found; Unity's Find skips any object not active in the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name); }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if(activeSelf)
				Wake(component as MonoBehaviour);
			return component;
		}

		static void Wake(MonoBehaviour behaviour)
		{
			if(behaviour == null)
				return;
			if(!behaviour.awake)
			{
				behaviour.awake = true;
				behaviour.Send("Awake", null, out _);
			}
			behaviour.Send("OnEnable", null, out _);
		}

		public void SetActive(bool value)
		{
			if(value == activeSelf)
				return;
			activeSelf = value;
			foreach(MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				if(value)
					Wake(behaviour);
				else
					behaviour.Send("OnDisable", null, out _);
			}
		}

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach(MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				received |= behaviour.Send(methodName, value, out _);
			}
			if(!received)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform GetChild(int index) { return children[index]; }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		// Nothing is heard here: each play is logged.
		public void Play()
		{
			// isPlaying is never reset in this stub, whereas Unity clears it when the clip ends or
			// Stop is called.
			isPlaying = true;
			Debug.Log("Play " + name);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		// Calls a message by name, private or not, passing the value only when the method takes one.
		internal bool Send(string method, object value, out object result)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			result = info?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, info.GetParameters().Length == 0 ? null : new[]{value}, null);
			return info != null;
		}

		public void StartCoroutine(IEnumerator routine) { new Routine{owner = this, enumerator = routine}.Step(); }

		public void StartCoroutine(string methodName) { StartCoroutine(methodName, null); }

		// Unity starts no coroutine whose method takes no value when it is given one.
		public void StartCoroutine(string methodName, object value)
		{
			object routine;
			if(value != null && GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetParameters().Length == 0)
			{
				Debug.Log("Failed to call function " + methodName + " with 1 parameter but the function requires 0");
				return;
			}
			Send(methodName, value, out routine);
			StartCoroutine((IEnumerator)routine);
		}

		public void Invoke(string methodName, float time) { Engine.routines.Add(new Routine{owner = this, method = methodName, wait = time}); }
	}
}
