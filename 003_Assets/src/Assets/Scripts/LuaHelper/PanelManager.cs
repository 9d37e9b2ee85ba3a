/*
 * Recomputes wh every frame as the screen's aspect divided by 1.5; for example 1920x1080 gives
 * 1.778 / 1.5 ≈ 1.185.
 */
using UnityEngine;

namespace SHOOTER.Framework
{
    /// <summary>
    /// 界面管理器. wh: 屏幕宽高比相对 960x640 的倍数(相机按它偏移), 每帧更新.
    /// </summary>
    public class PanelManager : MonoBehaviour
    {
        public float wh = 1f;

        void Awake()
        {
            get_wh();
        }

        void Update()
        {
            get_wh();
        }

        public float get_wh()
        {
            wh = (float)GUIRoot.width / GUIRoot.height / (960f / 640f);
            return wh;
        }
    }
}
