/*
 * Routes server replies and local named messages to lists of callbacks, and keeps the player data
 * in self in step with what the server sends. Init sets the share callback, starts a repeating
 * timer that drives Update, and registers the opcode handlers. Most handlers read a protobuf
 * payload from the message buffer, change the shared state in self, then refresh any panels that
 * are open. A request that waits for a reply calls OnMask, which shows MaskPanel and records the
 * reply opcodes it expects. OnNetMessage hides the mask when one of those opcodes arrives,
 * SMSG_ERROR hides it on any error, and Update shows a prompt if the countdown runs out first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using protocol.game;
using UnityEngine;
using ProtoBuf;
using SHOOTER.Tool;

namespace SHOOTER
{
    public class Message
    {
        /// <summary>
        /// Maps a local message name to its callbacks, which OnMessage runs in registration order.
        /// Registering the same delegate twice makes it run twice.
        /// </summary>
        public static Dictionary<string, List<Action<s_message>>> handles = new Dictionary<string, List<Action<s_message>>>();
        /// <summary>
        /// Maps an opcode to its callbacks. The key is the opcode's int value as a decimal string,
        /// so an opcode of value 42 is stored under "42".
        /// </summary>
        public static Dictionary<string, List<Action<s_net_message>>> net_handles = new Dictionary<string, List<Action<s_net_message>>>();
        /// <summary>
        /// Reply opcodes the current MaskPanel is waiting for. OnMask sets it; it is cleared on the
        /// first matching reply or on any SMSG_ERROR.
        /// </summary>
        public static List<int> cur_reopcode_ = new List<int>();

        /// <summary>
        /// Counts Update calls made while connected since the last heartbeat.
        /// </summary>
        public static int beat_time_ = 0;
        /// <summary>
        /// Update calls left before a masked request times out. Zero means nothing is pending.
        /// </summary>
        public static int send_time_ = 0;

        /// <summary>
        /// Counts Update calls between debug CMSG_CHECKDATA requests.
        /// </summary>
        public static int adjust_time_ = 0;

        private readonly string[] normal_guis = new string[] { "IconPanel", "AvaIconPanel", "NoticePanel", "AchieveAnimation" };

        /// <summary>
        /// Values of smsg_notify_resource.op. Only eOPEN_BOX is compared in this class.
        /// </summary>
        enum NotifyResourceType
        {
            eINVALID = 0,	    			
            eOPEN_BOX = 1,	    			
            eWITHDRAW_AMCP = 2,	    		
            eEXCHANGE_AMC = 3,	    			
            eSYNCWALLET = 5,	    			
            eBATTLE_TICKET = 6,	    			
            eBATTLE_WINLOSE = 7,	    			
        }

        //错误码对应的提示key
        private static readonly Dictionary<opclient_t, string> ErrorCodeKey = new Dictionary<opclient_t, string>() 
        {
            {opclient_t.ERROR_WITHDRAW_AMCP_BALANCE,"ERROR_001"},
            {opclient_t.ERROR_EXCHANGE_AMC_BALANCE,"ERROR_002"},
            {opclient_t.ERROR_ALREADY_GET_NFT_DAILY_REWARD,"ERROR_003"},
            {opclient_t.ERROR_HAVE_NO_NFT_ROLE,"ERROR_004"},
            {opclient_t.ERROR_WEB3_ERROR,"ERROR_005"},
            {opclient_t.ERROR_ONE_BOX_OPENING,"ERROR_006"},
            {opclient_t.ERROR_SLOT_ID_INVALID,"ERROR_007"},
            {opclient_t.ERROR_SLOT_IS_EMPTY,"ERROR_008"},
            {opclient_t.ERROR_CHEST_ID_ERROR,"ERROR_009"},
            {opclient_t.ERROR_OPEN_SLOT_EMPTY,"ERROR_010"},
            {opclient_t.ERROR_INSUFFICIENT_CONDITIONS,"ERROR_011"},
            {opclient_t.ERROR_REPEATED_OPENING,"ERROR_012"},
            {opclient_t.ERROR_DEMO_ROLE_PROHIBIT_OPERATION,"ERROR_015"},
            {opclient_t.ERROR_TICKET_FEE_NOT_ENOUGH,"ERROR_016"},
            {opclient_t.ERROR_TEAM_MATCHING,"ERROR_017"},
            {opclient_t.ERROR_TEAM_MATCH_NOT_OPEN,"TeamPanel_023"},
        };


        /// <summary>
        /// Must run before any server message is dispatched, or OnNetMessage finds no handler.
        /// Calling it twice registers every handler twice, because the register methods append
        /// rather than replace.
        /// </summary>
        public static void Init()
        {
            LuaHelper.GetShareManager().ShareFunc = ShareSuccess;
            // Update is driven by this repeating timer, registered under the name "Message".
            LuaHelper.GetTimerManager().AddRepeatTimer("Message", Update, 1, 1);

            register_net_handle(opclient_t.SMSG_ERROR, SMSG_ERROR);
            register_net_handle(opclient_t.SMSG_GM_COMMAND, SMSG_GM_COMMAND);
            register_net_handle(opclient_t.SMSG_LOGIN_PLAYER, SMSG_LOGIN_PLAYER);
            register_net_handle(opclient_t.SMSG_BATTLE_END, SMSG_BATTLE_END);
            register_net_handle(opclient_t.SMSG_OFFLINE_BATTLE_END, SMSG_OFFLINE_BATTLE_END);
            register_net_handle(opclient_t.SMSG_FENXIANG, SMSG_FENXIANG);
            register_net_handle(opclient_t.SMSG_CHECKDATA, SMSG_CHECKDATA);

           
            register_net_handle(opclient_t.SMSG_FENXIANG_NUM, SMSG_FENXIANG_NUM);

            register_net_handle(opclient_t.SMSG_POST_NUM, SMSG_POST_NUM);
            register_net_handle(opclient_t.SMSG_HAS_BATTLE, SMSG_HAS_BATTLE);

            register_net_handle(opclient_t.SMSG_SOCIAL_ADD, SMSG_SOCIAL_ADD);
            register_net_handle(opclient_t.SMSG_SOCIAL_GIFT_RECEIVE, SMSG_SOCIAL_GIFT_RECEIVE);
            register_net_handle(opclient_t.SMSG_SOCIAL_APPLY_RECEIVE, SMSG_SOCIAL_APPLY_RECEIVE);
            register_net_handle(opclient_t.SMSG_SOCIAL_DATA, SMSG_SOCIAL_DATA);
            register_net_handle(opclient_t.SMSG_SOCIAL_STAT, SMSG_SOCIAL_STAT);
            register_net_handle(opclient_t.SMSG_SOCIAL_DELETE, SMSG_SOCIAL_DELETE);
            register_net_handle(opclient_t.SMSG_SOCIAL_BLACK, SMSG_SOCIAL_BLACK);
            register_net_handle(opclient_t.SMSG_SOCIAL_GOLD, SMSG_SOCIAL_GOLD);

            register_net_handle(opclient_t.SMSG_RECHARGE, SMSG_RECHARGE);

            register_net_handle(opclient_t.SMSG_NOTIFY_RESOURCE, SMSG_NOTIFY_RESOURCE);


            // The only local named message handled here. It turns a GM text into a server request.
            register_handle("edit_gm_command", edit_gm_command);
        }

        /// <summary>
        /// Overwrites five currency fields with the absolute values the server sends, rather than
        /// adding deltas.
        /// </summary>
        private static void SMSG_NOTIFY_RESOURCE(s_net_message message)
        {
            smsg_notify_resource msg = new smsg_notify_resource();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_notify_resource>(ms);
            }

            // Before login there is no player, so the values are dropped; the refresh check below
            // still runs.
            if (self.player != null)
            {
                self.player.amc = msg.amc;
                self.player.amcp = msg.amcp;
                self.player.amcpfrozen = msg.amcpfrozen;
                self.player.gold = msg.gold;
                self.player.jewel = msg.jewel;
            }

            // Box-opening notices update the fields but skip the money bar refresh on TopPanel and
            // BackPanel.
            if(msg.op != (int)NotifyResourceType.eOPEN_BOX)
            {
                TopPanel.RefreshMoney();
                BackPanel.RefreshMoney();
            }
        }

        //充值
        public static void SMSG_RECHARGE(s_net_message message) 
        {
            // While ShopPanel is open the handler returns before decoding anything. No reward,
            // role, card time or total_recharge change is applied here in that case.
            if (GUIRoot.HasGUI("ShopPanel"))
            {
                return;
            }
            smsg_recharge msg = new smsg_recharge();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_recharge>(ms);
            }
            GUIRoot.ShowGUI<MessagePanel>("MessagePanel", new object[] { Config.get_t_script_str("Message_001") });

            // Marks that a first recharge has happened; later purchases leave the flag at 1.
            if (self.player.first_recharge == 0)
            {
                self.player.first_recharge = 1;
            }
            // The purchased item's config row, looked up by msg.rid. Its type picks how rewards
            // are built below.
            tdic_recharge rt = Config.get_t_recharge(msg.rid);

            List<Rds> rwards = new List<Rds>();
            // Type 1 builds one fixed reward whose value2 is rt.value and ignores the reward lists
            // the server sent.
            if(rt.type == 1)
            {
                Rds rd = new Rds()
                {
                   type = 1,
                   value1 = 2,
                   value2 = rt.value,
                   value3 = 0
                };
                rwards.Add(rd);
            }
            else
            {
                // Other types use the reward lists from the server message.
                rwards = self.count_reward(msg.types, msg.value1s, msg.value2s, msg.value3s);
                if(rt.type == 2)//月卡
                {
                    // Now in milliseconds plus rt.value days. For example, rt.value = 30 gives now
                    // + 2,592,000,000 ms. This replaces the old expiry instead of extending it.
                    self.player.yue_time = (ulong)(long.Parse(LuaHelper.GetTimerManager().now_string()) + 24L * 60 * 60 * 1000 * rt.value);
                }
                else//年卡
                {
                    self.player.nian_time = (ulong)(long.Parse(LuaHelper.GetTimerManager().now_string()) + 24L * 60 * 60 * 1000 * rt.value);
                    // When a month card is still running at the time a year card is bought, its
                    // remaining time becomes an extra reward and the month card is cleared.
                    if (self.player.yue_time > ulong.Parse(LuaHelper.GetTimerManager().now_string()))
                    {
                        Rds rd = new Rds()
                        {
                            type = 1,
                            value1 = 2,
                            value2 = Mathf.CeilToInt((self.player.yue_time - ulong.Parse(LuaHelper.GetTimerManager().now_string())) / 8640000),
                            value3 = 0
                        };
                        rwards.Add(rd);
                        self.player.yue_time = 0;
                    }
                }
                
            }

            // Rewards and roles are applied to self whether or not a panel is shown below.
            for (int i = 0; i < rwards.Count; i++)
            {
                self.add_reward(rwards[i]);
            }

            for (int i = 0; i < msg.roles.Count; i++)
            {
                self.add_role(msg.roles[i]);
            }

            // Snapshot of the names of open GUIs, taken before any new panel opens, so
            // RoleGetPanel receives the screens that were already there.
            List<string> guis = new List<string>();
            foreach (var pair in GUIRoot.guis)
            {
                guis.Add(pair.Key);
            }

            // During an online battle no popup is shown. New roles take priority over the
            // reward-only GainPanel.
            if (!Battle.is_online)
            {
                if (msg.roles.Count > 0)
                    GUIRoot.ShowGUI<RoleGetPanel>("RoleGetPanel", new object[] { msg.roles, guis, rwards });
                else if (rwards.Count > 0)
                    GUIRoot.ShowGUI<GainPanel>("GainPanel", new object[] { rwards });
            }

            // rt.value is added to total_recharge for every recharge type.
            self.player.total_recharge += rt.value;
        }

        /// <summary>
        /// Each call while connected does three things. It sends a heartbeat every fifth call:
        /// beat_time_ counts 1 to 5, then the beat is sent and the counter resets. It counts down a
        /// pending mask. In debug builds with a logged-in player, it also requests a data check
        /// every second call. While disconnected nothing changes and the counters keep their
        /// values.
        /// </summary>
        public static void Update()
        {
            if (GameTcp.Isconnect())
            {
                beat_time_++;

                if (beat_time_ >= 5)
                {
                    beat_time_ = 0;
                    GameTcp.SendNull(opclient_t.CMSG_BEAT);
                }

                // Mask timeout. With send_time_ = 3, the third call brings it to 0, shows the
                // Message_002/Message_003 prompt and hides the mask. cur_reopcode_ is left as it
                // is, so a late reply still matches in OnNetMessage.
                if (send_time_ > 0)
                {
                    send_time_--;
                    if (send_time_ <= 0)
                    {
                        send_time_ = 0;
                        GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] {
                            Config.get_t_script_str("Message_002"),
                            Config.get_t_script_str("Message_003")
                        });
                        GUIRoot.HideGUI("MaskPanel");
                    }
                }

                if (self.player != null && platform_config_common.m_debug)
                {
                    adjust_time_++;

                    if (adjust_time_ >= 2)
                    {
                        adjust_time_ = 0;
                        GameTcp.SendNull(opclient_t.CMSG_CHECKDATA);
                    }
                }
            }
        }

        /// <summary>
        /// Ends any pending wait before decoding: the countdown, the mask and the expected replies
        /// are cleared, and the login panel is stopped in the login state. This happens even for
        /// codes that are not handled further down.
        /// </summary>
        public static void SMSG_ERROR(s_net_message message)
        {
            send_time_ = 0;
            GUIRoot.HideGUI("MaskPanel");
            cur_reopcode_.Clear();

            if (State.cur_state == GameState.ss_login)
            {
                LoginPanel.Stop();
            }

            smsg_error msg = new smsg_error();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_error>(ms);
            }
            Debug.LogError ("msg.code:" + msg.code);
            // ERROR_TEXT shows the text the server sent. The codes that follow use localized keys
            // instead.
            if (msg.code == (int)opclient_t.ERROR_TEXT)
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", new object[] { msg.text });
            }
            else if (msg.code == (int)opclient_t.ERROR_RECONNECT)
            {
                // The confirm action resets the whole game state through State.Reset.
                GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] {
                        Config.get_t_script_str("Message_004"),
                        Config.get_t_script_str("Message_005"),
                        new Action(()=>{
                            State.Reset();
                        })
                    });



            }
            else if (msg.code == (int)opclient_t.ERROR_LOGIN)
            {
                if (State.cur_state == GameState.ss_login)
                {
                    GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] {
                        Config.get_t_script_str("Message_006"),
                        Config.get_t_script_str("Message_003")
                    });
                }
                else if (State.cur_state == GameState.ss_hall)
                {
                    GameTcp.Disconnect();
                    GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] {
                            Config.get_t_script_str("Message_006"),
                            Config.get_t_script_str("Message_005"),
                            new Action(()=>{
                            GameTcp.ReConnect();
                            })
                    });
                }
                else if (State.cur_state == GameState.ss_battle)
                {
                    GameTcp.Disconnect();
                    BattleTcp.DisconnectKicked();
                }
                else if (State.cur_state == GameState.ss_ofbattle)
                {
                    GameTcp.Disconnect();
                    GUIRoot.ShowGUI<SelectPanel>("SelectPanel", new object[] {
                            Config.get_t_script_str("Message_006"),
                            Config.get_t_script_str("Message_007"),
                            new Action(()=>{
                                BattleTcp.DisconnectClick();
                            })
                    });
                }
                else
                {
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", new object[] { Config.get_t_error(msg.code) });
                }
            }
            else if (ErrorCodeKey.ContainsKey((opclient_t)msg.code))
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", new object[] { Config.get_t_script_str(ErrorCodeKey[(opclient_t)msg.code]) });
            }
            else
            {
                Debug.LogError(string.Format("不存在错误码的操作code:{0}", msg.code));
            }
        }

        /// <summary>
        /// Ignored outside the hall state. Data is cleared first, so the add_ calls below build on
        /// an empty player record instead of mixing with an earlier login.
        /// </summary>
        public static void SMSG_LOGIN_PLAYER(s_net_message message)
        {
            if (State.cur_state == GameState.ss_hall)
            {
                self.ClearData();
                smsg_login_player msg = new smsg_login_player();
                using (MemoryStream ms = new MemoryStream(message.buffer))
                {
                    msg = Serializer.Deserialize<smsg_login_player>(ms);
                }
                Debug.LogError("msg.player.amc:" + msg.player.amc);
                Debug.LogError("msg.player.amcp:" + msg.player.amcp);
                self.player = msg.player;
                self.post_num = msg.post_num;
                // Server time is set before check_role and the panel refresh that follow.
                LuaHelper.GetTimerManager().set_server_time(msg.server_time);

                for (int i = 0; i < msg.roles.Count; i++)
                {
                    self.add_role(msg.roles[i]);
                }

                for (int i = 0; i < msg.battle_his.Count; i++)
                {
                    self.add_battle_result(msg.battle_his[i]);
                }

                self.check_role();
                ShopPanel.RefreshRollReward();  //刷新abc挖矿界面滚动广播
            }
        }

        /// <summary>
        /// Applies rewards and roles the server granted through a GM command. GainPanel opens only
        /// for rewards, so a grant of roles alone shows nothing.
        /// </summary>
        public static void SMSG_GM_COMMAND(s_net_message message)
        {

            smsg_gm_command msg = new smsg_gm_command();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_gm_command>(ms);
            }

            List<Rds> rwards = self.count_reward(msg.types, msg.value1s, msg.value2s, msg.value3s);

            for (int i = 0; i < rwards.Count; i++)
            {
                self.add_reward(rwards[i]);
            }

            for (int i = 0; i < msg.roles.Count; i++)
            {
                self.add_role(msg.roles[i]);
            }

            if (rwards.Count > 0)
                GUIRoot.ShowGUI<GainPanel>("GainPanel", new object[] { rwards });
        }

        public static void SMSG_BATTLE_END(s_net_message message)
        {
            smsg_battle_end msg = new smsg_battle_end();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_battle_end>(ms);
            }

            self.add_battle_result(msg.battle_his);
            self.add_chest(msg.box_id);

            Debug.LogError("msg.battle_his.rank:" + msg.battle_his.rank);
            // Raises box_zd_num only for a first place while box_zd_opened is 0, and never above
            // 3.
            if (self.player.box_zd_opened == 0 && self.player.box_zd_num < 3 && msg.battle_his.rank == 1)   //第一名赢，把箱子放出来
            {
                self.player.box_zd_num++;
            }

            // The previous cup value is kept so that any rise, whatever its size, counts once
            // toward eTYPE_UPDATE_CUP.
            int cup = self.player.cup;

            self.set_cup(msg.cup);

            if (cup < msg.cup)
            {
                self.add_all_type_num((int)AchieveType.eTYPE_UPDATE_CUP, 1);
            }

            self.add_resource((int)RewardType.eGOLD, msg.gold);
            self.add_resource((int)RewardType.eEXP, msg.exp);
            self.player.battle_gold += msg.gold;
            self.player.battle_num += 1;

            // A battle type of 0 counts toward the PVE win counter, and any other type toward PVP.
            // Either counter is raised whatever the rank.
            if (msg.battle_his.type == 0)
                self.add_all_type_num((int)AchieveType.eTYPE_PVE_WIN, 1);
            else
                self.add_all_type_num((int)AchieveType.eTYPE_PVP_WIN, 1);

            LuaAchieve.TTypeChange();

            // Clears the pending battle tip stored by SMSG_HAS_BATTLE.
            HallPanel.tip_battle_message = null;
            HallPanel.tip_battle_flag = false;
        }

        public static void SMSG_OFFLINE_BATTLE_END(s_net_message message)
        {
            smsg_offline_battle_end msg = new smsg_offline_battle_end();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_offline_battle_end>(ms);
            }

            // Cup and experience are applied only below level 3. The chest, gold and friend-win
            // counter below are applied at every level.
            if (self.player.level < 3)
            {
                int cup = self.player.cup;
                self.set_cup(msg.cup);

                if (cup < msg.cup)
                {
                    self.add_all_type_num((int)AchieveType.eTYPE_UPDATE_CUP, 1);
                }

                self.add_resource((int)RewardType.eEXP, msg.exp);
            }

            self.add_chest(msg.box_id);

            self.add_resource((int)RewardType.eGOLD, msg.gold);
            self.player.battle_gold += msg.gold;

            self.add_all_type_num((int)AchieveType.eTYPE_FRIEND_WIN, 1);
        }

        /// <summary>
        /// The server sends absolute counts. The difference is passed to add_resource before the
        /// field is overwritten. For example, local 2 and server 5 add 3. A lower server value
        /// gives a negative amount.
        /// </summary>
        public static void SMSG_FENXIANG_NUM(s_net_message message)
        {
            smsg_fenxiang_num msg = new smsg_fenxiang_num();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_fenxiang_num>(ms);
            }
            self.add_resource((int)RewardType.eFENXIANG_NUM, msg.fenxiang_num - self.player.fenxiang_num);
            self.player.fenxiang_num = msg.fenxiang_num;
            self.player.fenxiang_total_num = msg.fenxiang_total_num;
            SharePanel.Instance.InitPanel();      //刷新面板份数显示
        }

        /// <summary>
        /// Reply to the debug CMSG_CHECKDATA sent from Update. It is decoded, but nothing from it
        /// is used.
        /// </summary>
        public static void SMSG_CHECKDATA(s_net_message message)
        {
            smsg_checkdata msg = new smsg_checkdata();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_checkdata>(ms);
            }
        }

        public static void SMSG_POST_NUM(s_net_message message)
        {
            smsg_post_num msg = new smsg_post_num();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_post_num>(ms);
            }
            self.post_num = msg.post_num;

            HallPanel.ShowTip();
        }

        /// <summary>
        /// Switches fenxiang_state from 0 to 1 only once, so repeated messages do not count the
        /// share achievement again.
        /// </summary>
        public static void SMSG_FENXIANG(s_net_message message)
        {
            if (self.player.fenxiang_state == 0)
            {
                self.player.fenxiang_state = 1;

                self.add_all_type_num((int)AchieveType.eTYPE_SHARE, 1);


                HallPanel.ShowTip();
            }
        }

        /// <summary>
        /// Keeps the raw message for HallPanel to handle later. SMSG_BATTLE_END clears it.
        /// </summary>
        public static void SMSG_HAS_BATTLE(s_net_message message)
        {
            HallPanel.tip_battle_message = message;
            HallPanel.tip_battle_flag = true;
        }

        public static void SMSG_SOCIAL_ADD(s_net_message message)
        {
            smsg_social_add msg = new smsg_social_add();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_social_add>(ms);
            }

            // The notice is shown only in the hall when no LoadPanel is open. The social lists are
            // updated in every state.
            if (State.cur_state == GameState.ss_hall && !GUIRoot.HasGUI("LoadPanel"))
            {
                string content = Config.Format(Config.get_t_script_str("Message_008"), msg.social.name);
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", new object[] { content });
            }

            // The guid is removed from the black list before it is added to friends, so it ends up
            // only in the friend list.
            self.del_social_guid(self.SOCIAL_BLACK, msg.social.target_guid);
            self.add_social_guid(self.SOCIAL_FRIEND, msg.social.target_guid);

            self.add_all_type_num((int)AchieveType.eTYPE_ADD_FRIEND, 1);
            ZonePanel.Instance?.AddFriendEnd(msg.social.target_guid);
            FriendPanel.Instance?.SMSG_SOCIAL_ADD(msg);
            TeamPanel.Instance?.SMSG_SOCIAL_ADD(msg);
            NoticePanel.Instance.SaveSocialList();
        }

        public static void SMSG_SOCIAL_DELETE(s_net_message message)
        {
            smsg_social_delete msg = new smsg_social_delete();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_social_delete>(ms);
            }

            // Applies only when the target is currently a friend.
            if (self.social_type(msg.target_guid) == self.SOCIAL_FRIEND)
            {
                self.del_social_guid(self.SOCIAL_FRIEND, msg.target_guid);
                // This order matters. The panel's unread count for this friend is subtracted from
                // the total first, and then the panel's count is reduced by that same amount. When
                // FriendPanel is closed, nothing is subtracted.
                self.unread_msg_num -= FriendPanel.Instance?.GetUnreadNum(msg.target_guid) ?? 0;
                FriendPanel.Instance?.AddUnreadMsg(msg.target_guid, -FriendPanel.Instance.GetUnreadNum(msg.target_guid));

                NoticePanel.Instance.DelSocialMsg(msg.target_guid);

                NoticePanel.Instance.SaveSocialList();
            }

            // When the target is the player's own guid, one pending application is taken off, with
            // a floor of 0.
            if (msg.target_guid == self.player.guid)
            {
                self.apply_num -= 1;

                if (self.apply_num < 0)
                    self.apply_num = 0;
            }

            FriendPanel.Instance?.SMSG_SOCIAL_DELETE(msg);
            TeamPanel.Instance?.SMSG_SOCIAL_DELETE(msg);

            HallPanel.ShowTip();
            FriendPanel.ShowTip();
        }

        /// <summary>
        /// Decoded with the same message type as SMSG_SOCIAL_ADD. Unlike that handler, its notice
        /// is shown in every state.
        /// </summary>
        public static void SMSG_SOCIAL_BLACK(s_net_message message)
        {
            smsg_social_add msg = new smsg_social_add();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_social_add>(ms);
            }

            string content = Config.Format(Config.get_t_script_str("Message_009"), msg.social.name);
            GUIRoot.ShowGUI<MessagePanel>("MessagePanel", new object[] { content });

            FriendPanel.Instance?.AddBlack(msg.social);

            NoticePanel.Instance.DelSocialMsg(msg.social.target_guid);

            ZonePanel.Instance?.SMSG_SOCIAL_BLACK();
            TeamPanel.Instance?.SMSG_SOCIAL_BLACK(msg);

            NoticePanel.Instance.SaveSocialList();

            HallPanel.ShowTip();
            FriendPanel.ShowTip();
        }

        public static void SMSG_SOCIAL_GIFT_RECEIVE(s_net_message message)
        {
            smsg_social_gift_receive msg = new smsg_social_gift_receive();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_social_gift_receive>(ms);
            }

            // A received gift only sets the flag; the gift details go to FriendPanel if it is
            // open.
            self.social_gold = true;
            FriendPanel.Instance?.ReceiveGift(msg);

            HallPanel.ShowTip();
            FriendPanel.ShowTip();
        }

        public static void SMSG_SOCIAL_APPLY_RECEIVE(s_net_message message)
        {
            smsg_social_apply msg = new smsg_social_apply();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_social_apply>(ms);
            }

            // Replaces the application count with the server's total.
            self.apply_num = msg.num;

            HallPanel.ShowTip();
            FriendPanel.ShowTip();
        }

        public static void SMSG_SOCIAL_DATA(s_net_message message)
        {
            smsg_social_data msg = new smsg_social_data();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_social_data>(ms);
            }
            if (msg.msg_num == 0)
                msg.msg_num = 0;
            if (msg.social_gold == false)
                msg.social_gold = false;
            if (msg.apply_num == 0)
                msg.apply_num = 0;
            // The lists, the application count and the gold flag are replaced. The unread message
            // count is added to the existing total instead.
            self.apply_num = msg.apply_num;
            self.friend_guids = msg.friend_guids;
            self.black_guids = msg.black_guids;
            self.social_gold = msg.social_gold;
            self.unread_msg_num += msg.msg_num;
            self.reject = msg.reject;

            NoticePanel.CheckSocialList();

            HallPanel.ShowTip();
            FriendPanel.ShowTip();
        }

        public static void SMSG_SOCIAL_STAT(s_net_message message)
        {
            smsg_social_stat msg = new smsg_social_stat();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_social_stat>(ms);
            }

            // Outside the hall, or while loading, the whole update is skipped, including the panel
            // notifications.
            if (State.cur_state == GameState.ss_hall && !GUIRoot.HasGUI("LoadPanel"))
            {
                // The notice appears only for a friend, and only when bit value 2 is set in stat.
                if (self.social_type(msg.target_guid) == (int)SocialType.eFRIEND && (msg.stat & 2) != 0)
                {
                    string content = Config.Format(Config.get_t_script_str("Message_010"), msg.name);
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", new object[] { content });
                }

                FriendPanel.Instance?.SMSG_SOCIAL_STAT(msg);
                TeamPanel.Instance?.SMSG_SOCIAL_STAT(msg);
            }
        }

        public static void SMSG_SOCIAL_GOLD(s_net_message message)
        {
            smsg_social_gold msg = new smsg_social_gold();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_social_gold>(ms);
            }

            // The flag is true exactly when the server reports gold greater than 0.
            if (msg.gold > 0)
                self.social_gold = true;
            else
                self.social_gold = false;
        }

        /// <summary>
        /// Runs when a share completes. While connected and not yet rewarded, it shows a notice and
        /// asks the server for the share reward. The server's SMSG_FENXIANG reply then sets
        /// fenxiang_state.
        /// </summary>
        public static void ShareSuccess()
        {
            if (GameTcp.Isconnect() && self.player.fenxiang_state == 0)
            {
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", new object[] { Config.get_t_script_str("Message_011") });

                List<int> param = new List<int>();
                param.Add((int)opclient_t.SMSG_FENXIANG);
                GameTcp.Send(opclient_t.CMSG_GET_REWARD, param);
            }
        }

        /// <summary>
        /// The GM text is the string form of the first object in the message, so m_object must have
        /// at least one element.
        /// </summary>
        public static void edit_gm_command(s_message message)
        {
            cmsg_gm_command msg = new cmsg_gm_command();
            msg.text = message.m_object[0].ToString();
            GameTcp.Send<cmsg_gm_command>(opclient_t.CMSG_GM_COMMAND, msg);
        }

        /// <summary>
        /// Appends to the list for this name. The same delegate can be added more than once. Adding
        /// a second handler for "MobileKeyBoard" also writes an error log.
        /// </summary>
        public static void register_handle(string name, Action<s_message> func)
        {
            if (!handles.ContainsKey(name))
                handles[name] = new List<Action<s_message>> { func };
            else
            {
                if (name == "MobileKeyBoard")
                    Debug.LogError("MobileKeyBoard");
                List<Action<s_message>> funcs = handles[name];
                funcs.Add(func);
                handles[name] = funcs;
            }
        }

        /// <summary>
        /// Removes only the first entry equal to func. The name stays in the dictionary even when
        /// its list becomes empty.
        /// </summary>
        public static void remove_handle(string name, Action<s_message> func)
        {
            if (!handles.ContainsKey(name))
                return;
            for (int i = 0; i < handles[name].Count; i++)
            {
                if (handles[name][i] == func)
                {
                    handles[name].RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Logs the name and passes the message to the Lua message manager.
        /// </summary>
        public static void add_message(s_message message)
        {
            Debug.LogError("message.name:" + message.name);
            LuaHelper.GetMessageManager().AddMessage(message);
        }

        /// <summary>
        /// Same rules as register_handle, with the opcode's decimal string as the key.
        /// </summary>
        public static void register_net_handle(opclient_t opcode, Action<s_net_message> func)
        {
            string name = ((int)opcode).ToString();
            if (!net_handles.ContainsKey(name))
                net_handles[name] = new List<Action<s_net_message>> { func };
            else
            {
                List<Action<s_net_message>> funcs = net_handles[name];
                funcs.Add(func);
                net_handles[name] = funcs;
            }
        }

        /// <summary>
        /// Removes only the first matching delegate for the opcode.
        /// </summary>
        public static void remove_net_handle(opclient_t opcode, Action<s_net_message> func)
        {
            string name = ((int)opcode).ToString();
            if (!net_handles.ContainsKey(name))
                return;
            for (int i = 0; i < net_handles[name].Count; i++)
            {
                if (net_handles[name][i] == func)
                {
                    net_handles[name].RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Runs every handler for the name in order. Names with no handlers are ignored.
        /// </summary>
        public static void OnMessage(s_message message)
        {
            string name = message.name;
            if (handles.ContainsKey(name))
            {
                for (int i = 0; i < handles[name].Count; i++)
                {
                    handles[name][i](message);
                }
            }
        }

        /// <summary>
        /// The mask check runs before the handlers. Any one of the expected opcodes ends the whole
        /// wait and clears the list. The handlers then run in registration order; opcodes with no
        /// handlers are ignored.
        /// </summary>
        public static void OnNetMessage(s_net_message message)
        {
            int opcode = message.opcode;
            string name = opcode.ToString();
            for (int i = 0; i < cur_reopcode_.Count; i++)
            {
                if (cur_reopcode_[i] == opcode)
                {
                    GUIRoot.HideGUI("MaskPanel");
                    send_time_ = 0;
                    cur_reopcode_.Clear();
                    break;
                }
            }

            if (net_handles.ContainsKey(name))
            {
                for (int i = 0; i < net_handles[name].Count; i++)
                {
                    net_handles[name][i](message);
                }
            }
        }

        /// <summary>
        /// Starts a new wait that replaces any earlier one. A null list expects no reply, so only
        /// the timeout or an error ends the wait. time is counted in Update calls, and 0 means no
        /// timeout, because Update only counts down from values above 0.
        /// </summary>
        public static void OnMask(List<int> smsgs, string text, int time)
        {
            cur_reopcode_ = smsgs ?? new List<int>();
            send_time_ = time;
            GUIRoot.ShowGUI<MaskPanel>("MaskPanel", new object[] { text });
        }
    }
}
