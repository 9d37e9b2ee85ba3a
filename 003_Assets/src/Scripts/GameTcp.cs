/*
 * Wraps the "GameTcp" channel of the network manager reached through LuaHelper. It serializes
 * protobuf messages under an opcode, can raise a waiting mask keyed to the reply opcodes, and
 * reacts to connect, connect-fail and disconnect events. The static fields are state shared by all
 * of these: is_first_ separates the first login from a relogin, self_dis_ marks a deliberate
 * disconnect, reconnect_ marks a reconnect in progress, and ip_/port_ keep the last address.
 * Connect has to run before ReConnect, so that ip_ and port_ hold a target.
 */
using protocol.game;
using SHOOTER;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;


public static class GameTcp
{
    /// <summary>
    /// Starts true, and OnConnect clears it after the first successful connection, so every later
    /// connection sends a relogin instead of running the login check.
    /// </summary>
    public static bool is_first_ = true;
    /// <summary>
    /// Set by Disconnect and cleared by Connect; while it is true, OnDisconnect does nothing.
    /// </summary>
    public static bool self_dis_ = false;
    /// <summary>
    /// Set by ReConnect and cleared by Connect and OnConnect; it chooses which dialog OnConnectFail
    /// shows and stops the hall branch of OnDisconnect from starting a second reconnect.
    /// </summary>
    public static bool reconnect_ = false;
    public static string ip_ = "";
    public static int port_ = 0;

    #region 网络消息

