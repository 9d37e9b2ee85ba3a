using message;
using mproto;
using UnityEngine;

namespace SHOOTER
{
    public class AchievePanel : BEventListener
    {
    }
}
