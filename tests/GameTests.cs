/*
 * Plays whole matches through the same typed commands a player would use, then checks scene names,
 * spawned components, score rows and state flags. Most tests go through BotGame, which seeds the
 * profile, loads the menu, picks an online mode and waits until the waiting room gives up and
 * starts a match against the bot. Some steps skip input and call RPCs or ScoreScript.Player_score
 * directly, so a result does not hang on aim or timing. The Me, Bot and Rows helpers query the
 * active objects again on every read, so they always show the current frame. Preferences are
 * written before the scenes load.
 */
using System.Linq;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test gets a fresh engine and preferences file from the Play constructor, and
    /// Play.Dispose fails the test if any line in the log starts with "Error:".
    /// </summary>
    public class GameTests : Play
    {
        /// <summary>From the menu to a match against the bot, as a player gets there.</summary>
        void BotGame(string mode)
        {
            // The named, tutored profile has to exist before Start, or Move_mode opens the create
            // panel instead of the modes (see MenuTests).
            Player();
            Start();
            Do("Menu PlayOnline" + mode);
            // The first check proves the tap reached the waiting room. The six-second wait then
            // proves that the match starts on its own when nobody joins.
            Assert.Equal("waiting", Application.loadedLevelName);
            Do("wait 6");
            Assert.Equal("game", Application.loadedLevelName);
        }

        /// <summary>
        /// First throws when no PlayerController matches, so Me and Bot can only be read after the
        /// game scene is loaded.
        /// </summary>
        static PlayerController Me { get { return Host.ActiveObjects().Select(g => g.GetComponent<PlayerController>()).First(p => p != null && !p.bot); } }
        static PlayerController Bot { get { return Host.ActiveObjects().Select(g => g.GetComponent<PlayerController>()).First(p => p != null && p.bot); } }
        /// <summary>
        /// Ordering by the negated local y puts the highest row first. Each entry is
        /// "pseudo:score", so after one kill by the player the first entry is the player's pseudo
        /// followed by ":1".
        /// </summary>
        static string[] Rows { get { return Host.ActiveObjects().Where(g => g.name == "score_row(Clone)").Select(g => g.GetComponent<PlayerScoreUIScript>()).OrderBy(r => r.transform.localPosition.y * -1).Select(r => r.pseudo + ":" + r.GetScore()).ToArray(); } }

        [Fact]
        public void DuelFindsNobodyAndStartsAgainstTheBot()
        {
            // These values are read when the player spawns, so they must be set before BotGame.
            // The checks below expect face 2 and material "cubeColor_1".
            PlayerPrefs.SetInt("pos_faces", 2);
            PlayerPrefs.SetInt("pos_cube_color", 1);
            BotGame("Duel");
            CharacterCustomizeScript look = Me.GetComponentInChildren<CharacterCustomizeScript>();
            Assert.True(look.faces[2].activeSelf);
            Assert.Equal("cubeColor_1", look.cubeMeshRenderer.material.name);
            Assert.True(WaitingRoomScript.againstBot);
            Assert.True(Get<ScoreScript>("score").againstBot);
            // Exactly two controllers: the local player and the bot, and no second human.
            Assert.Equal(2, Host.ActiveObjects().Count(g => g.GetComponent<PlayerController>() != null));
            Assert.Equal("Alice", Me.transform.Find("pseudo").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(BotGeneratorScript.cubeName, Bot.transform.Find("pseudo").GetComponent<UnityEngine.UI.Text>().text);
            // The bot's ID is 9. Elsewhere Player_score("9") scores for the bot and
            // Player_score("1") scores for the player.
            Assert.Equal(9, Bot.GetID());
            Assert.True(Bot.GetComponent<BotScript>().enabled);
            Assert.True(Bot.GetComponent<WeaponManagerScript>().weapons.Single(w => w.activeSelf).name == BotGeneratorScript.weapon);
            Assert.True(Me.GetComponent<WeaponManagerScript>().weapons.Single(w => w.activeSelf).name == "bow");
            Assert.Equal(new[] { "Alice:0", BotGeneratorScript.cubeName + ":0" }, Rows);
            Assert.Equal("First to 3", TextOf("description_game"));
        }

        [Theory]
        [InlineData("Ranked")]
        [InlineData("Ffa")]
        public void RankedAndFreeForAllAlsoGetABot(string mode)
        {
            BotGame(mode);
            Assert.True(WaitingRoomScript.againstBot);
            // Free-for-all plays to 6 and Ranked to 3, the same as Duel.
            Assert.Equal(mode == "Ffa" ? "First to 6" : "First to 3", TextOf("description_game"));
        }

        [Fact]
        public void LeavingTheWaitingRoomReturnsToTheMenu()
        {
            Player();
            Start();
            // The half-second wait keeps the player in the waiting room, well before the six
            // seconds after which the bot match starts. Leaving must also disconnect Photon.
            Do("Menu PlayOnlineFfa", "wait 0.5", "Canvas Leave", "wait 0.1");
            Assert.Equal("menu", Application.loadedLevelName);
            Assert.False(PhotonNetwork.connected);
        }

        [Fact]
        public void FriendsGameShowsANewKeyAndAnUnknownKeyReturnsToTheMenu()
        {
            Player();
            Start();
            Do("Menu PlayWithFriends", "wait 0.1");
            // A new key is six capital letters, and the leave button stays hidden until the
            // waiting room is reached.
            Assert.Matches(new Regex("^Key: [A-Z]{6}$"), TextOf("key_ui"));
            Assert.False(Active("leaveButton"));
            Do("wait 10");
            Assert.Equal("waiting", Application.loadedLevelName);

            // The lowercase "qwerty" is stored as "QWERTY". Since no game has that key, the join
            // returns to the menu instead of the waiting room.
            Do("Canvas Leave", "wait 0.1", "Menu Move_mode", "Menu Move_friends", "type field_game_key qwerty", "Menu JoinFriends", "wait 0.2");
            Assert.Equal("QWERTY", GameStateScript.game_key);
            Assert.Equal("menu", Application.loadedLevelName);
        }

        [Fact]
        public void PlayerMovesJumpsChargesAndShootsTheBotDead()
        {
            BotGame("Duel");
            PlayerController me = Me;
            // With the bot's script off, the bot stands still, so both shots below land and no
            // return fire changes the counts.
            Bot.GetComponent<BotScript>().enabled = false;
            float x = me.transform.position.x;
            // Half a second of full right drag must cover more than 2 units. The camera must match
            // the player's focus camera when both are rounded to one decimal place.
            Do("drag joystick_move 1 0", "wait 0.5", "release joystick_move");
            Assert.True(me.transform.position.x > x + 2);
            Assert.Equal(me.focusCamera.transform.position.x, Find("Camera").transform.position.x, 1);
            // An upward drag jumps the player higher than 1.5, and after one second the character
            // is back on the ground.
            Do("drag joystick_move 0 1", "wait 0.2", "release joystick_move");
            Assert.True(me.transform.position.y > 1.5f);
            Do("wait 1");
            Assert.True(me.GetComponent<CharacterController>().isGrounded);

            // After 0.3 s of holding fire, the charge bar is showing and has a value between 0.3
            // and 0.7.
            Do("drag joystick_fire 1 0", "wait 0.3");
            Assert.True(me.loadingBar.bar.activeSelf);
            Assert.InRange(me.loadingBar.value, 0.3f, 0.7f);
            // Releasing after 0.8 s of charge fires one projectile, which deals 25 to the bot.
            Do("wait 0.5", "release joystick_fire");
            Assert.Equal(1, Settings.countProjectiles);
            Do("wait 1");
            Assert.Equal("25", Bot.transform.Find("Canvas_healthbar/textDamage").GetComponent<UnityEngine.UI.Text>().text);
            // A second, shorter shot kills the bot. That counts one kill and moves the player's
            // row to the top with 1 point.
            Do("drag joystick_fire 1 0", "wait 0.3", "release joystick_fire", "wait 1");
            Assert.Equal("Dead", Bot.tag);
            Assert.Equal(1, Settings.countKill);
            Assert.Equal("Alice:1", Rows[0]);
            // A dead bot becomes "Invulnerable" within 3 s and is a normal "Player" again 3.5 s
            // later.
            Do("wait 3");
            Assert.Equal("Invulnerable", Bot.tag);
            Do("wait 3.5");
            Assert.Equal("Player", Bot.tag);
        }

        [Fact]
        public void ArmourReducesDamage()
        {
            // A torso item with quick 50 is put in slot 0 and equipped through "torse_pos", before
            // the match spawns the player.
            Item(0, "torse", 1, 1, quick: 50);
            ObscuredPrefs.SetInt("torse_pos", 0);
            BotGame("Duel");
            // The same 25 damage from ID 9 shows as 22 on the armoured player. On the bot, which
            // has no armour, it shows the full 25.
            Me.transform.Find("Canvas_healthbar").GetComponent<PhotonView>().RPC("ShowDamage", PhotonTargets.All, 25, 9);
            Assert.Equal("22", Me.transform.Find("Canvas_healthbar/textDamage").GetComponent<UnityEngine.UI.Text>().text);
            PhotonView remote = Bot.transform.Find("Canvas_healthbar").GetComponent<PhotonView>();
            remote.RPC("DefineLife", PhotonTargets.AllBuffered, 50, 0);
            remote.RPC("ShowDamage", PhotonTargets.All, 25, 1);
            Assert.Equal("25", Bot.transform.Find("Canvas_healthbar/textDamage").GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void WalkingOutOfTheArenaKillsAndTakesAPoint()
        {
            BotGame("Duel");
            Bot.GetComponent<BotScript>().enabled = false;
            // ArrowScore with ID 9 gives the bot a point, so the bot's row moves above the
            // player's.
            Me.GetComponent<PhotonView>().RPC("ArrowScore", PhotonTargets.All, 9);
            Assert.Equal(BotGeneratorScript.cubeName + ":1", Rows[0]);
            // Walking left for 2.5 s leaves the arena. The player dies and loses a point, going to
            // -1 while the bot keeps 1.
            Do("drag joystick_move -1 0", "wait 2.5");
            Assert.Equal("Dead", Me.tag);
            Assert.Equal(new[] { BotGeneratorScript.cubeName + ":1", "Alice:-1" }, Rows);
        }

        [Fact]
        public void BotWalksJumpsAndFiresBack()
        {
            BotGame("Duel");
            PlayerController bot = Bot;
            float highest = 0;
            // Runs 240 frames with the bot's script active and keeps its highest y, so a jump
            // still counts even if the bot has landed by the end.
            for (int i = 0; i < 240; i++) { Host.Frame(); highest = Mathf.Max(highest, bot.transform.position.y); }
            Assert.True(bot.transform.position.x < 4);
            Assert.True(highest > 1.5f);
            // Any damage text on the player means the bot hit back.
            Assert.NotEqual("", Me.transform.Find("Canvas_healthbar/textDamage").GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void BuffsDoWhatThePlayerControllerSays()
        {
            BotGame("Duel");
            Bot.GetComponent<BotScript>().enabled = false;
            PlayerController me = Me;
            // Each wait is just over the buff's span, so the check after it sees the buff gone:
            // wings after 10.1 s and huge size after 8.6 s.
            me.ReceiveBuff(0);
            Assert.True(me.wingsGo.activeSelf);
            Do("wait 10.1");
            Assert.False(me.wingsGo.activeSelf);
            me.ReceiveBuff(1);
            Assert.True(me.GetComponent<WeaponManagerScript>().HugeSize);
            Do("wait 8.6");
            Assert.False(me.GetComponent<WeaponManagerScript>().HugeSize);
            me.ReceiveBuff(2);
            // The shield takes the first GoDie: the shield is used up and the player is not tagged
            // "Dead".
            Assert.True(me.getShield());
            me.GoDie();
            Assert.False(me.getShield());
            Assert.NotEqual("Dead", me.tag);
            // The smash-cube effect turns on the fire particles, which stop within 7.1 s.
            me.GetComponent<PhotonView>().RPC("ReceiveSmashCube", PhotonTargets.All);
            Assert.True(me.transform.Find("fire_weapon").GetComponent<ParticleSystem>().isPlaying);
            Do("wait 7.1");
            Assert.False(me.transform.Find("fire_weapon").GetComponent<ParticleSystem>().isPlaying);
        }

        [Theory]
        [InlineData("Duel", 3, GameStateScript.state.win_1vs1)]
        [InlineData("Ranked", 3, GameStateScript.state.win_ranked)]
        [InlineData("Ffa", 6, GameStateScript.state.win_ffa_1)]
        public void MatchEndsAtItsScoreThenTheMenuShowsTheResult(string mode, int points, GameStateScript.state result)
        {
            BotGame(mode);
            Bot.GetComponent<BotScript>().enabled = false;
            ScoreScript score = Get<ScoreScript>("score");
            // Leaves the player one point short so that two bot points can go in before the match
            // ends. For "Ffa" that is 5 points, then bot 2, and the sixth point ends the match as
            // win_ffa_1.
            for (int i = 0; i < points - 1; i++) score.Player_score("1");
            Assert.False(score.isOver());
            score.Player_score("9");
            score.Player_score("9");
            Assert.Equal(new[] { "Alice:" + (points - 1), BotGeneratorScript.cubeName + ":2" }, Rows);
            score.Player_score("1");
            Assert.True(score.isOver());
            Assert.Equal(result, GameStateScript.curr_state);
            // About four seconds after the end, the menu loads with the game-stats panel open.
            Do("wait 4.1");
            Assert.Equal("menu", Application.loadedLevelName);
            Assert.True(Find("panel_game_stats").activeInHierarchy);
        }

        [Fact]
        public void BotWinningEndsInDefeatAndRowsFollowTheScore()
        {
            BotGame("Duel");
            Bot.GetComponent<BotScript>().enabled = false;
            ScoreScript score = Get<ScoreScript>("score");
            // One bot point is enough to put the bot's row on top, and three points lose the duel.
            score.Player_score("9");
            Assert.Equal(new[] { BotGeneratorScript.cubeName + ":1", "Alice:0" }, Rows);
            score.Player_score("9");
            score.Player_score("9");
            Assert.Equal(GameStateScript.state.defeat_1vs1, GameStateScript.curr_state);
        }

        /// <summary>
        /// A match of two players online, where each client spawns only its own player; the bot's
        /// matches never check the ping.
        /// </summary>
        [Fact]
        public void HighPingSlowsTheGameUntilItDropsAndTheLatencyIconLeaves()
        {
            Player();
            Start();
            // Loads the game scene directly instead of going through the waiting room, so no bot
            // is spawned.
            GameStateScript.curr_game = GameStateScript.game.duel;
            Application.LoadLevel("game");
            Do("wait 0.1");
            // At 300 ms the game slows to half speed and shows the latency icon. At 220 ms it
            // stays slowed, and it only returns to full speed once the ping is down at 100 ms.
            PhotonNetwork.simulatedPing = 300;
            Do("wait 0.3");
            Assert.Equal(0.5f, Time.timeScale);
            Assert.True(Active("icon_latency"));
            PhotonNetwork.simulatedPing = 220;
            Do("wait 0.3");
            Assert.Equal(0.5f, Time.timeScale);
            PhotonNetwork.simulatedPing = 100;
            Do("wait 0.3");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Active("icon_latency"));
            PhotonNetwork.simulatedPing = 300;
            // Leaving through the latency icon goes to the menu and sets the time scale back to 1.
            Do("wait 0.3", "icon_latency Leave", "wait 0.1");
            Assert.Equal("menu", Application.loadedLevelName);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
