using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the host does, inside the test process: a fresh engine, the game's
/// statics back at their first values (as in a new process), and a preferences file of the test's
/// own. Positions are engine screen pixels (origin bottom-left) unless named otherwise.
/// </summary>
public static class Play
{
	public static readonly List<string> Log = new List<string>();

	static readonly Dictionary<FieldInfo, object> firstStatics = Statics();

	static Dictionary<FieldInfo, object> Statics()
	{
		Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
		foreach (Type type in typeof(GameManager).Assembly.GetTypes())
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !field.IsInitOnly && !type.IsGenericTypeDefinition)
					values[field] = field.GetValue(null);
		return values;
	}

	/// <summary>
	/// A new preferences file holding these values (int, float or string), for Launch.
	/// </summary>
	public static string Prefs(params (string key, object value)[] values)
	{
		string path = Path.Combine(Path.GetTempPath(), "domino-test-" + Guid.NewGuid().ToString("N") + ".txt");
		PlayerPrefs.path = path;
		foreach ((string key, object value) in values)
		{
			if (value is int)
				PlayerPrefs.SetInt(key, (int)value);
			else if (value is float)
				PlayerPrefs.SetFloat(key, (float)value);
			else
				PlayerPrefs.SetString(key, (string)value);
		}
		return path;
	}

	/// <summary>
	/// Starts the program with these preferences (a new empty file when null): Intro is loaded.
	/// </summary>
	public static string Launch(string prefs = null, int seed = 1)
	{
		PlayerLoop.Reset();
		foreach (KeyValuePair<FieldInfo, object> pair in firstStatics)
			pair.Key.SetValue(null, pair.Value);
		Log.Clear();
		PlayerLoop.Output = Log.Add;
		if (prefs == null)
			prefs = Prefs();
		Program.Launch(new string[] { "--seed", seed.ToString(), "--prefs", prefs });
		return prefs;
	}

	/// <summary>
	/// Launches and runs until the Game level's match has begun.
	/// </summary>
	public static CBoard Match(string prefs = null, int seed = 1)
	{
		Launch(prefs, seed);
		Assert.True(Until(() => Application.loadedLevelName == "Game" && GameManager.bGameStarted, 15), "the match did not start");
		return Board;
	}

	public static CBoard Board
	{
		get { return Get<CBoard>(GameObject.Find("Board")); }
	}

	public static GameManager Manager
	{
		get { return Get<GameManager>(GameObject.Find("GameManager")); }
	}

	public static T Get<T>(GameObject go) where T : Component
	{
		return (T)go.GetComponent(typeof(T));
	}

	/// <summary>
	/// A new l|r tile from the board's prefab, lying this way at this x.
	/// </summary>
	public static GameObject Tile(int l, int r, TILE_DIRECTION dir = TILE_DIRECTION.UP, float x = 0)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Board.tilePrefab);
		Get<CTile>(go).SetValues(l, r);
		go.transform.position = new Vector3(x, 0, 0);
		Get<TileControl>(go).Init();
		Get<TileControl>(go).FlipTile(dir);
		return go;
	}

	/// <summary>
	/// The tiles on this player's rack.
	/// </summary>
	public static List<GameObject> Hand(int player)
	{
		return GameManager.Players[player].tileObjs.Where(t => t != null).ToList();
	}

	public static bool HumanTurn()
	{
		return GameManager.sPlayerIndex == 0 && GameManager.Players[0].canDrag;
	}

	/// <summary>
	/// Steps frames until done holds or the game time runs out; returns done.
	/// </summary>
	public static bool Until(Func<bool> done, float seconds)
	{
		float end = Time.time + seconds;
		while (!done() && Time.time < end)
			PlayerLoop.Step();
		return done();
	}

	public static Vector2 ScreenOf(GameObject go)
	{
		return Camera.main.WorldToScreenPoint(go.transform.position);
	}

	public static void Tap(GameObject go)
	{
		PlayerLoop.Tap(ScreenOf(go));
	}

	public static void DoubleTap(GameObject go)
	{
		Tap(go);
		Tap(go);
	}

	/// <summary>
	/// The control drawn last frame with this text.
	/// </summary>
	public static GUI.Control Control(string text)
	{
		GUI.Control found = GUI.Controls.FindLast(c => c.text == text);
		Assert.True(found != null, "no control " + text);
		return found;
	}

	public static void TapControl(string text)
	{
		Rect r = Control(text).rect;
		PlayerLoop.Tap(new Vector2(r.center.x, Screen.height - r.center.y));
	}

	public static bool Logged(string line)
	{
		return Log.Contains(line);
	}
}
