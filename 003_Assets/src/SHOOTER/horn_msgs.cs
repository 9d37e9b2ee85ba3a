/*
 * Plain record for one player message: sender name, region, colour, text, avatar, toukuang, sex
 * and GUID.
 */
namespace SHOOTER
{
    public class horn_msgs
    {
        public string player_name;
        public int region_id;
        public int name_color;
        public string text;
        public int avatar;
        public int toukuang;
        public int sex;
        public ulong player_guid;
    }
}
