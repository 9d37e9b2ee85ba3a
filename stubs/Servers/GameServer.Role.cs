// Stand-in for SHOOTER's game server, the roles: level up (gold and shards as the client's t_role_level says), unlock from
// shards, and the battle role; from the roles and currencies the server keeps for each player.
using landaren;
using protocol.game;

namespace Servers
{
    public sealed partial class GameServer
    {
        private void CMSG_ROLE_LEVELUP(Session session, byte[] body)
        {
            cmsg_role_levelup msg = Read<cmsg_role_levelup>(body);
            Account account = session.account;
            lock (account)
            {
                role_t role = account.roles.Find(r => r.guid == msg.role_guid);
                t_role role_temp = role == null ? null : Table<t_role>("t_role").Find(x => x.id == role.template_id);
                tdic_role_level upper = role_temp == null ? null : Table<tdic_role_level>("t_role_level").Find(x => x.level == role.level + 1);
                if (upper == null)
                {
                    SendError(session, opclient_t.ERROR_INSUFFICIENT_CONDITIONS);
                    return;
                }
                int gold = upper.gold_cost[role_temp.color];
                if (account.player.gold < gold || ShopItemNum(account.player, role_temp.suipian_id) < upper.suipian_cost)
                {
                    SendError(session, opclient_t.ERROR_INSUFFICIENT_CONDITIONS);
                    return;
                }
                account.player.gold -= gold;
                ShopAddItem(account.player, role_temp.suipian_id, -upper.suipian_cost);
                role.level++;
            }
            Send(session, opclient_t.SMSG_ROLE_LEVELUP, msg);
        }

        private void CMSG_ROLE_HECHENG(Session session, byte[] body)
        {
            cmsg_role_hecheng msg = Read<cmsg_role_hecheng>(body);
            t_role role_temp = Table<t_role>("t_role").Find(x => x.id == msg.role_id);
            Account account = session.account;
            smsg_role_hecheng reply = new smsg_role_hecheng();
            lock (account)
            {
                if (role_temp == null || role_temp.get_type != 0 || account.roles.Exists(r => r.template_id == msg.role_id)
                    || ShopItemNum(account.player, role_temp.suipian_id) < role_temp.suipian_cost)
                {
                    SendError(session, opclient_t.ERROR_INSUFFICIENT_CONDITIONS);
                    return;
                }
                ShopAddItem(account.player, role_temp.suipian_id, -role_temp.suipian_cost);
                reply.role = ShopNewRole(account, msg.role_id);
            }
            Send(session, opclient_t.SMSG_ROLE_HECHENG, reply);
        }

        private void CMSG_ROLE_ON(Session session, byte[] body)
        {
            cmsg_role_on msg = Read<cmsg_role_on>(body);
            Account account = session.account;
            lock (account)
            {
                if (!account.roles.Exists(r => r.guid == msg.role_guid))
                {
                    SendError(session, opclient_t.ERROR_INSUFFICIENT_CONDITIONS);
                    return;
                }
                account.player.role_on = msg.role_guid;
            }
            Send(session, opclient_t.SMSG_ROLE_ON, msg);
        }
    }
}
