/*
 * Shows a level-up popup. Awake caches the old and new level labels, wires a click on the bg child
 * and plays the levelup sound. OnParam fills the labels, and a click on bg hides the panel and may
 * start a hall achievement check.
 */
using protocol.game;
using UnityEngine;
using UnityEngine.UI;

namespace SHOOTER
{
    public class LevelUpPanel : BEventListener
    {
        UILabel old_lb_;
        UILabel new_lb_;
        System.Object check_achieve_ = null;
        public void Awake()
        {
            LuaUIBehaviour lua_script = transform.GetComponent<LuaUIBehaviour>();

            old_lb_ = transform.Find("old_level/num").GetComponent<UILabel>();
            new_lb_ = transform.Find("new_level/num").GetComponent<UILabel>();
            GameObject obj = transform.Find("bg").gameObject;
            lua_script.AddButtonEvent(obj, "click", OnClick);
           
            lua_script.PlaySound("levelup");
        }

        /// <summary>
        /// Arguments are positional and optional: param[0] is the old level, param[1] the new
        /// level, and any non-null param[2] requests an achievement check on close. Missing entries
        /// leave earlier values in place.
        /// </summary>
        public override void OnParam(params System.Object[] param)
        {
            if (param != null && param.Length >= 1)
            {
                old_lb_.text = param[0].ToString();
            }
            if (param != null && param.Length >= 2)
            {
                new_lb_.text = param[1].ToString();
            }
            if (param != null && param.Length >= 3)
            {
                check_achieve_ = param[2];
            }
        }
        protected override void OnClick(GameObject obj)
        {
            if (obj.name == "bg")
            {
                GUIRoot.HideGUI("LevelUpPanel", true); 
                if(check_achieve_ != null)
                {
                    
                    AchieveAnimation.Instance.CheckHallAchieve();
                    check_achieve_ = null;
                }                
            }
        }
        public void OnDestroy()
        {

        }
    }
}
