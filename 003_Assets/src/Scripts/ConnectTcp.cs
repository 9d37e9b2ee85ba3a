/*
 * Handles the first hop of login. It connects to self.host and self.port under the name
 * ConnectTcp, registers the SMSG_REQUEST_GATE handler on success and asks for a gate; the reply
 * closes this link and opens GameTcp at the returned ip and port. The handler is removed when the
 * link drops, and a failed connect stops the login panel and shows an error dialog.
 */
using ProtoBuf;
using protocol.game;
using System.IO;
using UnityEngine;

namespace SHOOTER
{
    public class ConnectTcp
    {
        public static bool is_first_ = true;

        public static void Connect()
        {
            LuaHelper.GetNetManager().Connect("ConnectTcp", self.host, self.port);
        }

        public static void Disconnect()
        {
            LuaHelper.GetNetManager().Disconnect("ConnectTcp");
        }

        /// <summary>
        /// With no payload, only the opcode is sent, through SendMessageNull.
        /// </summary>
        public static void Send(opclient_t opcode, byte[] data = null)
        {
            if (data == null || data.Length == 0)
            {
                LuaHelper.GetNetManager().SendMessageNull("ConnectTcp", (int)opcode);
            }
            else
            {
                LuaHelper.GetNetManager().SendMessage("ConnectTcp", (int)opcode, data);
            }
        }

        public static void OnConnect()
        {
            Message.register_net_handle(opclient_t.SMSG_REQUEST_GATE,SMSG_REQUEST_GATE);
            Send(opclient_t.CMSG_REQUEST_GATE);
        }

        public static void OnConnectFail()
        {
            LoginPanel.Stop();
            GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] { Config.get_t_script_str("ConnectTcp_001"),
                                                                                                  Config.get_t_script_str("ConnectTcp_002") });
        }
        
        public static void OnDisconnect()
        {
            Message.remove_net_handle( opclient_t.SMSG_REQUEST_GATE,SMSG_REQUEST_GATE);
        }

        public static void SMSG_REQUEST_GATE(s_net_message message)
        {

            smsg_request_gate msg = new smsg_request_gate();
            // The reply is decoded as a protobuf smsg_request_gate from the raw buffer.
            using (MemoryStream _ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_request_gate>(_ms);
            }

            Debug.LogError("msg.ip = " + msg.ip);
            Debug.LogError("msg.ip = " + msg.port);

            Disconnect();

            GameTcp.Connect(msg.ip, msg.port);
        }

    }
}
