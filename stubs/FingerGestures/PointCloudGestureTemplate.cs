// Stand-in for FingerGestures (William Ravaine): PointCloudGestureTemplate, a drawn shape (points by stroke) a PointCloudRegognizer matches against.
using System.Collections.Generic;
using UnityEngine;

public class PointCloudGestureTemplate
{
    internal List<PointCloudRegognizer.Point> lstPoints = new List<PointCloudRegognizer.Point>();

    public void AddPoint(int stroke, float x, float y)
    {
        lstPoints.Add(new PointCloudRegognizer.Point(stroke, new Vector2(x, y)));
    }
}
