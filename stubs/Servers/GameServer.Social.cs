// Stand-in for SHOOTER's game server, its social part: friends, friend requests and black lists kept per player in memory,
// a player's profile for others, world chat to every logged-in player and private chat between friends.
using System.Collections.Generic;
using System.Linq;
using landaren;
using protocol.game;

namespace Servers
{
    public sealed partial class GameServer
    {
        private const int SOCIAL_APPLY = 1;
        private const int SOCIAL_FRIEND = 2;
        private const int SOCIAL_BLACK = 3;

        private sealed partial class Account
        {
            public List<ulong> friends = new List<ulong>();
            public List<ulong> blacks = new List<ulong>();
            /// <summary>Friend requests received: the applicant and the text they sent.</summary>
            public Dictionary<ulong, string> applies = new Dictionary<ulong, string>();
        }

        private Account FindAccount(ulong guid)
        {
            lock (accounts)
            {
                return accounts.Values.FirstOrDefault(a => a.player.guid == guid);
            }
        }

        private Session Online(ulong guid)
        {
            return sessions.Keys.FirstOrDefault(s => s.account != null && s.account.player.guid == guid && s.client.Connected);
        }

        private void Notify<T>(ulong guid, opclient_t opcode, T msg)
        {
            Session session = Online(guid);
            if (session != null)
            {
                Send(session, opcode, msg);
            }
        }

        private static void SendError(Session session, string text)
        {
            Send(session, opclient_t.SMSG_ERROR, new smsg_error { code = (int)opclient_t.ERROR_TEXT, text = text });
        }

        /// <summary>The row of `target` in the lists of `owner` (sflag 2: online).</summary>
        private social_t Social(Account owner, Account target, int stype)
        {
            player_t p = target.player;
            string verify;
            owner.applies.TryGetValue(p.guid, out verify);
            return new social_t
            {
                guid = p.guid, player_guid = owner.player.guid, target_guid = p.guid, name = p.name, cup = p.cup, avatar = p.avatar_on,
                toukuang = p.toukuang_on, region_id = p.region_id, level = p.level, sex = p.sex, stype = stype,
                sflag = Online(p.guid) != null ? 2 : 0, verify = verify ?? "",
            };
        }

        private static smsg_chat Chat(Account from, string text)
        {
            player_t p = from.player;
            return new smsg_chat { text = text, player_guid = p.guid, player_name = p.name, sex = p.sex, level = p.level, avatar = p.avatar_on, toukuang = p.toukuang_on, region_id = p.region_id };
        }

        /// <summary>After the player is sent: its social lists, its friends told it is online, the others a system message.</summary>
        partial void SocialIn(Session session)
        {
            Account me = session.account;
            Send(session, opclient_t.SMSG_SOCIAL_DATA, new smsg_social_data { friend_guids = new List<ulong>(me.friends), black_guids = new List<ulong>(me.blacks), apply_num = me.applies.Count });
            foreach (ulong friend in me.friends)
            {
                Notify(friend, opclient_t.SMSG_SOCIAL_STAT, new smsg_social_stat { target_guid = me.player.guid, name = me.player.name, stat = 2 });
            }
            foreach (Session other in sessions.Keys.Where(s => s.account != null && s.account != me))
            {
                Send(other, opclient_t.SMSG_SYS_INFO, new smsg_sys_info { text = me.player.name + " has entered the game." });
            }
        }

        /// <summary>A dropped connection: its friends see it offline.</summary>
        partial void SocialOut(Session session)
        {
            if (session.account != null && Online(session.account.player.guid) == null)
            {
                foreach (ulong friend in session.account.friends)
                {
                    Notify(friend, opclient_t.SMSG_SOCIAL_STAT, new smsg_social_stat { target_guid = session.account.player.guid, name = session.account.player.name, stat = 0 });
                }
            }
        }

        private void CMSG_SOCIAL_LOOK(Session session, byte[] body)
        {
            cmsg_social_look msg = Read<cmsg_social_look>(body);
            Account me = session.account;
            smsg_social_look look = new smsg_social_look();
            lock (accounts)
            {
                IEnumerable<ulong> guids = msg.type == SOCIAL_APPLY ? me.applies.Keys : msg.type == SOCIAL_BLACK ? me.blacks : me.friends;
                look.socials.AddRange(guids.Select(g => Social(me, FindAccount(g), msg.type)));
            }
            Send(session, opclient_t.SMSG_SOCAIL_LOOK, look);
        }

        /// <summary>Players whose name or id is the text (not oneself).</summary>
        private void CMSG_SOCIAL_SEARCH(Session session, byte[] body)
        {
            cmsg_soical_search msg = Read<cmsg_soical_search>(body);
            Account me = session.account;
            smsg_social_look look = new smsg_social_look();
            lock (accounts)
            {
                look.socials.AddRange(accounts.Values.Where(a => a != me && (a.player.name == msg.name || a.player.guid.ToString() == msg.name)).Select(a => Social(me, a, 0)));
            }
            Send(session, opclient_t.SMSG_SOCIAL_SEARCH, look);
        }

