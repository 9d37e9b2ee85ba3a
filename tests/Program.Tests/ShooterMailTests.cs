using System;
using System.Collections.Generic;
using System.Linq;
using landaren;
using SHOOTER;
using UnityEngine;
using Xunit;
using static Program.Tests.Panels;

namespace Program.Tests
{
    /// <summary>
    /// SHOOTER's mail as the player reaches it from the hall's mail button (MailPanel), and the reward popups it opens (GainPanel,
    /// RoleGetPanel, LevelUpPanel), against the game server stand-in in-process on a free port. A new player has four mails:
    /// gold, diamonds and items (the newest), a role, experience for a level, and a text (the oldest, nothing to take).
    /// </summary>
    public class ShooterMailTests : ShooterServerTest
    {
        private void LogInAndOpenTheMail()
        {
            ShooterHallTests.LogIn(server, "alice");
            Click("HallPanel", "Anchor_left/left_panel/mail_btn");
            Until(() => GUIRoot.HasGUI("MailPanel") && !GUIRoot.HasGUI("MaskPanel"));
        }

        /// <summary>The guid of the player's n-th mail (1: the newest).</summary>
        private static string Mail(int n)
        {
            // Rows are named by mail guid: the player's guid times 1000, plus n. For example, guid
            // 7 gives "7001" for the newest mail.
            return (self.player.guid * 1000 + (ulong)n).ToString();
        }

