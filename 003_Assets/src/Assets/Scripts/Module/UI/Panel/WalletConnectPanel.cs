/*
 * Displays a code image built from a text passed by the opener, and hides itself when closed or
 * when opened without a parameter.
 */
using UnityEngine;

namespace SHOOTER
{
    public class WalletConnectPanel : BEventListener
    {

        private void Awake()
        {
            LuaUIBehaviour lua_script = gameObject.GetComponent<LuaUIBehaviour>();
            Transform close_btn = transform.Find("close_btn");
            lua_script.AddButtonEvent(close_btn.gameObject, "click", Click);
        }

        private void Click(GameObject obj)
        {
            if (obj.name == "close_btn")
            {
                GUIRoot.HideGUI("WalletConnectPanel");
            }
        }

        public override void OnParam(params object[] parm)
        {
            if (parm == null || parm.Length == 0)
            {
                GUIRoot.HideGUI("WalletConnectPanel");
                return;
            }
            string message = (string)parm[0];
            // The first parameter must be a string; ShareZcode turns it into a 512 by 512 texture
            // shown on the z_code node.
            transform.Find("z_code").GetComponent<UITexture>().mainTexture = LuaHelper.GetShareManager().ShareZcode(message, 512, 512);
        }
    }
}
