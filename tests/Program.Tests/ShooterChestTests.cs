/*
 * Tests chest slots, unlocking a chest and its jewel shortcut, and the share panel with its share
 * chest, each from a fresh login against an in-process game server. The constructor loads the
 * shooter bundle and logs in. Dispose disconnects, stops the server and resets SHOOTER through
 * LeaveShooter. StartUnlockingSlot1 is the shared start of two tests: it opens ChestShowPanel from
 * the hall, checks that slot 1 holds a silver chest and slot 2 is empty, and starts the 10-second
 * unlock of slot 1.
 */
using System;
using SHOOTER;
using SHOOTER.Framework;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>Chests (ChestShowPanel, ChestPanel) and sharing (SharePanel), from the hall against the game server stand-in.</summary>
    public class ShooterChestTests : IDisposable
    {
        private readonly Servers.GameServer server = Servers.Program.StartGame(0);

        public ShooterChestTests()
        {
            ShooterHallTests.LoadShooterBundle();
            ShooterHallTests.LogIn(server, "chester");
        }

        public void Dispose()
        {
            GameTcp.Disconnect();
            server.Dispose();
            ShooterHallTests.LeaveShooter();
        }

        private static Transform Find(string panel, string path)
        {
            return GUIRoot.guis[panel].transform.Find(path);
        }

        private static void Click(Transform t)
        {
            UIEventListener.Get(t.gameObject).Click();
        }

        private static Transform Slot(int slot)
        {
            // Slots are counted from 1 while GetChild counts from 0, so slot 1 is child 0.
            return Find("ChestShowPanel", "main_panel/Scroll View/content").GetChild(slot - 1);
        }

        private static void OpenSlot(int slot)
        {
            // The clickable object inside a slot is named after the slot number.
            Click(Slot(slot).Find(slot.ToString()));
            Player.RunUntil(() => GUIRoot.HasGUI("ChestPanel"));
        }

        private static void StartUnlockingSlot1()
        {
            Click(Find("HallPanel", "Anchor_top_right/top_right_panel/chest_btn"));
            Player.RunUntil(() => GUIRoot.HasGUI("ChestShowPanel"));
            Assert.Equal("Silver chest", Slot(1).Find("name").GetComponent<UILabel>().text);
            Assert.Equal("Empty slot", Slot(2).Find("Label").GetComponent<UILabel>().text);
            OpenSlot(1);
            Assert.Equal("00:00:10", Find("ChestPanel", "open_panel/lock_btn/lock/time").GetComponent<UILabel>().text);
            Click(Find("ChestPanel", "open_panel/lock_btn"));
            // The unlock request has been answered once box_open_slot is 1 and ChestPanel has
            // closed.
            Player.RunUntil(() => self.player.box_open_slot == 1 && !GUIRoot.HasGUI("ChestPanel"), 10, true);
            // Ten more frames let the slot redraw before its unlock_panel is checked.
            Player.Frames(10);
            Assert.True(Slot(1).Find("unlock_panel").gameObject.activeSelf);
            // The cost to open the chest at once ends in x1. The next test sees the jewels at 99
            // after paying it.
            Assert.EndsWith("x1", Slot(1).Find("unlock_panel/open_inf/cost").GetComponent<UILabel>().text);
        }

        [Fact]
        public void ASlotChestUnlocksAndJewelsOpenItNowWithItsGold()
        {
            StartUnlockingSlot1();
            // back in the hall the chest button shows no tip until the unlocking's end
            Click(Find("BackPanel", "Anchor_top_left/top_left_panel/back_btn"));
            Player.RunUntil(() => GUIRoot.HasGUI("HallPanel"));
            Assert.False(Find("HallPanel", "Anchor_top_right/top_right_panel/chest_btn/tip").gameObject.activeSelf);
            ulong end = self.player.box_open_time;
            // Setting the end time to the timer manager's current time makes the hall treat the
            // unlock as finished, so the tip appears. The real end time is then restored, so the
            // chest still needs the jewel unlock.
            self.player.box_open_time = ulong.Parse(LuaHelper.GetTimerManager().now_string()); // as if it had come
            Player.RunUntil(() => Find("HallPanel", "Anchor_top_right/top_right_panel/chest_btn/tip").gameObject.activeSelf);
            self.player.box_open_time = end;
            Click(Find("HallPanel", "Anchor_top_right/top_right_panel/chest_btn"));
            Player.RunUntil(() => GUIRoot.HasGUI("ChestShowPanel"));
            OpenSlot(1);
            Assert.True(Find("ChestPanel", "open_panel/unlock_btn").gameObject.activeSelf);
            Click(Find("ChestPanel", "open_panel/unlock_btn"));

            Player.RunUntil(() => Find("ChestPanel", "reward_panel").gameObject.activeSelf, 10, true);
            Assert.Equal(99, self.player.jewel);
            Assert.InRange(self.player.gold, 1050, 1100);
            Assert.Equal("Gold", Find("ChestPanel", "reward_panel/reward/name").GetComponent<UILabel>().text);
            // its count runs up to the player's gold and stays there
            UILabel count = Find("ChestPanel", "reward_panel/reward/num_slider/Label").GetComponent<UILabel>();
            // The count label counts up to the player's gold as formatted by getNumRate. The 30
            // single frames afterwards check that it stays there and does not go past it.
            Player.RunUntil(() => count.text == self.getNumRate(self.player.gold));
            for (int i = 0; i < 30; i++)
            {
                Player.Frames(1);
                Assert.Equal(self.getNumRate(self.player.gold), count.text);
            }
            // The server's reply empties the first box slot and clears the unlocking slot.
            Player.RunUntil(() => self.player.box_ids[0] == 0 && self.player.box_open_slot == 0, 10, true);
            // Each try clicks the background and then runs 30 frames inside the condition. The
            // loop repeats until ChestPanel is gone and fails after 20 s of real time.
            Player.RunUntil(() =>
            {
                Click(Find("ChestPanel", "bg"));
                Player.Frames(30);
                return !GUIRoot.HasGUI("ChestPanel");
            }, 20);
        }

        [Fact]
        public void TooFewJewelsToOpenAChestNowLeadToTheExchange()
        {
            StartUnlockingSlot1();
            // The jewels drop to 0 on the client only, so the unlock button brings up
            // SelectPanel's offer to get more instead.
            self.player.jewel = 0;
            OpenSlot(1);
            Click(Find("ChestPanel", "open_panel/unlock_btn"));
            Assert.Equal("Not enough [3EE03E]Diamond[-]. Get more?", Find("SelectPanel", "des").GetComponent<UILabel>().text);
            Click(Find("SelectPanel", "double_panel/yes"));
            Assert.False(GUIRoot.HasGUI("ChestShowPanel"));
        }

        [Fact]
        public void SharePanelShowsTheShareIdWithItsCodeAndTheShareChestOpensAfterASharing()
        {
            // The panel is shown directly through GUIRoot with argument 1 and nothing extra. Its
            // url label must start with the player's guid and a dash, and its code texture must be
            // drawn.
            GUIRoot.ShowGUI<SharePanel>("SharePanel", 1, null);
            Assert.StartsWith(self.guid + "-", Find("SharePanel", "main_panel/url").GetComponent<UILabel>().text);
            Assert.NotNull(Find("SharePanel", "main_panel/z_code").GetComponent<UITexture>().mainTexture);
            Assert.Equal("Share to open", Find("SharePanel", "main_panel/chest_btn/Label").GetComponent<UILabel>().text);

            // not shared yet: the share chest stays shut
            Click(Find("SharePanel", "main_panel/chest_btn"));
            Assert.Equal("Share first to open this chest.", Find("ChestPanel", "open_panel/inf_bg/lock_tip").GetComponent<UILabel>().text);
            Assert.False(Find("ChestPanel", "open_panel/open_btn").gameObject.activeSelf);
            Click(Find("ChestPanel", "open_panel/close_btn"));

            Click(Find("SharePanel", "main_panel/share_btn"));
            Click(Find("SharePanel", "share_panel/share_view/wx_btn"));
            // fenxiang_state becomes 1 once the share is reported and 2 once the share chest is
            // opened. At that point the gold is between 1200 and 1300.
            Player.RunUntil(() => self.player.fenxiang_state == 1, 10, true);
            Click(Find("SharePanel", "main_panel/chest_btn"));
            Click(Find("ChestPanel", "open_panel/open_btn"));
            Player.RunUntil(() => self.player.fenxiang_state == 2, 10, true);
            Assert.InRange(self.player.gold, 1200, 1300);
        }

        [Fact]
        public void ANewRoleIsSharedWithItsOwnText()
        {
            // Argument 2 with "new_role" opens share_panel at once. The last entry in the share
            // manager's list is the share just made, with type 2, its own title and the player's
            // share_url.
            GUIRoot.ShowGUI<SharePanel>("SharePanel", 2, "new_role");
            Assert.True(Find("SharePanel", "share_panel").gameObject.activeSelf);
            Click(Find("SharePanel", "share_panel/share_view/wxm_btn"));
            ShareManager.ShareInfo shared = LuaHelper.GetShareManager().shares[^1];
            Assert.Equal(2, shared.pt);
            Assert.Equal("A new role in SHOOTER", shared.title);
            Assert.Equal(self.share_url, shared.url);
        }
    }
}
