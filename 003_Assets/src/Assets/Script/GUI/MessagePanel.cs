/*
 * Toast that shows the first parameter's text, widens its background for long text, plays a hint
 * sound and hides itself after five seconds.
 */
namespace SHOOTER
{
    public class MessagePanel : BEventListener
    {
        UILabel                 label_des_;
        UIWidget               bg_;
		float                    time_;
		UIPanel                  ui_panel_;

        void Awake()
        {
			ui_panel_ = transform.GetComponent<UIPanel>();
            label_des_ = transform.Find("Anchor_top/baseboard/des").GetComponent<UILabel>();
            bg_ = transform.Find("Anchor_top/baseboard").GetComponent<UIWidget>();
        }

        public override void OnParam(params object[]param)
        {
            string str = "";
            if (param != null &&param.Length > 0)
            {
                str = param[0].ToString();
            }
            SetText(label_des_,str);
            label_des_.ProcessText();
            int width = label_des_.transform.GetComponent<UIWidget>().width;
			// Text wider than 400 makes the background the text width plus 100, e.g. 520 gives
			// 620; narrower text keeps the prefab width.
			if (width > 400)
			{
				bg_.width = width + 100;
			}
            time_ = 5;
			PlaySound("hint");
        }

        void Update()
        {
            time_ -= UnityEngine.Time.deltaTime;
            if (time_ <= 0)
            {
                GUIRoot.HideGUI("MessagePanel",true);
            }
            else
            {
				if (time_ < 2)
				{
					// Fades over the last two seconds; e.g. 1.0 second left gives alpha 0.5.
					ui_panel_.alpha = time_/2;
				}
				else
				{
					ui_panel_.alpha = 1;
				}
            }
        }
    }
}
