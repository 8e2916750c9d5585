// Stand-in for Unity's UnityEngine.GameObject: components, activity, tag, layer, Find; placeholders add what they are asked for.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> engComponents = new List<Component>();
        internal bool engActiveSelf = true;
        // 场景数据不写: 占位物体 (Resources 找不到的 prefab, 它的克隆, host 的根物体) 的 GetComponent 会补上组件
        public bool isPlaceholder;
        // NGUI 的 UIButtonMessage 的目标: 按钮做出来时的父物体 (prefab 里连上的界面), 按钮被移走 (教学的高亮) 也不变
        public GameObject buttonTarget;
        // prefab (Resources 给的资源, 名字是 …Prefab 的引用字段补上的, 它的克隆, 在它里面补上的子物体) 的一部分; 不是的: 场景里的物体
        internal bool engPrefab;
        // Instantiate 出的克隆的根: prefab 里的引用到这里先找它以下的, 不找整个场景
        internal bool engPrefabRoot;
        // 场景连上的引用字段补上的空容器: 里面找不到的子物体就是没有 (同 Unity), 不补
        internal bool engContainer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        // inScene=false: 资源 (prefab), 不在场景里
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            Transform tr = new Transform();
            tr.engOwner = this;
            engComponents.Add(tr);
            if (inScene) Engine.lstRoot.Add(this); else engPrefab = true;
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)engComponents[0]; } }
        // Unity 4 的快捷属性
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public bool activeSelf { get { return engActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!engActiveSelf || engDestroyed) return false;
                Transform p = transform.parent;
                return p == null ? Engine.lstRoot.Contains(this) : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == engActiveSelf) return;
            bool bWas = activeInHierarchy;
            engActiveSelf = value;
            if (bWas && !activeInHierarchy) Engine.Deactivate(this);
            else if (!bWas && activeInHierarchy) Engine.Activate(this);
        }

        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in engComponents)
                if (type.IsInstanceOfType(c)) return c;
            if (isPlaceholder && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)) return AddComponent(type == typeof(Collider) ? typeof(BoxCollider) : type); // Unity 里没有单纯的 Collider
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in engComponents)
                if (c.GetType().Name == type) return c;
            return null;
        }
        public Component[] GetComponents(Type type)
        {
            List<Component> lst = new List<Component>();
            foreach (Component c in engComponents)
                if (type.IsInstanceOfType(c)) lst.Add(c);
            return lst.ToArray();
        }
        public T[] GetComponents<T>() { return ToArray<T>(GetComponents(typeof(T))); }

        public Component GetComponentInChildren(Type type)
        {
            foreach (Component c in engComponents)
                if (type.IsInstanceOfType(c)) return c;
            foreach (Transform ch in transform.engChildren)
            {
                if (!ch.gameObject.activeInHierarchy) continue;
                Component c = ch.gameObject.GetComponentInChildren(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> lst = new List<Component>();
            Collect(type, includeInactive, lst);
            return lst.ToArray();
        }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return ToArray<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
        void Collect(Type type, bool includeInactive, List<Component> lst)
        {
            if (!includeInactive && !engActiveSelf) return;
            foreach (Component c in engComponents)
                if (type.IsInstanceOfType(c)) lst.Add(c);
            foreach (Transform ch in transform.engChildren) ch.gameObject.Collect(type, includeInactive, lst);
        }
        internal static T[] ToArray<T>(Component[] arr)
        {
            T[] res = new T[arr.Length];
            for (int i = 0; i < arr.Length; i++) res[i] = (T)(object)arr[i];
            return res;
        }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            // Each object is messaged with DontRequireReceiver, so a broadcast that reaches no
            // receiver logs nothing even with RequireReceiver; Unity logs an error in that case.
            Engine.SendMessage(this, methodName, parameter, parameter != null, SendMessageOptions.DontRequireReceiver);
            foreach (Transform ch in transform.engChildren.ToArray()) ch.gameObject.BroadcastMessage(methodName, parameter, options);
        }

        // "a/b/c" 从根开始找活动物体; "/a" 同样
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in Engine.lstRoot.ToArray())
            {
                if (root.name != parts[0] || !root.activeInHierarchy) continue;
                if (parts.Length == 1) return root;
                Transform t = root.transform.Find(name.TrimStart('/').Substring(parts[0].Length + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (parts.Length == 1)
                foreach (GameObject go in Engine.AllObjects())
                    if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// The primitive gets a renderer and a collider but no MeshFilter, unlike Unity's, which
        /// has one holding the shape's mesh.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) { return Primitive.Create(type); }
        public static GameObject FindWithTag(string tag)
        {
            GameObject[] arr = FindGameObjectsWithTag(tag);
            return arr.Length > 0 ? arr[0] : null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined simply finds nothing here, for FindWithTag too, unlike
            // Unity, which throws.
            List<GameObject> lst = new List<GameObject>();
            foreach (GameObject go in Engine.AllObjects())
                if (go.tag == tag && go.activeInHierarchy) lst.Add(go);
            return lst.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
