/*
 * Pooled archer enemy that shares Enemy1's spawn, jump-in, death and money logic but fights by
 * shooting IronArraw items. JumpOutEnd only switches the animator to state 4 and sets bActive;
 * Shoot spawns an arrow, and the enemy keeps the latest one in theIronArraw. The arrow's
 * OnDestroySelf callback clears that reference, and OnDespawned returns any arrow still held, so
 * an arrow is released by whichever side ends first.
 */
using UnityEngine;
using dradevan.Tools;
using dradevan.Item;

public class Enemy2 : EnemyAction
{
	/// <summary>
	/// 在地面的移动方向
	/// </summary>
    public Vector3 moveDirect = new Vector3(0,0,0);

	/// <summary>
	/// 移动速度
	/// </summary>
    public float fSpeed = 90;
    public float fSlope = Mathf.PI * 0.25f;
	public float fSlope_HStrike = Mathf.PI * 0.25f;
	public float fDisappearTime = 0.25f ;
    public float fEffectContinuous = 1.0f ;

	public Enum_PlayerCurrentRoad enemyCurrentRoad = Enum_PlayerCurrentRoad.Middle ;
	public float fBaseLieSpeed = 10.0f ;

	private float fFlyTime ;

    Transform tmp;
    private float fCurSpeed;
	private bool bJumpOut ;
	private float fLieSpeed ;
	
	void Start () 
	{
		
	}



	void OnSpawned()
	{

        bFly = false;
        bLieDown = false;

        bJumpOut = false;
        bAlreadyJumpOut = false;
		fFlyTime = 0 ;
		fCurSpeed = fSpeed ;
		bBurstMoney = false ;
		bActive = false;

		MyPos = transform.position;
		
		
		// A centred spawn picks Left or Right at random; otherwise the sign of local x decides.
		if( Mathf.Abs( transform.localPosition.x ) < 0.01 )
		{
			enemyCurrentRoad = Enum_PlayerCurrentRoad.Middle ;
			if( UnityEngine.Random.Range(0,2) == 0 )
			{
				enemyCurrentRoad = Enum_PlayerCurrentRoad.Right ;
			}
			else
			{
				enemyCurrentRoad = Enum_PlayerCurrentRoad.Left ;
			}
		}
		else if( transform.localPosition.x > 0 )
		{
			enemyCurrentRoad = Enum_PlayerCurrentRoad.Right ;
		}
		else
		{
			enemyCurrentRoad = Enum_PlayerCurrentRoad.Left ;
		}

		if( null == enemy ){ enemy = transform.FindChild("shibing").gameObject ; }
		// The model stays hidden outside editor mode until OnAppear shows it.
		if( ConstValue.isEditorModel == false )
		{
			enemy.SetActive( false );
		}
	}

	void OnDespawned()
	{
        bActive = false;

        // An arrow still in flight is returned with the enemy, and the reference is cleared for
        // the next spawn.
        if( theIronArraw != null )
        {
            theIronArraw.AddToBuffer() ;
            theIronArraw = null ;
        }
	}

    /// <summary>
    /// 解除绑定
    /// </summary>
    public void UnlinkTheIronArraw()
    {
        // Set as the arrow's OnDestroySelf callback, so a despawned enemy never buffers an arrow
        // that has already gone.
        theIronArraw = null ;
    }
	
	public override void OnAppear()
	{
        // Runs once per spawn.
        if( bAlreadyJumpOut ) { return ; }
        bAlreadyJumpOut = true ;

        enemy.SetActive( true );
		if( enemyAnimator == null ){ enemyAnimator = enemy.GetComponent<Animator>() ; }
		enemyAnimator.SetInteger("enemyAction", 3);//播放动画

		MyPos = transform.position;
		bJumpOut = true ;

		fTimeRemain = fJumpTime ;
		// Only Right slides right; Left and Middle slide left.
		if( enemyCurrentRoad == Enum_PlayerCurrentRoad.Right ){ direct_HMove = Vector3.right ; }
		else{ direct_HMove = Vector3.left ; } 
	}

	/// <summary>
	/// 跳跃高度
	/// </summary>
	public float fJumpDis = 6.0f;
	
	/// <summary>
	/// 跳跃时间
	/// </summary>
    public float fJumpTime = 0.5f;

	public override void JumpOutEnd()
	{
		// 跳跃结束，转起来！拿起你的武器
        //第四动画循环
        enemyAnimator.SetInteger("enemyAction", 4);
		bActive = true ;
	}

	public override void Reset()
	{
		Start();
	}
    float fTimeRemain;
    Vector3 MyPos;
    Vector3 direct_HMove;
    
