/*
 * Shows the main menu or an about screen, chosen by `showAbout` on each GUI pass. `Start` requests
 * ads through `AdsManager`, loads textures into styles from `Resources`, and computes button rects
 * on an 800x480 design grid scaled to the screen. Buttons open the level menu, share a store link,
 * open a developer page, show the about screen, or quit. The about screen's back button clears
 * `showAbout` to return.
 */
using UnityEngine;

[System.Serializable]
public class MainMenuNew : MonoBehaviour {
	public 	Texture2D backgroundScreen1;
	public 	Texture2D backgroundScreen2;
	public 	Texture2D backgroundScreen3;
	public 	Texture2D logo;
	public 	Texture2D logo1;
	public 	Texture2D bottomLine;
	public 	Texture2D aboutUs;
	
	public 	GUIStyle playStyle;
	public 	GUIStyle rateStyle;
	public 	GUIStyle moreStyle;
	public 	GUIStyle aboutStyle;
	public 	GUIStyle exitStyle;
	public GUIStyle backStyle;
	
	
	public 	Rect backgroundScreenPos1;
	public 	Rect backgroundScreenPos2;
	public 	Rect backgroundScreenPos3;
	public 	Rect logoPos;
	public Rect logoPos1;
	public Rect bottomLinePos;
	
	public Rect menuPos;
	
	public Rect playPos;
	public Rect ratePos;
	public Rect morePos;
	public Rect aboutCPos;
	public Rect exitPos;
	public Rect aboutPos;
	public Rect backPos;
	
	/// <summary>
	/// Escape sets this to false only while it is still true.
	/// </summary>
	public bool isExit = true;
	
	public bool showAbout;
	private bool isheyzapads=true;
	
	public void  Start (){
		// Both ad requests run once, each time this menu's `Start` runs.
		AdsManager.ShowBanner ();
		AdsManager.ShowAdmobInterstitial ();
		
		backgroundScreen1 = Resources.Load ("MainMenu/bg")as Texture2D;
		
		aboutUs = Resources.Load ("aboutus")as Texture2D;
		
		
		// `aboutStyle` and `exitStyle` are not filled here, so they keep whatever was set on the
		// component.
		playStyle.normal.background = Resources.Load("MainMenu/Start-off")as Texture2D;
		playStyle.hover.background = Resources.Load("MainMenu/Start-on")as Texture2D;
		playStyle.active.background = Resources.Load("MainMenu/Start-on")as Texture2D; 
		
		rateStyle.normal.background = Resources.Load("MainMenu/share-off")as Texture2D;
        rateStyle.hover.background = Resources.Load("MainMenu/share-on")as Texture2D;
		rateStyle.active.background = Resources.Load("MainMenu/share-on")as Texture2D; 
		
		 moreStyle.normal.background = Resources.Load("MainMenu/more-off")as Texture2D;
        moreStyle.hover.background = Resources.Load("MainMenu/more-on")as Texture2D;
		moreStyle.active.background = Resources.Load("MainMenu/more-on")as Texture2D; 
	
		backStyle.normal.background = Resources.Load("back")as Texture2D;
        backStyle.hover.background = Resources.Load("back-on")as Texture2D;
		backStyle.active.background = Resources.Load("back-on")as Texture2D; 
		
		
		// Positions use design units; for example, `playPos` on a 1280x720 screen starts at (960,
		// 450).
		backgroundScreenPos1 = new Rect (0, 0, GetWidth(800), GetHeight(480));
		playPos = new Rect (GetWidth(600), GetHeight(300), GetWidth(190), GetHeight(190));
		 ratePos = new Rect (GetWidth(40), GetHeight(270), GetWidth(280), GetHeight(53));
	  morePos = new Rect (GetWidth(50), GetHeight(300), GetWidth(250), GetHeight(58));
		 aboutPos = new Rect (GetWidth(50), GetHeight(350), GetWidth(250), GetHeight(59));
		exitPos = new Rect (GetWidth(720), GetHeight(380), GetWidth(72), GetHeight(72));
		// The about image covers the whole screen.
		aboutCPos = new Rect (0, 0, GetWidth(800), GetHeight(480));
		backPos =  new Rect (GetWidth(10), GetHeight(438), GetWidth(104), GetHeight(40));
	}
	
	
	public void  OnEnable (){
		
	}
	
        public void Update(){
		if (Input.GetKeyDown(KeyCode.Escape)&&isExit)
			isExit = false;
	}
	public void  OnGUI (){
			// Only one of the two screens is drawn per pass, so the menu buttons are not clickable
			// while the about screen shows.
			if (showAbout)
			showAboutWindow();
		else
			
			showGUI();
	
	}
	
	public void  showGUI (){
		GUI.DrawTexture(backgroundScreenPos1,backgroundScreen1 );
		if (GUI.Button(playPos, string.Empty, playStyle)){
			Application.LoadLevel("LevelsMenu");
		}
		// Shares a store link with a title through `SocialNetworks.ShareURL`.
		if (GUI.Button(ratePos, string.Empty, rateStyle))
			SocialNetworks.ShareURL("Drive Simulation Tractor","https://play.google.com/store/apps/details?id=com.example.drive.simulation.truck");
		
		
		if (GUI.Button(morePos, string.Empty, moreStyle))
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Developer");
		
		
		// Takes effect on the next GUI pass, which then draws `showAboutWindow` instead.
		if (GUI.Button(aboutPos, string.Empty, aboutStyle))
			showAbout = true;
		if (GUI.Button(exitPos, string.Empty, exitStyle))
		{
			// `Application.Quit` has no effect in the editor.
			Application.Quit();
		}
	}
	
	public void  showAboutWindow (){
		GUI.DrawTexture(aboutCPos,aboutUs );
		// Clearing the flag returns to `showGUI` on the next pass.
		if (GUI.Button(backPos, string.Empty,backStyle))
			showAbout = false;
	}
    /// <summary>
    /// Converts a y value on the 480-high design grid to pixels, truncating at the end; 240 on a
    /// 720-high screen gives 360.
    /// </summary>
    public int  GetHeight (float  value){
		var ratio = value*100/480;
		return (int)(Screen.height*ratio/100);
	}
	public int  GetWidth (float  value){
		var ratio = value*100/800;
		return (int)(Screen.width*ratio/100);
	}
}
