// Stand-in for LostPolygon Dynamic Water System: DynamicWaterSolver, the base of the water-surface solvers. No water is simulated.
using UnityEngine;

namespace LostPolygon.DynamicWaterSystem
{
    public abstract class DynamicWaterSolver : MonoBehaviour
    {
    }
}
