// Stand-in for Unity's engine types Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider and Collision: they hold their shape; no physics.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // 世界空间的包围盒
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        protected Bounds WorldBounds(Vector3 center, Vector3 size)
        {
            Vector3 e = size * 0.5f;
            Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                b.Encapsulate(transform.TransformPoint(center + corner));
            }
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds { get { return WorldBounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        public override Bounds bounds { get { return WorldBounds(center, Vector3.one * radius * 2f); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;       // 0: X, 1: Y, 2: Z

        public override Bounds bounds
        {
            get
            {
                Vector3 size = Vector3.one * radius * 2f;
                size[direction] = Mathf.Max(height, radius * 2f);
                return WorldBounds(center, size);
            }
        }
    }

    public class MeshCollider : Collider
    {
    }

    // 碰撞信息: 对方物体 (host 的 touch 命令构造)
    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
    }
}
