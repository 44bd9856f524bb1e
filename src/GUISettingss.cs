/*
 * Holds game settings in static fields that keep their values for the whole run, draws an IMGUI
 * options menu that edits them every frame, and packs a running match into a string. Start turns
 * the stored set type and player count into grid indices. OnGUI scales the GUI to a fixed virtual
 * width, redraws each control, and writes the chosen values back to the statics, deriving set
 * size, player count and bot thinking from the selections. SaveGameState appends turns, hands and
 * the board chain to one string kept in CurrentGameState. ClearGameState resets that string and
 * raises the new game flag.
 */
using UnityEngine;
using Helpers;


[System.Serializable]
public class GUISettingss : MonoBehaviour
{
	[System.NonSerialized]
	public static int tileType;
	
	[System.NonSerialized]
	public static int tableType;
	
	[System.NonSerialized]
	public static bool showOtherPlayersTiles;
	
	[System.NonSerialized]
	public static Material tileMaterial;
	
	[System.NonSerialized]
	public static bool camLocked;
	
	[System.NonSerialized]
	public static bool isThinkingBot;
	
	[System.NonSerialized]
	public static bool snapEffect;
	
	[System.NonSerialized]
	public static int iSetType = 6;
	
	[System.NonSerialized]
	public static int iSetSize = 28;
	
	[System.NonSerialized]
	public static int iRackCount = 3;
	
	[System.NonSerialized]
	public static bool isOrderClockwise = true;
	
	[System.NonSerialized]
	public static int iPlayerCount = 2;
	
	[System.NonSerialized]
	public static bool areBotPlayers = true;
	
	[System.NonSerialized]
	public static bool suppressBotLog = true;
	
	[System.NonSerialized]
	public static float distBetweenTiles = 1.0f;
	
	[System.NonSerialized]
	public static string strTileName = "TileObj";
	
	[System.NonSerialized]
	public static string strFirstIndName = "First_Indicator";
	
	[System.NonSerialized]
	public static string strInitialTileIndName = "Initial_Tile_Indicator";
	
	[System.NonSerialized]
	public static string strLastTileIndName = "Last_Tile_Indicator";
	
	/// <summary>
	/// Ends each field of a saved match.
	/// </summary>
	[System.NonSerialized]
	public static char cSplit = '|';
	
	[System.NonSerialized]
	public static string CurrentGameState = cSplit.ToString();
	
	[System.NonSerialized]
	public static bool startNewGame;
	
	[System.NonSerialized]
	public static bool fullNewGame;
	
	[System.NonSerialized]
	public static Vector3 tileSize = Vector3.zero;
	
	[System.NonSerialized]
	public static bool alwaysEnableStackTake;
	
	[System.NonSerialized]
	public static bool showCasesLog;
	
	[System.NonSerialized]
	public static float volumeFX;
	
	[System.NonSerialized]
	public static float volumeBG;
	
	[System.NonSerialized]
	public static int widthLimit = 700;
	
	[System.NonSerialized]
	public static bool netbook;
	
	[System.NonSerialized]
	public static bool lite;
	
	[System.NonSerialized]
	public static int selDifficulty;
	
	[System.NonSerialized]
	public static int[] scores;
	
	[System.NonSerialized]
	public static bool fasterRender;
	
	[System.NonSerialized]
	public static bool showInstructions;

	/// <summary>
	/// Left and right skins style the two halves of side-by-side choice pairs; top, middle and
	/// bottom style the pieces of a vertical column.
	/// </summary>
	public GUISkin skinLeft;
	public GUISkin skinCenter;
	public GUISkin skinRight;
	
	public GUISkin skinAlone;
	public GUISkin skinTop;
	public GUISkin skinMiddle;
	public GUISkin skinBottom;
	
	public GUISkin skinRest;
	
	public bool manageSettings;
	
	public SET_TYPE setType;
	
	public PLAYER_RACK_COUNT rackCount;
	
	public PLAYERS_TURN_ORDER turnOrder;
	
	public TOTAL_PLAYERS playerCount;
	
	public TILE_MATERIAL tileAppearance;
	
	public float distanceBetweenTiles = 1.0f;
	
	public bool enableBotPlayers = true;
	
	public bool lockCamera;
	
	public bool enableSnapEffect;
	
	public bool alwaysEnableStack;
	
