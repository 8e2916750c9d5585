/*
 * A coin dropped by an enemy waits until the player comes close, then switches to the base class's
 * flight toward the player. While it waits, each frame it checks a box-shaped pickup zone laid out
 * along the player's forward and right axes. If bDrag is set, it also keeps itself inside a
 * sideways band around the lane centre. If it keeps getting farther from the player after a grace
 * period, it returns itself to the item buffer. OnSpawned restores physics and full scale;
 * OnDespawned clears velocity and the far-check state.
 */
using UnityEngine;
using System.Collections;

public class Money_EnemyBurst : Money {
	public float fDis_CiTie_Z = 5f;			//自动吸取的最大Z轴距离
	public float fDis_CiTie_X = 8f;			//自动吸取的最大X轴距离
	/// <summary>
	/// False means the far-check timers are reset on the next waiting frame outside the pickup
	/// zone.
	/// </summary>
	bool bFarChecking = false;
	float fWaitingTimeLimit = 3f;			//等待时间限定
	float fCheckingTimeLimit = 2f;			//检查时间限定
	float fWaitingTime;						//等待时间	
	float fCheckingTime;					//检查时间
	float fDisFromRole;						//距离角色
	[HideInInspector]
		public bool bDrag = true;				//是否要拉动金币

	// Update is called once per frame
	void Update () {

        if (GameMainBLL.isPauseAllExceptHero)
            return;
		// These checks run only until ActiveMove starts the flight; after that the base Update
		// drives the coin.
		if (!bMoving)
        {
			CheckAutoCitie();
			CheckBurstDis();
		}	
		base.Update();
	}
	public override void OnSpawned(){
		if( GetComponent<CapsuleCollider>() != null )
			GetComponent<CapsuleCollider>().enabled = true;	
		if( transform.rigidbody != null )
			transform.rigidbody.useGravity = true;
		// The coin spawns at full size with the trigger at inverse scale, which matches the start
		// state that ActiveMove(fly) sets.
		transform.localScale = new Vector3(fCoinScaleMax,fCoinScaleMax,fCoinScaleMax);
		if (objTrigger != null)
			objTrigger.localScale = new Vector3(1/fCoinScaleMax,1/fCoinScaleMax,1/fCoinScaleMax);
	}
	protected override void OnDespawned ()
	{
		base.OnDespawned ();
		if( rigidbody != null ){
			rigidbody.velocity = Vector3.zero;
		}

		bFarChecking = false;
	}
	IEnumerator CounterForDestroy(){
		yield return new WaitForSeconds(5f);
	}
    //检查是否自动吸取
    void CheckAutoCitie() {
        if (PlayerManager.ins.dead)
            return;
		Vector3 posRole = PlayerManager.ins.transform.position;
		Vector3 dirToRole = transform.position - posRole;
		Vector3 dirRoleForward = PlayerManager.ins.transform.forward.normalized;
		Vector3 dirRoleRight = PlayerManager.ins.transform.right.normalized;
		// Distances are measured along the player's axes, not world axes. With the defaults the
		// zone is under 5 units ahead or behind and under 8 units to either side.
		if( Mathf.Abs(Vector3.Dot(dirToRole,dirRoleForward))<fDis_CiTie_Z
			&& Mathf.Abs(Vector3.Dot(dirToRole,dirRoleRight))<fDis_CiTie_X ) {
			//移动的途中可能会被触发，造成错误
			if( GetComponent<CapsuleCollider>() != null )
				GetComponent<CapsuleCollider>().enabled = false;
			if( transform.rigidbody != null )
				transform.rigidbody.useGravity = false;
             
            // The collider and gravity are switched off first, so the scripted flight starts
            // without them.
            ActiveMove(Enum_BurstMoneyType.fly);
		}
		else if( bFarChecking ) {
			// After the far check is armed, 3 seconds pass before distance tracking begins.
			if( fWaitingTime < fWaitingTimeLimit ){
				fWaitingTime += Time.deltaTime;
			}
			else {
				float fDisRole = dirToRole.magnitude;

				// fCheckingTime adds up only frames where the distance grew, and any other frame
				// resets it. The first tracked frame compares against 0, so it always counts. Once
				// the growth has run past 2 s without a break, the coin is added to the buffer.
				if( fDisRole > fDisFromRole ) {
					fCheckingTime += Time.deltaTime ;
					if( fCheckingTime > fCheckingTimeLimit ) {
                        transform.GetComponent<dradevan.Item.ItemNode>().AddToBuffer();
					}
				}
				else {
					fCheckingTime = 0 ;
				}
				fDisFromRole = fDisRole ;
			}
		}
		else {
            if (!PlayerManager.ins.dead) {
                // This arms the far check with fresh timers. The first waiting frame outside the
                // zone does only this.
                bFarChecking = true;
                fWaitingTime = 0;
                fCheckingTime = 0;
                fDisFromRole = 0;
            }
		}
	}
	//检查拉动的距离
	void CheckBurstDis() {
		if( bDrag ){
			Vector3 posMiddle = PlayerManager.ins.posRoleInMiddle;
			Vector3 dirToMiddle = transform.position - posMiddle;
			Vector3 dirRole = PlayerManager.ins.transform.right.normalized;
			float fDisToMiddle = Vector3.Dot( dirToMiddle , dirRole );
			// The allowed offset from the lane centre is the pickup width minus the player's
			// largest sideways move. For example, 8 - 3 = 5 when fMaxDis is 3. A coin 7 to the
			// right is moved back by 2 to +5.
			float fCanMaxDis = fDis_CiTie_X - PlayerManager.ins.moveHorizon.fMaxDis;
			if(fDisToMiddle>fCanMaxDis)
            {
				transform.position -=(fDisToMiddle - fCanMaxDis) * dirRole;
			}
			else if(fDisToMiddle < -fCanMaxDis)
            {
				// On the left side, adding fCanMaxDis leaves the excess. For example, -7 + 5 = -2,
				// and subtracting that moves the coin to -5.
				transform.position -= (fDisToMiddle + fCanMaxDis) * dirRole;
			}
		}
	}
}
