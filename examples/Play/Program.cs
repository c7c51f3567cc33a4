// The start: what the Unity player does (driver, data folder, build setting, the boot object with InitGame),
// then typed commands (wait, tap, type, mouse, show) from standard input or a file.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        // Defaults: table data comes from the "playdata" folder, and commands come from standard
        // input unless a script path is given.
        string data = "playdata", script = null;
        // China mode is on when GAME_CHINA equals "1" or when --china is passed; the flag can only
        // turn it on, never off.
        bool china = Environment.GetEnvironmentVariable("GAME_CHINA") == "1";
        // Any argument that is not a known flag becomes the script path, and the last one wins; a
        // trailing "--data" with no value also falls through and becomes the script path.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--china") china = true;
            else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else script = args[i];
        }
        // This is set before the driver reset and the boot object, because DataManager reads
        // InitGame.isChina in a field initializer and in iLoveMaxAll.
        InitGame.isChina = china;
        Driver.Reset(data);
        new GameObject("InitGame").AddComponent<InitGame>();

        TextReader input = script == null ? Console.In : new StreamReader(script);
        string line;
        // The quit request is checked before each read, so a command that quits stops all later
        // lines; end of input also ends the loop.
        while (!Driver.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped, so w[0] always exists in Run.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // A failing command prints an error and the loop goes on. Failures inside methods
            // called by reflection arrive wrapped in TargetInvocationException, so the inner
            // message is the one printed.
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + line + ": " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
        }
        return 0;
    }

    static void Run(string line)
    {
        // Empty entries are dropped, so runs of spaces between words are harmless.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "wait": Driver.Run(float.Parse(w[1])); break;
            case "mouse":
                float x = float.Parse(w[2]), y = float.Parse(w[3]);
                // The finger defaults to 0: "mouse down 100 200" presses finger 0 at (100, 200).
                int finger = w.Length > 4 ? int.Parse(w[4]) : 0;
                if (w[1] == "down") Driver.MouseDown(x, y, finger);
                else if (w[1] == "up") Driver.MouseUp(x, y, finger);
                else if (w[1] == "move") Driver.MouseMove(x, y, finger);
                else throw new Exception("mouse down|up|move X Y [finger]");
                break;
            case "tap":
            {
                (Component target, string method) = Target(w[1]);
                string[] given = w.Skip(2).ToArray();
                // The method is matched only by name and parameter count, not by parameter types;
                // among same-count overloads, the first one GetMethods returns is used.
                MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == given.Length)
                    ?? throw new Exception("no public method " + method + " taking " + given.Length + " arguments");
                // Each word is converted to its parameter's type, enums by member name. For a
                // method taking (int, bool), the words "3 true" become 3 and true.
                object[] values = m.GetParameters().Select((p, i) => p.ParameterType.IsEnum
                    ? Enum.Parse(p.ParameterType, given[i]) : Convert.ChangeType(given[i], p.ParameterType)).ToArray();
                m.Invoke(target, values);
                break;
            }
            case "type":
            {
                (Component target, string field) = Target(w[1]);
                // Public and private instance fields of the runtime type are searched, but private
                // fields declared on a base class are not found. The field must hold a Text, and
                // the remaining words are joined by single spaces.
                FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw new Exception("no field " + field);
                ((Text)f.GetValue(target)).text = string.Join(" ", w.Skip(2));
                break;
            }
            case "show":
                foreach (GameObject go in Driver.AllObjects().Where(g => g.activeInHierarchy))
                {
                    int depth = 0;
                    // Depth counts ancestors, and each level indents the printed line by two
                    // spaces.
                    for (Transform t = go.transform.parent; t != null; t = t.parent) depth++;
                    Text text = go.GetComponent<Text>();
                    Image image = go.GetComponent<Image>();
                    // Each line shows the position, the quoted text with newlines escaped, the
                    // sprite name, and "(off)" when the Text or Image component is disabled.
                    Console.WriteLine(new string(' ', 2 * depth) + go.name + " " + go.transform.position + (text ? " \"" + text.text.Replace("\n", "\\n") + "\"" : "")
                        + (image && image.sprite ? " [" + image.sprite.name + "]" : "") + ((text && !text.enabled) || (image && !image.enabled) ? " (off)" : ""));
                }
                break;
            default: throw new Exception("unknown command");
        }
    }

    static bool OnScreen(GameObject g)
    {
        Transform t = g.transform;
        while (t.parent != null) t = t.parent;
        // An object counts as on screen only when its topmost ancestor is named UIRoot.
        return t.name == "UIRoot";
    }

    /// "[Object:]Component.member": the active instance of that game type (on the object of that name) on a screen,
    /// where the buttons are; the boot object's services (PayManager's billing callbacks) are no button.
    static (Component, string) Target(string spec)
    {
        // The object name is everything before the first ':'; without one, any object name
        // matches.
        string obj = spec.Contains(':') ? spec.Substring(0, spec.IndexOf(':')) : null;
        string rest = obj == null ? spec : spec.Substring(obj.Length + 1);
        // The last dot splits type from member, so a type name may itself contain dots. A spec
        // with no dot makes Substring throw, and that error is reported by the loop in Main.
        int dot = rest.LastIndexOf('.');
        // Types are looked up only in the assembly that defines InitGame.
        Type type = typeof(InitGame).Assembly.GetType(rest.Substring(0, dot)) ?? throw new Exception("no game type " + rest.Substring(0, dot));
        // FirstOrDefault(x => x) uses Unity's bool conversion to skip objects that lack the
        // component, so the first active on-screen holder wins.
        Component c = Driver.AllObjects().Where(g => g.activeInHierarchy && OnScreen(g) && (obj == null || g.name == obj))
            .Select(g => g.GetComponent(type)).FirstOrDefault(x => x) ?? throw new Exception("no active " + rest.Substring(0, dot) + (obj == null ? "" : " on " + obj));
        return (c, rest.Substring(dot + 1));
    }
}
