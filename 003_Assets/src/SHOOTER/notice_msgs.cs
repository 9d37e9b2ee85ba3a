using protocol.game;
using UnityEngine;


namespace SHOOTER
{
    //聊天消息
    public class notice_msgs
    {
        public int type;

        //玩家名称
        public string player_name;

        //内容
        public string text;

        //玩家名称颜色
        public int name_color;
    }

    //聊天消息
    public class chat_msg
    {
        public smsg_chat data;
        public int type_id;

        /// <summary>
        /// Stores both arguments as given, with no null or range check; the fields stay public, so
        /// callers can still overwrite them after construction.
        /// </summary>
        public chat_msg(smsg_chat _data, int _type_id)
        {
            data = _data;
            type_id = _type_id;
        }
    }

    //邀请
    public class Invert_msg
    {
        /// <summary>
        /// 邀请信息
        /// </summary>
        public smsg_team_invert msg;

        /// <summary>
        /// 是否是新消息
        /// </summary>
        public bool is_new;

        /// <summary>
        /// 接受消息的时间
        /// </summary>
        public float time;
    }

    //邀请
    public class InvertItemMsg
    {
        /// <summary>
        /// 倒计时
        /// </summary>
        public int time;

        /// <summary>
        /// 倒计时界面
        /// </summary>
        public UILabel uILabel;
    }
}
