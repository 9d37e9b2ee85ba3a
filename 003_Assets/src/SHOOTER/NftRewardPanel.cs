/*
 * Shows a panel that lists the player's NFTs and lets them claim a daily reward. On wake it finds
 * its child objects, hides the item template and the claim button, registers its handlers and asks
 * the server for the reward list. The list reply fills the scroll grid by reusing or cloning the
 * template and sets the claim button's state. Clicking the button sends a claim request, and that
 * reply shows the reward and asks for the list again. Handlers registered in Awake are removed in
 * OnDestroy.
 */
using protocol.game;
using SHOOTER;

using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;
using UnityEngine;

namespace SHOOTER
{
    public class NftRewardPanel : BEventListener
    {
        /// <summary>
        /// Points to the live panel from Awake until OnDestroy clears it.
        /// </summary>
        public static NftRewardPanel Instance;
        private LuaUIBehaviour lua_script_;
        private GameObject nft_item;
        private GameObject get_btn;
        private GameObject content;
        private GameObject emptyObj;

        private void Awake()
        {
            Instance = this;
            lua_script_ = gameObject.GetComponent<LuaUIBehaviour>();
            GUIRoot.ShowGUI<BackPanel>("BackPanel", new object[] { 3 });
            nft_item = transform.Find("anchor/content/item").gameObject;
            nft_item.SetActive(false);
            get_btn = transform.Find("anchor/content/get_btn").gameObject;
            get_btn.SetActive(false);
            content = transform.Find("anchor/content/Scroll_View/content").gameObject;
            emptyObj = transform.Find("anchor/content/empty").gameObject;
            emptyObj.SetActive(true);
            lua_script_.AddButtonEvent(get_btn, "click", Click);
            // Handlers are registered before InitNftData sends its request, so the list reply
            // already has a receiver.
            RegisterMessage();
            InitNftData();
        }

        private void OnDestroy()
        {
            Instance = null;
            lua_script_ = null;
            RemoveMessage();
        }

        public void RegisterMessage()
        {
            Message.register_handle("back_panel_msg", Back);
            Message.register_net_handle(opclient_t.SMSG_GET_NFT_DAILY_REWARD_LIST, SMSG_GST_NFT_REWARD_LIST);
            Message.register_net_handle(opclient_t.SMSG_GET_NFT_DAILY_REWARD, SMSG_GET_NFT_REWARD);
        }

        public void RemoveMessage()
        {
            Message.remove_handle("back_panel_msg", Back);
            Message.remove_net_handle(opclient_t.SMSG_GET_NFT_DAILY_REWARD_LIST, SMSG_GST_NFT_REWARD_LIST);
            Message.remove_net_handle(opclient_t.SMSG_GET_NFT_DAILY_REWARD, SMSG_GET_NFT_REWARD);
        }

