// Stand-in for the Unity engine's player loop (UnityEngine): scenes, frames, coroutines, time,
// input, saved preferences and the application. In place of the renderer and the speakers,
// each change that a player would see or hear is printed as one line "[t] ...", t the game time.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// What the host registers: the builder of each scene, by build index.
		public static readonly Dictionary<int, System.Action> scenes = new Dictionary<int, System.Action>();
		public static bool running = true;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static int pendingLevel = -1;
		static bool loading;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, int>> doomed = new List<KeyValuePair<Object, int>>();
		static readonly Dictionary<(System.Type, string, System.Type), MethodInfo> methods = new Dictionary<(System.Type, string, System.Type), MethodInfo>();

		internal static void Log(string line)
		{
			if (!loading) System.Console.WriteLine("[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "] " + line);
		}

		// Replaces the whole scene with the one registered for that index; setting it up prints nothing.
		public static void Load(int index)
		{
			loading = true;
			roots.Clear();
			coroutines.Clear();
			doomed.Clear();
			scenes[index]();
			loading = false;
			Log("scene " + index + " loaded");
			foreach (GameObject g in roots.ToArray()) Awaken(g);
		}

		// A game object that is not in the scene: it runs nothing until Instantiate puts a copy in.
		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		public static void Play(float seconds)
		{
			for (int n = (int)System.Math.Round(seconds / Time.deltaTime); n > 0 && running; n--) Frame();
		}

		public static void Frame()
		{
			Time.frameCount++;
			Physics.Step();
			List<Behaviour> behaviours = Behaviours();
			foreach (Behaviour b in behaviours)
			{
				if (b.started || !Live(b)) continue;
				b.started = true;
				IEnumerator routine = Call(b, "Start") as IEnumerator;
				if (routine != null) Start((MonoBehaviour)b, routine);
			}
			foreach (Behaviour b in behaviours) if (b.started && Live(b)) Call(b, "Update");
			Resume(false);
			foreach (Behaviour b in Behaviours()) if (b.started) Call(b, "LateUpdate");
			foreach (KeyValuePair<Object, int> d in doomed.ToArray())
			{
				if (d.Value > Time.frameCount) continue;
				doomed.Remove(d);
				Kill(d.Key);
			}
			Resume(true);
			Input.EndFrame();
			if (pendingLevel < 0) return;
			int level = pendingLevel;
			pendingLevel = -1;
			Load(level);
		}

		// A touch on the on-screen button wired to that public method of an active behaviour.
		public static bool Tap(string method)
		{
			foreach (Behaviour b in Behaviours())
			{
				MethodInfo m = b.GetType().GetMethod(method, System.Type.EmptyTypes);
				if (m == null) continue;
				Call(b, m, null);
				return true;
			}
			return false;
		}

		internal static List<GameObject> Active()
		{
			List<GameObject> list = new List<GameObject>();
			Stack<GameObject> open = new Stack<GameObject>(roots);
			while (open.Count > 0)
			{
				GameObject g = open.Pop();
				if (!g.activeSelf) continue;
				list.Add(g);
				foreach (Transform child in g.transform.children) open.Push(child.gameObject);
			}
			return list;
		}

		static List<Behaviour> Behaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject g in Active())
				foreach (Component c in g.components)
					if (c is Behaviour && ((Behaviour)c).enabled) list.Add((Behaviour)c);
			return list;
		}

		static bool Live(Behaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

		// Awake runs once, when an object in the scene is first active.
		internal static void Awaken(GameObject g)
		{
			GameObject root = g;
			while (root.transform.parent != null) root = root.transform.parent.gameObject;
			if (loading || !g.activeInHierarchy || !roots.Contains(root)) return;
			foreach (Component c in g.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.awake) continue;
				b.awake = true;
				Call(b, "Awake");
			}
			foreach (Transform child in g.transform.children.ToArray()) Awaken(child.gameObject);
		}

		internal static void Add(GameObject copy)
		{
			roots.Add(copy);
			Log("create " + copy.name);
			Awaken(copy);
		}

		internal static void Destroy(Object obj, float t)
		{
			doomed.Add(new KeyValuePair<Object, int>(obj, Time.frameCount + Frames(t)));
		}

		static void Kill(Object obj)
		{
			Component c = obj as Component;
			if (c != null)
			{
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			GameObject g = (GameObject)obj;
			if (g.destroyed) return;
			Log("destroy " + g.name);
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			else roots.Remove(g);
			MarkDestroyed(g);
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform child in g.transform.children) MarkDestroyed(child.gameObject);
		}

		static int Frames(float seconds) { return (int)System.Math.Ceiling(seconds / Time.deltaTime - 1e-3); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			if (Step(c)) coroutines.Add(c);
			return c;
		}

		internal static void Stop(IEnumerator routine)
		{
			coroutines.RemoveAll(c => c.routine == routine);
		}

		// Runs a coroutine to its next yield and notes when it wakes: null, the next frame;
		// WaitForSeconds, after that much game time; WaitForEndOfFrame, at the end of this frame.
		static bool Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) return false;
			}
			catch (System.Exception e)
			{
				Log("exception in " + c.owner.GetType().Name + ": " + e.Message);
				return false;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
			c.wakeFrame = Time.frameCount + (c.endOfFrame ? 0 : wait == null ? 1 : System.Math.Max(1, Frames(wait.seconds)));
			return true;
		}

		// A coroutine ends with its behaviour, or when its object is no longer active.
		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!coroutines.Contains(c)) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (c.endOfFrame == endOfFrame && c.wakeFrame <= Time.frameCount && !Step(c)) coroutines.Remove(c);
			}
		}

		// The method of that name, private ones too, that takes no argument or one that fits the value.
		internal static MethodInfo Method(System.Type type, string name, object value)
		{
			var key = (type, name, value == null ? null : value.GetType());
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ParameterInfo[] p = m.GetParameters();
				if (m.Name == name && (value == null ? p.Length == 0 : p.Length == 1 && p[0].ParameterType.IsInstanceOfType(value))) found = m;
			}
			return methods[key] = found;
		}

		static object Call(Behaviour b, string name)
		{
			MethodInfo m = Method(b.GetType(), name, null);
			return m == null ? null : Call(b, m, null);
		}

		// As in Unity, a script's exception is logged and the game goes on.
		internal static object Call(Behaviour b, MethodInfo m, object value)
		{
			try
			{
				return m.Invoke(b, value == null ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Log("exception in " + b.GetType().Name + "." + m.Name + ": " + e.InnerException.Message);
				return null;
			}
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int wakeFrame;
		internal bool endOfFrame;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public static class Time
	{
		public const float deltaTime = 0.02f;
		public static int frameCount { get; internal set; }
		public static float time { get { return (float)(frameCount * 0.02); } }
	}

	public enum KeyCode { Escape = 27 }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	// Set by the host: a key or button press holds for one frame, an axis until it is changed.
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();
		public static readonly HashSet<string> buttonsDown = new HashSet<string>();
		public static readonly HashSet<string> buttonsUp = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return mouseButtonsDown.Contains(button); }
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }

		public static float GetAxis(string axisName)
		{
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			mouseButtonsDown.Clear();
			buttonsDown.Clear();
			buttonsUp.Clear();
		}
	}

	public static class Application
	{
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void OpenURL(string url) { Engine.Log("open " + url); }

		public static void Quit()
		{
			Engine.Log("quit");
			Engine.running = false;
		}
	}

	// Kept for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			int value;
			values.TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}
}
