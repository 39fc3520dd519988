// Stand-in for UnityEngine's GUI: records what OnGUI draws each pass and answers buttons clicked and text fields typed from outside.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        // What the current OnGUI pass drew, in order, as "Kind: text" (Window, Button, Label, TextArea; "TextField N: text", N counting the pass's text fields from 1).
        public static readonly List<string> drawn = new List<string>();

        static readonly List<string> pendingClicks = new List<string>();
        static readonly Dictionary<int, string> pendingTexts = new Dictionary<int, string>();
        static int textFields;

        // Called by the frame loop before it runs the OnGUI methods.
        public static void BeginPass() { drawn.Clear(); textFields = 0; }

        // The next Button drawn with this text returns true once.
        public static void Click(string buttonText) { pendingClicks.Add(buttonText); }

        // The next pass's text field number `field` returns this text once (as if typed over its text).
        public static void Type(int field, string text) { pendingTexts[field] = text; }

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

        public static string TextField(Rect position, string text)
        {
            textFields++;
            string typed;
            if (pendingTexts.Remove(textFields, out typed)) text = typed;
            drawn.Add("TextField " + textFields + ": " + text);
            return text;
        }
    }
}
