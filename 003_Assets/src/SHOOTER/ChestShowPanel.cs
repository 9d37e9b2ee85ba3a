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

public static ChestShowPanel Instance = null;
private LuaUIBehaviour lua_script_;
private Transform main_panel_;
private Transform chest_res_;
private Transform battle_chest_;
private Transform tranContent;
private int sound_play_time;

public void Awake()
{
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

	int num;
	this.battle_chest_.Find("icon").GetComponent<UISprite>().atlas = IconPanel.Instance.GetAltas(Config.get_t_chest(201).icon);
	this.battle_chest_.Find("icon").GetComponent<UISprite>().spriteName = Config.get_t_chest(201).icon;
	this.SetText(this.battle_chest_.Find("tip_task"), Config.get_t_script_str("ChestShowPanel_001"));
	this.lua_script_.AddButtonEvent(this.battle_chest_.Find("icon").gameObject, "click", new Action<GameObject>(this.Click));
	LuaHelper.GetTimerManager().AddRepeatTimer("ChestShowPanel", new Action(this.RefreshChestUIDate), 0.1f, 0.1f);
	this.InitChest();
	for (int i = 0; i < self.player.box_ids.Count; i++)
	{
		this.RefreshChestPanel(i + 1);
	}
	this.InitBattleChest();
	int num2 = GUIRoot.width / 2;
	num = GUIRoot.height / 2;
	Vector3 vector = new Vector3((float)num2, (float)num, 0f) - new Vector3(100f, 135f, 0f);
	GUIRoot.UIEffectScalePos(this.main_panel_.gameObject, true, new int?(0), vector);
	this.RegisterMessage();
}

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

public void InitChest()
{
	for (int i = 0; i < 4; i++)
	{
		int num = i + 1;
		GameObject gameObject = LuaHelper.Instantiate(this.chest_res_.gameObject);
		gameObject.transform.SetParent(this.tranContent);
		gameObject.transform.localScale = Vector3.one;
		Transform transform = gameObject.transform.Find("bg");
		transform.name = num.ToString();
		gameObject.transform.Find("unlock_panel/open_inf").GetComponent<UISprite>().spriteName = Config.get_t_resource(2).small_icon;
		this.lua_script_.AddButtonEvent(transform.gameObject, "click", new Action<GameObject>(this.OpenChest));
		this.chest_list_.Add(gameObject);
		gameObject.SetActive(true);
	}
	this.tranContent.GetComponent<UIGrid>().Reposition();
}

public void RefreshChestPanel(int slot)
{
	int num = self.player.box_ids[slot - 1];
	if (this.chest_list_.Count >= 4)
	{
		GameObject chest_t = this.chest_list_[slot - 1];
		if (num != 0)
		{
			tdic_chest t_chest = Config.get_t_chest(num);
			UISprite component = chest_t.transform.Find("icon").GetComponent<UISprite>();
			UILabel component2 = chest_t.transform.Find("name").GetComponent<UILabel>();
			if (component.atlas != IconPanel.Instance.GetAltas(t_chest.icon))
			{
				component.atlas = IconPanel.Instance.GetAltas(t_chest.icon);
			}
			component.spriteName = t_chest.icon;
			component2.text = t_chest.name;
			if (self.player.box_open_slot != slot)
			{
				UILabel component3 = chest_t.transform.Find("tip").GetComponent<UILabel>();
				string text = Config.Format(Config.get_t_script_str("ChestShowPanel_002"), new object[]
				{
					TimeUtil.count_time((ulong)(t_chest.get_time() * 1000))
				});
				component3.text = text;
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
				UILabel component4 = chest_t.transform.Find("unlock_panel/time").GetComponent<UILabel>();
				UILabel component5 = chest_t.transform.Find("unlock_panel/open_inf/cost").GetComponent<UILabel>();
				ulong num2 = self.player.box_open_time - ulong.Parse(LuaHelper.GetTimerManager().now_string());
				component5.text = self.font_color[2] + "x" + Mathf.CeilToInt((float)((num2 + 179999UL) / 180000UL)).ToString();
				component4.text = TimeUtil.count_time(num2);
			}
		}
		else
		{
			this.ChestState(chest_t, ChestShowPanel.chest_state.empty, slot);
		}
	}
}