	public bool suppressBotPlayerLog = true;
	
	public bool viewCasesLog;
	
	public Material clearTileMaterial;
	
	public Material darkTileMaterial;
	
	private string[] setTypes = new string[]
	{
		"Sixes",
		"Nines"
	};
	
	/// <summary>
	/// 0 for Sixes, 1 for Nines, kept in step with iSetType.
	/// </summary>
	private int selSetType;
	
	private string[] rackCounts = new string[]
	{
		"Three",
		"Four",
		"Five",
		"Six",
		"Seven"
	};
	
	private string[] playerCounts = new string[]
	{
		"Two",
		"Four"
	};
	
	/// <summary>
	/// 0 for two players, 1 for four, kept in step with iPlayerCount.
	/// </summary>
	private int selPlayerCounts;
	
	private string[] tileSets = new string[]
	{
		"White",
		"Mixed",
		"Black",
		"Wood",
		"Fancy"
	};
	
	private string[] tables = new string[]
	{
		"Maple",
		"Mahogany",
		"Cloth",
		"Ebony",
		"Leather"
	};
	
	/// <summary>
	/// Vertical offset added to every control's y position.
	/// </summary>
	private int offy;
	
	public virtual void Start()
	{
		// Maps stored values back to grid indices so the menu opens on the current choice:
		// iSetType 9 gives (9 - 6) / 3 = 1, iPlayerCount 4 gives (4 - 2) / 2 = 1.
		selSetType = (iSetType - 6) / 3;
		selPlayerCounts = (iPlayerCount - 2) / 2;
		offy = 20;
	}
	
