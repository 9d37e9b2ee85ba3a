// Stand-in for Unity's UnityEngine.AnimatorStateInfo: the state an Animator last played, and how far it is (normalizedTime 1 = one full play of its length).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string name;

        public AnimatorStateInfo(string name, float normalizedTime, float length)
        {
            this.name = name ?? "";
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        public float normalizedTime { get; }
        public float length { get; }
        public int shortNameHash => name.GetHashCode();
        public bool loop => false;

        public bool IsName(string stateName)
        {
            return name == stateName || name.EndsWith("." + stateName);
        }
    }
}
