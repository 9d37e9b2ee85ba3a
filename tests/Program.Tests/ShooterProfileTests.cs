/*
 * Exercises the player's profile screens through the real UI: each test clicks panel paths, reads
 * labels and waits on conditions via the Panels helpers. Setup and teardown come from a
 * ShooterSocialTests instance, which provides the game server, the bundle and `LogIn`. The rename
 * test covers the local length check, a name taken by a second player, and the first free rename.
 * A second rename needs a rename card bought through BuyPanel. Other tests cover equipping avatars
 * and frames, the league ladder in CupPanel, and DetailPanel opened from reward and currency
 * icons.
 */
using System;
using System.Linq;
using SHOOTER;
using UnityEngine;
using Xunit;
using static Program.Tests.Panels;
using static Program.Tests.ShooterSocialTests;

namespace Program.Tests
{
    /// <summary>
    /// SHOOTER's profile as the player reaches it from the hall's top bar (ZonePanel, AvatarPanel, CupPanel, DetailPanel) against
    /// the game server stand-in, in-process on a free port.
    /// </summary>
    public class ShooterProfileTests : IDisposable
    {
        private readonly ShooterSocialTests social = new ShooterSocialTests(); // the bundle, the game server, the login

        /// <summary>
        /// social owns the server and the login, so disposing it is the whole cleanup.
        /// </summary>
        public void Dispose()
        {
            social.Dispose();
        }

        /// <summary>
        /// TopPanel's avatar sprite is named "avatar_" plus the avatar id, for example avatar_1001.
        /// </summary>
        private static string Sprite(string panel, string path)
        {
            return Find(panel, path).GetComponent<UISprite>().spriteName;
        }

        /// <summary>
        /// The avatar in the top bar opens ZonePanel. The wait ends once it is shown.
        /// </summary>
        private static void OpenProfile()
        {
            Click("TopPanel", "Anchor_top_left/account_info/avatar_inf/avatar");
            Until(() => GUIRoot.HasGUI("ZonePanel"));
        }

        [Fact]
        public void TheProfileShowsThePlayerAndARenameReachesTheTopBarUnlessTheNameIsTaken()
        {
            using OtherPlayer brian = new OtherPlayer(social.server.Port, "brian");
            // brian is logged in before alice tries the name, so the server already holds "brian"
            // when she asks for it.
            social.LogIn("alice");
            OpenProfile();
            // The profile replaces the hall rather than stacking over it.
            Assert.False(GUIRoot.HasGUI("HallPanel"));
            // A new player: level 1 and an avatar count of 2.
            Assert.Equal(("alice", "1", "2"), (Text("ZonePanel", "home_panel/data_panel/name"), Text("ZonePanel", "home_panel/data_panel/lv"), Text("ZonePanel", "home_panel/rank_panel/total_panel/avatar_num")));
            Assert.True(Find("ZonePanel", "home_panel/self_panel").gameObject.activeSelf);

            Click("ZonePanel", "home_panel/self_panel/alter_name_btn");
            Assert.Equal("The first rename is free.", Text("ZonePanel", "name_panel/use_tip"));
            UIInput name = Find("ZonePanel", "name_panel/name").GetComponent<UIInput>();
            name.Type("x");
            Click("ZonePanel", "name_panel/confirm_btn");
            // "x" is one character, below the 2-to-8 range. It is refused without waiting, so the
            // check runs on the client.
            Assert.Equal("A name has 2 to 8 characters.", Text("MessagePanel", "Anchor_top/baseboard/des"));
            name.Type("brian");
            Click("ZonePanel", "name_panel/confirm_btn");
            // "brian" passes the length check but the server refuses it, hence the wait for the
            // message.
            Until(() => Text("MessagePanel", "Anchor_top/baseboard/des") == "That name is taken.");
            name.Type("alicia");
            Click("ZonePanel", "name_panel/confirm_btn");
            Until(() => Text("ZonePanel", "home_panel/data_panel/name") == "alicia");
            Assert.False(Find("ZonePanel", "name_panel").gameObject.activeSelf);
            // The successful rename closes the name panel and counts one rename.
            Assert.Equal(1, self.player.change_name_num);

            // the data page lists the regions (the first is the player's), once however often it is opened
            Click("ZonePanel", "home_panel/self_panel/alter_data_btn");
            Assert.True(Find("ZonePanel", "data_panel/country_show/0/btn/selectBtn").gameObject.activeSelf);
            Click("ZonePanel", "data_panel/cancel_btn");
            Click("ZonePanel", "home_panel/self_panel/alter_data_btn");
            Player.Frames(1);
            // Unity destroys objects at the end of a frame, so a frame is run before the rows are
            // counted.
            Assert.Equal(1, Find("ZonePanel", "data_panel/country_show").childCount);

            Click("BackPanel", "Anchor_top_left/top_left_panel/back_btn");
            Until(() => GUIRoot.HasGUI("HallPanel") && !GUIRoot.HasGUI("ZonePanel"));
            // The new name reaches the top bar after going back to the hall.
            Assert.Equal("alicia", Text("TopPanel", "Anchor_top_left/account_info/user_name"));
        }

