/*
 * Spawns a "Bus" item for this attack posture. It plays attack animation 3, places the bus at the
 * boss's x and z but keeps the bus's own y, matches the boss's rotation, then pushes the bus 3
 * units along its forward axis.
 */
using UnityEngine;
using dradevan.Item;

public class BusGo_Posture : BossPosture 
{
	public override void DoAttack()
	{	
		BasicBoss.ins.ChangeAnimator_DoAttack(3);
	
		ItemNode tparItem = ItemManager.CreateSingleItem("Bus");
        float tarY = tparItem.transform.position.y;
        Vector3 resultPos = BasicBoss.ins.transform.position;
        resultPos.y = tarY;
        tparItem.transform.position = resultPos;
		tparItem.transform.rotation = BasicBoss.ins.transform.rotation;
        tparItem.transform.Translate(Vector3.forward * 3.0f);						
	}
	
	public override void HurtPoint()
	{
		
	}
	
	public override void AttackEnd()
	{
		
	}
	
	public override void InterruptSkill()
	{		
	}
}
