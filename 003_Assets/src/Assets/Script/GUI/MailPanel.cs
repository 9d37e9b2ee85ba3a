/*
 * Shows the player's mailbox as a pooled, sorted list of mail rows plus a detail view for the
 * selected mail, with buttons to claim attachments or delete, and to claim or delete all after a
 * confirmation. OnParam supplies the mail list, RankMail orders it and InitMailList draws it.
 * Clicking a row stores its guid in mail_select_id_ and the row in pre_select_mail, and the detail
 * view and the read, get and delete reply handlers all act on that selection. Requests go out
 * through GameTcp, and the SMSG_* handlers update mail_list_, self.post_num and rewards before
 * redrawing. A repeating timer drops expired mail, and OnDestroy unregisters the handlers and that
 * timer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using protocol.game;
using ProtoBuf;

namespace SHOOTER
{
    public class MailPanel : BEventListener
    {
		/// <summary>
		/// Mail data in display order after RankMail; InitMailList draws row i from entry i, and
		/// every lookup by guid searches this list linearly.
		/// </summary>
		List<landaren.post_t>             mail_list_ = new List<landaren.post_t>();
		LuaUIBehaviour               lua_script_;
		Transform 					 detail_panel_;
		Transform 					 empty_panel_;
		Transform 					 mail_res_;
		Transform 					 mail_view_;
		Transform 					 mail_content_;
		Transform 					 reward_root_;
		Vector2                       view_softness = new Vector2(0.0f,10);
		Vector3                       view_pos_ = new Vector3(0.0f,0.0f,0.0f);
		int							  space_y_ = 62;
        /// <summary>
        /// Guid of the selected mail, parsed from the clicked row's name and 0 until a row is
        /// clicked. The read, get and delete replies act on this guid rather than on one taken from
        /// the reply.
        /// </summary>
        UInt64						  mail_select_id_ = 0;
		/// <summary>
		/// Advances together with the loop index in InitMailList, so it equals i while rows are
		/// drawn.
		/// </summary>
		int							  mail_pos_ = 0;
		/// <summary>
		/// Row object of the selected mail; reply handlers set its mask directly, so it must still
		/// be the row of mail_select_id_ when a reply arrives.
		/// </summary>
		GameObject 					  pre_select_mail = null;
		/// <summary>
		/// Row objects reused by index across redraws; rows beyond the current mail count are
		/// hidden, not destroyed.
		/// </summary>
		public List<GameObject>       mailList = new List<GameObject>();
		/// <summary>
		/// Reward icons for the detail view, reused by index in InitDetailPanel.
		/// </summary>
		List<GameObject> 			  rewardListObj = new List<GameObject>();

		public void Awake()
		{
			GUIRoot.UIEffect(gameObject,0);
			GUIRoot.ShowGUI<BackPanel>("BackPanel",3);
			lua_script_ = transform.GetComponent<LuaUIBehaviour>();
			detail_panel_ = transform.Find("detail_panel");
			empty_panel_ = transform.Find("empty_panel");
			mail_res_ = transform.Find("mail_panel/mail_res");
			// The template row stays hidden, and every list row is a clone of it.
			mail_res_.gameObject.SetActive(false);
			mail_view_ = transform.Find("mail_panel/mail_view");
			mail_content_ = mail_view_.Find("content");
			reward_root_ = detail_panel_.Find("reward_root");
			view_pos_ = mail_view_.transform.localPosition;
			Transform get_all_btn = transform.Find("mail_panel/get_all_btn");
			Transform del_all_btn = transform.Find("mail_panel/del_all_btn");
			Transform get_btn = detail_panel_.Find("get_btn");
			Transform del_btn = detail_panel_.Find("del_btn");
			// All four buttons share Click, which tells them apart by object name.
			lua_script_.AddButtonEvent(get_all_btn.gameObject,"click",Click);
			lua_script_.AddButtonEvent(get_btn.gameObject,"click",Click);
			lua_script_.AddButtonEvent(del_all_btn.gameObject,"click",Click);
			lua_script_.AddButtonEvent(del_btn.gameObject,"click",Click);

			lua_script_.AddButtonEvent(mail_view_.gameObject,"onDragFinished",obj => OnDragFinished());
			detail_panel_.gameObject.SetActive(false);
			empty_panel_.gameObject.SetActive(false);
			// Repeating timer keyed "MailPanel" that runs Refresh to drop expired mail; OnDestroy
			// removes it by the same key.
			LuaHelper.GetTimerManager().AddRepeatTimer("MailPanel",Refresh,60,60);
			RegisterMessage();
			// mail_list_ is still the empty initial list here, so this draw shows the empty panel
			// until OnParam supplies the mail.
			InitMailList();
		}

		public void RegisterMessage()
		{
			Message.register_net_handle(opclient_t.SMSG_POST_READ,SMSG_POST_READ);
			Message.register_net_handle(opclient_t.SMSG_POST_GET,SMSG_POST_GET);
			Message.register_net_handle(opclient_t.SMSG_POST_DELETE,SMSG_POST_DELETE);
			Message.register_net_handle(opclient_t.SMSG_POST_GET_ALL,SMSG_POST_GET_ALL);
			Message.register_net_handle(opclient_t.SMSG_POST_DELETE_ALL,SMSG_POST_DELETE_ALL);
			Message.register_handle("back_panel_msg",Back);
			Message.register_handle("back_panel_recharge",Recharge);
			Message.register_handle("team_join_msg",TeamJoin);
		}

		public void RemoveMessage()
		{
			Message.remove_net_handle(opclient_t.SMSG_POST_READ,SMSG_POST_READ);
			Message.remove_net_handle(opclient_t.SMSG_POST_GET,SMSG_POST_GET);
			Message.remove_net_handle(opclient_t.SMSG_POST_DELETE,SMSG_POST_DELETE);
			Message.remove_net_handle(opclient_t.SMSG_POST_GET_ALL,SMSG_POST_GET_ALL);
			Message.remove_net_handle(opclient_t.SMSG_POST_DELETE_ALL,SMSG_POST_DELETE_ALL);
			Message.remove_handle("back_panel_msg",Back);
			Message.remove_handle("back_panel_recharge",Recharge);
			Message.remove_handle("team_join_msg",TeamJoin);
		}

		public void OnDestroy()
		{
			// Clears the selection and the list, then removes the same handlers RegisterMessage
			// added so later replies do not reach this panel.
			mail_select_id_ = 0;
			pre_select_mail = null;
			mail_pos_ = 0;
			mail_list_.Clear();
			RemoveMessage();
			LuaHelper.GetTimerManager().RemoveRepeatTimer("MailPanel");
		}

		public override void OnParam(params object[]parm)
		{
			// parm[0] must be a List<landaren.post_t>; a null or empty list becomes a new empty
			// list in RankMail. Drawing with is_delete true hides stale rows and the detail view.
			mail_list_ = RankMail((List<landaren.post_t>)parm[0]);
			InitMailList(true);
		}

		//返回
		public void Back(s_message message)
		{
			GUIRoot.HideGUI("MailPanel",true);
			GUIRoot.HideGUI("BackPanel",true);
			GUIRoot.ShowGUI<HallPanel>("HallPanel");
		}

		//充值
		public void Recharge(s_message message)
		{
		}

		public void TeamJoin(s_message message)
		{
			// Only hides the mail panel, without opening the hall the way Back does.
			GUIRoot.HideGUI("MailPanel",true);
		}

		//初始化邮件
		public void InitMailList(bool is_delete = false)
		{
			mail_pos_ = 0;
			empty_panel_.gameObject.SetActive(false);
			// With is_delete the detail view closes, the selected row is forgotten and every
			// pooled row is hidden first, so rows past the new count stay hidden; e.g. 5 pooled
			// rows and 3 mails shows rows 0 to 2 and leaves 3 and 4 hidden.
			if (is_delete)
			{
				detail_panel_.gameObject.SetActive(false);
				pre_select_mail = null;
				mail_pos_ = 0;
				for (int i = 0;i < mailList.Count;i++)
				{
					mailList[i].SetActive(false);
				}
			}
			if (mail_list_.Count == 0)
			{
				empty_panel_.gameObject.SetActive(true);
			}
			for (int i = 0;i < mail_list_.Count;i++)
			{
				landaren.post_t post = mail_list_[mail_pos_];
				GameObject mail = null;
				// Reuse the pooled row at this index, or clone the template and add it to the
				// pool.
				if (i < mailList.Count)
				{
					mail = mailList[i];
				}
				else
				{
					mail = LuaHelper.Instantiate(mail_res_.gameObject);
					mailList.Add(mail);
				}
				Transform mask = mail.transform.Find("mask");
				Transform yd_icon = mail.transform.Find("yd_icon");
				Transform wd_icon = mail.transform.Find("wd_icon");
				Transform pick_tip = mail.transform.Find("pick_tip");
				UILabel title = mail.transform.Find("title").GetComponent<UILabel>();
				UILabel time = mail.transform.Find("time").GetComponent<UILabel>();
				yd_icon.gameObject.SetActive(false);
				wd_icon.gameObject.SetActive(false);
				pick_tip.gameObject.SetActive(false);
				if (post.is_read == 0)
				{
					wd_icon.gameObject.SetActive(true);
				}
				else
				{
					yd_icon.gameObject.SetActive(true);
				}
				// For mail with attachments the mask means claimed; for mail without attachments
				// it means read.
				if (post.type.Count > 0)
				{
					pick_tip.gameObject.SetActive(true);
					if (post.is_pick == 0)
					{
						mask.gameObject.SetActive(false);
					}
					else
					{
						mask.gameObject.SetActive(true);
					}
				}
				else
				{
					if (post.is_read == 0)
					{
						mask.gameObject.SetActive(false);
					}
					else
					{
						mask.gameObject.SetActive(true);
					}
					pick_tip.gameObject.SetActive(false);
				}
				mail.transform.parent = mail_content_;
				mail.transform.localScale = Vector3.one;
				// The row name carries the mail guid; SelectMail parses it back with UInt64.Parse.
				mail.name = post.guid.ToString();
				title.text = post.title;
				time.text = TimeUtil.get_time_show(post.send_date.ToString());
				// The click handler is registered again on every redraw, including on reused rows.
				lua_script_.AddButtonEvent(mail,"click",SelectMail);
				mail.gameObject.SetActive(true);
				mail_pos_ ++;
			}
			// UIGrid lays out the active children again after rows were shown or hidden.
			mail_content_.GetComponent<UIGrid>().Reposition();
		}

		//初始化详细界面
		public void InitDetailPanel(UInt64 mail_id)
		{
			// Everything is hidden first; if the guid is not in mail_list_ the method returns here
			// and the panel stays hidden.
			detail_panel_.gameObject.SetActive(false);
			detail_panel_.Find("get_btn").gameObject.SetActive(false);
			detail_panel_.Find("del_btn").gameObject.SetActive(false);
			for (int i = 0;i < rewardListObj.Count;i++)
			{
				rewardListObj[i].SetActive(false);
			}
			landaren.post_t post = get_mail(mail_id);
			if (post == null)
			{
				return;
			}
			// An unread mail sends a read request for mail_select_id_; both callers pass that same
			// guid as mail_id. SMSG_POST_READ marks it read when the reply comes.
			if (post.is_read == 0)
			{
				cmsg_post_read cmsg = new cmsg_post_read();
				cmsg.post_guid = mail_select_id_;
                GameTcp.Send<cmsg_post_read>(opclient_t.CMSG_POST_READ,cmsg,new List<int>{(int)opclient_t.SMSG_POST_READ},"",null);
			}
			int reward_count = 0;
			// post.type, post.value1 and post.value2 are parallel lists read by the same index;
			// entries with no reward config are skipped and take no pooled icon, so reward_count
			// can end below type.Count.
			for (int i = 0;i < post.type.Count;i++)
			{
				tdic_reward data = Config.get_t_reward(post.type[i],post.value1[i]);
				if (data != null)
				{
					GameObject icon = null;
					if (reward_count < rewardListObj.Count)
					{
					    icon = IconPanel.Instance.GetIcon(rewardListObj[reward_count],"reward_res",null,data.icon,data.color,post.value2[i]);
					}
					else
					{
						icon = IconPanel.Instance.GetIcon("reward_res",null,data.icon,data.color,post.value2[i]);
						rewardListObj.Add(icon);
					}
					reward_count ++;
                    // Renames the child called "icon", or else the first child, to type plus
                    // reward id, e.g. type 2 and id 1001 give "2+1001".
                    if(icon.transform.Find("icon"))
                        icon.transform.Find("icon").name = post.type[i].ToString() + "+" + data.id.ToString();
                    else
                        icon.transform.GetChild(0).name = post.type[i].ToString() + "+" + data.id.ToString();
					icon.transform.parent = reward_root_;
					icon.transform.localScale = Vector3.one;
					if (post.is_pick == 1)
					{
						icon.transform.Find("mask").gameObject.SetActive(true);
					}
					else
					{
						icon.transform.Find("mask").gameObject.SetActive(false);
					}
					icon.gameObject.SetActive(true);
				}
			}
			reward_root_.GetComponent<UIGrid>().Reposition();
			// Exactly one button is shown: claim while attachments are unclaimed, delete once they
			// are claimed.
			if (post.is_pick == 0)
			{
				detail_panel_.Find("get_btn").gameObject.SetActive(true);
			}
			else
			{
				detail_panel_.Find("del_btn").gameObject.SetActive(true);
			}
			UILabel desc_label = detail_panel_.Find("desc").GetComponent<UILabel>();
			UILabel limit_time = detail_panel_.Find("limit_time").GetComponent<UILabel>();
			UILabel title = detail_panel_.Find("title").GetComponent<UILabel>();
			// The constant is seven days in milliseconds; taking Math.Min of now and the expiry
			// keeps the unsigned subtraction from wrapping. Example: send_date 1,000,000 and now
			// 605,795,000 give 5,000 left.
			UInt64 end_time = post.send_date + (7*24*3600*1000) - Math.Min(UInt64.Parse(LuaHelper.GetTimerManager().now_string()), post.send_date + (7*24*3600*1000)); //过期未删时为 0
			desc_label.text = post.text;
			title.text = post.title;
			limit_time.text = TimeUtil.count_time_day(end_time);
			detail_panel_.Find("form/form_label").GetComponent<UILabel>().text = post.sender_name;
			detail_panel_.gameObject.SetActive(true);
		}

		//拖拽列表结束后
		public void OnDragFinished()
		{
		}

		public void Click(GameObject obj)
		{
			if (obj.name == "get_btn")
			{
				GetReward();
			}
			else if (obj.name == "del_btn")
			{
				DelMail();
			}
			else if (obj.name == "get_all_btn")
			{
				// The two all-mail actions go through a confirmation dialog before any request is
				// sent.
				TipGetAll();
			}
			else if (obj.name == "del_all_btn")
			{
				TipDelAll();
			}
		}

		//一键领取
		public void GetAll()
		{
			// With no mail a message is shown instead of sending; the request has no body and the
			// reply lists the affected guids.
			if (mail_list_.Count > 0)
			{
                GameTcp.Send(opclient_t.CMSG_POST_GET_ALL,new List<int>{(int)opclient_t.SMSG_POST_GET_ALL},"",null);
			}
			else
			{
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel",Config.get_t_script_str("MailPanel_001"));
			}
		}

		//一键删除
		public void DelAll()
		{
			if (mail_list_.Count > 0)
			{
                GameTcp.Send(opclient_t.CMSG_POST_DELETE_ALL,new List<int>{(int)opclient_t.SMSG_POST_DELETE_ALL},"",null);
			}
			else
			{
                GUIRoot.ShowGUI<MessagePanel>("MessagePanel",Config.get_t_script_str("MailPanel_001"));
			}
		}

		//领取奖励
		public void GetReward()
		{
			// Does nothing when the selection is not in mail_list_, e.g. mail_select_id_ still 0.
			landaren.post_t data = get_mail(mail_select_id_);
			if (data != null)
			{
				cmsg_post_get cmsg = new cmsg_post_get();
				cmsg.post_guid = mail_select_id_;
                GameTcp.Send<cmsg_post_get>(opclient_t.CMSG_POST_GET,cmsg,new List<int>{(int)opclient_t.SMSG_POST_GET},"",null);
			}
		}

		public void DelMail()
		{
			landaren.post_t data = get_mail(mail_select_id_);
			// Delete is sent only for mail that is both claimed and read; otherwise the button has
			// no effect.
			if (data != null && data.is_pick == 1 && data.is_read == 1)
			{
				cmsg_post_delete cmsg = new cmsg_post_delete();
				cmsg.post_guid = mail_select_id_;
                GameTcp.Send<cmsg_post_delete>(opclient_t.CMSG_POST_DELETE,cmsg,new List<int>{(int)opclient_t.SMSG_POST_DELETE},"",null);
			}
		}

		//选中邮件
		public void SelectMail(GameObject obj)
		{
			// Moves the select marker from the previous row to this one.
			if (pre_select_mail != null)
			{
				pre_select_mail.transform.Find("select_tip").gameObject.SetActive(false);
			}
			obj.transform.Find("select_tip").gameObject.SetActive(true);
			// The row switches to the read icon at once, before the read reply arrives.
			obj.transform.Find("yd_icon").gameObject.SetActive(true);
			obj.transform.Find("wd_icon").gameObject.SetActive(false);
			pre_select_mail = obj;
			mail_select_id_ = UInt64.Parse(obj.name);
			InitDetailPanel(mail_select_id_);
		}

		public void TipGetAll()
		{
			// GetAll runs only from the dialog's confirm callback.
			GUIRoot.ShowGUI<SelectPanel>("SelectPanel",Config.get_t_script_str("MailPanel_002"),Config.get_t_script_str("MailPanel_003"),(System.Action)(() =>
			{
				GetAll();
			})
			,Config.get_t_script_str("MailPanel_004"));
		}

		public void TipDelAll()
		{
			GUIRoot.ShowGUI<SelectPanel>("SelectPanel",Config.get_t_script_str("MailPanel_005"),Config.get_t_script_str("MailPanel_003"),(System.Action)(() =>
			{
				DelAll();
			})
			,Config.get_t_script_str("MailPanel_004"));
		}

		//读取邮件
		public void SMSG_POST_READ(s_net_message message)
		{
			// For mail without attachments, reading is the last step, so its row gets the mask and
			// the red-dot counter drops here; mail with attachments lowers the counter when
			// claimed instead.
			landaren.post_t data = get_mail(mail_select_id_);
			if (data != null)
			{
				data.is_read = 1;
				if (data.type.Count == 0)
				{
					pre_select_mail.transform.Find("mask").gameObject.SetActive(true);
					//减少邮件红点
					self.post_num --;
					// Keeps the counter from going below zero when more decrements arrive than it
					// held.
					if (self.post_num < 0)
					{
						self.post_num = 0;
					}
				}
			}
		}
		public void SMSG_POST_GET(s_net_message message)
		{
			// Marks the selected mail claimed, masks its row and redraws the detail view, which
			// now shows the delete button and masked icons.
			landaren.post_t data = get_mail(mail_select_id_);
			if (data != null)
			{
				data.is_pick = 1;
				//减少邮件红点
				self.post_num --;
				if (self.post_num < 0)
				{
					self.post_num = 0;
				}
				pre_select_mail.transform.Find("mask").gameObject.SetActive(true);
				InitDetailPanel(mail_select_id_);
			}

			// The reply carries rewards as parallel lists types, value1s, value2s and value3s;
			// self.count_reward turns them into Rds entries that are added one by one.
			smsg_post_get msg = new smsg_post_get();
			using (var ms = new MemoryStream(message.buffer))
			{
				msg = Serializer.Deserialize<smsg_post_get>(ms);
			}
			List<Rds> reward_list = self.count_reward(msg.types,msg.value1s,msg.value2s,msg.value3s);
			for (int i = 0;i < reward_list.Count;i++)
			{
				self.add_reward(reward_list[i]);
			}
			for (int i = 0;i < msg.roles.Count;i++)
			{
			    self.add_role(msg.roles[i]);
			}
            // GainPanel opens only when there is at least one reward, and RoleGetPanel only when
            // the reply holds roles.
            if(reward_list.Count > 0)
                GUIRoot.ShowGUI<GainPanel>("GainPanel",reward_list);
			if (msg.roles.Count > 0)
			{
				GUIRoot.ShowGUI<RoleGetPanel>("RoleGetPanel",msg.roles,new List<string>{"MailPanel","BackPanel"});
			}
		}

		public void SMSG_POST_DELETE(s_net_message message)
		{
			// Removes the selected mail, re-sorts and redraws with is_delete true, which also
			// closes the detail view.
			if (get_mail(mail_select_id_) != null)
			{
				remove_mail(mail_select_id_);
				mail_list_ = RankMail(mail_list_);
				InitMailList(true);
			}
		}

		public void SMSG_POST_GET_ALL(s_net_message message)
		{
			smsg_post_get_all msg = new smsg_post_get_all();
			using (var ms = new MemoryStream(message.buffer))
			{
				msg = Serializer.Deserialize<smsg_post_get_all>(ms);
			}
			// Each returned guid is marked claimed and read and lowers the counter once; guids not
			// in mail_list_ are ignored.
			for (int i = 0;i < msg.post_guids.Count;i++)
			{
				landaren.post_t data = get_mail(msg.post_guids[i]);
				if (data != null)
				{
					data.is_pick = 1;
					data.is_read = 1;
					//减少邮件红点
					self.post_num --;
					if (self.post_num < 0)
					{
						self.post_num = 0;
					}
				}
			}
			List<Rds> reward_list = self.count_reward(msg.types,msg.value1s,msg.value2s,msg.value3s);
			for (int i = 0;i < reward_list.Count;i++)
			{
				self.add_reward(reward_list[i]);
			}
            if(reward_list.Count > 0)
                GUIRoot.ShowGUI<GainPanel>("GainPanel",reward_list);
			for (int i = 0;i < msg.roles.Count;i++)
			{
				self.add_role(msg.roles[i]);
			}
			
			// Claimed state changed, so the list is sorted again before redrawing, moving newly
			// claimed mail below all unclaimed mail.
			mail_list_ = RankMail(mail_list_);
			InitMailList(true);
			if (msg.roles.Count > 0)
			{
				GUIRoot.ShowGUI<RoleGetPanel>("RoleGetPanel",msg.roles,new List<string>{"MailPanel","BackPanel"});
			}
		}

		public void SMSG_POST_DELETE_ALL(s_net_message message)
		{
			smsg_post_delete_all msg = new smsg_post_delete_all();
			using (var ms = new MemoryStream(message.buffer))
			{
				msg = Serializer.Deserialize<smsg_post_delete_all>(ms);
			}
			// Guids not in mail_list_ are ignored.
			for (int i = 0;i < msg.post_guids.Count;i++)
			{
				landaren.post_t data = get_mail(msg.post_guids[i]);
				if (data != null)
				{
					remove_mail(data.guid);
				}
			}
			mail_list_ = RankMail(mail_list_);
			InitMailList(true);
		}

		//定时刷新
		public void Refresh()
		{
			// Expired guids are collected first and removed after the scan, since removing inside
			// the loop would shift indexes. Mail expires once now reaches send_date plus seven
			// days in milliseconds, the same limit the detail countdown uses.
			List<UInt64> ids = new List<UInt64>();
			for (int i = 0;i < mail_list_.Count;i++)
			{
				landaren.post_t mail = mail_list_[i];
				if (mail.send_date + (7*24*3600*1000) <= UInt64.Parse(LuaHelper.GetTimerManager().now_string()))
				{
					ids.Add(mail.guid);
				}
			}
			for (int i =0;i < ids.Count;i ++)
			{
				remove_mail(ids[i]);
			}
			// Removal keeps the remaining order, so the list is redrawn without re-sorting, and
			// only when something was removed.
			if (ids.Count > 0)
			{
				InitMailList(true);
			}
		}

		//邮件列表中删除邮件
		public void remove_mail(UInt64 id)
		{
			// Removes only the first mail with this guid; does nothing when none matches.
			for (int i = 0;i < mail_list_.Count;i++)
			{
				if (mail_list_[i].guid == id)
				{
					mail_list_.RemoveAt(i);
					break;
				}
			}
		}

		//根据id取得邮件数据
		public landaren.post_t get_mail(UInt64 id)
		{
			// Returns null when no mail has this guid, and every caller checks for that.
			for (int i = 0;i < mail_list_.Count;i++)
			{
				if (mail_list_[i].guid == id)
				{
					return mail_list_[i];
				}
			}
			return null;
		}

		public List<landaren.post_t> RankMail(List<landaren.post_t> mail_list)
		{
			// Null or empty input becomes a new empty list; a non-empty list is sorted in place
			// and the same list is returned.
			if (mail_list == null)
			{
				mail_list = new List<landaren.post_t>();
			}
			if (mail_list.Count <= 0)
			{
				mail_list = new List<landaren.post_t>();
			}
			// Bubble sort: count passes over adjacent pairs, swapping a pair whenever ComPareMail
			// returns -1.
			for (int i = 0;i < mail_list.Count;i++)
			{
				for (int j = 0;j < mail_list.Count - 1;j++)
				{
					int order = ComPareMail(mail_list[j],mail_list[j + 1]);
					if (order == -1)
					{
						landaren.post_t next = mail_list[j + 1];
						mail_list[j + 1] = mail_list[j];
						mail_list[j] = next;
					}
				}
			}
			return mail_list;
		}

		//排序   1表示往前移，-1表示往后移
		public int ComPareMail(landaren.post_t mail_a,landaren.post_t mail_b)
		{
			   // 1 keeps mail_a before mail_b and -1 makes RankMail swap them. Unclaimed goes
			   // before claimed, and within the same state the larger send_date comes first; e.g.
			   // send_date 200 before 100 returns 1 and stays, while a claimed mail before an
			   // unclaimed one returns -1 and is swapped.
			   if(mail_a.is_pick == 0 && mail_b.is_pick == 1){return 1;}
				else if(mail_a.is_pick == 1 && mail_b.is_pick == 0){return -1;}
				else if((mail_a.is_pick == 1 && mail_b.is_pick == 1) || (mail_a.is_pick == 0 && mail_b.is_pick == 0)){
					if(mail_a.send_date > mail_b.send_date){
						return 1;
					}
					else{
						return -1;
					}
				}
				else
				{
					// Reached only when is_pick is neither 0 nor 1, and that pair is swapped.
					return -1;
				}
		}
    }
}