        [Fact]
        public void ASecondRenameWantsARenameCardFromTheShopAndTakesIt()
        {
            social.LogIn("alice");
            OpenProfile();
            Click("ZonePanel", "home_panel/self_panel/alter_name_btn");
            UIInput name = Find("ZonePanel", "name_panel/name").GetComponent<UIInput>();
            name.Type("alicia");
            Click("ZonePanel", "name_panel/confirm_btn");
            Until(() => Text("ZonePanel", "home_panel/data_panel/name") == "alicia");

            Click("ZonePanel", "home_panel/self_panel/alter_name_btn");
            // After the free first rename, the panel reports the card count instead of the free
            // tip.
            Assert.Equal("Rename cards: 0", Text("ZonePanel", "name_panel/card_tip"));
            name.Type("alina");
            Click("ZonePanel", "name_panel/confirm_btn");
            // Without a card the rename is refused and BuyPanel opens, and its ok button buys one.
            Assert.Equal("Rename card is needed to rename.", Text("MessagePanel", "Anchor_top/baseboard/des"));
            Click("BuyPanel", "buy_panel/ok_btn");
            // Item 1 is the rename card here: the buy is done once it counts 1.
            Until(() => self.get_item_num(1) == 1);
            Click("ZonePanel", "name_panel/confirm_btn");
            Until(() => Text("ZonePanel", "home_panel/data_panel/name") == "alina");
            // The rename used the card: 0 cards, 2 renames, and 50 jewels after the purchase.
            Assert.Equal((0, 2, 50), (self.get_item_num(1), self.player.change_name_num, self.player.jewel));
        }

        [Fact]
        public void AnOwnedAvatarIsEquippedAndShowsInTheTopBarWhileLockedOnesAndTheOneOnAreRefused()
        {
            social.LogIn("alice");
            // A new player starts with avatar 1001.
            Assert.Equal("avatar_1001", Sprite("TopPanel", "Anchor_top_left/account_info/avatar_inf/avatar"));
            OpenProfile();
            Click("ZonePanel", "home_panel/self_panel/alter_avatar_btn");
            Until(() => GUIRoot.HasGUI("AvatarPanel") && !GUIRoot.HasGUI("ZonePanel"));
            Transform[] items = Find("AvatarPanel", "avatar_view").Cast<Transform>().ToArray();
            // Only 1003 is masked, because it is not owned.
            Assert.Equal(new[] { "1001", "1002", "1003" }, items.Select(t => t.GetChild(0).name).ToArray());
            Assert.Equal(new[] { false, false, true }, items.Select(t => t.Find("mask").gameObject.activeSelf).ToArray());
            Assert.True(items[0].Find("tip").gameObject.activeSelf);
            // Each column is 110 to the right of the last: -270, -160, -50.
            Assert.Equal(new[] { -270f, -160f, -50f }, items.Select(t => t.localPosition.x).ToArray()); // four a row from the first column

            // Equipping the unowned 1003 is refused with a message at once, without the server.
            UIEventListener.Get(items[2].Find("1003").gameObject).Click();
            Click("AvatarPanel", "desc_panel/equip_btn");
            Assert.Equal("You do not have this avatar yet.", Text("MessagePanel", "Anchor_top/baseboard/des"));
            UIEventListener.Get(items[1].Find("1002").gameObject).Click();
            // Selecting owned 1002 offers "Equip". Once equipped the label turns "Equipped", and
            // pressing again is refused.
            Assert.Equal(("Ranger", "Equip"), (Text("AvatarPanel", "desc_panel/name"), Text("AvatarPanel", "desc_panel/equip_btn/Label")));
            Click("AvatarPanel", "desc_panel/equip_btn");
            Until(() => self.player.avatar_on == 1002);
            Assert.Equal("Equipped", Text("AvatarPanel", "desc_panel/equip_btn/Label"));
            Click("AvatarPanel", "desc_panel/equip_btn");
            Assert.Equal("You are using it already.", Text("MessagePanel", "Anchor_top/baseboard/des"));

            // the frames: the month card's frame is locked, with the card's time left
            self.player.yue_time = ulong.Parse(LuaHelper.GetTimerManager().now_string()) + 3UL * 24 * 3600 * 1000 - 1000;
            // `yue_time` above is set to now plus 3 days minus one second, in milliseconds (now +
            // 259,200,000 − 1,000), so the frame stays locked and the time left rounds to the
            // 3-day label.
            Click("AvatarPanel", "left_panel/frame_btn");
            Assert.True(Find("AvatarPanel", "avatar_view/201/lock").gameObject.activeSelf);
            // Frames use the same grid as avatars: frame 0 in the first column, 201 in the second.
            Assert.Equal((-270f, -160f), (Find("AvatarPanel", "avatar_view/0").localPosition.x, Find("AvatarPanel", "avatar_view/201").localPosition.x));
            Click("AvatarPanel", "avatar_view/201");
            Assert.Equal(("Locked", "Time left: 3天"), (Text("AvatarPanel", "desc_panel/equip_btn/Label"), Text("AvatarPanel", "desc_panel/gain_desc")));

            Click("BackPanel", "Anchor_top_left/top_left_panel/back_btn");
            Until(() => GUIRoot.HasGUI("HallPanel"));
            // The avatar equipped in AvatarPanel shows in the top bar back in the hall.
            Assert.Equal("avatar_1002", Sprite("TopPanel", "Anchor_top_left/account_info/avatar_inf/avatar"));
        }

