/*
 * Tests the exchange panel's withdraw and recharge sides and the hall's NFT reward, using the game
 * server that the ShooterServerTest base starts; each test first logs in as a new player. The
 * helpers wrap finding, typing and clicking: Click also waits until no MaskPanel is shown, Toast
 * reads the message panel's text or returns null, and Back returns to the top bar.
 * TakeTheNftReward and Back are reused as steps, so a test can get AMC by taking the reward and
 * withdrawing before it tries to recharge.
 */
using System;
using System.Linq;
using SHOOTER;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// SHOOTER's exchange (TopPanel's withdraw and recharge buttons: ExchangePanel, the wallet's WalletConnectPanel) and the NFT
    /// reward (the hall's nft_reward_btn: NftRewardPanel, GainPanel), against the game server stand-in in-process on a free port.
    /// A new player holds one NFT, 10 AMCP and no AMC; t_withdrawal: AMCP to AMC 1:1 from 5 to 1000 in steps of 5, 1 AMC a diamond.
    /// </summary>
    public class ShooterExchangeTests : ShooterServerTest
    {
        private static void Until(Func<bool> condition)
        {
            // Frames keep pace with the clock so the in-process server can answer. The wait fails
            // after 10 s.
            Player.RunUntil(condition, 10, true);
        }

        private static Transform Find(string panel, string path)
        {
            return GUIRoot.guis[panel].transform.Find(path);
        }

        private static string Text(string panel, string path)
        {
            return Find(panel, path).GetComponent<UILabel>().text;
        }

        /// <summary>A click on the object, then the reply it waits for.</summary>
        private static void Click(string panel, string path)
        {
            UIEventListener.Get(Find(panel, path).gameObject).Click();
            // Player.RunUntil checks the condition before running any frame, so a click that shows
            // no mask returns at once.
            Until(() => !GUIRoot.HasGUI("MaskPanel"));
        }

        private static void Submit(string panel, string path, string text)
        {
            UIInput input = Find(panel, path).GetComponent<UIInput>();
            input.Type(text);
            // The limits test relies on this Submit after Type to see the value clamped or reset.
            input.Submit();
        }

        private static string Toast()
        {
            // Returns null when no MessagePanel is shown, so a wait for a given text keeps running
            // frames until that message appears.
            return GUIRoot.HasGUI("MessagePanel") ? Text("MessagePanel", "Anchor_top/baseboard/des") : null;
        }

        private void LogIn()
        {
            ShooterHallTests.LogIn(server, "alice");
            // The login's welcome message is hidden so that Toast only sees messages raised later.
            GUIRoot.HideGUI("MessagePanel");
        }

        /// <summary>The hall's NFT reward: the list, and today's reward taken (10 AMCP).</summary>
        private static void TakeTheNftReward()
        {
            Click("HallPanel", "Anchor_top_right/top_right_panel/nft_reward_btn");
            // The single list item is the one NFT a new player holds.
            Until(() => GUIRoot.HasGUI("NftRewardPanel") && Find("NftRewardPanel", "anchor/content/Scroll_View/content").childCount == 1);
            Click("NftRewardPanel", "anchor/content/get_btn");
            Until(() => GUIRoot.HasGUI("GainPanel") && !GUIRoot.HasGUI("MaskPanel"));
        }

        private static void Back()
        {
            Click("BackPanel", "Anchor_top_left/top_left_panel/back_btn");
            Until(() => GUIRoot.HasGUI("TopPanel"));
        }

        [Fact]
        public void TheNftRewardListsTheHeldNftAndTakingItGivesAmcpOncePerDay()
        {
            LogIn();
            Click("HallPanel", "Anchor_top_right/top_right_panel/nft_reward_btn");
            Until(() => GUIRoot.HasGUI("NftRewardPanel"));
            Transform content = Find("NftRewardPanel", "anchor/content/Scroll_View/content");
            Until(() => content.childCount == 1);
            // The NFT's name label shows the player's guid. While today's reward is not yet taken,
            // its state marker is hidden and get_btn's collider is enabled.
            Assert.Equal(self.player.guid.ToString(), content.GetChild(0).Find("name_label").GetComponent<UILabel>().text);
            Assert.False(content.GetChild(0).Find("state").gameObject.activeSelf);
            Assert.True(Find("NftRewardPanel", "anchor/content/get_btn").GetComponent<BoxCollider>().enabled);

            Click("NftRewardPanel", "anchor/content/get_btn");
            Until(() => GUIRoot.HasGUI("GainPanel") && !GUIRoot.HasGUI("MaskPanel"));
            Transform gain = Find("GainPanel", "main_panel/reward_root").GetChild(0);
            Assert.Equal("AMCP", gain.Find("name").GetComponent<UILabel>().text);
            Assert.Equal("10", gain.Find("num").GetComponent<UILabel>().text);
            // After the reward is taken, yes_get shows, the button's collider is disabled, and the
            // item's state marker appears.
            Until(() => Find("NftRewardPanel", "anchor/content/get_btn/yes_get").gameObject.activeSelf);
            Assert.False(Find("NftRewardPanel", "anchor/content/get_btn").GetComponent<BoxCollider>().enabled);
            Assert.True(content.GetChild(0).Find("state").gameObject.activeSelf);

            Back();
            // The top bar counts AMCP: the 10 a new player holds plus the 10 taken makes 20.
            Assert.Equal("20", Text("TopPanel", "Anchor_top_right/gold_pro/num"));
        }

        [Fact]
        public void WithdrawingAmcpGivesAmcAtTheRateAndListsThePendingRecord()
        {
            LogIn();
            TakeTheNftReward();
            GUIRoot.HideGUI("GainPanel");
            Back();

            Click("TopPanel", "Anchor_top_right/amc_pro/withdraw_btn");
            Assert.True(Find("ExchangePanel", "withdraw").gameObject.activeSelf);
            Assert.False(Find("ExchangePanel", "recharge").gameObject.activeSelf);
            // The form starts at the minimum of 5, and the records list is empty.
            Assert.Equal("5", Find("ExchangePanel", "withdraw/left_panel/content/form_num_label").GetComponent<UIInput>().value);
            Assert.True(Find("ExchangePanel", "withdraw/right_panel/content/empty").gameObject.activeSelf);

            Click("ExchangePanel", "withdraw/left_panel/content/extract_btn");
            Transform records = Find("ExchangePanel", "withdraw/right_panel/content/ScrollView/content");
            Until(() => records.childCount == 1);
            Assert.Equal("Pending", records.GetChild(0).Find("state_bg/state_label").GetComponent<UILabel>().text);
            // Withdrawing the default 5 at 1:1 leaves 20 - 5 = 15 AMCP and gives 5 AMC. BackPanel
            // shows this, and TopPanel shows it again after Back.
            Assert.EndsWith(" withdrew 5 AMCP", records.GetChild(0).Find("dec_label").GetComponent<UILabel>().text);
            Assert.Equal("15", Text("BackPanel", "Anchor_top_right/gold_pro/num"));
            Assert.Equal("5", Text("BackPanel", "Anchor_top_right/amc_pro/num"));

            Back();
            Assert.Equal("15", Text("TopPanel", "Anchor_top_right/gold_pro/num"));
            Assert.Equal("5", Text("TopPanel", "Anchor_top_right/amc_pro/num"));
        }

        [Fact]
        public void TheWithdrawAmountKeepsToItsLimitsAndMoreThanTheAmcpIsRefused()
        {
            LogIn();
            Click("TopPanel", "Anchor_top_right/amc_pro/withdraw_btn");
            const string form = "withdraw/left_panel/content/form_num_label";
            // 5000 is clamped to the maximum of 1000, and the target label follows at 1:1. The
            // malformed "1..2" falls back to 5.
            Submit("ExchangePanel", form, "5000");
            Assert.Equal("1000", Find("ExchangePanel", form).GetComponent<UIInput>().value);
            Assert.Equal("1000", Text("ExchangePanel", "withdraw/left_panel/content/to_num_label"));
            Submit("ExchangePanel", form, "1..2");
            Assert.Equal("5", Find("ExchangePanel", form).GetComponent<UIInput>().value);
            // reduce_btn can't go below 5. Two presses of add_btn step by 5 up to 15, which is
            // more than the 10 AMCP held, so the extract is refused.
            Click("ExchangePanel", "withdraw/left_panel/content/reduce_btn");
            Assert.Equal("5", Find("ExchangePanel", form).GetComponent<UIInput>().value);
            Click("ExchangePanel", "withdraw/left_panel/content/add_btn");
            Click("ExchangePanel", "withdraw/left_panel/content/add_btn");
            Assert.Equal("15", Text("ExchangePanel", "withdraw/left_panel/content/to_num_label"));

            Click("ExchangePanel", "withdraw/left_panel/content/extract_btn");
            Until(() => Toast() == "Not enough AMCP to withdraw.");
            Assert.Equal(1000UL, self.player.amcp);
            Assert.True(Find("ExchangePanel", "withdraw/right_panel/content/empty").gameObject.activeSelf);
        }

        [Fact]
        public void RechargingDiamondsWithAmcShowsTheWalletLinkAndEndsInTheWalletFailure()
        {
            LogIn();
            Click("TopPanel", "Anchor_top_right/jewel_pro/rechag_btn");
            Assert.True(Find("ExchangePanel", "recharge").gameObject.activeSelf);
            Assert.False(Find("ExchangePanel", "withdraw").gameObject.activeSelf);
            // One AMC buys one diamond, so the target label follows the typed 3.
            Assert.Equal("1", Text("ExchangePanel", "recharge/panel/content/to_num_label"));
            Submit("ExchangePanel", "recharge/panel/content/form_num_label", "3");
            Assert.Equal("3", Text("ExchangePanel", "recharge/panel/content/to_num_label"));

            // no AMC yet
            Click("ExchangePanel", "recharge/panel/content/r_extract_btn");
            // The recharge is refused for lack of AMC, and no WalletConnectPanel opens.
            Until(() => Toast() == "Not enough AMC for this exchange.");
            Assert.False(GUIRoot.HasGUI("WalletConnectPanel"));

            Back();
            // The reward plus a withdraw of 5 gives the player AMC, so the second recharge gets as
            // far as the wallet step.
            TakeTheNftReward();
            GUIRoot.HideGUI("GainPanel");
            Back();
            Click("TopPanel", "Anchor_top_right/amc_pro/withdraw_btn");
            Click("ExchangePanel", "withdraw/left_panel/content/extract_btn");
            Back();
            Click("TopPanel", "Anchor_top_right/jewel_pro/rechag_btn");
            Click("ExchangePanel", "recharge/panel/content/r_extract_btn");
            Until(() => GUIRoot.HasGUI("SelectPanel"));
            // With no wallet connected, the transfer ends in SelectPanel's failure message, while
            // WalletConnectPanel stays open with its code texture drawn.
            Assert.Equal("No wallet connected: the transfer was not made.", Text("SelectPanel", "des"));
            Assert.NotNull(Find("WalletConnectPanel", "z_code").GetComponent<UITexture>().mainTexture);
            Assert.Equal(100, self.player.jewel);
            Assert.Equal(500UL, self.player.amc);

            Click("WalletConnectPanel", "close_btn");
            Assert.False(GUIRoot.HasGUI("WalletConnectPanel"));
        }
    }
}
