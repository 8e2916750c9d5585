// Stand-in for Unity's UnityEngine.Object: name, destroyed objects compare equal to null, Instantiate/Destroy/Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool engDestroyed;
        string strName = "";

        public virtual string name { get { return strName; } set { strName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.engDestroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && engDestroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.lstDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        /// <summary>
        /// The allowDestroyingAssets argument is ignored in this stub.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
        /// <summary>
        /// This stub does nothing here, unlike Unity, where the object survives the next scene
        /// load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object FindObjectOfType(Type type)
        {
            Object[] arr = FindObjectsOfType(type);
            return arr.Length > 0 ? arr[0] : null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> lst = new List<Object>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) lst.Add(go);
                foreach (Component c in go.engComponents.ToArray())
                    if (type.IsInstanceOfType(c)) lst.Add(c);
            }
            return lst.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] arr = FindObjectsOfType(typeof(T));
            T[] res = new T[arr.Length];
            for (int i = 0; i < arr.Length; i++) res[i] = (T)arr[i];
            return res;
        }
    }
}
