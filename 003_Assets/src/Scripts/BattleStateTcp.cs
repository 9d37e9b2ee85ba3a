/*
 * Holds the address of a second battle link named BattleStateTcp and opens it only while
 * Battle.is_end is false, so Init must run first. When the link drops it reconnects if BattleTcp
 * is still connected, and a failed connect retries straight away.
 */
using protocol.game;
using ProtoBuf;

namespace SHOOTER
{
	public class BattleStateTcp
	{
        public static string ip_ = "";                        // ip
        public static int port_ = 0;                          // port

        public static void Init(string ip, int port)
        {
            ip_ = ip;
            port_ = port;
        }
 
        public static void Connect()
        {
            if(Battle.is_end == false)
            {
                LuaHelper.GetNetManager().Connect("BattleStateTcp", ip_, port_);
            }
        }

        public static void Disconnect()
        {
            LuaHelper.GetNetManager().Disconnect("BattleStateTcp");
        }

        public static void OnDisconnect()
        {
            if(BattleTcp.Isconnect() == true)
            {
                Connect();
            }
        }

        public static void OnConnectFail()
        {
            Connect();
        }
	}
}
