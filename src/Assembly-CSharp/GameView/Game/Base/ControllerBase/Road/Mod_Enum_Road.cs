/*
 * Enumerations for road pieces: directions, shapes, environments, random-segment kinds, triggers,
 * delete states and group and prefab names. Several lists end in an EnumLength member equal to
 * their member count, and some carry explicit values with gaps.
 */
using UnityEngine;

namespace dradevan
{
    namespace Road
    {     
        /// <summary>
        /// Each direction is its own bit, so one int can hold several: Up | Left is 1 + 4 = 5, and
        /// (dirs &amp; Right) != 0 tests for Right; None (0) means no direction.
        /// </summary>
        public enum Enum_RoadDirection
        {
            None = 0,
            Up = 1,
            Down = 2,
            Left = 4,
            Right = 8
        }

        /// <summary>
        /// EnumLength is 16, the number of shapes before it, so it can size per-shape arrays or
        /// bound a loop from 0.
        /// </summary>
        public enum Enum_RoadShape
        {
            Straight = 0,
            Left,
            Right,
            TShape,
            Hole,
            Incomplete,
            Village2City01,
            Village2City02,
            Village2City03,
            Village2City04,
            City2Village01,
            City2Village02,
            City2Village03,
            City2Village04,
            City2Water,
            Water2City,
            EnumLength
        }

        /// <summary>
        /// EnumLength is 6, the count of environments above it.
        /// </summary>
        public enum Enum_RoadEnvironment
        {
            City = 0,
            Village,
            Forest,
            HuanJing, 
            GuoDu,
            Water,
            EnumLength
        }

        /// <summary>
        /// No member has 3 or 4; the two GuoDu members are pinned at 5 and 6, so a member added
        /// after JiangLi would take 3.
        /// </summary>
        public enum Enum_RoadTypeOfRandom
        {
            Base = 0,
            Boss,
            JiangLi,
            GuoDu_City2Water = 5,
            GuoDu_Water2City = 6,
        }

        public enum Enum_RoadTrigger
        {
            Straight = 0,
            TrunLeft,
            TrunRight,
            Border,
            Ground,
            CloseInput,
            OpenInput,
            TurnOver,
            Water,
            /// <summary>
            /// EnumLength is 9, the count of triggers above it.
            /// </summary>
            EnumLength
        }

        public enum Enum_AddLevelType
        {
            MinLevel = 0,
            MaxLevel
        }

        public enum Enum_RoadDeleteType
        {
            None = 0,
            PrepareDele,
            Delete
        }

        public enum Enum_StartRoadType
        {
            None = 0,
            CityStart
        }

        public enum Enum_EndlessModelType
        {
            Base = 0,
            Boss,
            GuoDu,
        }

        /// <summary>
        /// Counted from 0, so GuoDu_City2Water is 0 here but 5 in Enum_RoadTypeOfRandom; the two
        /// enums share names, not numbers.
        /// </summary>
        public enum Enum_RoadGroupName
        {
            GuoDu_City2Water = 0,
            GuoDu_Water2City,
            City01,
            City02,
            Water01,
            Water02,
            Water03,
            Water04,
            Water05,
            Water06,
            Water07,
            Water08,
            Water09,
            Water10,
            Water11,
            Water12,
            Water13,
            Water14,
            Water15,
            Water16,
            City03,
            QuWei01,
            QuWei02,
            QuWei03,
            QuWei04,
        }

        /// <summary>
        /// None is -1 and the first road is 20, so 0 to 19 name nothing and an unset field (0) is
        /// no valid prefab.
        /// </summary>
        public enum Enum_RoadPrefabName
        {
            None = -1,
            Road_City_Left = 20,
            Road_City_Right,
            Road_City_Straight01,
            Road_City_Straight02,
            Road_City_Straight03,
            Road_GuoDu_city2Water = 25,
            Road_GuoDu_water2City,
            Road_Water_Left,
            Road_Water_Right,
            Road_Water_Straight01,
            Road_Water_Straight02,
            Road_Water_Straight04,
            Road_Water_Straight05,
            /// <summary>
            /// Listed after Straight05, so Road_Water_Straight03 is 33, above Straight04 (31) and
            /// Straight05 (32).
            /// </summary>
            Road_Water_Straight03,
            Road_Water_Straight06,
            Road_Start,
        }
    }
}
