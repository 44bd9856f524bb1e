using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The human's touches at the table: double taps and drags of rack tiles, the stack, the camera,
/// the chain, and the "h" key. Seed 2 deals the human 0|3 0|6 1|1 1|4 2|4 2|6 6|6 and lets the
/// human begin with 6|6 as the required pair.
/// </summary>
public class InputTests
{
	static CPlayer Human
	{
		get { return GameManager.Players[0]; }
	}

	/// <summary>
	/// Starts a match and waits for the human's turn, with the racks laid out in view.
	/// </summary>
	static CBoard Begin(string prefs, int seed)
	{
		CBoard board = Play.Match(prefs, seed);
		Assert.True(Play.Until(() => Play.HumanTurn() && !CameraControl.blockInputs, 20), "the human's turn did not come");
		return board;
	}

	static GameObject Rack(int a, int b)
	{
		return Play.Hand(0).First(t => Play.Get<CTile>(t).HasValues(a, b));
	}

	/// <summary>
	/// A rack tile holding this many of the chain's open pips (an end pip counted once).
	/// </summary>
	static GameObject Fitting(CBoard board, int pips)
	{
		int[] ends = new[] { board.Chain.initialPip, board.Chain.lastPip }.Distinct().ToArray();
		GameObject found = Play.Hand(0).FirstOrDefault(t => ends.Count(Play.Get<CTile>(t).HasValue) == pips);
		Assert.True(found != null, "no rack tile holding " + pips + " open pips");
		return found;
	}

	/// <summary>
	/// Seed 2 after the human opened with 6|6: the human's turn again.
	/// </summary>
	static CBoard SecondTurn(string prefs = null)
	{
		CBoard board = Begin(prefs, 2);
		Play.DoubleTap(Rack(6, 6));
		Assert.True(Play.Until(() => board.Chain.Count == 1, 5));
		Assert.True(Play.Until(Play.HumanTurn, 30), "the human's second turn did not come");
		return board;
	}

	/// <summary>
	/// Double taps a rack tile that may not be placed: it stays in the rack, the chain keeps this
	/// many tiles and the turn stays the human's.
	/// </summary>
	static void Refused(CBoard board, GameObject tile, int chained)
	{
		Play.DoubleTap(tile);
		PlayerLoop.Run(1);
		Assert.Equal(chained, board.Chain.Count);
		Assert.Equal(Human.transform, tile.transform.parent);
		Assert.True(Play.HumanTurn());
	}

	static void Finger(TouchPhase phase, Vector2 p, Vector2 delta = default(Vector2))
	{
		PlayerLoop.Touch(new Touch { position = p, deltaPosition = delta, phase = phase });
		PlayerLoop.Step();
	}

	static void MoveTo(Vector2 from, Vector2 to, int steps = 6)
	{
		for (int i = 1; i <= steps; i++)
			Finger(TouchPhase.Moved, from + (to - from) * ((float)i / steps), (to - from) / steps);
	}

	[Fact]
	public void DoubleTapPlacesOnlyATileThatFits()
	{
		CBoard board = Begin(null, 2);

		// First turn: any tile but the required pair goes back.
		Refused(board, Rack(1, 1), 0);

		Play.DoubleTap(Rack(6, 6));
		Assert.True(Play.Until(() => GameManager.sPlayerIndex != 0, 5));
		Assert.Equal(1, board.Chain.Count);
		Assert.Equal(6, Human.CountTilesOnHand());

		Assert.True(Play.Until(Play.HumanTurn, 30));
		int chained = board.Chain.Count, held = Human.CountTilesOnHand();
		Refused(board, Fitting(board, 0), chained);

		GameObject one = Fitting(board, 1);
		Play.DoubleTap(one);
		Assert.True(Play.Until(() => GameManager.sPlayerIndex != 0, 5));
		Assert.Equal(chained + 1, board.Chain.Count);
		Assert.Equal(held - 1, Human.CountTilesOnHand());
		Assert.Contains(one, board.Chain.chainObjs);
	}

	[Fact]
	public void TapsFurtherApartThanTheWindowPlaceNothing()
	{
		CBoard board = Begin(null, 2);
		GameObject pair = Rack(6, 6);
		Play.Tap(pair);
		PlayerLoop.Run(0.5f);
		Play.Tap(pair);
		PlayerLoop.Run(3);
		Assert.Equal(0, board.Chain.Count);
		Assert.True(Play.HumanTurn());
	}

	[Fact]
	public void DraggedTileShowsTheIndicatorAndIsPlacedInsideIt()
	{
		CBoard board = SecondTurn();
		GameObject tile = Fitting(board, 1);
		Vector2 rack = Play.ScreenOf(tile);
		Vector2 end = Play.ScreenOf(board.Chain.GetEndTile());

		// Released far from the chain: back to the rack, still the human's turn.
		PlayerLoop.Drag(rack, end + new Vector2(-250, 300), 6, false);
		Assert.False(board.indicators.IsShowing());
		Finger(TouchPhase.Ended, end + new Vector2(-250, 300));
		PlayerLoop.Run(2);
		Assert.Equal(Human.transform, tile.transform.parent);
		Assert.Equal(rack, Play.ScreenOf(tile));
		Assert.True(Play.HumanTurn());

		Vector3 view = Camera.main.transform.eulerAngles;
		PlayerLoop.Drag(rack, end + new Vector2(0, -60), 6, false);
		Assert.Equal(view, Camera.main.transform.eulerAngles);
		GameObject indicator = board.indicators.EndChain;
		Vector2 spot = Play.ScreenOf(indicator);
		MoveTo(end + new Vector2(0, -60), spot);
		Assert.True(board.indicators.IsEndShowing());
		Finger(TouchPhase.Ended, spot);
		Assert.True(Play.Until(() => GameManager.sPlayerIndex != 0, 5));
		Assert.Equal(2, board.Chain.Count);
		PlayerLoop.Run(1);
		Assert.Equal(indicator.transform.position.x, tile.transform.position.x, 2);
		Assert.Equal(indicator.transform.position.z, tile.transform.position.z, 2);
	}

