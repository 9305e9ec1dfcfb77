// Stand-in for the Unity engine's player loop: scenes, frames, messages, coroutines, time, input
// and Application. PlayerLoop, Input.SetKey and Input.SetMouseButton are the host's side: the
// start (example/) registers a builder for each scene and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<GameObject> all = new List<GameObject>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<Coroutine> routines = new List<Coroutine>();
		static List<Action> later = new List<Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool building;
		static float fixedTime;
		internal static string pending;
		internal static AsyncOperation pendingOp;

		public static string scene;
		public static bool quit;

		public static IEnumerable<GameObject> objects { get { return all.Where(g => !g.destroyed).ToArray(); } }

		public static void Register(string name, Action build) { scenes[name] = build; }

		// An object outside the scene, as a prefab asset is: no messages, not found, never unloaded.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in all.ToArray())
				if (!go.transform.root.gameObject.kept && !go.transform.root.gameObject.prefab)
					Destroy(go);
			scene = name;
			building = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in all.ToArray())
				if (go.transform.parent == null)
					Awaken(go);
		}

		public static void Reset()
		{
			foreach (GameObject go in all.ToArray())
				Destroy(go);
			routines.Clear();
			later.Clear();
			pending = null;
			quit = false;
			fixedTime = 0;
			Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Input.Clear();
		}

		static void Destroy(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			all.Remove(go);
		}

		public static void Run(float seconds)
		{
			for (int i = Mathf.FloorToInt(seconds * 60 + 0.5f); i > 0 && !quit; i--)
				Frame();
		}

		public static void Frame()
		{
			// Each frame lasts exactly 1/60 s, so realtimeSinceStartup follows frames, not the
			// clock, unlike Unity, where frame times vary and that value is wall time.
			float dt = 1f / 60f;
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Behaviour b in Scripts())
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start", null);
				}
			fixedTime += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Send("FixedUpdate");
				Physics.Step();
			}
			Time.deltaTime = frameDelta;
			Send("Update");
			Resume(false);
			Send("LateUpdate");
			Resume(true);
			Input.EndFrame();
			foreach (Action a in later.ToArray())
				a();
			later.Clear();
			if (pending != null)
			{
				string name = pending;
				pending = null;
				LoadScene(name);
				if (pendingOp != null)
					pendingOp.isDone = true;
				pendingOp = null;
			}
		}

		// Runs after this frame, as an SDK's callback that comes back on the main thread.
		internal static void Later(Action a) { later.Add(a); }

		// Enabled scripts of active objects that have started, in the order they were made.
		static List<Behaviour> Scripts()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in all.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && ((Behaviour)c).enabled && c.awoken)
							list.Add((Behaviour)c);
			return list;
		}

		internal static void Send(string method, object arg = null)
		{
			foreach (Behaviour b in Scripts())
				if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
					Call(b, method, arg);
		}

		internal static void Awaken(GameObject go)
		{
			if (building || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				Awaken(c);
			foreach (Transform t in go.transform.children.ToArray())
				Awaken(t.gameObject);
		}

		internal static void Awaken(Component c)
		{
			if (building || c.awoken)
				return;
			c.awoken = true;
			Call(c, "Awake", null);
		}

		// Calls a method by name, private ones too, with no argument or the one given.
		internal static object Call(Component c, string method, object arg, bool always = false)
		{
			if (!(c is MonoBehaviour) && !always)
				return null;
			Type type = c.GetType();
			string key = type.FullName + "." + method;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null)
				return null;
			// As in Unity, a script's exception is logged and the frame goes on.
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			if (co.Step())
				routines.Add(co);
			return co;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine co in routines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(co);
					continue;
				}
				if (co.Ready(endOfFrame) && !co.Step())
					routines.Remove(co);
			}
		}
	}

	public class YieldInstruction
	{
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		float until;

		internal bool Ready(bool endOfFrame)
		{
			object w = routine.Current;
			if (w is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame)
				return false;
			if (w is WaitForSeconds)
				return Time.time >= until - 1e-4f;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			// Any other yielded value resumes on the next frame, a started Coroutine included,
			// whereas Unity waits for a yielded Coroutine to finish.
			return true;
		}

		// Runs to the next yield; false once the routine has ended.
		internal bool Step()
		{
			bool more = false;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
			if (!more)
				return false;
			if (routine.Current is WaitForSeconds)
				until = Time.time + ((WaitForSeconds)routine.Current).seconds;
			return true;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, WindowsEditor = 7, Android = 11
	}

	public static class Application
	{
		/// <summary>
		/// The platform is always Android in this stub, while Unity reports the one it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// The switch happens at the end of the frame.
		public static void LoadLevel(string name) { PlayerLoop.pending = name; }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			PlayerLoop.pending = name;
			PlayerLoop.pendingOp = new AsyncOperation();
			return PlayerLoop.pendingOp;
		}

		public static void Quit() { PlayerLoop.quit = true; }
	}

	public enum KeyCode
	{
		None = 0, Escape = 27, Space = 32,
		B = 98, C = 99, M = 109, N = 110, P = 112, R = 114,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, PageUp = 280, PageDown
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static bool mouse, mouseDown;

		// The host's side: a key goes down (true) or up (false).
		public static void SetKey(KeyCode key, bool isDown)
		{
			if (isDown && held.Add(key))
				down.Add(key);
			if (!isDown)
				held.Remove(key);
		}

		public static void SetMouseButton(bool isDown)
		{
			mouseDown |= isDown && !mouse;
			mouse = isDown;
		}

		internal static void EndFrame()
		{
			down.Clear();
			mouseDown = false;
		}

		internal static void Clear()
		{
			held.Clear();
			EndFrame();
			mouse = false;
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(string name) { return down.Contains((KeyCode)Enum.Parse(typeof(KeyCode), name, true)); }
		/// <summary>
		/// Buttons other than 0 never report a press here, while Unity reports each mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool anyKeyDown { get { return down.Count > 0 || mouseDown; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Both log calls write to the standard error stream, not to Unity's console.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}
}