    /// <summary>
    /// Serializes t into a memory stream, copies the bytes into an array of exactly the stream's
    /// length, and passes them on with the opcode as an int.
    /// </summary>
    public static void Send<T>(opclient_t opcode, T t)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            ProtoBuf.Serializer.Serialize(stream, t);
            int length = (int)stream.Length;
            byte[] data = new byte[length];
            // Serialization leaves the position at the end, so without this rewind Read would copy
            // zero bytes.
            stream.Position = 0;
            stream.Read(data, 0, length);
            LuaHelper.GetNetManager().SendMessage("GameTcp", (int)opcode, data);
        }
    }

    public static void SendNull(opclient_t opcode)
    {
        LuaHelper.GetNetManager().SendMessageNull("GameTcp", (int)opcode);
    }

    /// <summary>
    /// smsgs holds opcode names as strings, and each name is parsed into opclient_t before it
    /// reaches the mask; time is truncated to int, so 10.7 becomes 10. A null t sends the opcode
    /// with no body.
    /// </summary>
    public static void SendCircle<T>(opclient_t opcode, T t, List<string> smsgs = null, string text = "", double time = 10)
    {
        if (smsgs != null && smsgs.Count > 0)
        {
            StringBuilder str = new StringBuilder();
            str.Append("circle_param = {");
            for (int i = 0; i < smsgs.Count; ++i)
            {
                str.Append(smsgs[i]);
                if (i != smsgs.Count - 1)
                {
                    str.Append(",");
                }
            }
            str.Append("}");
            // Enum.Parse throws for a name that is not in opclient_t, and it does so before
            // anything is sent.
            SHOOTER.Message.OnMask(smsgs.ConvertAll(s => (int)Enum.Parse<opclient_t>(s)), text, (int)time);
        }
        if (t == null)
            SendNull(opcode);
        else
            Send(opcode, t);
    }

    /// <summary>
    /// Clearing self_dis_ makes a later drop count as unexpected, and the stored address is what
    /// ReConnect dials.
    /// </summary>
    public static void Connect(string ip, int port)
    {
        self_dis_ = false;
        LuaHelper.GetNetManager().Connect("GameTcp", ip, port);
        ip_ = ip;
        port_ = port;
        reconnect_ = false;
    }

    public static void Disconnect()
    {
        // Set before the call so that OnDisconnect treats the resulting disconnect as deliberate.
        self_dis_ = true;
        LuaHelper.GetNetManager().Disconnect("GameTcp");
    }

    public static bool Isconnect()
    {
        return LuaHelper.GetNetManager().Isconnect("GameTcp");
    }

    /// <summary>
    /// 检查回调重连登陆
    /// </summary>
    /// <param name="opcode">请求协议</param>
    /// <param name="t">请求结构体</param>
    /// <param name="smsgs">返回协议</param>
    /// <param name="text">等待界面文本</param>
    /// <param name="time">延时时间</param>

    public static void Send<T>(opclient_t opcode, T t, List<int> smsgs, string text = "", int? time = null)
    {
        // A null text becomes "", and a missing time defaults to 10. The mask is shown only when
        // smsgs is non-empty.
        if (string.IsNullOrEmpty(text))
        {
            text = "";
        }

        if (time == null)
        {
            time = 10;
        }

        if (smsgs != null && smsgs.Count > 0)
        {
            SHOOTER.Message.OnMask(smsgs, text, time.Value);
        }
        using (MemoryStream stream = new MemoryStream())
        {
            ProtoBuf.Serializer.Serialize(stream, t);
            int length = (int)stream.Length;
            byte[] data = new byte[length];
            stream.Position = 0;
            stream.Read(data, 0, length);
            LuaHelper.GetNetManager().SendMessage("GameTcp", (int)opcode, data);
        }
    }

    /// <summary>
    /// 检查回调重连登陆
    /// </summary>
    /// <param name="opcode">请求协议</param>
    /// <param name="smsgs">返回协议</param>
    /// <param name="text">等待界面文本</param>
    /// <param name="time">延时时间</param>

    public static void Send(opclient_t opcode, List<int> smsgs, string text = "", int? time = null)
    {
        if (string.IsNullOrEmpty(text))
        {
            text = "";
        }

        if (time == null)
        {
            time = 10;
        }

        if (smsgs != null && smsgs.Count > 0)
        {
            SHOOTER.Message.OnMask(smsgs, text, time.Value);
        }

        // Sends the opcode with no body.
        LuaHelper.GetNetManager().SendMessageNull("GameTcp", (int)opcode);
    }
    #endregion

    #region 重连处理
    /// <summary>
    /// Dials the last address given to Connect and shows the mask while the connection is pending.
    /// </summary>
    public static void ReConnect()
    {
        reconnect_ = true;
        LuaHelper.GetNetManager().Connect("GameTcp", ip_, port_);

        GUIRoot.ShowGUI<MaskPanel>("MaskPanel", new object[] { Config.get_t_script_str("GameTcp_001") });
    }
    #endregion

    #region 连接状态
    /// <summary>
    /// The first connection runs the login check. Each later one sends a relogin built from the
    /// stored game code and guid, and masks the screen until the player-info reply arrives.
    /// </summary>
    public static void OnConnect()
    {
        reconnect_ = false;
        if (is_first_)
        {
            LoginPanel.Instance.OnCheckLogin();
            is_first_ = false;
        }
        else
        {
            cmsg_relogin_player msg = new cmsg_relogin_player();
            msg.code = self.game_code;
            // ulong.Parse throws if self.guid is not a decimal number.
            msg.guid = ulong.Parse(self.guid);
            GameTcp.Send<cmsg_relogin_player>(opclient_t.OPCODE_CL2GS_REQ_RE_LOGIN, msg, new List<int>() { (int)opclient_t.OPCODE_SC_ACK_PLAYER_INFO }, Config.get_t_script_str("GameTcp_001"));
        }
    }

    public static void OnConnectFail()
    {
        // A failure outside a reconnect closes both channels and stops the login. A failure during
        // a reconnect offers a retry that calls ReConnect again.
        if(!reconnect_)
        {
            ConnectTcp.Disconnect();
            Disconnect();
            LoginPanel.Stop();
            GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] { Config.get_t_script_str("GameTcp_002"), Config.get_t_script_str("GameTcp_003") });
        }
        else
        {
            GUIRoot.HideGUI("MaskPanel", true);
            GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] { Config.get_t_script_str("GameTcp_004"), Config.get_t_script_str("GameTcp_005"), new Action(() =>
            {
                GameTcp.ReConnect();
            }) });
        }
    }

    public static void OnDisconnect()
    {
        // Handles only unexpected drops, and branches on the current game state.
        if (!self_dis_)
        {
            if (State.cur_state == GameState.ss_login)
            {
                LoginPanel.Stop();
                ConnectTcp.Disconnect();
                // A drop before the first successful connection shows no dialog.
                if (!is_first_)
                    GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] { Config.get_t_script_str("GameTcp_006"), Config.get_t_script_str("GameTcp_005"), new Action(() =>
                    {
                        State.Reset();
                    }) });
            }
            else if (State.cur_state == GameState.ss_hall)
            {
                if(reconnect_ == false)
                {
                    ReConnect();
                }
            }
            else if (State.cur_state == GameState.ss_battle)
            {
                // If the battle channel is still up, only that channel is closed and no dialog is
                // shown.
                if (BattleTcp.Isconnect())
                {
                    BattleTcp.Disconnect();
                }
                else
                {
                    GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] { Config.get_t_script_str("GameTcp_006"), Config.get_t_script_str("GameTcp_007"), new Action(() =>
                    {
                        BattleTcp.DisconnectClick();
                    }) });
                }
            }
            else if (State.cur_state == GameState.ss_ofbattle)
            {
                GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] { Config.get_t_script_str("GameTcp_006"), Config.get_t_script_str("GameTcp_007"), new Action(() =>
                {
                    BattleTcp.DisconnectClick();
                }) });
            }
        }
    }
    #endregion

}
