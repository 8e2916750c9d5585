// Stand-in for Unity's Object.Instantiate (UnityEngine): clones an object with its children and components, field values
// copied, references inside the cloned hierarchy pointed at the clones; Awake/OnEnable run on the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static MethodInfo miMemberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            GameObject goSrc = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
            if (goSrc == null)
            {
                // Any other engine object gets a field-by-field shallow copy, so its lists and
                // arrays stay shared with the original, whereas Unity copies the serialized data
                // into the clone.
                Object copy = (Object)miMemberwise.Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject goNew = CloneTree(goSrc, map);
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
            goNew.name = goSrc.name + "(Clone)";
            goNew.engPrefabRoot = true;
            Transform t = goNew.transform;
            t.localPosition = goSrc.transform.position;
            t.localRotation = goSrc.transform.rotation;
            Engine.lstRoot.Add(goNew);
            if (pos.HasValue) t.position = pos.Value;
            if (rot.HasValue) t.rotation = rot.Value;
            Engine.Activate(goNew);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.tag = src.tag; go.engActiveSelf = src.engActiveSelf; go.isPlaceholder = src.isPlaceholder; go.engPrefab = src.engPrefab; go.engContainer = src.engContainer;
            Transform ts = src.transform, tn = go.transform;
            tn.localPosition = ts.localPosition; tn.localRotation = ts.localRotation; tn.localScale = ts.localScale;
            map[src] = go;
            map[ts] = tn;
            foreach (Component c in src.engComponents)
            {
                if (c is Transform) continue;
                Component cn = (Component)Activator.CreateInstance(c.GetType(), true);
                cn.engOwner = go;
                if (c is Behaviour) ((Behaviour)cn).engEnabled = ((Behaviour)c).engEnabled;
                go.engComponents.Add(cn);
                map[c] = cn;
            }
            foreach (Transform ch in ts.engChildren)
            {
                GameObject goCh = CloneTree(ch.gameObject, map);
                goCh.transform.engParent = tn;
                goCh.buttonTarget = go;
                tn.engChildren.Add(goCh.transform);
            }
            return go;
        }

        // 游戏的脚本: 序列化字段 (public 或 [SerializeField]); 替身组件: 全部字段 (它们的状态在私有字段里); 委托不复制
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool bStub = src.GetType().Assembly == typeof(Cloner).Assembly;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!bStub && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!bStub && f.FieldType.IsArray && f.FieldType.GetArrayRank() > 1) continue; // 多维数组 Unity 不序列化: 克隆的是字段初值
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) { Object n; return map.TryGetValue(o, out n) ? n : v; }
            Array arr = v as Array;
            if (arr != null)
            {
                Array na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(Remap(arr.GetValue(i), map), i);
                return na;
            }
            if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v) nl.Add(Remap(e, map));
                return nl;
            }
            // Any other value, such as an instance of a [Serializable] class, is returned as it
            // is, so clone and original share it; Unity gives the clone its own copy.
            return v;
        }
    }
}
