namespace ElsaFen
{
    /// <summary>
    /// 可以在 GameObject 上监听的 Unity 回调，名字与 MonoBehaviour 消息同名
    /// </summary>
    public enum UnityEventNames
    {
        // 生命周期
        OnEnable,
        OnDisable,
        OnDestroy,
        OnBecameVisible,
        OnBecameInvisible,
        OnTransformParentChanged,
        OnTransformChildrenChanged,

        // 应用(参数 bool)
        OnApplicationFocus,
        OnApplicationPause,
        OnApplicationQuit,

        // 触发器(参数 Collider / Collider2D)
        OnTriggerEnter,
        OnTriggerStay,
        OnTriggerExit,
        OnTriggerEnter2D,
        OnTriggerStay2D,
        OnTriggerExit2D,

        // 碰撞(参数 Collision / Collision2D)
        OnCollisionEnter,
        OnCollisionStay,
        OnCollisionExit,
        OnCollisionEnter2D,
        OnCollisionStay2D,
        OnCollisionExit2D,

        // 鼠标
        OnMouseDown,
        OnMouseUp,
        OnMouseUpAsButton,
        OnMouseEnter,
        OnMouseOver,
        OnMouseExit,
        OnMouseDrag,
    }
}
