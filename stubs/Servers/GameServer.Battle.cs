// Stand-in for SHOOTER's game server, a battle's end (SMSG_BATTLE_END): when the battle server ends the battle of a matched
// team's room, each member gets the result, and the player state keeps what the client's Message.SMSG_BATTLE_END changes in
// its own (the battle history sent again at login, the cups of t_cup, the mode's exp of t_mode, the battle count, the battle
// chest's count, a slot chest of t_chest in a free slot, the tasks and achievements of a won battle and of more cups). The
// battle is not played here: its kills and score are 0, and the team's place is 1 (a match of one team).
using System.Collections.Generic;
using System.Linq;
using landaren;
using protocol.game;

namespace Servers
{
    public sealed partial class GameServer
    {
        private const int Place = 1;

        private sealed partial class Account
        {
            public List<battle_his_t> battles = new List<battle_his_t>(); // the oldest first
        }

        private void BattleEnd(List<Account> members, int type)
        {
            tdic_mode mode = Table<tdic_mode>("t_mode").Find(x => x.id == type);
            foreach (Account account in members)
            {
                player_t p = account.player;
                battle_his_t his = new battle_his_t { guid = p.guid, type = type, role_id = RoleOn(account), rank = Place, ticket = type == ChargeTeam ? TicketCost() : 0, time = Now };
                smsg_battle_end msg = new smsg_battle_end { battle_his = his, cup = p.cup + CupsWon(p.cup, type), exp = mode?.exp ?? 0 };
                account.battles.Add(his);
                int slot = p.box_ids.IndexOf(0);
                if (slot >= 0)
                {
                    msg.box_id = p.box_ids[slot] = Table<tdic_chest>("t_chest").Find(x => x.id < BattleChest).id;
                }
                if (p.box_zd_opened == 0 && p.box_zd_num < ChestRow(BattleChest).time) // a first place
                {
                    p.box_zd_num++;
                }
                if (msg.cup > p.cup)
                {
                    CountAll(p, AchieveType.eTYPE_UPDATE_CUP, 1);
                }
                p.cup = msg.cup;
                p.max_cup = System.Math.Max(p.max_cup, p.cup);
                GiveRewards(account, new List<Rds> { new Rds { type = (int)reward_type.RESOURCE, value1 = (int)RewardType.eEXP, value2 = msg.exp } }); // no table holds a battle's gold
                p.battle_num++;
                CountAll(p, type == 0 ? AchieveType.eTYPE_PVE_WIN : AchieveType.eTYPE_PVP_WIN, 1);
                Session session = SessionOf(p.guid);
                if (session != null)
                {
                    Send(session, opclient_t.SMSG_BATTLE_END, msg);
                }
            }
        }

        /// <summary>The cups a won battle gives at this many cups (t_cup's row of them): a team battle's for the top tsbnum places
        /// (all when it is 0), another's as a win.</summary>
        private static int CupsWon(int cups, int type)
        {
            t_cup row = Table<t_cup>("t_cup").Where(x => x.id <= cups).OrderBy(x => x.id).LastOrDefault();
            if (row == null)
            {
                return 0;
            }
            return type != (int)BATTLE_MODE.BATTLE_MODE_DNA ? row.sb : row.tsbnum == 0 || Place <= row.tsbnum ? row.tsb : 0;
        }
    }
}
