/*
 * Runs the menu scene as a player would: it seeds preferences, loads, taps handlers with "Menu X"
 * style commands and reads panels and labels back. The tests cover panel and camera navigation,
 * the lock before the first tutorial, when the rate prompt appears, lobby labels driven by
 * Settings fields, quest collection, the inventory's equip and sell flow, the level gate on the
 * arena, the guided menu tour, localisation and menu sounds. Player() is left out only where a
 * fresh profile is the point.
 */
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Position = CameraMenuScript.position;

namespace Tests
{
    /// <summary>
    /// The Play base class builds a fresh engine and preferences file for each test and checks the
    /// log on Dispose.
    /// </summary>
    public class MenuTests : Play
    {

        [Fact]
        public void EveryMenuHandlerShowsItsPanelAndMovesTheCamera()
        {
            Player();
            Start();
            (string tap, string panel, Position position)[] steps = {
                ("Move_inventory", "panel_inventory", Position.game_stats), ("Show_menu", "panel_lobby", Position.lobby),
                ("Move_shop", "panel_shop", Position.buy_chest), ("Move_open", "panel_open_chest", Position.open_chest),
                ("Show_menu", "panel_lobby", Position.lobby), ("Move_mode", "panel_mode", Position.lobby),
                ("Move_duel", "panel_duel", Position.lobby), ("Move_mode", "panel_mode", Position.lobby),
                ("Move_friends", "panel_friends", Position.lobby), ("Move_mode", "panel_mode", Position.lobby),
                ("Show_arena", "panel_arena", Position.lobby), ("Show_menu", "panel_lobby", Position.lobby),
                ("Show_game_stats", "panel_game_stats", Position.game_stats) };
            // curr_position changes at once with each tap, while the camera's transform moves over
            // time. For that reason each step checks only the enum, and the two-second wait
            // further down checks the actual position.
            CameraMenuScript camera = Get<CameraMenuScript>("Camera");
            foreach (var step in steps)
            {
                Do("Menu " + step.tap);
                Assert.True(Active(step.panel), step.tap);
                Assert.Equal(step.position, camera.curr_position);
            }
            // The last step shows game stats, which leaves the lobby panel hidden.
            Assert.False(Active("panel_lobby"));
            Do("wait 2");
            Assert.True(Vector3.Distance(camera.transform.position, camera.all_positions[(int)Position.game_stats].position) < 0.1f);

            // Escape opens the leave panel. Leave_application ends with Host.QuitCalled set, not a
            // real exit.
            Do("key Escape");
            Assert.True(Active("panel_leave"));
            Do("Menu Hide_panel_leave", "Menu Show_panel_settings");
            Assert.False(Active("panel_leave"));
            Assert.True(Active("panel_settings"));
            Do("Menu Hide_panel_settings", "Menu Leave_application");
            Assert.False(Active("panel_settings"));
            Assert.True(Host.QuitCalled);
        }

        [Fact]
        public void ModesStayLockedUntilTheFirstTutorial()
        {
            // With no Player() call, the first tutorial flag is unset, so Move_mode sends the
            // player to character creation instead.
            Start();
            Do("Menu Move_mode");
            Assert.False(Active("panel_mode"));
            Assert.True(Active("panel_create"));
        }

        [Theory]
        [InlineData(5, 0, true)]
        [InlineData(6, 0, false)]
        [InlineData(15, 0, true)]
        [InlineData(15, 1, false)]
        [InlineData(30, 0, true)]
        public void RatingPanelIsOfferedAtExactly5_15And30Wins(int wins, int noRate, bool offered)
        {
            // The prompt only appears at exactly 5, 15 or 30 wins and only when "no_rate" is 0. So
            // 6 wins shows nothing, and 15 wins with no_rate 1 shows nothing. The lobby is shown
            // either way.
            Player();
            ObscuredPrefs.SetInt("countWin", wins);
            PlayerPrefs.SetInt("no_rate", noRate);
            Start();
            Do("Menu Show_game_stats", "Menu game_stats_to_lobby");
            Assert.Equal(offered, Active("panel_rate"));
            Assert.True(Active("panel_lobby"));
        }

        [Fact]
        public void RankedGameReturnsToTheArenaPanel()
        {
            Player();
            Start();
            // After a ranked game the way back leads to the arena panel, and the rate prompt is
            // never checked there.
            GameStateScript.curr_game = GameStateScript.game.ranked;
            Do("Menu Show_game_stats", "Menu game_stats_to_lobby");
            Assert.True(Active("panel_arena"));
            Assert.False(Active("panel_game_stats"));
            Assert.False(Active("panel_rate"));
        }

