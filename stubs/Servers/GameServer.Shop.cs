// Stand-in for SHOOTER's game server, the shop and the bag: buying (CMSG_ITEM_BUY) from the player's currencies at the prices
// of the client's own t_shop, read from the shooter bundle's config folder, as are the roles, items and item boxes.
using System;
using System.Collections.Generic;
using System.IO;
using landaren;
using Newtonsoft.Json;
using protocol.game;

namespace Servers
{
    public sealed partial class GameServer
    {
        private static readonly Dictionary<string, object> shopTables = new Dictionary<string, object>();

        /// <summary>A config table of the client (003_Assets/Bundles/main/shooter/config/NAME.json), by its key; read once.</summary>
        private static Dictionary<int, T> ShopTable<T>(string name, Func<T, int> key)
        {
            lock (shopTables)
            {
                if (!shopTables.TryGetValue(name, out object table))
                {
                    string path = Path.Combine(Program.RepoRoot(), "003_Assets", "Bundles", "main", "shooter", "config", name + ".json");
                    Dictionary<int, T> rows = new Dictionary<int, T>();
                    foreach (T row in JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(path)))
                    {
                        rows[key(row)] = row;
                    }
                    shopTables[name] = table = rows;
                }
                return (Dictionary<int, T>)table;
            }
        }

        private static T ShopRow<T>(string name, Func<T, int> key, int id) where T : class
        {
            return ShopTable(name, key).TryGetValue(id, out T row) ? row : null;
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
            int level = ShopRow<t_role>("t_role", x => x.id, template_id).color;
            role_t role = new role_t { guid = account.player.guid * 100 + (ulong)account.roles.Count + 1, player_guid = account.player.guid, template_id = template_id, level = level };
            account.roles.Add(role);
            account.player.role_guid.Add(role.guid);
            return role;
        }

        private static void ShopError(Session session, string text)
        {
            Send(session, opclient_t.SMSG_ERROR, new smsg_error { code = (int)opclient_t.ERROR_TEXT, text = text });
        }

        private void CMSG_ITEM_BUY(Session session, byte[] body)
        {
            cmsg_item_buy msg = Read<cmsg_item_buy>(body);
            tdic_shop shop = ShopRow<tdic_shop>("t_shop", x => x.id, msg.id);
            Account account = session.account;
            smsg_item_buy reply = new smsg_item_buy();
            lock (account)
            {
                player_t player = account.player;
                if (shop == null || msg.num < 1 || (shop.item_type == 3 && (msg.num != 1 || account.roles.Exists(r => r.template_id == shop.value1))))
                {
                    ShopError(session, "This can't be bought.");
                    return;
                }
                if (ShopResource(player, shop.past_type) < shop.price * msg.num)
                {
                    ShopError(session, "Not enough money.");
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
