using System;
using SHOOTER;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// SHOOTER's level tasks, daily tasks and achievements as the player reaches them from the hall (dress_btn: LevelTask;
    /// achiv_btn: NewAchievePanel; AchieveAnimation's toast), against the game server stand-in in-process on a free port.
    /// A new player (level 1, 1000 gold) finds level 1's reward and its task "Reach level 1" and the daily "Sign in" finished.
    /// </summary>
    public class ShooterTaskTests : IDisposable
    {
        private readonly Servers.GameServer server;

        /// <summary>
        /// The shooter bundle is loaded before the game server starts; port 0 lets the server take
        /// a free port.
        /// </summary>
        public ShooterTaskTests()
        {
            ShooterHallTests.LoadShooterBundle();
            server = Servers.Program.StartGame(0);
        }

        /// <summary>
        /// Teardown runs in reverse of setup. The connection goes first, and the two frames let the
        /// client handle the disconnect before the shooter's panels are left and the server stops.
        /// </summary>
        public void Dispose()
        {
            GameTcp.Disconnect();
            Player.Frames(2);
            ShooterHallTests.LeaveShooter();
            server.Dispose();
        }

        /// <summary>Logs in; the hall's new announcement, shown first, is read and closed.</summary>
        private void LogIn()
        {
            ShooterHallTests.LogIn(server, "alice");
            // MaskPanel covers the screen while a request waits for its answer, so its going marks
            // the login as answered.
            Until(() => !GUIRoot.HasGUI("MaskPanel"));
            // The announcement may not be shown, and it is closed only if it is there.
            if (GUIRoot.HasGUI("SetPanel"))
            {
                Click("SetPanel", "gonggao_panel/detail_panel/hide_btn");
            }
        }

        private static Transform Find(string panel, string path)
        {
            // Unity's Transform.Find gives null for a path that isn't there, so a wrong path fails
            // in the caller when it touches the result.
            return GUIRoot.guis[panel].transform.Find(path);
        }

        private static void Click(string panel, string path)
        {
            UIEventListener.Get(Find(panel, path).gameObject).Click();
        }

        private static string Text(string panel, string path)
        {
            return Find(panel, path).GetComponent<UILabel>().text;
        }

        private static bool Shown(string panel, string path)
        {
            // activeSelf is the object's own flag. A child reads as shown even when a parent is
            // hidden.
            return Find(panel, path).gameObject.activeSelf;
        }

        private static void Until(Func<bool> condition)
        {
            Player.RunUntil(condition, 10, true);
        }

        /// <summary>Clicks and waits for the server's answer.</summary>
        private static void Take(string panel, string path)
        {
            Click(panel, path);
            // If the click sends no request, MaskPanel never appears and the wait returns at once.
            Until(() => !GUIRoot.HasGUI("MaskPanel"));
        }

        [Fact]
        public void TheTasksListTheirProgressAndAFinishedTasksRewardIsTakenOnce()
        {
            LogIn();
            Click("HallPanel", "Anchor_bottom_left/chat_panel/dress_btn");
            Assert.False(GUIRoot.HasGUI("HallPanel"));

            // the daily tab first: "Sign in" is finished, "Fighter" is not
            Assert.Equal("[E8FCFF]Daily tasks[-]", Text("LevelTask", "left_menu/daily_task/label"));
            Assert.Equal("Sign in", Text("LevelTask", "daily_task_page/daily_task_panel/content/1/title"));
            Assert.True(Shown("LevelTask", "daily_task_page/daily_task_panel/content/1/getUnfinished"));
            Assert.Equal("0/3", Text("LevelTask", "daily_task_page/daily_task_panel/content/2/times_label"));
            Assert.True(Shown("LevelTask", "daily_task_page/daily_task_panel/content/2/unfinished"));
            Take("LevelTask", "daily_task_page/daily_task_panel/content/1/daily_get_btn");
            // 1000 gold plus 100 from "Sign in".
            Assert.Equal(1100, self.player.gold);
            Assert.True(Shown("LevelTask", "daily_task_page/daily_task_panel/content/1/finished"));

            // the level tab: level 1's reward and its tasks; a reward's count has its colour's (gold's first colour is blue),
            // a third-colour reward's count too (Snow, shown in place of task 102's diamonds)
            Config.get_t_task(102).rewards[0].value1 = 4;
            Click("LevelTask", "left_menu/level_task");
            Assert.Equal("Level 1", Text("LevelTask", "level_task_page/top/level_title"));
            Assert.Equal(new Color(0, 0, 1), Find("LevelTask", "level_task_page/rightArea/exp_task/exp_task_1/task/task_rewards/exp_reward_res(Clone)/num_label").GetComponent<UILabel>().color);
            Assert.Equal("x10", Text("LevelTask", "level_task_page/rightArea/exp_task/exp_task_2/task/task_rewards/exp_reward_res(Clone)/num_label"));
            Assert.True(Shown("LevelTask", "level_task_page/leftArea/level_reward/level_btn"));
            Assert.Equal("Reach level 1", Text("LevelTask", "level_task_page/rightArea/exp_task/exp_task_1/task/desc_label"));
            Assert.Equal("0/1", Text("LevelTask", "level_task_page/rightArea/exp_task/exp_task_2/task/score_label"));
            Take("LevelTask", "level_task_page/leftArea/level_reward/level_btn");
            // 1100 plus 500 from level 1's reward. Taking it also raises the level from 1 to 2.
            Assert.Equal(1600, self.player.gold);
            Assert.Equal(150, self.player.jewel);
            Assert.Equal(2, self.player.level);
            // Once taken, the button hides and lyLabel shows in its place, so the reward cannot be
            // taken twice from the panel.
            Assert.False(Shown("LevelTask", "level_task_page/leftArea/level_reward/level_btn"));
            Assert.True(Shown("LevelTask", "level_task_page/leftArea/level_reward/lyLabel"));
            Take("LevelTask", "level_task_page/rightArea/exp_task/exp_task_1/task/get_btn");
            // 1600 plus 200 from task "Reach level 1".
            Assert.Equal(1800, self.player.gold);
            Assert.True(Shown("LevelTask", "level_task_page/rightArea/exp_task/exp_task_1/task/lyLabel"));

            // "go" jumps to the next level with something to take: level 2's reward
            Click("LevelTask", "level_task_page/rightArea/go_btn");
            // Level 1 has nothing left to take: its reward and "Reach level 1" are taken, and its
            // second task stands at 0/1. So "go" moves on to level 2.
            Assert.Equal("Level 2", Text("LevelTask", "level_task_page/top/level_title"));
            Assert.True(Shown("LevelTask", "level_task_page/leftArea/level_reward/level_btn"));
        }

        [Fact]
        public void ATaskNotFinishedOrTakenAlreadyIsRefused()
        {
            LogIn();
            Click("HallPanel", "Anchor_bottom_left/chat_panel/dress_btn");
            Click("LevelTask", "left_menu/level_task");

            // its button takes no click
            Click("LevelTask", "level_task_page/rightArea/exp_task/exp_task_2/task/get_btn");
            // An unfinished task's button sends nothing, so no MaskPanel appears.
            Assert.False(GUIRoot.HasGUI("MaskPanel"));

            // and the server refuses the request, as it does a second take
            LevelTask.Instance.CMSG_TASK(102);
            // The request is sent past the button, so this refusal comes from the server.
            Until(() => GUIRoot.HasGUI("MessagePanel") && Text("MessagePanel", "Anchor_top/baseboard/des") == "This task is not finished.");
            // Task "Reach level 1" is taken properly once, so the request that follows is a second
            // take.
            Take("LevelTask", "level_task_page/rightArea/exp_task/exp_task_1/task/get_btn");
            LevelTask.Instance.CMSG_TASK(101);
            Until(() => Text("MessagePanel", "Anchor_top/baseboard/des") == "This reward was already taken.");
            // 1000 plus 200 from "Reach level 1" only. Neither refused request changed the gold.
            Assert.Equal(1200, self.player.gold);
            Assert.DoesNotContain(102, self.player.task_reward);
        }

        [Fact]
        public void AnAchievementReachedShowsItsToastAndItsPointsAreTaken()
        {
            LogIn();

            // a share is counted, by the client and by the server: every task and achievement of its type
            Message.ShareSuccess();
            // The server's count comes back asynchronously, so the test waits for it before
            // checking the achievement's count.
            Until(() => self.get_task_num(201) == 1);
            Assert.Equal(1, self.get_achieve_num(3));
            // A reached achievement not yet taken sets is_achiv_show.
            self.check_achieve();
            Assert.Equal(1, self.is_achiv_show);

            // reaching level 2 reaches "Growing up": the toast, and the server gives its points
            Click("HallPanel", "Anchor_bottom_left/chat_panel/dress_btn");
            Click("LevelTask", "left_menu/level_task");
            Take("LevelTask", "level_task_page/leftArea/level_reward/level_btn");
            // The server records achievement 1 as rewarded when level 2 is reached, with no click
            // of the player's.
            Until(() => self.player.achieve_reward.Contains(1));
            Transform toast = Find("AchieveAnimation", "Bottom").GetChild(0);
            // The toast fills its labels while it animates, so the test waits for the title.
            Player.RunUntil(() => toast.Find("content/tiaodai/label").GetComponent<UILabel>().text == "Growing up");
            Assert.Equal("Reach level 2", toast.Find("content/desc").GetComponent<UILabel>().text);
            Assert.Equal(10, self.player.achieve_point);
            Click("AchieveAnimation", "content/ok_btn");
            // The closed toast leaves Bottom only after a frame.
            Player.Frames(1);
            Assert.Equal(0, Find("AchieveAnimation", "Bottom").childCount);

            // level 2's task "Share the game" is done: its reward is taken
            Click("LevelTask", "level_task_page/bottomArea/2/circle");
            Assert.Equal("1/1", Text("LevelTask", "level_task_page/rightArea/exp_task/exp_task_1/task/score_label"));
            Take("LevelTask", "level_task_page/rightArea/exp_task/exp_task_1/task/get_btn");
            // 1000 plus 500 from level 1's reward plus 300 from "Share the game".
            Assert.Equal(1800, self.player.gold);
            Assert.Contains(201, self.player.task_reward);
        }

        [Fact]
        public void TheAchievementPanelListsProgressTakesADoneOneAndGoesBack()
        {
            LogIn();
            Message.ShareSuccess();
            Until(() => self.get_achieve_num(3) == 1);
            Click("HallPanel", "Anchor_bottom_left/chat_panel/achiv_btn");
            Assert.False(GUIRoot.HasGUI("HallPanel"));
            Assert.Equal("Growing up", Text("NewAchievePanel", "achieve_view/content/1/name"));
            Assert.Equal("0/2", Text("NewAchievePanel", "achieve_view/content/1/num"));
            Assert.Equal("1/1", Text("NewAchievePanel", "achieve_view/content/3/num"));

            // one not reached is refused; the reached one is taken through the toast's request
            Click("NewAchievePanel", "achieve_view/content/1/get_btn");
            // The refusal is shown at once, with no request to wait for.
            Assert.Equal("Reach this achievement first.", Text("MessagePanel", "Anchor_top/baseboard/des"));
            self.player.achieve_point = 55; // level 2 (30 points); its 10 points go past the last level (3: 60 points)
            Take("NewAchievePanel", "achieve_view/content/3/get_btn");
            // "finished" shows only after the server's answer.
            Until(() => Shown("NewAchievePanel", "achieve_view/content/3/finished"));
            Assert.False(Shown("NewAchievePanel", "achieve_view/content/3/get_btn"));
            // 55 plus the 10 points of the shared achievement.
            Assert.Equal(65, self.player.achieve_point);
            // Taking rebuilds the list, which starts again at the first cell.
            Assert.Equal(0f, Find("NewAchievePanel", "achieve_view/content/1").localPosition.x); // the new list from the first cell

            // the toast counts up from level 2 to the last level
            Transform toast = Find("AchieveAnimation", "Bottom").GetChild(0);
            Player.RunUntil(() => toast.Find("content/tiaodai/label").GetComponent<UILabel>().text == "Sharer");
            // With 55 points the toast starts at level 2 (30 points) and counts up to 3, since 65
            // passes 60.
            Assert.Equal("2", toast.Find("content/lb/achieve_level").GetComponent<UILabel>().text);
            Player.RunUntil(() => toast.Find("content/lb/achieve_level").GetComponent<UILabel>().text == "3");
            Click("AchieveAnimation", "content/ok_btn");

            Click("BackPanel", "Anchor_top_left/top_left_panel/back_btn");
            Until(() => GUIRoot.HasGUI("HallPanel"));
            Assert.False(GUIRoot.HasGUI("NewAchievePanel"));
        }
    }
}
