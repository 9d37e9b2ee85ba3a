/*
 * Component on each loaded avatar element: Bind ties it to its ElementData, names the GameObject
 * after it (or "Element_" plus the position) and applies its active flag; SetActived keeps that
 * flag and the GameObject's active state in step, so later exports reflect visibility.
 */
using UnityEngine;

namespace ElsaFen.Avatar
{
    /// <summary>
    /// 元素行为组件，挂在元素实例上
    /// </summary>
    public class ElementComponent : MonoBehaviour
    {
        /// <summary>
        /// 元素数据
        /// </summary>
        public ElementData data { get; private set; }

        /// <summary>
        /// 元素位置
        /// </summary>
        public int element => data == null ? -1 : data.element;

        internal void Bind(ElementData data)
        {
            this.data = data;
            gameObject.name = data.name.IsNullOrEmpty() ? "Element_" + data.element : data.name;
            SetActived(data.actived);
        }

        /// <summary>
        /// 启用或禁用元素
        /// </summary>
        /// <param name="actived"></param>
        public void SetActived(bool actived)
        {
            if (data != null)
            {
                data.actived = actived;
            }

            gameObject.SetActive(actived);
        }
    }
}
