using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the player app's part: loads Intro on a 720 x 1280 screen at 60 frames per game second,
/// then runs one command per line of standard input. Pixel coordinates have their origin at the
/// top left, as on a screenshot.
/// </summary>
public static class Program
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>
	/// Where the touch that `hold` left down lies; every later frame sees it there until `lift`.
	/// </summary>
	static Vector2? held;

	public static void Main(string[] args)
	{
		Launch(args);
		string line;
		while (!PlayerLoop.HasQuit && (line = Console.ReadLine()) != null)
			Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		if (!PlayerLoop.HasQuit)
			Quit();
	}

	/// <summary>
	/// Takes the options, registers the levels and loads Intro; tests start the game through it too.
	/// </summary>
	public static void Launch(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--seed")
				UnityEngine.Random.seed = int.Parse(args[i + 1], Inv);
			else if (args[i] == "--prefs")
				PlayerPrefs.path = args[i + 1];
		}
		PlayerLoop.SetScreen(720, 1280);
		PlayerLoop.FrameTime = 1f / 60f;
		Levels.Register();
		Application.LoadLevel("Intro");
		PlayerLoop.Step();
	}

	static void Run(string[] cmd)
	{
		if (cmd.Length == 0)
			return;
		switch (cmd[0])
		{
			case "wait":
				for (float t = 0; t < Number(cmd, 1) - 1e-4f; t += PlayerLoop.FrameTime)
					Step();
				break;
			case "tap":
				PlayerLoop.Tap(Point(cmd, 1));
				break;
			case "drag":
				PlayerLoop.Drag(Point(cmd, 1), Point(cmd, 3));
				break;
			case "hold":
				PlayerLoop.Drag(Point(cmd, 1), Point(cmd, 3), 12, false);
				held = Point(cmd, 3);
				break;
			case "lift" when held != null:
				PlayerLoop.Touch(new Touch { position = held.Value, phase = TouchPhase.Ended });
				held = null;
				PlayerLoop.Step();
				break;
			case "pinch":
				PlayerLoop.Pinch(Point(cmd, 1), Point(cmd, 3), Point(cmd, 5), Point(cmd, 7));
				break;
			case "key":
				PlayerLoop.Key(cmd[1]);
				Step();
				break;
			case "screen":
				PrintScreen();
				break;
			case "quit":
				Quit();
				break;
			default:
				PlayerLoop.Print("unknown command: " + string.Join(" ", cmd));
				break;
		}
	}

	/// <summary>
	/// One frame, in which a held touch stays where it is.
	/// </summary>
	static void Step()
	{
		if (held != null)
			PlayerLoop.Touch(new Touch { position = held.Value, phase = TouchPhase.Stationary });
		PlayerLoop.Step();
	}

	static void Quit()
	{
		Application.Quit();
		Step();
	}

	static float Number(string[] cmd, int i)
	{
		return float.Parse(cmd[i], Inv);
	}

	/// <summary>
	/// A top-left pixel position turned into the engine's bottom-left screen position.
	/// </summary>
	static Vector2 Point(string[] cmd, int i)
	{
		return new Vector2(Number(cmd, i), Screen.height - Number(cmd, i + 1));
	}

	/// <summary>
	/// What the last frame showed: its GUI controls (line breaks in texts written as \n), then
	/// each light's shadows and every enabled renderer whose object lies on screen, with its screen
	/// position (top-left).
	/// </summary>
	static void PrintScreen()
	{
		PlayerLoop.Print(string.Format(Inv, "[screen] {0} at {1:0.00} s", Application.loadedLevelName, Time.time));
		foreach (GUI.Control c in GUI.Controls)
			PlayerLoop.Print(string.Format(Inv, "[gui] {0} \"{1}\" rect ({2:0}, {3:0}, {4:0}, {5:0}) value \"{6}\"{7}", c.kind, (c.text ?? "").Replace("\n", "\\n"), c.rect.x, c.rect.y, c.rect.width, c.rect.height, c.value, c.enabled ? "" : " disabled"));
		Camera camera = Camera.main;
		if (camera == null)
			return;
		foreach (GameObject go in PlayerLoop.SceneObjects)
		{
			Light light = (Light)go.GetComponent(typeof(Light));
			if (light != null)
				PlayerLoop.Print(string.Format(Inv, "[light] {0} shadows {1}", go.name, light.shadows));
			Renderer renderer = go.renderer;
			if (renderer == null || !renderer.enabled)
				continue;
			Vector3 p = camera.WorldToScreenPoint(go.transform.position);
			if (p.z <= 0 || p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height)
				continue;
			string[] names = new string[renderer.materials.Length];
			for (int i = 0; i < names.Length; i++)
				names[i] = renderer.materials[i] != null ? renderer.materials[i].name : "none";
			PlayerLoop.Print(string.Format(Inv, "[renderer] {0} [{1}] at ({2:0}, {3:0})", go.name, string.Join(", ", names), p.x, Screen.height - p.y));
		}
	}
}
