/*
 * Holds a corner piece's links to neighbouring straight groups and renames the GameObject to show
 * them. The links are read from the stream after CornerManager has created the piece. The shape is
 * copied from a RoadNode on the same object. It decides both how the name is built here and which
 * links CornerManager.MakeCornerLink sets.
 */
using UnityEngine;
using System.IO;
using System.Text;

namespace dradevan.Road
{
    public class CornerNode : MonoBehaviour
    {

        /// <summary>
        /// -1 marks an unused link, and SetName prints it as "non".
        /// </summary>
        public int iStartIndex = -1;
        public int iEndIndex = -1;
        public int iLeftIndex = -1;
        public int iRightIndex = -1;

        public Enum_RoadShape shape;
        public RoadNode road;

        void Start()
        {

        }

        public void ParseStream(BinaryReader r)
        {
            // These are four Int16 values in a fixed order: start, end, left, right.
            iStartIndex = r.ReadInt16();
            iEndIndex = r.ReadInt16();
            iLeftIndex = r.ReadInt16();
            iRightIndex = r.ReadInt16();

            road = transform.GetComponent<RoadNode>();
            // Without a RoadNode, shape keeps its default value.
            if (road) {
                shape = road.roadShape;
            }

            SetName();
        }

        private void SetName() {

            StringBuilder sb = new StringBuilder();
            switch (shape) { 
                case Enum_RoadShape.Left:
                case Enum_RoadShape.Right:
                    // Example: start 3 and end -1 give the name "3 connect non". Only when both
                    // are -1 does the name become "NoConnect".
                    if (iStartIndex != -1 || iEndIndex != -1)
                    {
                        AddTextToBuilder(sb, iStartIndex);
                        sb.Append(" connect ");
                        AddTextToBuilder(sb, iEndIndex);
                    }
                    else {
                        sb.Append("NoConnect");
                    }
                    break;


                case Enum_RoadShape.TShape:
                    if (iStartIndex != -1 || iLeftIndex != -1 || iRightIndex != -1)
                    {
                        // Example: start 2, left 5 and right -1 give "2 connect 5 - non".
                        AddTextToBuilder(sb, iStartIndex);
                        sb.Append(" connect ");
                        AddTextToBuilder(sb, iLeftIndex);
                        sb.Append(" - ");
                        AddTextToBuilder(sb, iRightIndex);
                    }
                    else
                    {
                        sb.Append("NoConnect");
                    }
                    break;
            }
            transform.name = sb.ToString();   
        }

        private void AddTextToBuilder(StringBuilder sb, int index) {
            if (index < 0)
            {
                sb.Append("non");
            }
            else { 
                sb.Append(index);
            }
        }

    }
}
