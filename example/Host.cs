// The host's part of the start: what Unity does around the scripts (the frame loop, scene building) and the player's typed input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Frames still to run before the next typed line is taken (set by "wait").</summary>
    public static int waitFrames;

    /// <summary>
    /// Guards the sceneLoaded subscription, so calling Start again does not add a second handler
    /// that would build every loaded scene twice.
    /// </summary>
    static bool started;

    public static void Start()
    {
        if (!started) SceneManager.sceneLoaded += (scene, mode) => Scenes.Build(scene.name);
        started = true;
        // Unity's LoadScene completes at a frame boundary rather than during the call, so frames
        // are run before any typed line is taken.
        SceneManager.LoadScene("Login");
        Frame();
        Frame();
    }

    public static void Frame() => Engine.Frame();

    /// <summary>Runs one typed line; false when the player quits.</summary>
    public static bool Do(string line)
    {
        // This split yields at most three words, and the third keeps the rest of the line: "set
        // A.field hello world" gives "set", "A.field" and "hello world".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try
        {
            switch (words[0])
            {
                // With no value given, the target is set from an empty string.
                case "set": Set(words[1], words.Length > 2 ? words[2] : ""); break;
                // With no arguments the array is empty, and only a method taking no parameters can
                // match.
                case "call": Call(words[1], words.Length > 2 ? words[2].Split(' ') : new string[0]); break;
                // With no value, the action is performed with 1f.
                case "action": Action(words[1]).Perform(words.Length > 2 ? ActionValue(words[2]) : (object)1f); break;
                case "release": Action(words[1]).Cancel(); break;
                case "key": Key(words[1]); break;
                case "wait": waitFrames = int.Parse(words[1]); break;
                case "show": Console.WriteLine(Show()); break;
                case "quit": return false;
                default: Console.WriteLine("? set, call, action, release, key, wait, show, quit"); break;
            }
        }
        catch (Exception e) when (!(e is TargetInvocationException))
        {
            Console.WriteLine("? " + e.Message);
        }
        return true;
    }

    /// <summary>The active script of that class, as the scene holds it; "slot2/CharacterSlotScript" names the object too.</summary>
    public static MonoBehaviour Script(string type)
    {
        // The last part is the class's short name and an optional first part is the object's name;
        // FindObjectsOfType skips inactive objects, and the first match wins.
        string[] parts = type.Split('/');
        MonoBehaviour s = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
            .FirstOrDefault(m => m.GetType().Name == parts[^1] && (parts.Length == 1 || m.name == parts[0]));
        return s ?? throw new ArgumentException("no active " + type);
    }

    static void Set(string target, string value)
    {
        string[] parts = target.Split('.');
        MonoBehaviour script = Script(parts[0]);
        FieldInfo f = script.GetType().GetField(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?? throw new ArgumentException("no field " + target);
        // Controls are set through their own properties so that their events fire. Input fields
        // also raise onEndEdit by hand, because setting text alone does not. Any other field gets
        // the string converted to its type, for example "3" for an int.
        switch (f.GetValue(script))
        {
            case TMP_InputField t: t.text = value; t.onEndEdit.Invoke(value); break;
            case InputField t: t.text = value; t.onEndEdit.Invoke(value); break;
            case Toggle t: t.isOn = bool.Parse(value); break;
            case Slider t: t.value = float.Parse(value, CultureInfo.InvariantCulture); break;
            case Dropdown t: t.value = int.Parse(value); break;
            case Text t: t.text = value; break;
            case TMP_Text t: t.text = value; break;
            default: f.SetValue(script, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture)); break;
        }
    }

    static void Call(string target, string[] args)
    {
        // A target without a dot is a button; the arguments are joined back into the row text to
        // look for.
        if (!target.Contains('.')) { Click(target, string.Join(" ", args)); return; }
        string[] parts = target.Split('.');
        MonoBehaviour script = Script(parts[0]);
        // Methods are matched by name and parameter count only, so among overloads with the same
        // count the first one found is used.
        MethodInfo m = script.GetType().GetMethods().FirstOrDefault(x => x.Name == parts[1] && x.GetParameters().Length == args.Length)
            ?? throw new ArgumentException("no public " + target + " taking " + args.Length);
        // A CallbackContext parameter gets a context built by Performed; every other argument is
        // converted with the invariant culture, so "0.5" parses the same everywhere.
        object[] values = m.GetParameters().Select((p, i) => p.ParameterType == typeof(InputAction.CallbackContext) ? Performed(args[i])
            : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        m.Invoke(script, values);
    }

    /// <summary>What a PlayerInput event hands the method wired to it: its action's context, performed with that value.</summary>
    static InputAction.CallbackContext Performed(string value)
    {
        InputAction action = new InputAction("PlayerInput");
        InputAction.CallbackContext context = default;
        // The context is captured from within the performed callback.
        action.performed += c => context = c;
        action.Enable();
        action.Perform(ActionValue(value));
        return context;
    }

    /// <summary>A click on the active button whose path ends with that name; with a text, the one in the row that shows it.</summary>
    static void Click(string name, string text)
    {
        // The leading "/" makes the name match whole path segments: "Button" matches
        // "Canvas/Button" but not "Canvas/DeleteButton". A given text is looked for in every Text
        // or TMP_Text under the button's parent.
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => ("/" + Path(b.transform)).EndsWith("/" + name)
            && (text == "" || b.transform.parent.GetComponentsInChildren<Component>().Any(c => c is Text t && t.text.Contains(text) || c is TMP_Text m && m.text.Contains(text))))
            ?? throw new ArgumentException("no active button " + name + " " + text);
        button.OnPointerClick(null);
    }

    static InputAction Action(string name)
    {
        string[] parts = name.Split('.');
        // The first part names a property of Controls (the action map) and the second names that
        // map's action property.
        object map = typeof(Controls).GetProperty(parts[0]).GetValue(UI.current.controls);
        return (InputAction)map.GetType().GetProperty(parts[1]).GetValue(map);
    }

    static object ActionValue(string text)
    {
        float[] v = text.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        // One number gives a float and two give a Vector2; "0 1" gives (0, 1), and numbers past
        // the second are ignored.
        return v.Length == 1 ? v[0] : (object)new Vector2(v[0], v[1]);
    }

    static void Key(string name)
    {
        KeyControl key = name switch
        {
            "enter" => Keyboard.current.enterKey,
            "numpadenter" => Keyboard.current.numpadEnterKey,
            "tab" => Keyboard.current.tabKey,
            _ => throw new ArgumentException("keys: enter, numpadenter, tab")
        };
        // The press and the release happen within this call, with no frame run between them.
        key.Press();
        key.Release();
    }

    /// <summary>The scene's name and every active text, one line each.</summary>
    public static string Show()
    {
        var lines = new System.Collections.Generic.List<string> { "scene: " + SceneManager.GetActiveScene().name };
        foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            string text = c switch { Text t => t.text, TMP_Text t => t.text, TMP_InputField t => t.text, InputField t => t.text, _ => null };
            // Newlines become " | " so that each text stays on a single output line; empty texts
            // are skipped.
            if (!string.IsNullOrEmpty(text)) lines.Add(Path(c.transform) + ": " + text.Replace("\n", " | "));
        }
        return string.Join("\n", lines) + "\n";
    }

    /// <summary>
    /// Names are joined from the root down, for example "Canvas/slot2".
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
}
