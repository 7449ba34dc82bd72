/*
 * Runs the game without a player window. Boot resets the engine, widens which types it makes on
 * look-up, sets the script order, registers the prefabs and scenes, loads the Load scene and runs
 * one frame. Main then reads console lines until input ends or the game asks to quit. Execute
 * splits each line, and Run maps its first word to an engine call. Listener, Pick and Show act on
 * objects found by path through Object, which reports missing ones. The finger field carries the
 * last touch point from touch to untouch.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start program: does what the Unity player does for the game. It holds the prefabs and scenes,
/// loads the first scene, and turns typed commands into frames, taps, keys and tilt.
/// </summary>
public static partial class Host
{
    const string Help = @"commands:
  run SECONDS          run the game for that many seconds
  load SCENE           load a scene (Load, Menu, Game, Test)
  click PATH           tap an object, e.g. click MainUI/Main/StartWin/Start
  press PATH on|off    press or release an object
  drag PATH DX DY      drag over an object
  dragend PATH         end a drag
  pick PATH VALUE      choose a popup's or slider's value
  send PATH METHOD     call a method on an object's scripts (the scene's own wiring)
  key KEY              press a key for one frame (Escape is the back key, Home, F1, Alpha1, Q...)
  tilt X               tilt the phone sideways (-1..1)
  touch X Y            put a finger down at screen pixels X Y (1280 x 720); press the widget under it with press
  untouch              lift the finger
  pause | resume       send the app away and back
  type TEXT            type into the GUI's text field
  button LABEL         press the GUI button with that label
  show PATH            the object, its state and its children's texts, sprites, fills and values
  gui                  what the GUI drew in the last frame
  help                 this list
a PATH runs from a root object; Name#N is the Nth child of that name, e.g. ShopItem(Clone)#2";

    /// <summary>
    /// Screen point of the last touch, kept so that untouch lifts the finger where it went down.
    /// </summary>
    static Vector2 finger;

    public static void Main()
    {
        Boot();
        string line;
        // Stops when the game requests quit or when standard input ends, which is when ReadLine
        // returns null.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Execute(line, Console.Out);
        }
    }

    /// <summary>Starts the player afresh: prefabs, scenes, execution order, then the first scene.</summary>
    public static void Boot()
    {
        Engine.Reset();
        Func<Type, bool> engineTypes = Engine.MadeOnLookup;
        // Keeps the engine's own rule and also makes any type listed in Widgets, so that scene
        // look-ups can add NGUI widgets.
        Engine.MadeOnLookup = type => engineTypes(type) || Array.IndexOf(Widgets, type) >= 0;
        SetOrder();
        AddPrefabs();
        AddScenes();
        ResourceManager.IsInitSetting = false;
        Application.LoadLevel("Load");
        Engine.Frame();
    }

    public static void Execute(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // arg is everything after the first word with its inner spaces kept, so "button  Start
        // Game" gives "Start Game".
        string arg = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
        // Malformed input is reported instead of ending the loop. A missing word throws
        // IndexOutOfRange, a bad number throws FormatException and an unknown key name throws
        // ArgumentException. Any other exception still propagates.
        try
        {
            Run(words, arg, output);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            output.WriteLine("bad command: " + line.Trim() + " (help lists them)");
        }
    }

    static void Run(string[] words, string arg, TextWriter output)
    {
        switch (words[0])
        {
            case "run":
                Engine.Run(Number(words[1]));
                break;
            // load, key, type and button run one frame after acting. run, tilt, touch, pause and
            // the listener commands leave the frames to run.
            case "load":
                Application.LoadLevel(arg);
                Engine.Frame();
                break;
            case "click":
                // The first lambda picks the delegate to check for null, and the second invokes it
                // on the listener's own object.
                Listener(words[1], output, l => l.onClick, l => l.onClick(l.gameObject));
                break;
            case "press":
                // Any third word other than "on" counts as a release.
                Listener(words[1], output, l => l.onPress, l => l.onPress(l.gameObject, words[2] == "on"));
                break;
            case "drag":
                Listener(words[1], output, l => l.onDrag, l => l.onDrag(l.gameObject, new Vector2(Number(words[2]), Number(words[3]))));
                break;
            case "dragend":
                Listener(words[1], output, l => l.onDragEnd, l => l.onDragEnd(l.gameObject));
                break;
            case "pick":
                // The value is the rest of the line after the path, so a popup item may contain
                // spaces.
                Pick(words[1], arg.Substring(words[1].Length).Trim(), output);
                break;
            case "send":
                GameObject target = Object(words[1], output);
                if (target != null) target.SendMessage(words[2]);
                break;
            case "key":
                // Key names parse case-insensitively, so "escape" works; an unknown name throws
                // ArgumentException.
                Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Engine.Frame();
                break;
            case "tilt":
                Engine.Tilt(Number(words[1]));
                break;
            case "touch":
                finger = new Vector2(Number(words[1]), Number(words[2]));
                Engine.Mouse(finger.x, finger.y, true);
                break;
            case "untouch":
                Engine.Mouse(finger.x, finger.y, false);
                break;
            case "pause":
            case "resume":
                Engine.ApplicationPause(words[0] == "pause");
                break;
            case "type":
                Engine.TypeGui(arg);
                Engine.Frame();
                break;
            case "button":
                Engine.ClickGui(arg);
                Engine.Frame();
                break;
            case "show":
                GameObject shown = Object(arg, output);
                // show takes the whole remainder as its path, so unlike click it accepts a path
                // that contains spaces.
                if (shown != null) Show(shown.transform, arg, "", output);
                break;
            case "gui":
                foreach (string item in Engine.Gui) output.WriteLine(item);
                break;
            case "help":
                output.WriteLine(Help);
                break;
            default:
                output.WriteLine("unknown command: " + words[0] + " (help lists them)");
                break;
        }
    }

    static float Number(string text)
    {
        // InvariantCulture makes a dot the decimal point whatever the system locale is.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static GameObject Object(string path, TextWriter output)
    {
        GameObject go = Engine.Lookup(path);
        if (go == null) output.WriteLine("no object: " + path);
        return go;
    }

    /// <summary>A tap reaches only an object that is shown, as NGUI's touch does.</summary>
    static void Listener(string path, TextWriter output, Func<UIEventListener, Delegate> handler, Action<UIEventListener> call)
    {
        // Only the first UIEventListener is used. A hidden object is reported before a missing
        // handler, so a hidden button says "not shown" even when it has no onClick.
        GameObject go = Object(path, output);
        if (go == null) return;
        UIEventListener[] listeners = go.GetComponents<UIEventListener>();
        UIEventListener listener = listeners.Length > 0 ? listeners[0] : null;
        if (!go.activeInHierarchy) output.WriteLine("not shown: " + path);
        else if (listener == null || handler(listener) == null) output.WriteLine("nothing happens on " + path);
        else call(listener);
    }

    /// <summary>
    /// A popup takes priority over a slider on the same object. A slider value that is not a number
    /// throws FormatException, which Execute reports.
    /// </summary>
    static void Pick(string path, string value, TextWriter output)
    {
        GameObject go = Object(path, output);
        if (go == null) return;
        UIPopupList[] popups = go.GetComponents<UIPopupList>();
        UISlider[] sliders = go.GetComponents<UISlider>();
        if (popups.Length > 0) popups[0].value = value;
        else if (sliders.Length > 0) sliders[0].value = Number(value);
        else output.WriteLine("no popup or slider: " + path);
    }

    static void Show(Transform t, string path, string indent, TextWriter output)
    {
        // The top line shows the full path and children show only their name, indented two spaces
        // per level. (hidden) tests activeSelf, so a child under a hidden parent is not marked.
        string line = indent + (indent.Length == 0 ? path : t.name) + (t.gameObject.activeSelf ? "" : " (hidden)");
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            if (c is UILabel) line += " text=\"" + ((UILabel)c).text + "\"";
            // Fill and value print with at most two decimals: 0.3333 shows as 0.33 and 1 shows as
            // 1.
            if (c is UISprite) line += " sprite=" + ((UISprite)c).spriteName + " fill=" + ((UISprite)c).fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
            if (c is UISlider) line += " value=" + ((UISlider)c).value.ToString("0.##", CultureInfo.InvariantCulture);
            if (c is UIPopupList) line += " value=" + ((UIPopupList)c).value;
        }
        output.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), path, indent + "  ", output);
        }
    }
}
