/*
 * Draws the in-game overlay. When the game has ended, it shows a centered panel with the winner,
 * each player's accumulated score, and Yes/No buttons. Yes flags a new game and reloads the Game
 * level, and No loads Settings. When the matching setting is on, it also shows an instructions
 * image until the first touch or mouse click.
 */
using UnityEngine;

[System.Serializable]
public class GUIGame : MonoBehaviour {
	
	int i;
	string winnerMessage;
	int height;
	public GUISkin skinLeft, skinRight, skinRest;
	public GUIStyle TitleText, CustomText;
	private bool bShowInstructions;
	public Texture2D showInstructionsTexture;
	
	public void Start () {
		// The panel is 260 units tall for two players and 310 otherwise, which leaves room for the
		// extra score rows.
		height = GUISettingss.iPlayerCount == 2 ? 260 : 310;
		bShowInstructions = GUISettingss.showInstructions;
	}
	
	public void Update () {
		if (Input.touchCount > 0 || Input.GetMouseButtonDown(0)) bShowInstructions = false;
	}
	
	public void OnGUI () {
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.AngleAxis(0, new Vector3(0,1,0)),
							new Vector3 (1f * Screen.width/GUISettingss.widthLimit,
										 1f * Screen.width/GUISettingss.widthLimit, 1));
		
		int width = GUISettingss.widthLimit;
		// This local `height` is the screen height in virtual units and shadows the field, so the
		// panel's own height is read as `this.height`.
		int height = GUISettingss.widthLimit * Screen.height/Screen.width;
		
		if(GameManager.bGameEnded){
			GUI.skin = skinRest;
			GUI.BeginGroup(new Rect(width * 0.5f-200, height * 0.5f - 120,400,this.height));
			GUI.Box(new Rect(0,0,400,this.height),string.Empty);
			GUI.Box(new Rect(0,0,400,this.height),string.Empty);
			GUI.Box(new Rect(0,0,400,this.height),string.Empty);
			
			// Player index 0 is the human player; any other index is reported as a numbered
			// computer.
			if (GameManager.sPlayerIndex == 0)
				winnerMessage = "You won this match";
			else
				winnerMessage = "Computer " + GameManager.sPlayerIndex.ToString() + " won this match";
			
			GUI.Label(new Rect(100,10,200,30),winnerMessage, TitleText);
			GUI.Label(new Rect(100,40,200,30),"Accumulated Scores", CustomText);
			
			for (i = 0; i < GUISettingss.scores.Length; i++)
				GUI.Label(new Rect(130,70 + 30 * i,200,30),GameManager.Players[i].playerName + ":     "+GUISettingss.scores[i], CustomText);
			
			// After the loop, `i` equals the number of score rows, which pushes the question and
			// buttons below the last row.
			GUI.Label(new Rect(100,80 + 30 * i,200,30),"Do you want to continue?", CustomText);
			
			GUI.skin = skinLeft;
			if (GUI.Button(new Rect(100,120 + 30 * i,100,60),"Yes")){
				GUISettingss.startNewGame = true;
				Application.LoadLevel("Game");
			}
			GUI.skin = skinRight;
			if (GUI.Button(new Rect(200,120 + 30 * i,100,60),"No")){
				Application.LoadLevel("Settings");
			}
			
			GUI.EndGroup();
		}
		
		if (bShowInstructions){
			GUI.Label(new Rect(width * 0.5f-256, height * 0.5f - 256,512,512), showInstructionsTexture);
		}
	}
}