        /// <summary>The titles of the rows the mail list shows, top first.</summary>
        private static string[] Titles()
        {
            Transform content = Find("MailPanel", "mail_panel/mail_view/content");
            // Only active rows count, and inactive children of the list are skipped.
            return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i)).Where(row => row.gameObject.activeSelf).Select(row => row.Find("title").GetComponent<UILabel>().text).ToArray();
        }

        /// <summary>Opens a mail, takes its attachment and waits for the reply.</summary>
        private static void Take(int n)
        {
            Click("MailPanel", "mail_panel/mail_view/content/" + Mail(n));
            // Opening a mail is a request, so the attachment button is clicked only after its
            // reply.
            Until(() => !GUIRoot.HasGUI("MaskPanel"));
            Click("MailPanel", "detail_panel/get_btn");
            Until(() => GUIRoot.HasGUI("GainPanel") && !GUIRoot.HasGUI("MaskPanel"));
        }

        private static string[] Gains()
        {
            Transform root = Find("GainPanel", "main_panel/reward_root");
            // The reward names, in the order GainPanel lays them out.
            return Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i).Find("name").GetComponent<UILabel>().text).ToArray();
        }

        [Fact]
        public void TheMailButtonShowsTheMailsNewestFirstAndOpeningOneReadsIt()
        {
            LogInAndOpenTheMail();
            // Newest first, so the text mail, the oldest, comes last.
            Assert.Equal(new[] { "Welcome to SHOOTER", "A new recruit", "Training pack", "Server notice" }, Titles());

            Click("MailPanel", "mail_panel/mail_view/content/" + Mail(4));
            Until(() => !GUIRoot.HasGUI("MaskPanel"));
            Assert.Equal("The servers were updated. Have fun!", Text("MailPanel", "detail_panel/desc"));
            Assert.Equal("5天", Text("MailPanel", "detail_panel/limit_time"));
            Assert.True(Find("MailPanel", "detail_panel/del_btn").gameObject.activeSelf);
            // Of the four mails, the text one is now read, which leaves three with attachments
            // still to take.
            Assert.Equal(3, self.post_num);

            // the hall's red dot counts what is left to read or take
            Click("BackPanel", "Anchor_top_left/top_left_panel/back_btn");
            Until(() => GUIRoot.HasGUI("HallPanel"));
            Assert.Equal("3", Text("HallPanel", "Anchor_left/left_panel/mail_btn/tip/Label"));
        }

        [Fact]
        public void TakingAnAttachmentAddsItsRewardsAndAShownRoleComesFirst()
        {
            LogInAndOpenTheMail();
            Take(1);
            Assert.Equal(new[] { "Gold", "Diamond", "Rename card" }, Gains());
            // A new player's 100 diamonds plus the 50 from the mail.
            Assert.Equal(150, self.player.jewel);
            Assert.Equal(1500, self.player.gold);
            // Item 1 is the rename card.
            Assert.Equal(2, self.get_item_num(1));
            // Once taken, the button hides, so the attachment cannot be taken twice.
            Assert.False(Find("MailPanel", "detail_panel/get_btn").gameObject.activeSelf);
            Click("GainPanel", "bg");

            Take(2);
            // The role mail shows RoleGetPanel and hides MailPanel until ok is clicked.
            Until(() => GUIRoot.guis["RoleGetPanel"].activeSelf);
            Assert.Equal("Sniper", Text("RoleGetPanel", "HechengPanel/Anchor_bottom/name"));
            Assert.False(GUIRoot.guis["MailPanel"].activeSelf);
            Assert.Contains(self.roles, r => r.template_id == 1002);
            Click("RoleGetPanel", "HechengPanel/Anchor_bottom/ok_btn");
            Assert.True(GUIRoot.guis["MailPanel"].activeSelf && GUIRoot.guis["BackPanel"].activeSelf);
        }

        [Fact]
        public void ARewardThatRaisesTheLevelShowsLevelUpPanelAfterTheGains()
        {
            LogInAndOpenTheMail();
            Take(3);
            // The level rises with the reply, but LevelUpPanel waits until GainPanel is closed.
            Assert.Equal(2, self.player.level);
            Click("GainPanel", "bg");
            Assert.Equal("1", Text("LevelUpPanel", "old_level/num"));
            Assert.Equal("2", Text("LevelUpPanel", "new_level/num"));
        }

        [Fact]
        public void DeletingMailRemovesItAndAnEmptyMailboxShowsItsTip()
        {
            LogInAndOpenTheMail();
            Take(1);
            Click("GainPanel", "bg");
            Click("MailPanel", "detail_panel/del_btn");
            // Deleting one of the four leaves three.
            Until(() => Titles().Length == 3 && !GUIRoot.HasGUI("MaskPanel"));
            Assert.DoesNotContain("Welcome to SHOOTER", Titles());

            Click("MailPanel", "mail_panel/get_all_btn");
            Click("SelectPanel", "double_panel/yes");
            Until(() => GUIRoot.HasGUI("GainPanel") && !GUIRoot.HasGUI("MaskPanel"));
            // Take all gets the two attachments that are left, with the role first.
            Assert.Equal(new[] { "Sniper", "Experience" }, Gains());
            Assert.Equal(0, self.post_num);
            // A role taken through take all still shows RoleGetPanel, which needs its ok.
            Click("RoleGetPanel", "HechengPanel/Anchor_bottom/ok_btn");
            Click("MailPanel", "mail_panel/del_all_btn");
            Click("SelectPanel", "double_panel/yes");
            Until(() => Titles().Length == 0 && !GUIRoot.HasGUI("MaskPanel"));
            // With no rows left, the empty tip shows.
            Assert.True(Find("MailPanel", "empty_panel").gameObject.activeSelf);

            // with nothing left, taking all only says so
            Click("MailPanel", "mail_panel/get_all_btn");
            Click("SelectPanel", "double_panel/yes");
            // No request is sent, so the message is there at once.
            Assert.Equal("Your mailbox is empty.", Text("MessagePanel", "Anchor_top/baseboard/des"));
        }

        [Fact]
        public void TheRewardPopupsTakeTheShapesTheirOtherCallersPass()
        {
            // Reading AppFacade.Instance creates it. There is no login here, so the rest of the
            // setup is done by hand.
            _ = AppFacade.Instance;
            Config.Init();
            GUIRoot.Init();
            GUIRoot.ShowGUI<AchieveAnimation>("AchieveAnimation");
            self.player = new player_t { level = 1 };
            // An old_level equal to the level keeps LevelUpPanel from opening.
            self.old_level = 1;

            // a single Rds (HallPanel's advertisement reward); its icon is named type+id for DetailPanel
            GUIRoot.ShowGUI<GainPanel>("GainPanel", new Rds { type = 1, value1 = 2, value2 = 20 });
            Assert.Equal(new[] { "Diamond" }, Gains());
            // The icon for type 1 and value1 2 is named "1+2".
            Assert.NotNull(Find("GainPanel", "main_panel/reward_root").GetChild(0).Find("1+2"));
            Click("GainPanel", "bg");

            // HallPanel's shape: the panels to hide as a string[], the rewards as a List<Rds> shown when the roles are seen
            GUIRoot.ShowGUI<BackPanel>("BackPanel", 3);
            List<role_t> roles = new List<role_t> { new role_t { guid = 1, template_id = 1002 } };
            GUIRoot.ShowGUI<RoleGetPanel>("RoleGetPanel", roles, new[] { "BackPanel" }, new List<Rds> { new Rds { type = 1, value1 = 1, value2 = 100 } });
            // The panels named to hide stay hidden while the role shows.
            Assert.False(GUIRoot.guis["BackPanel"].activeSelf);
            Click("RoleGetPanel", "HechengPanel/Anchor_bottom/ok_btn");
            Assert.True(GUIRoot.guis["BackPanel"].activeSelf);
            // After ok, the List<Rds> opens GainPanel, and type 1 with value1 1 is Gold.
            Assert.Equal(new[] { "Gold" }, Gains());

            // two parameters (RolePanel, ShopPanel): no rewards after the roles
            GUIRoot.HideGUI("GainPanel");
            GUIRoot.ShowGUI<RoleGetPanel>("RoleGetPanel", roles, new List<string> { "BackPanel" });
            Click("RoleGetPanel", "HechengPanel/Anchor_bottom/ok_btn");
            Assert.False(GUIRoot.HasGUI("GainPanel"));

            // a team joined while the role is shown closes it and shows what it hid
            GUIRoot.ShowGUI<RoleGetPanel>("RoleGetPanel", roles, new List<string> { "BackPanel" });
            Message.OnMessage(new s_message { name = "team_join_msg" });
            Assert.False(GUIRoot.HasGUI("RoleGetPanel"));
            Assert.True(GUIRoot.guis["BackPanel"].activeSelf);
        }
    }
}
