/*
 * Builds UI widgets in code by cloning template children of this panel: item icons with frames and
 * counts, cup badges with a row of stars or one numbered star, and cup description cards. Awake
 * indexes every direct child by name as a template and collects the atlases of the sprites under
 * the two atlas roots. Each builder looks up its template in that index and resolves sprite
 * atlases through GetAltas, which searches the replacement atlases before the original ones.
 * CreateEffect queues fly-to-counter records in eff_list, each with an id from an increasing
 * counter, so RemoveEffect can drop them. The static label helpers only restyle a given UILabel
 * and need no instance.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace SHOOTER
{
	//代码创建的控件，目前包括了道具图标，杯子（包括联盟杯子，玩家杯子）
	public class IconPanel : BEventListener
	{
		/// <summary>
		/// Button events are registered through this component, taken from the same object, so the
		/// click callbacks GetIcon attaches depend on it.
		/// </summary>
		private LuaUIBehaviour lua_script_;
		/// <summary>
		/// Keyed by child name, and a later child with a repeated name replaces the earlier one.
		/// GetIcon checks for the key and logs, while GetCup and GetCupInf index directly.
		/// </summary>
		private Dictionary<string, GameObject>  icon_list_=new Dictionary<string, GameObject>();//用来存放从智能窗口获得的需要复制的图标
		private List<Eff_parm> eff_list=new List<Eff_parm>();//用来保存飘东西时的数据
		/// <summary>
		/// The child order under altas_root sets the search order, and GetAltas falls back to index
		/// 1 of this list.
		/// </summary>
		private List<UIAtlas> altas_list=new List<UIAtlas>();//用来存放包含有图片引用的图集
		private List<UIAtlas> NewAltas_list=new List<UIAtlas>();//用来存放新的图片图集， 图标替换用
		/// <summary>
		/// Incremented on every CreateEffect call, including calls that return early, so every
		/// queued effect gets a distinct id.
		/// </summary>
		private int eff_num=0;//用来保存
		/// <summary>
		/// Frame sprite for keys 1 to 3. GetIcon uses this set for frame values of 10 or less and
		/// falls back to key 1 for any other value.
		/// </summary>
		private Dictionary<int, string>  frame_color_=new Dictionary<int, string> 
        {
            {
                1,
                "djframe-blue"}
            ,
            {
                2,
                "djframe-purple"}
            ,
            {
                3,
                "djframe-y"}
        }
		;
		/// <summary>
		/// Alternate frame set, chosen for frame values above 10 by their last digit, so 12 gives
		/// key 2.
		/// </summary>
		private Dictionary<int, string>  frame_color_two_=new Dictionary<int, string> 
        {
            {
                1,
                "djframe-blue_sp"}
            ,
            {
                2,
                "djframe-purple_sp"}
            ,
            {
                3,
                "djframe-y_sp"}
        }
		;
		private Transform icon_panel_;
		/// <summary>
		/// Local star positions on the big cup, keyed by the cup's max star count. Each list holds
		/// exactly that many points laid out as a symmetric arc, so max_star must be 1 to 5.
		/// </summary>
		private Dictionary<int, List<Vector3>>  BigCupStarPos=new Dictionary<int, List<Vector3>> 
        {
            {
                1,
                new List<Vector3> {new Vector3(0,470,0)}
            }
            ,
            {
                2,
                new List<Vector3> {new Vector3(-60,470,0),new Vector3(60,470,0)}
            }
            ,
            {
                3,
                new List<Vector3> {new Vector3(-80,430,0),new Vector3(0,470,0),new Vector3(80,430,0)}
            }
            ,
            {
                4,
                new List<Vector3> {new Vector3(-120,430,0),new Vector3(-40,470,0),new Vector3(40,470,0),new Vector3(120,430,0)}
            }
            ,
            {
                5,
                new List<Vector3> {new Vector3(-160,390,0),new Vector3(-80,440,0),new Vector3(0,470,0),new Vector3(80,440,0),new Vector3(160,390,0)}
            }
        }
		;
		/// <summary>
		/// The same arcs, scaled down for the small cup template.
		/// </summary>
		private Dictionary<int, List<Vector3>>  CupStarPos=new Dictionary<int, List<Vector3>> 
        {
            {
                1,
                new List<Vector3> {new Vector3(0,110,0)}
            }
            ,
            {
                2,
                new List<Vector3> {new Vector3(-15,110,0),new Vector3(15,110,0)}
            }
            ,
            {
                3,
                new List<Vector3> {new Vector3(-25,100,0),new Vector3(0,110,0),new Vector3(25,100,0)}
            }
            ,
            {
                4,
                new List<Vector3> {new Vector3(-40,100,0),new Vector3(-15,110,0),new Vector3(15,110,0),new Vector3(40,100,0)}
            }
            ,
            {
                5,
                new List<Vector3> {new Vector3(-45,88,0),new Vector3(-25,103,0),new Vector3(0,110,0),new Vector3(25,103,0),new Vector3(45,88,0)}
            }
        }
		;
		/// <summary>
		/// Set in Awake and cleared in OnDestroy, so it is null before this panel wakes and after
		/// it is destroyed.
		/// </summary>
		public static IconPanel Instance ;
		
		/// <summary>
		/// Bottom gradient colours for keys 1 to 3, paired by key with effect_color for the
		/// outline.
		/// </summary>
		private static Dictionary<int, Color>  quality_color=new Dictionary<int, Color> 
        {
            {
                1,
                new Color(74 / 255f, 204 / 255f, 246 / 255f)}
            ,
            {
                2,
                new Color(184 / 255f, 100 / 255f, 255 / 255f)}
            ,
            {
                3,
                new Color(255 / 255f, 192 / 255f, 82 / 255f)}
        }
		;
		private static Dictionary<int, Color>  effect_color=new Dictionary<int, Color> 
        {
            {
                1,
                new Color(10 / 255f, 91 / 255f, 132 / 255f)}
            ,
            {
                2,
                new Color(98 / 255f, 13 / 255f, 204 / 255f)}
            ,
            {
                3,
                new Color(163 / 255f, 112 / 255f, 3 / 255f)}
        }
		;
		
		/// <summary>
		/// Key 2 doubles as the flat text colour that InitVipLabel uses when the level is zero or
		/// less.
		/// </summary>
		private static Dictionary<int, Color>  vip_color= new Dictionary<int, Color>()
        {
            {
                1,
                new Color(241 / 255f, 30 / 255f, 241 / 255f)}
            ,
            {
                2,
                new Color(1, 206 / 255f, 1 / 255f)}
            ,
            {
                3,
                new Color(194 / 255f, 229 / 255f, 237 / 255f)}
        }
		;
		public void Awake()
		{
			Instance = this;
			lua_script_ = transform.GetComponent<LuaUIBehaviour>();
			Transform atlas_root;
			icon_panel_ = transform;
			// Every direct child is registered, the atlas roots included.
			if(icon_panel_.childCount > 0)
			{
				for(int i = 0; i < icon_panel_.childCount; i++)
				{
					icon_list_[icon_panel_.GetChild(i).name] = icon_panel_.GetChild(i).gameObject;
				}
			}
			// Both atlas roots must exist and every child under them needs a UISprite, because the
			// lookups here are used without a null check.
			atlas_root = icon_panel_.Find("altas_root");
			if(atlas_root.childCount > 0)
			{
				for(int i = 0; i < atlas_root.childCount; i++)
				{
					altas_list.Add(atlas_root.GetChild(i).GetComponent<UISprite>().atlas);
				}
			}
			atlas_root = icon_panel_.Find("new_altas_root");
			if(atlas_root.childCount > 0)
			{
				for(int i = 0; i < atlas_root.childCount; i++)
				{
					NewAltas_list.Add(atlas_root.GetChild(i).GetComponent<UISprite>().atlas);
				}
			}
		}
		//退出时清除
		public void OnDestroy()
		{
			icon_list_.Clear();
			altas_list.Clear();
			NewAltas_list.Clear();
			lua_script_ = null;
			// Reset the singleton so static access no longer reaches a destroyed panel.
			Instance = null;
		}
		//获得标准图标
		//icon_name为控件名
		//click_parm为按钮参照 click_parm[0]为按钮名，click_parm[1]为回调函数
		//是一个List<C#type>
		//如：new List<object> { "icon", delegate (GameObject obj){ } };
		//icon为图片
		//frame为图标底框，1-3分别是蓝、紫、金，大于10时取个位使用另一套底框
		//num为数量
		public GameObject GetIcon(string icon_name, List<object> click_parm, string icon_, int? frame=null, int? num=null)
		{
			if(!icon_list_.ContainsKey(icon_name))
			{
				Debug.LogError(icon_name + ":=====null");
				return null;
			}
			// The template itself stays untouched, and the caller receives a new instance.
			GameObject icon_temp = LuaHelper.Instantiate(icon_list_[icon_name]);
			UISprite sprite = icon_temp.transform.Find("icon").GetComponent<UISprite>();
			// Battle item icons keep the atlas the template already has and only swap the sprite
			// name.
			if(icon_name == "battle_item_res")
			{
				sprite.spriteName = icon_;
			}else
			{
				sprite.atlas = GetAltas(icon_);
				sprite.spriteName = icon_;
			}
			// click_parm[0] is a child path under the clone, and click_parm[1] must be an
			// Action<GameObject>, otherwise the cast throws.
			if(click_parm != null)
			{
				var click_btn = icon_temp.transform.Find((string)click_parm[0]);
				lua_script_.AddButtonEvent(click_btn.gameObject, "click", (Action<GameObject>)click_parm[1]);
			}
			if(num != null)
			{
				var num_label = icon_temp.transform.Find("num").GetComponent<UILabel>();
				// A count of one or less hides the label, and a null count leaves the template's
				// label as it is.
				if(num > 1)
				{
					num_label.gameObject.SetActive(true);
					num_label.text = num.ToString();
				}else
				{
					num_label.gameObject.SetActive(false);
				}
			}
			if(frame != null)
			{
				UISprite frame_sprite = icon_temp.transform.Find("frame").GetComponent<UISprite>();
				// For example, 12 gives key 2 and djframe-purple_sp. 20 gives key 0, which is
				// missing, so it falls back to djframe-blue_sp. 10 is not above 10 and is missing
				// from frame_color_, so it falls back to djframe-blue.
				if(frame > 10)
				{
					int _key = frame.Value % 10;
					if(!frame_color_two_.ContainsKey(_key))
						_key = 1;
					frame_sprite.spriteName = frame_color_two_[_key];
				}else
				{
					int _key = frame.Value;
					if(!frame_color_.ContainsKey(_key))
						_key = 1;
					frame_sprite.spriteName = frame_color_[_key];
				}
			}
			// Reward icons also open the detail panel when the icon sprite is clicked, passing
			// that GameObject's name through CheckItem.
			if(icon_name == "reward_res" || icon_name == "gain_reward_res")
			{
				lua_script_.AddButtonEvent(sprite.gameObject, "click", CheckItem);
			}
			return icon_temp;
		}
		//获得标准图标
		//用于只有图标的预造时的图标赋值
		//icon_res 预设资源，可以是可以直接找到icon的预制，也可以是里面包含了一个图标gameobject的图片
		//icon_name为控件名
		//click_parm为按钮参照 click_parm[0]为按钮名，click_parm[1]为回调函数
		//是一个List<C#type>
		//如：new List<object> { "icon", delegate (GameObject obj){ } };
		//icon为图片
		//frame为图标底框，1-3分别是蓝、紫、金，大于10时取个位使用另一套底框
		//num为数量
		public GameObject GetIcon(GameObject icon_res, string icon_name, List<object> click_parm, string icon_, int? frame=null, int? num=null)
		{
			// Here the name is only validated and compared against the reward names. icon_res
			// itself is edited in place and returned, and nothing is cloned.
			if(!icon_list_.ContainsKey(icon_name))
			{
				Debug.LogError(icon_name + ":=====null");
				return null;
			}
			UISprite sprite;
			// Falls back to the first child when there is no child named icon, for prefabs that
			// wrap a single sprite.
			if(icon_res.transform.Find("icon"))
			{
				sprite = icon_res.transform.Find("icon").GetComponent<UISprite>();
			}else
			{
				sprite = icon_res.transform.GetChild(0).GetComponent<UISprite>();
			}
			// Unlike the cloning overload, this one has no battle_item_res exception, so the atlas
			// is always resolved.
			sprite.atlas = GetAltas(icon_);
			sprite.spriteName = icon_;
			if(click_parm != null)
			{
				var click_btn = icon_res.transform.Find((string)click_parm[0]);
				lua_script_.AddButtonEvent(click_btn.gameObject, "click", (Action<GameObject>)click_parm[1]);
			}
			if(num != null)
			{
				var num_label = icon_res.transform.Find("num").GetComponent<UILabel>();
				if(num > 1)
				{
					num_label.gameObject.SetActive(true);
					num_label.text = num.ToString();
				}else
				{
					num_label.gameObject.SetActive(false);
				}
			}
			if(frame != null)
			{
				UISprite frame_sprite = icon_res.transform.Find("frame").GetComponent<UISprite>();
				if(frame > 10)
				{
					int _key = frame.Value % 10;
					if(!frame_color_two_.ContainsKey(_key))
						_key = 1;
					frame_sprite.spriteName = frame_color_two_[_key];
				}else
				{
					int _key = frame.Value;
					if(!frame_color_.ContainsKey(_key))
						_key = 1;
					frame_sprite.spriteName = frame_color_[_key];
				}
			}
			if(icon_name == "reward_res" || icon_name == "gain_reward_res")
			{
				lua_script_.AddButtonEvent(sprite.gameObject, "click", CheckItem);
			}
			return icon_res;
		}
		//获得杯子后面的数字图标
		public GameObject GetCup(int id, bool is_show=false, bool is_big=false, bool is_Ani = false)
		{
			float r = 125 * 49;
			float width = 40;
			float height = 40;
			GameObject icon_temp;
			// The big variant uses the big template and a taller spacing unit; height is the value
			// that later drives the star tilt.
			if(is_big)
			{
				width = 80;
				height = 60;
				r = (float)Math.Pow(125, 2);
				icon_temp = LuaHelper.Instantiate(icon_list_["cup_big_res"]);
			}else
			{
				icon_temp = LuaHelper.Instantiate(icon_list_["cup_res"]);
			}
			// The returned row's id can differ from the requested id, and the single-star branch
			// adds that difference to the row's star count.
			t_cup cup = Config.get_t_cup(id);
			Transform start_one = icon_temp.transform.Find("star_res");
			// The template star stays hidden and only serves as the source for clones.
			start_one.gameObject.SetActive(false);
			UISprite cup_sprite = icon_temp.transform.GetComponent<UISprite>();
			UILabel cup_name = icon_temp.transform.Find("name").GetComponent<UILabel>();
			cup_sprite.atlas = GetAltas(cup.icon);
			cup_sprite.spriteName = cup.icon;
			cup_name.text = cup.name;
			icon_temp.transform.Find("bg").GetComponent<UISprite>().spriteName = cup.dai_icon;
			// When id+1 has no config row of its own, this cup is drawn as one star with a level
			// number instead of a row of stars.
			if(Config.get_t_cup(id + 1).id != (id + 1))
			{
				GameObject star_one = LuaHelper.Instantiate(start_one.gameObject);
				star_one.transform.SetParent(icon_temp.transform);
				star_one.transform.localScale = Vector3.one;
				star_one.transform.localPosition = is_big?BigCupStarPos[1][0]:CupStarPos[1][0];
				star_one.SetActive(true);
				UILabel num_label;
				if(is_big)
				{
					num_label = icon_temp.transform.Find("lv/lv_view/Label").GetComponent<UILabel>();
				}else
				{
					num_label = icon_temp.transform.Find("lv/Label").GetComponent<UILabel>();
				}
				// For example, id 23 resolving to a row with id 20 and star 5 shows 8.
				num_label.text = (id - cup.id + cup.star).ToString();
				InitCupLabel(cup.dai_icon, num_label);
				icon_temp.transform.Find("lv").gameObject.SetActive(true);
			}else
			{
				
				// Indexed by max_star, so a value outside 1 to 5 throws.
				List<Vector3> pos_list = is_big?BigCupStarPos[cup.max_star]:CupStarPos[cup.max_star];
				//one_x 是星星间距离
				float one_x = 0;
				if(cup.max_star < 5)
				{
					one_x = height;
				}else
				{
					one_x = height - height / 8;
				}
				// Example with three stars on the small cup: one_x is 40, and the integer division
				// makes star_x -40. So x runs -40, 0, 40, and the tilts are 20, 0 and -20 degrees.
				float star_x = -((cup.max_star -1)/2) * one_x;
				for(int i = 1; i <= cup.max_star; i++)
				{
					GameObject star_one = LuaHelper.Instantiate(start_one.gameObject);
					// Stars animate only when is_Ani is set and the template star carries an
					// Animator.
					if(is_Ani)
					{
						if(star_one.GetComponent<Animator>())
						{
                            star_one.GetComponent<Animator>().enabled = true;
                        }
					}
					star_one.transform.parent = icon_temp.transform;
					star_one.transform.localScale = Vector3.one;
					star_one.name = i.ToString();
					//初始的x
					float x;
					x = star_x + (i -1) * one_x;
					// With five stars, one_x is 35 and star_x is -70, so the odd stars get x of
					// -70, 0 and 70. The even stars are recomputed from height to -40 and 40 on
					// the small cup.
					if(cup.max_star >= 5)
					{
						if(i % 2 == 0)
						{
							x = (i - 3) * height ;
						}
					}
					// Each star is tilted by half its x offset so outer stars lean away from the
					// centre, while the position itself comes from the fixed arc table.
					star_one.transform.localEulerAngles = new Vector3(0, 0, 0-(x/2));
					float y = (float)Math.Sqrt((r - (x*x)));
					star_one.transform.localPosition = pos_list[i-1];
					// Stars beyond the earned count get the empty sprite, unless is_show asks for
					// every star to be lit.
					if(cup.star < i && !is_show)
						star_one.transform.GetComponent<UISprite>().spriteName = "star_bg01";
					star_one.SetActive(true);
				}
			}
			return icon_temp;
		}
		//获得杯子描述（图标描述）
		public GameObject GetCupInf(int id)
		{
			GameObject icon_temp = LuaHelper.Instantiate(icon_list_["cup_inf_res"]);
			t_cup cup = Config.get_t_cup(id);
			UISprite cup_sprite = icon_temp.transform.Find("cup_icon").GetComponent<UISprite>();
			UILabel cup_name = icon_temp.transform.GetComponent<UILabel>();
			cup_sprite.atlas = GetAltas(cup.icon);
			cup_sprite.spriteName = cup.icon;
			UILabel star_num = icon_temp.transform.Find("cup_icon/num").GetComponent<UILabel>();
			Transform star_root = icon_temp.transform.Find("cup_icon/star_root");
			cup_name.text = cup.name;
			star_num.text = "";
			InitCupLabel(cup.dai_icon , cup_name);
			// Every slot is reset first because the template may carry more slots than this cup's
			// max_star.
			for(int i = 0; i < star_root.childCount; i++)
			{
				star_root.GetChild(i).GetComponent<UISprite>().spriteName = "star_icon1";
				star_root.GetChild(i).gameObject.SetActive(false);
			}
			//当前杯子
			if(cup.id == id)
			{
				//星级杯子
				for(int i = 1; i <= cup.max_star; i++)
				{
					star_root.Find(i.ToString()).gameObject.SetActive(true);
					if(cup.star < i)
					{
						star_root.Find(i.ToString()).GetComponent<UISprite>().spriteName = "star_bg01";
					}
				}
			}else
			{
				//基础杯子
				star_root.Find("1").gameObject.SetActive(true);
				//当前星级
				star_num.text = (cup.star + id - cup.id).ToString();
				InitCupLabel(cup.dai_icon , star_num);
			}
			return icon_temp;
		}
		
		//检查道具详情
		public void CheckItem(GameObject obj)
		{
			// Opens DetailPanel with the clicked object's name as its argument.
			GUIRoot.ShowGUI<DetailPanel>("DetailPanel",obj.name);
		}
		//修改图标
		//frame为图标底框，1-3分别是蓝、紫、金，大于10时取个位使用另一套底框
		public void ModifyIcon(Transform icon_temp, string icon_, int? frame=null)
		{
			// Edits an existing icon in place. Unlike GetIcon, frame keys have no fallback here,
			// so a frame must map to 1 to 3 directly or through its last digit.
			if (icon_temp == null)
				return;
			UISprite sprite = icon_temp.Find("icon").GetComponent<UISprite>();
			sprite.spriteName=icon_;
			sprite.atlas = GetAltas(icon_);
			if(frame != null)
			{
				UISprite frame_sprite = icon_temp.Find("frame").GetComponent<UISprite>();
				if(frame > 10)
				{
					frame_sprite.spriteName = frame_color_two_[frame.Value % 10];
				}else
				{
					frame_sprite.spriteName = frame_color_[frame.Value];
				}
			}
		}
		
		/// <summary>
		/// 产生物体飘的效果
		/// </summary>
		/// <param name="t">1、金币2、宝石3、经验4、荣誉5、联盟资源</param>
		/// <param name="from">移动的物体</param>
		/// <param name="speed">移动速度</param>
		/// <param name="func">到终点时的回调</param>
		/// <param name="param">到终点时回调的参数</param>
		public void CreateEffect(int t, Transform from, int speed, Action<object[]> func, params object[] param)
		{
			// Any type other than 2 or 3 uses the gold template, including 4 and 5.
			string name = "gold_effect";
			if(t == 2)
			{
				name = "jewel_effect";
			}else if(t == 3)
			{
				name = "exp_effect";
			}
			Eff_parm eff_parm = new Eff_parm();
			//由于瞬间创建物体会卡
			//通过time计时控制物体数量
			eff_parm.time = 0;
			eff_parm.pos1 = GUIRoot.GetUIPos(from);
			// pos2 scatters the start point by -100 to 99 on each axis, because the integer Range
			// excludes its maximum.
			eff_parm.pos2 = eff_parm.pos1 + new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100), 0);
			eff_parm.pos3 = Vector3.zero;
			
			Transform to_parent;
			// The target counter comes from BackPanel when it is open, otherwise from TopPanel.
			if(GUIRoot.HasGUI("BackPanel"))
			{
				to_parent = BackPanel.Instance.GetResourceTransform(t);
			}else
			{
				to_parent = TopPanel.Instance.GetResourceTransform(t);
			}
			eff_parm.pos4 = GUIRoot.GetUIPos(to_parent);

			// Counting happens before the template check, so ids skip a number when the template
			// is missing.
			eff_num ++;
			GameObject obj;
			if(icon_list_.ContainsKey(name))
			{
				obj =  LuaHelper.Instantiate(icon_list_[name]);
				obj.transform.parent = icon_panel_;
				obj.transform.localPosition = eff_parm.pos1;
				obj.transform.localScale = Vector3.one;
			}else
			{
				return;
			}
			eff_parm.obj = obj;
			eff_parm.state = 0;
			eff_parm.id = eff_num;
			// st is a random 0.01 to 0.99 divided by speed, so a higher speed gives a smaller
			// value; speed 2 gives 0.005 to 0.495.
			eff_parm.st = (UnityEngine.Random.Range(1, 100) / 100f) / speed;
			eff_parm.func = func;
			eff_parm.param = param;
			// The record is only queued here. This method neither moves the object nor calls func.
			eff_list.Add(eff_parm);
		}
		//获得当前ui坐标对应的3D坐标
		public Vector3 GetRealViewPos(Vector3 pos)
		{
			// Example: a 1280 by 720 panel mapped onto a 1920 by 1080 GUIRoot turns (640, 360)
			// into (960, 540), which the centring shift makes (0, 0).
			float x = icon_panel_.GetComponent<UIPanel>().width;
			float y=icon_panel_.GetComponent<UIPanel>().height;
			float x1=GUIRoot.width/x*pos.x ;
			float y1= GUIRoot.height /y* pos.y ;
			return new Vector3(x1 - GUIRoot.width/2,y1-GUIRoot.height/2,0);
		}
		//移除一个物件
		public void RemoveEffect(int id)
		{
			// Ids come from eff_num, so at most one entry matches.
			for(int i = 0; i < eff_list.Count; i ++)
			{
				if(id == eff_list[i].id)
				{
					eff_list.Remove(eff_list[i]);
				}
			}
		}
		//获得图集
		public UIAtlas GetAltas(string icon)
		{
			// Replacement atlases are searched first, so a sprite name present in both sets
			// resolves to the new atlas.
			for(int i = 0; i < NewAltas_list.Count; i ++)
			{
				if(NewAltas_list[i].GetSprite(icon) != null)
					return NewAltas_list[i];
			}
			for(int i = 0; i < altas_list.Count; i ++)
			{
				if(altas_list[i].GetSprite(icon) != null)
					return altas_list[i];
			}
			// When no atlas holds the sprite, the second original atlas is returned, which needs
			// at least two children under altas_root.
			return altas_list[1];
		}
		//杯子字体颜色
		public static void InitCupLabel(string icon_name, UILabel cup_label)
		{
			if(cup_label == null)
				return;
			cup_label.applyGradient = true;
			cup_label.gradientTop = new Color(255 / 255f, 255 / 255f, 255 / 255f);
			// Only these eight background names get colours. Any other name still turns the
			// gradient on but keeps the label's previous bottom and outline colours.
			if(icon_name == "jb011")
			{
				cup_label.gradientBottom = new Color(247 / 255f, 137 / 255f, 75 / 255f);
				cup_label.effectColor = new Color(132 / 255f, 66 / 255f, 10 / 255f);
			}else if(icon_name == "jb022")
			{
				cup_label.gradientBottom = new Color(194 / 255f, 204 / 255f, 210 / 255f);
				cup_label.effectColor = new Color(94 / 255f, 105 / 255f, 114 / 255f);
			}else if(icon_name == "jb033")
			{
				cup_label.gradientBottom = new Color(246 / 255f, 191 / 255f, 73 / 255f);
				cup_label.effectColor = new Color(132 / 255f, 104 / 255f, 10 / 255f);
			}else if(icon_name == "jb044")
			{
				cup_label.gradientBottom = new Color(73 / 255f, 246 / 255f, 214 / 255f);
				cup_label.effectColor = new Color(10 / 255f, 132 / 255f, 120 / 255f);
			}else if(icon_name == "jb055")
			{
				cup_label.gradientBottom = new Color(74 / 255f, 204 / 255f, 246 / 255f);
				cup_label.effectColor = new Color(10 / 255f, 91 / 255f, 132 / 255f);
			}else if(icon_name == "jb066")
			{
				cup_label.gradientBottom = new Color(255 / 255f, 192 / 255f, 82 / 255f);
				cup_label.effectColor = new Color(163 / 255f, 112 / 255f, 3 / 255f);
			}else if(icon_name == "jb077")
			{
				cup_label.gradientBottom = new Color(184 / 255f, 100 / 255f, 255 / 255f);
				cup_label.effectColor = new Color(98 / 255f, 13 / 255f, 204 / 255f);
			}else if(icon_name == "jb088")
			{
				cup_label.gradientBottom = new Color(255 / 255f, 137 / 255f, 105 / 255f);
				cup_label.effectColor = new Color(204 / 255f, 13 / 255f, 32 / 255f);
			}
		}
		//初始化品质字体颜色
		public static void InitQualityLabel(UILabel name_label, int color)
		{
			if(name_label == null)
				return;
			name_label.applyGradient = true;
			name_label.gradientTop = new Color(255 / 255f, 255 / 255f, 255 / 255f);
			// Keys outside 1 to 3 keep the label's previous bottom and outline colours, while the
			// Outline8 style is applied regardless.
			if(quality_color.ContainsKey(color))
			{
				name_label.gradientBottom = quality_color[color];
			}
			name_label.effectStyle = UILabel.Effect.Outline8;
			if(effect_color.ContainsKey(color))
			{
				name_label.effectColor = effect_color[color];
			}
			// A white widget tint leaves the gradient colours unmodified.
			name_label.gameObject.GetComponent<UIWidget>().color = new Color(1, 1, 1);
		}
		//vip等级颜色
		public static void InitVipLabel(UILabel name_label, int color)
		{
			if(name_label == null)
				return;
			// The outline is turned off for every VIP label.
			name_label.effectStyle = UILabel.Effect.None;
			if(color > 0)
			{
				name_label.applyGradient = true;
				name_label.gradientTop = new Color(1, 1, 1);
				if(vip_color.ContainsKey(color))
					name_label.gradientBottom = vip_color[color];
				name_label.gameObject.GetComponent<UIWidget>().color = new Color(1 , 1 , 1);
			}else
			{
				name_label.applyGradient = false;
				name_label.gameObject.GetComponent<UIWidget>().color = vip_color[2];
			}
		}
	}
}
