/*
 * Holds one invite row's player guid, name and scene object.
 */
namespace SHOOTER
{
    /// <summary>
    /// 邀请列表的一行: 玩家和其界面对象.
    /// </summary>
    public class Invert_temp
    {
        public ulong guid;

        public string name;

        public UnityEngine.GameObject obj;
    }
}
