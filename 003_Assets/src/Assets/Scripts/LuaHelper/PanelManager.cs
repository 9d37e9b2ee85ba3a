using UnityEngine;

namespace SHOOTER.Framework
{
    /// <summary>
    /// 界面管理器. 屏幕宽高比相对 960x640 的倍数(相机按它偏移).
    /// </summary>
    public class PanelManager : MonoBehaviour
    {
        public float wh
        {
            get { return get_wh(); }
        }

        public float get_wh()
        {
            return (float)GUIRoot.width / GUIRoot.height / (960f / 640f);
        }
    }
}