        [Fact]
        public void LobbyLabelsFollowLevelQuestsItemsGoldAndChests()
        {
            Player();
            // With "device_ID" 7 the label reads "Level 7". The other two values complete two
            // quests, so "ui_valid_quest" shows 2.
            ObscuredPrefs.SetInt("device_ID", 7);
            ObscuredPrefs.SetInt("device_wgq", 3);
            ObscuredPrefs.SetInt("device_pkq", 25);
            Item(0, "weapon", 1, 2, str: 5, agi: 3, quick: 2);
            ObscuredPrefs.SetInt("weapon_pos", 0);
            Start();
            Assert.Equal("Level 7", TextOf("level"));
            Assert.Equal("2", TextOf("ui_valid_quest"));
            // The weapon in slot 0 has str 5, agi 3 and quick 2, and the three labels are expected
            // to show 30, 53 and 2.
            Assert.Equal(new[] { "30", "53", "2" }, new[] { TextOf("ui_accuracy"), TextOf("ui_fire_rate"), TextOf("ui_mobility") });
            Assert.Equal("Increase the speed projectile by 30%", TextOf("ui_BIG_accuracy"));
            Assert.Equal("PLAY", TextOf("label_play"));
            // Ten played games completes the third quest. Clearing all three counters hides the
            // quest marker.
            Settings.myPlayGame = 10;
            Assert.Equal("3", TextOf("ui_valid_quest"));
            Settings.myWinGame = 0;
            Settings.myPlayersKill = 0;
            Settings.myPlayGame = 0;
            Assert.False(Active("go_ui_quest"));

            // The chest label adds new and unopened chests: 2 + 1 shows as 3.
            Settings.myGold = 40;
            Settings.myNewChest = 2;
            Settings.myChest = 1;
            Assert.Equal("40", TextOf("gold"));
            Assert.Equal("3", TextOf("chest"));
        }

        [Fact]
        public void QuestsShowProgressAndPayGoldOnce()
        {
            Player();
            ObscuredPrefs.SetInt("device_wgq", 3);
            ObscuredPrefs.SetInt("device_pkq", 25);
            ObscuredPrefs.SetInt("device_pgq", 9);
            Start();
            Do("Quests Show_panel");
            // The third quest at 9 of 10 is not done, so only the first two get a collect button.
            Assert.Equal(new[] { "3 / 3", "25 / 25", "9 / 10" }, new[] { TextOf("ui_quest_0"), TextOf("ui_quest_1"), TextOf("ui_quest_2") });
            Assert.True(Active("button_collect_0") && Active("button_collect_1"));
            Assert.False(Active("button_collect_2"));

            // Collecting pays 10 gold and sets that quest back to 0 / 3.
            Do("Quests Collect_3wins");
            Assert.Equal(10, Settings.myGold);
            Assert.Equal("0 / 3", TextOf("ui_quest_0"));
            Assert.False(Active("button_collect_0"));

            // With bonus 7 active, the kill quest pays 20, bringing gold from 10 to 30. It also
            // clears the kill count.
            Get<CheckBonusScript>("CheckBonus").Active_bonus("7", "bonus_7");
            Do("Quests Collect_25kills");
            Assert.Equal(30, Settings.myGold);
            Assert.Equal("20", TextOf("value_gold_1"));
            Assert.Equal(0, Settings.myPlayersKill);
        }

        [Fact]
        public void InventoryListsSellsAndEquipsItems()
        {
            Player();
            // Slot 2 is of type "sold", so only 3 of the 4 saved slots get a row.
            Item(0, "weapon", 1, 2, str: 3);
            Item(1, "helmet", 4, 1, agi: 2);
            Item(2, "sold", 0, 1);
            Item(3, "torse", 2, 3, quick: 4);
            Start();
            Do("Menu Move_inventory");
            Assert.Equal(3, Count("item_row(Clone)"));

            Do("item_row(Clone)#1 OnClick");
            Assert.True(Active("OpenStatsGO"));
            Assert.Equal(LanguageScript.get_string(50), TextOf("nameUI"));
            Assert.Equal("+3 Damage", TextOf("stats"));
            Assert.Equal("20", TextOf("price_gold"));
            Assert.True(Active("button_equip"));
            // Equipping weapon id 1 stores the slingshot and its ammo, shows its model and icon,
            // and turns the equipped row green. A level-2 item fills two of its three stars.
            Do("panel_inventory Equip");
            Assert.Equal("slingshot", ObscuredPrefs.GetString("device_wea"));
            Assert.Equal("ammo_slingshot", ObscuredPrefs.GetString("device_arr"));
            Assert.True(Active("slingshot"));
            Assert.Equal("icon_slingshot", Get<Image>("icon_weaponUI").sprite.name);
            Assert.Equal(new[] { "star_full", "star_full", "star_empty" }, Enumerable.Range(6, 3).Select(i => Get<Image>("all_stars_equiped_" + i).sprite.name));
            Assert.Equal(Color.green, Host.ActiveObjects().First(g => g.name == "item_row(Clone)").GetComponent<ItemInventoryScript>().background.color);

            Do("item_row(Clone)#2 OnClick", "panel_inventory Equip");
            Assert.Equal(4, ObscuredPrefs.GetInt("id_helmet"));
            Assert.True(Get<StuffManagerScript>("cube_menu").helmets[4].activeSelf);
            Do("item_row(Clone)#3 OnClick", "panel_inventory Equip");
            Assert.Equal(2, ObscuredPrefs.GetInt("id_faceStuff"));
            Assert.True(Get<StuffManagerScript>("cube_menu").faceStuff[2].activeSelf);
            // The star total adds the levels of the equipped items: 2 + 1 + 3 = 6.
            Assert.Equal("6", TextOf("starLevelUI"));

            // Stats opened from an equipped slot have no sell button.
            Do("panel_inventory Show_stuff helmet");
            Assert.True(Active("OpenStatsGO"));
            Assert.False(Active("button_sell"));
            Assert.Equal("+2 Life", TextOf("stats"));

            // A level-3 weapon sells for 30 and its slot is marked "sold". With slots 2 and 4 now
            // sold, the four rows drop back to 3.
            Item(4, "weapon", 0, 3);
            Do("Menu Show_menu", "Menu Move_inventory", "item_row(Clone)#4 OnClick", "panel_inventory Sell");
            Assert.Equal(30, Settings.myGold);
            Assert.Equal("sold", ObscuredPrefs.GetString("type_4"));
            Assert.Equal(3, Count("item_row(Clone)"));
            Assert.Equal("+30", TextOf("textSellItem"));
        }

