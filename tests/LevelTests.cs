/*
 * Drives a loaded level with the host's command reader, using touches, clicks, keys, waits, rpm
 * values, placements and hits, then checks wheel torques, gear, engine pitch, drawn GUI, prefs and
 * scene changes. Most tests call Load first, which loads the scene and runs one frame, before any
 * input. A few call TouchTracker, CameraControl.ClampAngle and the PlayerCar_Script statics
 * directly, with no frame run between steps.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// A level, from its start to its dialogs.
public class LevelTests : GameTest
{
    // Touch coordinates (bottom-left origin) on the level's controls, at 1280 x 720.
    const string Accelerator = "1200 120";
    /// <summary>
    /// A fresh touch here flips PlayerCar_Script.isParkingGear. The base class sets it to true
    /// before each test, so the first flip turns the accelerator's torque negative.
    /// </summary>
    const string GearToggle = "1200 400";
    const string Brake = "1000 100";
    // Clicks (top-left origin) on the GUI buttons.
    const string Horn = "click 950 180";
    const string LeftIndicator = "click 850 180";
    const string RightIndicator = "click 1230 180";
    const string Headlights = "click 1120 180";
    const string CameraButton = "click 1050 200";
    const string PauseButton = "click 20 80";

    [Fact]
    public void ALevelStartsWithEngineSoundsLightsOffAndItsControlsAndClockDrawn()
    {
        // Load runs the first frame and this adds a second, so both sounds are looked for in what
        // the two frames printed.
        string printed = Load(1) + Run("frames 1");
        Assert.Contains("AudioSource.PlayOneShot startsound", printed);
        Assert.Contains("AudioSource.PlayDelayed EngineIdle", printed);
        // Active goes through GameObject.Find, so a light or horn object that is inactive counts
        // as absent.
        Assert.False(Active("Lights") || Active("LeftLight") || Active("RightLight") || Active("hornsound"));
        foreach (string control in new[] { "accelerator", "parking", "Brake", "camera", "pause", "horn", "Left_Ind", "Right_Ind", "Headlights_Off", "steering", "time" })
        {
            Assert.True(Drawn(control), control);
        }
        // The clock is the only Box call. At start it reads 2:39, and TheClockCountsDown expects
        // 2:04 after 35.5 seconds, 35 seconds less.
        Assert.EndsWith(" 2:39", GUI.calls.Single(c => c.StartsWith("Box")));
    }

    [Fact]
    public void TheControlsDriveTheFrontWheels()
    {
        Load(1);
        // The script reads the pedals before it reads this frame's touches, so each takes hold a
        // frame later.
        Run("touch 1 " + Accelerator, "frames 1");
        // With the accelerator held in the starting gear, each front wheel gets 50 / 4 = 12.5.
        Assert.Equal(50f / 4, Wheel("FrontLeftWheel").motorTorque);
        Assert.Equal(50f / 4, Wheel("FrontRightWheel").motorTorque);
        // Finger 1 is lifted and touched again after the toggle, so the accelerator is pressed
        // anew with the gear flipped.
        Run("lift 1", "touch 2 " + GearToggle, "lift 2", "touch 1 " + Accelerator, "frames 1");
        Assert.Equal(-50f / 4, Wheel("FrontRightWheel").motorTorque);
        // While the brake is held, motor torque is 0 and brake torque is 1000. Lifting the brake
        // returns brake torque to 0.
        Run("lift 1", "touch 3 " + Brake, "frames 1");
        Assert.Equal(0, Wheel("FrontLeftWheel").motorTorque);
        Assert.Equal(1000, Wheel("FrontRightWheel").brakeTorque);
        Run("lift 3", "frames 1");
        Assert.Equal(0, Wheel("FrontLeftWheel").brakeTorque);
        // No frames command follows the key, yet brake torque already reads 1000.
        Run("key Space");
        Assert.Equal(1000, Wheel("FrontLeftWheel").brakeTorque);

        // The steering wheel spans x 25.6 to 281.6; a finger that began on it steers beyond it.
        Run("touch 4 200 100", "touch 4 400 100", "frames 1");
        // Finger 4 begins at x 200, inside the wheel, and moves to 400, past its right edge,
        // giving 10. Moved to 0, past the left edge, it gives -10.
        Assert.Equal(10, Wheel("FrontLeftWheel").steerAngle);
        Run("touch 4 0 100", "frames 1");
        Assert.Equal(-10, Wheel("FrontRightWheel").steerAngle);
        Run("lift 4", "frames 1");
        Assert.Equal(0, Wheel("FrontLeftWheel").steerAngle);

        // A host rpm of 200 puts the tractor in gear 4 with an engine pitch of 2.
        Run("rpm 200", "frames 1");
        Assert.Equal(4, Player.CurrentGear);
        Assert.Equal(2, Player.GetComponent<AudioSource>().pitch);
    }

    [Fact]
    public void GearsShiftDownToTheHighestThatKeepsTheEngineAboveItsMinimum()
    {
        Load(1);
        // From gear 4, dropping to 60 rpm reaches gear 2 within a single frame.
        Run("rpm 200", "frames 1", "rpm 60", "frames 1");
        Assert.Equal(2, Player.CurrentGear);
        // No gear lifts 20 rpm above the minimum, so the gear stays.
        Run("rpm 20", "frames 1");
        Assert.Equal(2, Player.CurrentGear);
        // In gear 2 at 20 rpm the pitch is 1 + 40 / 300, compared to four decimal places.
        Assert.Equal(1 + 40f / 300, Player.GetComponent<AudioSource>().pitch, 4);
    }

    [Fact]
    public void TouchTrackerHoldsWhatItsFingerIsOnAndReleasesIt()
    {
        Load(1);
        // A TouchTracker built from a Began touch presses the control under it at once, with no
        // frame run.
        TouchTracker gas = new TouchTracker(Finger(1, 1200, 120, TouchPhase.Began));
        TouchTracker brake = new TouchTracker(Finger(2, 1000, 100, TouchPhase.Began));
        Assert.True(PlayerCar_Script.ForwardButtonPressed && PlayerCar_Script.BrakeButtonPressed);
        Assert.Equal(1, PlayerCar_Script.throttleValue);
        // Sliding off the accelerator and onto the gear toggle releases it and flips nothing.
        gas.Update(Finger(1, 1200, 400, TouchPhase.Moved));
        Assert.False(PlayerCar_Script.ForwardButtonPressed);
        Assert.Equal(0, PlayerCar_Script.throttleValue);
        Assert.True(PlayerCar_Script.isParkingGear);
        Assert.Equal(1000, PlayerCar_Script.brakeValue);
        // End releases that tracker's control and zeroes brakeValue.
        brake.End();
        Assert.False(PlayerCar_Script.BrakeButtonPressed);
        Assert.Equal(0, PlayerCar_Script.brakeValue);
        // A finger that begins on the toggle flips the gear, and a held accelerator follows it.
        new TouchTracker(Finger(3, 1200, 400, TouchPhase.Began));
        // Finger 1 moving back onto the accelerator presses it again, now with throttle -1 after
        // the flip.
        gas.Update(Finger(1, 1200, 120, TouchPhase.Moved));
        Assert.Equal(-1, PlayerCar_Script.throttleValue);
        // An Ended phase given to Update releases the control just as End does.
        gas.Update(Finger(1, 1200, 120, TouchPhase.Ended));
        Assert.False(PlayerCar_Script.ForwardButtonPressed);
        Assert.Equal(0, PlayerCar_Script.throttleValue);
    }

    [Fact]
    public void HornSoundsForASecondAndTheLightsToggle()
    {
        Load(1);
        // The horn needs one frame to become active. Waiting 1.1 seconds prints "horn off" and
        // deactivates it.
        Run(Horn, "frames 1");
        Assert.True(Active("hornsound"));
        Assert.Contains("horn off", Run("wait 1.1"));
        Assert.False(Active("hornsound"));

        // For each indicator, one click makes its light blink and a second click leaves it off.
        foreach ((string button, string light) in new[] { (LeftIndicator, "LeftLight"), (RightIndicator, "RightLight") })
        {
            Run(button);
            Assert.Equal(new[] { false, true }, Blinks(light));
            Run(button);
            Assert.Equal(new[] { false }, Blinks(light));
        }

        Run(Headlights, "frames 1");
        Assert.True(Active("Lights"));
        Run(Headlights, "frames 1");
        Assert.False(Active("Lights"));
    }

    // The states that a light shows over a second.
    static bool[] Blinks(string light)
    {
        // Runs 50 single frames and notes after each whether the light is active. It returns the
        // distinct states sorted false first, so a blinking light gives {false, true} and a light
        // held off gives {false}.
        return Enumerable.Range(0, 50).Select(i => { Commands.Run("frames 1"); return Active(light); }).Distinct().OrderBy(on => on).ToArray();
    }

    [Fact]
    public void TheCameraOrbitsOnADragFromTheMiddleAndItsButtonStepsThroughFourViews()
    {
        Load(1);
        Transform camera = GameObject.Find("Main Camera").transform;
        // A drag to the right turns the camera 30 degrees about the tractor; dragging down as far
        // as it goes stops the pitch at 80.
        Run("touch 1 640 360", "touch 1 740 360");
        // A 100-pixel drag to the right from the centre gives yaw 30 at pitch 10.
        AssertPose(camera, 10, 30);
        Run("touch 1 740 -1000");
        // Dragging to y -1000 stops the pitch at 80 and leaves the yaw at 30.
        AssertPose(camera, 80, 30);
        // A new finger starting at x 100, away from the middle, leaves the pose unchanged.
        Run("lift 1", "touch 2 100 360", "touch 2 300 360");
        AssertPose(camera, 80, 30);

        // Four presses of the camera button give four distinct positions, and CameraViewChanged
        // reads false after the fourth.
        Vector3[] views = Enumerable.Range(0, 4).Select(i => { Commands.Run(CameraButton); return camera.position; }).ToArray();
        Assert.Equal(4, views.Distinct().Count());
        Assert.False(PlayerCar_Script.CameraViewChanged);
    }

    static void AssertPose(Transform camera, float pitch, float yaw)
    {
        // The expected position is the offset (0, 9, -20) rotated by Quaternion.Euler(pitch, yaw,
        // 0). Positions are compared as strings, not as floats.
        Vector3 expected = Quaternion.Euler(pitch, yaw, 0) * new Vector3(0, 9, -20);
        Assert.Equal(expected.ToString(), camera.position.ToString());
    }

    [Fact]
    public void ClampAngleWrapsOneTurnThenClamps()
    {
        // 370 wraps to 10 and -370 wraps to -10, each inside its range. 100 is above 80 and clamps
        // to 80, and 5 is below 10 and clamps to 10.
        Assert.Equal(10, CameraControl.ClampAngle(370, 0, 80));
        Assert.Equal(-10, CameraControl.ClampAngle(-370, -80, 80));
        Assert.Equal(80, CameraControl.ClampAngle(100, 10, 80));
        Assert.Equal(10, CameraControl.ClampAngle(5, 10, 80));
    }

    [Fact]
    public void TheClockCountsDownAndTimeOverOffersRestartAndLevels()
    {
        Load(1);
        Run("wait 35.5");
        Assert.EndsWith(" 2:04", GUI.calls.Single(c => c.StartsWith("Box")));
        // A further 125 seconds, 160.5 in all, runs past the end of the clock.
        Run("wait 125");
        Assert.True(Player.timeOver);
        Assert.True(Drawn("failed-frame"));
        // Restart reloads level1. Zeroing timeDuration on the reloaded player lets the failed
        // dialog return after two frames, so its levels button can be clicked.
        Assert.Contains("scene: level1", Run("click 800 400"));
        Player.timeDuration = 0;
        Run("frames 2", "click 400 400");
        Assert.Equal("LevelsMenu", Scene);
    }

    [Fact]
    public void ReachingTheBaySavesTheScoreOpensTheNextLevelAndOffersLevelsRestartAndNext()
    {
        // Each case loads a level, waits 10.5 seconds and puts the tractor at the bay centre (0,
        // 0, 40). The saved score is 160 - 11 = 149, and the next level's LockedLevel key turns
        // nonzero. The level 5 case checks that Next opens level6.
        foreach ((int level, string click, string scene) in new[] { (1, "click 300 400", "LevelsMenu"), (1, "click 600 400", "level1"), (5, "click 900 400", "level6") })
        {
            Load(level);
            Run("wait 10.5", "place Model_Vehicles_Tractor 0 0 40", "frames 2");
            Assert.True(Drawn("level-cmplted-frame"));
            Assert.Equal(160 - 11, PlayerPrefs.GetInt("level" + level));
            Assert.NotEqual(0, PlayerPrefs.GetInt("LockedLevel" + (level + 1)));
            Run(click);
            Assert.Equal(scene, Scene);
        }
    }

    [Fact]
    public void TheBayTakesXFromMinus08ToPlus05AndZWithin08OfItsCentre()
    {
        Load(1);
        // Each point lies just past one edge: x 0.6 or -0.9, or z 40.9 or 39.1, around the centre
        // at z 40.
        foreach (string outside in new[] { "0.6 0 40", "-0.9 0 40", "0 0 40.9", "0 0 39.1" })
        {
            Run("place Model_Vehicles_Tractor " + outside, "frames 1");
            Assert.False(Player.levelCompleted, outside);
        }
        // The edges themselves count. The level is reloaded so that the opposite corner is checked
        // from a fresh start.
        Run("place Model_Vehicles_Tractor 0.5 0 40.8", "frames 1");
        Assert.True(Player.levelCompleted);
        Load(1);
        Run("place Model_Vehicles_Tractor -0.8 0 39.2", "frames 1");
        Assert.True(Player.levelCompleted);
    }

    [Fact]
    public void HittingTheRedBlockBreaksGlassAndOffersRestartAndLevels()
    {
        Load(1);
        // A hit on parkarea does not crash the tractor. A hit on RedBlock plays the glass clip and
        // shows the failed dialog.
        Run("hit parkarea", "frames 1");
        Assert.False(PlayerCar_Script.isCrashed);
        Assert.Contains("AudioSource.PlayOneShot Glass_Break-sound_author-958181291", Run("hit RedBlock", "frames 1"));
        Assert.True(Drawn("failed-frame"));
        Assert.Contains("scene: level1", Run("click 800 400"));
        // After the restart, a second RedBlock hit brings the dialog back for its levels button.
        Run("frames 1", "hit RedBlock", "frames 1", "click 400 400");
        Assert.Equal("LevelsMenu", Scene);
    }

    [Fact]
    public void PauseStopsTheClockAndResumeRestartAndLevelsWork()
    {
        Load(1);
        Run("wait 35.5", PauseButton, "frames 1");
        Assert.True(Drawn("pause-menu-frame"));
        // The clock still reads 2:04 after resuming, so the 10 seconds spent paused are not
        // counted.
        Run("wait 10", "click 900 400", "frames 2");
        Assert.EndsWith(" 2:04", GUI.calls.Single(c => c.StartsWith("Box")));
        Assert.True(Drawn("accelerator"));

        Run("key Escape", "frames 1");
        Assert.True(Drawn("pause-menu-frame"));
        Assert.Contains("scene: level1", Run("click 600 400"));
        Run("frames 1", PauseButton, "frames 1", "click 300 400");
        Assert.Equal("LevelsMenu", Scene);
        Load(1);
        // With the pause menu open, a second Escape goes straight to LevelsMenu.
        Run("key Escape", "frames 1", "key Escape");
        Assert.Equal("LevelsMenu", Scene);
    }

    static Touch Finger(int id, float x, float y, TouchPhase phase)
    {
        return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
    }
}
