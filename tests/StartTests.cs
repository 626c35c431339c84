/*
 * Checks the game's start-up: the loading scene's progress bar over its frames, the switch to the
 * menu, saved values loaded into Settings, the social sign-in, and every manager object existing
 * once even after the loading scene is entered again. It also checks that the UI language follows
 * the machine's culture.
 */
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : Play
    {
        [Fact]
        public void LoadingFollowsTheLoadAndManagersLoadSavedValuesOnce()
        {
            ObscuredPrefs.SetInt("device_PO", 77);
            ObscuredPrefs.SetInt("device_ID", 4);
            PlayerPrefs.Save();
            // Set after saving so the loading scene reads the file just written.
            PlayerPrefs.FilePath = prefsFile;
            Host.LoadLevelNow("loading");
            float[] progress = new float[3];
            for (int i = 0; i < 3; i++) { Host.Frame(); progress[i] = Get<UnityEngine.UI.Slider>("loading").value; }
            // Values are rounded to two decimals so float noise cannot break the 0, 0.3, 0.6
            // sequence.
            Assert.Equal(new[] { 0f, 0.3f, 0.6f }, progress.Select(p => (float)System.Math.Round(p, 2)));
            Host.Frame();
            Assert.Equal("menu", Application.loadedLevelName);
            Assert.True(Logged("Social: local user signed in"));
            Assert.Equal(77, Settings.myGold);
            Assert.Equal(4, Settings.myLevel);
            Assert.Equal("PLAY", LanguageScript.get_string(10));
            // Re-entering loading must not duplicate managers, and gold must stay 77.
            Host.LoadLevelNow("loading");
            foreach (string manager in new[] { "GameSettings", "Language", "GameState", "Notification", "GooglePlayService", "GAv3", "CheckBonus" })
                Assert.Equal(1, Count(manager));
            Assert.Equal(77, Settings.myGold);
        }

        [Fact]
        public void FrenchMachinePicksFrench()
        {
            // Set before Start, since the language is picked at start-up.
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            Start();
            Assert.Equal("JOUER", LanguageScript.get_string(10));
            Assert.Equal("JOUER", TextOf("label_play"));
        }
    }
}
