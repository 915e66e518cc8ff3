// Stand-in for Unity (UnityEngine): the host's frame loop, scene loading, time, the screen,
// input, sound, logging and saved settings. Only the start and the tests call Engine; the
// scripts see Unity's own names. Written from the scripts' calls, not from Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private class Routine { public MonoBehaviour owner; public IEnumerator body; public float until; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static int? pendingLevel;

		// The scenes in build order, each with the code that builds it.
		public static void Register(string name, Action build)
		{
			scenes.RemoveAll(s => s.Key == name);
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

		internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : ""; }

		// A fresh start of the program: no objects, time at zero, no input, settings read again.
		public static void Reset()
		{
			objects.Clear();
			destroyQueue.Clear();
			routines.Clear();
			pendingLevel = null;
			Time.Reset();
			Input.Reset();
			AudioListener.pause = false;
			AudioListener.volume = 1;
			PlayerPrefs.values = null;
		}

		// Builds the scene now; its objects wake once the builder has returned.
		public static void Load(string name)
		{
			Application.LoadLevel(name);
			LoadPending();
		}

		private static void LoadPending()
		{
			int index = pendingLevel.Value;
			pendingLevel = null;
			if (SceneName(index) == "")
			{
				Console.WriteLine("no scene " + index + " in the build");
				return;
			}
			foreach (GameObject g in objects) Destroyed(g);
			objects.Clear();
			routines.Clear();
			Physics2D.touching.Clear();
			Physics2D.ignored.Clear();
			Application.loadedLevel = index;
			Console.WriteLine("scene " + Application.loadedLevelName);
			scenes[index].Value();
			foreach (MonoBehaviour b in Behaviours(false)) Awake(b);
		}

		private static void Destroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
		}

		private static List<MonoBehaviour> Behaviours(bool enabledOnly)
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(b => !enabledOnly || b.enabled).ToList();
		}

		private static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		private static void Awake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		// Runs one frame: starts, physics, Update, coroutines, OnGUI, destroys, a level load.
		public static void Frame()
		{
			Time.Advance();
			Input.NextFrame();
			foreach (MonoBehaviour b in Behaviours(true).Where(b => !b.started && Live(b)))
			{
				Awake(b);
				b.started = true;
				if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
			}
			// Physics steps once a frame by that frame's deltaTime here. Unity steps it at a fixed
			// interval, which can mean several steps or none in a frame.
			Physics2D.Step(Time.deltaTime);
			// Only Start, Update, coroutines and OnGUI run, and OnGUI runs once a frame. Unity
			// also calls FixedUpdate, LateUpdate and OnEnable, and calls OnGUI once per GUI event,
			// often several times a frame.
			foreach (MonoBehaviour b in Behaviours(true).Where(b => b.started))
				if (Live(b)) Call(b, "Update");
			foreach (Routine r in routines.ToList())
				if (!r.owner.destroyed && Time.time + 1e-4f >= r.until) Resume(r);
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Behaviours(true).Where(b => b.started))
				if (Live(b)) Call(b, "OnGUI");
			foreach (Object o in destroyQueue.ToList())
			{
				if (o is GameObject g)
				{
					foreach (GameObject part in g.Hierarchy().ToList()) { Destroyed(part); objects.Remove(part); }
					g.transform.SetParent(null);
				}
				else if (o is Component c)
				{
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
			destroyQueue.Clear();
			routines.RemoveAll(r => r.owner.destroyed);
			if (pendingLevel != null) LoadPending();
		}

		// Calls a lifecycle or message method by name, public or not, as Unity does.
		internal static object Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo method;
			var key = (b.GetType(), name, args.Length);
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				methods[key] = method;
			}
			if (method == null) return null;
			try
			{
				return method.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
				return null;
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Resume(r);
		}

		// Runs the coroutine to its next yield; a WaitForSeconds waits in scaled time.
		private static void Resume(Routine r)
		{
			bool more;
			try
			{
				more = r.body.MoveNext();
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				more = false;
			}
			if (!more) { routines.Remove(r); return; }
			// Only WaitForSeconds delays a routine here. Any other yielded value, a nested
			// coroutine included, lets it go on at the next routine step, whereas Unity waits for
			// a nested coroutine to end.
			r.until = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
		}

		// A deep copy of the original's object and its children; fields that point into the
		// copied hierarchy point at the copies. The copy is active and awake.
		internal static Object Clone(Object original)
		{
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneObject(source, null, map);
			copy.name = source.name + "(Clone)";
			// The copy is always made active here. Unity's Instantiate keeps the original's active
			// state, so a copy of an inactive prefab stays inactive.
			copy.SetActive(true);
			foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(c);
						if (value is Object o && map.ContainsKey(o))
							f.SetValue(c, map[o]);
						else if (value is Array array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
						{
							Array mapped = (Array)array.Clone();
							for (int i = 0; i < mapped.Length; i++)
								if (mapped.GetValue(i) is Object item && map.ContainsKey(item)) mapped.SetValue(map[item], i);
							f.SetValue(c, mapped);
						}
					}
			foreach (MonoBehaviour b in copy.GetComponentsInChildren(typeof(MonoBehaviour))) Awake(b);
			return map[original];
		}

		private static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			Transform t = copy.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			t.SetParent(parent);
			map[source.transform] = t;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component cc = copy.AddComponent(c.Copy() as Component);
				if (cc is MonoBehaviour b) b.awoken = b.started = false;
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children) CloneObject(child.gameObject, t, map);
			return copy;
		}
	}

	public static class Time
	{
		private const float frame = 1 / 60f;
		private static double scaledTime, realTime;

		public static float time { get { return (float)scaledTime; } }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1;
		public static float realtimeSinceStartup { get { return (float)realTime; } }

		internal static void Reset() { scaledTime = realTime = 0; deltaTime = 0; timeScale = 1; }

		// A frame is 1/60 s of real time, scaled by timeScale for time and deltaTime.
		internal static void Advance()
		{
			// Every frame is exactly 1/60 s, so realtimeSinceStartup and deltaTime do not follow
			// the clock as they do in Unity.
			realTime += frame;
			deltaTime = frame * timeScale;
			scaledTime += deltaTime;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is a fixed 1280 × 720 here, while Unity reports the real window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	/// <summary>
	/// Only Escape is defined, while Unity's KeyCode has every key.
	/// </summary>
	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum DeviceOrientation { Unknown }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// What the setters give is seen from the next frame on.
	public static class Input
	{
		private static Vector3 nextPointer;
		private static bool nextButton, button, lastButton;
		private static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		private static readonly Dictionary<int, Touch> fingers = new Dictionary<int, Touch>();

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static bool multiTouchEnabled { get; set; }

		/// <summary>
		/// Only button 0 is ever pressed here, while Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int b) { return b == 0 && button; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && button && !lastButton; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && !button && lastButton; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }

		public static void SetPointer(Vector2 position) { nextPointer = position; }
		public static void SetButton(bool down) { nextButton = down; }
		public static void SetKey(KeyCode key, bool down) { if (down) nextKeys.Add(key); else nextKeys.Remove(key); }

		// A touch begins, or moves if the finger is down already.
		public static void SetTouch(int fingerId, Vector2 position)
		{
			TouchPhase phase = fingers.ContainsKey(fingerId) ? TouchPhase.Moved : TouchPhase.Began;
			fingers[fingerId] = new Touch { fingerId = fingerId, position = position, phase = phase };
		}

		public static void EndTouch(int fingerId)
		{
			Touch t;
			if (fingers.TryGetValue(fingerId, out t)) { t.phase = TouchPhase.Ended; fingers[fingerId] = t; }
		}

		internal static void Reset()
		{
			nextPointer = mousePosition = Vector3.zero;
			nextButton = button = lastButton = false;
			nextKeys.Clear(); keys.Clear(); lastKeys.Clear();
			fingers.Clear();
			touches = new Touch[0];
		}

		internal static void NextFrame()
		{
			mousePosition = nextPointer;
			lastButton = button;
			button = nextButton;
			lastKeys = keys;
			keys = new HashSet<KeyCode>(nextKeys);
			foreach (Touch t in touches.Where(t => t.phase == TouchPhase.Ended)) fingers.Remove(t.fingerId);
			touches = fingers.Values.ToArray();
			foreach (Touch t in touches.Where(t => t.phase != TouchPhase.Ended))
				fingers[t.fingerId] = new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary };
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get { return Engine.SceneName(loadedLevel); } }

		// At the end of the frame every object is destroyed and that scene is built.
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name) { LoadLevel(Engine.SceneIndex(name)); }
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			// Prints the clip's name and volume instead of playing it, and ignores the position.
			if (!AudioListener.pause)
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sound {0} volume {1:0.00}", clip.name, volume));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		/// <summary>
		/// Draws nothing, while Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0, bool depthTest = true) { }
	}

	// Kept in PlayerPrefs.txt in the working folder, a line a key, so settings outlive a run.
	public static class PlayerPrefs
	{
		private const string file = "PlayerPrefs.txt";
		internal static Dictionary<string, string> values;

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return values;
			}
		}

		private static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		private static void Set(string key, string value)
		{
			Values[key] = value;
			// Every Set writes the whole file at once, while Unity keeps changes in memory until
			// PlayerPrefs.Save or a normal quit.
			File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
		}

		public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static float GetFloat(string key, float defaultValue = 0)
		{
			float v;
			return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void DeleteAll() { values = new Dictionary<string, string>(); File.Delete(file); }
	}
}
