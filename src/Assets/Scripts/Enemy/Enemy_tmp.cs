/*
 * An enemy that, once hit, either flies off or falls and slides before vanishing. Two flags drive
 * the motion in Update each frame. FlyOut, LeftFlyOut and RightFlyOut set bFly, and LieDown sets
 * bLieDown; each does nothing if either state is already active. Flying lasts until
 * fDisappearTime, then a death effect spawns and the node returns to its buffer once. Lying
 * decelerates and returns the node after fDisappearTime plus fEffectContinuous.
 */
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

public class Enemy_tmp : EnemyAction
{

    /// <summary>
    /// A single timer serves both the fly state and the lie state.
    /// </summary>
    private float fFlyTime = 0.0f;                                              // 忍者的飞行时间
    public Vector3 moveDirect = new Vector3(0, 0, 0);                           // 忍者的飞行方向。
    private Transform tmp;
    /// <summary>
    /// Set to 0 after the fly-out death effect, which also marks that effect as done.
    /// </summary>
    private float fCurSpeed;
    public float fSpeed = 90;                                                   // 忍者的飞行速度。
    public float fSlope = MathConst.PI / 4;                                     // 忍者飞行的默认角度。
    public float fDisappearTime = 0.25f;
    public float fEffectContinuous = 1.0f;

    private float fLieSpeed;
    public float fBaseLieSpeed = 10.0f;

    public override void OnAppear()
    {

    }

    public override void JumpOutEnd()
    {
        
    }

    public override void Shoot()
    {
       
    }

    public override void ShootEnd()
    {
       
    }    

	// Use this for initialization
	void Start () {
        bFly = false;
        bLieDown = false;
        fFlyTime = 0;
        fCurSpeed = fSpeed;
        if (null == enemyAnimator)
        {
            // The animator is found on the child named "shibing" if one is not already assigned.
            enemyAnimator = (Animator)this.transform.FindChild("shibing").GetComponent<Animator>();
        }
    }

    public override void Reset()
    {
        // Clears both states and the timer through Start, then sets the animation parameter to 0.
        this.Start();
        enemyAnimator.SetInteger("enemyAction", 0);          // 恢复站立的状态。
    }
	
	// Update is called once per frame
	void Update () {
        // 飞行特效。
        if (bFly)
        {
            if (bLieDown)
            {
                Debug.Log("我的天啊");
            }
            // 开始速度。
            transform.Translate(moveDirect * Time.smoothDeltaTime * fCurSpeed);
            fFlyTime += Time.smoothDeltaTime;

            // The fCurSpeed check makes the effect and the buffer return happen only once.
            if ((fFlyTime > fDisappearTime) && (fCurSpeed > 0))
            {
                // 生成一个粒子特效。不显示在飞行的过程中。
                tmp = EffectManager.LoadEffect("EnemyDead");
                tmp.position = transform.position;
                transform.GetComponent<ItemNode>().AddToBuffer();
                this.fCurSpeed = 0;         // 阻止第二次。
            }
        }

        if (bLieDown)
        {
            if (bFly)
            {
                Debug.Log("我的天啊");
            }
            fFlyTime += Time.smoothDeltaTime;
            // Speed falls by twice fBaseLieSpeed per second, so it reaches 0 after half a second.
            // From 10 it covers about 2.5 units.
            fLieSpeed -= fBaseLieSpeed * 2 *Time.smoothDeltaTime;
            if (fLieSpeed < 0)
            {
                fLieSpeed = 0;
            }
            transform.Translate(moveDirect * Time.smoothDeltaTime * fLieSpeed);
            if(fFlyTime > (fDisappearTime + fEffectContinuous))
            {
                transform.GetComponent<ItemNode>().AddToBuffer();
            }
        }
	}

    public override void FlyOut()
    {
        if (bLieDown || bFly)
        {
            return;
        }

        // The vertical part is a random integer from 1 to 99, and x is 0, so after normalizing the
        // in-plane direction points straight up.
        bFly = true;
        moveDirect.x = 0;
        moveDirect.y = UnityEngine.Random.Range(1, 100);
        moveDirect.Normalize();
        // Scaling x and y by cos(fSlope) and setting z to sin(fSlope) keeps moveDirect at unit
        // length; with a slope of a quarter of MathConst.PI, each part is about 0.707.
        moveDirect.x *= Mathf.Cos(fSlope);
        moveDirect.y *= Mathf.Cos(fSlope);
        moveDirect.z = Mathf.Sin(fSlope);
        // 播放动画，飞出。
        enemyAnimator.SetInteger("enemyAction", (int)Enum_EnemyAction.Fly);
    }
    public override void LeftFlyOut()
    {
        if (bLieDown || bFly)
        {
            return;
        }

        bFly = true;
        // x is a random integer from -100 to -2, so the flight leans left; the rest matches
        // FlyOut.
        moveDirect.x = UnityEngine.Random.Range(-100, -1);
        moveDirect.y = UnityEngine.Random.Range(1, 100);
        moveDirect.Normalize();
        moveDirect.x *= Mathf.Cos(fSlope);
        moveDirect.y *= Mathf.Cos(fSlope);
        moveDirect.z = Mathf.Sin(fSlope);
        // 播放动画，飞出。
        enemyAnimator.SetInteger("enemyAction", (int)Enum_EnemyAction.Fly);
    }

    public override void RightFlyOut()
    {
        if (bLieDown || bFly)
        {
            return;
        }

        bFly = true;
        // x is a random integer from 1 to 99, so the flight leans right.
        moveDirect.x = UnityEngine.Random.Range(1, 100);
        moveDirect.y = UnityEngine.Random.Range(1, 100);
        moveDirect.Normalize();
        moveDirect.x *= Mathf.Cos(fSlope);
        moveDirect.y *= Mathf.Cos(fSlope);
        moveDirect.z = Mathf.Sin(fSlope);
        // 播放动画，飞出。
        enemyAnimator.SetInteger("enemyAction", (int)Enum_EnemyAction.Fly);
    }

    public override void LieDown()
    {
        if (bLieDown || bFly)
        {
            return;
        }

        bLieDown = true;
        // Sliding goes along local forward, starting at fBaseLieSpeed.
        moveDirect = new Vector3(0, 0, 1);
        fLieSpeed = fBaseLieSpeed;
        // 播放动画，倒地。
        enemyAnimator.SetInteger("enemyAction", (int)Enum_EnemyAction.Lie);
    }
}
