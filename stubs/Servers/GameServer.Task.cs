// Stand-in for SHOOTER's game server, its level tasks, daily tasks and achievements: each player's progress is kept in the
// player_t lists the client reads at login (level_reward; task_id/task_num/task_reward; daily_id/daily_num/daily_reward,
// daily_point/daily_get_id; achieve_id/achieve_num/achieve_reward, achieve_point), counted by CountAll where the server tells
// the client of what it counts (a share). A reward request is answered from them, as the client's LevelTask and
// AchieveAnimation read them, with the rows of the client's config tables; one not finished or already taken gets ERROR_TEXT.
using System.Collections.Generic;
using landaren;
using protocol.game;

namespace Servers
{
    public sealed partial class GameServer
    {
        private static void TaskError(Session session, string text)
        {
            Send(session, opclient_t.SMSG_ERROR, new smsg_error { code = (int)opclient_t.ERROR_TEXT, text = text });
        }

        /// <summary>A counter of the player's id/num lists (0 when the id has none).</summary>
        private static int Count(List<int> ids, List<int> nums, int id)
        {
            int index = ids.IndexOf(id);
            return index < 0 || index >= nums.Count ? 0 : nums[index];
        }

        private static void AddCount(List<int> ids, List<int> nums, int id, int num)
        {
            int index = ids.IndexOf(id);
            if (index < 0)
            {
                ids.Add(id);
                nums.Add(num);
            }
            else if (index < nums.Count)
            {
                nums[index] += num;
            }
        }

        /// <summary>Something of a count type done num times, as the client's self.add_all_type_num counts it: every task, daily
        /// and achievement of that type not taken yet.</summary>
        private static void CountAll(player_t player, AchieveType type, int num)
        {
            Table<t_task>("t_task").FindAll(x => x.type == (int)type && !player.task_reward.Contains(x.id)).ForEach(x => AddCount(player.task_id, player.task_num, x.id, num));
            Table<t_daily>("t_daily").FindAll(x => x.type == (int)type && !player.daily_reward.Contains(x.id)).ForEach(x => AddCount(player.daily_id, player.daily_num, x.id, num));
            Table<t_achievement>("t_achievement").FindAll(x => x.type_id == (int)type && !player.achieve_reward.Contains(x.id)).ForEach(x => AddCount(player.achieve_id, player.achieve_num, x.id, num));
        }

        /// <summary>A taken task's counter goes, as the client's self.del_*_num drops it.</summary>
        private static void RemoveCount(List<int> ids, List<int> nums, int id)
        {
            int index = ids.IndexOf(id);
            if (index >= 0 && index < nums.Count)
            {
                ids.RemoveAt(index);
                nums.RemoveAt(index);
            }
        }

        /// <summary>Adds the rewards to the player as the client's self.add_reward does (currencies, experience with the levels of
        /// the client's t_exp, items), and to the reply's lists when there are any.</summary>
        private static void GiveRewards(Account account, List<Rds> rewards, smsg_level_reward reply = null)
        {
            player_t player = account.player;
            foreach (Rds rds in rewards)
            {
                if (rds.type == (int)reward_type.RESOURCE && rds.value1 == 3)
                {
                    player.exp += rds.value2;
                    List<t_exp> levels = Table<t_exp>("t_exp");
                    for (t_exp next = levels.Find(x => x.level == player.level + 1); next != null && next.exp > 0 && player.exp >= next.exp; next = levels.Find(x => x.level == player.level + 1))
                    {
                        player.exp -= next.exp;
                        player.level++;
                    }
                }
                else if (rds.type == (int)reward_type.RESOURCE)
                {
                    ShopAddResource(player, rds.value1, rds.value2);
                }
                else if (rds.type == (int)reward_type.ITEM)
                {
                    ShopAddItem(player, rds.value1, rds.value2);
                }
                if (reply != null)
                {
                    reply.types.Add(rds.type);
                    reply.value1s.Add(rds.value1);
                    reply.value2s.Add(rds.value2);
                    reply.value3s.Add(rds.value3);
                }
            }
        }

        /// <summary>After a reward's reply: the player's currencies, which the client sets and shows on its bars.</summary>
        private static void NotifyResource(Session session)
        {
            player_t player = session.account.player;
            Send(session, opclient_t.SMSG_NOTIFY_RESOURCE, new smsg_notify_resource { gold = player.gold, jewel = player.jewel, amc = player.amc, amcp = player.amcp, amcpfrozen = player.amcpfrozen });
        }

        private void CMSG_LEVEL_REWARD(Session session, byte[] body)
        {
            player_t player = session.account.player;
            int level = Read<cmsg_level_reward>(body).level;
            t_exp row = Table<t_exp>("t_exp").Find(x => x.level == level);
            if (row == null || row.rewards.Count == 0 || level > player.level || player.level_reward.Contains(level))
            {
                TaskError(session, level > player.level ? "Reach this level first." : "There is nothing to take.");
                return;
            }
            player.level_reward.Add(level);
            smsg_level_reward msg = new smsg_level_reward();
            GiveRewards(session.account, row.rewards, msg);
            Send(session, opclient_t.SMSG_LEVEL_REWARD, msg);
            NotifyResource(session);
        }

