/*
 * Runs the client login handshake as a singleton. Init applies a whitelist gate, and Login
 * registers the three response handlers, arms a timer that calls Fail and opens the connection.
 * OnCheckLogin sends either a username/password login or a token login; the matching response
 * handler stores account data on self and requests the player. SMSG_LOGIN_PLAYER then loads the
 * player and switches to the guide or hall state. select_text holds the text for the current
 * stage, so Fail can show where login stopped, and Fini, reached through Stop, clears that text,
 * the timer and the handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using Proto = ProtoBuf.Serializer;
using protocol.login;
using SHOOTER.Tool;
using System.IO;
using SHOOTER;
using protocol.game;
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;

namespace SHOOTER {
    public class LoginPanel : Singleton<LoginPanel>
    {
        /// <summary>
        /// Stage message shown by Fail; the handshake steps overwrite it as they complete.
        /// </summary>
        private string select_text = "";
        private string cur_ver_inf = "";
        private string url_ver_inf = "";

        public void Init()
        {
            // When the whitelist flag is 1 and the stored username is not listed, login is not
            // started at all and the user only sees self.whtext.
            if (self.wh == 1)
            {
                if(!self.is_whitelist(PlayerPrefs.GetString("username")))
                {
                    GUIRoot.HideGUI("MaskPanel", true);
                    GUIRoot.ShowGUI<SelectPanel>("SelectPanel", self.whtext, Config.get_t_script_str("LoginPanel_001"));
                    return ;
                }
            }
            Login();
        }

        public void QuitGame()
        {
            Application.Quit();
        }
        
        public void Login()
        {
            RegisterMessage();
            // Arms the Fail callback under the key LoginPanel before connecting; in this class
            // only Fini removes that key.
            LuaHelper.GetTimerManager().AddTimer("LoginPanel", Fail, 10);
            OnConnect();
        }

        public void RegisterMessage()
        {
            // Handlers are keyed by opcode, and RemoveMessage passes the same methods to
            // unregister them.
            Message.register_net_handle(opclient_t.SMSG_LOGIN, SMSG_LOGIN);
            Message.register_net_handle(opclient_t.SMSG_LOGIN_PLAYER, SMSG_LOGIN_PLAYER);
            Message.register_net_handle(opclient_t.SMSG_WBE_LOGIN, SMSG_WBE_LOGIN);
        }

        public void RemoveMessage()
        {
            Message.remove_net_handle(opclient_t.SMSG_LOGIN, SMSG_LOGIN);
            Message.remove_net_handle(opclient_t.SMSG_LOGIN_PLAYER, SMSG_LOGIN_PLAYER);
            Message.remove_net_handle(opclient_t.SMSG_WBE_LOGIN, SMSG_WBE_LOGIN);
        }

        public void Fini()
        {
            select_text = "";
            cur_ver_inf = "";
            url_ver_inf = "";
            LuaHelper.GetTimerManager().RemoveTimer("LoginPanel");
            RemoveMessage();
        }

        public static void Stop()
        {
            Instance.Fini();
            GUIRoot.HideGUI("MaskPanel", true);
        }

        public void Fail()
        {
            GUIRoot.HideGUI("MaskPanel", true);
            ConnectTcp.Disconnect();
            GameTcp.Disconnect();
            RemoveMessage();
            // When the stage text matches LoginPanel_003, the dialog also gets a callback that
            // resets State; any other stage shows a dialog with LoginPanel_001 and no callback.
            if (select_text == Config.get_t_script_str("LoginPanel_003"))
            {
                GUIRoot.ShowGUI<SelectPanel>("SelectPanel", select_text, Config.get_t_script_str("LoginPanel_004"), new Action(() =>
                {
                    State.Reset();
                }));
            }
            else
            {
                GUIRoot.ShowGUI<SelectPanel>("SelectPanel", select_text, Config.get_t_script_str("LoginPanel_001"));
            }
        }

        public void OnConnect()
        {
            select_text = Config.get_t_script_str("LoginPanel_005");
            GameTcp.is_first_ = true;
            ConnectTcp.Connect();
        }

        public void OnCheckLogin()
        {
            // Account login sends the username from PlayerPrefs, the StartPanel password (empty
            // when no StartPanel exists) and the platform id. Token login prefers
            // AppFacade.GameToke over the StartPanel token and saves the chosen one under
            // UserToke.
            if (!AppFacade.IsToke)
            {
                cmsg_login msg = new cmsg_login();
                msg.username = PlayerPrefs.GetString("username");
                msg.password = StartPanel.Instance != null ? StartPanel.Instance.getPassword() : "";
                msg.pt = platform_config_common.m_platform;
                GameTcp.Send(opclient_t.CMSG_LOGIN, msg);
            }
            else
            {
                string tempToken = StartPanel.Instance.getToken();
                if (!string.IsNullOrEmpty(AppFacade.GameToke))
                {
                    tempToken = AppFacade.GameToke;
                }
                // The token itself is not logged, only *** or an empty string.
                Debug.LogError("游戏登录Token:" + (string.IsNullOrEmpty(tempToken) ? "" : "***"));
                PlayerPrefs.SetString("UserToke", tempToken);
                cmsg_web_login msg = new cmsg_web_login();
                msg.token = tempToken;
                GameTcp.Send(opclient_t.CMSG_WEB_LOGIN, msg);
            }
        }

        public void SMSG_LOGIN(s_net_message message)
        {
            smsg_login smg;
            using (MemoryStream steam = new MemoryStream(message.buffer))
            {
                smg = Proto.Deserialize<smsg_login>(steam);
            }
            // Account code and guid are stored before load_share, then an empty CMSG_LOGIN_PLAYER
            // asks for the player data.
            self.game_code = smg.code;
            self.guid = smg.acc.guid.ToString() ;
            self.load_share();
            GameTcp.SendNull(opclient_t.CMSG_LOGIN_PLAYER);
            select_text = Config.get_t_script_str("LoginPanel_007");
        }

        public void SMSG_WBE_LOGIN(s_net_message message)
        {
            smsg_web_login smg;
            using (MemoryStream steam = new MemoryStream(message.buffer))
            {
                smg = Proto.Deserialize<smsg_web_login>(steam);
            }
            Debug.LogError("userid:" + smg.acc.userid);
           
            self.game_code = smg.code;
            self.guid = smg.acc.guid.ToString();
            self.load_share();
            // In token mode, the server's account record, with its userid and token, is echoed
            // back inside CMSG_LOGIN_PLAYER instead of an empty request.
            if (!AppFacade.IsToke)
            {
                GameTcp.SendNull(opclient_t.CMSG_LOGIN_PLAYER);
                select_text = Config.get_t_script_str("LoginPanel_007");
            }
            else
            {
                self.userid = smg.acc.userid;
                self.token = smg.acc.token;
                cmsg_login_player msg = new cmsg_login_player();
                msg.acc = smg.acc;
                GameTcp.Send(opclient_t.CMSG_LOGIN_PLAYER, msg);
            }
        }

        public void SMSG_LOGIN_PLAYER(s_net_message message)
        {
            LuaAchieve.OnInit();
            smsg_login_player smg;
            using (MemoryStream steam = new MemoryStream(message.buffer))
            {
                
                smg = Proto.Deserialize<smsg_login_player>(steam);
            }
            Debug.LogError("msg.player.amc:" + smg.player.amc);
            Debug.LogError("msg.player.amcp:" + smg.player.amcp);
            Debug.LogError("msg.player.guid:" + smg.player.guid);
            select_text = Config.get_t_script_str("LoginPanel_008");
            // The player is stored first and its level saved as old_level, before attributes,
            // settings, server time, roles and battle history are loaded.
            self.player = smg.player;
            self.old_level = self.player.level;
            self.post_num = smg.post_num;
            self.calc_out_attr();
            self.load_set();
            LuaHelper.GetTimerManager().set_server_time(smg.server_time);
            for (int i = 0; i < smg.roles.Count; ++i)
            {
                self.add_role(smg.roles[i]);
            }
            for (int i = 0; i < smg.battle_his.Count; ++i)
            {
                self.add_battle_result(smg.battle_his[i]);
            }
            ShopPanel.RefreshRollReward();
            GUIRoot.HideGUI("MaskPanel", true);
            GUIRoot.ShowGUI<AchieveAnimation>("AchieveAnimation");
            LuaHelper.GetToolManager().cancel_notify();
            // With sign_finish at 0, a local notification is queued for the next minute of the
            // current hour, e.g. 14:05 gives hour 14, minute 6.
            if (self.player.sign_finish == 0)
            {
                DateTime now = LuaHelper.GetTimerManager().dtnow();
                LuaHelper.GetToolManager().create_notify(Config.get_t_script_str("LoginPanel_009"), Config.get_t_script_str("LoginPanel_010"), now.Hour, now.Minute + 1);
            }

           // Reported as guid|serverid|name|level, e.g. 123|2|name|7; the second argument to
           // on_game_login is 1 for a player entering the guide and 0 otherwise.
           string   login_info = self.guid + "|" + self.player.serverid + "|" + self.player.name + "|" + self.player.level;
            if (self.player.is_guide == 1)
            {
                State.ChangeState(GameState.ss_newplayerguide);
                platform._instance.on_game_login(login_info, 1);
            }
            else
            {
                State.ChangeState(GameState.ss_hall);
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("LoginPanel_011"));
                platform._instance.on_game_login(login_info, 0);
            }
        }
    }
}
