// Stand-in for Unity's engine type Camera: holds its settings and maps screen <-> world with plain perspective math from its transform; no rendering.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float depth;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        float[] arrLayerCullDistances = new float[32];

        // 场景里标记为 MainCamera 的相机, 没有就是第一个相机
        public static Camera main
        {
            get
            {
                // When no enabled camera is tagged MainCamera, this stub returns the first enabled
                // camera it finds, whereas Unity's Camera.main returns null.
                Camera first = null;
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (!c.enabled) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public float[] layerCullDistances
        {
            get { return (float[])arrLayerCullDistances.Clone(); }
            set { arrLayerCullDistances = (float[])value.Clone(); }
        }

        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
        public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

        // 距离 dist 处视野的半高
        float HalfHeight(float dist)
        {
            return dist * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        // position.z: 离相机的距离 (沿相机前方)
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float nx = (position.x - r.x) / r.width * 2f - 1f;
            float ny = (position.y - r.y) / r.height * 2f - 1f;
            float h = HalfHeight(position.z);
            Vector3 local = new Vector3(nx * h * aspect, ny * h, position.z);
            return transform.position + transform.rotation * local;
        }

        // 返回的 z 为离相机的距离 (沿相机前方)
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            Rect r = pixelRect;
            float nx = h != 0f ? local.x / (h * aspect) : 0f;
            float ny = h != 0f ? local.y / h : 0f;
            return new Vector3(r.x + (nx + 1f) * 0.5f * r.width, r.y + (ny + 1f) * 0.5f * r.height, local.z);
        }

    }
}
