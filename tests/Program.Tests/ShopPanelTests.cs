/*
 * Clicks through the shop's tabs and dialogs and the bag, then checks the player's currencies and
 * item counts in self.player and the labels that show them. Each test's first click is on
 * HallPanel, so each needs the hall open when it begins; OpenShopPage opens the shop on a chosen
 * tab. Purchases, sales and uses go through ClickAndWait, which waits for the changed count.
 * Refusals are read straight after the click, with no waiting.
 */
using System.Linq;
using SHOOTER;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The shop (its tabs, buying through BuyPanel, the lucky wheel, recharge) and the bag (ItemPanel, with UsePanel and SellPanel),
    /// reached from the hall's shop_btn and item_btn, and back to the hall.
    /// </summary>
    public class ShopPanelTests : InTheHall
    {
        private static void OpenShopPage(string page)
        {
            Click("HallPanel", "shop_btn");
            // The tab buttons sit under left_panel by name, so page is a button name such as
            // item_btn, role_btn, chest_btn or recharge_btn.
            Click("ShopPanel", "left_panel/" + page);
        }

        [Fact]
        public void TheTabsListTheirGoodsAndBackGoesToTheHall()
        {
            Click("HallPanel", "shop_btn");
            Assert.Equal("Supply box", Text("ShopPanel", "shop_view/shop_res(Clone)/name"));
            // Entries are found by their entry number; an equal y for 201 and 203 puts them in the
            // same row.
            Assert.Equal(Find("ShopPanel", "201").parent.localPosition.y, Find("ShopPanel", "203").parent.localPosition.y); // one row of four
            Click("ShopPanel", "left_panel/role_btn");
            // One frame lets the new tab's list be built before its first entry is read.
            Player.Frames(1);
            Assert.Equal("Sniper", Text("ShopPanel", "shop_view/shop_res(Clone)/name"));
            Click("ShopPanel", "left_panel/effect_btn");
            Player.Frames(1);
            Assert.Equal("Gold rifle", Text("ShopPanel", "shop_view/701/name"));
            Click("ShopPanel", "left_panel/recharge_btn");
            Player.Frames(1);
            Assert.Equal("Month card", Text("ShopPanel", "shop_view/recharge_res(Clone)/name"));
            Assert.Equal(Find("ShopPanel", "2001").parent.localPosition.y, Find("ShopPanel", "2002").parent.localPosition.y);

            Click("BackPanel", "back_btn");
            Assert.False(GUIRoot.HasGUI("ShopPanel"));
            Assert.True(GUIRoot.HasGUI("HallPanel"));
        }

        [Fact]
        public void AnItemBoughtInTheShopIsInTheBagAndOpensIntoItsRewards()
        {
            OpenShopPage("item_btn");
            Click("ShopPanel", "201");
            ClickAndWait("BuyPanel", "buy_panel/ok_btn", () => self.get_item_num(5101) == 1);
            Assert.Equal(80, self.player.jewel);
            Click("BackPanel", "back_btn");

            Click("HallPanel", "item_btn");
            // The bag lists the bought item beside the 10 of item 4001 the player already holds.
            Assert.Equal("1", Text("ItemPanel", "content/5101/num"));
            Assert.Equal("10", Text("ItemPanel", "content/4001/num"));
            Click("ItemPanel", "content/5101");
            // 1/1 means using one of the one owned.
            Assert.Equal("1/1", Text("UsePanel", "sell_amount/Label"));
            // Using the item removes it and pays out gold and snow.
            ClickAndWait("UsePanel", "ok_btn", () => self.get_item_num(5101) == 0);
            Assert.Equal(1100, self.player.gold);
            Assert.Equal(20, self.player.snow);
            Assert.False(GUIRoot.HasGUI("UsePanel"));
            // BackPanel's snow label is read a frame later.
            Player.Frames(1);
            Assert.Equal("20", Text("BackPanel", "snow_pro/num"));
        }

        [Fact]
        public void AnEntryWithAPrerequisiteShowsOnceTheRoleThatEntrySellsIsOwned()
        {
            // This changes the config entry in place, so the prerequisite holds for the rest of
            // this test.
            Config.get_t_shop(202).pre_item = 301; // the Scout shards want the Sniper of entry 301
            OpenShopPage("item_btn");
            // No transform named 202 exists anywhere under the shop while the prerequisite is
            // unmet.
            Assert.DoesNotContain(GUIRoot.guis["ShopPanel"].GetComponentsInChildren<Transform>(), t => t.name == "202");
            Click("ShopPanel", "left_panel/role_btn");
            Click("ShopPanel", "301");
            // Buying entry 301 gives role 1002, and get_role_id turns non-null once the role is
            // owned.
            ClickAndWait("BuyPanel", "buy_panel/ok_btn", () => self.get_role_id(1002) != null);
            // The role dialog is closed before the item tab is chosen again, and that choice
            // rebuilds the tab with 202 in it.
            Click("RoleGetPanel", "HechengPanel/Anchor_bottom/ok_btn");
            Click("ShopPanel", "left_panel/item_btn");
            Assert.Equal("Scout shard", Find("ShopPanel", "202").parent.Find("name").GetComponent<UILabel>().text);
        }

        [Fact]
        public void SellingShardsCountsThemDownPaysTheirPriceAndBackGoesToTheHall()
        {
            Click("HallPanel", "item_btn");
            Click("ItemPanel", "content/4001");
            Click("SellPanel", "add_btn");
            // add_btn raises the amount from 1 to 2 out of the 10 owned.
            Assert.Equal("2/10", Text("SellPanel", "sell_amount/Label"));
            // Selling 2 of the 10 leaves 8 and pays out snow.
            ClickAndWait("SellPanel", "ok_btn", () => self.get_item_num(4001) == 8);
            Assert.Equal(10, self.player.snow);
            Player.Frames(1);
            // The bag's label is read a frame after the sale.
            Assert.Equal("8", Text("ItemPanel", "content/4001/num"));

            Click("BackPanel", "back_btn");
            Assert.False(GUIRoot.HasGUI("ItemPanel"));
            Assert.True(GUIRoot.HasGUI("HallPanel"));
        }

        [Fact]
        public void TooLittleGoldGivesTheMessageAndBuysNothing()
        {
            OpenShopPage("item_btn");
            Click("ShopPanel", "202");
            Click("BuyPanel", "add_ten_btn");
            // add_ten_btn adds 10 to the starting 1, making 11; 100 is the bound shown.
            Assert.Equal("11/100", Text("BuyPanel", "buy_amount/Label"));
            Click("BuyPanel", "buy_panel/ok_btn");
            Assert.Equal("Not enough [FFFFFF]Gold[-].", Text("MessagePanel", "des"));
            // No mask is left up, so no request is pending, and the bag's 4001 count stays at 10.
            Assert.False(GUIRoot.HasGUI("MaskPanel"));
            Assert.Equal(10, self.get_item_num(4001));
        }

        [Fact]
        public void TheLuckyWheelSpinsForItsPriceUpToTheWeeklyLimit()
        {
            OpenShopPage("chest_btn");
            Assert.Equal("10", Text("ShopPanel", "open_btn/cost/price"));
            // the ten prizes ring the middle: four along the top and the bottom, one at each side
            Vector3[] ring = GUIRoot.guis["ShopPanel"].GetComponentsInChildren<Transform>().Where(t => t.name == "chest_res(Clone)").Select(t => t.localPosition).ToArray();
            // The top row spans x −240 to 240 over indices 0 to 3; index 4, on the right side, and
            // index 5, the first of the bottom row, share x 240.
            Assert.Equal((-240f, 240f, 240f, 240f), (ring[0].x, ring[3].x, ring[4].x, ring[5].x));
            ClickAndWait("ShopPanel", "open_btn", () => self.player.duobao_num == 1);
            // Eight prizes give no diamonds and leave 90, so the start was 100; the two diamond
            // prizes add 5 or 20, giving 95 or 110.
            Assert.Contains(self.player.jewel, new[] { 90, 95, 110 }); // 10 for the spin; 2 of the 10 prizes are diamonds
            // The wheel must stop rolling before the next click; 20 is the limit handed to
            // RunUntil.
            Player.RunUntil(() => !ShopPanel.Instance.IsRolling(), 20);
            int jewel = self.player.jewel;

            // Setting the weekly count to 10 reaches the limit without spinning nine more times.
            self.player.duobao_num = 10;
            Click("ShopPanel", "open_btn");
            Assert.Equal("No spins left this week.", Text("MessagePanel", "des"));
            // The refusal charges nothing.
            Assert.Equal(jewel, self.player.jewel);
        }

        [Fact]
        public void RechargeGoesToTheStoreWhichAnswersUnpaid()
        {
            OpenShopPage("recharge_btn");
            Click("ShopPanel", "2001");
            // The store reports the payment as not completed, so yue_time stays 0.
            Assert.Equal("The payment was not completed.", Text("MessagePanel", "des"));
            Assert.Equal(0UL, self.player.yue_time);
        }
    }
}