        [Theory]
        [InlineData(19, false)]
        [InlineData(20, true)]
        public void ArenaModeOpensFromLevel20(int level, bool open)
        {
            Player();
            // Level 19 shows the lock and level 20 opens the arena. The "Level 20" label stays the
            // same in both cases.
            ObscuredPrefs.SetInt("device_ID", level);
            Start();
            Do("Menu Move_mode");
            Assert.Equal(open, Active("arenaAvailable"));
            Assert.Equal(!open, Active("arenaLock"));
            Assert.Equal("Level 20", TextOf("arenaText"));
        }

        [Fact]
        public void MenuTourGuidesOneButtonAtATimeAndIsRecordedFinished()
        {
            // The tour profile starts with 150 gold and no chest, and only button 0 can be tapped.
            Player(tour: true);
            Start();
            MenuTutorialScript tour = Get<MenuTutorialScript>("Tutorial");
            Assert.Equal(150, Settings.myGold);
            Assert.Equal(0, Settings.myChest);
            Assert.True(Active("panel_tutorial"));
            Assert.Equal(LanguageScript.get_string(122), TextOf("text_kub"));
            Assert.Equal(new[] { 0 }, Enumerable.Range(0, 14).Where(i => tour.all_button[i].enabled));

            // Each Next_step moves the arrow to the next button's transform and enables only that
            // button. Eight steps in total reach touch_item.
            Do("Tutorial Next_step");
            Assert.Equal(MenuTutorialScript.steps.button_chests_100, tour.curr_step);
            Assert.Equal(tour.all_trans[1].position, tour.arrow.position);
            Assert.Equal(new[] { 1 }, Enumerable.Range(0, 14).Where(i => tour.all_button[i].enabled));
            for (int i = 0; i < 7; i++) Do("Tutorial Next_step");
            Assert.Equal(MenuTutorialScript.steps.touch_item, tour.curr_step);

            Item(0, "weapon", 0, 1);
            // Opening the inventory and tapping the item twice moves the tour on to equip_item.
            Do("Menu Move_inventory", "item_row(Clone) OnClick", "item_row(Clone) OnClick");
            Assert.Equal(MenuTutorialScript.steps.equip_item, tour.curr_step);
            for (int i = 0; i < 4; i++) Do("Tutorial Next_step");
            Assert.Equal(MenuTutorialScript.steps.explain_mode, tour.curr_step);
            // The tour counts as done once explain_mode is reached, before the last step. The last
            // step hides the arrow and enables every button again.
            Assert.Equal(1, PlayerPrefs.GetInt("tutorial_kub"));
            Do("Tutorial Next_step");
            Assert.False(tour.arrow.gameObject.activeSelf);
            Assert.True(tour.all_button.All(b => b.enabled));
        }

        [Fact]
        public void LanguageFromAnXmlAssetAndDotsPastTheLastIndex()
        {
            // A German UI culture picks German strings. An index past the last string returns
            // "...".
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Start();
            Assert.Equal("SPIELEN", TextOf("label_play"));
            Assert.Equal("...", LanguageScript.get_string(197));
        }

        [Fact]
        public void FrameRateLabelAndMenuSounds()
        {
            Start();
            // At 60 FPS the label shows two decimals and is green. Each menu sound logs its clip
            // index and volume.
            Assert.Equal("60.00 FPS", TextOf("fps"));
            Assert.Equal(Color.green, Get<Text>("fps").color);
            Do("MenuSounds Button", "MenuSounds Sell_stuff", "MenuSounds Back_button");
            Assert.True(Logged("Sound sounds_0 at volume 0.2"));
            Assert.True(Logged("Sound sounds_3 at volume 0.6"));
            Assert.True(Logged("Sound sounds_5 at volume 0.3"));
        }
    }
}
