// Stand-in for SHOOTER's game server, its profile part: equipping an owned avatar or frame, and renaming (the first rename is
// free, the next ones take a rename card from the bag). The replies, whose bodies the client does not read, echo the request.
using System.Linq;
using protocol.game;

namespace Servers
{
    public sealed partial class GameServer
    {
        /// <summary>The rename card's item id (ITEMTYPE_CHANGENAME).</summary>
        private const int RenameCard = 1;

        private void CMSG_AVATAR_ON(Session session, byte[] body)
        {
            int id = Read<cmsg_avatar_on>(body).id;
            if (!session.account.player.avatar.Contains(id))
            {
                SendError(session, "You do not have this avatar.");
                return;
            }
            session.account.player.avatar_on = id;
            Send(session, opclient_t.SMSG_AVATAR_ON, new cmsg_avatar_on { id = id });
        }

        private void CMSG_TOUKUANG_ON(Session session, byte[] body)
        {
            int id = Read<cmsg_toukuang_on>(body).id;
            if (!session.account.player.toukuang.Contains(id))
            {
                SendError(session, "You do not have this frame.");
                return;
            }
            session.account.player.toukuang_on = id;
            Send(session, opclient_t.SMSG_TOUKUANG_ON, new cmsg_toukuang_on { id = id });
        }

        private void CMSG_CHANGE_NAME(Session session, byte[] body)
        {
            string name = Read<cmsg_player_name>(body).name;
            landaren.player_t player = session.account.player;
            lock (accounts)
            {
                if (string.IsNullOrWhiteSpace(name) || accounts.Values.Any(a => a.player != player && a.player.name == name))
                {
                    SendError(session, "That name is taken.");
                    return;
                }
                int card = player.item_id.IndexOf(RenameCard);
                if (player.change_name_num > 0)
                {
                    if (card < 0 || player.item_num[card] < 1)
                    {
                        SendError(session, "You need a rename card.");
                        return;
                    }
                    player.item_num[card]--;
                }
                player.name = name;
                player.change_name_num++;
            }
            Send(session, opclient_t.SMSG_CHANGE_NAME, new cmsg_player_name { name = name });
        }
    }
}
