/*
 * Queues achievement ids earned in the hall, asks the server about each one in turn, and plays a
 * panel that counts the player's achievement points up while a slider and level labels follow.
 * AddHallAchieve and CheckHallAchieve take the head of hall_achieve_list only while nothing is
 * playing, store it in send_achieve_ and send CMSG_ACHIEVE. The SMSG_ACHIEVE reply updates the
 * player's points and calls OpenHallAchieve, which starts a repeating timer that drives
 * UpdateAchieveExpScroll. The ok button stops that timer, clears hall_achieve_state and pulls the
 * next entry, so entries play strictly one at a time. A separate FightQueue steps through battle
 * achievement animations, one per frame call.
 */
using protocol.game;
using System.Collections.Generic;
using UnityEngine;

namespace SHOOTER
{
    public class AchieveAnimation : BEventListener
    {
        /// <summary>
        /// Pending hall achievements in arrival order; index 0 is the next one sent.
        /// </summary>
        private List<hall_achieve_data> hall_achieve_list = new List<hall_achieve_data>();
        /// <summary>
        /// The entry whose request is in flight; SMSG_ACHIEVE reads its id and fills in its
        /// starting level and points.
        /// </summary>
        private hall_achieve_data send_achieve_ = new hall_achieve_data();
        /// <summary>
        /// The entry shown by the open panel, which UpdateAchieveExpScroll reads and advances on
        /// each tick.
        /// </summary>
        private hall_achieve_data hall_achieve_data_ = new hall_achieve_data();
        private GameObject animation_view_;
        private LuaUIBehaviour lua_script_;
        private FightQueue fightQueue;
        private GameObject normal_res_;
        private GameObject fight_res_;

        /// <summary>
        /// Per-achievement animation state: now_level and now_point hold the player's level and
        /// points before this achievement, current_point counts up toward now_point plus the
        /// achievement's points, and the UI references are looked up once while init is false.
        /// </summary>
        public class hall_achieve_data
        {
            public int id;
            public UISlider slider;
            public UILabel l_level_;
            public UILabel r_level_;
            public Transform arrow;
            public int sell_type;
            public int sell;
            public string desc;
            public string icon;
            public string small_icon;
            public string mid_icon;
            public int def2;
            public int current_point;//动画界面需要动态显示的成就点数
            public int final_level;//动画界面成就达到顶峰等级
            public bool finish;
            public bool init;
            public int achieve_id;
            public int now_level;
            public int now_point;
            public hall_achieve_data() { }
            public hall_achieve_data(int achieve_id_)
            {
                achieve_id = achieve_id_;
            }
        }

        public static AchieveAnimation Instance;

        public void Awake()
        {
            Instance = this;
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            animation_view_ = transform.Find("Bottom").gameObject;
            // Starts with Length 0, so UpdateFightAchieve does nothing until the queue is filled.
            fightQueue = new FightQueue(0,null,null,null,0);
            normal_res_ = transform.Find("normal_res").gameObject;
            fight_res_ = transform.Find("fight_res").gameObject;
            hall_delay_status = false;
            RegisterMessage();
            transform.Find("Panel").gameObject.SetActive(false);
        }

        public void RegisterMessage()
        {
            Message.register_net_handle(opclient_t.SMSG_ACHIEVE,SMSG_ACHIEVE);
        }

        public void OnDestroy()
        {
            Message.remove_net_handle(opclient_t.SMSG_ACHIEVE, SMSG_ACHIEVE);
        }

        bool hall_achieve_state = false;//大厅成就动画播放标志
        bool hall_delay_status = false;//大厅成就延迟播放标志
        GameObject hall_achieve_obj_;

        /// <summary>
        /// 检查大厅成就动画
        /// </summary>
        /// <param name="check_status"></param>
        public void CheckHallAchieve(bool? check_status=null)
        {
            // Only a caller that passes a value is held back by the delay flag, and the value
            // itself is never read; the calls with no argument from SetDelayStatus and OnClick
            // ignore the delay.
            if(check_status.HasValue)
            {
                if(hall_delay_status)
                {
                    return;
                }
            }
            // hall_achieve_state stops a second request from starting while a reply is pending or
            // a panel is open.
            if (hall_achieve_state == false && hall_achieve_list.Count > 0)
            {

                hall_achieve_state = true;

                hall_achieve_data send = hall_achieve_list[0];

                hall_achieve_list.RemoveAt(0);
                send_achieve_ = send;

                CMSG_ACHIEVE();
            }
        }

        /// <summary>
        /// 设置大厅成就动画延迟播放状态
        /// </summary>
        public void SetDelayStatus(bool status)
        {
            if(status)
            {
                hall_delay_status = true;
            }
            else
            {
                // Lifting the delay tries at once to start the next queued entry.
                hall_delay_status = false;
                CheckHallAchieve();
            }
        }