	public virtual void OnGUI()
	{
		// Uniform scale of Screen.width / widthLimit on both axes; on a 1400 by 900 screen the
		// scale is 2 and the virtual height below is 700 * 900 / 1400 = 450, so positions are
		// offsets from the center of a 700-wide space.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, new Vector3(0, 1, 0)), new Vector3(1.0f * Screen.width / widthLimit, 1.0f * Screen.width / widthLimit, 1));
		int virtualScreenWidth = widthLimit;
		int virtualScreenHeight = widthLimit * Screen.height / Screen.width;

		// While GUINavegation.quitting is set, every control drawn after this is disabled.
		if (GUINavegation.quitting) GUI.enabled = false;

		GUI.skin = skinRest;

		GUI.Label(new Rect(virtualScreenWidth * 0.5f - 300, virtualScreenHeight * 0.5f - 280 + offy, 200, 30), "Tiles");
		
		GUI.skin = skinTop;
		
		// One choice is split over several grids so each part gets its own skin. Each grid gets
		// the value minus its offset; SelectionGrid returns the passed value when nothing is
		// clicked, so grids that don't hold the choice hand back an out-of-range index and adding
		// the offset restores it. Example: tileType 3 passes 3 through the top grid, highlights
		// index 2 in the middle grid, passes -1 through the bottom grid, and stays 3.
		tileType = GUI.SelectionGrid(new Rect(virtualScreenWidth * 0.5f - 300, virtualScreenHeight * 0.5f - 240 + offy, 150, 60), tileType, new string[]
			{
				tileSets[0]
			},
			1
		);
			
		GUI.skin = skinMiddle;

		tileType = 1 + GUI.SelectionGrid(new Rect(virtualScreenWidth * 0.5f - 300, virtualScreenHeight * 0.5f - 180 + offy, 150, 180), tileType - 1, new string[]
			{
				tileSets[1],
				tileSets[2],
				tileSets[3]
			},
			1
		);
			
		GUI.skin = skinBottom;

		tileType = 4 + GUI.SelectionGrid(new Rect(virtualScreenWidth * 0.5f - 300, virtualScreenHeight * 0.5f + offy, 150, 60), tileType - 4, new string[]
			{
				tileSets[4]
			},
			1
		);

		GUI.Label(new Rect(virtualScreenWidth * 0.5f + 150, virtualScreenHeight * 0.5f - 280 + offy, 200, 30), "Tables");
		
		GUI.skin = skinTop;
		
		// Same offset chaining as the tile grids, over the tables.
		tableType = GUI.SelectionGrid(new Rect(virtualScreenWidth * 0.5f + 150, virtualScreenHeight * 0.5f - 240 + offy, 150, 60), tableType, new string[]
			{
				tables[0]
			},
			1
		);
			
		GUI.skin = skinMiddle;

		tableType = 1 + GUI.SelectionGrid(new Rect(virtualScreenWidth * 0.5f + 150, virtualScreenHeight * 0.5f - 180 + offy, 150, 180), tableType - 1, new string[]
			{
				tables[1],
				tables[2],
				tables[3]
			},
			1
		);
			
		GUI.skin = skinBottom;

		tableType = 4 + GUI.SelectionGrid(new Rect(virtualScreenWidth * 0.5f + 150, virtualScreenHeight * 0.5f + offy, 150, 60), tableType - 4, new string[]
			{
				tables[4]
			},
			1
		);

		GUI.Label(new Rect(virtualScreenWidth * 0.5f - 80, virtualScreenHeight * 0.5f - 280 + offy, 200, 30), "Sets");
		
		GUI.skin = skinLeft;
		
		// Sets and players use the same chaining with two side-by-side grids at offsets 0 and 1.
		selSetType = GUI.SelectionGrid(new Rect(virtualScreenWidth * 0.5f - 80, virtualScreenHeight * 0.5f - 240 + offy, 80, 60), selSetType, new string[]
			{
				setTypes[0]
			},
			1
		);
			
		GUI.skin = skinRight;
		
		selSetType = 1 + GUI.SelectionGrid(new Rect(virtualScreenWidth * 0.5f, virtualScreenHeight * 0.5f - 240 + offy, 80, 60), selSetType - 1, new string[]
			{
				setTypes[1]
			},
			1
		);
			
		// Derived from the selection on every frame: Sixes gives 6, Nines gives 9.
		iSetType = 6 + 3 * selSetType;

		// Triangular count of pairs from 0 to iSetType: 7 * 8 / 2 = 28 for sixes, 10 * 11 / 2 = 55
		// for nines.
		iSetSize = (iSetType + 1) * (iSetType + 2) / 2;

		GUI.Label(new Rect(virtualScreenWidth * 0.5f - 80, virtualScreenHeight * 0.5f - 160 + offy, 200, 30), "Players");
		
		GUI.skin = skinLeft;
		
		selPlayerCounts = GUI.SelectionGrid(new Rect(virtualScreenWidth * 0.5f - 80, virtualScreenHeight * 0.5f - 120 + offy, 80, 60), selPlayerCounts, new string[]
			{
				playerCounts[0]
			},
			1
		);
			
		GUI.skin = skinRight;

		selPlayerCounts = 1 + GUI.SelectionGrid(new Rect(virtualScreenWidth * 0.5f, virtualScreenHeight * 0.5f - 120 + offy, 80, 60), selPlayerCounts - 1, new string[]
			{
				playerCounts[1]
			},
			1
		);
			
		// Selection 0 gives 2 players, 1 gives 4.
		iPlayerCount = 2 + 2 * selPlayerCounts;

		GUI.Label(new Rect(virtualScreenWidth * 0.5f - 300, virtualScreenHeight * 0.5f + 90 + offy, 200, 30), "Difficulty");
		
		GUI.skin = skinTop;
		
		// Three grids with offsets 0, 1 and 2 yield 0 Basic, 1 Normal, 2 Advanced.
		selDifficulty = GUI.SelectionGrid(new Rect(virtualScreenWidth * 0.5f - 300, virtualScreenHeight * 0.5f + 130 + offy, 150, 60), selDifficulty, new string[]
			{
				"Basic"
			},
			1
		);
			
		GUI.skin = skinMiddle;
		
		selDifficulty = 1 + GUI.SelectionGrid(new Rect(virtualScreenWidth * 0.5f - 300, virtualScreenHeight * 0.5f + 190 + offy, 150, 60), selDifficulty - 1, new string[]
			{
				"Normal"
			},
			1
		);
			
		GUI.skin = skinBottom;

		selDifficulty = 2 + GUI.SelectionGrid(new Rect(virtualScreenWidth * 0.5f - 300, virtualScreenHeight * 0.5f + 250 + offy, 150, 60), selDifficulty - 2, new string[]
			{
				"Advanced"
			},
			1
		);

		// Normal and Advanced both turn bot thinking on; Basic turns it off.
		isThinkingBot = selDifficulty > 0;

		GUI.skin = skinRest;

		showOtherPlayersTiles = GUI.Toggle(new Rect(virtualScreenWidth * 0.5f - 80, virtualScreenHeight * 0.5f + 10 + offy, 300, 60), showOtherPlayersTiles, "Show Hands");
		
		showInstructions = GUI.Toggle(new Rect(virtualScreenWidth * 0.5f - 80, virtualScreenHeight * 0.5f + 90 + offy, 300, 60), showInstructions, "Show Guide");
		
		isOrderClockwise = GUI.Toggle(new Rect(virtualScreenWidth * 0.5f - 80, virtualScreenHeight * 0.5f + 170 + offy, 300, 60), isOrderClockwise, "Clockwise Turns");

		fasterRender = GUI.Toggle(new Rect(virtualScreenWidth * 0.5f - 80, virtualScreenHeight * 0.5f + 250 + offy, 300, 60), fasterRender, "Faster Render");

		GUI.skin = skinRest;

		// The label shows the count stored before this frame's slider input.
		GUI.Label(new Rect(virtualScreenWidth * 0.5f + 150, virtualScreenHeight * 0.5f + 80 + offy, 200, 30), "Initial Hand: " + iRackCount + " Tiles");

		// Flooring keeps the count a whole number from 3 to 7 while the slider moves continuously,
		// so 7 is reached only at the far right end.
		iRackCount = Mathf.FloorToInt(GUI.HorizontalSlider(new Rect(virtualScreenWidth * 0.5f + 150, virtualScreenHeight * 0.5f + 110 + offy, 160, 40), iRackCount, 3, 7));

		GUI.Label(new Rect(virtualScreenWidth * 0.5f + 150, virtualScreenHeight * 0.5f + 160 + offy, 200, 30), "Sounds Volume");
		
		volumeFX = GUI.HorizontalSlider(new Rect(virtualScreenWidth * 0.5f + 150, virtualScreenHeight * 0.5f + 190 + offy, 160, 40), volumeFX, 0, 1.0f);
		
		GUI.Label(new Rect(virtualScreenWidth * 0.5f + 150, virtualScreenHeight * 0.5f + 240 + offy, 200, 30), "Music Volume");
		
		volumeBG = GUI.HorizontalSlider(new Rect(virtualScreenWidth * 0.5f + 150, virtualScreenHeight * 0.5f + 270 + offy, 160, 40), volumeBG, 0, 1.0f);
	}
	
