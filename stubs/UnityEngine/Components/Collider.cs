// Stand-in for Unity's engine types Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider and Collision: they hold
// their shape; the physics stand-in (Physics.Step) uses those whose shape was given (by a prefab line or by the game's code).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        // 形状给过 (预设的一行或游戏代码设过): 占位规则补上的碰撞器不知道多大, 不参加物理, 只走 host 的 touch
        internal bool engShaped;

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
        Vector3 v3Center = Vector3.zero, v3Size = Vector3.one;

        public Vector3 center { get { return v3Center; } set { v3Center = value; engShaped = true; } }
        public Vector3 size { get { return v3Size; } set { v3Size = value; engShaped = true; } }
        public override Bounds bounds { get { return WorldBounds(v3Center, v3Size); } }
    }

    public class SphereCollider : Collider
    {
        Vector3 v3Center = Vector3.zero;
        float fRadius = 0.5f;

        public Vector3 center { get { return v3Center; } set { v3Center = value; engShaped = true; } }
        public float radius { get { return fRadius; } set { fRadius = value; engShaped = true; } }
        public override Bounds bounds { get { return WorldBounds(v3Center, Vector3.one * fRadius * 2f); } }
    }

    public class CapsuleCollider : Collider
    {
        Vector3 v3Center = Vector3.zero;
        float fRadius = 0.5f, fHeight = 2f;
        public int direction = 1;       // 0: X, 1: Y, 2: Z

        public Vector3 center { get { return v3Center; } set { v3Center = value; engShaped = true; } }
        public float radius { get { return fRadius; } set { fRadius = value; engShaped = true; } }
        public float height { get { return fHeight; } set { fHeight = value; engShaped = true; } }
        public override Bounds bounds
        {
            get
            {
                Vector3 size = Vector3.one * fRadius * 2f;
                size[direction] = Mathf.Max(fHeight, fRadius * 2f);
                return WorldBounds(v3Center, size);
            }
        }
    }

    /// <summary>
    /// Here a MeshCollider has no shape: its bounds are a zero-size box at the object's position
    /// and it never takes part in the physics step. Unity uses its mesh.
    /// </summary>
    public class MeshCollider : Collider
    {
    }

    // 碰撞信息: 对方物体 (物理步和 host 的 touch 命令构造)
    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        /// <summary>
        /// Gives the first Collider on the other object, while Unity gives the collider that was
        /// actually hit. This stub has no contact points or relative velocity.
        /// </summary>
        public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
    }
}
