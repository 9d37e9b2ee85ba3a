/*
 * Steps the sprite name of every UISprite under this object through sprites, once per interval.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 界面粒子: 在子节点 UISprite 上轮流显示 sprites 里的图片.
    /// </summary>
    public class Particle2D : MonoBehaviour
    {
        public List<string> sprites = new List<string>() { "lizi3" };

        /// <summary>
        /// 每张图片显示的秒数.
        /// </summary>
        public float interval = 0.1f;

        private float time_ = 0;
        private int index_ = 0;

        void Update()
        {
            // This guard protects the modulo below, which would throw on a count of 0.
            if (sprites.Count == 0)
            {
                return;
            }
            time_ += Time.deltaTime;
            if (time_ < interval)
            {
                return;
            }
            // Resetting to 0 drops the overshoot: with interval 0.1 and frames of 0.03 s, the
            // switch comes at 0.12 s and the extra 0.02 s is lost.
            time_ = 0;
            index_ = (index_ + 1) % sprites.Count;
            foreach (UISprite sprite in GetComponentsInChildren<UISprite>())
            {
                sprite.spriteName = sprites[index_];
            }
        }
    }
}
