/*
 * Shows the player's four timed chest slots and a battle chest whose progress fills toward a
 * configured target, all drawn from box data held on self.player. Awake asks the server for box
 * info, clones the four slot objects from the chest_res template and starts a 0.1 second repeat
 * timer. On each tick the timer redraws everything, so countdowns and state changes appear without
 * further messages. The SMSG_BOX_INFO handler copies the server's values into self.player. The
 * ChestPanel popups opened from a slot or from the battle chest call back to ask for fresh data.
 * OnDestroy removes the timer and the message handlers that Awake registered.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ProtoBuf;
using UnityEngine;
using protocol.game;

namespace SHOOTER
{

public class ChestShowPanel : BEventListener
{

/// <summary>
/// Assigned in Awake to the instance being created.
/// </summary>
public static ChestShowPanel Instance = null;
private LuaUIBehaviour lua_script_;
private Transform main_panel_;
private Transform chest_res_;
private Transform battle_chest_;
private Transform tranContent;
/// <summary>
/// Counts plays of the show sound. ChestState plays it only while this is zero, so it sounds once
/// per panel even though open slots are redrawn every 0.1 seconds.
/// </summary>
private int sound_play_time;

public void Awake()
{
	// Asks the server for current box info; the drawing below uses whatever self.player already
	// holds, and the reply updates it.
	CMSG_BOX_INFO();
	ChestShowPanel.Instance = this;
	this.lua_script_ = base.transform.GetComponent<LuaUIBehaviour>();
	GUIRoot.ShowGUI<BackPanel>("BackPanel", new object[]
	{
		3
	});
	this.main_panel_ = base.transform.Find("main_panel");
	this.chest_res_ = this.main_panel_.Find("chest_res");
	this.tranContent = this.main_panel_.Find("Scroll View/content");
	this.battle_chest_ = this.main_panel_.Find("battle_chest");

	int half_height;
	this.battle_chest_.Find("icon").GetComponent<UISprite>().atlas = IconPanel.Instance.GetAltas(Config.get_t_chest(201).icon);
	this.battle_chest_.Find("icon").GetComponent<UISprite>().spriteName = Config.get_t_chest(201).icon;
	this.SetText(this.battle_chest_.Find("tip_task"), Config.get_t_script_str("ChestShowPanel_001"));
	this.lua_script_.AddButtonEvent(this.battle_chest_.Find("icon").gameObject, "click", new Action<GameObject>(this.Click));
	// Redraws all slots and the battle chest every 0.1 seconds; the key ChestShowPanel must match
	// the one removed in OnDestroy.
	LuaHelper.GetTimerManager().AddRepeatTimer("ChestShowPanel", new Action(this.RefreshChestUIDate), 0.1f, 0.1f);
	// Must run before the loop below, because RefreshChestPanel draws nothing until chest_list_
	// holds four slot objects. The loop adds 1 because slots are 1-based.
	this.InitChest();
	for (int i = 0; i < self.player.box_ids.Count; i++)
	{
		this.RefreshChestPanel(i + 1);
	}
	this.InitBattleChest();
	int half_width = GUIRoot.width / 2;
	half_height = GUIRoot.height / 2;
	// Screen centre offset by (100, 135); for example, a 1280x720 GUIRoot gives (540, 225).
	Vector3 pos = new Vector3(half_width, half_height, 0f) - new Vector3(100f, 135f, 0f);
	GUIRoot.UIEffectScalePos(this.main_panel_.gameObject, true, new int?(0), pos);
	this.RegisterMessage();
}

/// <summary>
/// RemoveMessage must list the same keys and handlers.
/// </summary>
public void RegisterMessage()
{
	Message.register_handle("back_panel_msg", new Action<s_message>(this.Back));
	Message.register_handle("back_panel_recharge", new Action<s_message>(this.Recharge));
	Message.register_handle("team_join_msg", new Action<s_message>(this.TeamJoin));
	Message.register_net_handle(opclient_t.SMSG_BOX_INFO, new Action<s_net_message>(this.SMSG_BOX_INFO));
}

public void RemoveMessage()
{
	Message.remove_handle("back_panel_msg", new Action<s_message>(this.Back));
	Message.remove_handle("back_panel_recharge", new Action<s_message>(this.Recharge));
	Message.remove_handle("team_join_msg", new Action<s_message>(this.TeamJoin));
	Message.remove_net_handle(opclient_t.SMSG_BOX_INFO, new Action<s_net_message>(this.SMSG_BOX_INFO));
}

public void OnDestroy()
{
	// Nulling lua_script_ makes any later InitBattleChest call draw nothing.
	this.lua_script_ = null;
	this.chest_list_.Clear();
	this.RemoveMessage();
	LuaHelper.GetTimerManager().RemoveRepeatTimer("ChestShowPanel");
}

public void Back(s_message message)
{
	GUIRoot.HideGUI("ChestShowPanel", true);
	GUIRoot.HideGUI("BackPanel", true);
	GUIRoot.ShowGUI<HallPanel>("HallPanel", Array.Empty<object>());
}

public void Recharge(s_message message)
{
}

public void TeamJoin(s_message message)
{
	GUIRoot.HideGUI("ChestShowPanel", true);
}

/// <summary>
/// Only the battle chest icon reacts, and only while box_zd_opened is 0. The popup gets 2, chest
/// 201 and a callback that asks the server for box info again.
/// </summary>
public void Click(GameObject obj)
{
	if (obj.name == "icon" && self.player.box_zd_opened == 0)
	{
		GUIRoot.ShowGUI<ChestPanel>("ChestPanel", new object[]
		{
			2,
			201,
			new Action(delegate ()
			{
			    this.CMSG_BOX_INFO();
			})
		});
	}
}

public void RefreshChestUIDate()
{
	this.InitBattleChest();
	for (int i = 1; i <= self.player.box_ids.Count; i++)
	{
		this.RefreshChestPanel(i);
	}
}

/// <summary>
/// Clones chest_res four times under the scroll content. Each clone's bg child is renamed to its
/// slot number, 1 to 4: OpenChest parses that name back, and ChestState uses it to find the
/// background sprite.
/// </summary>
public void InitChest()
{
	for (int i = 0; i < 4; i++)
	{
		int slot = i + 1;
		GameObject chest_obj = LuaHelper.Instantiate(this.chest_res_.gameObject);
		chest_obj.transform.SetParent(this.tranContent);
		chest_obj.transform.localScale = Vector3.one;
		Transform bg = chest_obj.transform.Find("bg");
		bg.name = slot.ToString();
		chest_obj.transform.Find("unlock_panel/open_inf").GetComponent<UISprite>().spriteName = Config.get_t_resource((int)landaren.resource_type.JEWEL).small_icon;
		this.lua_script_.AddButtonEvent(bg.gameObject, "click", new Action<GameObject>(this.OpenChest));
		this.chest_list_.Add(chest_obj);
		chest_obj.SetActive(true);
	}
	this.tranContent.GetComponent<UIGrid>().Reposition();
}

/// <summary>
/// Draws one 1-based slot from box_ids. An id of 0 means empty. A chest outside the opening slot
/// shows its full open time and is drawn as have when no slot is opening, otherwise as unlock. The
/// opening slot is open once now reaches box_open_time, otherwise lock_state with a countdown and a
/// cost.
/// </summary>
public void RefreshChestPanel(int slot)
{
	int chest_id = self.player.box_ids[slot - 1];
	if (this.chest_list_.Count >= 4)
	{
		GameObject chest_t = this.chest_list_[slot - 1];
		if (chest_id != 0)
		{
			tdic_chest t_chest = Config.get_t_chest(chest_id);
			UISprite icon_sprite = chest_t.transform.Find("icon").GetComponent<UISprite>();
			UILabel name_label = chest_t.transform.Find("name").GetComponent<UILabel>();
			if (icon_sprite.atlas != IconPanel.Instance.GetAltas(t_chest.icon))
			{
				icon_sprite.atlas = IconPanel.Instance.GetAltas(t_chest.icon);
			}
			icon_sprite.spriteName = t_chest.icon;
			name_label.text = t_chest.name;
			if (self.player.box_open_slot != slot)
			{
				UILabel tip_label = chest_t.transform.Find("tip").GetComponent<UILabel>();
				string tip = Config.Format(Config.get_t_script_str("ChestShowPanel_002"), new object[]
				{
					TimeUtil.count_time((ulong)(t_chest.get_time() * 1000))
				});
				tip_label.text = tip;
				if (self.player.box_open_slot == 0)
				{
					this.ChestState(chest_t, ChestShowPanel.chest_state.have, slot);
				}
				else
				{
					this.ChestState(chest_t, ChestShowPanel.chest_state.unlock, slot);
				}
			}
			else if (ulong.Parse(LuaHelper.GetTimerManager().now_string()) >= self.player.box_open_time)
			{
				this.ChestState(chest_t, ChestShowPanel.chest_state.open, slot);
			}
			else
			{
				this.ChestState(chest_t, ChestShowPanel.chest_state.lock_state, slot);
				UILabel time_label = chest_t.transform.Find("unlock_panel/time").GetComponent<UILabel>();
				UILabel cost_label = chest_t.transform.Find("unlock_panel/open_inf/cost").GetComponent<UILabel>();
				// This branch runs only while now is below box_open_time, so the ulong subtraction
				// stays positive.
				ulong off_time = self.player.box_open_time - ulong.Parse(LuaHelper.GetTimerManager().now_string());
				// Ceiling division charges one unit per started 180000. For example, off_time
				// 200000 gives (200000 + 179999) / 180000 = 2, and exactly 180000 gives 1.
				cost_label.text = self.font_color[2] + "x" + Mathf.CeilToInt((off_time + 179999UL) / 180000UL).ToString();
				time_label.text = TimeUtil.count_time(off_time);
			}
		}
		else
		{
			this.ChestState(chest_t, ChestShowPanel.chest_state.empty, slot);
		}
	}
}

/// <summary>
/// The clicked object's name is the slot number set in InitChest. Empty slots open nothing; filled
/// ones open ChestPanel with 0, the slot and a refresh callback.
/// </summary>
public void OpenChest(GameObject obj)
{
	int slot = int.Parse(obj.name);
	if (self.player.box_ids[slot - 1] != 0)
	{
		GUIRoot.ShowGUI<ChestPanel>("ChestPanel", new object[]
		{
			0,
			slot,
			new Action(delegate ()
			{
			    this.CMSG_BOX_INFO();
			})
		});
	}
}

/// <summary>
/// The common elements are reset first (name and tip shown, label cleared, background nxxt_004,
/// icon shown), so each tick starts from the same base. Each branch then leaves at most one of
/// have_panel, unlock_panel and open_panel visible.
/// </summary>
public void ChestState(GameObject chest_t, ChestShowPanel.chest_state state, int pos)
{
	chest_t.transform.Find("name").gameObject.SetActive(true);
	chest_t.transform.Find("tip").gameObject.SetActive(true);
	Transform icon = chest_t.transform.Find("icon");
	UILabel tip_label = chest_t.transform.Find("tip").GetComponent<UILabel>();
	UISprite bg_sprite = chest_t.transform.Find(pos.ToString()).GetComponent<UISprite>();
	UILabel label = chest_t.transform.Find("Label").GetComponent<UILabel>();
	label.text = "";
	bg_sprite.spriteName = "nxxt_004";
	icon.gameObject.SetActive(true);
	if (state == ChestShowPanel.chest_state.empty)
	{
		icon.gameObject.SetActive(false);
		label.text = Config.get_t_script_str("ChestShowPanel_003");
		chest_t.transform.Find("name").gameObject.SetActive(false);
		chest_t.transform.Find("tip").gameObject.SetActive(false);
		chest_t.transform.Find("unlock_panel").gameObject.SetActive(false);
		chest_t.transform.Find("open_panel").gameObject.SetActive(false);
		chest_t.transform.Find("have_panel").gameObject.SetActive(false);
		return;
	}
	if (state == ChestShowPanel.chest_state.have)
	{
		chest_t.transform.Find("have_panel").gameObject.SetActive(true);
		chest_t.transform.Find("unlock_panel").gameObject.SetActive(false);
		chest_t.transform.Find("open_panel").gameObject.SetActive(false);
		return;
	}
	if (state == ChestShowPanel.chest_state.lock_state)
	{
		tip_label.text = "";
		chest_t.transform.Find("unlock_panel").gameObject.SetActive(true);
		chest_t.transform.Find("open_panel").gameObject.SetActive(false);
		chest_t.transform.Find("have_panel").gameObject.SetActive(false);
		return;
	}
	if (state == ChestShowPanel.chest_state.open)
	{
		if (this.sound_play_time == 0)
		{
			this.lua_script_.PlaySound("show");
			this.sound_play_time++;
		}
		tip_label.text = Config.get_t_script_str("ChestShowPanel_004");
		bg_sprite.spriteName = "nxxt_002";
		chest_t.transform.Find("open_panel").gameObject.SetActive(true);
		chest_t.transform.Find("unlock_panel").gameObject.SetActive(false);
		chest_t.transform.Find("have_panel").gameObject.SetActive(false);
		return;
	}
	// Unlock is the state of a filled slot while another slot is opening; only the name, tip and
	// icon stay visible.
	if (state == ChestShowPanel.chest_state.unlock)
	{
		chest_t.transform.Find("unlock_panel").gameObject.SetActive(false);
		chest_t.transform.Find("open_panel").gameObject.SetActive(false);
		chest_t.transform.Find("have_panel").gameObject.SetActive(false);
		return;
	}
	if (state == ChestShowPanel.chest_state.close)
	{
		chest_t.transform.Find("unlock_panel").gameObject.SetActive(false);
		chest_t.transform.Find("open_panel").gameObject.SetActive(false);
		chest_t.transform.Find("have_panel").gameObject.SetActive(false);
		chest_t.transform.Find("name").gameObject.SetActive(false);
		icon.gameObject.SetActive(false);
	}
}

/// <summary>
/// Draws the battle chest against the target time of chest 201. Once box_zd_opened is positive,
/// fixed texts are shown. Otherwise it shows num/target, and when the count equals the target
/// exactly it shows the ready text and open_tip.
/// </summary>
public void InitBattleChest()
{
	if (this.lua_script_ != null)
	{
		int time = Config.get_t_chest(201).time;
		UILabel label = this.battle_chest_.Find("Label").GetComponent<UILabel>();
		UILabel tip_label = this.battle_chest_.Find("tip").GetComponent<UILabel>();
		UISlider pro_slider = this.battle_chest_.Find("pro").GetComponent<UISlider>();
		this.battle_chest_.Find("open_tip").gameObject.SetActive(false);
		if (self.player.box_zd_num == 0)
		{
			self.player.box_zd_num = 0;
		}
		if (self.player.box_zd_opened == 0)
		{
			self.player.box_zd_opened = 0;
		}
		// Fill fraction: 3 of a target of 10 gives 0.3.
		pro_slider.value = self.player.box_zd_num / (time * 1f);
		if (self.player.box_zd_opened > 0)
		{
			tip_label.text = Config.get_t_script_str("ChestShowPanel_005");
			label.text = Config.get_t_script_str("ChestShowPanel_006");
			return;
		}
		tip_label.text = Config.get_t_script_str("ChestShowPanel_007");
		label.text = self.player.box_zd_num.ToString() + "/" + time.ToString();
		if (self.player.box_zd_num == time)
		{
			label.text = Config.get_t_script_str("ChestShowPanel_008");
			this.battle_chest_.Find("open_tip").gameObject.SetActive(true);
		}
	}
}

/// <summary>
/// Sends index 1 and count 2, naming SMSG_BOX_INFO as the expected reply.
/// </summary>
private void CMSG_BOX_INFO()
{
	cmsg_box_info cmsg = new cmsg_box_info();
	cmsg.index = 1;
	cmsg.count = 2;
	List <int> smsgs = new List <int>();
	smsgs.Add((int)opclient_t.SMSG_BOX_INFO);
	GameTcp.Send <cmsg_box_info>(opclient_t.CMSG_BOX_INFO, cmsg, smsgs, "", null);
}

private void SMSG_BOX_INFO(s_net_message message)
{
	smsg_box_info msg = new smsg_box_info();
	using (MemoryStream memoryStream = new MemoryStream(message.buffer))
	{
		msg = Serializer.Deserialize<smsg_box_info>(memoryStream);
	}
	self.player.box_zd_num = msg.box_zd_num;
	self.player.box_zd_opened = msg.box_zd_opened;
	self.player.box_open_slot = msg.box_open_slot;
	self.player.box_open_time = msg.box_open_time;
	// Copies ids position by position only where box_ids already has an entry, so the list never
	// changes length. Extra server ids are dropped, and positions the server leaves out keep their
	// old values.
	for (int i = 0; i < msg.box_ids.Count; i++)
	{
		if (i < self.player.box_ids.Count)
		{
			self.player.box_ids[i] = msg.box_ids[i];
		}
	}
	// Only the battle chest is redrawn here; the slots pick up the new ids on the next timer tick.
	this.InitBattleChest();
}

/// <summary>
/// Slot clones in slot order; the index is slot - 1.
/// </summary>
private List<GameObject> chest_list_ = new List<GameObject>();

public enum chest_state
{
	empty,
	have,
	lock_state,
	open,
	unlock,
	close
}
    
}

}
