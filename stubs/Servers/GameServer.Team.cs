// SHOOTER's team requests (TeamPanel, NoticePanel's invites, the hall's mode panel): teams kept in memory, a paid team costs
// the ticket of t_mode (in amcp), invites with a 30 s cooldown, and matching: after MatchTime the team is sent to a room of
// the battle server (Battle) with SMSG_MATCH_TEAM_NOTICE.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using landaren;
using protocol.game;

namespace Servers
{
    public sealed partial class GameServer
    {
        private const int TeamSize = 5;
        private const int ChargeTeam = 2;
        private const int ErrorInviteTooOften = 50207;
        private static readonly TimeSpan InviteCooldown = TimeSpan.FromSeconds(30);

        /// <summary>The battle server matched teams go to (none: the match fails to create a room).</summary>
        public BattleServer Battle;

        /// <summary>How long matching takes.</summary>
        public TimeSpan MatchTime = TimeSpan.FromSeconds(2);

        private readonly List<Team> teams = new List<Team>();
        private int nextTeamId;

        private sealed partial class Account
        {
            public Team team;
            public Dictionary<ulong, DateTime> invited = new Dictionary<ulong, DateTime>();
        }

        private sealed class Team
        {
            public int id;
            public int type;
            public List<Account> members = new List<Account>(); // the leader first
            public CancellationTokenSource match;
        }

        private void CMSG_TEAM_CREATE(Session session, byte[] body)
        {
            cmsg_team_create msg = Read<cmsg_team_create>(body);
            player_t player = session.account.player;
            lock (teams)
            {
                if (msg.team_type == ChargeTeam)
                {
                    ulong cost = (ulong)TicketCost();
                    if (player.amcp < cost)
                    {
                        SendError(session, opclient_t.ERROR_TICKET_FEE_NOT_ENOUGH);
                        return;
                    }
                    player.amcp -= cost;
                    Send(session, opclient_t.SMSG_NOTIFY_RESOURCE, new smsg_notify_resource { op = 6, gold = player.gold, jewel = player.jewel, amc = player.amc, amcp = player.amcp, amcpfrozen = player.amcpfrozen });
                }
                Leave(session.account);
                Team team = new Team { id = ++nextTeamId, type = msg.team_type };
                team.members.Add(session.account);
                session.account.team = team;
                teams.Add(team);
                Send(session, opclient_t.SMSG_TEAM_CREATE, new smsg_team_create { team = TeamMsg(team) });
            }
        }

        private void CMSG_TEAM_LIST(Session session, byte[] body)
        {
            cmsg_team_list msg = Read<cmsg_team_list>(body);
            smsg_team_list reply = new smsg_team_list { count = msg.count, index = msg.index };
            lock (teams)
            {
                List<Team> list = teams.Where(t => t.type == msg.team_type).ToList();
                reply.all = list.Count;
                foreach (Team team in list.Skip(msg.index).Take(msg.count))
                {
                    reply.team_list.Add(new msg_team_info { team_id = team.id, leader = PlayerMsg(team.members[0]), player_num = team.members.Count, status = team.match != null || team.members.Count >= TeamSize ? 2 : 1, team_type = team.type });
                }
            }
            Send(session, opclient_t.SMSG_TEAM_LIST, reply);
        }

        /// <summary>Joins the team of a player (the leader of a listed team, or who sent an invite).</summary>
        private void CMSG_TEAM_JOIN(Session session, byte[] body)
        {
            cmsg_team_join msg = Read<cmsg_team_join>(body);
            lock (teams)
            {
                Team team = teams.FirstOrDefault(t => t.members.Any(m => m.acc.guid == msg.player_guid));
                string error = team == null ? "The team no longer exists." : team.members.Count >= TeamSize ? "The team is full." : null;
                if (error != null)
                {
                    Send(session, opclient_t.SMSG_ERROR, new smsg_error { code = (int)opclient_t.ERROR_TEXT, text = error });
                    return;
                }
                if (team.match != null)
                {
                    SendError(session, opclient_t.ERROR_TEAM_MATCHING);
                    return;
                }
                Leave(session.account);
                msg_team_member member = MemberMsg(team, session.account);
                ToTeam(team, opclient_t.SMSG_TEAM_OTHER_JOIN, new smsg_team_other_join { member = member });
                team.members.Add(session.account);
                session.account.team = team;
                Send(session, opclient_t.SMSG_TEAM_JOIN, new smsg_team_join { team = TeamMsg(team) });
            }
        }

