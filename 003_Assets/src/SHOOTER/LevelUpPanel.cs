using protocol.game;
using UnityEngine;
using UnityEngine.UI;

namespace SHOOTER
{
    public class LevelUpPanel : BEventListener
    {
        UILabel old_lb_;
        UILabel new_lb_;
        System.Object cj_panel_ = null;
        public void Awake()
        {
            LuaUIBehaviour b = transform.GetComponent<LuaUIBehaviour>();

            old_lb_ = transform.Find("old_level/num").GetComponent<UILabel>();
            new_lb_ = transform.Find("new_level/num").GetComponent<UILabel>();
            GameObject obj = transform.Find("bg").gameObject;
            b.AddButtonEvent(obj, "click", OnClick);
           
            b.PlaySound("levelup");
        }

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
                cj_panel_ = param[2];
            }
        }
        protected override void OnClick(GameObject obj)
        {
            if (obj.name == "bg")
            {
                GUIRoot.HideGUI("LevelUpPanel", true); 
                if(cj_panel_ != null)
                {
                    
                    AchieveAnimation.Instance.CheckHallAchieve();
                    cj_panel_ = null;
                }                
            }
        }
        public void OnDestroy()
        {

        }
    }
}
