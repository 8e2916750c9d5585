/*
 * Static shortcuts that start iTween.MoveTo with a few preset parameter sets. Each Method_* call
 * first clears and refills one shared static Hashtable through a Method_Normal* preset. It then
 * adds any start, update or completion callbacks and starts the move on obj_move. During that
 * call, iTween's global default is switched to local space. The table is shared and rebuilt on
 * each call, so it only ever describes the latest call, and the callback helpers must run after a
 * preset has cleared it.
 */
using UnityEngine;
using System.Collections;
/// <summary>
///  脚本 iTweenTool 改良版
/// </summary>
public static class iTween_Move
{
    /// <summary>
    /// Hashtable.Add throws on a key that is already present, so each callback helper can be used
    /// at most once per preset.
    /// </summary>
    public static Hashtable hashtable = new Hashtable();
    public static void Method_Normal(Vector3 v3)
    {
        // Clearing first is what lets the Add calls below succeed; without it, the keys from the
        // previous call would still be there.
        hashtable.Clear();
        // This preset is a 0.2 s move with exponential ease-in-out that starts after 0.05 s.
        hashtable.Add("easeType", iTween.EaseType.easeInOutExpo);
        hashtable.Add("time", 0.2f);
        hashtable.Add("delay", 0.05f);
        hashtable.Add("loopType", "none");
        hashtable.Add("position", v3);

    }

    public static void Method_Normal2(Vector3 v3)
    {
        hashtable.Clear();
        // Same as Method_Normal, but linear and delayed by 0.1 s.
        hashtable.Add("easeType", iTween.EaseType.linear);
        hashtable.Add("time", 0.2f);
        hashtable.Add("delay", 0.1f);
        hashtable.Add("loopType", "none");
        hashtable.Add("position", v3);
    }

    public static void Method_Normal3(Vector3 v3,float times)
    {
        hashtable.Clear();
        hashtable.Add("easeType", iTween.EaseType.linear);
        // The caller sets the duration, and there is no delay.
        hashtable.Add("time", times);
        hashtable.Add("loopType", "none");
        hashtable.Add("position", v3);
    }
    public static void Method_Normal4(Vector3 v3, float speed)
    {
        hashtable.Clear();
        hashtable.Add("easeType", iTween.EaseType.linear);
        // Speed takes the place of time, so the duration depends on the distance to v3; for
        // example, 10 units at speed 5 take about 2 s.
        hashtable.Add("speed", speed);
        hashtable.Add("loopType", "none");
        hashtable.Add("position", v3);
    }

    public static void Method_EndCall3(Vector3 v3, float times, GameObject obj_move, GameObject obj, string funtionName)
    {
        Method_Normal3(v3,times);
        EndCall(obj, funtionName);

        // The global default is set to local space only for this call and then set to false,
        // whatever value it had before.
        iTween.Defaults.isLocal = true;

        iTween.MoveTo(obj_move, hashtable);

        iTween.Defaults.isLocal = false;
    }

    public static void Method_EndCall4(Vector3 v3, float speed, GameObject obj_move, GameObject obj, string funtionName)
    {
        Method_Normal4(v3, speed);
        EndCall(obj, funtionName);

        iTween.Defaults.isLocal = true;

        iTween.MoveTo(obj_move, hashtable);

        iTween.Defaults.isLocal = false;
    }
    public static void Method_EndCall5(Vector3 v3, float speed, GameObject obj_move, GameObject obj, string funtionName,GameObject obj2)
    {
        Method_Normal4(v3, speed);
        EndCall5(obj, funtionName,obj2);

        iTween.Defaults.isLocal = true;

        iTween.MoveTo(obj_move, hashtable);

        iTween.Defaults.isLocal = false;
    }

    public static void Method_EndCall6(Vector3 v3, float speed, GameObject obj_move, GameObject obj, string funtionName, string str)
    {
        Method_Normal4(v3, speed);
        EndCall6(obj, funtionName, str);

        iTween.Defaults.isLocal = true;

        iTween.MoveTo(obj_move, hashtable);

        iTween.Defaults.isLocal = false;
    }

