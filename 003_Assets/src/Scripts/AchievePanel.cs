/*
 * Declares a panel type on BEventListener with no members of its own.
 */
using UnityEngine;

namespace SHOOTER
{
    public class AchievePanel : BEventListener
    {
    }
}
