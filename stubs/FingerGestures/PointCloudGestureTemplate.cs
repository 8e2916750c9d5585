// Stand-in for FingerGestures (William Ravaine): PointCloudGestureTemplate, a drawn shape (one stroke's points) a PointCloudRegognizer matches against.
using System.Collections.Generic;

public class PointCloudGestureTemplate
{
    internal List<PointCloudRegognizer.Point> lstPoints = new List<PointCloudRegognizer.Point>();
}
