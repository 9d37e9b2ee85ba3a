namespace ElsaFen
{
    /// <summary>
    /// 相机控制状态，数值是按钮图片的下标
    /// </summary>
    public enum ControllerState
    {
        None = -1,

        /// <summary>
        /// 移动
        /// </summary>
        Move = 0,

        /// <summary>
        /// 旋转
        /// </summary>
        Rotate = 1,

        /// <summary>
        /// 缩放
        /// </summary>
        Scale = 2,

        /// <summary>
        /// 画笔
        /// </summary>
        Pen = 3,
    }
}
