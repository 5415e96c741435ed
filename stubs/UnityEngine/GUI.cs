// Stand-in for Unity's engine (UnityEngine): the immediate-mode GUI, its styles and the assets
// that Resources loads. Nothing is drawn: each pass's calls are kept for the host to show, and a
// tap goes to the first Button of the pass that holds it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin;
        // This frame's tap in screen pixels, top-left origin, until a Button takes it.
        public static Vector2? tap;
        // The last pass, a line a call: kind, rect, texture or style background, text.
        public static readonly List<string> calls = new List<string>();
        static readonly Stack<Vector2> groups = new Stack<Vector2>();
        static Vector2 offset;

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect rect = Record("Button", position, style.normal.background, text);
            if (tap == null || !rect.Contains(tap.Value))
                return false;
            tap = null;
            return true;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Record("DrawTexture", position, image, string.Empty);
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            Record("Box", position, style.normal.background, text);
        }

        public static void BeginGroup(Rect position)
        {
            groups.Push(offset);
            offset = new Vector2(offset.x + position.x, offset.y + position.y);
        }

        public static void EndGroup()
        {
            offset = groups.Pop();
        }

        internal static void BeginPass()
        {
            calls.Clear();
            groups.Clear();
            offset = new Vector2();
        }

        static Rect Record(string kind, Rect position, Texture image, string text)
        {
            Rect rect = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
            calls.Add((kind + " " + rect + " " + (image == null ? "-" : image.name) + " " + text).TrimEnd());
            return rect;
        }
    }

    [Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public int fontSize;
        public TextAnchor alignment;
        public Font font;
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUISkin : Object { }

    public class GUITexture : Behaviour { }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Font : Object { }

    public class AudioClip : Object { }

    public static class Resources
    {
        // The file under Resources beside the build output whose path without extension is path,
        // case ignored: .png gives a Texture2D, .wav an AudioClip, .ttf a Font, named by path.
        public static Object Load(string path)
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories).FirstOrDefault(f =>
                string.Equals(Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/'), path, StringComparison.OrdinalIgnoreCase));
            Object asset;
            switch (Path.GetExtension(file)?.ToLowerInvariant())
            {
                case ".png": asset = new Texture2D(); break;
                case ".wav": asset = new AudioClip(); break;
                case ".ttf": asset = new Font(); break;
                default: return null;
            }
            asset.name = path;
            return asset;
        }
    }
}
