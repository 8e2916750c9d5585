/*
 * Wraps iTween so that inspector fields can start a move, a rotation and a scale on this
 * GameObject, each turned on by its own flag. Run is called from Start when isAutoRun is set, or
 * it can be called by other code. iTween signals completion by calling MoveOverEvent,
 * RotateOverEvent or ScaleOverEvent by name on this object. Each of these runs its matching
 * delegate once and then clears it.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("BTB/iTweenTools")]
public class iTweenTools : MonoBehaviour
{
    public  bool isAutoRun = false;
    public bool isMove = false;
    public iTween.EaseType moveType = iTween.EaseType.linear;
    public float fMoveTime = 1.0f;
    public bool isLocal = true;
    public Vector3 v3Move = new Vector3();
    public delegate void MoveOver(Transform trans);
    /// <summary>
    /// Receives this transform when the move ends. It must be assigned again before each Run to get
    /// another call.
    /// </summary>
    public MoveOver OnMoveOver = null;


    public bool isRotateBy = false;
    public iTween.EaseType rotateType = iTween.EaseType.linear;
    public float fRotateTime = 1.0f;
    public Vector3 v3Roate = new Vector3();
    /// <summary>
    /// With a looping type, the rotation keeps repeating after RotateOverEvent has cleared its
    /// delegate.
    /// </summary>
    public iTween.LoopType  rotateLoopType  = iTween.LoopType.loop;
    public delegate void RotateOver();
    public RotateOver OnRotateOver = null;

    public bool isScale = false;
    public iTween.EaseType scaleType = iTween.EaseType.linear;
    public float fScaleTime = 1.0f;
    public Vector3 v3Scale = new Vector3();
    public delegate void ScaleOver();
    public ScaleOver OnScaleOver = null;

    private bool isRotate = false;
    /// <summary>
    /// This table is static, so every instance shares the same one.
    /// </summary>
    private static Hashtable hashtable = new Hashtable();
    void Start() {

        if (isAutoRun)
        {
            Run();
        }
    }

    public void Run() {
        iJsq++;
        if (isRotate)
        {
            isRotate = false;
            // For this call, this branch takes the place of the move, rotate and scale tweens.
            iTween.RotateTo(this.gameObject, hashtable);
        }
        else
        {
            if (isMove)
            {
                // No oncompletetarget is given, so iTween sends the completion message to this
                // same GameObject. The handler names must therefore match the methods below.
                iTween.MoveTo(this.gameObject,iTween.Hash(new object[]{
						"position",v3Move,
                        "islocal",isLocal,
						"easeType",moveType,
						"time",fMoveTime,
                        "oncomplete", "MoveOverEvent"
		        }));
            }
            if (isRotateBy)
            {
                // RotateBy adds v3Roate on top of the current rotation, and ignoretimescale keeps
                // it running whatever Time.timeScale is.
                iTween.RotateBy(this.gameObject, iTween.Hash(new object[]{
                     "amount",    v3Roate,
                     "delay",       0,
                     "easeType",rotateType,
                     "time",            fRotateTime,
                     "looptype",     rotateLoopType,
                     "oncomplete",   "RotateOverEvent",
                     "ignoretimescale",true,
                    }));
            }

            if (isScale) {
                iTween.ScaleTo(this.gameObject, iTween.Hash(new object[]{
                            "scale",       v3Scale,
                            "islocal",       true,
                            "delay",        0,
                            "easeType",scaleType,
                            "time",               fScaleTime,
                             "oncomplete",  "ScaleOverEvent",
                    }));
            }
        

        }
    
    }
    void MoveOverEvent() {
    
        if (OnMoveOver != null)
        {
            OnMoveOver(this.transform);
            // The delegate is cleared after the call, so one assignment gives exactly one
            // callback.
            OnMoveOver = null;
        }
    }

    void RotateOverEvent() {
        
        if (OnRotateOver != null)
        {
            OnRotateOver();
            OnRotateOver = null;
        }
    }

    void ScaleOverEvent() {
        if (OnScaleOver != null) {
            OnScaleOver();
            OnScaleOver = null;
        }
    }


    private float speed = 100;
    private float speedMin = 50;
    public void BeginRote() {
        speed = 300;
        NextRotate1();
    }
    /// <summary>
    /// iJsq goes up by one on each Run call.
    /// </summary>
    private int iJsq = 0;
    private int iJsqOver1 = 20;
    private int iJsqOver2 = 40;
    public int iJsqOver3 = 60;
    private void NextRotate1() {

    }

    private void NextRotate2() {

    }

    public void EndRotate() { 
    }

}
