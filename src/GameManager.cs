/*
 * Runs one round of dominoes in a Unity scene. Start builds the board, the players and their
 * racks, either dealing from the stack or rebuilding a saved state string, then picks who begins.
 * Each turn ends by starting NextTurn: Update starts it after a human places, draws or
 * double-clicks, and BotPlayerMove starts it for bots. NextTurn either ends the round or moves on
 * through NextPlayer and saves the state. Update does nothing until Start sets bGameStarted at the
 * end of setup. Human dragging is gated by Players[0].canDrag, which is cleared whenever a turn
 * ends and set again by DelayDrag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Helpers;
using UnityEngine;

[Serializable]
public class GameManager : MonoBehaviour
{
	[NonSerialized]
	public static CPlayer[] Players;

	[NonSerialized]
	public static bool bGameStarted;

	[NonSerialized]
	public static bool bGameEnded;

	/// <summary>
	/// Float copy of cntPlayerIndex, updated each time the current player changes; EndGame sets it
	/// to the winner.
	/// </summary>
	[NonSerialized]
	public static float sPlayerIndex;

	[NonSerialized]
	public static float doubleClickWaitTime;

	[NonSerialized]
	public static bool doubleClickDone;

	public GameObject gameBoard;

	public Transform playersArray;

	/// <summary>
	/// Seat of the human player; when GUISettingss.areBotPlayers is set, every other index becomes
	/// a bot in CreatePlayersRacks.
	/// </summary>
	public int userPlayerIndex;

	public bool canUserPlayerPass;

	/// <summary>
	/// Index into Players of the player whose turn it is.
	/// </summary>
	public int cntPlayerIndex;

	/// <summary>
	/// Start adds one to it, a loaded state overwrites it, and NextTurn adds one before passing
	/// play on; on load, any value other than 1 means the board is past its first turn.
	/// </summary>
	public int turnCount;

	public float botPlayerTime = 2.25f;

	public float nextPlayerWaitTime = 1.5f;

	public float nextTurnWaitTime = 1f;

	public float loadingTime = 1f;

	public bool suppressLog;

	private CBoard board;

	/// <summary>
	/// Negative half of the table's height, set in Start; DistributePlayersRack flips its sign
	/// after each player it lays out, so consecutive players sit on opposite sides.
	/// </summary>
	private float z_axis_offset;

	private float x_axis_offset;

	private AudioSource myAudio;

	private int iter;

	public AudioClip newGameClip;

	public AudioClip gameOverClip;

	public AudioClip tileToPlaceClip;

	public AudioClip turnClip;

	public AudioClip doublePlaceClip;

	/// <summary>
	/// Order matters here: the board must exist before the racks draw from its stack, LoadGameState
	/// needs both Players and the board, and the offsets must be set before DistributePlayersRack
	/// uses them. The yields spread the work across frames.
	/// </summary>
	public IEnumerator Start()
	{
		doubleClickWaitTime = botPlayerTime;
		CameraControl.blockInputs = true;
		bGameStarted = false;
		bGameEnded = false;
		((DominoAssets)gameObject.GetComponent(typeof(DominoAssets))).ActivateTileMaterials(GUISettingss.tileType);
		myAudio = audio;
		// For a new game this brings the counter to its first turn; LoadGameState replaces it.
		turnCount++;
		CreateBoard();
		yield return null;
		CreatePlayers();
		bool arePlayersTakingFromStack = false;
		bool loading = false;
		// A new game deals racks from the stack; a load fills them from the saved string and then
		// waits loadingTime.
		if (!GUISettingss.startNewGame)
		{
			LoadGameState(GUISettingss.CurrentGameState);
			loading = true;
		}
		else
		{
			arePlayersTakingFromStack = true;
		}
		if (loading)
		{
			yield return new WaitForSeconds(loadingTime);
		}
		CreatePlayersRacks(arePlayersTakingFromStack);
		// For example, a table 8 units high gives z_axis_offset = -4.
		z_axis_offset = -board.tableArea.height / 2f;
		x_axis_offset = -board.tableArea.width / 2f;
		DistributePlayersRack(false);
		BeginGameState(loading);
		bGameStarted = true;
		GUISettingss.startNewGame = false;
		GUISettingss.fullNewGame = false;
		if (newGameClip)
		{
			AudioSource.PlayClipAtPoint(newGameClip, Camera.main.transform.position, GUISettingss.volumeFX);
		}
		yield return null;
		// The rack holder is parented to the camera, then placed at three quarters of the camera's
		// height and shrunk to a quarter of its size.
		playersArray.parent = Camera.main.transform;
		yield return null;
		playersArray.position = new Vector3(0f, Camera.main.transform.position.y * 0.75f, 0f);
		playersArray.localScale = Vector3.one * 0.25f;
		yield return null;
		board.EnlargeBoard(false);
		// Input stays blocked until the whole setup has finished.
		CameraControl.blockInputs = false;
	}

	public void Update()
	{
		if (!bGameStarted)
		{
			return;
		}
		// A double-click ends the human turn the same way a placement does; the flag is cleared so
		// it acts only once.
		if (doubleClickDone)
		{
			doubleClickDone = false;
			Players[0].canDrag = false;
			StartCoroutine_Auto(NextTurn());
		}
		// Only a human whose turn it is, and who is currently allowed to drag, can place or draw.
		if (Players[cntPlayerIndex].canDrag && !Players[cntPlayerIndex].isBotPlayer)
		{
			if (Players[cntPlayerIndex].isDragging)
			{
				board.CheckObjArea(Players[cntPlayerIndex].draggedTileObj);
				Players[cntPlayerIndex].ArrangeRack();
				// On release, a tile inside the indicator area is placed and removed from the
				// rack, and the turn ends; otherwise the tile runs its Restore coroutine. In both
				// cases the indicators are hidden and the drag state is cleared.
				if (Players[cntPlayerIndex].hasReleasedTile)
				{
					if (board.IsTileInsideIndicatorArea(Players[cntPlayerIndex].draggedTileObj))
					{
						board.PlaceTile(Players[cntPlayerIndex].draggedTileObj);
						Players[cntPlayerIndex].RemovePlacedTile();
						Players[0].canDrag = false;
						StartCoroutine_Auto(NextTurn());
					}
					else
					{
						((TileControl)Players[cntPlayerIndex].draggedTileObj.GetComponent(typeof(TileControl))).StartCoroutine_Auto(((TileControl)Players[cntPlayerIndex].draggedTileObj.GetComponent(typeof(TileControl))).Restore());
					}
					board.HideIndicators();
					Players[cntPlayerIndex].UnsetDrag();
				}
			}
			if (StackControl.stackHit)
			{
				StackControl.stackHit = false;
				// A tile can be drawn only when the stack has tiles and the player holds no
				// playable tile, and drawing one ends the turn. With a playable tile in hand, the
				// tileToPlaceClip sounds instead.
				bool hasTile = Players[cntPlayerIndex].HasTileToPlace(board);
				if (!board.IsStackEmpty() && !hasTile)
				{
					if (!hasTile || GUISettingss.alwaysEnableStackTake)
					{
						GameObject tileFromStack = board.GetTileFromStack();
						// The drawn tile is reparented to the player, scaled to 1, flipped to EDGE
						// and given its owner before the rack takes it.
						tileFromStack.transform.parent = Players[cntPlayerIndex].transform;
						((TileControl)tileFromStack.GetComponent(typeof(TileControl))).ScaleTo(1f);
						((TileControl)tileFromStack.GetComponent(typeof(TileControl))).FlipTile(TILE_FACE.EDGE);
						((TileControl)tileFromStack.GetComponent(typeof(TileControl))).ownedByPlayer = cntPlayerIndex;
						Players[cntPlayerIndex].TakeTileFromStack(tileFromStack);
						Players[0].canDrag = false;
						StartCoroutine_Auto(NextTurn());
					}
					else
					{
						if (!suppressLog)
						{
							Debug.Log("You have a tile to place.");
						}
						myAudio.PlayOneShot(tileToPlaceClip, GUISettingss.volumeFX);
					}
				}
				else if (hasTile)
				{
					myAudio.PlayOneShot(tileToPlaceClip, GUISettingss.volumeFX);
				}
				board.HideIndicators();
				Players[cntPlayerIndex].UnsetDrag();
			}
		}
		// The 'h' key toggles whether other players' tiles are shown; index 0 is skipped, as in
		// CreatePlayersRacks, where player 0's tiles are always enabled.
		if (!Input.GetKeyDown("h"))
		{
			return;
		}
		GUISettingss.showOtherPlayersTiles = !GUISettingss.showOtherPlayersTiles;
		iter = 0;
		while (iter < Players.Length)
		{
			if (iter > 0)
			{
				Players[iter].EnableTiles(GUISettingss.showOtherPlayersTiles);
			}
			iter++;
		}
	}

	public virtual void CreateBoard()
	{
		// Material 0 goes on the logo child and material 1 on the table child.
		Material[] tableMaterials = ((DominoAssets)gameObject.GetComponent(typeof(DominoAssets))).GetTableMaterials(GUISettingss.tableType);
		gameBoard.transform.Find("Mesa/Logo").renderer.material = tableMaterials[0];
		gameBoard.transform.Find("Mesa/Mesa").renderer.material = tableMaterials[1];
		board = (CBoard)gameBoard.GetComponent(typeof(CBoard));
		// The board is built in a fixed order: size, tile set, chain, shuffle, stack, indicators.
		board.CreateBoardSize();
		board.CreateTileSet(GUISettingss.iSetSize);
		board.CreateChain(GUISettingss.iSetSize);
		board.RandomizeTiles();
		board.CreateStack();
		board.CreateIndicators();
	}

	public virtual void CreatePlayers()
	{
		// Cumulative scores are reset only on a full new game, so totals carry over from one round
		// to the next.
		if (GUISettingss.fullNewGame)
		{
			GUISettingss.scores = new int[GUISettingss.iPlayerCount];
		}
		Players = new CPlayer[GUISettingss.iPlayerCount];
		userPlayerIndex = Mathf.Clamp(userPlayerIndex, 0, GUISettingss.iPlayerCount);
		for (int i = 0; i < Players.Length; i++)
		{
			GameObject playerObj = new GameObject("Player" + (i + 1));
			Players[i] = (CPlayer)playerObj.AddComponent(typeof(CPlayer));
			playerObj.transform.parent = playersArray;
			// Players are named and given IDs counting from 1, while their array indexes start at
			// 0.
			Players[i].Create(i + 1);
		}
	}

	/// <summary>
	/// On a new game each player draws iRackCount tiles from the stack. On a load the tiles were
	/// already put into tileObjs by LoadGameState, so only index, owner and shadows are set, over
	/// the count from CountTilesOnHand.
	/// </summary>
	public virtual void CreatePlayersRacks(bool takeTileFromStack)
	{
		int tileCount = 0;
		if (takeTileFromStack)
		{
			tileCount = GUISettingss.iRackCount;
		}
		for (int i = 0; i < Players.Length; i++)
		{
			if (!takeTileFromStack)
			{
				tileCount = Players[i].CountTilesOnHand();
			}
			for (int j = 0; j < tileCount; j++)
			{
				if (takeTileFromStack)
				{
					Players[i].tileObjs[j] = board.GetTileFromStack();
				}
				((CTile)Players[i].tileObjs[j].GetComponent(typeof(CTile))).rackIndex = j;
				((TileControl)Players[i].tileObjs[j].GetComponent(typeof(TileControl))).ownedByPlayer = i;
				Players[i].tileObjs[j].renderer.castShadows = false;
			}
			Players[i].EnableTiles((i != 0) ? GUISettingss.showOtherPlayersTiles : true);
			// Bots get their tiles flipped to SIDE, humans to EDGE.
			if (i != userPlayerIndex && GUISettingss.areBotPlayers)
			{
				Players[i].isBotPlayer = true;
				Players[i].FlipTiles(TILE_FACE.SIDE);
			}
			else
			{
				Players[i].FlipTiles(TILE_FACE.EDGE);
			}
		}
	}

	/// <summary>
	/// Lays out each rack, spacing tiles by the tile width plus the gap. Each flip leaves the sign
	/// changed for the next player. With two players z is flipped twice per call, and with four, x
	/// and z are each flipped twice, so every call starts from the same signs. For example, with
	/// z_axis_offset = -4 and GUIAbout.unlocked false, player 0 sits at -3.12 and player 1 at 4,
	/// and the field ends back at -4.
	/// </summary>
	public virtual void DistributePlayersRack(bool smoothDistr)
	{
		Vector3 tileSize = GUISettingss.tileSize;
		float distBetweenTiles = GUISettingss.distBetweenTiles;
		for (int i = 0; i < Players.Length; i++)
		{
			if (i == 0 && !GUIAbout.unlocked)
			{
				Players[i].DistributeTiles(tileSize.x + distBetweenTiles, z_axis_offset * 0.78f, AXIS.Z, smoothDistr);
				z_axis_offset *= -1f;
			}
			else if (GUISettingss.iPlayerCount == 2)
			{
				Players[i].DistributeTiles(tileSize.x + distBetweenTiles, z_axis_offset, AXIS.Z, smoothDistr);
				z_axis_offset *= -1f;
			}
			else if (GUISettingss.iPlayerCount == 4)
			{
				// In a four-player game, IDs 2 and 4 sit along the X sides (scaled by 1.15) and
				// IDs 1 and 3 along the Z sides.
				if (Utilities.IsEven(Players[i].ID))
				{
					Players[i].DistributeTiles(tileSize.x + distBetweenTiles, x_axis_offset * 1.15f, AXIS.X, smoothDistr);
					x_axis_offset *= -1f;
				}
				else
				{
					Players[i].DistributeTiles(tileSize.x + distBetweenTiles, z_axis_offset, AXIS.Z, smoothDistr);
					z_axis_offset *= -1f;
				}
			}
		}
	}

	public virtual void CheckToResizeBoard()
	{
	}

	/// <summary>
	/// The fields are read in this order: turn count, current player, then for each player a tile
	/// count followed by that many value pairs; then two skipped fields, the chain count,
	/// initialPip and lastPip; then, for each chain tile, its value pair, position xyz and euler
	/// angles xyz. For example, with two players holding 3 and 2 tiles, the chain count is field 2
	/// + 7 + 5 + 2 = 16. Integers must fit in a short. Floats are parsed with the invariant
	/// culture, so the decimal point is '.' in every locale.
	/// </summary>
	public virtual void LoadGameState(string loadState)
	{
		string[] fields = loadState.Split(GUISettingss.cSplit);
		int field = 0;
		turnCount = Convert.ToInt16(fields[field++]);
		if (turnCount != 1)
		{
			board.isFirstTurn = false;
		}
		cntPlayerIndex = Convert.ToInt16(fields[field++]);
		sPlayerIndex = cntPlayerIndex;
		int valueL = 0;
		int valueR = 0;
		int i = 0;
		int j = 0;
		int tileCount = 0;
		while (i < Players.Length)
		{
			tileCount = Convert.ToInt16(fields[field++]);
			j = 0;
			while (j < tileCount)
			{
				valueL = Convert.ToInt16(fields[field++]);
				valueR = Convert.ToInt16(fields[field++]);
				Players[i].tileObjs[j] = board.GetTileOfValues(new Vector2(valueL, valueR));
				((CTile)Players[i].tileObjs[j].GetComponent(typeof(CTile))).takenFromStack = true;
				((TileControl)Players[i].tileObjs[j].GetComponent(typeof(TileControl))).ownedByPlayer = i;
				Players[i].tileObjs[j].renderer.castShadows = false;
				j++;
			}
			i++;
		}
		// On the first turn no chain tile is down yet, so the opening pair comes from the current
		// player's initial tile.
		if (board.isFirstTurn)
		{
			board.firstPairOfValues = ((CTile)board.GetInitialTileOf(Players[cntPlayerIndex]).GetComponent(typeof(CTile))).valuePair;
		}
		field += 2;
		int chainCount = Convert.ToInt16(fields[field++]);
		board.Chain.initialPip = Convert.ToInt16(fields[field++]);
		board.Chain.lastPip = Convert.ToInt16(fields[field++]);
		int index = 0;
		float x = 0f;
		float y = 0f;
		float z = 0f;
		Vector3 pos = Vector3.zero;
		Vector3 lastEulerAngles = Vector3.zero;
		i = 0;
		while (i < chainCount)
		{
			valueL = Convert.ToInt16(fields[field++]);
			valueR = Convert.ToInt16(fields[field++]);
			index = board.GetIndexOfTileWithValues(new Vector2(valueL, valueR));
			x = (float)Convert.ToDouble(fields[field++], CultureInfo.InvariantCulture);
			y = (float)Convert.ToDouble(fields[field++], CultureInfo.InvariantCulture);
			z = (float)Convert.ToDouble(fields[field++], CultureInfo.InvariantCulture);
			pos = new Vector3(x, y, z);
			x = (float)Convert.ToDouble(fields[field++], CultureInfo.InvariantCulture);
			y = (float)Convert.ToDouble(fields[field++], CultureInfo.InvariantCulture);
			z = (float)Convert.ToDouble(fields[field++], CultureInfo.InvariantCulture);
			lastEulerAngles = new Vector3(x, y, z);
			// Each chain tile gets its saved pose, is fastened, and is added to the chain in saved
			// order.
			board.tileObjs[index].transform.position = pos;
			board.tileObjs[index].transform.eulerAngles = lastEulerAngles;
			((CTile)board.tileObjs[index].GetComponent(typeof(CTile))).ChangeTurnMaterial(true);
			((TileControl)board.tileObjs[index].GetComponent(typeof(TileControl))).fasten = true;
			board.Chain.AddTile(board.tileObjs[index]);
			i++;
		}
	}

	/// <summary>
	/// For a new game, the initial tile of each player is collected and the board picks the best
	/// one. The player holding that value pair starts; if several match, the highest index wins.
	/// The turn sound plays only when player 0 starts. The state is saved before play begins, then
	/// either the bot coroutine runs or dragging is enabled.
	/// </summary>
	public virtual void BeginGameState(bool isGameLoaded)
	{
		board.MoveTilesOverCamera();
		if (!isGameLoaded)
		{
			GameObject[] initialTiles = new GameObject[GUISettingss.iPlayerCount];
			int i = 0;
			while (i < Players.Length)
			{
				initialTiles[i] = board.GetInitialTileOf(Players[i]);
				if (!suppressLog)
				{
					Debug.Log("##### Player " + Players[i].ID + " GOT TILE " + ((CTile)initialTiles[i].GetComponent(typeof(CTile))).valueL + "|" + ((CTile)initialTiles[i].GetComponent(typeof(CTile))).valueR);
				}
				i++;
			}
			GameObject bestTileFrom = board.GetBestTileFrom(initialTiles);
			Vector2 valuePair = ((CTile)bestTileFrom.GetComponent(typeof(CTile))).valuePair;
			int j = 0;
			while (j < Players.Length)
			{
				if (Players[j].HasTileOfValues(valuePair))
				{
					cntPlayerIndex = j;
					sPlayerIndex = cntPlayerIndex;
				}
				j++;
			}
			if (!suppressLog)
			{
				Debug.Log("##### Player " + Players[cntPlayerIndex].ID + " begins!");
			}
		}
		Players[cntPlayerIndex].SetTurnMaterial(true);
		if (cntPlayerIndex == 0)
		{
			myAudio.PlayOneShot(turnClip, GUISettingss.volumeFX);
		}
		if (board.IsStackEmpty())
		{
			board.HideStack();
		}
		GUISettingss.SaveGameState(turnCount, cntPlayerIndex, Players, board);
		if (Players[cntPlayerIndex].isBotPlayer)
		{
			StartCoroutine_Auto(BotPlayerMove());
		}
		else
		{
			Players[cntPlayerIndex].ActivateTilesToDrag(true);
		}
	}

	/// <summary>
	/// Polls every second until the chain has finished rearranging, starts the bot's move
	/// animation, waits botPlayerTime (2.25 s by default) before placing, then starts the next
	/// turn.
	/// </summary>
	public virtual IEnumerator BotPlayerMove()
	{
		while (!board.Chain.doneRearranging)
		{
			yield return new WaitForSeconds(1f);
		}
		Players[cntPlayerIndex].StartCoroutine_Auto(Players[cntPlayerIndex].MoveBotPlayerTile(board));
		yield return new WaitForSeconds(botPlayerTime);
		Players[cntPlayerIndex].PlaceBotDraggedTile(board);
		yield return new WaitForSeconds(0.1f);
		StartCoroutine_Auto(NextTurn());
	}

	/// <summary>
	/// After the racks are redistributed and nextTurnWaitTime has passed, there are three outcomes.
	/// A player with an empty hand wins. If the stack has no tile, the game is closed and the
	/// lowest pip sum wins. Otherwise blocked chain ends are checked, the counter advances, and
	/// play passes on and is saved.
	/// </summary>
	public virtual IEnumerator NextTurn()
	{
		if (!suppressLog)
		{
			Debug.Log("##### NEW TURN");
		}
		if (board.IsStackEmpty())
		{
			board.HideStack();
		}
		CheckToResizeBoard();
		DistributePlayersRack(true);
		yield return new WaitForSeconds(nextTurnWaitTime);
		if (Players[cntPlayerIndex].CountTilesOnHand() == 0)
		{
			if (!suppressLog)
			{
				Debug.Log("##### Player " + Players[cntPlayerIndex].ID + " placed all tiles.");
			}
			AddScoreToPlayer(cntPlayerIndex);
			EndGame(cntPlayerIndex);
		}
		else if (!board.StackHasTile())
		{
			if (!suppressLog)
			{
				Debug.Log("##### Closed game.");
			}
			// A strict greater-than keeps ties with the lower index; for example, sums 12, 9 and 9
			// make index 1 the winner.
			int plScore = Players[0].SummationPipValues();
			int winner = 0;
			int plIndex = 1;
			while (plIndex < GUISettingss.iPlayerCount)
			{
				int otherScore = Players[plIndex].SummationPipValues();
				if (plScore > otherScore)
				{
					plScore = otherScore;
					winner = plIndex;
				}
				plIndex++;
			}
			AddScoreToPlayer(winner);
			EndGame(winner);
		}
		else
		{
			bool isChainBlocked = false;
			// Blocked ends are checked only once the chain holds more than one tile; if either end
			// is closed, the chain is reorganized and the turn waits until that is done.
			if (board.Chain.Count > 1)
			{
				if (board.Chain.IsChainBlocked(CHAIN_POS.FIRST))
				{
					if (!suppressLog)
					{
						Debug.Log("##### The chain is closed at " + CHAIN_POS.FIRST);
					}
					isChainBlocked = true;
				}
				if (board.Chain.IsChainBlocked(CHAIN_POS.LAST))
				{
					if (!suppressLog)
					{
						Debug.Log("##### The chain is closed at " + CHAIN_POS.LAST);
					}
					isChainBlocked = true;
				}
			}
			if (isChainBlocked)
			{
				board.Chain.ReorganizeChain();
				while (!board.Chain.doneRearranging)
				{
					yield return new WaitForSeconds(nextPlayerWaitTime);
				}
			}
			turnCount++;
			yield return new WaitForSeconds(nextPlayerWaitTime);
			NextPlayer();
			GUISettingss.SaveGameState(turnCount, cntPlayerIndex, Players, board);
		}
	}

	/// <summary>
	/// Moves the index with wraparound: clockwise goes from iPlayerCount-1 to 0, otherwise from 0
	/// to iPlayerCount-1. For example, with four players counter-clockwise, 0 goes to 3. A human
	/// with an empty stack and no playable tile passes automatically after 2 s through PassTurn.
	/// </summary>
	public virtual void NextPlayer()
	{
		if (!suppressLog)
		{
			Debug.Log("##### Preparing next player.");
		}
		if (!Players[cntPlayerIndex].isBotPlayer)
		{
			Players[cntPlayerIndex].ActivateTilesToDrag(false);
		}
		Players[cntPlayerIndex].SetTurnMaterial(false);
		if (GUISettingss.isOrderClockwise)
		{
			if (cntPlayerIndex == GUISettingss.iPlayerCount - 1)
			{
				cntPlayerIndex = 0;
			}
			else
			{
				cntPlayerIndex++;
			}
			sPlayerIndex = cntPlayerIndex;
		}
		else
		{
			if (cntPlayerIndex == 0)
			{
				cntPlayerIndex = GUISettingss.iPlayerCount - 1;
			}
			else
			{
				cntPlayerIndex--;
			}
			sPlayerIndex = cntPlayerIndex;
		}
		Players[cntPlayerIndex].SetTurnMaterial(true);
		if (!Players[cntPlayerIndex].isBotPlayer)
		{
			Players[cntPlayerIndex].ActivateTilesToDrag(true);
			if (board.IsStackEmpty() && !Players[cntPlayerIndex].HasTileToPlace(board))
			{
				StartCoroutine_Auto(PassTurn());
			}
			else
			{
				myAudio.PlayOneShot(turnClip, GUISettingss.volumeFX);
				StartCoroutine_Auto(DelayDrag());
			}
		}
		else
		{
			StartCoroutine_Auto(BotPlayerMove());
		}
	}

	/// <summary>
	/// Always re-enables index 0, the same player whose canDrag is cleared when a turn ends.
	/// </summary>
	public virtual IEnumerator DelayDrag()
	{
		yield return new WaitForSeconds(0.5f);
		Players[0].canDrag = true;
	}

	public virtual IEnumerator PassTurn()
	{
		yield return new WaitForSeconds(2f);
		StartCoroutine_Auto(NextTurn());
	}

	/// <summary>
	/// Adds the round score to the cumulative total, marks the game ended, sets startNewGame so the
	/// next Start deals afresh, and replaces the saved state with "|".
	/// </summary>
	public virtual void EndGame(int player_index)
	{
		sPlayerIndex = player_index;
		if (!suppressLog)
		{
			Debug.Log("##### Player " + Players[player_index].ID + " wins with score :  " + Players[player_index].score);
		}
		GUISettingss.scores[player_index] += Players[player_index].score;
		bGameStarted = false;
		bGameEnded = true;
		GUISettingss.startNewGame = true;
		GUISettingss.CurrentGameState = "|";
		if (gameOverClip)
		{
			AudioSource.PlayClipAtPoint(gameOverClip, Camera.main.transform.position, GUISettingss.volumeFX);
		}
		if (!suppressLog)
		{
			Debug.Log("##### GAME OVER #####");
		}
	}

	/// <summary>
	/// The winner's round score is the sum of pips left in every other hand, and it replaces any
	/// earlier value; for example, opponents holding 7 and 5 give 12. All hands are revealed.
	/// </summary>
	public virtual void AddScoreToPlayer(int player_index)
	{
		int score = 0;
		for (int i = 0; i < GUISettingss.iPlayerCount; i++)
		{
			if (i != player_index)
			{
				score += Players[i].SummationPipValues();
			}
			Players[i].RevealTiles();
		}
		Players[player_index].score = score;
	}

	public virtual void PlayDoublePlaceSound()
	{
		myAudio.PlayOneShot(doublePlaceClip, GUISettingss.volumeFX);
	}
}
