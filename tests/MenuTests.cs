/*
 * Checks the main menu and the level select through the host's commands. Main menu tests just run
 * a frame in the scene the host starts with, while level select tests Load build index 9.
 * Assertions read GUI.calls for drawn textures and buttons, the printed service calls, PlayerPrefs
 * and the loaded scene's name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The main menu and the level select.
public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuDrawsBackgroundAndButtonsAndAsksForAds()
    {
        // Both the banner and the interstitial are requested on the very first frame.
        string printed = Run("frames 1");
        Assert.Contains("AdsManager.ShowBanner", printed);
        Assert.Contains("AdsManager.ShowAdmobInterstitial", printed);
        Assert.Equal("DrawTexture 0,0,1280,720 MainMenu/bg", GUI.calls[0]);
        // The five buttons are play, share, more, about and exit, each clicked by the tests below.
        Assert.Equal(5, GUI.calls.Count(c => c.StartsWith("Button")));
    }

    [Fact]
    public void PlayOpensTheLevelsMenu()
    {
        Run("frames 1", "click 1100 590");
        Assert.Equal("LevelsMenu", Scene);
    }

    [Fact]
    public void ShareOpensTheShareSheetWithTitleAndStoreAddress()
    {
        Assert.Contains("SocialNetworks.ShareURL Drive Simulation Tractor https://play.google.com/store/apps/details?id=com.example.drive.simulation.truck",
            Run("frames 1", "click 100 420"));
    }

    [Fact]
    public void MoreOpensTheDevelopersStorePage()
    {
        Assert.Contains("Application.OpenURL https://play.google.com/store/apps/developer?id=Sample+Developer", Run("frames 1", "click 100 500"));
    }

    [Fact]
    public void AboutShowsTheAboutScreenAndBackReturnsToTheMenu()
    {
        Run("frames 1", "click 100 560", "frames 1");
        // The about screen draws only its picture and a back button, nothing of the menu.
        Assert.Equal(new[] { "DrawTexture 0,0,1280,720 aboutus", "Button 16,657,166,60 back" }, GUI.calls);
        Run("click 50 680", "frames 1");
        Assert.True(Drawn("MainMenu/bg"));
    }

    [Fact]
    public void ExitQuitsAndTheHostStops()
    {
        // Play, which comes first, covers all but the right edge of Exit.
        Assert.Contains("Application.Quit", Run("frames 1", "click 1265 600"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LevelTilesShowLocksAndStarsFromThePrefs()
    {
        // Scores on each side of the star thresholds; levels 7 and 8 stay locked, and level 1 is
        // open with no key of its own.
        int[] scores = { 50, 49, 30, 29, 10, 9 };
        // Levels 1 to 6 get their scores, and only level 1 has its LockedLevel key at 0.
        for (int n = 1; n <= scores.Length; n++)
        {
            PlayerPrefs.SetInt("level" + n, scores[n - 1]);
            PlayerPrefs.SetInt("LockedLevel" + n, n == 1 ? 0 : 1);
        }
        Load(9);
        // Eight level tiles are drawn in their plain, non -ON images.
        Assert.Equal(8, GUI.calls.Count(c => c.Contains("LevelsMenu/level") && !c.Contains("-ON")));
        // The design's row at y = 110 of 480, on a 720-high screen.
        Assert.Contains("Button 112,165,272,255 LevelsMenu/level1a", GUI.calls);
        // Star images come in threes, one group per tile. Counting the on-stars gives 50 → 3, 49
        // and 30 → 2, 29 and 10 → 1, and 9 → 0.
        int[] stars = GUI.calls.Where(c => c.Contains("-stars")).Chunk(3).Select(tile => tile.Count(c => c.EndsWith("on-stars"))).ToArray();
        Assert.Equal(new[] { 3, 2, 2, 1, 1, 0 }, stars);
        // Only levels 7 and 8 draw the locked image.
        Assert.Equal(2, GUI.calls.Count(c => c.EndsWith("LevelsMenu/locked")));
    }

    [Fact]
    public void AnOpenTileLoadsItsLevelAndALockedOneNothing()
    {
        Load(9);
        // No prefs are set in this test, so a click at x 500 lands on a locked tile and nothing
        // loads. A click at x 200 falls inside level 1's button, which spans 112 to 384.
        Run("click 500 250");
        Assert.Equal("LevelsMenu", Scene);
        Run("click 200 250");
        Assert.Equal("level1", Scene);
    }

    [Fact]
    public void BackButtonAndEscapeReturnToTheMainMenu()
    {
        Load(9);
        Run("click 100 150");
        Assert.Equal("MainMenu", Scene);
        Load(9);
        Run("key Escape");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void StartLevelLoadsAsynchronouslyWhileTheProgressBarFollows()
    {
        Load(9);
        LevelsMenuScript menu = GameObject.Find("Main Camera").GetComponent<LevelsMenuScript>();
        // startLevel(3) runs as a coroutine. After two frames the scene is still LevelsMenu and
        // the bar's _Progress reads 0.25, and after two more level3 is loaded.
        menu.StartCoroutine_Auto(menu.startLevel(3));
        Run("frames 2");
        Assert.Equal("LevelsMenu", Scene);
        Assert.Equal(0.25f, GameObject.Find("ProgressBar").GetComponent<Renderer>().material.floats["_Progress"]);
        Run("frames 2");
        Assert.Equal("level3", Scene);
    }
}