	[Fact]
	public void StackGivesATileOnlyWhenNothingFits()
	{
		// Seed 8 with racks of three: the computer opens with 3|3 and the human holds no 3.
		CBoard board = Begin(Play.Prefs(("RackCount", 3)), 8);
		Assert.False(Human.HasTileToPlace(board));
		Assert.True(board.IsInsideStackArea(Play.ScreenOf(GameObject.Find("Stack"))));
		Play.Tap(GameObject.Find("Stack"));
		Assert.True(Play.Until(() => GameManager.sPlayerIndex != 0, 5));
		Assert.Equal(4, Human.CountTilesOnHand());

		// Seed 2: the human holds the required 6|6.
		Begin(null, 2);
		Play.Tap(GameObject.Find("Stack"));
		PlayerLoop.Run(1);
		Assert.True(Play.Logged("[sound] tileToPlaceClip"));
		Assert.Equal(7, Human.CountTilesOnHand());
		Assert.True(Play.HumanTurn());
	}

	[Fact]
	public void DraggingAlongTheRackSwapsNeighbours()
	{
		Begin(null, 2);
		GameObject tile = Rack(1, 1), neighbour = Rack(2, 4);
		Vector2 from = Play.ScreenOf(tile), to = Play.ScreenOf(neighbour);
		int i = System.Array.IndexOf(Human.tileObjs, tile), j = System.Array.IndexOf(Human.tileObjs, neighbour);
		PlayerLoop.Drag(from, to, 4);
		PlayerLoop.Run(2);
		Assert.Same(neighbour, Human.tileObjs[i]);
		Assert.Same(tile, Human.tileObjs[j]);
		Assert.Equal(to, Play.ScreenOf(tile));
		Assert.Equal(from, Play.ScreenOf(neighbour));
	}

	static float CameraDistance()
	{
		return Vector3.Distance(Camera.main.transform.position, Play.Board.transform.position);
	}

	[Fact]
	public void TableViewOrbitsZoomsAndMovesTheChain()
	{
		foreach (int locked in new[] { 0, 1 })
		{
			SecondTurn(Play.Prefs(("CamLocked", locked)));
			Vector3 angles = Camera.main.transform.eulerAngles;
			float distance = CameraDistance();
			PlayerLoop.Drag(new Vector2(100, 900), new Vector2(300, 800));
			Assert.Equal(locked == 1, Vector3.Distance(angles, Camera.main.transform.eulerAngles) < 0.1f);
			PlayerLoop.Pinch(new Vector2(300, 800), new Vector2(200, 800), new Vector2(400, 800), new Vector2(500, 800));
			Assert.Equal(locked == 1, Mathf.Abs(CameraDistance() - distance) < 1);
		}

		// The chain follows the finger, but no further than maxRadius from the table's centre,
		// also on a later drag.
		CBoard board = SecondTurn();
		GameObject tile = board.Chain.GetFirstTile();
		float radius = Play.Get<ChainControl>(tile.transform.parent.gameObject).maxRadius;
		PlayerLoop.Drag(Play.ScreenOf(tile), new Vector2(480, 640));
		Assert.Equal(5, tile.transform.position.x, 0);
		foreach (float x in new float[] { 720, 0 })
		{
			PlayerLoop.Drag(Play.ScreenOf(tile), new Vector2(x, 640));
			Assert.Equal(radius, tile.transform.position.magnitude, 1);
		}
	}

	/// <summary>
	/// Seed 1: the computer opens with 6|6, and the human answers with 1|6.
	/// </summary>
	[Fact]
	public void AChainPressedInTheComputersTurnIsLetGo()
	{
		CBoard board = Play.Match(null, 1);
		Assert.True(Play.Until(() => board.Chain.Count == 1, 5));
		Vector2 tile = Play.ScreenOf(board.Chain.GetFirstTile());
		PlayerLoop.Drag(tile, tile + new Vector2(60, 40));
		Assert.False(ChainControl.isToMove);
		Assert.True(Play.Until(Play.HumanTurn, 10));
		Play.DoubleTap(Rack(1, 6));
		Assert.True(Play.Until(() => board.Chain.Count == 2, 5));
	}

	[Fact]
	public void HKeyGuideAndFasterRender()
	{
		Play.Match(null, 2);
		Renderer computers = GameManager.Players[1].tileObjs[0].renderer;
		Assert.True(computers.enabled);
		PlayerLoop.Key("h");
		PlayerLoop.Step();
		Assert.False(computers.enabled);
		Assert.True(Human.tileObjs[0].renderer.enabled);
		PlayerLoop.Key("h");
		PlayerLoop.Step();
		Assert.True(computers.enabled);

		Play.Control("showInstructionsTexture");
		PlayerLoop.Tap(new Vector2(100, 900));
		Assert.DoesNotContain(GUI.Controls, c => c.text == "showInstructionsTexture");

		Light light = Play.Get<Light>(GameObject.Find("Directional light"));
		Assert.Equal(LightShadows.Soft, light.shadows);
		Play.Match(Play.Prefs(("FasterRender", 1)), 2);
		light = Play.Get<Light>(GameObject.Find("Directional light"));
		Assert.Equal(LightShadows.None, light.shadows);
	}
}
