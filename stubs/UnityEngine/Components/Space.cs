// Stand-in for Unity's engine enums Space and PrimitiveType, and what GameObject.CreatePrimitive builds.
namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    // GameObject.CreatePrimitive: an object named after the shape with a renderer and the matching collider
    internal static class Primitive
    {
        internal static GameObject Create(PrimitiveType type)
        {
            GameObject obj = new GameObject(type.ToString());
            obj.AddComponent<MeshRenderer>();
            if (type == PrimitiveType.Cube) obj.AddComponent<BoxCollider>();
            else if (type == PrimitiveType.Sphere) obj.AddComponent<SphereCollider>();
            else if (type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder) obj.AddComponent<CapsuleCollider>();
            else obj.AddComponent<MeshCollider>();
            return obj;
        }
    }
}
