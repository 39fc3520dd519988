// Stand-in for UnityEngine's GUI: records what OnGUI draws each pass and answers buttons clicked from outside.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        // What the current OnGUI pass drew, in order, as "Kind: text" (Window, Button, Label, TextArea, TextField).
        public static readonly List<string> drawn = new List<string>();

        static readonly List<string> pendingClicks = new List<string>();

        // Called by the frame loop before it runs the OnGUI methods.
        public static void BeginPass() { drawn.Clear(); }

        // The next Button drawn with this text returns true once.
        public static void Click(string buttonText) { pendingClicks.Add(buttonText); }

        public static void Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            drawn.Add("Window: " + text);
            func(id);
        }

        public static bool Button(Rect position, string text)
        {
            drawn.Add("Button: " + text);
            return pendingClicks.Remove(text);
        }

        public static void Label(Rect position, string text) { drawn.Add("Label: " + text); }

        public static string TextArea(Rect position, string text) { drawn.Add("TextArea: " + text); return text; }

        public static string TextField(Rect position, string text) { drawn.Add("TextField: " + text); return text; }
    }
}
