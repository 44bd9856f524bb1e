using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TILE_DIRECTION;

/// <summary>
/// The rules under a match, on tiles and chains built by hand on the board of a launched game
/// (nothing steps unless a test says so). Tiles are 1 wide and 2 long.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// These tiles as the board's chain, first end first, with these open pips.
	/// </summary>
	static CChain Chain(int first, int last, params GameObject[] tiles)
	{
		CChain chain = new CChain();
		chain.chainDepo = new GameObject("Depot");
		chain.Create(28);
		chain.compDistance = 8;
		chain.adjustEpsilonMultiplier = 4;
		chain.tileList.AddRange(tiles);
		chain.Count = tiles.Length;
		chain.initialPip = first;
		chain.lastPip = last;
		Play.Board.Chain = chain;
		return chain;
	}

	static Vector2 Pair(GameObject tile)
	{
		return Play.Get<CTile>(tile).valuePair;
	}

	[Fact]
	public void MatchingAtADoubleEndAndWithADouble()
	{
		Play.Match();
		// A lone 4|4 standing across the row (UP): a computer's tile must already lie with its 4
		// toward the double (LEFT puts valueR at -x), or it does not match.
		CChain chain = Chain(4, 4, Play.Tile(4, 4, UP));
		Assert.Equal(MATCH_CASE.R_SAMEAS_CHAINR, chain.MatchTile(Play.Tile(2, 4, LEFT), CHAIN_POS.LAST, true));
		Assert.Equal(MATCH_CASE.L_SAMEAS_CHAINL, chain.MatchTile(Play.Tile(2, 4, RIGHT), CHAIN_POS.LAST, true));
		Assert.Equal(MATCH_CASE.NONE, chain.MatchTile(Play.Tile(2, 4, UP), CHAIN_POS.LAST, true));
		Assert.Equal(MATCH_CASE.NONE, chain.MatchTile(Play.Tile(2, 3, LEFT), CHAIN_POS.LAST, true));
		// A human's tile is turned by the side it is dropped on; too far away it matches nothing.
		GameObject dropped = Play.Tile(2, 4, UP, 1.5f);
		Assert.Equal(MATCH_CASE.R_SAMEAS_CHAINR, chain.MatchTile(dropped, CHAIN_POS.FIRST, false));
		Assert.Equal(LEFT, Play.Get<TileControl>(dropped).direction);
		dropped = Play.Tile(2, 4, UP, -1.5f);
		Assert.Equal(MATCH_CASE.L_SAMEAS_CHAINL, chain.MatchTile(dropped, CHAIN_POS.FIRST, false));
		Assert.Equal(RIGHT, Play.Get<TileControl>(dropped).direction);
		Assert.Equal(MATCH_CASE.NONE, chain.MatchTile(Play.Tile(2, 4, UP, 20), CHAIN_POS.FIRST, false));

		// A double stands across a plain end: 2|5 RIGHT (5 at +x), then 2|5 UP (5 at +z).
		chain = Chain(2, 5, Play.Tile(2, 5, RIGHT));
		Assert.Equal(MATCH_CASE.R_SAMEAS_CHAINR, chain.MatchTile(Play.Tile(5, 5, UP), CHAIN_POS.LAST, true));
		Assert.Equal(MATCH_CASE.L_SAMEAS_CHAINL, chain.MatchTile(Play.Tile(2, 2, DOWN), CHAIN_POS.FIRST, true));
		Assert.Equal(MATCH_CASE.NONE, chain.MatchTile(Play.Tile(5, 5, RIGHT), CHAIN_POS.LAST, true));
		dropped = Play.Tile(5, 5, RIGHT, 1.5f);
		Assert.Equal(MATCH_CASE.R_SAMEAS_CHAINR, chain.MatchTile(dropped, CHAIN_POS.LAST, false));
		Assert.Equal(UP, Play.Get<TileControl>(dropped).direction);
		chain = Chain(2, 5, Play.Tile(2, 5, UP));
		Assert.Equal(MATCH_CASE.R_SAMEAS_CHAINL, chain.MatchTile(Play.Tile(5, 5, LEFT), CHAIN_POS.LAST, true));
		Assert.Equal(MATCH_CASE.L_SAMEAS_CHAINR, chain.MatchTile(Play.Tile(2, 2, RIGHT), CHAIN_POS.FIRST, true));
	}

	[Fact]
	public void AStraightTileIsOfferedBeyondTheOpenEnd()
	{
		CBoard board = Play.Match();
		List<Vector3> offsets = new List<Vector3>();
		// A lone 2|5: UP has its 2 (first end) at -z and its 5 at +z; RIGHT its 2 at -x and 5 at +x.
		// Each tile carries the end's pip on the half toward it, straight on from the chain tile.
		foreach ((TILE_DIRECTION chainDir, int l, int r, CHAIN_POS end, TILE_DIRECTION dir, MATCH_CASE found, Vector3 way) in new[]
		{
			(UP, 3, 5, CHAIN_POS.LAST, DOWN, MATCH_CASE.EQUAL_R_DOWN_UP, Vector3.forward),
			(UP, 5, 6, CHAIN_POS.LAST, UP, MATCH_CASE.EQUAL_R_DOWN_UP, Vector3.forward),
			(UP, 2, 3, CHAIN_POS.FIRST, DOWN, MATCH_CASE.EQUAL_R_LEFT_RIGHT, -Vector3.forward),
			(UP, 0, 2, CHAIN_POS.FIRST, UP, MATCH_CASE.EQUAL_R_LEFT_RIGHT, -Vector3.forward),
			(RIGHT, 3, 5, CHAIN_POS.LAST, LEFT, MATCH_CASE.DOUBLE_DOWN_L_UP, Vector3.right),
			(RIGHT, 2, 3, CHAIN_POS.FIRST, LEFT, MATCH_CASE.DOUBLE_DOWN_L_LEFT, -Vector3.right)
		})
		{
			CChain chain = Chain(2, 5, Play.Tile(2, 5, chainDir));
			Assert.Equal(found, chain.MatchTile(Play.Tile(l, r, dir), end, true));
			offsets.Clear();
			board.Set_Indicator_Offset_List(found, offsets, dir);
			board.Filter_Offset_List(offsets, end, dir, false);
			Assert.True(offsets.Count == 1 && offsets[0] == way * 2, l + "|" + r + " " + dir + " is offered at " + string.Join(" ", offsets));
		}
	}

	[Fact]
	public void ATileAgainstTheOpeningDoubleTakesTheEndItsFacingGives()
	{
		Play.Match();
		// 4|6 with its 4 toward a lone 4|4: lying UP (4 at -z) or RIGHT (4 at -x) it becomes the
		// last end, DOWN or LEFT the first, whichever end it is given.
		foreach ((TILE_DIRECTION dir, int first, int last, int index) in new[] { (UP, 4, 6, 1), (DOWN, 6, 4, 0), (RIGHT, 4, 6, 1), (LEFT, 6, 4, 0) })
		{
			CChain chain = Chain(0, 0);
			chain.AddTile(Play.Tile(4, 4), Vector3.zero, CHAIN_POS.FIRST, true);
			GameObject tile = Play.Tile(4, 6, dir);
			chain.AddTile(tile, Vector3.zero, CHAIN_POS.FIRST, false);
			Assert.Equal((first, last), (chain.initialPip, chain.lastPip));
			Assert.Same(tile, chain.tileList[index]);
		}
	}

	[Fact]
	public void SpotsOnOrAgainstOtherChainTilesAreNotOffered()
	{
		CBoard board = Play.Match();
		// 1|2 2|5 5|6 in a row along x, 1 open at -x and 6 at +x.
		Chain(1, 6, Play.Tile(1, 2, RIGHT, -2), Play.Tile(2, 5, RIGHT), Play.Tile(5, 6, RIGHT, 2));
		// From 5|6: beyond it (touching only the tile it joins), onto 1|2, and flat against the
		// side of 2|5.
		List<Vector3> offsets = new List<Vector3> { new Vector3(2, 0, 0), new Vector3(-4, 0, 0), new Vector3(-2, 0, 1) };
		board.Filter_Offset_List(offsets, CHAIN_POS.LAST, RIGHT, false);
		Assert.Equal(new[] { new Vector3(2, 0, 0) }, offsets);
		// From 1|2: beyond it, and onto 2|5.
		offsets = new List<Vector3> { new Vector3(-2, 0, 0), new Vector3(2, 0, 0) };
		board.Filter_Offset_List(offsets, CHAIN_POS.FIRST, RIGHT, false);
		Assert.Equal(new[] { new Vector3(-2, 0, 0) }, offsets);
	}

	[Fact]
	public void TheOpeningTileIsTheHighestDoubleElseTheHighestTile()
	{
		CBoard board = Play.Match();
		Assert.Equal(new Vector2(5, 5), Pair(board.GetBestTileFrom(new[] { Play.Tile(1, 6), Play.Tile(3, 3), Play.Tile(5, 5), Play.Tile(2, 2) })));
		Assert.Equal(new Vector2(5, 5), board.firstPairOfValues);
		Assert.Equal(new Vector2(3, 5), Pair(board.GetBestTileFrom(new[] { Play.Tile(1, 6), Play.Tile(3, 5), Play.Tile(2, 4) })));
		CPlayer player = GameManager.Players[0];
		player.tileObjs = new[] { Play.Tile(0, 0), Play.Tile(1, 5), Play.Tile(4, 4), null };
		Assert.Equal(new Vector2(4, 4), Pair(board.GetInitialTileOf(player)));
		player.tileObjs = new[] { Play.Tile(2, 3), Play.Tile(1, 6), Play.Tile(0, 4), null };
		Assert.Equal(new Vector2(1, 6), Pair(board.GetInitialTileOf(player)));
	}

	[Fact]
	public void AClosedGameGoesToTheLowestPipSumWhichTakesTheOthersPips()
	{
		// The human begins: nothing moves until a turn is ended here.
		CBoard board = Play.Match(null, 2);
		CChain chain = board.Chain;
		// Ends 1 and 2 close once every tile with a 1 or a 2 is in the chain.
		chain.initialPip = 1;
		chain.lastPip = 2;
		chain.tileList.AddRange(board.tileObjs.Where(t => (Play.Get<CTile>(t).HasValue(1) || Play.Get<CTile>(t).HasValue(2)) && !Play.Get<CTile>(t).HasValues(2, 4)).ToList());
		Assert.True(board.StackHasTile());
		chain.tileList.Add(board.GetTileOfValues(new Vector2(2, 4)));
		Assert.False(board.StackHasTile());
		// Equal ends (3 and 3) close once no tile with a 3 is left unplaced.
		chain.initialPip = chain.lastPip = 3;
		foreach (GameObject t in board.tileObjs)
			Play.Get<TileControl>(t).fasten = Play.Get<CTile>(t).HasValue(3) && !Play.Get<CTile>(t).HasValues(3, 6);
		Assert.True(board.StackHasTile());
		Play.Get<TileControl>(board.GetTileOfValues(new Vector2(3, 6))).fasten = true;
		Assert.False(board.StackHasTile());

		// Closed at the end of the human's turn: 0|1 2|4 (7) beats 5|6 4|4 (19) and scores 19.
		GameManager.Players[0].tileObjs = new[] { board.GetTileOfValues(new Vector2(5, 6)), board.GetTileOfValues(new Vector2(4, 4)) };
		GameManager.Players[1].tileObjs = new[] { board.GetTileOfValues(new Vector2(0, 1)), board.GetTileOfValues(new Vector2(2, 4)) };
		Play.Manager.StartCoroutine_Auto(Play.Manager.NextTurn());
		Assert.True(Play.Until(() => GameManager.bGameEnded, 5));
		Assert.True(Play.Logged("##### Closed game."));
		Assert.Equal(1, GameManager.sPlayerIndex);
		Assert.Equal(19, GameManager.Players[1].score);
		Assert.Equal(new[] { 0, 19 }, GUISettingss.scores);
		Assert.All(GameManager.Players[1].tileObjs, t => Assert.Equal(TILE_FACE.EDGE, Play.Get<TileControl>(t).face));
	}
}
