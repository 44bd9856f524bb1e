/*
 * Drives whole launches through the Play helpers and checks that dealing follows default or saved
 * preferences and that refused licence checks run the full edition as Lite. It also checks that
 * quitting saves a match the next start resumes, that a finished match is not resumed, and that
 * the Lite trial clears a long match and opens About. The helpers count tiles out of the stack,
 * look for shown labels and turn the match into one string so two moments can be compared.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	/// <summary>
	/// Tiles out of the stack: those on the chain plus those in every hand.
	/// </summary>
	static int Dealt()
	{
		int tiles = Play.Board.Chain.Count;
		foreach (CPlayer player in GameManager.Players)
			tiles += player.CountTilesOnHand();
		return tiles;
	}

	static bool Shown(string text)
	{
		return GUI.Controls.Exists(c => c.kind == "Label" && c.text == text);
	}

	static string Tile(GameObject tile)
	{
		CTile values = Play.Get<CTile>(tile);
		return values.valueL + "|" + values.valueR;
	}

	/// <summary>
	/// Hands in rack order, chain tiles with place and yaw, open pips and the player to move.
	/// </summary>
	static string Match()
	{
		CChain chain = Play.Board.Chain;
		// Any difference in whose move it is, the open pips, tile order, place, rounded yaw or
		// hand order makes two snapshots unequal, which the resume test relies on.
		string text = "to move " + GameManager.sPlayerIndex + ", pips " + chain.initialPip + " " + chain.lastPip + ", chain";
		for (int i = 0; i < chain.Count; i++)
			text += " " + Tile(chain.chainObjs[i]) + " at " + chain.chainObjs[i].transform.position + " yaw " + Mathf.RoundToInt(chain.chainObjs[i].transform.eulerAngles.y);
		foreach (CPlayer player in GameManager.Players)
		{
			text += ", hand";
			for (int i = 0; i < player.CountTilesOnHand(); i++)
				text += " " + Tile(player.tileObjs[i]);
		}
		return text;
	}

	static void Quit()
	{
		Application.Quit();
		// One frame runs after Quit so the quit is handled before the test starts the next match.
		PlayerLoop.Step();
	}

	/// <summary>
	/// Launches, then loads Intro again and sets its edition and licence check before its Start.
	/// </summary>
	static PlayIntroSound LaunchFull(LicenseCheck check, AppStore store)
	{
		// Reloading Intro gives a fresh PlayIntroSound whose edition and licence fields are set
		// here, before its Start.
		Play.Launch();
		Application.LoadLevel("Intro");
		PlayIntroSound intro = Play.Get<PlayIntroSound>(GameObject.Find("Intro"));
		intro.versionType = VersionType.HD;
		intro.licenseCheck = check;
		intro.appStore = store;
		return intro;
	}

	static void AssertRunsAsLite(string refusal)
	{
		// The refusal shows first, then the Lite notice, then the Game level loads, each within
		// its own time limit.
		Assert.True(Play.Until(() => Shown(refusal), 6), "no " + refusal);
		Assert.True(Play.Until(() => Shown("Game set to 'Lite'... "), 4));
		Assert.True(Play.Until(() => Application.loadedLevelName == "Game", 6));
		Assert.False(GUIAbout.unlocked);
		Assert.Equal((int)VersionType.Lite, PlayIntroSound.sVersionType);
	}

	[Fact]
	public void IntroAppliesDefaultsOrPreferencesAndOpensTheLiteGame()
	{
		Play.Match();
		Assert.Equal(2, GameManager.Players.Length);
		Assert.Equal(28, Play.Board.tileObjs.Length);
		// Two hands of seven on an empty chain.
		Assert.Equal(14, Dealt());
		Assert.Equal((int)VersionType.Lite, PlayIntroSound.sVersionType);
		Assert.False(GUIAbout.unlocked);

		Play.Match(Play.Prefs(("PlayerCount", 4), ("SetType", 9), ("RackCount", 5)));
		Assert.Equal(4, GameManager.Players.Length);
		// SetType 9 gives (9+1)(9+2)/2 = 55 tiles; four racks of five deal 20.
		Assert.Equal(55, Play.Board.tileObjs.Length);
		Assert.Equal(20, Dealt());
	}

	[Fact]
	public void RefusedLicenceChecksRunTheFullEditionAsLite()
	{
		LaunchFull(LicenseCheck.ZirconiaSamsung, AppStore.SamsungApps);
		AssertRunsAsLite("License Error... ");

		PlayIntroSound intro = LaunchFull(LicenseCheck.GoogleLVL, AppStore.GooglePlay);
		Assert.True(Play.Until(() => Shown("Checking license... "), 1));
		// Answers the pending check by hand with a non-zero code, which counts as not licensed.
		intro.ChangeResult("1");
		AssertRunsAsLite("User not licensed... ");
	}

	/// <summary>
	/// Runs as on a device whose numbers use a decimal comma: the saved positions keep a point.
	/// </summary>
	[Fact]
	public void QuitSavesTheMatchAndTheNextStartResumesIt()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under de-DE decimals print with a comma, so positions saved with the current culture
		// would not read back the same.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			// Seed 1: Computer 1 opens with 6|6 and the human answers with 1|6.
			string prefs = Play.Prefs();
			Play.Match(prefs, 1);
			Assert.True(Play.Until(Play.HumanTurn, 10));
			Play.DoubleTap(GameManager.Players[0].GetTileOfValues(1, 6));
			Assert.True(Play.Until(() => Play.Board.Chain.Count == 3 && Play.HumanTurn(), 15));
			string saved = Match();
			Quit();

			// A different seed shows the state comes from the saved preferences rather than a new
			// deal.
			Play.Match(prefs, 2);
			Assert.True(Play.Until(Play.HumanTurn, 5));
			Assert.Equal(saved, Match());
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void FinishedMatchIsNotResumed()
	{
		// The human holds only 1|1, which fits the open 1 of 1|6 6|6 5|6.
		string prefs = Play.Prefs(("CurrentGameState", "4|0|1|1|1|5|0|4|0|6|2|3|0|5|2|5|65|182|3|1|5|1|6|-1.5|0|0|0|0|0|6|6|0|0|0|0|270|0|5|6|1.5|0|0|0|180|0|"));
		Play.Match(prefs);
		Assert.Equal(3, Play.Board.Chain.Count);
		Assert.True(Play.Until(Play.HumanTurn, 5));
		// The hand holds only 1|1, so index 0 is that tile.
		Play.DoubleTap(GameManager.Players[0].tileObjs[0]);
		Assert.True(Play.Until(() => GameManager.bGameEnded, 5));
		Quit();

		Play.Match(prefs);
		// A full deal of 14 shows a new match began instead of the finished one.
		Assert.Equal(14, Dealt());
	}

	[Fact]
	public void LiteTrialClearsALongMatchAndOpensAbout()
	{
		// A saved match whose chain holds 11 tiles: 0|1 1|1 1|2 ... 5|5 5|6.
		string state = "5|0|2|0|6|0|2|2|0|3|6|6|22|62|11|0|6|";
		// i = 0 gives 0|1 at -7.5, i = 1 gives 1|1 at -6, and i = 10 gives 5|6 at 7.5; the
		// invariant culture keeps the decimal point.
		for (int i = 0; i < 11; i++)
			state += (i + 1) / 2 + "|" + (i + 2) / 2 + "|" + (1.5f * i - 7.5f).ToString(CultureInfo.InvariantCulture) + "|0|0|0|0|0|";
		Play.Match(Play.Prefs(("CurrentGameState", state)));
		Assert.Equal(11, Play.Board.Chain.Count);
		// Runs the level up to 4.5 s after it loaded; Game is still loaded then, and About follows
		// within one more second.
		PlayerLoop.Run(4.5f - Time.timeSinceLevelLoad);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.True(Play.Until(() => Application.loadedLevelName == "About", 1));
		// The saved match is cleared to "|", so the next Game deals afresh.
		Assert.Equal("|", GUISettingss.CurrentGameState);

		PlayerLoop.Step();
		Play.TapControl("Game");
		Assert.True(Play.Until(() => Application.loadedLevelName == "Game", 1));
		PlayerLoop.Step();
		Assert.True(Play.Until(() => GameManager.bGameStarted, 5));
		Assert.Equal(14, Dealt());
	}
}
