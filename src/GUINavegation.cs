/*
 * Draws a top tab bar for moving between the Game, Settings, Instructions and About scenes, plus a
 * quit button and its confirmation dialog, in the same widthLimit-based virtual coordinates as the
 * other GUI scripts. Static fields carry state across scene loads. ranOnce lets Awake widen
 * widthLimit once for screens wider than 3:2. quitting disables other controls while the dialog is
 * open. The prev values snapshot the game settings when the Game scene starts. The game button and
 * OnApplicationQuit compare that snapshot with the current settings to decide whether a new match
 * must begin, and both write every setting and the scores to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable()]
public class GUINavegation : MonoBehaviour {
	
	public GUISkin skinleft;
	public GUISkin skincenter;
	public GUISkin skinright;
	public GUISkin skinalone;
	public GUIStyle CustomText;

	public GUISkin skinquit;
	
	[System.NonSerialized]
	public static bool ranOnce = false;
	
	[System.NonSerialized]
	public static bool quitting = false;
	
	/// <summary>
	/// Set by LoadGame; it shows the Loading label only while the current scene is not Game.
	/// </summary>
	private bool loading = false;
	private string gamebuttontitle = "";
	
	/// <summary>
	/// Static so the snapshot survives leaving the Game scene; until that scene has started once,
	/// all three hold 0.
	/// </summary>
	private static int prevSetType;
	private static int prevNumOfPlayers;
	private static int prevRackCount;
	
	public virtual void Awake() {
		if(!ranOnce){
			if(Camera.main.aspect > 1.5f){
				// Widens the virtual width by the aspect ratio: at about 1.778 (16:9) with
				// widthLimit 1024, the result is 1024 * 1.185, cast to 1213. Fixed-size controls
				// then keep their height relative to the screen.
				GUISettingss.widthLimit = (int) (GUISettingss.widthLimit * (Camera.main.aspect / 1.5f));
				ranOnce = true;
			}
		}
	}
	
	/// <summary>
	/// Snapshot of the settings that make a running game unusable if they change. It is taken when
	/// the game scene starts and compared when the game button is pressed.
	/// </summary>
	public virtual void Start() {
		if(Application.loadedLevelName != "Game") return;
		prevSetType = GUISettingss.iSetType;
		prevNumOfPlayers = GUISettingss.iPlayerCount;
		prevRackCount = GUISettingss.iRackCount;
	}

	public virtual void OnGUI() {
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (1.0f * Screen.width / GUISettingss.widthLimit, 1.0f * Screen.width / GUISettingss.widthLimit, 1));

		int width = GUISettingss.widthLimit;
		int height = GUISettingss.widthLimit * Screen.height / Screen.width;
		
		if(quitting) GUI.enabled = false;
		
		if(Application.loadedLevelName == "Game")
			gamebuttontitle = "New Game";
		
		else
			gamebuttontitle = "Game";
		
		GUI.skin = skinleft;
		// The four 145-wide tabs sit at width/2 - 320, - 175, - 30 and + 115, followed by the
		// 60-wide quit button at + 260. Together they span from width/2 - 320 to width/2 + 320.
		if(GUI.Button(new Rect(width/2-320,0,145,60), gamebuttontitle))
		{
			// On the game scene the button always restarts. Elsewhere it restarts only if set
			// type, player count or rack count differ from the values at the game scene's Start.
			if(gamebuttontitle == "New Game" || prevSetType != GUISettingss.iSetType || prevNumOfPlayers != GUISettingss.iPlayerCount || prevRackCount != GUISettingss.iRackCount)
			{
				GUISettingss.startNewGame = true;
				GUISettingss.fullNewGame = true;
			}
			// The load runs whether or not the two flags were set above.
			StartCoroutine(LoadGame());
		}
		GUI.skin = skincenter;
		if(GUI.Button(new Rect(width/2-175,0,145,60), "Settings"))
			Application.LoadLevel("Settings");
		
		if (GUI.Button(new Rect((width /2) -30,0,145,60), "Instructions"))
			Application.LoadLevel("Instructions");

		if(GUI.Button(new Rect(width/2 + 115,0,145,60), "About"))
			Application.LoadLevel("About");
		
		GUI.skin = skinright;
		if(GUI.Button(new Rect(width/2+260,0,60,60), "X"))
			quitting = true;
	
		
		GUI.skin = skincenter;
		// Draws the current scene's tab again as a one-cell SelectionGrid with index 0 selected,
		// on top of its button, so that tab appears pressed.
		if(Application.loadedLevelName == "Settings")
		GUI.SelectionGrid(new Rect(width/2-175,0,145,60 ), 0, new string[]{"Settings"}, 1);
		
		if(Application.loadedLevelName == "Instructions")
		GUI.SelectionGrid(new Rect(width/2-30,0,145,60 ), 0, new string[]{"Instructions"}, 1);
		
		if(Application.loadedLevelName == "About")
		GUI.SelectionGrid(new Rect(width/2+115,0,145,60 ), 0, new string[]{"About"}, 1);
		
		//Loading
		if(loading && Application.loadedLevelName != "Game")
			GUI.Label(new Rect(width-160, height-50, 160, 50), "Loading...", CustomText);
		
		if(quitting)
		{
			GUI.depth = 0;
			// Turns controls back on for the dialog only, since everything above it was drawn
			// while GUI.enabled was false.
			GUI.enabled = true;
			GUI.skin = skinquit;
		
			GUI.Box (new Rect (width/2-200,height/2-160,400,240), "");
			GUI.Box (new Rect (width/2-200,height/2-160,400,240), "");
			GUI.Box (new Rect (width/2-200,height/2-160,400,240), "");
			
			GUI.Label(new Rect(width/2-180, height/2-100, 360, 400), "Are you sure you want to exit Domino?");
		
			if(GUI.Button(new Rect(width/2 - 160, height/2 - 40, 156, 60), "Exit"))
				Application.Quit();
			if(GUI.Button(new Rect(width/2 + 4, height/2 - 40, 156, 60), "Cancel")){
				GUI.enabled = true;
				// Clearing quitting lets every control be enabled again on the next pass.
				quitting = false;
			}
		}
	}
	
	public virtual IEnumerator LoadGame() {
		loading = true;
		// Waits one frame so the Loading label is drawn before the scene load is requested.
		yield return null;
		
		Application.LoadLevel("Game");
		
		PlayerPrefs.SetInt("SetType", GUISettingss.iSetType);
		PlayerPrefs.SetInt("RackCount", GUISettingss.iRackCount);
		PlayerPrefs.SetInt("CWRotation", GUISettingss.isOrderClockwise == true ? 1 : 0);
		PlayerPrefs.SetInt("ShowInstructions", GUISettingss.showInstructions == true ? 1 : 0);
		PlayerPrefs.SetInt("PlayerCount", GUISettingss.iPlayerCount);
		PlayerPrefs.SetInt("TileType", GUISettingss.tileType);
		PlayerPrefs.SetInt("TableType", GUISettingss.tableType);
		PlayerPrefs.SetInt("AreBotPlayers", GUISettingss.areBotPlayers == true ? 1 : 0);
		PlayerPrefs.SetInt("TsThinkingBot", GUISettingss.isThinkingBot == true ? 1 : 0);
		PlayerPrefs.SetInt("AlwaysEnableStackTake", GUISettingss.alwaysEnableStackTake == true ? 1 : 0);
		PlayerPrefs.SetInt("ShowOtherPlayersTiles", GUISettingss.showOtherPlayersTiles == true ? 1 : 0);
		PlayerPrefs.SetInt("FasterRender", GUISettingss.fasterRender == true ? 1 : 0);
		PlayerPrefs.SetInt("CamLocked", GUISettingss.camLocked == true ? 1 : 0);
		PlayerPrefs.SetInt("SnapEffect", GUISettingss.snapEffect == true ? 1 : 0);
		PlayerPrefs.SetString("CurrentGameState", GUISettingss.CurrentGameState);
		PlayerPrefs.SetFloat("VolumeFX", GUISettingss.volumeFX);
		PlayerPrefs.SetFloat("VolumeBG", GUISettingss.volumeBG);
		PlayerPrefs.SetInt("Difficulty", GUISettingss.selDifficulty);
		
		string buffer = "";
		
		// Joins the scores with ':' and no trailing separator: {12, 0, 35} gives "12:0:35", and an
		// empty array gives an empty string.
		for(int i = 0; i < GUISettingss.scores.Length; i++){
			buffer += GUISettingss.scores[i];
			if(i < GUISettingss.scores.Length - 1)
				buffer += ":";
		}
		
		PlayerPrefs.SetString("Scores", buffer);
		PlayerPrefs.SetInt("ShowInstructions", GUISettingss.showInstructions == true ? 1 : 0);
	}
	
	public virtual void OnApplicationQuit() {
		// A match saved under another set, player count or rack count is not resumed: as with the
		// game button, the next start begins a new one with a score for each player.
		if(prevSetType != GUISettingss.iSetType || prevNumOfPlayers != GUISettingss.iPlayerCount || prevRackCount != GUISettingss.iRackCount)
		{
			GUISettingss.ClearGameState();
			// The new scores are all zero, so for three players they are saved below as "0:0:0".
			GUISettingss.scores = new int[GUISettingss.iPlayerCount];
		}
		// Written after the check above, so whatever ClearGameState leaves in CurrentGameState,
		// along with the reset scores, is what gets saved.
		PlayerPrefs.SetInt("SetType", GUISettingss.iSetType);
		PlayerPrefs.SetInt("RackCount", GUISettingss.iRackCount);
		PlayerPrefs.SetInt("CWRotation", GUISettingss.isOrderClockwise == true ? 1 : 0);
		PlayerPrefs.SetInt("ShowInstructions", GUISettingss.showInstructions == true ? 1 : 0);
		PlayerPrefs.SetInt("PlayerCount", GUISettingss.iPlayerCount);
		PlayerPrefs.SetInt("TileType", GUISettingss.tileType);
		PlayerPrefs.SetInt("TableType", GUISettingss.tableType);
		PlayerPrefs.SetInt("AreBotPlayers", GUISettingss.areBotPlayers == true ? 1 : 0);
		PlayerPrefs.SetInt("TsThinkingBot", GUISettingss.isThinkingBot == true ? 1 : 0);
		PlayerPrefs.SetInt("AlwaysEnableStackTake", GUISettingss.alwaysEnableStackTake == true ? 1 : 0);
		PlayerPrefs.SetInt("ShowOtherPlayersTiles", GUISettingss.showOtherPlayersTiles == true ? 1 : 0);
		PlayerPrefs.SetInt("FasterRender", GUISettingss.fasterRender == true ? 1 : 0);
		PlayerPrefs.SetInt("CamLocked", GUISettingss.camLocked == true ? 1 : 0);
		PlayerPrefs.SetInt("SnapEffect", GUISettingss.snapEffect == true ? 1 : 0);
		PlayerPrefs.SetString("CurrentGameState", GUISettingss.CurrentGameState);
		PlayerPrefs.SetFloat("VolumeFX", GUISettingss.volumeFX);
		PlayerPrefs.SetFloat("VolumeBG", GUISettingss.volumeBG);
		PlayerPrefs.SetInt("Difficulty", GUISettingss.selDifficulty);
		
		string buffer = "";
		
		for(int i = 0; i < GUISettingss.scores.Length; i++){
			buffer += GUISettingss.scores[i];
			if(i < GUISettingss.scores.Length - 1)
				buffer += ":";
		}
		
		PlayerPrefs.SetString("Scores", buffer);
		PlayerPrefs.SetInt("ShowInstructions", GUISettingss.showInstructions == true ? 1 : 0);
	}
}
