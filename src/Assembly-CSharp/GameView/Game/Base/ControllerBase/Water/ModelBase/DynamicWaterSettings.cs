using UnityEngine;

namespace LostPolygon.DynamicWaterSystem
{
    /// <summary>
    /// IDynamicWaterFluidVolumeSettings already extends IDynamicWaterFieldState, so listing it
    /// again adds no member, and one GetWaterLevel serves both. MaxResolution and MaxSpeed are
    /// methods, not properties, so an implementation may compute them on each call.
    /// </summary>
    public interface IDynamicWaterSettings : IDynamicWaterFieldState, IDynamicWaterFluidVolumeSettings
    {
        /// <summary>
        /// Grid size of the solvers
        /// </summary>
        Vector2Int GridSize { get; }

        /// <summary>
        /// Node size of the solvers
        /// </summary>
        float NodeSize { get; }
        
        /// <summary>
        /// Solver type
        /// </summary>
        DynamicWaterSolver Solver { get; }

        /// <summary>
        /// Whether to calculate normals
        /// 水面的法线
        /// </summary>
        bool CalculateNormals { get; }

        /// <summary>
        /// Whether to use faked normals
        /// </summary>
        bool UseFakeNormals { get; }

        /// <summary>
        /// Whether fake normals should be normalized
        /// </summary>
        bool NormalizeFakeNormals { get; }

        /// <summary>
        /// Whether to calculate tangents
        /// </summary>
        bool SetTangents { get; }

        /// <summary>
        /// Use obstructions and soft waves edge
        /// </summary>
        bool UseObstructions { get; }

        /// <summary>
        /// The max resolution of the predefined settings' resolutions list
        /// </summary>
        int MaxResolution();

        /// <summary>
        /// Maximum water speed
        /// </summary>
        /// <returns></returns>
        float MaxSpeed();
    }
}
