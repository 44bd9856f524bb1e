/*
 * Checks that a chain updates its open pips as tiles join either end, and lists the tiles in
 * chainObjs from first to last.
 */
using UnityEngine;
using Xunit;

public class ChainTests
{
	[Fact]
	public void TilesAddedAtBothEndsKeepTheOpenPips()
	{
		Play.Match();
		CChain chain = new CChain();
		chain.chainDepo = new GameObject("Depot");
		chain.Create(28);

		chain.AddTile(Play.Tile(2, 5, TILE_DIRECTION.LEFT), Vector3.zero, CHAIN_POS.FIRST, true);
		Assert.Equal(5, chain.initialPip);
		Assert.Equal(2, chain.lastPip);

		// 3|5 meets the open 5 at the first end, leaving 3 open; 2|2 then 6|2 meet the open 2 at
		// the last end, leaving 6.
		chain.AddTile(Play.Tile(3, 5, TILE_DIRECTION.LEFT), Vector3.zero, CHAIN_POS.FIRST, false);
		chain.AddTile(Play.Tile(2, 2, TILE_DIRECTION.UP), Vector3.zero, CHAIN_POS.LAST, false);
		chain.AddTile(Play.Tile(6, 2, TILE_DIRECTION.RIGHT), Vector3.zero, CHAIN_POS.LAST, false);

		Assert.Equal(4, chain.Count);
		Assert.Equal(3, chain.initialPip);
		Assert.Equal(6, chain.lastPip);
		Assert.Equal(3, Play.Get<CTile>(chain.chainObjs[0]).valueL);
		Assert.Equal(6, Play.Get<CTile>(chain.chainObjs[3]).valueL);
	}
}