        private void CMSG_SOCIAL_APPLY(Session session, byte[] body)
        {
            cmsg_social_apply msg = Read<cmsg_social_apply>(body);
            Account me = session.account;
            Account target = FindAccount(msg.target_guid);
            lock (accounts)
            {
                if (target == null || target == me)
                {
                    SendError(session, "No such player.");
                    return;
                }
                if (me.friends.Contains(target.player.guid))
                {
                    SendError(session, "You are friends already.");
                    return;
                }
                if (target.blacks.Contains(me.player.guid))
                {
                    SendError(session, "The player does not take your requests.");
                    return;
                }
                target.applies[me.player.guid] = msg.verify;
                me.blacks.Remove(target.player.guid);
            }
            Send(session, opclient_t.SMSG_SOCIAL_APPLY, new smsg_social_apply());
            Notify(target.player.guid, opclient_t.SMSG_SOCIAL_APPLY_RECEIVE, new smsg_social_apply { num = target.applies.Count });
        }

        /// <summary>Accepting a request makes both friends; refusing it answers the one who refuses with its own guid.</summary>
        private void CMSG_SOCIAL_ADD(Session session, byte[] body)
        {
            cmsg_social_add msg = Read<cmsg_social_add>(body);
            Account me = session.account;
            Account other = FindAccount(msg.target_guid);
            lock (accounts)
            {
                if (other == null || !me.applies.ContainsKey(msg.target_guid))
                {
                    SendError(session, "There is no such request.");
                    return;
                }
                me.applies.Remove(msg.target_guid);
                if (msg.agree)
                {
                    other.applies.Remove(me.player.guid);
                    me.blacks.Remove(other.player.guid);
                    other.blacks.Remove(me.player.guid);
                    me.friends.Add(other.player.guid);
                    other.friends.Add(me.player.guid);
                }
            }
            if (msg.agree)
            {
                Send(session, opclient_t.SMSG_SOCIAL_ADD, new smsg_social_add { social = Social(me, other, SOCIAL_FRIEND) });
                Notify(other.player.guid, opclient_t.SMSG_SOCIAL_ADD, new smsg_social_add { social = Social(other, me, SOCIAL_FRIEND) });
            }
            else
            {
                Send(session, opclient_t.SMSG_SOCIAL_DELETE, new smsg_social_delete { target_guid = me.player.guid });
            }
        }

        /// <summary>0 clears the black list; a black-listed player leaves it; a friend is dropped on both sides.</summary>
        private void CMSG_SOCIAL_DELETE(Session session, byte[] body)
        {
            cmsg_social_delete msg = Read<cmsg_social_delete>(body);
            Account me = session.account;
            bool friend;
            lock (accounts)
            {
                if (msg.target_guid == 0)
                {
                    me.blacks.Clear();
                    friend = false;
                }
                else if (me.blacks.Remove(msg.target_guid))
                {
                    friend = false;
                }
                else if (me.friends.Remove(msg.target_guid))
                {
                    FindAccount(msg.target_guid).friends.Remove(me.player.guid);
                    friend = true;
                }
                else
                {
                    SendError(session, "The player is not in your lists.");
                    return;
                }
            }
            Send(session, opclient_t.SMSG_SOCIAL_DELETE, new smsg_social_delete { target_guid = msg.target_guid });
            if (friend)
            {
                Notify(msg.target_guid, opclient_t.SMSG_SOCIAL_DELETE, new smsg_social_delete { target_guid = me.player.guid });
            }
        }

        private void CMSG_SOCIAL_BLACK(Session session, byte[] body)
        {
            cmsg_social_black msg = Read<cmsg_social_black>(body);
            Account me = session.account;
            Account other = FindAccount(msg.target_guid);
            bool friend;
            lock (accounts)
            {
                if (other == null || other == me)
                {
                    SendError(session, "No such player.");
                    return;
                }
                friend = me.friends.Remove(other.player.guid);
                other.friends.Remove(me.player.guid);
                me.applies.Remove(other.player.guid);
                if (!me.blacks.Contains(other.player.guid))
                {
                    me.blacks.Add(other.player.guid);
                }
            }
            Send(session, opclient_t.SMSG_SOCIAL_BLACK, new smsg_social_add { social = Social(me, other, SOCIAL_BLACK) });
            if (friend)
            {
                Notify(other.player.guid, opclient_t.SMSG_SOCIAL_DELETE, new smsg_social_delete { target_guid = me.player.guid });
            }
        }

        /// <summary>Private chat: to the friend and back to the sender.</summary>
        private void CMSG_SOCIAL_CHAT(Session session, byte[] body)
        {
            cmsg_social_chat msg = Read<cmsg_social_chat>(body);
            Account me = session.account;
            if (!me.friends.Contains(msg.target_guid))
            {
                SendError(session, "You can only chat with your friends.");
                return;
            }
            smsg_chat chat = Chat(me, msg.text);
            Send(session, opclient_t.SMSG_SOCIAL_CHAT, chat);
            Notify(msg.target_guid, opclient_t.SMSG_SOCIAL_CHAT, chat);
        }

        /// <summary>World chat: to every logged-in player.</summary>
        private void CMSG_CHAT(Session session, byte[] body)
        {
            smsg_chat chat = Chat(session.account, Read<cmsg_chat>(body).text);
            foreach (Session other in sessions.Keys.Where(s => s.account != null))
            {
                Send(other, opclient_t.SMSG_CHAT, chat);
            }
        }

        private void CMSG_PLAYER_LOOK(Session session, byte[] body)
        {
            Account other = FindAccount(Read<cmsg_player_look>(body).target_guid);
            if (other == null)
            {
                SendError(session, "No such player.");
                return;
            }
            Send(session, opclient_t.SMSG_PLAYER_LOOK, new smsg_player_look { player = other.player });
        }
    }
}
