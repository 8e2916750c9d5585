// Stand-in for Unity's engine types Physics, Rigidbody and RigidbodyConstraints: values are held; nothing is simulated.
using System;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        // 施力只改变速度 (一个物理步的效果, 质量 1), 不移动物体
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * Time.fixedDeltaTime; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
    }
}
