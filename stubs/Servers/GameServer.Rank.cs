// Stand-in for SHOOTER's game server, its rank boards: computed on each request from the players the server knows, by the
// board's value (RankType: trophies, achievement points, best score, most kills, longest kill streak), highest first, the
// earlier player first on equal values, as many as the board's t_rank_type row allows. The friends board's gold gift: once to
// each friend, 10 in all (the stand-in has no day change), and the friend is told.
using System.Collections.Generic;
using System.Linq;
using landaren;
using protocol.game;

namespace Servers
{
    public sealed partial class GameServer
    {
        private static List<tdic_rank_type> rankTypes;

        private static int RankValue(player_t player, int code)
        {
            switch ((RankType)code)
            {
                case RankType.T1_TUHAOBANG:
                    return player.cup;
                case RankType.T1_ACHIPONT:
                    return player.achieve_point;
                case RankType.T1_HUOSHAN:
                    return player.max_score;
                case RankType.T1_SHUIJING:
                    return player.max_sha;
                default:
                    return player.max_lsha;
            }
        }

        private void CMSG_RANK(Session session, byte[] body)
        {
            int code = Read<cmsg_rank>(body).id;
            rankTypes ??= Table<tdic_rank_type>("t_rank_type");
            tdic_rank_type type = rankTypes.Find(t => t.id == code);
            if (type == null)
            {
                SendError(session, "There is no such board.");
                return;
            }
            List<player_t> players;
            lock (accounts)
            {
                players = accounts.Values.Select(a => a.player).OrderByDescending(p => RankValue(p, code)).ThenBy(p => p.guid).Take(type.num).ToList();
            }
            rank_t rank = new rank_t { guid = (ulong)code };
            foreach (player_t p in players)
            {
                rank.player_guid.Add(p.guid);
                rank.name.Add(p.name);
                rank.sex.Add(p.sex);
                rank.level.Add(p.level);
                rank.avatar.Add(p.avatar_on);
                rank.toukuang.Add(p.toukuang_on);
                rank.region_id.Add(p.region_id);
                rank.name_color.Add(0);
                rank.value.Add(RankValue(p, code));
            }
            Send(session, opclient_t.SMSG_RANK, new smsg_rank { rank = rank });
        }

        private const int GiftsPerDay = 10;

        private void CMSG_SOCIAL_GIFT(Session session, byte[] body)
        {
            cmsg_social_gift msg = Read<cmsg_social_gift>(body);
            player_t me = session.account.player;
            if (!session.account.friends.Contains(msg.target_guid))
            {
                SendError(session, "Only friends take gold.");
                return;
            }
            if (me.social_golds.Count >= GiftsPerDay || me.social_golds.Contains(msg.target_guid))
            {
                SendError(session, "No more gold to give today.");
                return;
            }
            me.social_golds.Add(msg.target_guid);
            Send(session, opclient_t.SMSG_SOCIAL_GIFT, msg); // the client reads nothing from the reply: it names the friend
            Notify(msg.target_guid, opclient_t.SMSG_SOCIAL_GIFT_RECEIVE, new smsg_social_gift_receive { target_guid = me.guid, gold = msg.gold });
        }
    }
}
