using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts the game as the example does: a clean engine, the example's scenes, a
    /// preferences file of its own, the "loading" scene and one second of frames.
    /// </summary>
    public abstract class Play : IDisposable
    {
        protected readonly string prefsFile = Path.GetTempFileName();

        protected Play()
        {
            Host.Reset();
            Application.quietLog = true;
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            PlayerPrefs.FilePath = prefsFile;
            Example.Scenes.Register();
        }

        /// <summary>Loads "loading" and runs until the menu is up.</summary>
        protected void Start()
        {
            Host.LoadLevelNow("loading");
            Host.Run(1f);
        }

        /// <summary>Quits and starts again with the preferences saved so far.</summary>
        protected void Restart()
        {
            Host.Reset();
            Example.Scenes.Register();
            PlayerPrefs.FilePath = prefsFile;
            Start();
        }

        /// <summary>A typed command, as in the example (a tap, type, drag, wait...).</summary>
        protected void Do(params string[] lines) { foreach (string line in lines) Example.Program.Execute(line); }

        protected static GameObject Find(string name) { return GameObject.Find(name); }
        protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
        protected static string TextOf(string name) { return Get<Text>(name).text; }
        protected static GameSettingsScript Settings { get { return Get<GameSettingsScript>("GameSettings"); } }
        protected static int Count(string name) { return Host.ActiveObjects().Count(g => g.name == name); }
        protected static bool Active(string name) { GameObject g = Host.FindAny(name); return g != null && g.activeInHierarchy; }
        protected static bool Logged(string part) { return Host.Log.Any(l => l.Contains(part)); }

        /// <summary>Saves an item in inventory slot, as opening a chest does.</summary>
        protected static void Item(int slot, string type, int id, int level, int str = 0, int agi = 0, int quick = 0)
        {
            ObscuredPrefs.SetString("type_" + slot, type);
            ObscuredPrefs.SetInt("id_" + slot, id);
            ObscuredPrefs.SetInt("level_" + slot, level);
            ObscuredPrefs.SetInt("str_" + slot, str);
            ObscuredPrefs.SetInt("agi_" + slot, agi);
            ObscuredPrefs.SetInt("quick_" + slot, quick);
            ObscuredPrefs.SetInt("items", Math.Max(ObscuredPrefs.GetInt("items", 0), slot + 1));
        }

        /// <summary>A named player who has done the first tutorial (and the menu tour, unless tour).</summary>
        protected static void Player(bool tour = false)
        {
            PlayerPrefs.SetString("pseudo", "Alice");
            PlayerPrefs.SetInt("tutorial_fk", 1);
            PlayerPrefs.SetInt("tutorial_kub", tour ? 0 : 1);
        }

        public virtual void Dispose()
        {
            string[] errors = Host.Log.Where(l => l.StartsWith("Error:")).ToArray();
            Host.Reset();
            File.Delete(prefsFile);
            Assert.True(errors.Length == 0, string.Join("\n", errors));
        }
    }
}