        /// <summary>Recommended players: the others online who are not in a team.</summary>
        private void CMSG_TEAM_TUIJIAN(Session session, byte[] body)
        {
            smsg_team_tuijian reply = new smsg_team_tuijian();
            lock (teams)
            {
                foreach (Account account in sessions.Keys.Select(s => s.account).Where(a => a != null && a != session.account && a.team == null).Distinct().Take(10))
                {
                    reply.players.Add(PlayerMsg(account));
                }
            }
            Send(session, opclient_t.SMSG_TEAM_TUIJIAN, reply);
        }

        private void CMSG_TEAM_INVERT(Session session, byte[] body)
        {
            cmsg_team_invert msg = Read<cmsg_team_invert>(body);
            Account account = session.account;
            lock (teams)
            {
                Session target = SessionOf(msg.target_guid);
                if (account.team == null || target == null)
                {
                    Send(session, opclient_t.SMSG_ERROR, new smsg_error { code = (int)opclient_t.ERROR_TEXT, text = account.team == null ? "You are not in a team." : "The player is offline." });
                    return;
                }
                if (account.invited.TryGetValue(msg.target_guid, out DateTime at) && DateTime.UtcNow - at < InviteCooldown)
                {
                    SendError(session, (opclient_t)ErrorInviteTooOften);
                    return;
                }
                account.invited[msg.target_guid] = DateTime.UtcNow;
                Send(target, opclient_t.SMSG_TEAM_INVERT, new smsg_team_invert { player = PlayerMsg(account), team_type = account.team.type });
                Send(session, opclient_t.SMSG_TEAM_INVERT_FROM, new smsg_team_invert_from { target_guid = msg.target_guid });
            }
        }

        private void CMSG_TEAM_KICK(Session session, byte[] body)
        {
            cmsg_team_kick msg = Read<cmsg_team_kick>(body);
            lock (teams)
            {
                Team team = session.account.team;
                Account target = team?.members.FirstOrDefault(m => m.acc.guid == msg.target_guid);
                if (target == null || team.members[0] != session.account || target == session.account)
                {
                    Send(session, opclient_t.SMSG_ERROR, new smsg_error { code = (int)opclient_t.ERROR_TEXT, text = "Only the leader can remove a member." });
                    return;
                }
                ToTeam(team, opclient_t.SMSG_TEAM_KICK, new smsg_team_kick { player_guid = target.acc.guid });
                team.members.Remove(target);
                target.team = null;
            }
        }

        private void CMSG_TEAM_EXIT(Session session, byte[] body)
        {
            lock (teams)
            {
                Send(session, opclient_t.SMSG_TEAM_EXIT, new smsg_team_exit { player_guid = session.account.acc.guid });
                Leave(session.account);
            }
        }

        private void CMSG_TEAM_CHAT(Session session, byte[] body)
        {
            cmsg_team_chat msg = Read<cmsg_team_chat>(body);
            lock (teams)
            {
                if (session.account.team != null && !string.IsNullOrWhiteSpace(msg.text))
                {
                    ToTeam(session.account.team, opclient_t.SMSG_TEAM_CHAT, new smsg_team_chat { player_guid = session.account.acc.guid, text = msg.text });
                }
            }
        }

