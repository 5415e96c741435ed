/*
 * Draws a level-select screen whose positions are given on an 800x480 design grid and scaled to
 * the real screen. `Start` fills the button styles and textures from `Resources`, forces landscape
 * and marks level 1 unlocked in `PlayerPrefs`. Each `OnGUI` pass draws the frame and an optional
 * loading image, then `MapMenu` lays out eight items for the current page plus a back button.
 * `createLevelItem` reads two `PlayerPrefs` keys per level: "level"+n for the score and
 * "LockedLevel"+n for the lock. Clicking an unlocked item loads the scene whose build index equals
 * the level number. Escape returns to the main menu.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelsMenuScript : MonoBehaviour {
	
		public GUISkin newSkin;
			
		public Texture2D MenuBackgroundTexture;
		
		
		public Rect levelFramePos;
		public Rect menuPos;
	
        public Texture2D levelFrame;
		
	public	GUITexture gui_Texture;
		
		public GUIStyle level1Texture;
		public GUIStyle level2Texture;
	    public GUIStyle level3Texture;
    	public GUIStyle level4Texture;
    	public GUIStyle level5Texture;
        public GUIStyle level6Texture;
    	public GUIStyle level7Texture;
	    public GUIStyle level8Texture;
		
		/// <summary>
		/// Read when the component is constructed, then read again in `Start` after the orientation
		/// is set.
		/// </summary>
		float w = Screen.width;
		float h = Screen.height;
		
		public GUIStyle buttonStyle;
		public GUIStyle backButtonStyle;
		
	 
	 
		public GUIStyle backgroundTexture;
		
		public Texture StarTexture;
		public Texture StarActiveTexture;
		public Texture LevelLockedTexture;
		public Texture LoadingLevelTexture;
		
		
		private AsyncOperation asyncOperation;
		/// <summary>
		/// Set when an unlocked level is clicked; `OnGUI` then draws `LoadingLevelTexture`.
		/// </summary>
		bool isLoadingLevel = false;
		/// <summary>
		/// `MapMenu` handles only page 1; any other value draws no level items, but the back button
		/// still appears.
		/// </summary>
		public int Page = 1;
		public GUIStyle NextStyle;
		public GUIStyle BackStyle;
		public GUIStyle labels;
		
		public void Start()
		{
				
			NextStyle.normal.background = Resources.Load("b-off") as Texture2D;
		    NextStyle.hover.background = Resources.Load("b-on") as Texture2D;
			NextStyle.active.background = Resources.Load("b-on") as Texture2D;
			
			BackStyle.normal.background = Resources.Load("n-off") as Texture2D;
		    BackStyle.hover.background = Resources.Load("n-on") as Texture2D;
			BackStyle.active.background = Resources.Load("n-on") as Texture2D;
			
			backButtonStyle.normal.background = Resources.Load("back") as Texture2D;
		    backButtonStyle.hover.background = Resources.Load("back-on") as Texture2D;
			backButtonStyle.active.background = Resources.Load("back-on") as Texture2D;
			
			level1Texture.normal.background = Resources.Load("LevelsMenu/level1a") as Texture2D;
		    level1Texture.hover.background = Resources.Load("LevelsMenu/level1a-ON") as Texture2D;
			level1Texture.active.background = Resources.Load("LevelsMenu/level1a-ON") as Texture2D;
			
			level2Texture.normal.background = Resources.Load("LevelsMenu/level2a") as Texture2D;
		    level2Texture.hover.background = Resources.Load("LevelsMenu/level2a-ON") as Texture2D;
			level2Texture.active.background = Resources.Load("LevelsMenu/level2a-ON") as Texture2D;
			
			level3Texture.normal.background = Resources.Load("LevelsMenu/level3a") as Texture2D;
		    level3Texture.hover.background = Resources.Load("LevelsMenu/level3a-ON") as Texture2D;
			level3Texture.active.background = Resources.Load("LevelsMenu/level3a-ON") as Texture2D;
			
			level4Texture.normal.background = Resources.Load("LevelsMenu/level4a") as Texture2D;
		    level4Texture.hover.background = Resources.Load("LevelsMenu/level4a-ON") as Texture2D;
			level4Texture.active.background = Resources.Load("LevelsMenu/level4a-ON") as Texture2D;
			
			level5Texture.normal.background = Resources.Load("LevelsMenu/level5a") as Texture2D;
		    level5Texture.hover.background = Resources.Load("LevelsMenu/level5a-ON") as Texture2D;
			level5Texture.active.background = Resources.Load("LevelsMenu/level5a-ON") as Texture2D;
			
			level6Texture.normal.background = Resources.Load("LevelsMenu/level6a") as Texture2D;
		    level6Texture.hover.background = Resources.Load("LevelsMenu/level6a-ON") as Texture2D;
			level6Texture.active.background = Resources.Load("LevelsMenu/level6a-ON") as Texture2D;
			
			level7Texture.normal.background = Resources.Load("LevelsMenu/level7a") as Texture2D;
		    level7Texture.hover.background = Resources.Load("LevelsMenu/level7a-ON") as Texture2D;
			level7Texture.active.background = Resources.Load("LevelsMenu/level7a-ON") as Texture2D;
			
			level8Texture.normal.background = Resources.Load("LevelsMenu/level8a") as Texture2D;
		    level8Texture.hover.background = Resources.Load("LevelsMenu/level8a-ON") as Texture2D;
			level8Texture.active.background = Resources.Load("LevelsMenu/level8a-ON") as Texture2D;
			
			
			LoadingLevelTexture = Resources.Load("loading") as Texture;
			LevelLockedTexture = Resources.Load("LevelsMenu/locked") as Texture;
			
			levelFrame = Resources.Load("bg-frame") as Texture2D;
			
			StarTexture = Resources.Load("off-stars") as Texture;
			StarActiveTexture = Resources.Load("on-stars") as Texture;
			
			labels.normal.textColor = Color.yellow;
			// Smaller screen side divided by 15; a 1280x720 screen gives 48.
			labels.fontSize = GetFontSize(15f);
			labels.alignment = TextAnchor.MiddleCenter;
			labels.font = Resources.Load("28 Days Later_0")as Font;
			
			menuPos = new Rect (0,0,GetWidth(800), GetHeight(480));
			levelFramePos = new Rect (GetWidth(0), GetHeight(0), GetWidth(800), GetHeight(480));
			
			// Orientation is set before `w` and `h` are re-read, so they reflect the landscape
			// size.
			Screen.orientation = ScreenOrientation.Landscape;
			
			 w = Screen.width;
			 h = Screen.height;
			 
			 // Rewritten on every `Start`, so level 1 can never stay locked.
			 PlayerPrefs.SetInt("LockedLevel1",1);
			 PlayerPrefs.Save();
		}
		
	
	public void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.LoadLevel("MainMenu");
			
	}
	
		
	
	public void MapMenu ()
	{
		switch(Page)
		{
		 case 1:
			// Columns sit at 70, 250, 430 and 610 design units, 180 apart, so 170-wide buttons
			// leave a 10-unit gap. Rows sit at 110 and 280.
			createLevelItem(1, GetWidth(70),GetHeight(110),GetWidth(170),GetHeight(170), level1Texture);
			createLevelItem(2, GetWidth(250),GetHeight(110),GetWidth(170),GetHeight(170), level2Texture);
			createLevelItem(3, GetWidth(430),GetHeight(110),GetWidth(170),GetHeight(170), level3Texture);
			createLevelItem(4, GetWidth(610),GetHeight(110),GetWidth(170),GetHeight(170), level4Texture);
			
			createLevelItem(5, GetWidth(70),GetHeight(280),GetWidth(170),GetHeight(170), level5Texture);
			createLevelItem(6, GetWidth(250),GetHeight(280),GetWidth(170),GetHeight(170), level6Texture);
			createLevelItem(7, GetWidth(430),GetHeight(280),GetWidth(170),GetHeight(170), level7Texture);
			createLevelItem(8, GetWidth(610),GetHeight(280),GetWidth(170),GetHeight(170), level8Texture);
			break;
		}
		if (GUI.Button(new Rect(GetWidth(25),
								 GetHeight(50), GetWidth(100),GetHeight(100)),string.Empty,backButtonStyle))
			Application.LoadLevel("MainMenu");
	}
	
	// Creates Each Item!
	public void createLevelItem (int level, float x, float y, float w, float h, GUIStyle levelTexture)
	{
		int  score;
		// A missing key yields 0, which shows no active stars.
		score = PlayerPrefs.GetInt ("level"+level);
		bool locked;
		locked = false;
		
		// A missing key also yields 0, so only levels whose key was set to a nonzero value are
		// playable.
		if (PlayerPrefs.GetInt ("LockedLevel"+level) == 0)
			locked = true;
		else
			locked = false;
	
		
		Rect lvl = new Rect(x, y, w, h);
		// `GUI.Button` is evaluated before `!locked`, so the button is drawn for locked levels
		// too. If the order were swapped, short-circuiting would skip drawing it.
		if (GUI.Button(lvl, string.Empty,levelTexture) && !locked )
		{
			
			isLoadingLevel = true;
				// Level n must therefore sit at build index n in the build settings.
				Application.LoadLevel(level);
		}
			if (!locked)
			{
			
			// Scores of 50 and up give three stars, 30–49 two, 10–29 one, and below 10 none. For
			// example, 35 lights the first two.
			if(score >= 50)
			{
				// Stars sit at design offsets 7, 37 and 67, each 30 wide, 128 units below the
				// item's top.
				GUI.DrawTexture (new Rect(x+GetWidth(7), y + GetHeight(128), GetWidth(30), GetHeight(30)), StarActiveTexture);
			GUI.DrawTexture (new Rect(x+GetWidth(37), y + GetHeight(128), GetWidth(30), GetHeight(30)), StarActiveTexture);
			GUI.DrawTexture (new Rect(x + GetWidth(67), y + GetHeight(128), GetWidth(30), GetHeight(30)), StarActiveTexture);
			}
			
			if(score >= 30 && score < 50)
			{
				GUI.DrawTexture (new Rect(x+GetWidth(7), y + GetHeight(128), GetWidth(30), GetHeight(30)), StarActiveTexture);
			GUI.DrawTexture (new Rect(x+GetWidth(37), y + GetHeight(128), GetWidth(30), GetHeight(30)), StarActiveTexture);
			GUI.DrawTexture (new Rect(x + GetWidth(67), y + GetHeight(128), GetWidth(30), GetHeight(30)), StarTexture);
			}
			
			if(score >= 10 && score < 30)
			{
				GUI.DrawTexture (new Rect(x+GetWidth(7), y + GetHeight(128), GetWidth(30), GetHeight(30)), StarActiveTexture);
			GUI.DrawTexture (new Rect(x+GetWidth(37), y + GetHeight(128), GetWidth(30), GetHeight(30)), StarTexture);
			GUI.DrawTexture (new Rect(x + GetWidth(67), y + GetHeight(128), GetWidth(30), GetHeight(30)), StarTexture);
			}
			
			if(score < 10)
			{
				GUI.DrawTexture (new Rect(x+GetWidth(7), y + GetHeight(128), GetWidth(30), GetHeight(30)), StarTexture);
			GUI.DrawTexture (new Rect(x+GetWidth(37), y + GetHeight(128), GetWidth(30), GetHeight(30)), StarTexture);
			GUI.DrawTexture (new Rect(x + GetWidth(67), y + GetHeight(128), GetWidth(30), GetHeight(30)), StarTexture);
			}
			
			}
			if(locked)
			{
				// Modifies the shared `buttonStyle`, so every locked item uses the same lock
				// background.
				buttonStyle.normal.background = LevelLockedTexture as Texture2D;
			
				// Lock icon is 65x65 at offset (90, 40); clicking it does nothing.
				if (GUI.Button(new Rect(x + GetWidth(90), y + GetHeight(40), GetWidth(65), GetHeight(65)), string.Empty, buttonStyle))
			{
			}
			
			}
	
	}
	
	/// <summary>
	/// Coroutine that loads a scene asynchronously and, on each frame until done, pushes the load
	/// progress into the `_Progress` float of the renderer on the object named "ProgressBar".
	/// </summary>
	public IEnumerator startLevel(int level)
    {

        asyncOperation = Application.LoadLevelAsync(level);
        while (!asyncOperation.isDone)
        {
            // Yields first, so the progress bar is updated on the frame after each check.
            yield return null;

            GameObject progressBar = GameObject.Find("ProgressBar");
            progressBar.GetComponent<Renderer>().material.SetFloat("_Progress", asyncOperation.progress);

        }

    }
	

	public void OnGUI()
	{
		// The frame is drawn before `newSkin` is assigned, so the skin applies only to what
		// follows.
		GUI.DrawTexture(levelFramePos,levelFrame);
		 
		 GUI.skin = newSkin;
		
		 if(isLoadingLevel)
			GUI.DrawTexture (new Rect(GetWidth(600),  GetHeight(440), GetWidth(150), GetHeight(33)),LoadingLevelTexture); 
			
		MapMenu();
	}

     public int GetFontSize(float Ratio)
    {
    	// The result is truncated to an int; a larger ratio gives a smaller font.
    	return (int)(Mathf.Min(Screen.width, Screen.height) / Ratio);
    }
	
	/// <summary>
	/// Float ratio, truncated only at the end; for example, 110 on a 720-high screen gives 165.
	/// </summary>
	public int GetHeight (float value)
	{
		var ratio = value*100/480;
		return (int)(Screen.height*ratio/100);
	}
	
	/// <summary>
	/// Same scheme as `GetHeight` against 800 wide; 250 on a 1280-wide screen is 31.25%, which
	/// gives 400.
	/// </summary>
	public int GetWidth (float value)
	{
		var ratio = value*100/800;
		return (int)(Screen.width*ratio/100);
	}
	
}
