/*
 * Sorts road shapes: IsStraightRoad returns true for Straight and the listed Village, City and
 * Water transition pieces. It returns false for any other shape, including the corner shapes Left,
 * Right and TShape.
 */
using UnityEngine;

namespace dradevan.Road
{
    public class RoadEnum
    {
        public static bool IsStraightRoad(Enum_RoadShape shape)
        {
            switch (shape)
            {
                case Enum_RoadShape.Straight:
                case Enum_RoadShape.Village2City01:
                case Enum_RoadShape.Village2City02:
                case Enum_RoadShape.Village2City03:
                case Enum_RoadShape.Village2City04:
                case Enum_RoadShape.City2Village01:
                case Enum_RoadShape.City2Village02:
                case Enum_RoadShape.City2Village03:
                case Enum_RoadShape.City2Village04:
                case Enum_RoadShape.City2Water:
                case Enum_RoadShape.Water2City:

                    return true;
                default:
                    return false;
            }
        }
    }
}
