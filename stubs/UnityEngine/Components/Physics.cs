// Stand-in for Unity's engine types Physics, Rigidbody and RigidbodyConstraints, and its physics step: a Rigidbody moves by its
// velocity, with Physics.gravity when useGravity; coming down onto the top of a solid collider it stops there within the contact
// offset (OnCollisionEnter to both), leaving every top it stood on it gets OnCollisionExit; its colliders overlapping a trigger's
// box get OnTriggerEnter (once per entry) and OnTriggerExit. Only colliders whose shape was given take part (Collider.engShaped);
// no rotation, no other contacts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        const float fContactOffset = 0.01f;     // 同 Unity 的 Physics.defaultContactOffset: 落在顶面上, 停在这个距离之内
        const float fSkin = 0.02f;
        static HashSet<ValueTuple<Collider, Collider>> setTrigger = new HashSet<ValueTuple<Collider, Collider>>();

        internal static void Reset() { setTrigger.Clear(); }

        // 一个物理步 (FixedUpdate 之后)
        internal static void Step(float dt)
        {
            List<Collider> lstAll = new List<Collider>();
            List<Rigidbody> lstBody = new List<Rigidbody>();
            foreach (GameObject go in Engine.AllObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.engComponents)
                    {
                        if (c is Rigidbody) lstBody.Add((Rigidbody)c);
                        else if (Live(c as Collider)) lstAll.Add((Collider)c);
                    }
            foreach (Rigidbody rb in lstBody) if (!rb.isKinematic) Move(rb, lstAll, dt);

            HashSet<ValueTuple<Collider, Collider>> setNow = new HashSet<ValueTuple<Collider, Collider>>();
            foreach (Rigidbody rb in lstBody)
                foreach (Collider mine in Own(rb, lstAll))
                    foreach (Collider other in lstAll)
                        if (other.gameObject != mine.gameObject && (mine.isTrigger || other.isTrigger) && !setNow.Contains(ValueTuple.Create(other, mine)) && Overlap(mine.bounds, other.bounds))
                            setNow.Add(ValueTuple.Create(mine, other));
            // A pair that keeps overlapping gets no OnTriggerStay here, whereas Unity sends it
            // every physics step.
            foreach (ValueTuple<Collider, Collider> pair in setNow)
                if (!setTrigger.Contains(pair) && !setTrigger.Contains(ValueTuple.Create(pair.Item2, pair.Item1))) Send(pair, "OnTriggerEnter");
            foreach (ValueTuple<Collider, Collider> pair in setTrigger)
                if (!setNow.Contains(pair) && Live(pair.Item1) && Live(pair.Item2)) Send(pair, "OnTriggerExit");
            setTrigger = setNow;
        }

        static bool Live(Collider c) { return c != null && !c.engDestroyed && c.enabled && c.engShaped && c.gameObject.activeInHierarchy; }

        static List<Collider> Own(Rigidbody rb, List<Collider> lstAll) { return lstAll.FindAll(c => c.gameObject == rb.gameObject); }

        static void Send(ValueTuple<Collider, Collider> pair, string msg)
        {
            pair.Item1.gameObject.SendMessage(msg, pair.Item2, SendMessageOptions.DontRequireReceiver);
            if (Live(pair.Item2)) pair.Item2.gameObject.SendMessage(msg, pair.Item1, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Compares world bounding boxes, so a sphere or capsule touches at its box corners,
        /// whereas Unity tests the real shapes.
        /// </summary>
        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
            return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
        }

        static bool OverlapXZ(Bounds a, Bounds b)
        {
            Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
            return a0.x < b1.x && b0.x < a1.x && a0.z < b1.z && b0.z < a1.z;
        }

        // 按速度移动, 落到实体碰撞器的顶面上就停在那里
        static void Move(Rigidbody rb, List<Collider> lstAll, float dt)
        {
            if (rb.useGravity) rb.velocity += gravity * dt;
            RigidbodyConstraints fc = rb.constraints;
            Vector3 v = rb.velocity;
            if ((fc & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((fc & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((fc & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            rb.velocity = v;
            List<Collider> lstMine = Own(rb, lstAll).FindAll(c => !c.isTrigger);
            float fBottom = Lowest(lstMine, b => b.min.y);
            rb.transform.position += v * dt;
            if (lstMine.Count == 0) return;
            Collider ground = null;
            float fTop = float.MinValue, fNow = Lowest(lstMine, b => b.min.y), fMid = Lowest(lstMine, b => b.center.y);
            // 顶面在这一步扫过的范围里, 或者陷在身体下半截里 (碰撞体变长了): 推上去
            if (v.y <= 0f)
                foreach (Collider other in lstAll)
                {
                    if (other.isTrigger || other.gameObject == rb.gameObject) continue;
                    Bounds b = other.bounds;
                    float top = b.max.y;
                    if (top <= Mathf.Max(fBottom + fSkin, fMid) && top >= fNow - fSkin && top > fTop && lstMine.Exists(c => OverlapXZ(c.bounds, b))) { ground = other; fTop = top; }
                }
            if (ground != null)
            {
                rb.transform.position += Vector3.up * (fTop + fContactOffset * 0.5f - fNow);
                rb.velocity = new Vector3(v.x, 0f, v.z);
                // Stepping from one top straight onto another sends no messages here, whereas
                // Unity sends OnCollisionExit for the old contact and OnCollisionEnter for the new
                // one. OnCollisionStay is never sent.
                if (rb.engGround == null) CollisionMsg(lstMine[0], ground, "OnCollisionEnter");
                rb.engGround = ground;
            }
            else if (rb.engGround != null)
            {
                Collider left = rb.engGround;
                rb.engGround = null;
                if (Live(left)) CollisionMsg(lstMine[0], left, "OnCollisionExit");
            }
        }

        // 身体各碰撞盒的这个高度里最低的 (底面, 中心)
        static float Lowest(List<Collider> lst, Func<Bounds, float> height)
        {
            float f = float.MaxValue;
            foreach (Collider c in lst) f = Mathf.Min(f, height(c.bounds));
            return f;
        }

        static void CollisionMsg(Collider mine, Collider other, string msg)
        {
            mine.gameObject.SendMessage(msg, new Collision(other.gameObject), SendMessageOptions.DontRequireReceiver);
            other.gameObject.SendMessage(msg, new Collision(mine.gameObject), SendMessageOptions.DontRequireReceiver);
        }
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
        internal Collider engGround;    // 站着的顶面 (物理步)

        // 施力只改变速度 (一个物理步的效果, 质量 1), 位置由物理步移动
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * Time.fixedDeltaTime; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
    }
}
