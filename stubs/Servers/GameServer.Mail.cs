// Stand-in for SHOOTER's game server, its mail: each player's mails kept in memory (a new player finds a few, some with
// attachments), looked at, read, taken (the rewards are added to the player, as the client adds them) and deleted as the
// client asks. Mail older than 7 days is gone, as the client's MailPanel drops it.
using System.Collections.Generic;
using landaren;
using protocol.game;

namespace Servers
{
    public sealed partial class GameServer
    {
        private const ulong MailLife = 7UL * 24 * 3600 * 1000;
        private const ulong Hour = 3600UL * 1000;

        private sealed partial class Account
        {
            public List<post_t> posts;
        }

        private static List<t_exp> levels;

        /// <summary>The mails a new player finds: (hours ago, title, text, rewards as type, value1, value2).</summary>
        private static readonly (int hours, string title, string text, int[] rewards)[] FirstMails =
        {
            (0, "Welcome to SHOOTER", "A gift to start with: gold, diamonds and two rename cards.", new[] { 1, 1, 500, 1, 2, 50, 2, 1, 2 }),
            (1, "A new recruit", "The Sniper joins your squad.", new[] { 3, 1002, 1 }),
            (24, "Training pack", "Experience for your first steps.", new[] { 1, 3, 250 }),
            (48, "Server notice", "The servers were updated. Have fun!", new int[0]),
        };

        /// <summary>The account's mails (the first look gives a new player the FirstMails), less those past their 7 days.</summary>
        private static List<post_t> Posts(Account account)
        {
            ulong now = Now;
            if (account.posts == null)
            {
                account.posts = new List<post_t>();
                for (int i = 0; i < FirstMails.Length; i++)
                {
                    post_t post = new post_t
                    {
                        guid = account.player.guid * 1000 + (ulong)i + 1,
                        player_guid = account.player.guid,
                        send_date = now - (ulong)FirstMails[i].hours * Hour,
                        title = FirstMails[i].title,
                        text = FirstMails[i].text,
                        sender_name = "SHOOTER",
                    };
                    int[] rewards = FirstMails[i].rewards;
                    for (int j = 0; j < rewards.Length; j += 3)
                    {
                        post.type.Add(rewards[j]);
                        post.value1.Add(rewards[j + 1]);
                        post.value2.Add(rewards[j + 2]);
                        post.value3.Add(0);
                    }
                    post.is_pick = post.type.Count == 0 ? 1 : 0; // nothing to take
                    account.posts.Add(post);
                }
            }
            account.posts.RemoveAll(p => p.send_date + MailLife <= now);
            return account.posts;
        }

        /// <summary>The hall's mail count: unread mail without attachment, and mail whose attachment is not taken.</summary>
        private static int PostNum(Account account)
        {
            return Posts(account).FindAll(p => p.type.Count == 0 ? p.is_read == 0 : p.is_pick == 0).Count;
        }

        private static post_t FindPost(Session session, ulong guid)
        {
            return Posts(session.account).Find(p => p.guid == guid);
        }

        private void CMSG_POST_LOOK(Session session, byte[] body)
        {
            smsg_post_look msg = new smsg_post_look();
            msg.posts.AddRange(Posts(session.account));
            Send(session, opclient_t.SMSG_POST_LOOK, msg);
        }

        private void CMSG_POST_READ(Session session, byte[] body)
        {
            cmsg_post_read msg = Read<cmsg_post_read>(body);
            post_t post = FindPost(session, msg.post_guid);
            if (post == null)
            {
                SendError(session, "This mail is gone.");
                return;
            }
            post.is_read = 1;
            Send(session, opclient_t.SMSG_POST_READ, msg); // the client reads nothing from the reply: it names the mail
        }

        private void CMSG_POST_GET(Session session, byte[] body)
        {
            post_t post = FindPost(session, Read<cmsg_post_get>(body).post_guid);
            if (post == null || post.is_pick == 1)
            {
                SendError(session, post == null ? "This mail is gone." : "The attachment was already taken.");
                return;
            }
            smsg_post_get msg = new smsg_post_get();
            TakePost(session.account, post, msg.types, msg.value1s, msg.value2s, msg.value3s, msg.roles);
            Send(session, opclient_t.SMSG_POST_GET, msg);
        }

