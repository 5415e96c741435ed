using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start, in place of the Unity player: loads scene 0, then runs the commands typed on
/// standard input, one a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Commands.Start();
        string line;
        // quit is tested before reading, so no further line is consumed once Application.Quit has
        // run.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}

/// <summary>
/// The command reader. click, touch, lift and key run one frame; place, hit and rpm stand in for
/// physics between frames.
/// </summary>
public static class Commands
{
    // The fingers that are down, with the phase that the next frame reports.
    static readonly Dictionary<int, Touch> fingers = new Dictionary<int, Touch>();

    public static void Start()
    {
        Scenes.Register();
        // Clearing the held fingers lets Start be called again to restart from scene 0 with no
        // stale touches.
        fingers.Clear();
        Engine.quit = false;
        Engine.Load(0);
    }

    public static void Run(string line)
    {
        string[] word = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0)
        {
            return;
        }
        // A name may hold spaces ("Main Camera"): it is all that stands between the command and
        // its numbers.
        string name = string.Join(" ", word.Skip(1).Take(word[0] == "place" ? word.Length - 4 : word.Length));
        switch (word[0])
        {
            case "frames":
                Frames(int.Parse(word[1]));
                break;
            case "wait":
                // Seconds become 0.02 s frames, rounded, so "wait 1" runs 50 frames; timeScale is
                // not applied to the count.
                Frames((int)Math.Round(Number(word[1]) / 0.02f));
                break;
            case "click":
                GUI.tap = new Vector2(Number(word[1]), Number(word[2]));
                Frames(1);
                break;
            case "touch":
                Vector2 position = new Vector2(Number(word[2]), Number(word[3]));
                int id = int.Parse(word[1]);
                // A new finger begins, and a held one moves with its delta taken from its last
                // position: "touch 0 100 50" then "touch 0 130 50" reports delta (30, 0).
                fingers[id] = fingers.TryGetValue(id, out Touch held)
                    ? new Touch { fingerId = id, position = position, deltaPosition = new Vector2(position.x - held.position.x, position.y - held.position.y), phase = TouchPhase.Moved }
                    : new Touch { fingerId = id, position = position, phase = TouchPhase.Began };
                Frames(1);
                break;
            case "lift":
                // Throws KeyNotFoundException when the finger is not down; the Ended touch is
                // reported for one frame, then Frames drops it.
                Touch lifted = fingers[int.Parse(word[1])];
                lifted.phase = TouchPhase.Ended;
                lifted.deltaPosition = new Vector2();
                fingers[lifted.fingerId] = lifted;
                Frames(1);
                break;
            case "key":
                // The name is matched ignoring case, and keys are cleared after the frame, so
                // GetKeyDown sees the key for that one frame only.
                Input.keys.Add(Enum.Parse<KeyCode>(word[1], true));
                Frames(1);
                break;
            case "place":
                Find(name).transform.position = new Vector3(Number(word[^3]), Number(word[^2]), Number(word[^1]));
                break;
            case "hit":
                GameObject other = Find(name);
                // The named object's Collider, added if it has none, becomes the other collider,
                // and every component of the tractor is offered OnCollisionEnter; Send invokes it
                // only where a matching method exists.
                Collision collision = new Collision { contacts = new[] { new ContactPoint { otherCollider = other.GetComponent<Collider>() ?? other.AddComponent<Collider>() } } };
                foreach (Component c in Find("Model_Vehicles_Tractor").GetComponents<Component>())
                {
                    Engine.Send(c, "OnCollisionEnter", collision);
                }
                break;
            case "rpm":
                Find("FrontLeftWheel").GetComponent<WheelCollider>().rpm = Number(word[1]);
                Find("FrontRightWheel").GetComponent<WheelCollider>().rpm = Number(word[1]);
                break;
            case "show":
                Console.WriteLine("scene: " + Application.loadedLevelName);
                GUI.calls.ForEach(Console.WriteLine);
                break;
            case "inspect":
                Inspect(Find(name));
                break;
            default:
                Console.WriteLine("unknown command: " + word[0]);
                break;
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            // After the frame, Ended fingers are dropped and the rest turn Stationary with zero
            // delta, so a later frame with no new touch still reports them as held.
            Input.touches = fingers.Values.ToArray();
            Engine.Frame();
            Input.keys.Clear();
            foreach (Touch touch in Input.touches)
            {
                fingers.Remove(touch.fingerId);
                if (touch.phase != TouchPhase.Ended)
                {
                    fingers[touch.fingerId] = new Touch { fingerId = touch.fingerId, position = touch.position, phase = TouchPhase.Stationary };
                }
            }
        }
    }

    static void Inspect(GameObject target)
    {
        Console.WriteLine(target.name + (target.activeSelf ? " active" : " inactive") + " position " + target.transform.position + " rotation " + target.transform.rotation);
        // Skip(1) passes over the Transform that the GameObject constructor adds first.
        foreach (Component c in target.GetComponents<Component>().Skip(1))
        {
            Console.WriteLine(c.GetType().Name);
            foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                Console.WriteLine("  " + field.Name + " = " + Text(field.GetValue(c)));
            }
        }
    }

    static string Text(object value)
    {
        if (value is UnityEngine.Object asset)
        {
            return asset.name ?? asset.GetType().Name;
        }
        // Strings are excluded because they are enumerable too; lists print element by element,
        // recursively.
        if (value is IEnumerable list && !(value is string))
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(Text)) + "]";
        }
        return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    static GameObject Find(string name)
    {
        // Unlike GameObject.Find, this also matches inactive objects; it gives null when the name
        // is absent.
        return GameObject.all.FirstOrDefault(o => o.name == name);
    }

    static float Number(string text)
    {
        // Invariant culture makes decimal points parse the same under any locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
