/*
 * Shows the About screen. `Start` picks store-specific links, a version label and about text from
 * the static store and version settings. It also builds an email subject line from the version,
 * store code and device model. A coroutine cycles `seqstate` every two seconds, and `OnGUI` uses
 * that value to alternate the game logo, a "Created by" caption and the studio logo above fixed
 * text. The buttons at the bottom depend on the version type: version 1 gets More Games, Email and
 * Website, and every other value gets Buy Now, More Games and Email.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUIAbout : MonoBehaviour {
	
	public GUIStyle CustomText,TitleText;
	public Texture2D quabeTixLogo, GameLogo;
	public int seqstate;
	public GUISkin skinrest;
	
	public static bool unlocked;
	public string theabouttext;
	public int offy;
	
	int gameLogoSize, quabeTixLogoSize, yShift;
	
	// variables for extra information
	public string emailSubject = string.Empty;
	public string strAppStore = "NA";
	public string strVersionType = string.Empty;
	public string strVersionTag;
	public string device = "NA";
	public string URLBuyNow, URLMoreGames;
	
	public void Start() {
		seqstate = 0;
		StartCoroutine(TimeSequencer());
		
		// extra information stuff
		device = SystemInfo.deviceModel.Replace("Amazon ", string.Empty);
		switch (PlayIntroSound.sAppStore){
		case AppStore.Amazon:
			strAppStore = "A";
			URLBuyNow = "http://www.amazon.com/gp/mas/dl/android?p=com.quabetix.DominoHD";
			// On this one device model, the More Games link points to the product page with all of
			// that store's listings; other devices get the seller search.
			if (device == "Kindle Fire")
				URLMoreGames = "http://www.amazon.com/gp/mas/dl/android?p=com.quabetix.DominoHD&showAll=1";
			else
				URLMoreGames = "http://www.amazon.com/gp/mas/dl/android?s=quabetix&showAll=1";
			break;
			
		case AppStore.GooglePlay:
			strAppStore = "G";
			URLBuyNow = "market://details?id=com.quabetix.DominoHD";
			URLMoreGames = "market://search?q=quabetix";
			break;
			
		case AppStore.SamsungApps:
			strAppStore = "S";
			URLBuyNow = "samsungapps://ProductDetail/com.quabetix.DominoHD";
			URLMoreGames = "samsungapps://SellerDetail/SELLER_ID";
			break;
		}
		
		// Version type 0 is the lite build, 1 is the full build and 2 is the special edition. Any
		// other value leaves the label empty and the about text and tag null.
		switch (PlayIntroSound.sVersionType){
		case 0:
			strVersionType = "Lite";
			strVersionTag = "Domino Lite";
			theabouttext = 
"If you enjoy this game and want to play the unlimited version, please support our efforts by purchasing the full Domino game on the App Store.\n\nFind more games and information at www.quabeTix.example.";
			break;
		case 1:
			strVersionType = "HD";
			strVersionTag = "Domino";
			theabouttext = 
"Thank you for supporting our developing efforts.\n\nSend your questions or comments to info@quabetix.example.\n\nFind more games and information at www.quabeTix.example.";
			break;
		case 2:
			strVersionType = "Sprecial Edition";
			strVersionTag = "Domino Special Edition";
			theabouttext = 
"If you enjoy Domino Special Edition by quabeTix Games, please purchase the full version readily available on Amazon.\n\nFind more games and information at www.quabeTix.example.";
			break;
		}
		
		// Specifications for a nice quick email ;)
		emailSubject = "Domino" + "%20" + strVersionType + "%20" + PlayIntroSound.gameversion + "." + strAppStore + PlayIntroSound.LVLResult + "%20" + device;
		
		// Screens up to 1024 pixels wide get the smaller logo sizes and no vertical shift.
		if (Screen.width <= 1024 ) { 
			gameLogoSize = 512;
			quabeTixLogoSize = 256;
			yShift = 0;
		} else {
			gameLogoSize = 640;
			quabeTixLogoSize = 384;
			yShift = 120;
		}
	}
	
	public void OnGUI() {
		
		// The uniform scale of `Screen.width/widthLimit` lets every rectangle below be laid out in
		// a fixed virtual width, `widthLimit` units across.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.AngleAxis(0, new Vector3(0,1,0)),
							new Vector3 (1f*Screen.width/GUISettingss.widthLimit, 1f*Screen.width/GUISettingss.widthLimit, 1));
		
		int width = GUISettingss.widthLimit;
		
		// `GUI.enabled` stays false for the rest of this call while quitting, so every button
		// below is inert.
		if (GUINavegation.quitting) GUI.enabled = false;
		
		GUI.skin = skinrest;
		if (seqstate == 0) GUI.Box(new Rect(width/2-256,60,512,512),GameLogo);
		if (seqstate == 1) GUI.Label(new Rect(width/2-200,300,400,80),"Created by",TitleText);
		if (seqstate == 2) GUI.Box(new Rect(width/2-256,60,512,512),quabeTixLogo);
		GUI.Label(new Rect(width/2-200,80,400,80),strVersionTag,TitleText);
		GUI.Label(new Rect(width/2-60,110,400,80),"Version " + PlayIntroSound.gameversion,CustomText);
		GUI.Label(new Rect(width/2-250,500,500,400),theabouttext,CustomText);
		
		switch (PlayIntroSound.sVersionType){
		case 1:
			if(GUI.Button(new Rect(width/2+90, 700,140,60),"More Games")){
				Application.OpenURL(URLMoreGames);
			}
		
			if(GUI.Button(new Rect(width/2-230, 700,140,60),"Email")){
				Application.OpenURL("mailto:info@quabetix.example?subject=" + emailSubject);
			}
		
			if(GUI.Button(new Rect(width/2-70, 700,140,60),"Website")){
				Application.OpenURL("http://www.quabetix.example/Games/index.html");
			}
			break;
			
			default:
			
			if(GUI.Button(new Rect(width/2-230, 700,140,60),"Buy Now")){
				Application.OpenURL(URLBuyNow);
			}
			
			if(GUI.Button(new Rect(width/2+90, 700,140,60),"More Games")){
				Application.OpenURL(URLMoreGames);
			}
			
			if(GUI.Button(new Rect(width/2-70, 700,140,60),"Email")){
				Application.OpenURL("mailto:info@quabetix.example?subject=" + emailSubject);
			}
			break;
		}
		
	}
	
	public IEnumerator TimeSequencer ()
	{
		// The loop ends after 99 ticks, roughly 198 seconds, leaving `seqstate` at its last value.
		int i = 1;
		while (i < 100){
			yield return new WaitForSeconds(2);
			seqstate++;
			if (seqstate > 2) seqstate = 0;
			++i;
		}
	}
}
