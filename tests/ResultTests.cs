/*
 * Plays matches and drives the menu to check what a result changes: experience, levels, gold,
 * chests, rating, arena runs, saved statistics and achievement reports. Assertions read
 * GameSettingsScript fields through Settings, UI labels through TextOf, and services through log
 * lines that Lines counts. Counting lines is what proves that an ad, an achievement or a reward
 * happened only once. The preferences are written before Start so the first scene load reads them.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Shares Play's setup: fresh engine, preferences file per test, and an error check in the log
    /// on Dispose.
    /// </summary>
    public class ResultTests : Play
    {
        /// <summary>
        /// Counting log lines, not only testing whether one exists, is what proves that an
        /// achievement or ad happened exactly once.
        /// </summary>
        static int Lines(string part) { return Host.Log.Count(l => l.Contains(part)); }

        /// <summary>Plays a match of that mode against the bot to its end, won or lost, and back to the menu.</summary>
        void Match(string mode, bool win)
        {
            // Three points end a Duel or Ranked match, which both play to 3. ID "1" scores for the
            // player and "9" for the bot, and 4.1 s is enough to get back to the menu.
            Do("Menu PlayOnline" + mode, "wait 6");
            ScoreScript score = Get<ScoreScript>("score");
            for (int i = 0; i < 3; i++) score.Player_score(win ? "1" : "9");
            Do("wait 4.1");
            Assert.Equal("menu", Application.loadedLevelName);
        }

        [Fact]
        public void WinAddsExperienceLevelsUpPaysGoldCountsTheQuestsShowsAnAdOnce()
        {
            Player();
            Start();
            // One duel win gives 100 experience. After the counting animation this makes level 2
            // and pays 150 gold. The interstitial ad is logged once.
            Match("Duel", true);
            Assert.True(Active("victoryGO"));
            Assert.Equal("100", TextOf("totalExperienceUI"));
            Do("wait 2");
            Assert.Equal("2", TextOf("levelUI"));
            Assert.Equal(2, Settings.myLevel);
            Assert.Equal("LEVEL UP !", TextOf("title"));
            Assert.Equal("150", TextOf("gold_text"));
            Assert.Equal(150, Settings.myGold);
            Assert.Equal(1, Settings.myWinGame);
            Assert.Equal(1, Settings.myPlayGame);
            Assert.Equal(1, Settings.myAllGames);
            Assert.Equal(1, Lines("Ad: interstitial shown"));
            Assert.False(Active("continue_go"));
            // Continuing shows the leftover experience as 50/100. Showing the title afterwards
            // changes no win, experience or gold totals.
            Do("panel_game_stats ContinueAddExp", "wait 2");
            Assert.True(Active("continue_go"));
            Assert.Equal("50/100", TextOf("txt_exp"));

            Do("panel_game_stats ShowTitle", "wait 2");
            Assert.Equal(1, Settings.myWinGame);
            Assert.Equal(50, Settings.myCurrExp);
            Assert.Equal(150, Settings.myGold);
        }

        [Fact]
        public void RankedWinRaisesRatingRankedWinsAndTheArenaRun()
        {
            Player();
            // With an arena run active at 4 wins and 2 ranked wins, a ranked win brings the rating
            // to 1523, ranked wins to 3 and arena wins to 5. It also reports the arena-win
            // achievement once.
            ObscuredPrefs.SetInt("countRankedWin", 2);
            ObscuredPrefs.SetBool("device_ar", true);
            ObscuredPrefs.SetInt("device_wa", 4);
            Start();
            Match("Ranked", true);
            Assert.Equal("+3", TextOf("bonusRating"));
            Assert.Equal(Color.green, Get<Text>("bonusRating").color);
            Assert.Equal(1523, Settings.myRating);
            Assert.Equal(3, Settings.myRankedWin);
            Assert.Equal(5, Settings.myWinArena);
            Assert.Equal(1, Lines("ACHIEVEMENT_ID_ARENA_WIN"));
            Do("Menu game_stats_to_lobby");
            Assert.Equal("5/10", TextOf("ui_victory"));
        }

        [Fact]
        public void RankedDefeatLowersRatingResetsRankedWinsAndCountsAnArenaDefeatWithoutAdAfterAPurchase()
        {
            Player();
            // "purchase_done" turns off the interstitial. A ranked loss takes 30 rating (1470),
            // resets the ranked streak and counts an arena defeat. The experience still takes the
            // player to level 2.
            PlayerPrefs.SetInt("purchase_done", 1);
            ObscuredPrefs.SetInt("countRankedWin", 2);
            Start();
            Match("Ranked", false);
            Assert.True(Active("defeatGO"));
            Assert.Equal("-30", TextOf("bonusRating"));
            Assert.Equal(Color.red, Get<Text>("bonusRating").color);
            Assert.Equal(1470, Settings.myRating);
            Assert.Equal(0, Settings.myRankedWin);
            Assert.Equal(1, Settings.myDefeatArena);
            Assert.Equal(0, Lines("ACHIEVEMENT_ID_ARENA_WIN"));
            Assert.Equal(1, Settings.myPlayGame);
            Assert.Equal(0, Settings.myWinGame);
            Assert.Equal(0, Lines("Ad: interstitial shown"));
            Do("wait 2");
            Assert.Equal(2, Settings.myLevel);
        }

        [Fact]
        public void FifthLevelGivesAChestInsteadOfGold()
        {
            Player();
            // Starting from "device_ID" 4, the experience from a defeat_ffa result reaches level
            // 5. Level 5 pays a chest and no gold.
            ObscuredPrefs.SetInt("device_ID", 4);
            ObscuredPrefs.SetInt("device_prop", 150);
            Start();
            Assert.False(Active("panel_game_stats"));
            GameStateScript.curr_state = GameStateScript.state.defeat_ffa;
            Do("Menu Show_game_stats", "wait 2");
            Assert.True(Active("go_chest"));
            Assert.Equal("Chest earned !", TextOf("banners_text"));
            Assert.Equal(1, Settings.myChest);
            Assert.Equal(0, Settings.myGold);
        }

        [Fact]
        public void SettingsAreSavedAndReadBackAfterARestartWithTheirCaps()
        {
            Player();
            Start();
            // All raised counters are saved and read back after a restart. Quest counters come
            // back capped: 5 wins become 3, 50 kills 25 and 12 games 10. The overall totals keep
            // 12 games and 5 wins. 400 experience gives level 4 with 100 left.
            Settings.myGold = 12;
            for (int i = 0; i < 5; i++) { Settings.myWinGame++; Settings.myPlayersKill += 10; }
            for (int i = 0; i < 12; i++) Settings.myPlayGame++;
            Settings.addExperience(400);
            Settings.myGameTime = 90;
            PlayerPrefs.Save();
            Restart();
            Assert.Equal(12, Settings.myGold);
            Assert.Equal(3, Settings.myWinGame);
            Assert.Equal(25, Settings.myPlayersKill);
            Assert.Equal(10, Settings.myPlayGame);
            Assert.Equal(12, Settings.myAllGames);
            Assert.Equal(5, Settings.getWin());
            Assert.Equal(4, Settings.myLevel);
            Assert.Equal(100, Settings.myCurrExp);
            Assert.Equal(90, Settings.myGameTime);
        }

        [Fact]
        public void LevelAchievementsAndTheArenaWinAreReportedOnce()
        {
            Player();
            ObscuredPrefs.SetInt("device_ID", 9);
            Start();
            // From level 9, 450 experience reaches level 10 and reports that achievement once.
            Settings.addExperience(450);
            Assert.Equal(10, Settings.myLevel);
            Assert.Equal(1, Lines("ACHIEVEMENT_ID_LEVEL_10"));
            // Levels are forced to just below 20 and 30 so one grant crosses each. After level 30,
            // a further 10 experience leaves the current experience at 0.
            Settings.myLevel = 19;
            Settings.addExperience(960);
            Settings.myLevel = 29;
            Settings.addExperience(1450);
            Settings.addExperience(10);
            Assert.Equal(0, Settings.myCurrExp);
            Assert.Equal(1, Lines("ACHIEVEMENT_ID_LEVEL_20"));
            Assert.Equal(1, Lines("ACHIEVEMENT_ID_LEVEL_30"));
            // Granting the arena win twice still reports it only once.
            GooglePlayServiceScript.valid_achievement(GooglePlayServiceScript.achievements.arena_win);
            GooglePlayServiceScript.valid_achievement(GooglePlayServiceScript.achievements.arena_win);
            Assert.Equal(1, Lines("ACHIEVEMENT_ID_ARENA_WIN"));
        }

        [Fact]
        public void ArenaEntryCosts150GoldAndAFinishedRunPaysItsRewards()
        {
            Player();
            // With 149 gold the 150 entry is refused and the participate button stays. At 200
            // gold, paying leaves 50, opens the run and shows the 0/10 and 0/3 counters.
            ObscuredPrefs.SetInt("device_PO", 149);
            ObscuredPrefs.SetInt("device_ID", 20);
            Start();
            Do("Menu Move_mode", "Menu Show_arena", "panel_arena Pay_arena");
            Assert.False(Settings.myArena);
            Assert.True(Active("participate_button_go"));
            Settings.myGold = 200;
            Do("panel_arena Pay_arena");
            Assert.True(Settings.myArena);
            Assert.Equal(50, Settings.myGold);
            Assert.True(Active("play_button_go"));
            Assert.Equal("0/10", TextOf("ui_victory"));
            Assert.Equal("0/3", TextOf("ui_defeat"));

            // A run at its limits, 9 wins and 3 defeats, pays out on the next visit: +500 gold, so
            // 50 + 500 = 550, and 2 chests. The run then closes and the counter goes back to 0/10.
            Settings.myWinArena = 9;
            Settings.myDefeatArena = 3;
            Get<CheckBonusScript>("CheckBonus").Active_bonus("7", "bonus_7");
            Do("Menu Show_menu", "Menu Move_mode", "Menu Show_arena");
            Assert.True(Active("rewards_go"));
            Assert.Equal("+500", TextOf("ui_gold"));
            Assert.Equal("+2", TextOf("ui_chest"));
            Assert.Equal(550, Settings.myGold);
            Assert.Equal(2, Settings.myChest);
            Assert.False(Settings.myArena);
            Assert.Equal("0/10", TextOf("ui_victory"));
            Assert.Equal("200", TextOf("all_gold_5"));
        }

        [Fact]
        public void RankedLadderShowsTheTierPromotesOncePaysRewardsOncePerDay()
        {
            Player();
            // Rating 1650 falls in the rock tier. On the first visit the promotion is shown once,
            // the score is reported to Social and the daily reward brings gold to 15.
            ObscuredPrefs.SetInt("ratingRanked", 1650);
            ObscuredPrefs.SetInt("countRankedWin", 3);
            Start();
            Do("Menu Show_arena");
            Assert.True(Active("promotedGo"));
            Assert.Equal("cup_rock", Get<Image>("cup_image").sprite.name);
            Assert.Equal("rock", Settings.myCup);
            Assert.Equal(Color.yellow, Get<Image>("backgroundCup_1").color);
            Assert.True(Active("allRewards_1"));
            Assert.Equal("3", TextOf("UIWins"));
            Assert.Equal(3, Get<Slider>("allSlider_1").value);
            Assert.Equal(15, Settings.myGold);
            Assert.Equal("+10", TextOf("UINbrReward"));
            Assert.True(Logged("Social: score 1650"));
            Do("ranked ShowLeaderBoard");
            Assert.True(Logged("Social: leaderboard shown"));

            // Reloading the menu shows no promotion again and pays nothing more. Setting
            // "day_reward" to 1 lets the reward pay once more, which brings gold to 30.
            Host.LoadLevelNow("menu");
            Do("Menu Show_arena");
            Assert.False(Active("promotedGo"));
            Assert.Equal(15, Settings.myGold);
            PlayerPrefs.SetInt("day_reward", 1);
            Host.LoadLevelNow("menu");
            Do("Menu Show_arena");
            Assert.Equal(30, Settings.myGold);
        }

        [Fact]
        public void SettingsPanelShowsStatisticsRemembersSoundAndOpensLinks()
        {
            Player();
            // 3725 seconds is 1 h 2 min 5 s. Once hours are shown the seconds are dropped, while
            // 59 s alone prints as "59sec" and 0 prints as an empty string.
            PlayerPrefs.SetInt("allGamesPlayed", 12);
            PlayerPrefs.SetInt("countArrow", 40);
            ObscuredPrefs.SetFloat("gameTime", 3725);
            Start();
            Do("Menu Show_panel_settings");
            Assert.Equal(new[] { "12", "1h 2min ", "40" }, new[] { TextOf("gamePlayed"), TextOf("gameTime"), TextOf("projectiles") });
            PanelSettingsScript panel = Get<PanelSettingsScript>("panel_settings");
            Assert.Equal("59sec", panel.FormatTime(59));
            Assert.Equal("", panel.FormatTime(0));
            // Mute pauses the AudioListener and survives a menu reload. Unmuting stores
            // "sound_value" as 1.
            Do("panel_settings Mute_Unmute_sounds");
            Assert.True(AudioListener.pause);
            Assert.Equal("icon_alerte", Get<Image>("sound_image").sprite.name);
            Host.LoadLevelNow("menu");
            Do("Menu Show_panel_settings");
            Assert.True(AudioListener.pause);
            Do("panel_settings Mute_Unmute_sounds");
            Assert.Equal(1, PlayerPrefs.GetInt("sound_value"));
            Do("panel_settings Rate", "panel_settings FacebookButton");
            Assert.True(Logged("OpenURL market://details?id="));
            Assert.True(Logged("Analytics: Rate / Settings / Rate_s / 1"));
            Assert.True(Logged("OpenURL https://www.facebook.com/"));
        }

        [Fact]
        public void RatePanelLaterRateAndNo()
        {
            Player();
            Start();
            // The panel is opened by hand because no win count triggers it here. Later leaves
            // "no_rate" at 0, while Rate or No sets it to 1.
            Find("Menu").GetComponent<MenuScript>().panel_rate.SetActive(true);
            Do("panel_rate Later");
            Assert.False(Active("panel_rate"));
            Assert.Equal(0, PlayerPrefs.GetInt("no_rate"));
            Assert.True(Logged("Analytics: Rate / Panel / Later / 1"));
            Do("panel_rate Rate");
            Assert.Equal(1, PlayerPrefs.GetInt("no_rate"));
            Assert.True(Logged("Analytics: Rate / Panel / Rate_5 / 1"));
            PlayerPrefs.SetInt("no_rate", 0);
            // With "Propos_rate10" set, Rate logs the Rate_10 event instead of Rate_5.
            PlayerPrefs.SetInt("Propos_rate10", 1);
            Do("panel_rate Rate", "panel_rate No");
            Assert.True(Logged("Analytics: Rate / Panel / Rate_10 / 1"));
            Assert.True(Logged("Analytics: Rate / Panel / No / 1"));
            Assert.Equal(1, PlayerPrefs.GetInt("no_rate"));
        }

        [Fact]
        public void PromoCodeGivesTwoChestsOnceAndThePromoPageAddsNothing()
        {
            Player();
            Start();
            // A valid code gives 2 chests and logs an analytics event. A second different code and
            // an unknown code add nothing, so the total stays at 2.
            Do("Menu Show_panel_settings", "type field_promo skullfk", "promo Valid_code", "wait 0.5");
            Assert.Equal(2, Settings.myChest);
            Assert.True(Logged("Analytics: Twitter / @partner_delta"));
            Do("type field_promo antofk", "promo Valid_code", "wait 0.5", "type field_promo nothing", "promo Valid_code", "wait 0.5");
            Assert.Equal(2, Settings.myChest);
        }
    }
}
