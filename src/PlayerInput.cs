/*
 * Turns touch, left-mouse-button and arrow-key input into four-way swipe commands that are queued
 * on PlayerManager. The touch and mouse paths store a gesture's start point and time in a shared
 * Swipe object. Once the gesture has moved for long enough or has ended, AnalyzeSwipe classifies
 * the displacement against a pixel dead zone, and HandleSwipe queues the matching command.
 * MouseTouch builds touch-like phases from mouse button 0, so UpdateMousePhase must run before
 * HandleControls_mouse in a frame. Start must run before anything else, since it creates the
 * helpers and copies both thresholds from PlayerManager.
 */
using UnityEngine;
using dradevan;
using dradevan.Tools;
using dradevan.Item;

/// <summary>
/// Holds one gesture's screen positions and its Time.time stamps; each new gesture gets a new
/// instance.
/// </summary>
public class Swipe
{
    public Vector3 end;
    public float endTime;
    public Vector3 start;
    public float startTime;
}

public class MouseTouch
{
    /// <summary>
    /// Tracks whether button 0 is held between frames, which UpdatePhase needs because it only sees
    /// button-down and button-up edges.
    /// </summary>
    private bool bDowning;

    public Vector2    vecBegan;
    public Vector2    vecNow;
    public MouseTouchPhase phase;
   

    public void Start()
    {
        bDowning = false;
        phase = MouseTouchPhase.None;
    }
   
    /// <summary>
    /// Began holds until the pointer leaves vecBegan and then becomes Moved, which holds until
    /// release; Ended lasts one call and the next call gives None. Example: press at (100,200)
    /// gives Began, still at (100,200) stays Began, at (105,200) becomes Moved.
    /// </summary>
    public void UpdatePhase()
    {
        if (bDowning)
        {
            vecNow = Input.mousePosition;

            if (Input.GetMouseButtonUp(0))
            {
                phase = MouseTouchPhase.Ended;
                bDowning = false;
            }
            else
            {
                // Only Began can turn into Moved, so a drag stays Moved even if the pointer
                // returns to where it started.
                if (phase == MouseTouchPhase.Began && vecNow != vecBegan)
                {
                    phase = MouseTouchPhase.Moved;
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                phase               = MouseTouchPhase.Began;
                // Setting both positions gives later frames a baseline to compare vecNow against.
                vecBegan = vecNow   = Input.mousePosition;

                bDowning = true;
            }
            else
            {
                phase = MouseTouchPhase.None;
            }     
        }
    }
}

public class PlayerInput
{
    /// <summary>
    /// Dead zone in pixels, applied separately to each axis.
    /// </summary>
    private int     iPixel_Click;
    /// <summary>
    /// Seconds a Moved gesture must last before it is classified; Ended gestures are classified at
    /// once.
    /// </summary>
    private float   fTime_MinMove;
    private Swipe   m_swipe;
    private SwipeDir   m_eSwipeDir;

    private MouseTouch  m_MouseTouch;

    /// <summary>
    /// Checked in Update and again in HandleSwipe, which also covers the mouse path.
    /// </summary>
    public bool bAllowInput = true;

    public void Start()
    {
        m_MouseTouch = new MouseTouch();
        m_MouseTouch.Start();

        m_swipe = new Swipe();

        iPixel_Click = PlayerManager.ins.iPixel_Click;
        fTime_MinMove = PlayerManager.ins.fTime_MinMove;
    }

    public void SetPlayerInput(bool enable)
    {
        bAllowInput = enable;
        // Resetting MouseTouch drops any press in progress: a button still held needs a fresh
        // press to give Began again.
        m_MouseTouch.Start();
    }

    public void Update()
    {
        if (!bAllowInput)
        {
            return;
        }

        // Touch is handled before the arrow keys, so a swipe and a key press in the same frame
        // queue two commands, the touch one first.
        HandleControls_touch();      
        if (Input.GetKeyDown(KeyCode.LeftArrow)) HandleSwipe(SwipeDir.Left);
        if (Input.GetKeyDown(KeyCode.RightArrow)) HandleSwipe(SwipeDir.Right);
        if (Input.GetKeyDown(KeyCode.UpArrow)) HandleSwipe(SwipeDir.Up);
        if (Input.GetKeyDown(KeyCode.DownArrow)) HandleSwipe(SwipeDir.Down);
    }

    private void FixedUpdate()
    {

    }

