// Stand-in for Unity's UnityEngine.Transform: the hierarchy, local and world position/rotation/scale with real math.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform engParent;
        internal List<Transform> engChildren = new List<Transform>();
        Quaternion quatLocal = Quaternion.identity;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation { get { return quatLocal; } set { quatLocal = value.normalized; } }

        public Transform parent { get { return engParent; } set { SetParent(value, true); } }
        public Transform root { get { return engParent == null ? this : engParent.root; } }
        public int childCount { get { return engChildren.Count; } }
        public Transform GetChild(int index) { return engChildren[index]; }
        public IEnumerator GetEnumerator() { return engChildren.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, sc = lossyScale;
            Quaternion rot = rotation;
            bool bWas = gameObject.activeInHierarchy;
            if (engParent != null) engParent.engChildren.Remove(this); else Engine.lstRoot.Remove(gameObject);
            engParent = p;
            if (gameObject.buttonTarget == null && p != null) gameObject.buttonTarget = p.gameObject;
            if (p != null) p.engChildren.Add(this); else Engine.lstRoot.Add(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(sc.x / ps.x, sc.y / ps.y, sc.z / ps.z);
            }
            bool bNow = gameObject.activeInHierarchy;
            if (bWas && !bNow) Engine.Deactivate(gameObject);
            else if (!bWas && bNow) Engine.Activate(gameObject);
        }
        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.engParent)
                if (t == p) return true;
            return false;
        }

        // 相对路径 "a/b", 不活动的子物体也找; 占位物体 (prefab 没写) 的子物体找不到就补一个空的占位子物体, 场景的空容器里不补
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform found = null;
                foreach (Transform ch in t.engChildren)
                    if (ch.name == part) { found = ch; break; }
                // Under a placeholder that is not a container, a missing name gets a new empty
                // placeholder child instead of giving null as Unity does.
                if (found == null && t.gameObject.isPlaceholder && !t.gameObject.engContainer)
                {
                    GameObject child = new GameObject(part);
                    child.isPlaceholder = true;
                    child.engPrefab = t.gameObject.engPrefab;
                    child.transform.SetParent(t, false);
                    found = child.transform;
                }
                if (found == null) return null;
                t = found;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }

        public Vector3 position
        {
            get { return engParent == null ? localPosition : engParent.TransformPoint(localPosition); }
            set { localPosition = engParent == null ? value : engParent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return engParent == null ? quatLocal : engParent.rotation * quatLocal; }
            set { localRotation = engParent == null ? value : Quaternion.Inverse(engParent.rotation) * value.normalized; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return quatLocal.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return engParent == null ? localScale : Vector3.Scale(engParent.lossyScale, localScale); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + quatLocal * Vector3.Scale(localScale, p);
            return engParent == null ? v : engParent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (engParent != null) p = engParent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(quatLocal) * (p - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        // 自身坐标系移动 (Space.Self)
        public void Translate(Vector3 translation) { position = position + rotation * translation; }
        public void Rotate(Vector3 eulerAngles) { localRotation = quatLocal * Quaternion.Euler(eulerAngles); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
        public void Rotate(Vector3 axis, float angle) { localRotation = quatLocal * Quaternion.AngleAxis(angle, axis); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
    }
}
