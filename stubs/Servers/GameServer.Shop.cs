// Stand-in for SHOOTER's game server, the shop and the bag: buying (CMSG_ITEM_BUY) from the player's currencies at the prices
// of the client's own t_shop (its config tables, as Table reads them).
using System;
using System.Collections.Generic;
using landaren;
using protocol.game;

namespace Servers
{
    public sealed partial class GameServer
    {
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

        private void CMSG_ITEM_BUY(Session session, byte[] body)
        {
            cmsg_item_buy msg = Read<cmsg_item_buy>(body);
            tdic_shop shop = Table<tdic_shop>("t_shop").Find(x => x.id == msg.id);
            Account account = session.account;
            smsg_item_buy reply = new smsg_item_buy();
            lock (account)
            {
                player_t player = account.player;
                if (shop == null || msg.num < 1 || (shop.item_type == 3 && (msg.num != 1 || account.roles.Exists(r => r.template_id == shop.value1))))
                {
                    SendError(session, opclient_t.ERROR_INSUFFICIENT_CONDITIONS);
                    return;
                }
                if (ShopResource(player, shop.past_type) < shop.price * msg.num)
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
                    reply.types.Add(shop.item_type);
                    reply.value1s.Add(shop.value1);
                    reply.value2s.Add(Math.Max(1, shop.value2) * msg.num);
                    reply.value3s.Add(0);
                    if (shop.item_type == 1)
                    {
                        ShopAddResource(player, shop.value1, Math.Max(1, shop.value2) * msg.num);
                    }
                    else if (shop.item_type == 2)
                    {
                        ShopAddItem(player, shop.value1, Math.Max(1, shop.value2) * msg.num);
                    }
                }
            }
            Send(session, opclient_t.SMSG_ITEM_BUY, reply);
        }
    }
}
