/*
 * Walks a new player from name entry through the tutorial scene to the menu. An empty name must
 * show an error, and a valid one is saved before the tutorial loads. Joystick drags and timed
 * waits then push the tutorial through texts 117 to 121. At the end, tutorial_fk is set, the menu
 * shows the name and tour panel, and gold is 150.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialTests : Play
    {
        [Fact]
        public void NameCreationNeedsANameAndSendsANewPlayerThroughTheTutorialToTheMenuTour()
        {
            Start();
            // No name has been typed yet, so creation must be refused.
            Do("Menu AcceptCreate");
            Assert.True(Active("error_create"));
            Do("type field_pseudo Alice", "Menu AcceptCreate");
            // Gives the tutorial scene time to load before its text is read.
            Do("wait 0.1");
            Assert.Equal("Alice", PlayerPrefs.GetString("pseudo"));
            Assert.Equal("tutorial", Application.loadedLevelName);
            Assert.Equal(LanguageScript.get_string(117), TextOf("text"));

            // The drag lengths and waits are what the following check of text 118 depends on.
            Do("drag joystick_move 1 0", "wait 1.5", "drag joystick_move -1 0", "wait 2.5", "release joystick_move");
            Assert.Equal(LanguageScript.get_string(118), TextOf("text"));
            Do("drag joystick_move 0 1", "wait 0.2", "release joystick_move", "wait 1");

            // Holding fire for 0.4 s must show the bar while the stick is held.
            Do("drag joystick_fire 1 0", "wait 0.4");
            Assert.True(Active("bar"));
            Do("release joystick_fire", "wait 1");
            Assert.Equal(LanguageScript.get_string(119), TextOf("text"));
            // One score row must read 1 after the first shot.
            Assert.Equal("1", Host.ActiveObjects().First(g => g.name == "score_row(Clone)").transform.Find("score").GetComponent<UnityEngine.UI.Text>().text);
            Do("drag joystick_fire -1 0", "wait 0.4", "release joystick_fire", "wait 1");
            Assert.Equal(LanguageScript.get_string(120), TextOf("text"));
            // With no input, three seconds move the tutorial from text 120 to 121.
            Do("wait 3");
            Assert.Equal(LanguageScript.get_string(121), TextOf("text"));
            Assert.Equal(1, PlayerPrefs.GetInt("tutorial_fk"));
            // After 2.1 more seconds the menu scene must be loaded.
            Do("wait 2.1");

            Assert.Equal("menu", Application.loadedLevelName);
            Assert.Equal("Alice", TextOf("pseudo"));
            Assert.True(Active("panel_tutorial"));
            Assert.Equal(150, Settings.myGold);
            Do("Menu Move_mode");
            Assert.True(Active("panel_mode"));
        }
    }
}
