/*
 * Drives a character model: it plays named animator states and times how long the current one has
 * run, finds or creates bones by name, and hangs spawned effect objects on bones under part names.
 * action resets the timer and Update advances it, so can_tiox measures time since the last action
 * call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 角色模型组件: 骨骼点, 动作, 挂件(武器等), 声音.
    /// </summary>
    public class unit : MonoBehaviour
    {
        private string action_ = "";
        private float action_time_ = 0;
        private readonly Dictionary<string, GameObject> parts_ = new Dictionary<string, GameObject>();

        /// <summary>
        /// 当前动作名.
        /// </summary>
        public string cur_action
        {
            get { return action_; }
        }

        /// <summary>
        /// 名为 name 的骨骼点(在子节点中查找, 没有时在根上创建).
        /// </summary>
        public Transform get_bone(string name)
        {
            // A missing bone becomes a direct child of the root, so the next lookup finds it
            // instead of creating a second one.
            Transform bone = Find(transform, name);
            if (bone == null)
            {
                bone = new GameObject(name).transform;
                bone.SetParent(transform, false);
            }
            return bone;
        }

        /// <summary>
        /// The search is depth-first and pre-order and skips t itself; if names repeat, the first
        /// match wins.
        /// </summary>
        private static Transform Find(Transform t, string name)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                Transform found = Find(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// 播放动作.
        /// </summary>
        public void action(string name)
        {
            action_ = name;
            action_time_ = 0;
            Animator animator = GetComponentInChildren<Animator>();
            if (animator != null)
            {
                animator.Play(name);
            }
        }

        /// <summary>
        /// 当前动作已播放超过 time 秒(可以换休闲动作).
        /// </summary>
        public bool can_tiox(float time)
        {
            // Example: after action("run") and three frames of 0.02 s, action_time_ is 0.06, so
            // can_tiox(0.05) is true and can_tiox(0.1) is false.
            return action_time_ >= time;
        }

        /// <summary>
        /// 在对象 obj 处播放音效.
        /// </summary>
        public void play_sound(string name, GameObject obj)
        {
            LuaHelper.GetSoundManager().play_sound(name);
        }

        /// <summary>
        /// 换挂件: part 位置(如 "weapon")换成特效资源 res, 挂在骨骼点 bone 上.
        /// </summary>
        public void change_static_part(string part, string res, string bone)
        {
            GameObject old;
            if (parts_.TryGetValue(part, out old) && old != null)
            {
                Destroy(old);
            }
            parts_.Remove(part);
            // A null or empty res only removes the part.
            if (string.IsNullOrEmpty(res))
            {
                return;
            }
            GameObject obj = LuaHelper.GetResManager().CreateEffect(res, false);
            // SetParent with false keeps the effect's local values, so only its position is reset
            // to sit on the bone.
            obj.transform.SetParent(get_bone(bone), false);
            obj.transform.localPosition = Vector3.zero;
            parts_[part] = obj;
        }

        void Update()
        {
            // Time.deltaTime follows Time.timeScale, so the timer stops while the game runs at a
            // time scale of zero.
            action_time_ += Time.deltaTime;
        }
    }
}
