// Plain stand-in for the Unity engine: the immediate-mode GUI, kept as a list of what was drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public FontStyle fontStyle;
        public int fontSize;
        public RectOffset border;
    }

    /// <summary>One thing OnGUI drew this frame: its kind, its text or texture name, and where (origin top left).</summary>
    public class GUIItem
    {
        public string kind, text;
        public Rect rect;
    }

    public static class GUI
    {
        internal static List<GUIItem> drawn = new List<GUIItem>();
        // This frame's press in GUI coordinates, until a button uses it up.
        internal static bool pressed;
        internal static float pressX, pressY;

        static void Add(string kind, string text, Rect rect) { drawn.Add(new GUIItem { kind = kind, text = text, rect = rect }); }

        public static bool Button(Rect position, string text, GUIStyle style) => Button(position, text);
        public static bool Button(Rect position, Texture image) => Button(position, image == null ? "" : image.name);

        static bool Button(Rect position, string text)
        {
            Add("button", text, position);
            if (!pressed || !position.Contains(pressX, pressY)) return false;
            pressed = false;
            return true;
        }

        public static void Box(Rect position, string text) { Add("box", text, position); }
        public static void Label(Rect position, string text) { Add("label", text, position); }
        public static void Label(Rect position, string text, GUIStyle style) { Add("label", text, position); }

        public static void DrawTexture(Rect position, Texture image)
        {
            if (image != null) Add("texture", image.name, position);
        }
    }

    public enum ScreenOrientation { Landscape }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static ScreenOrientation orientation { get; set; }
    }
}
