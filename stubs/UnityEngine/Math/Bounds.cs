// Stand-in for Unity's UnityEngine.Bounds (math value type).
namespace UnityEngine
{
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 center { get; set; }
        public Vector3 extents { get; set; }
        public Vector3 size => extents * 2f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public void Encapsulate(Bounds bounds)
        {
            Vector3 newMin = Vector3.Min(min, bounds.center - bounds.extents);
            Vector3 newMax = Vector3.Max(max, bounds.center + bounds.extents);
            extents = (newMax - newMin) * 0.5f;
            center = newMin + extents;
        }

        public override string ToString() => "Center: " + center + ", Extents: " + extents;
    }
}
