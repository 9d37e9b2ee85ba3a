// Stand-in game server, chests and sharing (ChestShowPanel, ChestPanel, SharePanel): the player's four chest slots with one
// unlock timer, the battle chest and the share chest; rewards are drawn from the chest's row of t_chest.
using System;
using System.Collections.Generic;
using landaren;
using protocol.game;

namespace Servers
{
    public sealed partial class GameServer
    {
        /// <summary>The slot chest a new player finds in slot 1 (a t_chest id).</summary>
        public const int FirstChest = 1;
        private const int BattleChest = 201;
        private const int ShareChest = 301;
        /// <summary>Milliseconds of unlock time one jewel buys (ChestPanel's cost: ceil(remaining / 180000)).</summary>
        private const ulong JewelTime = 180000;
        private readonly Random chestRandom = new Random();

        private void CMSG_BOX_INFO(Session session, byte[] body)
        {
            player_t p = session.account.player;
            smsg_box_info msg = new smsg_box_info { box_zd_num = p.box_zd_num, box_zd_opened = p.box_zd_opened, box_open_slot = p.box_open_slot, box_open_time = p.box_open_time };
            msg.box_ids.AddRange(p.box_ids);
            Send(session, opclient_t.SMSG_BOX_INFO, msg);
        }

        private void CMSG_START_OPEN_BOX(Session session, byte[] body)
        {
            player_t p = session.account.player;
            int slot = Read<cmsg_start_open_box>(body).slot;
            opclient_t error = slot < 1 || slot > p.box_ids.Count ? opclient_t.ERROR_SLOT_ID_INVALID
                : p.box_ids[slot - 1] == 0 ? opclient_t.ERROR_SLOT_IS_EMPTY
                : p.box_open_slot != 0 ? opclient_t.ERROR_ONE_BOX_OPENING : 0;
            if (error != 0)
            {
                SendError(session, error);
                return;
            }
            p.box_open_slot = slot;
            p.box_open_time = Now + (ulong)ChestRow(p.box_ids[slot - 1]).time * 1000;
            Send(session, opclient_t.SMSG_START_OPEN_BOX, new Empty());
        }

        private void CMSG_END_OPEN_BOX(Session session, byte[] body)
        {
            player_t p = session.account.player;
            cmsg_end_open_box msg = Read<cmsg_end_open_box>(body);
            if (p.box_open_slot == 0 || msg.slot != p.box_open_slot)
            {
                SendError(session, opclient_t.ERROR_OPEN_SLOT_EMPTY);
                return;
            }
            int jewel = 0;
            if (Now < p.box_open_time)
            {
                jewel = (int)((p.box_open_time - Now + JewelTime - 1) / JewelTime);
                if (msg.is_jewel == 0 || p.jewel < jewel)
                {
                    SendError(session, opclient_t.ERROR_INSUFFICIENT_CONDITIONS);
                    return;
                }
                p.jewel -= jewel;
            }
            int id = p.box_ids[msg.slot - 1];
            p.box_ids[msg.slot - 1] = 0;
            p.box_open_slot = 0;
            p.box_open_time = 0;
            SendChestRewards(session, opclient_t.SMSG_END_OPEN_BOX, id, jewel);
        }

        private void CMSG_OPEN_BATTLE_BOX(Session session, byte[] body)
        {
            player_t p = session.account.player;
            if (p.box_zd_opened != 0 || p.box_zd_num < ChestRow(BattleChest).time)
            {
                SendError(session, opclient_t.ERROR_INSUFFICIENT_CONDITIONS);
                return;
            }
            p.box_zd_opened = 1;
            SendChestRewards(session, opclient_t.SMSG_OPEN_BATTLE_BOX, BattleChest, 0);
        }

        private void CMSG_OPEN_FENXIANG_BOX(Session session, byte[] body)
        {
            player_t p = session.account.player;
            if (p.fenxiang_state != 1)
            {
                SendError(session, p.fenxiang_state == 2 ? opclient_t.ERROR_REPEATED_OPENING : opclient_t.ERROR_INSUFFICIENT_CONDITIONS);
                return;
            }
            p.fenxiang_state = 2;
            SendChestRewards(session, opclient_t.SMSG_OPEN_FENXIANG_BOX, ShareChest, 0);
        }

        /// <summary>The share reward (Message.ShareSuccess): the first share makes the share chest openable.</summary>
        private void CMSG_GET_REWARD(Session session, byte[] body)
        {
            if (session.account.player.fenxiang_state == 0)
            {
                session.account.player.fenxiang_state = 1;
                CountAll(session.account.player, AchieveType.eTYPE_SHARE, 1);
            }
            Send(session, opclient_t.SMSG_FENXIANG, new Empty());
        }

        /// <summary>Gold between the chest's gold_min and gold_max, added to the player and sent as the chest's rewards.</summary>
        private void SendChestRewards(Session session, opclient_t opcode, int chestId, int jewel)
        {
            tdic_chest row = ChestRow(chestId);
            int gold = chestRandom.Next(row.gold_min, row.gold_max + 1);
            session.account.player.gold += gold;
            smsg_end_open_box msg = new smsg_end_open_box { id = chestId, jewel = jewel };
            msg.types.Add((int)reward_type.RESOURCE);
            msg.value1s.Add((int)resource_type.GOLD);
            msg.value2s.Add(gold);
            msg.value3s.Add(0);
            Send(session, opcode, msg);
        }

        /// <summary>A reply with no body.</summary>
        [ProtoBuf.ProtoContract]
        private sealed class Empty
        {
        }

        private static tdic_chest ChestRow(int id)
        {
            return Table<tdic_chest>("t_chest").Find(x => x.id == id);
        }
    }
}