	/// <summary>
	/// Field order is the format: turns, current player index, then for each player a tile count
	/// followed by that many value pairs, then table width and height, chain length, initial and
	/// last pip, and for each chain tile its value pair, world position and Euler angles. Reading
	/// it back needs the same order and counts.
	/// </summary>
	public static void SaveGameState(int turns, int cntPlayerIndex, CPlayer[] players, CBoard board)
	{
		string result = turns.ToSaveFormat() + cntPlayerIndex.ToSaveFormat();
		int count = 0;
		int index = 0;
		for (int player = 0; player < players.Length; player++)
		{
			count = players[player].CountTilesOnHand();
			result += count.ToSaveFormat();
			
			// Only the first count entries of tileObjs are written, matching the count just
			// appended.
			for (index = 0; index < count; index++)
				result += ((CTile)players[player].tileObjs[index].GetComponent(typeof(CTile))).valuePair.ToSaveFormat();
		}
		
		result += board.tableWidth.ToSaveFormat() + board.tableHeight.ToSaveFormat();
		count = board.Chain.Count;
		result += count.ToSaveFormat();
		result += board.Chain.initialPip.ToSaveFormat() + board.Chain.lastPip.ToSaveFormat();
		
		for (int tile = 0; tile < count; tile++)
		{
			result += ((CTile)board.Chain.chainObjs[tile].GetComponent(typeof(CTile))).valuePair.ToSaveFormat();
			// Position and rotation are stored so the chain's layout on the table is captured, not
			// just its tiles.
			result += board.Chain.chainObjs[tile].transform.position.ToSaveFormat();
			result += board.Chain.chainObjs[tile].transform.eulerAngles.ToSaveFormat();
		}
		
		// Replaces any earlier save in a single assignment after the whole string is built.
		CurrentGameState = result;
	}
	
	public static void ClearGameState()
	{
		// Same value as the field's startup value.
		CurrentGameState = cSplit.ToString();

		startNewGame = true;
	}
}