        /// <summary>
        /// 添加大厅成就动画
        /// </summary>
        public void AddHallAchieve(int achieve_id,bool check=false)
        {

            // Ids with no achievement config row are dropped, since the reply handler and the
            // animation read that row's points.
            if(Config.get_t_achievement(achieve_id)==null)
            {
                return;
            }

            hall_achieve_list.Add(new hall_achieve_data(achieve_id));


            // Playback starts at once only in the hall state, with check false, no delay and
            // nothing playing; otherwise the entry waits in the list for CheckHallAchieve.
            if (!check&&!hall_delay_status&&hall_achieve_state == false&&hall_achieve_list.Count>0&&GameState.ss_hall==State.cur_state)
            {
                hall_achieve_state = true;
                
                hall_achieve_data send = hall_achieve_list[0];

                hall_achieve_list.RemoveAt(0);
                send_achieve_ = send;

                CMSG_ACHIEVE();
            }

        }

        public void OpenHallAchieve(hall_achieve_data hall_achieve_dt)
        {
            // Clones the normal_res template under Bottom, placed 320 units above its centre at
            // unit scale.
            GameObject animObj = LuaHelper.Instantiate(normal_res_.gameObject);
            animObj.transform.parent = animation_view_.transform;
            animObj.transform.localScale = Vector3.one;
            animObj.transform.localPosition = new Vector3(0, 320f, 0);

            // Both buttons are looked up on this panel rather than on the clone, and both route to
            // OnClick, which tells them apart by object name.
            GameObject ok_btn = transform.Find("content/ok_btn").gameObject;
            lua_script_.AddButtonEvent(ok_btn.gameObject, "click", OnClick);

            GameObject can_btn = transform.Find("content/can_btn").gameObject;
            lua_script_.AddButtonEvent(can_btn.gameObject, "click", OnClick);

            hall_achieve_obj_ = animObj;
            hall_achieve_data_ = hall_achieve_dt;
            // OnClick stops the timer by the name achieve_level_up, so the name must match in both
            // places.
            LuaHelper.GetTimerManager().AddRepeatTimer("achieve_level_up",() => UpdateAchieveExpScroll(),0.17f,0.02f);

            animObj.SetActive(true);
            // Rebind resets the Animator so the clip starts from its first frame on the new clone.
            animObj.GetComponent<Animator>().Rebind();
            lua_script_.PlaySound("achievement");
        }

