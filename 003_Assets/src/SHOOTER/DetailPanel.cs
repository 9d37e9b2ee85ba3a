/*
 * Popup that describes a reward or a talent from one type+id string passed as its first parameter.
 * Types below 10 fill the normal view: icon, name with a quality colour, description, a category
 * label, and either an owned count or owned/not-owned text. Other types switch to the exp view,
 * which is filled only for type 11 talents. Clicking the background closes the popup.
 */
using System;
using UnityEngine;

namespace SHOOTER
{

public class DetailPanel : BEventListener
{

private LuaUIBehaviour lua_script_;
private Transform item_icon_;
private UILabel desc_label_;
private UILabel name_label_;
private UILabel num_label_;
private UILabel type_label_;
private GameObject normal_obj_;
private GameObject exp_obj_;
private UISprite exp_icon_;
private UILabel exp_name_;
private UILabel exp_desc_;

public void Awake()
{
	this.lua_script_ = base.transform.GetComponent<LuaUIBehaviour>();
	this.normal_obj_ = base.transform.Find("normal_des").gameObject;
	this.item_icon_ = normal_obj_.transform.Find("item_icon");
	this.name_label_ = normal_obj_.transform.Find("name").GetComponent<UILabel>();
	this.num_label_ = normal_obj_.transform.Find("num").GetComponent<UILabel>();
	this.desc_label_ = normal_obj_.transform.Find("desc").GetComponent<UILabel>();
	this.type_label_ = normal_obj_.transform.Find("type").GetComponent<UILabel>();

	this.exp_obj_ = base.transform.Find("exp_des").gameObject;
	this.exp_icon_ = exp_obj_.transform.Find("icon").GetComponent<UISprite>();
	this.exp_name_ = exp_obj_.transform.Find("name").GetComponent<UILabel>();
	this.exp_desc_ = exp_obj_.transform.Find("desc").GetComponent<UILabel>();

	Transform tran = base.transform.Find("bg");
	this.lua_script_.AddButtonEvent(tran.gameObject, "click", new Action<GameObject>(this.Close));
}

public void OnDestroy()
{
}

public override void OnParam(params object[] parm)
{
	// With nothing to show, the popup closes.
	if (parm == null || parm.Length == 0)
	{
		this.Close(null);
		return;
	}
	// For example, "2+1005" gives type 2 and id 1005. A missing part or a non-number makes Split
	// or int.Parse fail.
	string[] parts = ((string)parm[0]).Split("+", StringSplitOptions.None);
	int type = int.Parse(parts[0]);
	int id = int.Parse(parts[1]);

	if (type < 10)
	{
		this.normal_obj_.SetActive(true);
		this.exp_obj_.SetActive(false);
		tdic_reward t_reward = Config.get_t_reward(type, id);
		string type_text = "";
		string num_text = "";
		if (type == (int)landaren.reward_type.RESOURCE)
		{
			type_text = Config.get_t_script_str("DetailPanel_001");
		}
		else if (type == (int)landaren.reward_type.ITEM)
		{
			// Items whose config type is 1001 share the DetailPanel_002 label with roles.
			if (t_reward.type == 1001)
			{
				type_text = Config.get_t_script_str("DetailPanel_002");
			}
			else
			{
				type_text = Config.get_t_script_str("DetailPanel_003");
			}
			// The count shown is how many of this item the player holds.
			int item_num = self.get_item_num(id);
			num_text = Config.Format(Config.get_t_script_str("DetailPanel_004"), new object[]
			{
				item_num
			});
		}
		else if (type == (int)landaren.reward_type.ROLE)
		{
			type_text = Config.get_t_script_str("DetailPanel_002");
			if (self.get_role_id(id) != null)
			{
				num_text = Config.get_t_script_str("DetailPanel_005");
			}
			else
			{
				num_text = Config.get_t_script_str("DetailPanel_006");
			}
		}
		else if (type == (int)landaren.reward_type.TOUKUANG)
		{
			if (self.has_toukuang(id))
			{
				num_text = Config.get_t_script_str("DetailPanel_005");
			}
			else
			{
				num_text = Config.get_t_script_str("DetailPanel_006");
			}
			type_text = Config.get_t_script_str("DetailPanel_007");
		}
		else if (type == (int)landaren.reward_type.FASHION)
		{
			if (self.has_fashion(id))
			{
				num_text = Config.get_t_script_str("DetailPanel_005");
			}
			else
			{
				num_text = Config.get_t_script_str("DetailPanel_006");
			}
			if (t_reward.type == 1)
			{
				type_text = Config.get_t_script_str("DetailPanel_008");
			}
			else if (t_reward.type == 2)
			{
				type_text = Config.get_t_script_str("DetailPanel_009");
			}
			else if (t_reward.type == 3)
			{
				type_text = Config.get_t_script_str("DetailPanel_010");
			}
		}
		IconPanel.Instance.ModifyIcon(this.item_icon_, t_reward.icon, new int?(t_reward.color));
		this.type_label_.text = type_text;
		this.num_label_.text = num_text;
		this.name_label_.text = t_reward.name;
		// Quality is the last digit of color; 23 gives 3.
		IconPanel.InitQualityLabel(this.name_label_, t_reward.color % 10);
		this.desc_label_.text = t_reward.desc;
		return;
	}
	this.normal_obj_.SetActive(false);
	this.exp_obj_.SetActive(true);
	if (type == 11)
	{
		t_talent t_talent = Config.get_t_talent(id);
		int param = 0;
		// Talent 3 uses integer division by 100, so 250 gives 2; other talents use param3
		// unchanged.
		if (t_talent.id == 3)
		{
			param = t_talent.param3 / 100;
		}
		else
		{
			param = t_talent.param3;
		}
		this.exp_icon_.spriteName = t_talent.icon;
		// {N1} is replaced with 1 in the name and {N2} with param in the description.
		this.exp_name_.text = TimeUtil.gsub(t_talent.desc1, "{N1}", 1);
		this.exp_desc_.text = TimeUtil.gsub(t_talent.desc2, "{N2}", param);
	}
}

public void Close(GameObject obj)
{
	GUIRoot.HideGUI("DetailPanel", true);
}

    
}

}
