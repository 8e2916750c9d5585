using UnityEngine;

namespace LostPolygon.DynamicWaterSystem
{
    /// <summary>
    /// Extends IDynamicWaterFieldState, so implementers must also provide GetWaterLevel(x, z). Size
    /// is the only settable member; Density and Collider are read-only through this interface.
    /// </summary>
    public interface IDynamicWaterFluidVolumeSettings : IDynamicWaterFieldState
    {
        /// <summary>
        /// The fluid surface size
        /// </summary>
        Vector2 Size { get; set; }

        /// <summary>
        /// Fluid density. Determines the object submersion depth, etc.
        /// </summary>
        float Density { get; }

        /// <summary>
        /// The bounding collider, used to determine the fluid volume bounds
        /// </summary>
        BoxCollider Collider { get; }

        /// <summary>
        /// Creates a spherical area of influence at the given point at the surface
        /// </summary>
        /// <param name="center"></param>
        /// <param name="radius"></param>
        /// <param name="force"></param>
        void CreateSplash(Vector3 center, float radius, float force);
    }
}
