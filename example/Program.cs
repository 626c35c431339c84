using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays Unity's part: registers the scenes, loads "loading", runs the frames and reads one
    /// command a line from standard input (see README).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The first argument is the path of the prefs file. Without one, the prefs go to a
            // fixed file in the temp folder, so they carry over between runs.
            PlayerPrefs.FilePath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "cube-arena-prefs.txt");
            Scenes.Register();
            Host.LoadLevelNow("loading");
            // One second of frames runs before any command is read, so the first command meets the
            // state the "loading" scene has reached by then.
            Host.Run(1f);
            string line;
            // Input ends either at end of file or once the game calls Quit. The prefs are saved in
            // both cases.
            while (!Host.QuitCalled && (line = Console.ReadLine()) != null)
            {
                // Each command is echoed before its output, so the output can be matched to what
                // was typed.
                Console.WriteLine("> " + line);
                Execute(line);
            }
            PlayerPrefs.Save();
        }

        /// <summary>Runs one typed command, then one frame.</summary>
        public static void Execute(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            // From the third word on, words are joined again with single spaces. For example,
            // "type field_pseudo  Bob  Lee" gives "Bob Lee".
            string rest = words.Length > 2 ? string.Join(" ", words.Skip(2)) : null;
            // "wait" and "show" return without a frame. Every other command that finds its object
            // ends with the one frame at the bottom.
            switch (words[0])
            {
                case "wait":
                    Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return;
                case "show":
                    foreach (Text t in Find<Text>()) Console.WriteLine(t.name + ": " + t.text);
                    return;
                case "type":
                    if (Require(words[1]) is not GameObject field) return;
                    field.GetComponent<Text>().text = rest ?? string.Empty;
                    break;
                case "drag":
                    if (Require(words[1]) is not GameObject stick) return;
                    stick.GetComponent<ETCJoystick>().Drag(new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
                    break;
                case "release":
                    if (Require(words[1]) is not GameObject released) return;
                    released.GetComponent<ETCJoystick>().Release();
                    break;
                case "key":
                    // The key is down for exactly one frame and up again for the trailing frame.
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                    Input.PressKey(key);
                    Host.Frame();
                    Input.ReleaseKey(key);
                    break;
                default:
                    if (words.Length < 2) { Console.WriteLine("? " + line); return; }
                    GameObject target = Require(words[0]);
                    if (target != null) target.SendMessage(words[1], rest);
                    else return;
                    break;
            }
            Host.Frame();
        }

        static GameObject Require(string name)
        {
            // An active object of that name first; else, as a button's target, an inactive one.
            // "name#2" is the second active object of that name (rows made from one prefab).
            string[] parts = name.Split('#');
            // The count after "#" starts at 1: "score_row#2" takes index 1. A count past the end
            // gives null and the message below.
            GameObject go = parts.Length == 2 ? Host.ActiveObjects().Where(g => g.name == parts[0]).ElementAtOrDefault(int.Parse(parts[1]) - 1) : Host.FindAny(name);
            if (go == null) Console.WriteLine("No object named " + name);
            return go;
        }

        static T[] Find<T>() where T : Component
        {
            return Host.ActiveObjects().SelectMany(g => g.GetComponents<T>()).ToArray();
        }
    }
}
