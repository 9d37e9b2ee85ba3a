using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 对象池里的一个对象: 对象, 其 Transform, 在 bobjpool 里的 id, 是否在用.
    /// </summary>
    public class DT
    {
        public GameObject obj;
        public Transform objt;
        public int objid;
        public bool state;

        public DT(GameObject obj, Transform objt, int objid, bool state)
        {
            this.obj = obj;
            this.objt = objt;
            this.objid = objid;
            this.state = state;
        }
    }
}