        /// <summary>A counted task (a level's task or a daily), taken once when done target_num times: its counter goes, as the
        /// client's self.del_*_num drops it, and its rewards go to the player.</summary>
        private static bool TakeCounted(Session session, int id, int target, List<Rds> rewards, List<int> ids, List<int> nums, List<int> taken)
        {
            if (taken.Contains(id) || Count(ids, nums, id) < target)
            {
                TaskError(session, taken.Contains(id) ? "This reward was already taken." : "This task is not finished.");
                return false;
            }
            RemoveCount(ids, nums, id);
            taken.Add(id);
            GiveRewards(session.account, rewards);
            return true;
        }

        /// <summary>A level's task, once the player has the level.</summary>
        private void CMSG_TASK(Session session, byte[] body)
        {
            player_t player = session.account.player;
            cmsg_task msg = Read<cmsg_task>(body);
            t_task task = Table<t_task>("t_task").Find(x => x.id == msg.id);
            if (task == null || !Table<t_exp>("t_exp").Exists(x => x.level <= player.level && x.tasks.Contains(task.id)))
            {
                TaskError(session, "This task is not finished.");
            }
            else if (TakeCounted(session, task.id, task.target_num, task.rewards, player.task_id, player.task_num, player.task_reward))
            {
                Send(session, opclient_t.SMSG_TASK, msg); // the client reads nothing from the reply: it names the task
                NotifyResource(session);
            }
        }

        private void CMSG_DAILY(Session session, byte[] body)
        {
            player_t player = session.account.player;
            cmsg_daily msg = Read<cmsg_daily>(body);
            t_daily daily = Table<t_daily>("t_daily").Find(x => x.id == msg.id);
            if (daily == null)
            {
                TaskError(session, "This task is not finished.");
            }
            else if (TakeCounted(session, daily.id, daily.target_num, daily.rewards, player.daily_id, player.daily_num, player.daily_reward))
            {
                Send(session, opclient_t.SMSG_DAILY, msg);
                NotifyResource(session);
            }
        }

        /// <summary>A chest of the daily activity points.</summary>
        private void CMSG_DAILY_REWARD(Session session, byte[] body)
        {
            player_t player = session.account.player;
            cmsg_daily_reward msg = Read<cmsg_daily_reward>(body);
            tdic_daily_reward chest = Table<tdic_daily_reward>("t_daily_reward").Find(x => x.id == msg.id);
            if (chest == null || player.daily_get_id.Contains(chest.id) || player.daily_point < chest.point)
            {
                TaskError(session, "Not enough activity points.");
                return;
            }
            player.daily_get_id.Add(chest.id);
            GiveRewards(session.account, new List<Rds> { new Rds { type = chest.type, value1 = chest.value1, value2 = chest.value2, value3 = chest.value3 } });
            Send(session, opclient_t.SMSG_DAILY_REWARD, msg);
            NotifyResource(session);
        }

        /// <summary>An achievement reached: its points go to the player.</summary>
        private void CMSG_ACHIEVE(Session session, byte[] body)
        {
            player_t player = session.account.player;
            cmsg_achieve msg = Read<cmsg_achieve>(body);
            t_achievement achieve = Table<t_achievement>("t_achievement").Find(x => x.id == msg.id);
            if (achieve == null || player.achieve_reward.Contains(achieve.id) || Progress(session.account, achieve) < achieve.target_num)
            {
                TaskError(session, "This achievement is not reached.");
                return;
            }
            RemoveCount(player.achieve_id, player.achieve_num, achieve.id);
            player.achieve_reward.Add(achieve.id);
            player.achieve_time.Add(Now);
            player.achieve_point += achieve.point;
            Send(session, opclient_t.SMSG_ACHIEVE, msg);
        }

        /// <summary>How far the player is, as the client's LuaAchieve reads it: roles owned (1, of a sex and colour), account level (2),
        /// a role's level (3); the other types are counted.</summary>
        private static int Progress(Account account, t_achievement achieve)
        {
            switch (achieve.type_id)
            {
                case 1:
                    List<t_role> roles = Table<t_role>("t_role");
                    return account.roles.FindAll(r => roles.Exists(t => t.id == r.template_id && (achieve.param1 == 2 || achieve.param1 == t.sex) && (achieve.param2 == 0 || achieve.param2 == t.color))).Count;
                case 2:
                    return account.player.level;
                case 3:
                    role_t role = account.roles.Find(r => r.template_id == achieve.param1);
                    return role == null ? 0 : role.level;
                default:
                    return Count(account.player.achieve_id, account.player.achieve_num, achieve.id);
            }
        }
    }
}