    public void HandleControls_touch()
    {
        if (Input.touchCount <= 0)
        {
            return;
        }

        // Only the first finger is read.
        Touch touch = Input.touches[0];

        if (touch.phase == TouchPhase.Began)
        {
            dradevan.Tools.Debug.Log("手指按下时间" + Time.time);
            // A new Began discards any unfinished gesture.
            m_swipe = new Swipe();
            m_swipe.start = touch.position;
            m_swipe.startTime = Time.time;
        }
        else if (m_swipe != null && ((touch.phase == TouchPhase.Moved && Time.time - m_swipe.startTime > fTime_MinMove) || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
        {
            // Reached on Moved after fTime_MinMove seconds, or on Ended or Canceled. A null
            // m_swipe means this gesture already fired, so each gesture queues at most one
            // command. Example: fTime_MinMove 0.1 and a start at 1.00s; a Moved at 1.05s is
            // skipped and one at 1.12s is analyzed.
            dradevan.Tools.Debug.Log("判定手指划动成立的时间" + Time.time);
            dradevan.Tools.Debug.Log("时间差为" + (Time.time - m_swipe.startTime));
            m_swipe.endTime = Time.time;
            m_swipe.end = touch.position;

            SwipeDir dir = AnalyzeSwipe(m_swipe);

            if (dir != SwipeDir.None)
            {
                HandleSwipe(dir);
                // Clearing the swipe blocks further commands until the next Began.
                this.m_swipe = null;
            }
        }

        // An Ended touch was already analyzed above, so a non-null swipe here stayed inside the
        // dead zone (a tap) and is dropped.
        if (touch.phase == TouchPhase.Ended && m_swipe != null)
        {
            m_swipe.endTime = Time.time;
            m_swipe.end = touch.position;

            if (AnalyzeSwipe(m_swipe) == SwipeDir.None)
            {
                m_swipe = null;
            }
        }
    }
    public void HandleControls_mouse()
    {
        // Pause and game-over are only checked when GameMainBLL.ins exists.
        if(GameMainBLL.ins != null)
        {
            if(GodBLL.isPause || GameMainBLL.ins.isGameOver)
            {
                return;
            }
        }

        if(m_MouseTouch.phase != MouseTouchPhase.None)
        {
            if(  m_MouseTouch.phase == MouseTouchPhase.Began)
            {
                m_swipe             = new Swipe();
                m_swipe.start       = m_MouseTouch.vecNow;
                m_swipe.startTime   = Time.time;
            }

            if (m_swipe != null)
            {
                // Mirrors the touch path: a time-gated Moved, or an end of the gesture, triggers
                // classification.
                if ((m_MouseTouch.phase == MouseTouchPhase.Moved  && Time.time - m_swipe.startTime > fTime_MinMove) || 
                     m_MouseTouch.phase == MouseTouchPhase.Ended  || 
                     m_MouseTouch.phase == MouseTouchPhase.Canceled)
                {
                    m_swipe.endTime = Time.time;
                    m_swipe.end     = m_MouseTouch.vecNow;

                    SwipeDir dir = AnalyzeSwipe(m_swipe);

                    if (dir != SwipeDir.None)
                    {
                        HandleSwipe(dir);
                        this.m_swipe = null;
                    }
                }
            }

            // As in the touch path, a gesture still pending at Ended stayed inside the dead zone
            // and is discarded.
            if(m_MouseTouch.phase == MouseTouchPhase.Ended && m_swipe != null)
            {
                m_swipe.endTime = Time.time;
                m_swipe.end     = m_MouseTouch.vecNow;

                if (AnalyzeSwipe(m_swipe) == SwipeDir.None)
                {
                    m_swipe = null;
                }
            }
        }
    }

    /// <summary>
    /// Returns None inside the dead-zone box; otherwise the larger axis wins and ties go vertical.
    /// Screen y grows upward. Example with iPixel_Click 20: (15,10) gives None, (30,-30) gives
    /// Down, and (-40,25) gives Left.
    /// </summary>
    private SwipeDir AnalyzeSwipe(Swipe swipe)
    {
        Vector3 vecTemp = swipe.end - swipe.start;

        SwipeDir swipeDir = SwipeDir.None;

        if (Mathf.Abs(vecTemp.x) <= iPixel_Click && Mathf.Abs(vecTemp.y) <= iPixel_Click)
        {
            return SwipeDir.None;
        }

        if (Mathf.Abs(vecTemp.y) >= Mathf.Abs(vecTemp.x))
        {
            if (vecTemp.y > 0)
            {
                swipeDir = SwipeDir.Up;
            }
            else
            {
                swipeDir = SwipeDir.Down;
            }
        }
        else
        {
            if (vecTemp.x > 0)
            {
                swipeDir = SwipeDir.Right;
            }
            else
            {
                swipeDir = SwipeDir.Left;
            }
        }
        
        return swipeDir;
    }

    /// <summary>
    /// Maps each direction to the matching PlayerManager command delegate; None matches no case and
    /// queues nothing.
    /// </summary>
    private void HandleSwipe(SwipeDir swipeDir)  
    {
        if (!bAllowInput)
        {
            return;
        }
       

        switch (swipeDir)
        {
            case SwipeDir.Left:
                PlayerManager.ins.AddCommand(new PlayerManager.CommandFunc(PlayerManager.ins.CommandLeft));
                break;
            case SwipeDir.Right:
                PlayerManager.ins.AddCommand(new PlayerManager.CommandFunc(PlayerManager.ins.CommandRight));
                break;
            case SwipeDir.Up:
                PlayerManager.ins.AddCommand(new PlayerManager.CommandFunc(PlayerManager.ins.CommandUp));
                break;
            case SwipeDir.Down:
                PlayerManager.ins.AddCommand(new PlayerManager.CommandFunc(PlayerManager.ins.CommandDown));
                break;
        }
    }

    /// <summary>
    /// Refreshes the MouseTouch phase that HandleControls_mouse then reads.
    /// </summary>
    public void UpdateMousePhase()
    {
        m_MouseTouch.UpdatePhase();
    }
    


}