        /// <summary>
        /// Each timer tick calls this once. The first tick computes final_level and fills the
        /// labels; every tick then places the slider at the progress inside the current level,
        /// raises now_level by at most one when the bar is full, and adds one point to
        /// current_point until the target is reached and finish is set.
        /// </summary>
        public void UpdateAchieveExpScroll()
        {
            //数值
            if (hall_achieve_data_.finish)
            {
                return;
            }

            if (hall_achieve_data_.init == false)
            {
                hall_achieve_data_.slider = hall_achieve_obj_.transform.Find("content/slider").GetComponent<UISlider>();
                hall_achieve_data_.l_level_ = hall_achieve_obj_.transform.Find("content/lb/achieve_level").GetComponent<UILabel>();
                hall_achieve_data_.r_level_ = hall_achieve_obj_.transform.Find("content/next_level_lb").GetComponent<UILabel>();
                hall_achieve_data_.arrow = hall_achieve_obj_.transform.Find("content/arrow");

                // Target total is the points held before this achievement plus the achievement's
                // own points.
                int cur_point = hall_achieve_data_.now_point + Config.get_t_achievement(hall_achieve_data_.achieve_id).point;
                tdic_achievement_reward next_reward = Config.get_t_achievement_reward(hall_achieve_data_.now_level);
                // Walks reward rows upward from now_level to the first row whose total_point
                // reaches the target, or to the last row. Example: totals of 100 and 250 for the
                // next two rows with a target of 180 stop at the row needing 250.
                while (true)
                {
                    if (next_reward.total_point >= cur_point || Config.get_t_achievement_reward(next_reward.id + 1) == null)
                    {
                        break;
                    }
                    next_reward = Config.get_t_achievement_reward(next_reward.id + 1);
                }

                // With 180 below 250, final_level is that row's id minus one; a target of exactly
                // 250, or one past the last row, keeps the row's id.
                if (next_reward.total_point <= cur_point)//正好够, 或超过了最高一级
                {
                    hall_achieve_data_.final_level = next_reward.id;
                }
                else
                {
                    hall_achieve_data_.final_level = next_reward.id - 1;
                }

                hall_achieve_data_.current_point = hall_achieve_data_.now_point;
                // The arrow and the next-level label show only when at least one level will be
                // gained.
                if (hall_achieve_data_.final_level > hall_achieve_data_.now_level)
                {
                    hall_achieve_data_.arrow.gameObject.SetActive(true);
                    hall_achieve_data_.r_level_.gameObject.SetActive(true);
                    hall_achieve_data_.l_level_.text = hall_achieve_data_.now_level.ToString();
                    hall_achieve_data_.r_level_.text = (hall_achieve_data_.now_level + 1).ToString();
                }
                else
                {
                    hall_achieve_data_.arrow.gameObject.SetActive(false);
                    hall_achieve_data_.r_level_.gameObject.SetActive(false);
                    hall_achieve_data_.l_level_.text = hall_achieve_data_.now_level.ToString();
                }

                t_achievement achieve = Config.get_t_achievement(hall_achieve_data_.achieve_id);

                hall_achieve_obj_.transform.Find("content/tiaodai/label").GetComponent<UILabel>().text = achieve.name;

                hall_achieve_obj_.transform.Find("content/desc").GetComponent<UILabel>().text = achieve.desc;

                hall_achieve_data_.init = true;
            }
            UISlider slider = hall_achieve_data_.slider;
            UILabel l_level = hall_achieve_data_.l_level_;
            UILabel r_level = hall_achieve_data_.r_level_;
            Transform arrow = hall_achieve_data_.arrow;
            int final_level = hall_achieve_data_.final_level;
            int current_point = hall_achieve_data_.current_point;
            int next_level = hall_achieve_data_.now_level + 1;
            // With no reward row above now_level, the tick returns before anything else and finish
            // is left unset.
            tdic_achievement_reward reward = Config.get_t_achievement_reward(next_level);
            if (reward == null)
            {
                return;
            }

            // Points earned inside the current level. Example: current_point 130, a current-level
            // total of 100 and level_up_point 150 give 30 / 150 = 0.2 on the slider.
            int cur_award_need_point = current_point - Config.get_t_achievement_reward(hall_achieve_data_.now_level).total_point;
            int level_up_need_point = reward.level_up_point;
            float target_value = (float)cur_award_need_point / level_up_need_point;
            // A full bar advances now_level by one; the labels switch to the next pair, or at
            // final_level the arrow and the next-level label are hidden.
            if (target_value >= 1)
            {
                hall_achieve_data_.now_level = next_level;
                if (hall_achieve_data_.now_level != final_level)
                {
                    l_level.text = hall_achieve_data_.now_level.ToString();
                    r_level.text = (hall_achieve_data_.now_level + 1).ToString();
                    if (arrow.gameObject.activeSelf == false)
                    {
                        arrow.gameObject.SetActive(true);
                    }
                    if (r_level.gameObject.activeSelf == false)
                    {
                        r_level.gameObject.SetActive(true);
                    }
                }
                else if (hall_achieve_data_.now_level == final_level)
                {
                    l_level.text = hall_achieve_data_.now_level.ToString();
                    if (arrow.gameObject.activeSelf == true)
                    {
                        arrow.gameObject.SetActive(false);
                    }
                    if (r_level.gameObject.activeSelf == true)
                    {
                        r_level.gameObject.SetActive(false);
                    }
                    // A bar that is exactly full at the final level is shown empty, as the start
                    // of that level.
                    if (target_value == 1)
                    {
                        target_value = 0;
                    }
                }
                lua_script_.PlaySound("levelup");
            }
            else
            {
                l_level.text = hall_achieve_data_.now_level.ToString();
            } 
            // current_point is tested before it is raised, so the slider shows this tick's value;
            // finish is set on the tick where current_point already equals the target.
            if (current_point < hall_achieve_data_.now_point + Config.get_t_achievement(hall_achieve_data_.achieve_id).point)
            {
                hall_achieve_data_.current_point++;
            }
            else
            {
                hall_achieve_data_.finish = true;
            }
            slider.value = target_value;
        }

        /// <summary>
        /// Returns the highest level whose total_point the player's achieve_point reaches. Example:
        /// if level 1 needs 100 and level 2 needs 250, 120 points return 1 at i = 2 and 50 points
        /// return 0; the maximum level is returned when every level is reached.
        /// </summary>
        public int GetCurrentAchieveLevel()
        {
            for (int i = 1; i <= Config.max_achieve_level; i++)
            {
                tdic_achievement_reward data = Config.get_t_achievement_reward(i);
                if (self.player.achieve_point < data.total_point)//基础成就点数比当前等级所需高
                {
                    return i - 1;
                }
            }
            return Config.max_achieve_level;
        }