        private void Click(GameObject obj)
        {
            // Only an object named get_btn starts a claim request.
            if (obj.name == "get_btn")
            {
                GetNftReward();
            }
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <param name="message"></param>
        public void Back(s_message message)
        {
            // Hides this panel and the BackPanel opened in Awake, then returns to the hall.
            GUIRoot.HideGUI("NftRewardPanel", true);
            GUIRoot.HideGUI("BackPanel", true);
            
            GUIRoot.ShowGUI<HallPanel>("HallPanel");
        }
        
        /// <summary>
        /// 初始化nft数据
        /// </summary>
        private void InitNftData()
        {
            cmsg_get_nft_reward_list msg = new cmsg_get_nft_reward_list();
            List<int> smsgs = new List<int>();
            // The reply opcode passed to Send is the one RegisterMessage routes to
            // SMSG_GST_NFT_REWARD_LIST.
            smsgs.Add((int)opclient_t.SMSG_GET_NFT_DAILY_REWARD_LIST);
            GameTcp.Send(opclient_t.CMSG_GET_NFT_DAILY_REWARD_LIST, msg, smsgs);
        }
        
        /// <summary>
        /// 领取Nft奖励
        /// </summary>
        private void GetNftReward()
        {
            cmsg_get_nft_reward msg = new cmsg_get_nft_reward();
            List<int> smsgs = new List<int>();
            smsgs.Add((int)opclient_t.SMSG_GET_NFT_DAILY_REWARD);
            GameTcp.Send(opclient_t.CMSG_GET_NFT_DAILY_REWARD, msg, smsgs);
        }

        /// <summary>
        /// Nft奖励状态
        /// </summary>
        /// <param name="message"></param>
        private void SMSG_GST_NFT_REWARD_LIST(s_net_message message)
        {
            smsg_get_nft_reward_list msg = new smsg_get_nft_reward_list();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_get_nft_reward_list>(ms);
            }
            // The grid is refreshed before the empty check, so an empty list still hides old rows
            // and shows the empty marker.
            RefreshNft(msg.nftlist);
            if(msg.nftlist.Count <= 0)
            {
                get_btn.SetActive(false);
                return;
            }

            Debug.LogError("msg.status:" + msg.status);
            
            // Status 0 shows an enabled button with yes_get hidden. Any other status shows the
            // button with its collider off and yes_get shown, so it cannot be clicked.
            if (msg.status == 0)
            {
                get_btn.SetActive(true);
                get_btn.GetComponent<BoxCollider>().enabled = true;
                get_btn.transform.Find("yes_get").gameObject.SetActive(false);
            }
            else
            {
                get_btn.SetActive(true);
                get_btn.GetComponent<BoxCollider>().enabled = false;
                get_btn.transform.Find("yes_get").gameObject.SetActive(true);
            }
        }
        
        /// <summary>
        /// Pool of cloned rows, kept across refreshes and reused by index; rows are hidden, never
        /// destroyed.
        /// </summary>
        List<GameObject> nftList = new List<GameObject>();

        private void RefreshNft(List<landaren.nft_t> nfts)
        {
            Debug.LogError("nfts:"+nfts.Count);
            // All pooled rows are hidden first. For example, after 5 rows a list of 2 leaves rows
            // 2 to 4 hidden.
            for (int i = 0; i < nftList.Count; i++)
            {
                nftList[i].SetActive(false);
            }
            emptyObj.SetActive(nfts.Count <= 0);
            for (int i = 0; i < nfts.Count; i++)
            {
                landaren.nft_t data = nfts[i];
                GameObject go;
                // Reuses row i if the pool has one, otherwise clones the template, so the pool
                // grows only to the longest list seen.
                if (i < nftList.Count)
                {
                    go = nftList[i];
                }
                else
                {
                    go = Instantiate(nft_item);
                    nftList.Add(go);
                }
                go.transform.SetParent(content.transform);
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                go.transform.Find("name_label").GetComponent<UILabel>().text = data.tokenid.ToString();
                // A ctime of zero or less shows "---" instead of a formatted time.
                go.transform.Find("desc_label").GetComponent<UILabel>().text = data.ctime <= 0 ? "---" : self.GetTime(data.ctime);
                // The state marker is shown only when dailystatus is 1.
                go.transform.Find("state").gameObject.SetActive(data.dailystatus == 1);
            }

            // Re-lays out the grid after rows changed visibility.
            content.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// 领取Nft奖励
        /// </summary>
        /// <param name="message"></param>
        private void SMSG_GET_NFT_REWARD(s_net_message message)
        {
            smsg_get_nft_reward msg = new smsg_get_nft_reward();
            using (MemoryStream ms = new MemoryStream(message.buffer))
            {
                msg = Serializer.Deserialize<smsg_get_nft_reward>(ms);
            }
            
            List<Rds> rds_list = new List<Rds>();
            Rds coin = new Rds();//金币
            // The reward is shown as a single AMCP resource entry carrying the amount from the
            // reply.
            coin.type = (int)landaren.reward_type.RESOURCE;
            coin.value1 = (int)landaren.resource_type.AMCP;
            Debug.LogError("msg.reward:" + msg.reward);
            coin.value2 = msg.reward;
            rds_list.Add(coin);
            if(rds_list.Count > 0)
                GUIRoot.ShowGUI<GainPanel>("GainPanel", new object[] { rds_list });
            
            // Asks for the list again so the rows and button reflect the claim.
            InitNftData();
        }
    }
}
