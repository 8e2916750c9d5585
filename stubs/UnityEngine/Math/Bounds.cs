// Stand-in for Unity's engine type Bounds: an axis-aligned box.
namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 v3Center;
        Vector3 v3Extents;

        public Bounds(Vector3 center, Vector3 size) { v3Center = center; v3Extents = size * 0.5f; }

        public Vector3 center { get { return v3Center; } set { v3Center = value; } }
        public Vector3 extents { get { return v3Extents; } set { v3Extents = value; } }
        public Vector3 size { get { return v3Extents * 2f; } set { v3Extents = value * 0.5f; } }
        public Vector3 min { get { return v3Center - v3Extents; } }
        public Vector3 max { get { return v3Center + v3Extents; } }

        public void Encapsulate(Vector3 point)
        {
            Vector3 lo = Vector3.Min(min, point), hi = Vector3.Max(max, point);
            v3Center = (lo + hi) * 0.5f;
            v3Extents = (hi - lo) * 0.5f;
        }
        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        public override string ToString() { return "Center: " + v3Center + ", Extents: " + v3Extents; }
    }
}
