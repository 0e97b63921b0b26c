/*
 * Builds the scene named by the first argument, then reads standard input line by line and turns
 * each line into a simulated tap, key, axis or button input, wait, screen dump, method call or
 * member change on the scene's objects. Scene builders are found by reflection over this assembly
 * through their HostScene names. Each command runs inside Try, so a failing command prints one
 * error line and the loop goes on. Only a failing build or an unknown scene name ends the host,
 * with exit code 1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The console host: builds one scene (a [HostScene] builder), then plays the engine's part for the
/// commands read from standard input, one a line, until its end or "quit" (see README.md).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // Keyed by the attribute's name; ToDictionary throws if two builders share a name.
        Dictionary<string, MethodInfo> scenes = typeof(Program).Assembly.GetTypes()
            .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
            .Where(m => m.GetCustomAttribute<HostSceneAttribute>() != null)
            .ToDictionary(m => m.GetCustomAttribute<HostSceneAttribute>().Name);
        // Only the first argument picks the scene; any further arguments are ignored.
        if (args.Length == 0 || !scenes.TryGetValue(args[0], out MethodInfo build))
        {
            Console.Error.WriteLine("unknown scene " + string.Join(" ", args) + "; scenes: " + string.Join(", ", scenes.Keys.OrderBy(k => k)));
            return 1;
        }
        EngineHost.Reset();
        // Builder exceptions arrive wrapped by Invoke; Try prints the inner one and the host exits
        // with 1.
        if (!Try(() => build.Invoke(null, null)))
        {
            return 1;
        }
        string line;
        // Ends at end of input or at a line that is "quit" once surrounding spaces are trimmed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Words are split at spaces; "double quotes" keep spaces in a word.
            string[] words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
            // Blank lines and lines whose first word starts with "#" are skipped as comments.
            if (words.Length > 0 && !words[0].StartsWith("#"))
            {
                // A failed command has already been printed by Try, so its result is not needed to
                // carry on.
                Try(() => Run(words));
            }
        }
        return 0;
    }

    static void Run(string[] w)
    {
        // Dispatches on name and word count together, e.g. "tap OkButton" becomes "tap/2"; a known
        // name with the wrong count falls through to default and is reported as unknown.
        switch (w[0] + "/" + w.Length)
        {
            case "tap/2":
                // GameObject.Find sees only active objects, so a button under an inactive parent
                // counts as missing.
                Button button = GameObject.Find(w[1])?.GetComponent<Button>();
                if (button == null)
                {
                    throw new ArgumentException("no active button " + w[1]);
                }
                if (button.IsInteractable())
                {
                    button.onClick.Invoke();
                }
                else
                {
                    Console.WriteLine(w[1] + " is not interactable");
                }
                // One frame follows every tap, whether or not the click was invoked.
                EngineHost.Frame();
                break;
            case "key/2":
                // Case-insensitive, so "space" and "Space" give the same key; an unknown name
                // throws and is printed.
                Input.SetKeyDown(Enum.Parse<KeyCode>(w[1], true));
                break;
            case "axis/3":
                // The invariant culture makes "0.5" parse the same on any system locale.
                Input.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
                break;
            case "button/3":
                Input.SetButton(w[1], (bool)Convert(w[2], typeof(bool)));
                break;
            case "wait/2":
                EngineHost.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "show/1":
                var screens = new List<string>();
                // Only active objects are returned, and only roots are kept; Show walks each
                // root's children itself.
                foreach (Transform root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
                {
                    Show(root, screens);
                }
                // Screens and popups are printed after all texts and images.
                screens.ForEach(Console.WriteLine);
                break;
            default:
                // call and set take a varying number of words, so they cannot have a fixed case
                // label.
                if (w[0] == "call" && w.Length >= 3)
                {
                    // Words after the method name are its arguments; one frame follows the call.
                    Call(FindObject(w[1]), w[2], w.Skip(3).ToArray());
                    EngineHost.Frame();
                }
                else if (w[0] == "set" && w.Length == 4)
                {
                    Set(FindObject(w[1]), w[2], w[3]);
                }
                else
                {
                    throw new ArgumentException("unknown command: " + string.Join(" ", w));
                }
                break;
        }
    }

    /// <summary>
    /// The active object of that name (or path), else an inactive one of that name.
    /// </summary>
    static GameObject FindObject(string name)
    {
        // The fallback also searches inactive objects but compares the bare name only, not a path,
        // and takes the first match.
        GameObject go = GameObject.Find(name) ?? Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
        return go ?? throw new ArgumentException("no object " + name);
    }

    static void Call(GameObject go, string method, string[] args)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            // The first component, in component order, with a public instance method of that name
            // and argument count wins; parameter types are not compared.
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && !x.IsStatic && x.GetParameters().Length == args.Length);
            if (m != null)
            {
                object result = m.Invoke(c, m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
                if (m.ReturnType != typeof(void))
                {
                    // Only non-void results are printed, null as "null".
                    Console.WriteLine(result ?? "null");
                }
                return;
            }
        }
        throw new ArgumentException("no public method " + method + " with " + args.Length + " arguments on " + go.name);
    }

    static void Set(GameObject go, string member, string value)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            // Default lookup finds public members only; the field is preferred over a property of
            // the same name on the same component.
            FieldInfo f = c.GetType().GetField(member);
            PropertyInfo p = c.GetType().GetProperty(member);
            if (f != null && !f.IsStatic)
            {
                f.SetValue(c, Convert(value, f.FieldType));
                return;
            }
            if (p != null && p.CanWrite)
            {
                p.SetValue(c, Convert(value, p.PropertyType));
                return;
            }
        }
        throw new ArgumentException("no public field or property " + member + " on " + go.name);
    }

    /// <summary>
    /// A command word as an int, float, bool (also 1/0), string, enum or date (yyyy-mm-dd).
    /// </summary>
    static object Convert(string s, Type type)
    {
        // "1" and "0" are accepted for bool in addition to the "true"/"false" forms that
        // ChangeType parses.
        if (type == typeof(bool) && (s == "0" || s == "1"))
        {
            return s == "1";
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, s, true);
        }
        if (type == typeof(DateTime))
        {
            // Needs a four-digit year and two-digit month and day; any other form throws.
            return DateTime.ParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
        // Covers numbers, strings and other convertible types; a type ChangeType cannot reach
        // throws and is printed by Try.
        return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Prints the Texts and Images of an active object and its children, and notes its screens and popups.
    /// </summary>
    static void Show(Transform t, List<string> screens)
    {
        // An inactive object hides its whole subtree, children included.
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        foreach (Component c in t.GetComponents<Component>())
        {
            if (c is Text text && text.isActiveAndEnabled)
            {
                // Newlines are escaped so each text stays on one output line.
                Console.WriteLine(t.name + ": " + text.text.Replace("\n", "\\n") + Alpha(text));
            }
            if (c is Image image && image.IsActive())
            {
                Console.WriteLine(t.name + " image: " + (image.sprite == null ? "none" : image.sprite.name) + Alpha(image));
            }
            // Walking the base types also counts subclasses of MenuScreenBase or Popup.
            for (Type type = c.GetType(); type != null; type = type.BaseType)
            {
                if (type.Name == "MenuScreenBase" || type.Name == "Popup")
                {
                    screens.Add((type.Name == "Popup" ? "popup: " : "screen: ") + t.name);
                }
            }
        }
        // Any scale other than one is printed, so scale animations can be followed.
        if (t.localScale != Vector3.one)
        {
            Console.WriteLine(t.name + " scale: " + t.localScale);
        }
        foreach (Transform child in t)
        {
            Show(child, screens);
        }
    }

    /// <summary>
    /// A graphic's alpha when it is not fully opaque, so fades can be seen.
    /// </summary>
    static string Alpha(Graphic graphic)
    {
        // E.g. alpha 0.6 prints " (alpha 0.60)"; an opaque graphic adds nothing.
        return graphic.color.a < 1f ? " (alpha " + graphic.color.a.ToString("0.00", CultureInfo.InvariantCulture) + ")" : "";
    }

    /// <summary>
    /// Runs a step of game code; an exception is printed (type and first line) and the host goes on.
    /// </summary>
    static bool Try(Action action)
    {
        try
        {
            action();
            return true;
        }
        catch (Exception e)
        {
            // Reflection calls wrap the game's exception, possibly more than once; unwrapping
            // shows the real type and message.
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message.Split('\n')[0]);
            return false;
        }
    }
}
