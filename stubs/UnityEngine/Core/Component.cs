// Stand-in for Unity's UnityEngine.Component: the part of a GameObject; forwards to its GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject engOwner;
        internal System.Collections.Generic.List<string> engLeftEmpty = new System.Collections.Generic.List<string>(); // 预设里写明留空的引用字段: 占位规则不连

        public GameObject gameObject { get { return engOwner; } }
        public Transform transform { get { return engOwner == null ? null : engOwner.transform; } }
        public string tag { get { return engOwner.tag; } set { engOwner.tag = value; } }
        /// <summary>
        /// An owner-less component keeps its own name here; in Unity every component has a
        /// GameObject, and name always reads and writes that GameObject's name.
        /// </summary>
        public override string name { get { return engOwner == null ? base.name : engOwner.name; } set { if (engOwner == null) base.name = value; else engOwner.name = value; } }

        // Unity 4 的快捷属性
        public Rigidbody rigidbody { get { return engOwner.rigidbody; } }
        public Collider collider { get { return engOwner.collider; } }
        public Renderer renderer { get { return engOwner.renderer; } }
        public Camera camera { get { return engOwner.camera; } }

        public Component GetComponent(Type type) { return engOwner.GetComponent(type); }
        public T GetComponent<T>() { return engOwner.GetComponent<T>(); }
        public Component GetComponent(string type) { return engOwner.GetComponent(type); }
        public Component[] GetComponents(Type type) { return engOwner.GetComponents(type); }
        public T[] GetComponents<T>() { return engOwner.GetComponents<T>(); }
        public Component GetComponentInChildren(Type type) { return engOwner.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() { return engOwner.GetComponentInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type) { return engOwner.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return engOwner.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return engOwner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return engOwner.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { engOwner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { engOwner.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { engOwner.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { engOwner.SendMessage(methodName, options); }
        public void BroadcastMessage(string methodName) { engOwner.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { engOwner.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { engOwner.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        internal bool engEnabled = true;
        public bool enabled
        {
            get { return engEnabled; }
            set
            {
                if (value == engEnabled) return;
                engEnabled = value;
                if (engOwner != null && engOwner.activeInHierarchy) Engine.EnableChanged(this);
            }
        }
    }
}
