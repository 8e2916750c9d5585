// Stand-in for iTween (Bob Berkebile, pixelplacement.com): MoveTo, RotateTo, RotateBy, ScaleTo, ScaleBy, Hash, Defaults.
// Each tween is an iTween component added to the target; its Update advances by Time.deltaTime with the ease and loop asked for,
// and sends onstart/onupdate/oncomplete (to their target, with their params) as iTween does.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each tween call adds an iTween component that copies the arguments with lower-cased keys; its
/// Update counts down the delay, reads the start and end values at start, and then applies the
/// eased value every frame until it finishes or loops.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutExpo, easeInOutExpo, easeOutBounce, linear }
    public enum LoopType { none, loop }

    public static class Defaults
    {
        public static bool isLocal = false;
    }

    private Hashtable args;
    private string strMethod;       // moveto, rotateto, rotateby, scaleto, scaleby
    private bool bLocal, bStarted, bIgnoreTimeScale;
    private float fDelay, fTime, fRunning;
    private EaseType easeType;
    private LoopType loopType;
    private Vector3 v3From, v3To;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // With an odd number of arguments the last one is silently dropped, whereas iTween logs an
        // error and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "moveto"); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotateto"); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotateby"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scaleto"); }
    public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, "scaleby"); }

    static void Launch(GameObject target, Hashtable args, string method)
    {
        // iTween unifies the keys' case ("easeType" == "easetype")
        Hashtable clean = new Hashtable();
        foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLower()] = e.Value;
        iTween tween = target.AddComponent<iTween>();
        tween.args = clean;
        tween.strMethod = method;
        tween.bLocal = clean.Contains("islocal") ? (bool)clean["islocal"] : Defaults.isLocal;
        tween.bIgnoreTimeScale = clean.Contains("ignoretimescale") && (bool)clean["ignoretimescale"];
        tween.fDelay = clean.Contains("delay") ? Convert.ToSingle(clean["delay"]) : 0f;
        tween.fTime = clean.Contains("time") ? Convert.ToSingle(clean["time"]) : 1f;
        // Only the four listed ease types and the none and loop loop types parse; any other name
        // makes Enum.Parse throw, unlike iTween, which accepts many more.
        tween.easeType = clean.Contains("easetype") ? (EaseType)Enum.Parse(typeof(EaseType), clean["easetype"].ToString()) : EaseType.easeOutExpo;
        tween.loopType = clean.Contains("looptype") ? (LoopType)Enum.Parse(typeof(LoopType), clean["looptype"].ToString()) : LoopType.none;
    }

    void Update()
    {
        float dt = bIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!bStarted)
        {
            fDelay -= dt;
            if (fDelay > 0f) return;
            TweenStart();
        }
        fRunning += dt;
        float f = fTime > 0f ? Mathf.Clamp01(fRunning / fTime) : 1f;
        Apply(f >= 1f ? 1f : Ease(f));
        CallBack("onupdate");
        if (f >= 1f)
        {
            CallBack("oncomplete");
            if (loopType == LoopType.loop) fRunning = 0f;
            else Destroy(this);
        }
    }

    void TweenStart()
    {
        bStarted = true;
        // a newer tween of the same kind on the object replaces the older one
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.bStarted && other.strMethod.Substring(0, 4) == strMethod.Substring(0, 4)) Destroy(other);
        }
        Transform t = transform;
        switch (strMethod)
        {
            case "moveto":
                v3From = bLocal ? t.localPosition : t.position;
                // The destination is read only from the "position" key as a Vector3; iTween also
                // takes a Transform there, as it does for "rotation" and "scale", or separate x, y
                // and z keys, and in this stub those cases throw or are ignored.
                v3To = (Vector3)args["position"];
                break;
            case "rotateto":
                v3From = bLocal ? t.localEulerAngles : t.eulerAngles;
                Vector3 v3Rot = args.Contains("rotation") ? (Vector3)args["rotation"] : v3From;
                v3To = v3From + new Vector3(Clerp(v3From.x, v3Rot.x), Clerp(v3From.y, v3Rot.y), Clerp(v3From.z, v3Rot.z));
                break;
            case "rotateby":
                v3From = bLocal ? t.localEulerAngles : t.eulerAngles;
                v3To = v3From + (Vector3)args["amount"] * 360f;     // amount is in whole turns
                break;
            case "scaleto":
                v3From = t.localScale;
                v3To = (Vector3)args["scale"];
                break;
            case "scaleby":
                v3From = t.localScale;
                Vector3 v3Amount = (Vector3)args["amount"];
                v3To = new Vector3(v3From.x * v3Amount.x, v3From.y * v3Amount.y, v3From.z * v3Amount.z);
                break;
        }
        if (args.Contains("speed")) fTime = Vector3.Distance(v3From, v3To) / Convert.ToSingle(args["speed"]);
        CallBack("onstart");
    }

    void Apply(float f)
    {
        Vector3 v3 = v3From + (v3To - v3From) * f;
        if (strMethod == "moveto")
        {
            if (bLocal) transform.localPosition = v3; else transform.position = v3;
        }
        else if (strMethod.StartsWith("rotate"))
        {
            if (bLocal) transform.localEulerAngles = v3; else transform.eulerAngles = v3;
        }
        else transform.localScale = v3;
    }

    float Ease(float f)
    {
        switch (easeType)
        {
            case EaseType.linear:
                return f;
            case EaseType.easeOutExpo:
                return -Mathf.Pow(2f, -10f * f) + 1f;
            case EaseType.easeInOutExpo:
                f *= 2f;
                if (f < 1f) return 0.5f * Mathf.Pow(2f, 10f * (f - 1f));
                return 0.5f * (-Mathf.Pow(2f, -10f * (f - 1f)) + 2f);
            default:    // easeOutBounce
                if (f < 1f / 2.75f) return 7.5625f * f * f;
                if (f < 2f / 2.75f) { f -= 1.5f / 2.75f; return 7.5625f * f * f + 0.75f; }
                if (f < 2.5f / 2.75f) { f -= 2.25f / 2.75f; return 7.5625f * f * f + 0.9375f; }
                f -= 2.625f / 2.75f;
                return 7.5625f * f * f + 0.984375f;
        }
    }

    // the shortest turn from one angle to another
    static float Clerp(float from, float to)
    {
        return ((to - from) % 360f + 540f) % 360f - 180f;
    }

    void CallBack(string name)
    {
        if (!args.Contains(name)) return;
        GameObject target = args.Contains(name + "target") ? (GameObject)args[name + "target"] : gameObject;
        target.SendMessage((string)args[name], args[name + "params"], SendMessageOptions.DontRequireReceiver);
    }
}
