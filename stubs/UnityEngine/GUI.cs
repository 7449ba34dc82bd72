// Stands in for Unity's engine: immediate-mode GUI. Each frame's OnGUI pass is recorded in Engine.Gui;
// a button the host clicked returns true, and a text field gives back what the host typed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill = 0 }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public static class GUI
    {
        internal static string click, typed;
        static List<string> pass = new List<string>();

        internal static void BeginPass() { pass = new List<string>(); }
        internal static void EndPass() { Engine.Gui = pass; click = typed = null; }
        internal static void Reset() { pass = new List<string>(); Engine.Gui = new List<string>(); click = typed = null; }

        internal static void Draw(string kind, string text) { pass.Add(kind + ": " + text); }
        internal static bool Clicked(string text)
        {
            Draw("Button", text);
            if (click == null || click != text) return false;
            click = null;
            return true;
        }
        internal static string Field(string kind, string text, int maxLength)
        {
            if (typed != null && kind == "TextField")
            {
                text = maxLength >= 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
                typed = null;
            }
            Draw(kind, text);
            return text;
        }

        /// <summary>
        /// Groups do nothing in this stub, unlike Unity, where BeginGroup clips and offsets the
        /// controls drawn until EndGroup.
        /// </summary>
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Draw("Texture", image == null ? "" : image.name); }
    }

    public static class GUILayout
    {
        /// <summary>
        /// The width is dropped and the option carries nothing, unlike Unity, where GUILayout.Width
        /// fixes the control's width.
        /// </summary>
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw("Label", text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.Field("TextField", text, maxLength); }
        public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.Field("TextArea", text, -1); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
    }
}