public void OpenChest(GameObject obj)
{
	int num = int.Parse(obj.name);
	if (self.player.box_ids[num - 1] != 0)
	{
		GUIRoot.ShowGUI<ChestPanel>("ChestPanel", new object[]
		{
			0,
			num,
			new Action(delegate ()
			{
			    this.CMSG_BOX_INFO();
			})
		});
	}
}

public void ChestState(GameObject chest_t, ChestShowPanel.chest_state state, int pos)
{
	chest_t.transform.Find("name").gameObject.SetActive(true);
	chest_t.transform.Find("tip").gameObject.SetActive(true);
	Transform transform = chest_t.transform.Find("icon");
	UILabel component = chest_t.transform.Find("tip").GetComponent<UILabel>();
	UISprite component2 = chest_t.transform.Find(pos.ToString()).GetComponent<UISprite>();
	UILabel component3 = chest_t.transform.Find("Label").GetComponent<UILabel>();
	component3.text = "";
	component2.spriteName = "nxxt_004";
	transform.gameObject.SetActive(true);
	if (state == ChestShowPanel.chest_state.empty)
	{
		transform.gameObject.SetActive(false);
		component3.text = Config.get_t_script_str("ChestShowPanel_003");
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
		component.text = "";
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
		component.text = Config.get_t_script_str("ChestShowPanel_004");
		component2.spriteName = "nxxt_002";
		chest_t.transform.Find("open_panel").gameObject.SetActive(true);
		chest_t.transform.Find("unlock_panel").gameObject.SetActive(false);
		chest_t.transform.Find("have_panel").gameObject.SetActive(false);
		return;
	}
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
		transform.gameObject.SetActive(false);
	}
}

public void InitBattleChest()
{
	if (this.lua_script_ != null)
	{
		int time = Config.get_t_chest(201).time;
		UILabel component = this.battle_chest_.Find("Label").GetComponent<UILabel>();
		UILabel component2 = this.battle_chest_.Find("tip").GetComponent<UILabel>();
		UISlider component3 = this.battle_chest_.Find("pro").GetComponent<UISlider>();
		this.battle_chest_.Find("open_tip").gameObject.SetActive(false);
		if (self.player.box_zd_num == 0)
		{
			self.player.box_zd_num = 0;
		}
		if (self.player.box_zd_opened == 0)
		{
			self.player.box_zd_opened = 0;
		}
		component3.value = (float)(self.player.box_zd_num / (time * 1f));
		if (self.player.box_zd_opened > 0)
		{
			component2.text = Config.get_t_script_str("ChestShowPanel_005");
			component.text = Config.get_t_script_str("ChestShowPanel_006");
			return;
		}
		component2.text = Config.get_t_script_str("ChestShowPanel_007");
		component.text = self.player.box_zd_num.ToString() + "/" + time.ToString();
		if (self.player.box_zd_num == time)
		{
			component.text = Config.get_t_script_str("ChestShowPanel_008");
			this.battle_chest_.Find("open_tip").gameObject.SetActive(true);
		}
	}
}

private void CMSG_BOX_INFO()
{
	cmsg_box_info cmsg = new cmsg_box_info();
	cmsg.index = 1;
	cmsg.count = 2;
	int proto = 30463;
	cmsg_box_info proto_msg = cmsg;
	List <int> api_error_codes = new List <int>();
	api_error_codes.Add(40523);
	GameTcp.Send <cmsg_box_info>((opclient_t)proto, proto_msg, api_error_codes, "", null);
}

private void SMSG_BOX_INFO(s_net_message message)
{
	smsg_box_info smsg_box_info = new smsg_box_info();
	using (MemoryStream memoryStream = new MemoryStream(message.buffer))
	{
		smsg_box_info = Serializer.Deserialize<smsg_box_info>(memoryStream);
	}
	self.player.box_zd_num = smsg_box_info.box_zd_num;
	self.player.box_zd_opened = smsg_box_info.box_zd_opened;
	self.player.box_open_slot = smsg_box_info.box_open_slot;
	self.player.box_open_time = smsg_box_info.box_open_time;
	for (int i = 0; i < smsg_box_info.box_ids.Count; i++)
	{
		if (i < self.player.box_ids.Count)
		{
			self.player.box_ids[i] = smsg_box_info.box_ids[i];
		}
	}
	this.InitBattleChest();
}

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
