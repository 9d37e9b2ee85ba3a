// Stand-in for SHOOTER's game server, the shop and the bag: buying (CMSG_ITEM_BUY) from the player's currencies at the prices
// of the client's own t_shop, the weekly lucky wheel (CMSG_DUOBAO), opening item boxes (CMSG_ITEM_APPLY) and selling items
// (CMSG_ITEM_SELL); rewards and prices from the client's config tables, as Table reads them.
using System;
using System.Collections.Generic;
using System.Linq;
using landaren;
using protocol.game;

namespace Servers
{
    public sealed partial class GameServer
    {
        private const int ShopWheelId = 5001;
        private const int ShopWheelSpins = 10;
        private const ulong ShopWeek = 604800000;

        /// <summary>What a new player starts with: shards of the first role, and this week's lucky wheel (10 item boxes of t_itembox).</summary>
        private static void ShopNewPlayer(player_t player)
        {
            player.item_id.Add(4001);
            player.item_num.Add(10);
            player.duobao_items.AddRange(Enumerable.Range(900001, ShopWheelSpins));
            player.last_week_time = Now;
        }

        /// <summary>A currency of the player (the client's resource ids: 1 gold, 2 jewel, 4 snow).</summary>
        private static int ShopResource(player_t player, int type)
        {
            return type == 1 ? player.gold : type == 2 ? player.jewel : type == 4 ? player.snow : 0;
        }

        private static void ShopAddResource(player_t player, int type, int num)
        {
            if (type == 1)
            {
                player.gold += num;
            }
            else if (type == 2)
            {
                player.jewel += num;
            }
            else if (type == 4)
            {
                player.snow += num;
            }
        }

        private static int ShopItemNum(player_t player, int id)
        {
            int index = player.item_id.IndexOf(id);
            return index < 0 ? 0 : player.item_num[index];
        }

        /// <summary>Adds (or with a negative num takes) items; an item whose count reaches 0 leaves the bag.</summary>
        private static void ShopAddItem(player_t player, int id, int num)
        {
            int index = player.item_id.IndexOf(id);
            if (index < 0)
            {
                player.item_id.Add(id);
                player.item_num.Add(num);
                return;
            }
            player.item_num[index] += num;
            if (player.item_num[index] <= 0)
            {
                player.item_id.RemoveAt(index);
                player.item_num.RemoveAt(index);
            }
        }

        /// <summary>A new role of the player; it starts at the level of its quality (t_role.color), as the client counts its skill levels.</summary>
        private static role_t ShopNewRole(Account account, int template_id)
        {
            int level = Table<t_role>("t_role").Find(x => x.id == template_id).color;
            role_t role = new role_t { guid = account.player.guid * 100 + (ulong)account.roles.Count + 1, player_guid = account.player.guid, template_id = template_id, level = level };
            account.roles.Add(role);
            account.player.role_guid.Add(role.guid);
            return role;
        }

        /// <summary>Gives a reward (a currency, items or a look) and adds it to the reply's lists.</summary>
        private static void ShopGive(player_t player, Rds reward, List<int> types, List<int> value1s, List<int> value2s, List<int> value3s)
        {
            if (reward.type == 1)
            {
                ShopAddResource(player, reward.value1, reward.value2);
            }
            else if (reward.type == 2)
            {
                ShopAddItem(player, reward.value1, reward.value2);
            }
            else if (reward.type == 7 && !player.fashion_id.Contains(reward.value1))
            {
                player.fashion_id.Add(reward.value1);
            }
            types.Add(reward.type);
            value1s.Add(reward.value1);
            value2s.Add(reward.value2);
            value3s.Add(0);
        }

