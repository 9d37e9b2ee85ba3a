namespace SHOOTER
{
    /// <summary>
    /// 邀请按钮的冷却: 剩余秒数和显示它的文字.
    /// </summary>
    public class InvertItem
    {
        public int time;

        public UILabel uILabel;
    }
}