        [Fact]
        public void CupPanelShowsThePlayersLeagueAndTheNextOnesWithRewardsWhoseIconsShowTheirDetails()
        {
            social.LogIn("alice");
            // The first entry of the ladder is the player's own league, so cur_tip is shown and
            // there is no left arrow.
            Click("TopPanel", "Anchor_top_left/account_info/cup_btn");
            Assert.Equal("Recruit", Find("CupPanel", "main_panel/cup_view").GetChild(0).Find("name").GetComponent<UILabel>().text);
            Assert.True(Find("CupPanel", "main_panel/cur_tip").gameObject.activeSelf);
            Assert.False(Find("CupPanel", "main_panel/left_arrow").gameObject.activeSelf);
            Assert.StartsWith("6天23小时", Text("CupPanel", "main_panel/time"));

            // One step right shows the next league, Silver: cur_tip is hidden and the cup rules
            // are shown.
            Click("CupPanel", "main_panel/right_arrow");
            Assert.Equal("Silver", Find("CupPanel", "main_panel/cup_view").GetChild(1).Find("name").GetComponent<UILabel>().text);
            Assert.False(Find("CupPanel", "main_panel/cur_tip").gameObject.activeSelf);
            Assert.Equal("Win: +1 cups, loss: -1 cups", Text("CupPanel", "main_panel/single"));
            Assert.Equal("Team win: +2 cups for the top 2, team loss: -1 cups", Text("CupPanel", "main_panel/team"));
            // The reward icon is named type+id ("1+1"), and clicking it opens DetailPanel for
            // Gold.
            Click("CupPanel", "main_panel/reward_root/reward_res(Clone)/1+1");
            Assert.Equal(("Gold", "Currency"), (Text("DetailPanel", "normal_des/name"), Text("DetailPanel", "normal_des/type")));
        }

        [Fact]
        public void ACurrencyIconOfTheTopBarShowsItsDetailsUntilTheBackgroundIsTapped()
        {
            social.LogIn("alice");
            // A currency icon of the top bar opens DetailPanel with that currency's name and text.
            Click("TopPanel", "Anchor_top_right/gold_pro/amcp");
            Assert.Equal(("AMCP", "Points you earn in the hall and exchange for AMC."), (Text("DetailPanel", "normal_des/name"), Text("DetailPanel", "normal_des/desc")));
            Click("DetailPanel", "bg");
            Assert.False(GUIRoot.HasGUI("DetailPanel"));
        }
    }
}
