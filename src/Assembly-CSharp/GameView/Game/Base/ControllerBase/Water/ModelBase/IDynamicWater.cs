/*
 * Two interfaces each return a water height for an x, z position; MeshStruct groups a mesh's
 * triangle indices, vertices, normals, tangents, UVs and colours.
 */
using System;
using UnityEngine;

namespace LostPolygon.DynamicWaterSystem
{
    public interface IDynamicWaterFieldState
    {
        float GetWaterLevel(float x, float z);
    }

    /// <summary>
    /// The interface for external water noise generators
    /// </summary>
    public interface IDynamicWaterSolverFieldState
    {
        float GetWaterLevel(float x, float z);
    }

    [Serializable]
    internal struct MeshStruct
    {
        public int[] Triangles;
        public Vector3[] Vertices;
        public Vector3[] Normals;
        public Vector4[] Tangents;
        public Vector2[] UV;
        public Color32[] Colors32;
    }
}