        /// <summary>
        /// ok closes the current panel and moves on to the next queued entry; can opens the share
        /// panel with the arguments 2 and "achieve_reach".
        /// </summary>
        protected override void  OnClick(GameObject obj)
        {



            if (obj.name == "ok_btn")
            {
                // The timer is removed before the clone is destroyed, so no later tick reaches the
                // destroyed object.
                LuaHelper.GetTimerManager().RemoveTimer("achieve_level_up");
                hall_achieve_data_.finish = true;
                hall_achieve_state = false;
                if (hall_achieve_obj_ != null)
                {
                    GameObject.Destroy(hall_achieve_obj_);
                }
                CheckHallAchieve();
            }
            else if (obj.name == "can_btn")
            {
                //把达到的成就分享出去
                GUIRoot.ShowGUI<SharePanel>("SharePanel", new object[] { 2, "achieve_reach" });
            }
        }

        #region 网络协议相关

        /// <summary>
        /// Sends send_achieve_'s id and names SMSG_ACHIEVE as the expected reply.
        /// </summary>
        public void CMSG_ACHIEVE()
        {
            MonoBehaviour.print("AchieveAnimation10");
            cmsg_achieve cmsg = new cmsg_achieve();
            cmsg.id = send_achieve_.achieve_id;
            GameTcp.Send(opclient_t.CMSG_ACHIEVE, cmsg, new List<int> { (int)opclient_t.SMSG_ACHIEVE }, "");
        }

        /// <summary>
        /// The reply body is not read; the id comes from send_achieve_, which holds one request at
        /// a time because hall_achieve_state is set while it is pending.
        /// </summary>
        public void SMSG_ACHIEVE(s_net_message message)
        {

            MonoBehaviour.print("AchieveAnimation11");
            self.del_achieve_num(send_achieve_.achieve_id);

            self.player.achieve_reward.Add(send_achieve_.achieve_id);

            // Level and points are captured before this achievement's points are added, so the
            // animation counts up from the old values.
            send_achieve_.now_level = GetCurrentAchieveLevel();
            send_achieve_.now_point = self.player.achieve_point;

            t_achievement achieve = Config.get_t_achievement(send_achieve_.achieve_id);
            self.player.achieve_point += achieve.point;

            OpenHallAchieve(send_achieve_);

            Message.add_message(new s_message { name = "refresh_all_achieve"});

        }

        #endregion

        #region 战斗界面成就动画播放

        /// <summary>
        /// Entries are keyed by position from 0 to Length - 1, and now_pos is the one playing; each
        /// dictionary must hold a key for every position below Length.
        /// </summary>
        public class FightQueue//成就动画队列
        {
            public int Length;
            public Dictionary<int,float> need_s;//所需动画时间
            public Dictionary<int,float> rtimes;//已播放时间
            public Dictionary<int,GameObject> objs;//成就动画obj
            public int now_pos;//成就动画当前进度
            public FightQueue(int length, List<float> need_s_1, List<float> rtimes_1, List<GameObject> obj,int now_pos_1)
            {
                Length = length;
                need_s = new Dictionary<int, float>();
                rtimes = new Dictionary<int, float>();
                objs = new Dictionary<int, GameObject>();
                now_pos = now_pos_1;
            }
        }

        /// <summary>
        /// Call once per frame. On an entry's first frame (elapsed 0) it rebinds and shows the
        /// object and plays the sound; when elapsed time reaches need_s it destroys the object,
        /// zeroes both times and moves to the next position.
        /// </summary>
        public void UpdateFightAchieve()
        {
            // Dividing by timeScale turns scaled frame time back into real time. Example:
            // deltaTime 0.01 at timeScale 0.5 adds 0.02.
            float delta_value = Time.deltaTime / Time.timeScale;
            if (fightQueue.now_pos < fightQueue.Length)
            {
                int index = fightQueue.now_pos;
                if (fightQueue.rtimes[index] <= 0)
                {
                    fightQueue.objs[index].GetComponent<Animator>().Rebind();
                    fightQueue.objs[index].SetActive(true);
                    lua_script_.PlaySound("achievement");
                }
                fightQueue.rtimes[index] = fightQueue.rtimes[index] + delta_value;
                if (fightQueue.rtimes[index] >= fightQueue.need_s[index])
                {
                    fightQueue.rtimes[index] = 0;
                    fightQueue.need_s[index] = 0;
                    GameObject.Destroy(fightQueue.objs[index]);
                    fightQueue.now_pos++;
                }
            }
        }

        public void ClearFightQueue()
        { 
            // Replaces the queue with an empty one; objects still held by the old queue are not
            // destroyed here.
            fightQueue = new FightQueue(0,new List<float>(),new List<float>(),new List<GameObject>(),0);
        }

        public void AddAnimation(object data)
        { 
        }

        public void CloseBG()
        {
            transform.Find("Panel").gameObject.SetActive(false);
        }

        public void OpenBG()
        {
        }
        #endregion

    }
}
