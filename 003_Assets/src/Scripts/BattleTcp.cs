/*
 * Manages the UDP battle link registered as BattleTcp and the dialogs around it. Connect resets
 * self_dis_ and reconnect_ and shows a mask. OnConnect then either enters the battle state and
 * opens BattleStateTcp or, after Reconnect, shows the load panel and restarts the battle. Each
 * Disconnect variant records a reason code in self_dis_ before closing both links, and
 * OnDisconnect picks the dialog from that code; the action attached to those dialogs returns to
 * the hall.
 */
using ProtoBuf;
using System;
using protocol.game;
using UnityEngine;

namespace SHOOTER
{
    public class BattleTcp
    {
        // 断连接标志位 
        // 0为未登录
        // 1为myself_dis
        // 2被顶号
        // 3为user_dis
        // 4为服更
        public static int self_dis_ = 0;                       // 断连接标志位
        /// <summary>
        /// Set only by the two-argument Connect; the parameterless Connect and Reconnect reuse the
        /// stored address.
        /// </summary>
        public static string ip_ = "";                        // ip
        public static int port_ = 0;                          // port
        
        /// <summary>
        /// Set to true only by Reconnect; OnConnect and OnConnectFail use it to tell a first
        /// connect from a reconnect.
        /// </summary>
        public static bool reconnect_ = false;        // 重连标志位

        public BattleTcp()
        {
           
        }

        public static void Connect(string ip, int port)
        {
            Debug.LogError(" self_dis_ = 0");
            self_dis_ = 0;
            reconnect_ = false;
            ip_ = ip;
            port_ = port;


            // Despite the class name, the link is opened with UdpConnect.
            LuaHelper.GetNetManager().UdpConnect("BattleTcp", ip, port);

            GUIRoot.ShowGUI<MaskPanel>("MaskPanel", new object[] { Config.get_t_script_str("BattleTcp_001") });
        }

        public static void Connect()
        {
            Debug.LogError(" self_dis_ = 0");
            self_dis_ = 0;
            reconnect_ = false;

            LuaHelper.GetNetManager().UdpConnect("BattleTcp", ip_, port_);

            GUIRoot.ShowGUI<MaskPanel>("MaskPanel", new object[] { Config.get_t_script_str("BattleTcp_001") });
        }

        public static void Disconnect()
        {
            self_dis_ = 1;
            Debug.LogError(" self_dis_ = 1");

            LuaHelper.GetNetManager().Disconnect("BattleTcp");

            BattleStateTcp.Disconnect();
        }


        public static void DisconnectKicked()
        {
            self_dis_ = 2;
            Debug.LogError(" self_dis_ = 2");

            LuaHelper.GetNetManager().Disconnect("BattleTcp");

            BattleStateTcp.Disconnect();
        }


        public static void DisconnectUser()
        {
            self_dis_ = 3;
            Debug.LogError(" self_dis_ = 3");

            LuaHelper.GetNetManager().Disconnect("BattleTcp");

            BattleStateTcp.Disconnect();
        }


        public static void DisconnectServerUpdate()
        {
            self_dis_ = 4;
            Debug.LogError(" self_dis_ = 4");

            LuaHelper.GetNetManager().Disconnect("BattleTcp");

            BattleStateTcp.Disconnect();
        }


        public static bool Isconnect()
        {
            return LuaHelper.GetNetManager().Isconnect("BattleTcp");
        }

        /// <summary>
        /// A null or empty payload sends the opcode alone through SendMessageNull.
        /// </summary>
        public static void Send(opclient_t opcode, byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                LuaHelper.GetNetManager().SendMessageNull("BattleTcp", (int)opcode);
            }
            else
            {
                LuaHelper.GetNetManager().SendMessage("BattleTcp", (int)opcode, data);
            }
        }

        public static int GetPing()
        {
            return LuaHelper.GetNetManager().GetPing("BattleTcp");
        }
        public static void OnConnect()
        {
            // Hides the mask shown by Connect or Reconnect.
            GUIRoot.HideGUI("MaskPanel", true);
            if (reconnect_ == false)
            {
                State.ChangeState(GameState.ss_battle,null);

                BattleStateTcp.Connect();
                //连接状态服
            }
            else
            {
                /*  服务器在战斗中 
                    客户端在战斗中 
                    状态服连接成功
                    重连 */
                GUIRoot.ShowGUI<LoadPanel>("LoadPanel", new System.Object[] {false, null });
                Battle.Start();
            }
        }

        public static void OnConnectFail()
        {
            GUIRoot.HideGUI("MaskPanel", true);
            if (reconnect_ == false)
            {
                // A failed first connect shows a dialog with no action attached; a failed
                // reconnect's dialog returns to the hall.
                GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] { Config.get_t_script_str("BattleTcp_002"),
                                                                                                  Config.get_t_script_str("BattleTcp_003") });
            }
            else
            {
                GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] { Config.get_t_script_str("BattleTcp_004"),
                                                                             Config.get_t_script_str("BattleTcp_005"),new System.Action(() => BattleTcp.DisconnectClick()) });

            }
        }

        public static void OnDisconnect()
        {
 
            // Codes 0, 1, 2 and 4 each show a dialog that returns to the hall; code 3 matches no
            // branch and shows nothing.
            Debug.LogError("BattleTcp Disconnect:" + self_dis_);
            if (self_dis_ == 1)
            {
                //点击退出
                GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] {Config.get_t_script_str("BattleTcp_006"),
                                                                               Config.get_t_script_str("BattleTcp_005"),new System.Action(()=>BattleTcp.DisconnectClick())});

            }
            else if (self_dis_ == 2)
            {
                //连接断开
                GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] {Config.get_t_script_str("BattleTcp_007"),
                                                                               Config.get_t_script_str("BattleTcp_005"),new System.Action(()=>BattleTcp.DisconnectClick())});

            }
            else if (self_dis_ == 4 || self_dis_ == 0)
            {
                GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] {Config.get_t_script_str("BattleTcp_008"),
                                                                               Config.get_t_script_str("BattleTcp_005"),new System.Action(()=>BattleTcp.DisconnectClick())});

                //战斗服关服／连接断开
            }



        }

        public static void DisconnectClick()
        {
            State.ChangeState(GameState.ss_hall);
        }

        public static void Reconnect()
        {

            // Unlike Connect, this leaves self_dis_ unchanged.
            reconnect_ = true;
            LuaHelper.GetNetManager().UdpConnect("BattleTcp", ip_, port_);
            GUIRoot.ShowGUI<MaskPanel>("MaskPanel", new object[] { Config.get_t_script_str("BattleTcp_009")});
        }
    }
}
