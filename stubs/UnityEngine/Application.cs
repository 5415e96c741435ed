// Stand-in for Unity's engine (UnityEngine): scene loading, PlayerPrefs, coroutines and the frame
// loop that sends the scripts their messages. The host registers the scenes in build order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get { return Engine.level; } }

        public static string loadedLevelName { get { return Engine.scenes[Engine.level].name; } }

        // The load happens at the end of this frame.
        public static void LoadLevel(int index)
        {
            Engine.pendingLevel = index;
        }

        public static void LoadLevel(string name)
        {
            LoadLevel(Engine.scenes.FindIndex(s => s.name == name));
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            Engine.loading = new AsyncOperation { level = index };
            return Engine.loading;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quit = true;
        }
    }

    // Loads after a few frames; progress rises by a quarter each frame until then.
    public class AsyncOperation
    {
        public bool isDone;
        public float progress;
        internal int level;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Kept in a key=value file: read on first use, written by Save.
    public static class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        public static string path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(file) ? File.ReadLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
                return values;
            }
        }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    // The frame loop. A frame: Start (a component's first frame), Update, coroutines, LateUpdate,
    // one OnGUI pass, then the load asked for during it. Only enabled behaviours on active objects
    // get messages, found by name, public or not.
    public static class Engine
    {
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static int level = -1;
        public static bool quit;
        internal static int pendingLevel = -1;
        internal static AsyncOperation loading;
        static int frame;
        static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        static readonly List<Routine> routines = new List<Routine>();

        class Routine
        {
            public IEnumerator body;
            public int frame;
            public float until;
        }

        public static void Frame()
        {
            frame++;
            foreach (Behaviour b in Live())
                if (b.enabled && started.Add(b))
                    Send(b, "Start");
            Broadcast("Update");
            foreach (Routine r in routines.ToList())
                if (r.frame < frame && r.until <= Time.time)
                    Step(r);
            Broadcast("LateUpdate");
            GUI.BeginPass();
            Broadcast("OnGUI");
            GUI.tap = null;
            Time.time += Time.deltaTime;
            if (loading != null && (loading.progress += 0.25f) >= 1)
            {
                loading.isDone = true;
                pendingLevel = loading.level;
            }
            if (pendingLevel >= 0)
                Load(pendingLevel);
        }

        // Every object goes with its coroutines, the scene's builder runs, then Awake and OnEnable.
        public static void Load(int index)
        {
            pendingLevel = -1;
            loading = null;
            routines.Clear();
            started.Clear();
            GameObject.all.Clear();
            GUI.calls.Clear();
            level = index;
            scenes[index].build();
            Time.levelLoadTime = Time.time;
            foreach (Behaviour b in Live())
            {
                Send(b, "Awake");
                Send(b, "OnEnable");
            }
            Console.WriteLine("scene: " + scenes[index].name);
        }

        // Runs the routine to its first yield now; yield null resumes it next frame, WaitForSeconds
        // after that much game time.
        internal static void StartCoroutine(IEnumerator body)
        {
            Step(new Routine { body = body });
        }

        static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext())
                return;
            r.frame = frame;
            r.until = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            routines.Add(r);
        }

        static List<Behaviour> Live()
        {
            return GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<Behaviour>().ToList();
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in Live())
                Send(b, message);
        }

        public static void Send(Component c, string message, params object[] args)
        {
            MethodInfo method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
            if (method != null && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeSelf)
                method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
