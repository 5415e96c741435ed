/*
 * Fills Engine.scenes in build order: index 0 is MainMenu, 1 to 8 are level1 to level8, and 9 is
 * LevelsMenu. Engine.Load runs a scene's builder after clearing the previous scene's objects, and
 * each builder makes the named objects and components, setting public fields in place of inspector
 * values.
 */
using UnityEngine;

/// <summary>
/// The scenes in build order, as the editor holds them: only the objects that the scripts find or
/// are given, with the values that an inspector gives them.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Clearing first keeps the indices right when Register runs again on restart.
        Engine.scenes.Clear();
        Engine.scenes.Add(("MainMenu", () => new GameObject("Main Camera").AddComponent<MainMenuNew>()));
        for (int n = 1; n <= 8; n++)
        {
            // level5 and level6 are the levels that start with TrailerParked.
            bool trailer = n == 5 || n == 6;
            Engine.scenes.Add(("level" + n, () => Level(trailer)));
        }
        Engine.scenes.Add(("LevelsMenu", LevelsMenu));
    }

    static void LevelsMenu()
    {
        new GameObject("Main Camera").AddComponent<LevelsMenuScript>();
        new GameObject("ProgressBar").AddComponent<Renderer>();
    }

    static void Level(bool trailer)
    {
        GameObject tractor = new GameObject("Model_Vehicles_Tractor");
        tractor.AddComponent<Rigidbody>();
        tractor.AddComponent<AudioSource>();
        PlayerCar_Script player = tractor.AddComponent<PlayerCar_Script>();
        player.GearRatio = new float[] { 4, 3, 2, 1.5f, 1 };
        player.FrontLeftWheel = Child(tractor, "FrontLeftWheel").AddComponent<WheelCollider>();
        player.FrontRightWheel = Child(tractor, "FrontRightWheel").AddComponent<WheelCollider>();
        tractor.AddComponent<tuchsteering>();
        Child(tractor, "Main Camera").AddComponent<CameraControl>().target = tractor.transform;
        foreach (string name in new[] { "hornsound", "LeftLight", "RightLight", "Lights" })
        {
            new GameObject(name);
        }
        new GameObject("parkarea").transform.position = new Vector3(0, 0, 40);
        new GameObject("parksimble").transform.position = new Vector3(0, 0, 40);
        new GameObject("RedBlock").transform.position = new Vector3(6, 0, 20);
        if (trailer)
        {
            tractor.AddComponent<ConfigurableJoint>();
            // With a trailer, the joint goes on the tractor and the trailer stands 6 units behind
            // it on z.
            new GameObject("trailer").AddComponent<Rigidbody>().transform.position = new Vector3(0, 0, -6);
        }
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }
}