	// Update is called once per frame
	void Update () 
	{
		if( bJumpOut )
		{
			fTimeRemain -= Time.deltaTime;
			// The offset from the appearing spot shrinks linearly from fJumpDis to 0 over
			// fJumpTime: 6 units at the start, 3 when 0.25 s of 0.5 s remain.
			transform.position = MyPos;
			if( fTimeRemain > 0 )
			{
				transform.Translate( direct_HMove * fJumpDis * fTimeRemain/fJumpTime);
			}
			else
			{
				bJumpOut = false;
			}
			return;
		}
		if (bFly)
		{
			if(bLieDown)
            {
                dradevan.Tools.Debug.Log("我的天啊");
            }

			transform.Translate(moveDirect * Time.smoothDeltaTime * fCurSpeed);

			//throw away
			fFlyTime += Time.smoothDeltaTime;
			// The zero speed makes the death effect, money burst and buffer return happen once.
			if(fFlyTime > fDisappearTime && fCurSpeed > 0)
			{
                tmp = EffectManager.LoadEffect("EnemyDead", null);
                tmp.position = transform.position;
                BurstMoney(Enum_BurstMoneyType.fly);
                transform.GetComponent<dradevan.Item.ItemNode>().AddToBuffer();
                fCurSpeed = 0 ;
			}
		}

        //倒地特殊处理
		if (bLieDown)
		{
            if (bFly)
            {
                dradevan.Tools.Debug.Log("我的天啊");
            }

            fFlyTime += Time.smoothDeltaTime;
            // Slows at twice fBaseLieSpeed per second, so 10 reaches 0 after 0.5 s.
            fLieSpeed -= fBaseLieSpeed * 2.0f * Time.smoothDeltaTime;
            if (fLieSpeed < 0)
            {
                fLieSpeed = 0;
            }
            transform.Translate(moveDirect * Time.smoothDeltaTime * fLieSpeed);


            if (fFlyTime > fDisappearTime && !bBurstMoney)
            {
                BurstMoney(Enum_BurstMoneyType.lieDown);
                bBurstMoney = true;
            }
            // Returned to the buffer fEffectContinuous seconds after the money burst.
            if (fFlyTime > fDisappearTime + fEffectContinuous)
            {
                //通知池管理器进行销毁或缓存
                transform.GetComponent<dradevan.Item.ItemNode>().AddToBuffer();
            }
		}
	}

    bool bBurstMoney;


	public override void FlyOut()
	{
		// Once a death motion starts, later hits are ignored, so OnMyDead and the kill callback
		// run once.
		if (bLieDown || bFly) { return; }
		OnMyDead();

		bFly = true;
		//Animation control
		moveDirect.x = UnityEngine.Random.Range(-100, 100);
		moveDirect.y = UnityEngine.Random.Range(1, 100);
		moveDirect.Normalize();
		moveDirect.x *= Mathf.Cos(fSlope);
		moveDirect.y *= Mathf.Cos(fSlope);
		moveDirect.z = Mathf.Sin(fSlope);

		enemyAnimator.SetInteger("enemyAction", 2);
	}

	public override void LeftFlyOut()
	{
		if (bLieDown || bFly) { return; }
		OnMyDead();
		
		bFly = true;
		//Animation control
		moveDirect.x = UnityEngine.Random.Range(-100, -1);
		moveDirect.y = UnityEngine.Random.Range(1, 100);
		moveDirect.Normalize();
		moveDirect.x *= Mathf.Cos(fSlope_HStrike);
		moveDirect.y *= Mathf.Cos(fSlope_HStrike);
		moveDirect.z = Mathf.Sin(fSlope_HStrike);
		
		enemyAnimator.SetInteger("enemyAction", 2);
	}
	
	public override void RightFlyOut()
	{
		if (bLieDown || bFly) { return; }
		OnMyDead();
		
		bFly = true;
		//Animation control
		moveDirect.x = UnityEngine.Random.Range(1, 100);
		moveDirect.y = UnityEngine.Random.Range(1, 100);
		moveDirect.Normalize();
		moveDirect.x *= Mathf.Cos(fSlope_HStrike);
		moveDirect.y *= Mathf.Cos(fSlope_HStrike);
		moveDirect.z = Mathf.Sin(fSlope_HStrike);
		
		enemyAnimator.SetInteger("enemyAction", 2);
	}
	
	public override void LieDown()
	{
		if (bLieDown || bFly) { return; }
		OnMyDead();
		bLieDown = true;
        moveDirect = new Vector3( 0 , 0 , 1.0f );
        fLieSpeed = fBaseLieSpeed;
        //Animation control
        enemyAnimator.SetInteger("enemyAction", 1);
	}

    public override void Shoot()
    {
        // Neither a dead archer nor one that is not yet active shoots.
        if( bLieDown || bFly || !bActive ){ return ; }

		ItemNode theArraw = ItemManager.CreateSingleItem("IronArraw") ;
		// The arrow's spawned height is kept while x and z come from the enemy.
		float yValue = theArraw.transform.position.y;
        //因为一开始生成的箭的y轴等于0，
		//如果单纯的挂角色子节点则面向是不对的，所以在现在箭的位置进行y轴还原操作
		Vector3 tmp = transform.position;
        tmp.y = yValue;
		theArraw.transform.position = tmp;
		theArraw.transform.rotation = transform.rotation ;
		theArraw.isStartMove = true;
		theArraw.StartMove();
        // Only the newest arrow is held; an earlier one is no longer tracked.
        theIronArraw = theArraw ;
        //绑定毁灭前的回调
        theArraw.OnDestroySelf = UnlinkTheIronArraw;
    }

    /// <summary>
    /// 当前引用的铁箭
    /// </summary>
    private ItemNode theIronArraw ;

    public override void ShootEnd()
    {
		// A dead archer keeps its death animation instead of returning to state 0.
		if( bLieDown || bFly){ return ; }

        enemyAnimator.SetInteger("enemyAction", 0);//播放动画
    }

	private void OnMyDead()
	{
		// JudgeDaoju_OnEnemyDead runs with the 弓兵 drop source before the player's kill callback.
		JudgeDaoju_OnEnemyDead(dradevan.Item.Enum_DropFrom.弓兵);
		PlayerManager.ins.KillEnemy_Callback(transform.GetComponent<dradevan.Item.ItemNode>().enemyType);
	}
}
