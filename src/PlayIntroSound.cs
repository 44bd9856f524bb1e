/*
 * Drives a splash screen: on Start it copies saved settings from PlayerPrefs into the static
 * GUISettingss fields, optionally waits for a license result, then loads the "Game" scene. Init
 * waits until LVLResult is set through ChangeResult, or until OnZirconiaCallback clears
 * bCheckingZirconia. A failed check lowers the static sVersionType to Lite and locks GUIAbout.
 * OnGUI draws the logo and the current loadMessage, while a parallel coroutine records whether a
 * web request fails, which decides the outcome of result "257".
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayIntroSound : MonoBehaviour
{
	public Texture2D MyLogoTexture;
	public GUIStyle CustomText;
	public VersionType versionType;
	public AppStore appStore;
	public LicenseCheck licenseCheck;
	
	static public int   sVersionType;
	static public AppStore sAppStore;
	static public int   sLicenseCheck;
	static public String LVLResult;
	
	String loadMessage;
	/// <summary>
	/// Assumed reachable until checkInternetConnectivity sees a request error; the two coroutines
	/// are not ordered, so Init may read it before the request finishes.
	/// </summary>
	bool connectivityInternet = true;
	Zirconia zirconia;
	/// <summary>
	/// Set only on the Samsung path; Init spins on it after that branch, and only
	/// OnZirconiaCallback clears it.
	/// </summary>
	bool bCheckingZirconia;
	
    static public String gameversion = "10.3.0.4";

	public virtual void Start()
	{
		// Cleared before Init runs, so the GooglePlay branch waits for a new result rather than a
		// stale one.
		LVLResult = "";
		loadMessage = "";
		StartCoroutine(checkInternetConnectivity());
		Screen.sleepTimeout = SleepTimeout.NeverSleep; 
		StartCoroutine(Init());
    }
	
	public virtual void ChangeResult(String result)
	{
		LVLResult = result;
	}

	public virtual IEnumerator Init() 
	{
		GUISettingss.iSetType    		= PlayerPrefs.GetInt("SetType", 6);
		// Triangular count from the set type: with the default 6, (7*8)/2 = 28.
		GUISettingss.iSetSize    		= (GUISettingss.iSetType+1)*(GUISettingss.iSetType+2)/2;
		GUISettingss.iRackCount  		= PlayerPrefs.GetInt("RackCount", 7);   
		
		GUISettingss.isOrderClockwise 	= PlayerPrefs.GetInt("CWRotation", 0) == 1;               
		GUISettingss.showInstructions	= PlayerPrefs.GetInt("ShowInstructions",1) == 1;               
		
		GUISettingss.iPlayerCount   	= PlayerPrefs.GetInt("PlayerCount",2);     
		GUISettingss.tileType       	= PlayerPrefs.GetInt("TileType",0);  
		GUISettingss.tableType      	= PlayerPrefs.GetInt("TableType",0);  
		
		GUISettingss.areBotPlayers      = PlayerPrefs.GetInt("AreBotPlayers",1) == 1;     
		GUISettingss.isThinkingBot      = PlayerPrefs.GetInt("TsThinkingBot",1) == 1;     
		GUISettingss.alwaysEnableStackTake = PlayerPrefs.GetInt("AlwaysEnableStackTake",1) == 1;  
		GUISettingss.showOtherPlayersTiles = PlayerPrefs.GetInt("ShowOtherPlayersTiles",1) == 1;  
		GUISettingss.fasterRender        = PlayerPrefs.GetInt("FasterRender",0) == 1;        
		GUISettingss.camLocked           = PlayerPrefs.GetInt("CamLocked",0) == 1;        
		GUISettingss.snapEffect          = PlayerPrefs.GetInt("SnapEffect",0) == 1;        

	
		// "|" means no saved game; startNewGame below tests for exactly this value.
		GUISettingss.CurrentGameState    = PlayerPrefs.GetString("CurrentGameState","|");      
		GUISettingss.volumeFX			 = PlayerPrefs.GetFloat("VolumeFX",1.0f);
		GUISettingss.volumeBG			 = PlayerPrefs.GetFloat("VolumeBG",1.0f);
		
		
		GUISettingss.selDifficulty  	= PlayerPrefs.GetInt("Difficulty",0); 
		GUISettingss.startNewGame       = (GUISettingss.CurrentGameState == "|");

		
		// Scores are stored colon-separated; the default "0:0" gives two zeros. int.Parse throws
		// on any non-numeric piece, which ends Init before the scene loads.
		String[] sc = PlayerPrefs.GetString("Scores","0:0").Split(':');
		GUISettingss.scores = new int [sc.Length];
		
		for (int i = 0; i < sc.Length; i++)
		{
			GUISettingss.scores[i] = int.Parse(sc[i]);
		}
							
		if (versionType == VersionType.HD)
			GUIAbout.unlocked = true;
		else
			GUIAbout.unlocked = false;

		// The statics carry the edition and store to later scenes; sVersionType may still be
		// lowered to Lite below.
		PlayIntroSound.sVersionType = (int)versionType;
		PlayIntroSound.sAppStore = appStore;
		
		if (versionType == VersionType.HD && licenseCheck == LicenseCheck.GoogleLVL && appStore == AppStore.GooglePlay)
		{
			// Polls once per frame until ChangeResult supplies a value; without that call Init
			// never reaches LoadGame.
			while (LVLResult == "")
			{
				loadMessage = "Checking license... ";
				yield return null;
			}
		
			yield return new WaitForSeconds (2);
		
			// Codes "0", "2", "4" and unlisted values keep the HD edition; "1", "3", "258" and
			// "259" switch to Lite after a two-second message.
			switch (LVLResult) 
			{
			case "0":
				loadMessage = "License OK... ";
				break;
			case "1":
				loadMessage = "User not licensed... ";
				yield return new WaitForSeconds (2);
				loadMessage = "Game set to 'Lite'... ";
				PlayIntroSound.sVersionType = (int)VersionType.Lite;
				GUIAbout.unlocked = false;
				break;
			case "2":
				loadMessage = "User licensed with old key... ";
				break;
			case "3":
				loadMessage = "App name not recognized... ";
				yield return new WaitForSeconds (2);
				loadMessage = "Game set to 'Lite'... ";
				PlayIntroSound.sVersionType = (int)VersionType.Lite;
				GUIAbout.unlocked = false;
				break;
			case "4":
				loadMessage = "Licensing server failure... ";
				break;
			case "257":
				// "257" downgrades only when the connectivity request did not fail; offline the
				// edition stays HD.
				if (connectivityInternet)
				{
					loadMessage = "Error running user ID check... ";
					yield return new WaitForSeconds (2);
					loadMessage = "Game set to 'Lite'... ";
					PlayIntroSound.sVersionType = (int)VersionType.Lite;
					GUIAbout.unlocked = false;
				}
				else
					loadMessage = "Error contacting licensing server... ";
				break;		
			case "258":
				loadMessage = "Error: invalid package name... ";
				yield return new WaitForSeconds (2);
				loadMessage = "Game set to 'Lite'... ";
				PlayIntroSound.sVersionType = (int)VersionType.Lite;
				GUIAbout.unlocked = false;
				break;		
			case "259":
				loadMessage = "Error: non-matching user ID... ";
				yield return new WaitForSeconds (2);
				loadMessage = "Game set to 'Lite'... ";
				PlayIntroSound.sVersionType = (int)VersionType.Lite;
				GUIAbout.unlocked = false;
				break;		
			default:
				loadMessage = "Error running license check... ";
				break;
			}
			yield return new WaitForSeconds (2);
		}
		else if (versionType == VersionType.HD && licenseCheck == LicenseCheck.ZirconiaSamsung && appStore == AppStore.SamsungApps)
		{
			bCheckingZirconia = true;
			loadMessage = "Checking license... ";
			yield return new WaitForSeconds (2);
			zirconia = new Zirconia(this.gameObject.name);
			zirconia.CheckLicense(false, false);
			yield return new WaitForSeconds (2);
		}

		// False on every other path, so this loop only holds the load during the Samsung check.
		while (bCheckingZirconia == true) 
			yield return null;

		StartCoroutine (LoadGame());
	}
	
	public virtual IEnumerator LoadGame()
	{
		yield return new WaitForSeconds(0.1f);
		loadMessage = "Loading... ";
		Application.LoadLevel("Game");
	}
	

	public virtual void OnGUI()
	{
		// Scales the GUI so widthLimit units span the screen width; all rectangles below use those
		// units.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis (0, new Vector3 (0,1,0)), new Vector3((float)Screen.width/GUISettingss.widthLimit, (float)Screen.width/GUISettingss.widthLimit, 1)); 
		int w = GUISettingss.widthLimit;
		// Virtual height keeps the screen aspect: with widthLimit 800 on a 1920x1080 screen, h =
		// 800*1080/1920 = 450.
		int h = w*Screen.height/Screen.width;
		
		// A w-by-w square, vertically centred at h/2.
		GUI.Box(new Rect(0,h/2-w/2,w,w), MyLogoTexture);
		GUI.Label(new Rect(0,h-50,w,50), loadMessage, CustomText);
	
	}
	
	public virtual IEnumerator checkInternetConnectivity()
	{
		WWW myWWW = new WWW ("http://www.google.com");
		yield return myWWW;
	
		if (myWWW.error != null)
			connectivityInternet = false;
		
		yield break;
	}

	public virtual IEnumerator OnZirconiaCallback(String retValueStr)
	{
		int retValue = int.Parse(retValueStr);
		LVLResult = retValueStr;

		// Any value other than 0 counts as a failure and drops the game to Lite.
		if (retValue == 0)
			loadMessage = "License OK... ";
		else
		{
			loadMessage = "License Error... ";
			yield return new WaitForSeconds (2);
			loadMessage = "Game set to 'Lite'... ";
			PlayIntroSound.sVersionType = (int)VersionType.Lite;
			GUIAbout.unlocked = false;
		}

		yield return new WaitForSeconds (2);
		// Cleared only after the final two-second pause, so the last message stays visible before
		// Init continues.
		bCheckingZirconia = false;
	}
}