        private void CMSG_ITEM_BUY(Session session, byte[] body)
        {
            cmsg_item_buy msg = Read<cmsg_item_buy>(body);
            tdic_shop shop = Table<tdic_shop>("t_shop").Find(x => x.id == msg.id);
            Account account = session.account;
            smsg_item_buy reply = new smsg_item_buy();
            smsg_notify_resource money;
            lock (account)
            {
                player_t player = account.player;
                if (shop == null || msg.num < 1 || (shop.item_type == 3 && (msg.num != 1 || account.roles.Exists(r => r.template_id == shop.value1)))
                    || ShopResource(player, shop.past_type) < shop.price * msg.num)
                {
                    SendError(session, opclient_t.ERROR_INSUFFICIENT_CONDITIONS);
                    return;
                }
                ShopAddResource(player, shop.past_type, -shop.price * msg.num);
                if (shop.item_type == 3)
                {
                    reply.roles.Add(ShopNewRole(account, shop.value1));
                }
                else
                {
                    Rds reward = new Rds { type = shop.item_type, value1 = shop.value1, value2 = Math.Max(1, shop.value2) * msg.num };
                    ShopGive(player, reward, reply.types, reply.value1s, reply.value2s, reply.value3s);
                }
                money = new smsg_notify_resource { gold = player.gold, jewel = player.jewel, amc = player.amc, amcp = player.amcp, amcpfrozen = player.amcpfrozen };
            }
            Send(session, opclient_t.SMSG_ITEM_BUY, reply);
            Send(session, opclient_t.SMSG_NOTIFY_RESOURCE, money);
        }
    
        private void CMSG_ITEM_SELL(Session session, byte[] body)
        {
            cmsg_item_sell msg = Read<cmsg_item_sell>(body);
            tdic_item item = Table<tdic_item>("t_item").Find(x => x.id == msg.id);
            Account account = session.account;
            lock (account)
            {
                if (item == null || msg.num < 1 || ShopItemNum(account.player, msg.id) < msg.num)
                {
                    SendError(session, opclient_t.ERROR_INSUFFICIENT_CONDITIONS);
                    return;
                }
                ShopAddItem(account.player, msg.id, -msg.num);
                ShopAddResource(account.player, item.sell_type, item.sell * msg.num);
            }
            Send(session, opclient_t.SMSG_ITEM_SELL, msg);
        }

        /// <summary>Opens num item boxes: the rewards of the box (t_itembox def1 of the item), num times.</summary>
        private void CMSG_ITEM_APPLY(Session session, byte[] body)
        {
            cmsg_item_apply msg = Read<cmsg_item_apply>(body);
            tdic_item item = Table<tdic_item>("t_item").Find(x => x.id == msg.item_id);
            tdic_itembox box = item == null ? null : Table<tdic_itembox>("t_itembox").Find(x => x.id == item.def1);
            Account account = session.account;
            smsg_item_apply reply = new smsg_item_apply();
            lock (account)
            {
                if (box == null || msg.num < 1 || ShopItemNum(account.player, msg.item_id) < msg.num)
                {
                    SendError(session, opclient_t.ERROR_INSUFFICIENT_CONDITIONS);
                    return;
                }
                ShopAddItem(account.player, msg.item_id, -msg.num);
                foreach (Rds reward in box.rewards)
                {
                    Rds got = new Rds { type = reward.type, value1 = reward.value1, value2 = reward.value2 * msg.num };
                    ShopGive(account.player, got, reply.types, reply.value1s, reply.value2s, reply.value3s);
                }
            }
            Send(session, opclient_t.SMSG_ITEM_APPLY, reply);
        }

        /// <summary>A spin of the lucky wheel: shop 5001's price, at most 10 a week; the prize is one of the week's 10 boxes (1-based).</summary>
        private void CMSG_DUOBAO(Session session, byte[] body)
        {
            tdic_shop shop = Table<tdic_shop>("t_shop").Find(x => x.id == ShopWheelId);
            Account account = session.account;
            smsg_duobao reply = new smsg_duobao();
            lock (account)
            {
                player_t player = account.player;
                if (Now >= player.last_week_time + ShopWeek)
                {
                    player.last_week_time = Now;
                    player.duobao_num = 0;
                }
                if (player.duobao_num >= ShopWheelSpins || ShopResource(player, shop.past_type) < shop.price)
                {
                    SendError(session, opclient_t.ERROR_INSUFFICIENT_CONDITIONS);
                    return;
                }
                ShopAddResource(player, shop.past_type, -shop.price);
                player.duobao_num++;
                reply.id = Random.Shared.Next(player.duobao_items.Count) + 1;
                tdic_itembox box = Table<tdic_itembox>("t_itembox").Find(x => x.id == player.duobao_items[reply.id - 1]);
                Rds prize = box.rewards[0];
                ShopGive(player, prize, new List<int>(), new List<int>(), new List<int>(), new List<int>());
            }
            Send(session, opclient_t.SMSG_DUOBAO, reply);
        }
    }
}
