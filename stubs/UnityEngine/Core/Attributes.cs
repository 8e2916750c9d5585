// Stand-in for Unity's script attributes (UnityEngine): markers only; SerializeField marks a field the scene would wire.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
