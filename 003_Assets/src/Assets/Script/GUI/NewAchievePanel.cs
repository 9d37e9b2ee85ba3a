using protocol.game;
using ProtoBuf;

namespace SHOOTER
{
    public class NewAchievePanel : BEventListener
    {
    }
}
