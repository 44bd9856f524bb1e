/*
 * Checks every frame until, after five seconds and more than ten chain entries, it flags a fresh
 * game once and loads About if GUIAbout.unlocked is false.
 */
using UnityEngine;

public class TrialControl : MonoBehaviour
{
    private bool firstpass = false;
	public CBoard board;

	// Use this for initialization
	public void Start ()
	{
		firstpass = true;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if (firstpass && Time.timeSinceLevelLoad > 5 && board.Chain.Count > 10)
		{
			firstpass = false;
			if (!GUIAbout.unlocked)
			{
				GUISettingss.startNewGame = true;
				GUISettingss.fullNewGame = true;
				GUISettingss.CurrentGameState = "|";
				Application.LoadLevel("About");
			}
		}
	}
}
