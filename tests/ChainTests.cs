using UnityEngine;
using Xunit;

public class ChainTests
{
	static GameObject Tile(CBoard board, int left, int right, TILE_DIRECTION direction)
	{
		GameObject tile = (GameObject)Object.Instantiate(board.tilePrefab);
		((CTile)tile.GetComponent(typeof(CTile))).SetValues(left, right);
		((TileControl)tile.GetComponent(typeof(TileControl))).direction = direction;
		return tile;
	}

	[Fact]
	public void TilesAddedAtBothEndsKeepTheOpenPips()
	{
		CBoard board = Play.Match();
		CChain chain = new CChain();
		chain.chainDepo = new GameObject("Depot");
		chain.Create(28);

		chain.AddTile(Tile(board, 2, 5, TILE_DIRECTION.LEFT), Vector3.zero, CHAIN_POS.FIRST, true);
		Assert.Equal(5, chain.initialPip);
		Assert.Equal(2, chain.lastPip);

		chain.AddTile(Tile(board, 3, 5, TILE_DIRECTION.LEFT), Vector3.zero, CHAIN_POS.FIRST, false);
		chain.AddTile(Tile(board, 2, 2, TILE_DIRECTION.UP), Vector3.zero, CHAIN_POS.LAST, false);
		chain.AddTile(Tile(board, 6, 2, TILE_DIRECTION.RIGHT), Vector3.zero, CHAIN_POS.LAST, false);

		Assert.Equal(4, chain.Count);
		Assert.Equal(3, chain.initialPip);
		Assert.Equal(6, chain.lastPip);
		Assert.Equal(3, ((CTile)chain.chainObjs[0].GetComponent(typeof(CTile))).valueL);
		Assert.Equal(6, ((CTile)chain.chainObjs[3].GetComponent(typeof(CTile))).valueL);
	}
}
