/*
 * Drives the menu levels with simulated taps and drags on a launched program. It checks that
 * Settings choices reach the next match and the saved preferences, that the exit dialog behaves,
 * and that Instructions and About respond. Every test starts with Play.Match, which resets the
 * engine and statics. Tests then move between levels with Open. Control lookups read the list
 * drawn on the previous frame, so a PlayerLoop.Step follows any tap whose effect is then checked
 * through GUI.Controls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Taps a navigation bar button and runs until that level is loaded.
	/// </summary>
	static void Open(string button, string level)
	{
		Play.TapControl(button);
		// The wait is in game time: Play.Until steps frames until the level name matches or 2
		// seconds have passed.
		Assert.True(Play.Until(() => Application.loadedLevelName == level, 2), level + " did not open");
		// One more frame is drawn after the load so that Play.Control and GUI.Controls see the new
		// level's controls rather than the old one's.
		PlayerLoop.Step();
	}

	static void StartGame()
	{
		Open("Game", "Game");
		Assert.True(Play.Until(() => GameManager.bGameStarted, 15), "the match did not start");
	}

	static GUI.Control Slider(int index)
	{
		// The index counts sliders in the order they were drawn on the last frame; an index past
		// the last slider throws.
		return GUI.Controls.FindAll(c => c.kind == "HorizontalSlider")[index];
	}

	/// <summary>
	/// Taps a control at this fraction of its width.
	/// </summary>
	static void TapAt(GUI.Control c, float fraction)
	{
		// GUI rects measure y from the top and taps from the bottom, so the centre's y is flipped
		// against Screen.height; x lies at the given fraction, so 0.999 lands at the slider's
		// right edge.
		PlayerLoop.Tap(new Vector2(c.rect.x + fraction * c.rect.width, Screen.height - c.rect.center.y));
	}

	static string Hand(int player)
	{
		// Joins the pair of every rack tile in order, so two strings match only for the same tiles
		// in the same order; this tells a resumed match from a newly dealt one.
		return string.Join(" ", Play.Hand(player).Select(t => Play.Get<CTile>(t).valuePair.ToString()));
	}

	static bool Selected(string text)
	{
		return Play.Control(text).value == "selected";
	}

	[Fact]
	public void SettingsChoicesAreUsedByTheNextMatch()
	{
		// The stored hand size of 3 and the thinking-bot value of 0 are overridden by the taps
		// below, and this same file is read back at the end.
		string prefs = Play.Prefs(("RackCount", 3), ("TsThinkingBot", 0));
		Play.Match(prefs, 3);
		Open("Settings", "Settings");
		foreach (string choice in new[] { "Black", "Ebony", "Nines", "Four", "Advanced", "Show Hands", "Show Guide", "Clockwise Turns", "Faster Render" })
			Play.TapControl(choice);
		// The sliders' right parts: the toggles' rects reach over their left parts.
		TapAt(Slider(0), 0.999f);
		// 0.6 of the width; the value read back is allowed to fall between 0.55 and 0.65.
		TapAt(Slider(1), 0.6f);
		TapAt(Slider(2), 0.9f);
		// Draws a frame so the hand label and slider value read below reflect the taps.
		PlayerLoop.Step();
		Assert.Equal("Initial Hand: 7 Tiles", GUI.Controls.Find(c => c.text.StartsWith("Initial Hand")).text);
		float fx = float.Parse(Slider(1).value, System.Globalization.CultureInfo.InvariantCulture);
		Assert.InRange(fx, 0.55f, 0.65f);
		StartGame();

		Assert.Equal(9, GUISettingss.iSetType);
		// Nines gives a double-nine set: 10 * 11 / 2 = 55 tiles.
		Assert.Equal(55, Play.Board.tileObjs.Length);
		Assert.Equal(4, GameManager.Players.Length);
		// Four players drawing 7 each take 28 of the 55 tiles from the stack.
		Assert.Equal(4 * 7, Play.Board.tileObjs.Count(t => Play.Get<CTile>(t).takenFromStack));
		Assert.Equal(2, GUISettingss.selDifficulty);
		Assert.True(GUISettingss.isThinkingBot);
		Assert.True(GUISettingss.isOrderClockwise);
		// Exact equality: the setting holds the same float the slider reported.
		Assert.Equal(fx, GUISettingss.volumeFX);
		Assert.InRange(GUISettingss.volumeBG, 0.85f, 0.95f);

		Assert.StartsWith("Black", GameManager.Players[0].tileObjs[0].renderer.materials[0].name);
		Assert.Equal("Black", GameObject.Find("Stack").renderer.material.name);
		Transform board = GameObject.Find("Board").transform;
		Assert.Equal("Ebony", board.Find("Mesa/Mesa").renderer.material.name);
		Assert.Equal("Logo", board.Find("Mesa/Logo").renderer.material.name);
		Assert.False(GameManager.Players[1].tileObjs[0].renderer.enabled);
		Assert.Equal(LightShadows.None, Play.Get<Light>(GameObject.Find("Directional light")).shadows);
		Assert.DoesNotContain(GUI.Controls, c => c.text == "showInstructionsTexture");

		// Saved when leaving for the game.
		PlayerPrefs.path = prefs;
		// PlayerPrefs now reads the test's own file, so these are the values written by the time
		// the match began.
		Assert.Equal(4, PlayerPrefs.GetInt("PlayerCount", 0));
		Assert.Equal(7, PlayerPrefs.GetInt("RackCount", 0));
		// Ebony is index 3 of the table choices Maple, Mahogany, Cloth, Ebony, Leather.
		Assert.Equal(3, PlayerPrefs.GetInt("TableType", 0));
		Assert.Equal(fx, PlayerPrefs.GetFloat("VolumeFX", 0));
	}

	[Fact]
	public void EachCellOfTheSplitGridsPicksItsOwnChoice()
	{
		Play.Match();
		Open("Settings", "Settings");
		string[] tiles = { "White", "Mixed", "Black", "Wood", "Fancy" };
		string[] tables = { "Maple", "Mahogany", "Cloth", "Ebony", "Leather" };
		// Counting down moves the selection off the previous cell on every pass, ending at index
		// 0; each pass checks that exactly one cell per grid is marked, tiles before tables in
		// draw order.
		for (int i = 4; i >= 0; i--)
		{
			Play.TapControl(tiles[i]);
			Play.TapControl(tables[i]);
			PlayerLoop.Step();
			Assert.Equal(i, GUISettingss.tileType);
			Assert.Equal(i, GUISettingss.tableType);
			Assert.Equal(new[] { tiles[i], tables[i] }, GUI.Controls.Where(c => c.value == "selected" && (tiles.Contains(c.text) || tables.Contains(c.text))).Select(c => c.text).ToArray());
		}
	}

	[Fact]
	public void GameResumesTheSavedMatchUnlessSetPlayersOrHandChanged()
	{
		// Seed 3 fixes the deal, so the recorded hand can be compared after returning from
		// Settings.
		Play.Match(null, 3);
		string hand = Hand(0);
		Open("Settings", "Settings");
		Assert.True(Selected("Settings"));
		Play.TapControl("Mixed");
		StartGame();
		Assert.Equal(hand, Hand(0));

		Play.TapControl("New Game");
		// Waiting for the old match to end first keeps the next wait from passing on the old
		// match's true flag.
		Assert.True(Play.Until(() => !GameManager.bGameStarted, 2));
		Assert.True(Play.Until(() => GameManager.bGameStarted, 15));
		Assert.NotEqual(hand, Hand(0));
		hand = Hand(0);

		// A change in Settings still counts after passing through other menus.
		Open("Settings", "Settings");
		Play.TapControl("Four");
		Open("Instructions", "Instructions");
		Assert.True(Selected("Instructions"));
		Open("About", "About");
		Assert.True(Selected("About"));
		StartGame();
		Assert.Equal(4, GameManager.Players.Length);
		Assert.NotEqual(hand, Hand(0));
	}

	[Fact]
	public void QuittingAfterAChangedPlayerCountStartsANewMatchUnderIt()
	{
		string prefs = Play.Prefs();
		Play.Match(prefs);
		Open("Settings", "Settings");
		Play.TapControl("Four");
		// Quits straight from Settings; the relaunch on the same file must start a four-player
		// match with every score at zero.
		Application.Quit();

		Play.Match(prefs);
		Assert.Equal(4, GameManager.Players.Length);
		Assert.Equal(new int[4], GUISettingss.scores);
	}

	[Fact]
	public void ExitDialogDisablesTheBarAndCancelsOrQuits()
	{
		string prefs = Play.Prefs();
		Play.Match(prefs);
		Open("Settings", "Settings");
		Play.TapControl("Nines");
		Play.TapControl("X");
		PlayerLoop.Step();
		Assert.All(GUI.Controls.Where(c => c.text == "Game" || c.text == "Nines" || c.text == "Show Hands"), c => Assert.False(c.enabled));
		// While the dialog is up, tapping Four leaves the player count at 2.
		Play.TapControl("Four");
		Assert.Equal(2, GUISettingss.iPlayerCount);
		Play.TapControl("Cancel");
		PlayerLoop.Step();
		Assert.DoesNotContain(GUI.Controls, c => c.text == "Exit");
		Assert.True(Play.Control("Game").enabled);

		Play.TapControl("X");
		Play.TapControl("Exit");
		Assert.True(PlayerLoop.HasQuit);
		PlayerPrefs.path = prefs;
		// Nines, chosen before the dialog opened, was saved on quitting as SetType 9.
		Assert.Equal(9, PlayerPrefs.GetInt("SetType", 0));
	}

	[Fact]
	public void InstructionsShowEachLanguageAndScrollWithinTheText()
	{
		Play.Match();
		// A landscape tablet: on the host's portrait screen every text fits and nothing scrolls.
		PlayerLoop.SetScreen(1024, 768);
		PlayerLoop.Step();
		Open("Instructions", "Instructions");
		string[] rules = { "Domino is played", "On joue", "Domino wird", "Il domino", "O Dominó", "El dominó" };
		string[] guides = { "\n\nTo select a tile tap", "\n\nTapotez", "\n\nTippen Sie", "\n\nTocca", "\n\nToque para", "\n\nToque para" };
		for (int i = 5; i >= 0; i--)
		{
			// Language cells are the selection-grid controls with empty text; i picks one in draw
			// order.
			TapAt(GUI.Controls.FindAll(c => c.kind == "SelectionGrid" && c.text == "")[i], 0.5f);
			PlayerLoop.Step();
			// The instruction text is the last control drawn.
			string text = GUI.Controls.Last().text;
			Assert.StartsWith(rules[i], text);
			Assert.Contains(guides[i], text);
			Assert.Equal(i, GUI.Controls.FindAll(c => c.kind == "SelectionGrid" && c.text == "").FindIndex(c => c.value == "selected"));
		}

		// Layout is 700 GUI units wide, so on 1024 px one unit is 1024/700 px, and the height is
		// 768 * 700 / 1024 = 525 units.
		float scale = 1024f / 700, top = GUI.Controls.Last().rect.y;
		// The drag's screen pixels scroll as many GUI units.
		PlayerLoop.Drag(new Vector2(900, 300), new Vector2(900, 400));
		Assert.Equal(top - 100 * scale, GUI.Controls.Last().rect.y, 1);
		for (int i = 0; i < 4; i++)
			PlayerLoop.Drag(new Vector2(900, 100), new Vector2(900, 600));
		// Stops where the text's end meets the bottom of its area (80 above the reserved 50).
		float height = new GUIStyle().CalcHeight(new GUIContent(GUI.Controls.Last().text), 700 - 160);
		// The furthest scroll is the text height less the visible 525 - 160 - 50 = 315 units,
		// turned into pixels by scale.
		Assert.Equal(top - (height - (525 - 160 - 50)) * scale, GUI.Controls.Last().rect.y, 1);
		PlayerLoop.Drag(new Vector2(900, 650), new Vector2(900, 50));
		// A 600 px drag back down stops at the start, so the text returns to its first position.
		Assert.Equal(top, GUI.Controls.Last().rect.y, 1);
	}

	[Fact]
	public void AboutTurnsItsLogosAndOpensTheAddresses()
	{
		Play.Match();
		Open("About", "About");
		Play.Control("Domino Lite");
		Assert.Equal("Label", Play.Control("Version 10.3.0.4").kind);
		// One game second passes, then each logo in turn must be present before 2 more seconds
		// run.
		PlayerLoop.Run(1);
		foreach (string shown in new[] { "GameLogo", "Created by", "quabeTixLogo", "GameLogo" })
		{
			Play.Control(shown);
			PlayerLoop.Run(2);
		}
		Play.TapControl("Buy Now");
		Play.TapControl("More Games");
		Play.TapControl("Email");
		Assert.True(Play.Logged("[open] http://www.amazon.com/gp/mas/dl/android?p=com.quabetix.DominoHD"));
		Assert.True(Play.Logged("[open] http://www.amazon.com/gp/mas/dl/android?s=quabetix&showAll=1"));
		// Each tap writes an [open] line to the log; the mail line is matched only by its prefix.
		Assert.Contains(Play.Log, l => l.StartsWith("[open] mailto:info@quabetix.example?subject=Domino%20Lite%2010.3.0.4.A"));
	}
}