    /// <summary>
    /// Same as Method_EndCall4, but with no callback.
    /// </summary>
    public static void Method_Move2(Vector3 v3,float speed, GameObject obj_move)
    {
        Method_Normal4(v3, speed);

        iTween.Defaults.isLocal = true;

        iTween.MoveTo(obj_move, hashtable);

        iTween.Defaults.isLocal = false;
    }

    /// <summary>
    /// Uses the default preset with no callback.
    /// </summary>
    public static void Method_Move(Vector3 v3, GameObject obj_move)
    {
        Method_Normal(v3);

        iTween.Defaults.isLocal = true;

        iTween.MoveTo(obj_move, hashtable);

        iTween.Defaults.isLocal = false;
    }

    public static void Method_StartCall(Vector3 v3, GameObject obj_move, GameObject obj, string funtionName)
    {
        Method_Normal(v3);
        StartCall(obj, funtionName);
        
        iTween.Defaults.isLocal = true;

        iTween.MoveTo(obj_move, hashtable);

        iTween.Defaults.isLocal = false;
    }

    public static void Method_EndCall(Vector3 v3, GameObject obj_move, GameObject obj,string funtionName)
    {
        Method_Normal(v3);
        EndCall(obj, funtionName);

        iTween.Defaults.isLocal = true;

        iTween.MoveTo(obj_move, hashtable);

        iTween.Defaults.isLocal = false;
    }


    public static void Method_EndCall9(Vector3 v3, GameObject obj_move, GameObject obj, string funtionName,string str)
    {
        Method_Normal(v3);
        EndCall9(obj, funtionName,str);

        iTween.Defaults.isLocal = true;

        iTween.MoveTo(obj_move, hashtable);

        iTween.Defaults.isLocal = false;
    }
    public static void Method_EndCall2(Vector3 v3, GameObject obj_move, GameObject obj, string funtionName)
    {
        Method_Normal2(v3);
        EndCall(obj, funtionName);

        iTween.Defaults.isLocal = true;

        iTween.MoveTo(obj_move, hashtable);

        iTween.Defaults.isLocal = false;
    }

    public static void Method_StartEndCall(Vector3 v3, GameObject obj_move, GameObject obj1, GameObject obj2, string funtionName1, string funtionName2)
    {
        Method_Normal(v3);
        StartCall(obj1, funtionName1);
        // The start and end callbacks use different keys, so both fit in the table and may target
        // different objects.
        EndCall(obj2, funtionName2);

        iTween.Defaults.isLocal = true;

        iTween.MoveTo(obj_move, hashtable);

        iTween.Defaults.isLocal = false;
    }

    public static void Method_MiddleCall(Vector3 v3, GameObject obj_move, GameObject obj, string funtionName)
    {
        Method_Normal(v3);
        MiddleCall(obj, funtionName);

        iTween.Defaults.isLocal = true;

        iTween.MoveTo(obj_move, hashtable);

        iTween.Defaults.isLocal = false;
    }

    public static void MiddleCall(GameObject obj, string funtionName)
    {
        // iTween calls funtionName on obj on each update of the tween.
        hashtable.Add("onupdatetarget", obj);
        hashtable.Add("onupdate", funtionName);
    }

    public static void StartCall(GameObject obj, string funtionName)
    {
        // Called once, when the tween starts.
        hashtable.Add("onstarttarget", obj);
        hashtable.Add("onstart", funtionName);
    }

    public static void EndCall(GameObject obj, string funtionName)
    {
        hashtable.Add("oncompletetarget", obj);
        hashtable.Add("oncomplete", funtionName);
    }

    public static void EndCall9(GameObject obj, string funtionName,string str)
    {
        hashtable.Add("oncompletetarget", obj);
        hashtable.Add("oncomplete", funtionName);
        // oncompleteparams reaches funtionName on obj as its argument, here a string.
        hashtable.Add("oncompleteparams", str);
    }

    public static void EndCall5(GameObject obj, string funtionName, GameObject obj2)
    {
        hashtable.Add("oncompletetarget", obj);
        hashtable.Add("oncomplete", funtionName);
        // Here the argument passed to the completion method is a GameObject.
        hashtable.Add("oncompleteparams", obj2);
    }

    public static void EndCall6(GameObject obj, string funtionName, string str)
    {
        hashtable.Add("oncompletetarget", obj);
        hashtable.Add("oncomplete", funtionName);
        hashtable.Add("oncompleteparams", str);
    }
}
