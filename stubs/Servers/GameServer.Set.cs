// SHOOTER's settings panel requests (SetPanel): gift codes (CMSG_LIBAO), checked against data/libao.json (code -> rewards),
// each code once per player; its resources are added to the player the server keeps.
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
        private sealed partial class Account
        {
            public HashSet<string> usedCodes = new HashSet<string>();
        }

        private sealed class GiftReward
        {
            public int type;
            public int value1;
            public int value2;
            public int value3;
        }

        private void CMSG_LIBAO(Session session, byte[] body)
        {
            string code = Read<cmsg_libao>(body).code?.Trim().ToUpperInvariant() ?? "";
            Dictionary<string, List<GiftReward>> codes = JsonConvert.DeserializeObject<Dictionary<string, List<GiftReward>>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "libao.json")));
            Account account = session.account;
            if (!codes.TryGetValue(code, out List<GiftReward> rewards) || !account.usedCodes.Add(code))
            {
                Send(session, opclient_t.SMSG_ERROR, new smsg_error { code = (int)opclient_t.ERROR_TEXT, text = "This gift code is not valid." });
                return;
            }
            smsg_libao reply = new smsg_libao();
            foreach (GiftReward r in rewards)
            {
                if (r.type == (int)reward_type.RESOURCE)
                {
                    player_t p = account.player;
                    p.gold += r.value1 == 1 ? r.value2 : 0;
                    p.jewel += r.value1 == 2 ? r.value2 : 0;
                    p.snow += r.value1 == 4 ? r.value2 : 0;
                }
                reply.types.Add(r.type);
                reply.value1s.Add(r.value1);
                reply.value2s.Add(r.value2);
                reply.value3s.Add(r.value3);
            }
            Send(session, opclient_t.SMSG_LIBAO, reply);
        }
    }
}
