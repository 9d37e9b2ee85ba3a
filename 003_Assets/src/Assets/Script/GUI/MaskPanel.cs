/*
 * Full-screen blocking overlay whose collider matches the GUI size, showing a configured default
 * text or the string passed as the first parameter.
 */
using UnityEngine;
using protocol.game;
using ProtoBuf;

namespace SHOOTER
{
    public class MaskPanel : BEventListener
    {
		UILabel                 desc_label_;

        public void Awake()
        {
			transform.GetComponent<BoxCollider>().size = new Vector3(GUIRoot.width,GUIRoot.height,0);

			desc_label_ = transform.Find("desc").GetComponent<UILabel>();
			desc_label_.text = "";
        }

        void OnDestroy()
        {
        }

		public override void OnParam(params object[]param)
		{
			string desc = Config.get_t_script_str("MaskPanel_001");
			if (param != null && param.Length > 0)
			{
				desc = (string)param[0];
			}
			desc_label_.text = desc;
		}
    }
}