        private void CMSG_POST_DELETE(Session session, byte[] body)
        {
            cmsg_post_delete msg = Read<cmsg_post_delete>(body);
            post_t post = FindPost(session, msg.post_guid);
            if (post == null || post.is_pick == 0)
            {
                SendError(session, post == null ? "This mail is gone." : "Take the attachment first.");
                return;
            }
            session.account.posts.Remove(post);
            Send(session, opclient_t.SMSG_POST_DELETE, msg);
        }

        /// <summary>Takes every attachment left and marks every mail read.</summary>
        private void CMSG_POST_GET_ALL(Session session, byte[] body)
        {
            smsg_post_get_all msg = new smsg_post_get_all();
            foreach (post_t post in Posts(session.account))
            {
                if (post.is_pick == 0 || post.is_read == 0)
                {
                    msg.post_guids.Add(post.guid);
                    TakePost(session.account, post, msg.types, msg.value1s, msg.value2s, msg.value3s, msg.roles);
                }
            }
            Send(session, opclient_t.SMSG_POST_GET_ALL, msg);
        }

        /// <summary>Deletes every mail that is read and has nothing left to take.</summary>
        private void CMSG_POST_DELETE_ALL(Session session, byte[] body)
        {
            smsg_post_delete_all msg = new smsg_post_delete_all();
            foreach (post_t post in Posts(session.account))
            {
                if (post.is_pick == 1 && post.is_read == 1)
                {
                    msg.post_guids.Add(post.guid);
                }
            }
            session.account.posts.RemoveAll(p => msg.post_guids.Contains(p.guid));
            Send(session, opclient_t.SMSG_POST_DELETE_ALL, msg);
        }

        /// <summary>Marks the mail read and taken; its rewards go to the player and into the reply's lists.</summary>
        private static void TakePost(Account account, post_t post, List<int> types, List<int> value1s, List<int> value2s, List<int> value3s, List<role_t> roles)
        {
            post.is_read = 1;
            if (post.is_pick == 1)
            {
                return;
            }
            post.is_pick = 1;
            for (int i = 0; i < post.type.Count; i++)
            {
                types.Add(post.type[i]);
                value1s.Add(post.value1[i]);
                value2s.Add(post.value2[i]);
                value3s.Add(post.value3[i]);
                role_t role = AddReward(account, post.type[i], post.value1[i], post.value2[i]);
                if (role != null)
                {
                    roles.Add(role);
                }
            }
        }

        /// <summary>
        /// Adds a reward to the player as the client's self.add_reward does: resources (gold 1, diamonds 2, experience 3 with
        /// the levels of the client's t_exp table, snow 4), items, or a role (returned: the client adds it from the reply).
        /// </summary>
        private static role_t AddReward(Account account, int type, int value1, int value2)
        {
            player_t player = account.player;
            switch ((reward_type)type)
            {
                case reward_type.RESOURCE when value1 == 1:
                    player.gold += value2;
                    break;
                case reward_type.RESOURCE when value1 == 2:
                    player.jewel += value2;
                    break;
                case reward_type.RESOURCE when value1 == 3:
                    AddExp(player, value2);
                    break;
                case reward_type.RESOURCE when value1 == 4:
                    player.snow += value2;
                    break;
                case reward_type.ITEM:
                    int index = player.item_id.IndexOf(value1);
                    if (index < 0)
                    {
                        player.item_id.Add(value1);
                        player.item_num.Add(value2);
                    }
                    else
                    {
                        player.item_num[index] += value2;
                    }
                    break;
                case reward_type.ROLE:
                    return ShopNewRole(account, value1);
            }
            return null;
        }

        private static void AddExp(player_t player, int num)
        {
            if (levels == null)
            {
                levels = Table<t_exp>("t_exp");
            }
            player.exp += num;
            t_exp next = levels.Find(l => l.level == player.level + 1);
            while (next != null && next.exp > 0 && player.exp >= next.exp)
            {
                player.exp -= next.exp;
                player.level++;
                next = levels.Find(l => l.level == player.level + 1);
            }
        }
    }
}
