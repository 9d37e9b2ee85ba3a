/*
 * Shows cup levels one page at a time, each with its rewards and its single and team texts,
 * starting at the player's own cup, plus a countdown to the weekly reset. Awake fills the view for
 * self.player.cup, records that cup's duan as the current page and refreshes the countdown every
 * 60 seconds. The arrow buttons step the page through duan levels. SwitchPage builds the new cup,
 * fills the panel through InitCupInf, slides the old and new cups across, and blocks further
 * switches until the 0.2 second slide ends.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace SHOOTER
{

public class CupPanel : BEventListener
{

private LuaUIBehaviour lua_script_;
private Transform main_panel_;
private Transform cup_view_;
private UILabel time_label_;
private Transform arrow_left_;
private Transform arrow_right_;
private Transform cur_tip_;
private Transform reward_root_;
/// <summary>
/// Duan level of the page being viewed; each arrow click changes it by one.
/// </summary>
private int cur_cup_id;
private GameObject cur_show_cup;
/// <summary>
/// True while a slide runs; SwitchPage ignores clicks until EndShow clears it.
/// </summary>
private bool is_show_;

public void Awake()
{
	this.lua_script_ = base.transform.GetComponent<LuaUIBehaviour>();
	this.main_panel_ = base.transform.Find("main_panel");
	this.cup_view_ = this.main_panel_.Find("cup_view");
	this.arrow_left_ = this.main_panel_.Find("left_arrow");
	this.arrow_right_ = this.main_panel_.Find("right_arrow");
	this.reward_root_ = this.main_panel_.Find("reward_root");
	this.cur_tip_ = this.main_panel_.Find("cur_tip");
	this.time_label_ = this.main_panel_.Find("time").GetComponent<UILabel>();
	Transform tran = this.main_panel_.Find("close_btn");
	this.lua_script_.AddButtonEvent(tran.gameObject, "click", new Action<GameObject>(this.Click));
	this.lua_script_.AddButtonEvent(this.arrow_left_.gameObject, "click", new Action<GameObject>(this.Click));
	this.lua_script_.AddButtonEvent(this.arrow_right_.gameObject, "click", new Action<GameObject>(this.Click));
	this.RegisterMessage();
	// Kept hidden until InitCupInf has filled it and turns it back on.
	this.main_panel_.gameObject.SetActive(false);
	this.InitCupInf(self.player.cup);
	this.cur_cup_id = Config.get_t_cup(self.player.cup).duan;
	GUIRoot.UIEffectScalePos(this.main_panel_.gameObject, true, new int?(1), default(Vector3));
	this.Refresh();
	LuaHelper.GetTimerManager().AddRepeatTimer("CupPanel", new Action(this.Refresh), 60f, 60f);
}

public void OnDestroy()
{
	this.cur_show_cup = null;
	this.cur_cup_id = 0;
	this.is_show_ = false;
	LuaHelper.GetTimerManager().RemoveRepeatTimer("CupPanel");
	this.RemoveMessage();
}

public void RegisterMessage()
{
	Message.register_handle("team_join_msg", new Action<s_message>(this.TeamJoin));
}

public void RemoveMessage()
{
	Message.remove_handle("team_join_msg", new Action<s_message>(this.TeamJoin));
}

public void TeamJoin(s_message message)
{
	GUIRoot.HideGUI("CupPanel", true);
}

/// <summary>
/// Creates the centre cup only when none exists, which is the first call from Awake; SwitchPage
/// sets cur_show_cup before calling this. It then reuses pooled reward icons and builds the texts
/// from the cup config.
/// </summary>
public void InitCupInf(int id)
{
	if (this.cur_show_cup == null)
	{
		GameObject cup = IconPanel.Instance.GetCup(id, false, true, false);
		cup.transform.Find("name").GetComponent<UILabel>().fontSize = 40;
		cup.transform.parent = this.cup_view_;
		cup.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		cup.transform.localPosition = new Vector3(0f, -123f, 0f);
		this.cur_show_cup = cup;
		this.cur_show_cup.SetActive(true);
	}
	this.cur_tip_.gameObject.SetActive(false);
	UILabel single_label = this.main_panel_.Find("single").GetComponent<UILabel>();
	UILabel team_label = this.main_panel_.Find("team").GetComponent<UILabel>();

	t_cup t_cup = Config.get_t_cup(id);
	if (t_cup.duan == Config.get_t_cup(self.player.cup).duan)
	{
		this.cur_tip_.gameObject.SetActive(true);
	}
	// Hides every pooled reward first, so leftovers from a page with more rewards stay hidden.
	for (int i = 0; i < this.RewardListObj.Count; i++)
	{
		this.RewardListObj[i].SetActive(false);
	}
	int shown = 0;
	for (int j = 0; j < t_cup.rewards.Count; j++)
	{
		tdic_reward t_reward = Config.get_t_reward(t_cup.rewards[j].type, t_cup.rewards[j].value1);
		if (t_reward != null)
		{
			GameObject reward_obj;
			// Reuses pooled objects in order and adds new ones when needed: 2 pooled and 3 rewards
			// reuses two and adds one. Rewards with no config use no slot.
			if (shown < this.RewardListObj.Count)
			{
				reward_obj = IconPanel.Instance.GetIcon(this.RewardListObj[shown], "reward_res", null, t_reward.icon, new int?(t_reward.color), new int?(t_cup.rewards[j].value2));
			}
			else
			{
				reward_obj = IconPanel.Instance.GetIcon("reward_res", null, t_reward.icon, new int?(t_reward.color), new int?(t_cup.rewards[j].value2));
				this.RewardListObj.Add(reward_obj);
			}
			if (reward_obj.transform.Find("icon"))
			{
				// Names the child type+id, the form that DetailPanel.OnParam splits on + into a
				// type and an id.
				reward_obj.transform.Find("icon").name = t_cup.rewards[j].type.ToString() + "+" + t_reward.id.ToString();
			}
			else
			{
				reward_obj.transform.GetChild(0).name = t_cup.rewards[j].type.ToString() + "+" + t_reward.id.ToString();
			}
			reward_obj.transform.parent = this.reward_root_;
			reward_obj.transform.localScale = Vector3.one;
			reward_obj.SetActive(true);
			shown++;
		}
	}
	this.reward_root_.GetComponent<UIGrid>().Reposition();
	string text = Config.Format(Config.get_t_script_str("CupPanel_001"), new object[]
	{
		t_cup.sb
	});
	// The single text is CupPanel_001 with sb, wrapped by CupPanel_002 with jb only when jb is
	// above 0.
	string single_text = text;
	text = Config.Format(Config.get_t_script_str("CupPanel_002"), new object[]
	{
		single_text,
		t_cup.jb
	});
	if (t_cup.jb > 0)
	{
		single_text = text;
	}
	string team_text = "";
	// The team text is CupPanel_003 with tsb and tsbnum when tsbnum is positive, otherwise
	// CupPanel_004 with tsb. CupPanel_005 appends tjb when tjb is positive.
	if (t_cup.tsbnum > 0)
	{
		text = Config.Format(Config.get_t_script_str("CupPanel_003"), new object[]
		{
			t_cup.tsb,
			t_cup.tsbnum
		});
		team_text = text;
	}
	else
	{
		text = Config.Format(Config.get_t_script_str("CupPanel_004"), new object[]
		{
			t_cup.tsb
		});
		team_text = text;
	}
	if (t_cup.tjb > 0)
	{
		text = Config.Format(Config.get_t_script_str("CupPanel_005"), new object[]
		{
			team_text,
			t_cup.tjb
		});
		team_text = text;
	}
	single_label.text = single_text;
	team_label.text = team_text;
	this.RefreshArrow(t_cup.duan);
	this.main_panel_.gameObject.SetActive(true);
}

public void Refresh()
{
	ulong now = ulong.Parse(LuaHelper.GetTimerManager().now_string());
	// The end is seven days after last_week_time, and the time left is clamped at 0 so the ulong
	// cannot wrap. For example, two days after last_week_time it shows five days.
	ulong end = self.player.last_week_time + 604800000UL;
	ulong left = end > now ? end - now : 0UL;
	this.time_label_.text = TimeUtil.count_time_day(left, 2);
}

public void Click(GameObject obj)
{
	if (obj.name == "close_btn")
	{
		GUIRoot.HideGUI("CupPanel", true);
		return;
	}
	if (obj.name == "left_arrow")
	{
		this.SwitchPage(true);
		return;
	}
	if (obj.name == "right_arrow")
	{
		this.SwitchPage(false);
	}
}

/// <summary>
/// RefreshArrow keeps the page in range by hiding an arrow when the neighbouring level has no
/// config.
/// </summary>
public void SwitchPage(bool is_left)
{
	if (this.is_show_)
	{
		return;
	}
	if (is_left)
	{
		this.cur_cup_id--;
	}
	else
	{
		this.cur_cup_id++;
	}
	GameObject old_cup = this.cur_show_cup;
	// The player's own level shows the exact self.player.cup. Other levels use that level's config
	// cup, with GetCup's second argument true below the player's level and false above it.
	if (this.cur_cup_id == Config.get_t_cup(self.player.cup).duan)
	{
		this.cur_show_cup = IconPanel.Instance.GetCup(self.player.cup, false, true, false);
		this.InitCupInf(self.player.cup);
	}
	else
	{
		if (this.cur_cup_id < Config.get_t_cup(self.player.cup).duan)
		{
			this.cur_show_cup = IconPanel.Instance.GetCup(Config.get_t_cup_lv(this.cur_cup_id).id, true, true, false);
		}
		else
		{
			this.cur_show_cup = IconPanel.Instance.GetCup(Config.get_t_cup_lv(this.cur_cup_id).id, false, true, false);
		}
		this.InitCupInf(Config.get_t_cup_lv(this.cur_cup_id).id);
	}
	this.cur_show_cup.transform.parent = this.cup_view_;
	this.cur_show_cup.transform.Find("name").GetComponent<UILabel>().fontSize = 40;
	this.cur_show_cup.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
	// The new cup starts 250 units out on the clicked arrow's side and slides to the centre, while
	// the old cup slides 250 units the other way.
	if (is_left)
	{
		this.cur_show_cup.transform.localPosition = new Vector3(-250f, -123f, 0f);
		LuaHelper.GetTweenManager().Add_Tween_Postion(old_cup, 0.2f, old_cup.transform.localPosition, new Vector3(250f, -123f, 0f));
		LuaHelper.GetTweenManager().Add_Tween_Postion(this.cur_show_cup, 0.2f, this.cur_show_cup.transform.localPosition, new Vector3(0f, -123f, 0f));
	}
	else
	{
		this.cur_show_cup.transform.localPosition = new Vector3(250f, -123f, 0f);
		LuaHelper.GetTweenManager().Add_Tween_Postion(old_cup, 0.2f, old_cup.transform.localPosition, new Vector3(-250f, -123f, 0f));
		LuaHelper.GetTweenManager().Add_Tween_Postion(this.cur_show_cup, 0.2f, this.cur_show_cup.transform.localPosition, new Vector3(0f, -123f, 0f));
	}
	// The one second delay outlasts the 0.2 second slide.
	UnityEngine.Object.Destroy(old_cup, 1f);
	this.cur_show_cup.SetActive(true);
	LuaHelper.GetTimerManager().AddTimer("CupPanel", new Action(this.EndShow), 0.2f);
	this.is_show_ = true;
}

public void EndShow()
{
	this.is_show_ = false;
}

/// <summary>
/// Shows an arrow only when the neighbouring duan exists; at duan 1 with no level 0, the left arrow
/// hides.
/// </summary>
public void RefreshArrow(int duan)
{
	this.arrow_left_.gameObject.SetActive(true);
	this.arrow_right_.gameObject.SetActive(true);
	if (Config.get_t_cup_lv(duan + 1) == null)
	{
		this.arrow_right_.gameObject.SetActive(false);
	}
	if (Config.get_t_cup_lv(duan - 1) == null)
	{
		this.arrow_left_.gameObject.SetActive(false);
	}
}

/// <summary>
/// Reward icon pool shared across pages by InitCupInf.
/// </summary>
private List<GameObject> RewardListObj = new List<GameObject>();
    
}

}
