/*
 * Drives the game's in-app purchase code end to end through the Play harness. It covers the store
 * catalogue and shown prices, purchases the store fails, receipts the validator rejects, the
 * reward each product grants, the timed bonus and a partner code redeemed over HTTP. Each test
 * builds a player, starts the game, sends UI commands with Do and then checks Settings, prefs,
 * visible text and logged lines.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using CompleteProject;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class ShopTests : Play
    {
        /// <summary>
        /// Looks up the component on the CheckBonus object at each access, so after Start or
        /// Restart it refers to the live instance.
        /// </summary>
        static Purchaser Purchaser { get { return Get<Purchaser>("CheckBonus"); } }

        [Fact]
        public void ShopShowsTheStorePricesAndEveryPurchaseIsAnsweredUnpaid()
        {
            Player();
            // Device ID and platform are written before Start so the started game already sees
            // them.
            ObscuredPrefs.SetInt("device_ID", 20);
            Application.platform = RuntimePlatform.IPhonePlayer;
            Start();
            // The catalogue must hold 8 distinct store-specific IDs, with remove_ads as the only
            // type checked here.
            Assert.Equal(8, Purchaser.m_StoreController.products.all.Select(p => p.definition.storeSpecificId).Distinct().Count());
            Assert.Equal(ProductType.NonConsumable, Purchaser.m_StoreController.products.WithID("remove_ads").definition.type);
            Do("Menu Move_shop");
            Assert.Equal("0.99 USD", TextOf("price_labels_0"));
            Assert.Equal("0.99 USD", TextOf("price_labels_6"));
            Do("Menu Show_menu", "Menu Move_mode", "Menu Show_arena");
            Assert.Equal("0.99 USD", TextOf("price_arena"));

            // Both purchase paths are used here: the arena button and a direct BuyConsumable call.
            // The 0.1 s wait lets the failure callbacks run before the checks, which then expect
            // no arena flag, no chests and no purchase_done.
            Do("panel_arena Pay_realMoney_arena", "CheckBonus BuyConsumable chest_40", "wait 0.1");
            Assert.True(Logged("OnPurchaseFailed: FAIL. Product: 'arena_pass'"));
            Assert.True(Logged("OnPurchaseFailed: FAIL. Product: 'chest_40'"));
            Assert.False(Settings.myArena);
            Assert.Equal(0, Settings.myNewChest);
            Assert.Equal(0, PlayerPrefs.GetInt("purchase_done"));
        }

        [Fact]
        public void AReportedPurchaseIsRefusedByTheValidator()
        {
            Player();
            Start();
            Product chest = Purchaser.m_StoreController.products.WithID("chest_2");
            // ProcessPurchase returns Complete even for a rejected receipt, so the store
            // transaction is closed while nothing is unlocked.
            Assert.Equal(PurchaseProcessingResult.Complete, Purchaser.ProcessPurchase(new PurchaseEventArgs(chest, "{\"Store\":\"GooglePlay\"}")));
            Assert.True(Logged("Invalid receipt, not unlocking content"));
            Assert.Equal(0, Settings.myNewChest);
            Assert.Equal(0, PlayerPrefs.GetInt("purchase_done"));
        }

        [Fact]
        public void BehindTheCheckEachProductGrantsItsReward()
        {
            Player();
            ObscuredPrefs.SetInt("device_ID", 20);
            Start();
            // Calls the non-public ValidPurchase through reflection, which skips receipt checking,
            // so each product's reward can be measured on its own.
            MethodInfo grant = typeof(Purchaser).GetMethod("ValidPurchase", BindingFlags.Instance | BindingFlags.NonPublic);
            Action<string> buy = id => grant.Invoke(Purchaser, new object[] { new PurchaseEventArgs(Purchaser.m_StoreController.products.WithID(id), "test") });
            buy("chest_2"); buy("chest_7"); buy("chest_15"); buy("chest_40");
            // The four chest packs add up to 5 + 12 + 25 + 65 = 107.
            Assert.Equal(5 + 12 + 25 + 65, Settings.myNewChest);
            buy("bonus_7");
            Assert.True(CheckBonusScript.bonus);
            buy("bonus_30");
            // bonus_30 adds 14000 chests to the 107 already held, giving 14107.
            Assert.Equal(107 + 14000, Settings.myNewChest);
            // The arena panel is opened first so play_button_go exists and its activation by the
            // pass can be checked.
            Do("Menu Move_mode", "Menu Show_arena");
            buy("arena_pass");
            Assert.True(Settings.myArena);
            Assert.True(Active("play_button_go"));
            Assert.True(Logged("Analytics: Buy / Arena / Inapp / 0"));
            buy("remove_ads");
            Assert.Equal(1, PlayerPrefs.GetInt("purchase_done"));
        }

        [Fact]
        public void BonusLastsUntilItsEndDateAcrossARestartAndDoublesSales()
        {
            Player();
            Item(0, "weapon", 0, 2);
            Start();
            Assert.False(CheckBonusScript.bonus);
            Get<CheckBonusScript>("CheckBonus").Active_bonus("7", "bonus_7");
            Assert.True(CheckBonusScript.bonus);
            Do("Menu Move_inventory", "item_row(Clone) OnClick");
            // With the bonus active, the sale credits exactly the 40 shown in the price label.
            Assert.Equal("40", TextOf("price_gold"));
            Do("panel_inventory Sell");
            Assert.Equal(40, Settings.myGold);

            // The bonus survives a restart, so its state is read back from saved prefs.
            Restart();
            Assert.True(CheckBonusScript.bonus);
            // Moves bonus_end one second into the past in round-trip invariant format and saves
            // it, so the next restart sees the bonus as expired.
            ObscuredPrefs.SetString("bonus_end", DateTime.UtcNow.AddSeconds(-1).ToString("o", CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
            Restart();
            Assert.False(CheckBonusScript.bonus);
        }

        [Fact]
        public void PartnerCodeGivesFiveChestsOnceThenWelcomesAndSaysErrorWhenUnreachable()
        {
            // Port 0 lets the OS choose a free port, and the proxy URL is built from the port
            // actually bound.
            TcpListener service = PartnerService.Start(0);
            string proxy = "http://127.0.0.1:" + ((IPEndPoint)service.LocalEndpoint).Port;
            try
            {
                // HTTP_PROXY sends the game's requests to the local service.
                Environment.SetEnvironmentVariable("HTTP_PROXY", proxy);
                Player();
                Start();
                Do("Menu Show_panel_settings", "panel_settings ShowPanelLanvitor", "type username GAME42", "panel_settings CheckUsername", "wait 0.1");
                Assert.Equal("You receive 5 chests.", TextOf("loadingUpdateIro"));
                Assert.Equal(5, Settings.myNewChest);
                Assert.Equal("GAME42", PlayerPrefs.GetString("userIro"));
                // A second check of the same code says Welcome and leaves the chest count at 5, so
                // the reward is given once.
                Do("panel_settings CheckUsername", "wait 0.1");
                Assert.Equal("Welcome", TextOf("loadingUpdateIro"));
                Assert.Equal(5, Settings.myNewChest);
                // With the listener stopped, the next check cannot connect and must show "Error.".
                service.Stop();
                Do("panel_settings CheckUsername", "wait 0.1");
                Assert.Equal("Error.", TextOf("loadingUpdateIro"));
            }
            finally
            {
                // Runs even when an assert fails, and clears the proxy so later tests are not
                // routed to the dead port.
                service.Stop();
                Environment.SetEnvironmentVariable("HTTP_PROXY", null);
            }
        }
    }
}
