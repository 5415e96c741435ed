using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example host afresh for each test, with PlayerPrefs in a new file, and drives it
/// with the command reader's own commands; what the game prints is kept.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.path = Path.GetTempFileName();
        // Statics that the game keeps for the whole run, as Unity does.
        PlayerCar_Script.isParkingGear = true;
        PlayerCar_Script.cameraTouch = true;
        Time.time = 0;
        Commands.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
    }

    // Runs the commands and returns what the game printed meanwhile.
    protected string Run(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
        return output.ToString().Substring(from);
    }

    // Loads a scene by build index, as the host does with scene 0, and runs its first frame.
    protected string Load(int level)
    {
        Engine.Load(level);
        return Run("frames 1");
    }

    protected static string Scene { get { return Application.loadedLevelName; } }

    protected static bool Drawn(string image)
    {
        return GUI.calls.Any(c => c.Contains(" " + image));
    }

    protected static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static PlayerCar_Script Player { get { return GameObject.Find("Model_Vehicles_Tractor").GetComponent<PlayerCar_Script>(); } }

    protected static WheelCollider Wheel(string name)
    {
        return GameObject.Find(name).GetComponent<WheelCollider>();
    }
}
