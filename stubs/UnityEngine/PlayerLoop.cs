// Stand-in for the engine's player loop (UnityEngine): levels, frames, Time, Application and Screen,
// written for this game's build. PlayerLoop itself is not engine API: the host and tests drive it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public static Action<string> Output = Console.WriteLine;
		public static float FrameTime = 1 / 60f;
		public static bool HasQuit { get; private set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<string> pendingKeys = new List<string>();
		static Touch[] pendingTouches;
		static bool building, inFrame, quitPending;
		static string levelPending;
		static GameObject mouseTarget;

		public static void Print(string line) { Output(line); }

		public static void RegisterLevel(string name, Action build) { levels[name] = build; }

		public static void SetScreen(int width, int height)
		{
			Screen.w = width;
			Screen.h = height;
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
				DestroyNow(g);
			objects.Clear();
			levels.Clear();
			coroutines.Clear();
			pendingAwake.Clear();
			pendingKeys.Clear();
			pendingTouches = null;
			mouseTarget = null;
			Input.SetFrame(new Touch[0], pendingKeys);
			building = inFrame = quitPending = HasQuit = false;
			levelPending = null;
			Application.level = "";
			frame = 0;
			FrameTime = 1 / 60f;
			Time.Reset();
			SetScreen(720, 1280);
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			GUI.Reset();
		}

		// Takes go and its children out of the level; Object.Instantiate copies them into it.
		public static GameObject MakePrefab(GameObject go)
		{
			go.prefabRoot = true;
			return go;
		}

		public static IEnumerable<GameObject> SceneObjects { get { return Scene(); } }

		internal static List<GameObject> Scene()
		{
			return objects.FindAll(g => !g.destroyed && !g.IsPrefab);
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in Scene())
				foreach (Component c in g.components)
					if (c is MonoBehaviour && !c.destroyed)
						list.Add((MonoBehaviour)c);
			return list;
		}

		// Calls the message on every live behaviour (only started and enabled ones when running).
		static void Broadcast(string message, bool running)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (!b.destroyed && (!running || b.started && b.enabled))
					Messages.Send(b, message);
		}

		public static void Step()
		{
			inFrame = true;
			try
			{
				frame++;
				Time.Advance(FrameTime);
				Input.SetFrame(pendingTouches ?? new Touch[0], pendingKeys);
				pendingTouches = null;
				pendingKeys.Clear();
				MouseEvents();
				for (bool any = true; any; )
				{
					any = false;
					foreach (MonoBehaviour b in Behaviours())
						if (!b.started && b.enabled && !b.destroyed)
						{
							b.started = any = true;
							Messages.Send(b, "Start");
						}
				}
				Broadcast("Update", true);
				// Passes repeat so a coroutine waiting for one that just ended resumes this frame.
				for (bool ran = true; ran; )
				{
					ran = false;
					foreach (Coroutine c in coroutines.ToArray())
						ran |= c.Tick();
				}
				coroutines.RemoveAll(c => c.done);
				Broadcast("LateUpdate", true);
				GUI.BeginFrame();
				foreach (MonoBehaviour b in Behaviours())
					if (b.started && b.enabled && !b.destroyed && Messages.Has(b, "OnGUI"))
					{
						GUI.ResetState();
						Messages.Send(b, "OnGUI");
					}
			}
			finally
			{
				inFrame = false;
			}
			if (levelPending != null)
			{
				string name = levelPending;
				levelPending = null;
				BuildLevel(name);
			}
			if (quitPending)
				Quit();
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
				Step();
		}

		// Touch 0 beginning raycasts from the main camera; the object hit gets OnMouseDown, then
		// OnMouseDrag each frame while the touch lasts and OnMouseUp on its Ended frame.
		static void MouseEvents()
		{
			Touch[] t = Input.current;
			RaycastHit hit;
			if (t.Length > 0 && t[0].phase == TouchPhase.Began)
			{
				mouseTarget = null;
				Camera cam = Camera.main;
				if (cam != null && Physics.Raycast(cam.ScreenPointToRay(t[0].position), out hit, float.PositiveInfinity))
				{
					mouseTarget = hit.collider.gameObject;
					SendToObject(mouseTarget, "OnMouseDown");
				}
			}
			else if (mouseTarget != null)
			{
				bool ended = t.Length > 0 && t[0].phase == TouchPhase.Ended;
				SendToObject(mouseTarget, ended ? "OnMouseUp" : "OnMouseDrag");
				if (ended)
					mouseTarget = null;
			}
		}

		static void SendToObject(GameObject g, string message)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					Messages.Send((MonoBehaviour)c, message);
		}

		// Awake: deferred to the end of a level build, none for prefabs, otherwise at once.
		internal static void Awaken(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b == null || c.gameObject.IsPrefab)
				return;
			if (building)
				pendingAwake.Add(b);
			else
				Messages.Send(b, "Awake");
		}

		internal static void LoadLevel(string name)
		{
			if (!levels.ContainsKey(name))
				throw new ArgumentException("Level '" + name + "' is not registered with PlayerLoop.RegisterLevel.");
			if (inFrame)
				levelPending = name;
			else
				BuildLevel(name);
		}

		static void BuildLevel(string name)
		{
			foreach (GameObject g in Scene())
				DestroyNow(g);
			mouseTarget = null;
			Application.level = name;
			Time.levelStart = Time.now;
			building = true;
			try
			{
				levels[name]();
			}
			finally
			{
				building = false;
			}
			MonoBehaviour[] awake = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour b in awake)
				if (!b.destroyed && !b.gameObject.IsPrefab)
					Messages.Send(b, "Awake");
		}

		internal static void Quit()
		{
			if (inFrame)
			{
				quitPending = true;
				return;
			}
			quitPending = false;
			Broadcast("OnApplicationQuit", false);
			HasQuit = true;
		}

		static void DestroyNow(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToArray())
				DestroyNow(child.gameObject);
			foreach (Component k in g.components)
				k.destroyed = true;
			g.transform.Link(null);
			objects.Remove(g);
			g.destroyed = true;
		}

		// Input for the next frame only, in screen pixels with the origin at the bottom left.
		public static void Touch(params Touch[] touches) { pendingTouches = touches; }

		public static void Key(string key) { pendingKeys.Add(key); }

		public static void Tap(Vector2 p)
		{
			Touch(new Touch { position = p, phase = TouchPhase.Began });
			Step();
			Touch(new Touch { position = p, phase = TouchPhase.Ended });
			Step();
		}

		// Without lift the touch is left down at to, with no Ended frame.
		public static void Drag(Vector2 from, Vector2 to, int steps = 12, bool lift = true)
		{
			Gesture(from, to, Vector2.zero, Vector2.zero, steps, 1, lift);
		}

		// Finger 0 moves from a1 to a2 and finger 1 from b1 to b2: a Began frame, `steps` Moved
		// frames, then an Ended frame.
		public static void Pinch(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, int steps = 12)
		{
			Gesture(a1, a2, b1, b2, steps, 2, true);
		}

		static void Gesture(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, int steps, int fingers, bool lift)
		{
			Vector2[] from = { a1, b1 }, to = { a2, b2 };
			for (int i = -1; i <= steps + (lift ? 1 : 0); i++)
			{
				Touch[] t = new Touch[fingers];
				for (int f = 0; f < fingers; f++)
				{
					Vector2 p = At(from[f], to[f], i, steps);
					t[f] = new Touch
					{
						position = p, deltaPosition = i > 0 && i <= steps ? p - At(from[f], to[f], i - 1, steps) : Vector2.zero,
						phase = i < 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved
					};
				}
				if (i != 0)
				{
					Touch(t);
					Step();
				}
			}
		}

		static Vector2 At(Vector2 from, Vector2 to, int i, int steps)
		{
			return i <= 0 ? from : i >= steps ? to : from + (to - from) * ((float)i / steps);
		}
	}

	public static class Time
	{
		internal static double now, levelStart;
		static float delta, smooth;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return delta; } }
		public static float smoothDeltaTime { get { return smooth; } }
		public static float timeSinceLevelLoad { get { return (float)(now - levelStart); } }

		internal static void Advance(float dt)
		{
			now += dt;
			smooth = delta == 0 ? dt : smooth + (dt - smooth) * 0.2f;
			delta = dt;
		}

		internal static void Reset()
		{
			now = levelStart = 0;
			delta = smooth = 0;
		}
	}

	public static class Application
	{
		internal static string level = "";

		public static string loadedLevelName { get { return level; } }

		// Builds the level at the end of the frame, replacing the current level's objects.
		public static void LoadLevel(string name) { PlayerLoop.LoadLevel(name); }

		// OnApplicationQuit runs on every behaviour at the end of the frame, then PlayerLoop.HasQuit.
		public static void Quit() { PlayerLoop.Quit(); }

		public static void OpenURL(string url) { PlayerLoop.Print("[open] " + url); }
	}

	public static class Screen
	{
		internal static int w = 720, h = 1280;

		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
