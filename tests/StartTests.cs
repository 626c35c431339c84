using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : Play
    {
        [Fact]
        public void PersistentManagersLoadSavedValuesAndStaySingleAcrossLoads()
        {
            ObscuredPrefs.SetInt("device_PO", 77);
            ObscuredPrefs.SetInt("device_ID", 4);
            PlayerPrefs.Save();
            PlayerPrefs.FilePath = prefsFile;
            Start();
            Assert.Equal("menu", Application.loadedLevelName);
            Assert.Equal(77, Settings.myGold);
            Assert.Equal(4, Settings.myLevel);
            Assert.Equal("PLAY", LanguageScript.get_string(10));
            Host.LoadLevelNow("loading");
            foreach (string manager in new[] { "GameSettings", "Language", "GameState", "Notification", "GooglePlayService", "GAv3", "CheckBonus" })
                Assert.Equal(1, Count(manager));
            Assert.Equal(77, Settings.myGold);
        }

        [Fact]
        public void FrenchMachinePicksFrench()
        {
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            Start();
            Assert.Equal("JOUER", LanguageScript.get_string(10));
            Assert.Equal("JOUER", TextOf("label_play"));
        }
    }
}
