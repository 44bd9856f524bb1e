using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
	/// <summary>
	/// The open pips, the stack's size and the chain at one moment.
	/// </summary>
	class State
	{
		public int first, last, stack;
		public List<GameObject> chain;
	}

	/// <summary>
	/// One turn seen from outside: whose it was, the state and that player's hand at its start and
	/// at its end, and whether the driver gave the human input in it.
	/// </summary>
	class Turn
	{
		public int player;
		public State before, after;
		public List<GameObject> hand, newHand;
		public bool tapped;
	}

	static int Stack(CBoard board)
	{
		return board.tileObjs.Count(t => !Play.Get<CTile>(t).takenFromStack);
	}

	static int Fits(GameObject tile, CBoard board)
	{
		CTile t = Play.Get<CTile>(tile);
		if (board.isFirstTurn)
			return t.HasValues(board.firstPairOfValues) ? 1 : 0;
		return (t.HasValue(board.Chain.initialPip) ? 1 : 0) + (t.HasValue(board.Chain.lastPip) ? 1 : 0);
	}

	static bool Busy(GameObject tile)
	{
		TileControl c = Play.Get<TileControl>(tile);
		return c.isAnimatingPos() || c.animateRot || c.animateLocalRot || c.animateScale;
	}

	static State Now(CBoard board)
	{
		return new State { first = board.Chain.initialPip, last = board.Chain.lastPip, stack = Stack(board),
			chain = board.Chain.tileList.Cast<GameObject>().ToList() };
	}

	/// <summary>
	/// Runs the match for up to the given game time, the human playing by double taps on a tile
	/// that fits one end (or by tapping the stack when nothing fits), handing each turn to each as
	/// it ends (while its tiles are still there), and returns the turns played.
	/// Stops at the end of the match, when the Game level is left (the Lite trial) or when stop holds.
	/// </summary>
	static List<Turn> Drive(float seconds, System.Action<Turn> each = null, System.Func<bool> stop = null)
	{
		CBoard board = Play.Board;
		GameManager manager = Play.Manager;
		List<Turn> turns = new List<Turn>();
		Turn turn = new Turn { player = manager.cntPlayerIndex, before = Now(board), hand = Play.Hand(manager.cntPlayerIndex) };
		float since = Time.time;
		float end = Time.time + seconds;
		while (Time.time < end)
		{
			// As a player would: a moment after the turn begins, and not while a tile is on its way.
			if (manager.cntPlayerIndex == 0 && GameManager.Players[0].canDrag && Time.time > since + 0.6f && !GameManager.doubleClickDone
				&& !Play.Hand(0).Any(t => Busy(t) || Play.Get<TileControl>(t).fasten))
			{
				GameObject tile = Play.Hand(0).FirstOrDefault(t => Fits(t, board) == 1 || Fits(t, board) == 2 && board.Chain.Count == 1);
				if (tile != null)
					Play.DoubleTap(tile);
				else if (!GameManager.Players[0].HasTileToPlace(board) && !board.IsStackEmpty())
					Play.Tap(GameObject.Find("Stack"));
				turn.tapped |= tile != null || !board.IsStackEmpty();
			}
			// A computer moves in the frame its turn begins, so each turn begins and ends with the
			// state before that frame.
			State state = Now(board);
			List<GameObject>[] hands = Enumerable.Range(0, GameManager.Players.Length).Select(Play.Hand).ToArray();
			PlayerLoop.Step();
			if (Application.loadedLevelName != "Game" || stop != null && stop())
				break;
			if (GameManager.bGameEnded || manager.cntPlayerIndex != turn.player)
			{
				turn.after = GameManager.bGameEnded ? Now(board) : state;
				turn.newHand = GameManager.bGameEnded ? Play.Hand(turn.player) : hands[turn.player];
				turns.Add(turn);
				if (each != null)
					each(turn);
				if (GameManager.bGameEnded)
					break;
				turn = new Turn { player = manager.cntPlayerIndex, before = state, hand = hands[manager.cntPlayerIndex] };
				since = Time.time;
			}
		}
		return turns;
	}

	/// <summary>
	/// The overlap of two rects along x and along z (negative: the gap between them).
	/// </summary>
	static Vector2 Overlap(GameObject a, GameObject b)
	{
		Rect r = Play.Get<TileControl>(a).GetRect(), s = Play.Get<TileControl>(b).GetRect();
		return new Vector2(Mathf.Min(r.xMax, s.xMax) - Mathf.Max(r.xMin, s.xMin), Mathf.Min(r.yMax, s.yMax) - Mathf.Max(r.yMin, s.yMin));
	}

	/// <summary>
	/// The pip on the half of tile a nearer to tile b (valueR lies at +x RIGHT, +z UP, -x LEFT, -z DOWN).
	/// </summary>
	static int Facing(GameObject a, GameObject b)
	{
		Vector3 r = new Vector3[] { Vector3.right, Vector3.forward, -Vector3.right, -Vector3.forward }[(int)Play.Get<TileControl>(a).direction];
		return Vector3.Dot(r, b.transform.position - a.transform.position) > 0 ? Play.Get<CTile>(a).valueR : Play.Get<CTile>(a).valueL;
	}

	/// <summary>
	/// Each pair of neighbours in the chain lies edge to edge and shows the same pip where they
	/// meet, no two tiles overlap, and each end tile leaves its open pip outward.
	/// </summary>
	static void CheckLayout(State s)
	{
		List<GameObject> chain = s.chain;
		for (int i = 0; i + 1 < chain.Count; i++)
		{
			Vector2 o = Overlap(chain[i], chain[i + 1]);
			Assert.True(Mathf.Min(o.x, o.y) > -0.05f && Mathf.Min(o.x, o.y) < 0.05f && Mathf.Max(o.x, o.y) > 0.4f, "tiles " + i + " and " + (i + 1) + " do not meet: " + o);
			Assert.True(Facing(chain[i], chain[i + 1]) == Facing(chain[i + 1], chain[i]), "tiles " + i + " and " + (i + 1) + " meet with different pips");
			for (int j = i + 1; j < chain.Count; j++)
				Assert.True(Mathf.Min(Overlap(chain[i], chain[j]).x, Overlap(chain[i], chain[j]).y) < 0.05f, "tiles " + i + " and " + j + " overlap");
		}
		if (chain.Count > 1)
		{
			Assert.Equal(Play.Get<CTile>(chain[0]).valueSum - s.first, Facing(chain[0], chain[1]));
			Assert.Equal(Play.Get<CTile>(chain[chain.Count - 1]).valueSum - s.last, Facing(chain[chain.Count - 1], chain[chain.Count - 2]));
		}
	}

	/// <summary>
	/// Checks a turn against the rules and names what the player did: "open" (the opening pair at
	/// the middle), "play" (a tile from the hand, laid as CheckLayout wants), "draw" or "pass"
	/// (with no tile for either end).
	/// </summary>
	static string Check(Turn t)
	{
		List<GameObject> chain = t.after.chain;
		int played = chain.Count - t.before.chain.Count;
		if (t.before.chain.Count == 0)
		{
			Assert.True(played == 1 && Play.Get<CTile>(chain[0]).HasValues(Play.Board.firstPairOfValues), "not the opening pair");
			Assert.True(new Vector2(chain[0].transform.position.x, chain[0].transform.position.z).magnitude < 0.1f, "not at the middle");
			return "open";
		}
		if (played == 1)
		{
			Assert.Contains(t.before.chain.Contains(chain[0]) ? chain[chain.Count - 1] : chain[0], t.hand);
			Assert.Equal(t.hand.Count - 1, t.newHand.Count);
			CheckLayout(t.after);
			return "play";
		}
		Assert.Equal(0, played);
		Assert.False(t.hand.Any(h => Play.Get<CTile>(h).HasValue(t.before.first) || Play.Get<CTile>(h).HasValue(t.before.last)), "did not play a tile it had");
		if (t.before.stack > 0)
		{
			Assert.Equal(t.before.stack - 1, t.after.stack);
			Assert.Equal(t.hand.Count + 1, t.newHand.Count);
			return "draw";
		}
		Assert.Equal(t.hand, t.newHand);
		return "pass";
	}

	[Theory]
	[InlineData(2, 6, 1)]
	[InlineData(4, 9, 15)]
	public void NewMatchDealsTheHandsAndTheHighestDoubleBegins(int players, int set, int seed)
	{
		CBoard board = Play.Match(Play.Prefs(("PlayerCount", players), ("SetType", set), ("RackCount", 7)), seed);
		int size = (set + 1) * (set + 2) / 2;
		Assert.Equal(size, board.tileObjs.Select(t => Play.Get<CTile>(t).valuePair).Distinct().Count());
		Assert.Equal(size - 7 * players, Stack(board));
		List<CTile> held = new List<CTile>();
		for (int p = 0; p < players; p++)
		{
			Assert.Equal(7, Play.Hand(p).Count);
			held.AddRange(Play.Hand(p).Select(Play.Get<CTile>));
		}
		CTile best = held.Where(t => t.IsDouble()).OrderBy(t => t.valueSum).Last();
		Assert.Equal(best.valuePair, board.firstPairOfValues);
		Assert.Contains(best.gameObject, Play.Hand(Play.Manager.cntPlayerIndex));
	}

	/// <summary>
	/// Plays matches with these preferences on seeds 1, 2, ... (at most 40) until done holds,
	/// handing each turn to each.
	/// </summary>
	static void Matches(System.Func<bool> done, System.Action<Turn> each, params (string, object)[] prefs)
	{
		for (int seed = 1; !done(); seed++)
		{
			Assert.True(seed <= 40, "not seen in 40 matches");
			Play.Match(Play.Prefs(prefs), seed);
			Drive(120, each);
		}
	}

	[Fact]
	public void ComputersOpenPlayDrawAndPassAtEachDifficulty()
	{
		foreach ((int difficulty, int players, string[] wanted) in new[] { (0, 2, new[] { "open", "play", "draw" }),
			(1, 2, new[] { "open", "play", "draw" }), (2, 4, new[] { "open", "play", "pass" }) })
		{
			HashSet<string> done = new HashSet<string>();
			Matches(() => wanted.All(done.Contains), t =>
			{
				if (t.player > 0)
					done.Add(Check(t));
			}, ("Difficulty", difficulty), ("TsThinkingBot", difficulty > 0 ? 1 : 0), ("PlayerCount", players), ("CWRotation", 1));
		}
	}

	[Fact]
	public void TurnsGoRoundAsSetAndAHumanWithoutPlayPasses()
	{
		foreach (int clockwise in new[] { 1, 0 })
		{
			bool passed = false;
			int last = 0;
			Matches(() => passed, t =>
			{
				if (t.before.chain.Count > 0)
					Assert.Equal((last + (clockwise == 1 ? 1 : 3)) % 4, t.player);
				last = t.player;
				passed |= t.player == 0 && !t.tapped && Check(t) == "pass";
			}, ("PlayerCount", 4), ("CWRotation", clockwise), ("Difficulty", 2));
		}
	}

	[Fact]
	public void AnEmptiedHandWinsTheOtherPipsAndYesOrNoFollows()
	{
		Play.Match(Play.Prefs(("RackCount", 3), ("Difficulty", 1)), 4);
		int[] totals = new int[2];
		foreach (string answer in new[] { "Yes", "No" })
		{
			Drive(200);
			Assert.True(GameManager.bGameEnded);
			int winner = (int)GameManager.sPlayerIndex;
			Assert.Empty(Play.Hand(winner));
			int pips = Play.Hand(1 - winner).Sum(t => Play.Get<CTile>(t).valueSum);
			Assert.Equal(pips, GameManager.Players[winner].score);
			totals[winner] += pips;
			Assert.Equal(totals, GUISettingss.scores);
			Assert.All(Play.Hand(1 - winner), t => Assert.Equal(TILE_FACE.EDGE, Play.Get<TileControl>(t).face));
			PlayerLoop.Run(1);
			Play.Control(winner == 0 ? "You won this match" : "Computer 1 won this match");
			Play.Control("Player:     " + totals[0]);
			Play.Control("Computer 1:     " + totals[1]);
			Play.TapControl(answer);
			Assert.True(Play.Until(() => answer == "No" ? Application.loadedLevelName == "Settings" : GameManager.bGameStarted, 15));
		}
		Assert.True(totals[0] > 0 && totals[1] > 0);
	}

	/// <summary>
	/// Seed 7: the computer wins, and Yes lies over a chain tile, so the tap also presses it.
	/// </summary>
	[Fact]
	public void YesOverTheChainStartsAMatchWhoseChainIsNotHeld()
	{
		Play.Match(Play.Prefs(("RackCount", 3), ("Difficulty", 1)), 7);
		Drive(200);
		Assert.Equal(1, GameManager.sPlayerIndex);
		PlayerLoop.Run(1);
		Play.TapControl("Yes");
		Assert.True(Play.Until(() => GameManager.bGameStarted, 15));
		Assert.False(ChainControl.isToMove);
	}

	/// <summary>
	/// Seed 1: the computer opens with 6|6.
	/// </summary>
	[Fact]
	public void WithHandsHiddenTheComputersOpeningTileIsShown()
	{
		CBoard board = Play.Match(Play.Prefs(("ShowOtherPlayersTiles", 0)), 1);
		Assert.True(Play.Until(() => board.Chain.Count == 1, 5));
		Assert.True(board.Chain.GetFirstTile().renderer.enabled);
	}

	[Fact]
	public void ABlockedEndRelaysTheChainAndPlayGoesOnFromItsEnds()
	{
		int seen = 0, relays = 0, plays = 0;
		Matches(() => plays > 0, t =>
		{
			string kind = Check(t);
			relays = t.before.chain.Count == 0 ? 0 : relays;
			if (Play.Log.Skip(seen).Any(l => l.StartsWith("##### The chain is closed at")))
			{
				// Relaid outward from the middle tile, set at the origin.
				Assert.True(t.after.chain[t.after.chain.Count / 2].transform.position == Vector3.zero, "the chain was not relaid");
				CheckLayout(t.after);
				relays++;
			}
			else if (relays > 0 && kind == "play")
				plays++;
			seen = Play.Log.Count;
		}, ("PlayerCount", 4), ("CWRotation", 1), ("Difficulty", 2));
	}
}
