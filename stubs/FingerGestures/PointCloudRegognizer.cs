// Stand-in for FingerGestures (William Ravaine): PointCloudRegognizer, the point-cloud gesture recognizer.
// While the first finger (or the mouse button) is down it gathers the drawn points and reports InProgress;
// on release it matches them against its Templates with the $P point-cloud matcher (Vatavu, Anthony, Wobbrock 2012)
// and reports Recognized (with RecognizedTemplate) or Failed, through OnGesture. Its templates (assets set in the Inspector)
// are read from Resources/PointCloudTemplates.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class PointCloudRegognizer : MonoBehaviour
{
    // 一个点 (这里只画一笔, 没有笔画号)
    public struct Point
    {
        public Vector2 Position;
        public Point(Vector2 position) { Position = position; }
    }

    public List<PointCloudGestureTemplate> Templates = new List<PointCloudGestureTemplate>();
    public event Action<PointCloudGesture> OnGesture;

    private const int iSamples = 32;                 // points a cloud is resampled to
    private const float fMaxMatchDistance = 3.5f;    // score = 1 - distance / fMaxMatchDistance
    private const float fMinMatchScore = 0.8f;       // a lower score matches no template
    private const float fMinDistanceBetweenSamples = 5f;
    private PointCloudGesture gesture;

    // Inspector 里拖上的模板 (FingerGestures 的 .asset): Resources/PointCloudTemplates.txt, 一行一个: 名字, 再是一笔的点 x,y
    void Awake()
    {
        // Only when the Inspector list is empty does this stub fill Templates from a text
        // resource, one template per line. FingerGestures itself takes its templates only as
        // assets placed in that list.
        if (Templates.Count > 0) return;
        foreach (string line in ((TextAsset)Resources.Load("PointCloudTemplates")).text.Split('\n'))
        {
            string[] parts = line.Trim().Split(' ');
            if (parts[0] == "" || parts[0].StartsWith("#")) continue;
            PointCloudGestureTemplate template = new PointCloudGestureTemplate();
            for (int i = 1; i < parts.Length; i++)
            {
                string[] xy = parts[i].Split(',');
                template.lstPoints.Add(new Point(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture))));
            }
            Templates.Add(template);
        }
    }

    void Update()
    {
        bool bDown = Input.touchCount > 0 || Input.GetMouseButton(0);
        Vector2 pos = Input.touchCount > 0 ? Input.touches[0].position : (Vector2)Input.mousePosition;
        if (bDown)
        {
            if (gesture == null) gesture = new PointCloudGesture();
            int last = gesture.RawPoints.Count - 1;
            if (last < 0 || Vector2.Distance(gesture.RawPoints[last].Position, pos) >= fMinDistanceBetweenSamples)
            {
                gesture.RawPoints.Add(new Point(pos));
                gesture.State = GestureRecognitionState.InProgress;
                if (OnGesture != null) OnGesture(gesture);
            }
        }
        else if (gesture != null)
        {
            PointCloudGesture done = gesture;
            gesture = null;
            Recognize(done);
            if (OnGesture != null) OnGesture(done);
        }
    }

    void Recognize(PointCloudGesture g)
    {
        g.State = GestureRecognitionState.Failed;
        if (g.RawPoints.Count < 2) return;
        List<Vector2> cloud = Normalize(g.RawPoints);
        float fBest = fMaxMatchDistance * (1f - fMinMatchScore);
        foreach (PointCloudGestureTemplate template in Templates)
        {
            float d = GreedyCloudMatch(cloud, Normalize(template.lstPoints));
            if (d < fBest)
            {
                fBest = d;
                g.RecognizedTemplate = template;
                g.State = GestureRecognitionState.Recognized;
            }
        }
    }

    // resample to iSamples points along the stroke, scale to the unit box, move the centroid to the origin
    static List<Vector2> Normalize(List<Point> points)
    {
        List<Vector2> src = points.ConvertAll(p => p.Position);
        float fLength = 0f;
        for (int i = 1; i < src.Count; i++) fLength += Vector2.Distance(src[i - 1], src[i]);
        float fStep = fLength / (iSamples - 1), fD = 0f;
        List<Vector2> result = new List<Vector2>();
        result.Add(src[0]);
        for (int i = 1; i < src.Count && result.Count < iSamples; i++)
        {
            float d = Vector2.Distance(src[i - 1], src[i]);
            if (fD + d >= fStep && d > 0f)
            {
                Vector2 q = src[i - 1] + (src[i] - src[i - 1]) * ((fStep - fD) / d);
                result.Add(q);
                src.Insert(i, q);
                fD = 0f;
            }
            else fD += d;
        }
        while (result.Count < iSamples) result.Add(src[src.Count - 1]);

        Vector2 min = result[0], max = result[0], centroid = Vector2.zero;
        foreach (Vector2 p in result)
        {
            min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
            max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
        }
        float fSize = Mathf.Max(max.x - min.x, max.y - min.y);
        if (fSize <= 0f) fSize = 1f;
        for (int i = 0; i < result.Count; i++)
        {
            result[i] = (result[i] - min) / fSize;
            centroid += result[i] / iSamples;
        }
        for (int i = 0; i < result.Count; i++) result[i] -= centroid;
        return result;
    }

    static float GreedyCloudMatch(List<Vector2> points, List<Vector2> template)
    {
        int step = (int)Mathf.Floor(Mathf.Pow(iSamples, 0.5f));
        float fMin = float.MaxValue;
        for (int i = 0; i < iSamples; i += step)
        {
            fMin = Mathf.Min(fMin, Mathf.Min(CloudDistance(points, template, i), CloudDistance(template, points, i)));
        }
        return fMin;
    }

    static float CloudDistance(List<Vector2> points, List<Vector2> template, int start)
    {
        bool[] matched = new bool[iSamples];
        float fSum = 0f;
        int i = start;
        do
        {
            int index = -1;
            float fMin = float.MaxValue;
            for (int j = 0; j < iSamples; j++)
            {
                if (matched[j]) continue;
                float d = Vector2.Distance(points[i], template[j]);
                if (d < fMin) { fMin = d; index = j; }
            }
            matched[index] = true;
            fSum += (1f - (float)((i - start + iSamples) % iSamples) / iSamples) * fMin;
            i = (i + 1) % iSamples;
        } while (i != start);
        return fSum;
    }
}
