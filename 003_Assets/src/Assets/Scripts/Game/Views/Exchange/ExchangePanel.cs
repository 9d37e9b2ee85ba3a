/*
 * Drives an exchange panel with two modes chosen by OnParam: a withdraw view and a recharge view.
 * In withdraw mode, typed input and the add and reduce buttons are clamped to configured limits, a
 * withdraw request goes to the server, and the log reply rebuilds a pooled record list. Pending
 * records get countdown labels that a 0.1-second repeating timer updates. In recharge mode, the
 * amount is rounded to the exchange rate and sent to the server; the returned JSON transaction is
 * handed to the wallet selection flow. Network handlers are registered in Awake and removed in
 * OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using protocol.game;
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using WALLET;
namespace SHOOTER
{
    public class ExchangePanel : BEventListener
    {
        public static ExchangePanel Instance = null;
        /// <summary>
        /// Static, so every instance shares it; it is set in Awake and cleared in OnDestroy, and
        /// all button events are wired through it.
        /// </summary>
        static LuaUIBehaviour lua_script_;
        GameObject withdrawObj;
        GameObject rechargeObj;
        private UILabel w_to_label;
        private GameObject add_btn;
        private GameObject reduce_btn;
        private GameObject extract_btn;
        private UIInput w_form_uIlabel;
        private GameObject recordItem;
        private GameObject record_Content;
        private UILabel r_to_label;
        private UIInput r_form_uIlabel; 
        private GameObject r_extract_btn;
        private ExchangeType curExchangeType;

        /// <summary>
        /// Fields prefixed w_ belong to the withdraw view and r_ to the recharge view; the initial
        /// values here stay in force only when InitConfigData finds no config row.
        /// </summary>
        private ulong w_MaxNum = 1000000; 
        private ulong w_minNum = 100000;

        private ulong w_fromNum = 100000;
        private ulong w_ChangNum = 10000;
        private ulong w_exchangeRate = 1;
        private ulong w_ratio = 20000;

        private ulong r_fromNum = 100;
        private ulong r_exchangeRate = 100;
        private ulong r_MaxNum = 1000000; 
        private ulong r_minNum = 100;
        private ulong r_ChangNum = 100;
 
        /// <summary>
        /// Pool of instantiated record rows, reused by index across SetRecord calls so a reply
        /// never creates more rows than the largest list seen so far.
        /// </summary>
        private List<GameObject> recordListObj = new List<GameObject>();

        /// <summary>
        /// Both dictionaries are keyed by a pending record's ctime: one maps to the start time, the
        /// other to the label that Refresh rewrites every tick.
        /// </summary>
        private Dictionary<ulong, ulong> DicRecordData = new Dictionary<ulong, ulong>();
        private Dictionary<ulong, UILabel> DicRecordTime = new Dictionary<ulong, UILabel>();
        /// <summary>
        /// 86,400,000, a 24-hour window in milliseconds, which Refresh counts down from each
        /// pending record's ctime.
        /// </summary>
        private ulong LimitTime = 24 * 60 * 60 * 1000;

        void Awake()
        { 
            // Shows the shared back bar tagged with this panel's type; its "back_panel_msg" is
            // handled by Back.
            GUIRoot.ShowGUI<BackPanel>("BackPanel", (int)BackPanel.BackType.ExchangePanel); 
            lua_script_ = base.GetComponent<LuaUIBehaviour>();
             
            withdrawObj = transform.Find("withdraw").gameObject;
            rechargeObj = transform.Find("recharge").gameObject;

            w_to_label = withdrawObj.transform.Find("left_panel/content/to_num_label").GetComponent<UILabel>();
            w_form_uIlabel = withdrawObj.transform.Find("left_panel/content/form_num_label").GetComponent<UIInput>();
            // Withdraw input accepts floats, while recharge input below accepts integers only;
            // both are capped at 10 characters.
            w_form_uIlabel.validation = UIInput.Validation.Float; 
            w_form_uIlabel.characterLimit = 10;
            add_btn = withdrawObj.transform.Find("left_panel/content/add_btn").gameObject;
            reduce_btn = withdrawObj.transform.Find("left_panel/content/reduce_btn").gameObject;
            extract_btn = withdrawObj.transform.Find("left_panel/content/extract_btn").gameObject;
            // All four buttons share Click, which tells them apart by GameObject name, so the
            // scene object names must match the strings in Click.
            lua_script_.AddButtonEvent(add_btn, "click", Click);
            lua_script_.AddButtonEvent(reduce_btn, "click", Click);
            lua_script_.AddButtonEvent(extract_btn, "click", Click);
            w_form_uIlabel.onSubmit.Add(new EventDelegate(WFormOnChange));

            recordItem = withdrawObj.transform.Find("right_panel/content/item").gameObject;
            // The template row stays hidden and is only cloned, and the empty-state marker shows
            // until a log reply says otherwise.
            recordItem.SetActive(false);
            withdrawObj.transform.Find("right_panel/content/empty").gameObject.SetActive(true);

            record_Content = withdrawObj.transform.Find("right_panel/content/ScrollView/content").gameObject;

            r_form_uIlabel = rechargeObj.transform.Find("panel/content/form_num_label").GetComponent<UIInput>();
            r_form_uIlabel.validation = UIInput.Validation.Integer;
            r_form_uIlabel.characterLimit = 10;
            r_to_label = rechargeObj.transform.Find("panel/content/to_num_label").GetComponent<UILabel>();         

            r_extract_btn = rechargeObj.transform.Find("panel/content/r_extract_btn").gameObject;
            lua_script_.AddButtonEvent(r_extract_btn, "click", Click); 
            r_form_uIlabel.onSubmit.Add(new EventDelegate(RFormOnChange));

            // Registered under the name "ExchangePanel"; OnDestroy removes it by the same name, so
            // the two strings must stay equal.
            LuaHelper.GetTimerManager().AddRepeatTimer("ExchangePanel", Refresh, 0.1f, 0.1f);
            RegisterMessage();
            InitMultiLanguage();
        }

   
        /// <summary>
        /// Fills localized text for each node only if Find locates it, so a layout without one of
        /// these nodes is skipped instead of throwing.
        /// </summary>
        void InitMultiLanguage()
        {
            if (withdrawObj.transform.Find("left_panel/content/t_title"))
            {
                withdrawObj.transform.Find("left_panel/content/t_title").GetComponent<UILabel>().text = Config.get_t_lang("t_withdrawal_04");
            }
            if (withdrawObj.transform.Find("left_panel/content/extract_btn/price"))
            {
                withdrawObj.transform.Find("left_panel/content/extract_btn/price").GetComponent<UILabel>().text = Config.get_t_lang("t_withdrawal_04");
            }
            if (withdrawObj.transform.Find("left_panel/content/ratio_Label"))
            {
                withdrawObj.transform.Find("left_panel/content/ratio_Label").GetComponent<UILabel>().text = Config.get_t_script_str("Exchange_003");
            }
            if (withdrawObj.transform.Find("right_panel/content/r_Label"))
            {
                withdrawObj.transform.Find("right_panel/content/r_Label").GetComponent<UILabel>().text = Config.get_t_lang("t_withdrawal_05");
            }
            if (rechargeObj.transform.Find("panel/content/re_Label"))
            {
                rechargeObj.transform.Find("panel/content/re_Label").GetComponent<UILabel>().text = Config.get_t_lang("t_withdrawal_06");
            }
            if (rechargeObj.transform.Find("panel/content/r_extract_btn/price"))
            {
                rechargeObj.transform.Find("panel/content/r_extract_btn/price").GetComponent<UILabel>().text = Config.get_t_lang("t_withdrawal_06");
            }

        }
        
        /// <summary>
        /// Runs when the withdraw input is submitted: empty or unparsable text resets to w_minNum,
        /// otherwise the value goes through self.getNumRateRestore. The result is clamped to
        /// [w_minNum, w_MaxNum] and written back in display form; with the defaults, a restored
        /// 50000 becomes 100000 and 2000000 becomes 1000000.
        /// </summary>
        void WFormOnChange()
        {
            if (string.IsNullOrEmpty(w_form_uIlabel.value) || !self.IsDecimalSign(w_form_uIlabel.value))
            {
                w_fromNum = w_minNum;
            }
            else
            {
                float tempValue = float.Parse(w_form_uIlabel.value.Replace(" ", ""));
                w_fromNum = (ulong)self.getNumRateRestore(tempValue);
            }
            if (w_fromNum < w_minNum)
            {
                w_fromNum = w_minNum;
            }
            if (w_fromNum > w_MaxNum)
            { 
                w_fromNum = w_MaxNum;
            } 
            w_form_uIlabel.value = self.getNumRate(w_fromNum);
            // The target label is the amount times w_exchangeRate, which InitConfigData loads from
            // the config's tax_bum.
            w_to_label.text = self.getNumRate(w_fromNum * w_exchangeRate);
        }

        /// <summary>
        /// Same parsing and clamping as WFormOnChange but against the r_ limits, followed by
        /// rounding down to a whole multiple of r_exchangeRate.
        /// </summary>
        void RFormOnChange()
        {
            if (string.IsNullOrEmpty(r_form_uIlabel.value) ||!self.IsDecimalSign(r_form_uIlabel.value))
            {
                r_fromNum = r_minNum;
            }
            else
            { 
                float tempValue = float.Parse(r_form_uIlabel.value.Replace(" ", ""));
                Debug.LogError("tempValue:" + tempValue);
                r_fromNum = (ulong)self.getNumRateRestore(tempValue);
            }
            Debug.LogError("r_fromNum:" + r_fromNum);
            if (r_fromNum < r_minNum)
            {
                r_fromNum = r_minNum;
            }
            if (r_fromNum > r_MaxNum)
            {
                r_fromNum = r_MaxNum;
            }
            // Integer division floors to the rate: with rate 100, 250 becomes 200 and the target
            // label shows 2.
            r_fromNum = r_fromNum / r_exchangeRate * r_exchangeRate;

            r_form_uIlabel.value = self.getNumRate(r_fromNum);
            r_to_label.text = (r_fromNum / r_exchangeRate).ToString();
        }


        void OnDestroy()
        {
            
            Instance = null;
            lua_script_ = null;
            // Unhooks the net and UI handlers registered in Awake before the timer is removed.
            RemoveMessage();

            LuaHelper.GetTimerManager().RemoveRepeatTimer("ExchangePanel");
        }

        public void RegisterMessage()
        {
            Message.register_net_handle(opclient_t.SMSG_WITHDRAW_AMCP_LOG, SMSG_WITHDRAW_AMCP_LOG);
            Message.register_net_handle(opclient_t.SMSG_WITHDRAW_AMCP, SMSG_WITHDRAW_AMCP);
            Message.register_net_handle(opclient_t.SMSG_GET_AMC_TRANSFER_TX, SMSG_GET_AMC_TRANSFER_TX);
            Message.register_net_handle(opclient_t.SMSG_EXCHANGE_JEWEL, SMSG_EXCHANGE_JEWEL);
            Message.register_handle("back_panel_msg", Back);
        }

        public void RemoveMessage()
        {
            Message.remove_net_handle(opclient_t.SMSG_WITHDRAW_AMCP_LOG, SMSG_WITHDRAW_AMCP_LOG);
            Message.remove_net_handle(opclient_t.SMSG_WITHDRAW_AMCP, SMSG_WITHDRAW_AMCP);
            Message.remove_net_handle(opclient_t.SMSG_GET_AMC_TRANSFER_TX, SMSG_GET_AMC_TRANSFER_TX);
            Message.remove_net_handle(opclient_t.SMSG_EXCHANGE_JEWEL, SMSG_EXCHANGE_JEWEL);
            Message.remove_handle("back_panel_msg", Back);
            w_form_uIlabel.onSubmit.Remove(new EventDelegate(WFormOnChange));
            r_form_uIlabel.onSubmit.Remove(new EventDelegate(RFormOnChange));
        }


        /// <summary>
        /// Reply to SendExtract; it re-requests the log so the list picks up the new withdrawal.
        /// </summary>
        void SMSG_WITHDRAW_AMCP(s_net_message message)
        {
            protocol.game.smsg_withdraw_amcp msg = new protocol.game.smsg_withdraw_amcp();
            using (MemoryStream stream = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<protocol.game.smsg_withdraw_amcp>(stream);
            }
            Debug.LogError("提现成功 msg.amcp_num:" + msg.amcp_num);
            GetRecord();
        }

        /// <summary>
        /// Reply to GetRecord; the deserialized withdraw_list is passed straight to SetRecord,
        /// which replaces the displayed list.
        /// </summary>
        void SMSG_WITHDRAW_AMCP_LOG(s_net_message message)
        {
            protocol.game.msg_amcp_withdraw_log_list msg = new protocol.game.msg_amcp_withdraw_log_list();

            using (MemoryStream stream = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<protocol.game.msg_amcp_withdraw_log_list>(stream);
            }
            List<landaren.amcp_withdraw_log> records = msg.withdraw_list;
            SetRecord(records);
        }

        /// <summary>
        /// Reply to the recharge request; its amc_tx string is JSON that WalletCheckSinger parses.
        /// </summary>
        void SMSG_GET_AMC_TRANSFER_TX(s_net_message message)
        {
            protocol.game.smsg_get_amc_transfer_tx msg = new protocol.game.smsg_get_amc_transfer_tx();

            using (MemoryStream stream = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<protocol.game.smsg_get_amc_transfer_tx>(stream);
            }
            Debug.LogError("msg.amc_tx:" + msg.amc_tx);
            WalletCheckSinger(msg.amc_tx);
        }
        void Click(GameObject obj)
        {
            if (obj.name == "add_btn")
            {
                AddOrReduce(1);
            }
            else if (obj.name == "reduce_btn")
            {
                AddOrReduce(-1);
            }
            else if (obj.name == "extract_btn")
            {
                SendExtract();
            }
            else if (obj.name == "r_extract_btn")
            { 
                CMSG_GET_AMC_TRANSFER_TX();
            }
        }

       
        /// <summary>
        /// Sends the current r_fromNum as the amount and names SMSG_GET_AMC_TRANSFER_TX as the
        /// expected reply.
        /// </summary>
        void CMSG_GET_AMC_TRANSFER_TX()
        {
            cmsg_get_amc_transfer_tx msg = new cmsg_get_amc_transfer_tx();
            msg.amount =  r_fromNum;
            Debug.LogError(" msg.amount:" + msg.amount);
            GameTcp.Send(opclient_t.CMSG_GET_AMC_TRANSFER_TX, msg, new List<int> { (int)opclient_t.SMSG_GET_AMC_TRANSFER_TX });
        }


        /// <summary>
        /// Sends the clamped w_fromNum; SMSG_WITHDRAW_AMCP is passed as the expected reply.
        /// </summary>
        void SendExtract()
        {
            cmsg_withdraw_amcp msg = new cmsg_withdraw_amcp();
            msg.withdraw_num = w_fromNum;
            Debug.LogError("msg.withdraw_num:" + msg.withdraw_num);
            GameTcp.Send(opclient_t.CMSG_WITHDRAW_AMCP, msg, new List<int> { (int)opclient_t.SMSG_WITHDRAW_AMCP });
        }

        //type:0 默认 -1 - +
        void AddOrReduce(int type = 0)
        {
            if (type == 0)
            {
                w_fromNum = w_minNum;
            }
            else if (type == -1)
            {
                // Subtracts in signed long so a value below w_ChangNum cannot wrap around as ulong
                // would; with the defaults, 100000 − 10000 = 90000 falls below the minimum and
                // resets to 100000.
                long num = (long)w_fromNum - (long)w_ChangNum;
                w_fromNum = num < (long)w_minNum ? w_minNum : (ulong)num;
            }
            else
            {
                // Clamps to the maximum: 995000 + 10000 = 1005000 exceeds 1000000, so the value
                // becomes 1000000.
                w_fromNum = w_fromNum + w_ChangNum > w_MaxNum ? w_MaxNum : w_fromNum + w_ChangNum;
            }

            w_form_uIlabel.value = self.getNumRate(w_fromNum);
            w_to_label.text =  self.getNumRate(w_fromNum * w_exchangeRate);
        }

        /// <summary>
        /// The first parameter, if given, selects the mode; without one, the previous
        /// curExchangeType is kept. The config is then reloaded and only the matching sub-view is
        /// shown.
        /// </summary>
        public override void OnParam(params object[] parm)
        {
            if (parm != null && parm.Length > 0)
            {
                curExchangeType = (ExchangeType)parm[0];
            }
            InitConfigData(curExchangeType);
            withdrawObj.SetActive(curExchangeType == ExchangeType.amcp_amc);
            rechargeObj.SetActive(curExchangeType == ExchangeType.amcp_diamonds);
            if (curExchangeType == ExchangeType.amcp_amc)
            {
                // Withdraw mode requests the log and resets the amount to the minimum via
                // AddOrReduce's default type 0.
                GetRecord();
                AddOrReduce();
            }
            else if (curExchangeType == ExchangeType.amcp_diamonds)
            {  
                // Recharge starts at r_minNum times the rate; with the defaults, 100 × 100 =
                // 10000, and the target label shows 100.
                r_fromNum = r_minNum * r_exchangeRate;
                r_form_uIlabel.value = self.getNumRate(r_fromNum);
                r_to_label.text = (r_fromNum / r_exchangeRate).ToString(); 
            }
        }

        /// <summary>
        /// Loads the withdrawal config row whose id is the enum value; if no row exists, the
        /// current field values stay untouched. The recharge branch does not set r_ChangNum.
        /// </summary>
        private void InitConfigData(ExchangeType id)
        {
            tdic_withdrawal cfg = Config.get_tdic_withdrawal((int)id);
            if (cfg == null)
            {
                return;
            }
            if (id == ExchangeType.amcp_amc)
            {
                w_MaxNum = (ulong)cfg.max_num;
                w_minNum = (ulong)cfg.min_num;
                w_fromNum = (ulong)cfg.initial_num;
                w_ChangNum = (ulong)cfg.changer_num;
                w_exchangeRate = (ulong)cfg.tax_bum;
                w_ratio = (ulong)cfg.ratio_num;
            }
            else
            {
                r_MaxNum = (ulong)cfg.max_num;
                r_minNum = (ulong)cfg.min_num;
                r_fromNum = (ulong)cfg.initial_num;
                r_exchangeRate = (ulong)cfg.tax_bum;


            }
        }

    

        public void GetRecord()
        {
            cmsg_amcp_withdraw_log msg = new cmsg_amcp_withdraw_log();
            // Count is sent as 0; the reply is handled by SMSG_WITHDRAW_AMCP_LOG.
            msg.count = 0;
            GameTcp.Send(opclient_t.CMSG_WITHDRAW_AMCP_LOG, msg);
        }

        /// <summary>
        /// Rebuilds the list: both countdown maps are cleared, every pooled row is hidden, and each
        /// record reuses the row at its index or clones the template when the pool is short.
        /// </summary>
        public void SetRecord(List<landaren.amcp_withdraw_log> records)
        {
            DicRecordData.Clear();
            DicRecordTime.Clear();
            // The empty marker shows only for a zero-length list; a null list would throw here.
            withdrawObj.transform.Find("right_panel/content/empty").gameObject.SetActive(records.Count <= 0);
            for (int i = 0; i < recordListObj.Count; i++)
            {
                recordListObj[i].SetActive(false);
            }
              
            for (int i = 0; i < records.Count; i++)
            {
                var record = records[i];
                GameObject recordItemObj;
                if (i < recordListObj.Count)
                {
                    recordItemObj = recordListObj[i];
                }
                else
                {
                    recordItemObj = GameObject.Instantiate(recordItem);
                    recordListObj.Add(recordItemObj);
                }
                recordItemObj.transform.SetParent(record_Content.transform);
                recordItemObj.transform.localScale = Vector3.one;
                // Status 0 marks a pending record: it gets the pending sprite and text, and its
                // time label is registered for Refresh. Dictionary.Add throws if two pending
                // records share a ctime.
                if (record.status == 0)
                {
                    recordItemObj.transform.Find("state_bg").GetComponent<UISprite>().spriteName = "tab_di_1";
                    recordItemObj.transform.Find("state_bg/state_label").GetComponent<UILabel>().text = Config.get_t_lang("t_withdrawal_01");
                    recordItemObj.transform.Find("dec_label").GetComponent<UILabel>().text = Config.Format(Config.get_t_lang("t_withdrawal_03"), self.GetTime(record.ctime), self.getNumRate(record.amount));

                    DicRecordData.Add(record.ctime, record.ctime);
                    UILabel label = recordItemObj.transform.Find("time_label").GetComponent<UILabel>();
                    label.gameObject.SetActive(true);
                    // Cleared so a reused row shows no stale countdown before the next Refresh
                    // tick.
                    label.text = "";
                    DicRecordTime.Add(record.ctime, label);
                }
                else
                {
                    recordItemObj.transform.Find("state_bg").GetComponent<UISprite>().spriteName = "tab_di";
                    recordItemObj.transform.Find("state_bg/state_label").GetComponent<UILabel>().text = Config.get_t_lang("t_withdrawal_02");
                    recordItemObj.transform.Find("dec_label").GetComponent<UILabel>().text = Config.Format(Config.get_t_lang("t_withdrawal_03"), self.GetTime(record.ctime), self.getNumRate(record.amount));
                    // Any non-zero status counts as finished, and the countdown label is hidden.
                    recordItemObj.transform.Find("time_label").gameObject.SetActive(false);
                }
                // Alternates row backgrounds by index parity.
                recordItemObj.GetComponent<UISprite>().spriteName = i % 2 == 1 ? "purses_5" : "purses_6";
                recordItemObj.SetActive(true);
            }

            // The UIGrid must be repositioned after rows are activated and parented, or the rows
            // keep their old positions.
            record_Content.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// Handles the back bar's message by closing this panel and the bar and returning to the
        /// hall.
        /// </summary>
        public void Back(s_message message)
        {
            GUIRoot.HideGUI("ExchangePanel");
            GUIRoot.HideGUI("BackPanel");
            GUIRoot.ShowGUI<HallPanel>("HallPanel");

        }

        /// <summary>
        /// The JSON must contain from, to, gas and data keys; a missing key makes the indexer
        /// return null and ToString throw. The action set through SetAction shows the cancel
        /// message.
        /// </summary>
        private void WalletCheckSinger(string amc_tx)
        {
            JObject jObject = JObject.Parse(amc_tx);
            string from = jObject["from"].ToString();
            string to = jObject["to"].ToString();
            string gas = jObject["gas"].ToString();
            string data = jObject["data"].ToString();
            WalletSelect.GetInstance().SetAction(() =>
            {
                GUIRoot.HideGUI("MaskPanel");
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("用户取消兑换"));
            });
            // ShowActiove receives three callbacks. The first connects through
            // MetaMaskWalletManager with data and to, showing the mask while pending and then one
            // of two result messages. The second calls WalletManager.Transfer with the displayed
            // r_fromNum. The third hides the mask and shows the same SelectPanel as the Connect
            // branch.
            WalletSelect.GetInstance().ShowActiove(() =>
            {
                MetaMaskWalletManager.GetInstance().Connect(data, to, () =>
                {
                    GUIRoot.ShowGUI<MaskPanel>("MaskPanel");
                }, () =>
                {
                    GUIRoot.HideGUI("MaskPanel");

                    GUIRoot.ShowGUI<SelectPanel>("SelectPanel", Config.get_t_script_str("Exchange_002"), Config.get_t_script_str("HallPanel_023"));
                }, () =>
                {
                    GUIRoot.HideGUI("MaskPanel");
                    GUIRoot.ShowGUI<MessagePanel>("MessagePanel", Config.get_t_script_str("Exchange_001"));
                });
            }, () =>
            {
                WalletManager.GetInstance().Transfer(from, to, self.getNumRate(r_fromNum));
            }, () =>
            {
                GUIRoot.HideGUI("MaskPanel");

                GUIRoot.ShowGUI<SelectPanel>("SelectPanel", Config.get_t_script_str("Exchange_002"), Config.get_t_script_str("HallPanel_023"));
            });
        }

        /// <summary>
        /// Deserializes the jewel exchange reply; nothing in this handler uses the result.
        /// </summary>
        void SMSG_EXCHANGE_JEWEL(s_net_message message)
        {
            smsg_exchange_jewele msg = new smsg_exchange_jewele();
            using (MemoryStream stream = new MemoryStream(message.buffer))
            {
                msg = ProtoBuf.Serializer.Deserialize<smsg_exchange_jewele>(stream);
            }
        }
        /// <summary>
        /// Runs every 0.1 s. Each pending row shows LimitTime minus the time elapsed since its
        /// ctime, with now and ctime taken in the same millisecond unit as LimitTime. A record one
        /// hour old shows 86,400,000 − 3,600,000 = 82,800,000 ms.
        /// </summary>
        void Refresh()
        {
            if (DicRecordData.Count > 0)
            { 
                var nowTime = self.GetTimeStamp();
                foreach (var item in DicRecordData)
                {
                    var timeNum = LimitTime - (nowTime - item.Value);
                    // Every key in DicRecordData has a matching label because SetRecord adds to
                    // both maps together.
                    DicRecordTime[item.Key].text = TimeUtil.count_time(timeNum);
                }
            }
        }
    }
}
