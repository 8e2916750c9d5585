// Stand-in for FingerGestures (William Ravaine): PointCloudGesture, the gesture a PointCloudRegognizer reports, and its states.
using System.Collections.Generic;

public enum GestureRecognitionState { InProgress, Failed, Recognized }

public class PointCloudGesture
{
    public List<PointCloudRegognizer.Point> RawPoints = new List<PointCloudRegognizer.Point>();
    public GestureRecognitionState State;
    public PointCloudGestureTemplate RecognizedTemplate;
}