        /// <summary>Starts (op 1) or cancels (op 2) the matching of the leader's team.</summary>
        private void CMSG_MATCH_TEAM_OP(Session session, byte[] body)
        {
            cmsg_hall_match_team msg = Read<cmsg_hall_match_team>(body);
            lock (teams)
            {
                Team team = session.account.team;
                if (team == null || team.id != msg.team_id || team.members[0] != session.account)
                {
                    Send(session, opclient_t.SMSG_ERROR, new smsg_error { code = (int)opclient_t.ERROR_TEXT, text = "Only the leader can start matching." });
                    return;
                }
                if (msg.op == 1 && team.match == null)
                {
                    team.match = new CancellationTokenSource();
                    _ = Match(team, team.match.Token);
                }
                else if (msg.op == 2 && team.match != null)
                {
                    team.match.Cancel();
                    team.match = null;
                }
                else
                {
                    SendError(session, opclient_t.ERROR_TEAM_MATCHING);
                    return;
                }
                ToTeam(team, opclient_t.SMSG_MATCH_TEAM_OP, new smsg_hall_match_team { op = msg.op, begin = Now });
            }
        }

        /// <summary>After MatchTime the team goes to battle: a room on the battle server, its address to every member; the team ends.</summary>
        private async Task Match(Team team, CancellationToken cancel)
        {
            try
            {
                await Task.Delay(MatchTime, cancel);
            }
            catch (TaskCanceledException)
            {
                return;
            }
            lock (teams)
            {
                if (cancel.IsCancellationRequested)
                {
                    return;
                }
                smsg_hall_team_match_notice notice = new smsg_hall_team_match_notice { type = 3 };
                if (Battle != null)
                {
                    List<Account> members = team.members.ToList();
                    Battle.Open(members.Count, () => BattleEnd(members, team.type));
                    notice = new smsg_hall_team_match_notice { type = 1, code = Guid.NewGuid().ToString("N"), tcp_ip = Host, tcp_port = Battle.TcpPort, udp_ip = Host, udp_port = Battle.UdpPort };
                }
                ToTeam(team, opclient_t.SMSG_MATCH_TEAM_NOTICE, notice);
                team.match = null;
                if (Battle != null)
                {
                    team.members.ForEach(m => m.team = null);
                    teams.Remove(team);
                }
            }
        }

        /// <summary>Takes a player out of their team (the next member leads; an empty team ends), telling the other members.</summary>
        private void Leave(Account account)
        {
            Team team = account.team;
            if (team == null)
            {
                return;
            }
            team.match?.Cancel();
            team.match = null;
            team.members.Remove(account);
            account.team = null;
            ToTeam(team, opclient_t.SMSG_TEAM_EXIT, new smsg_team_exit { player_guid = account.acc.guid, leader_guid = team.members.Count > 0 ? team.members[0].acc.guid : 0 });
            if (team.members.Count == 0)
            {
                teams.Remove(team);
            }
        }

        private void ToTeam<T>(Team team, opclient_t opcode, T msg)
        {
            foreach (Account member in team.members)
            {
                Session session = SessionOf(member.acc.guid);
                if (session != null)
                {
                    Send(session, opcode, msg);
                }
            }
        }

        private Session SessionOf(ulong guid)
        {
            return sessions.Keys.FirstOrDefault(s => s.account != null && s.account.acc.guid == guid);
        }

        private static msg_team TeamMsg(Team team)
        {
            msg_team msg = new msg_team { team_id = team.id, team_type = team.type };
            msg.member.AddRange(team.members.Select(m => MemberMsg(team, m)));
            return msg;
        }

        private static msg_team_member MemberMsg(Team team, Account account)
        {
            return new msg_team_member
            {
                member_type = team.members.Count > 0 && team.members[0] == account ? 1 : 0,
                player = new msg_battle_player_info { guid = account.acc.guid, name = account.player.name, role_id = RoleOn(account) },
            };
        }

        /// <summary>The t_role id of the role the player has on.</summary>
        private static int RoleOn(Account account)
        {
            return account.roles.FirstOrDefault(r => r.guid == account.player.role_on)?.template_id ?? FirstRole;
        }

        private static msg_team_player PlayerMsg(Account account)
        {
            player_t p = account.player;
            return new msg_team_player { guid = p.guid, name = p.name, sex = p.sex, avatar = p.avatar_on, toukuang = p.toukuang_on, cup = p.cup };
        }

        /// <summary>The ticket of a paid team: t_mode's ticketCostNum of mode 2 (as TeamPanel reads it).</summary>
        private static int TicketCost()
        {
            return Table<tdic_mode>("t_mode")[ChargeTeam].ticketCostNum;
        }
    }
}
