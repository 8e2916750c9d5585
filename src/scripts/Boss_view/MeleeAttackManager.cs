/*
 * Resolves a boss melee hit by expressing the player's position along the boss's right, up and
 * forward axes. It tests that point against the attack's hurt boxes and damages the player once,
 * on the first box that contains it.
 */
using UnityEngine;

public static class MeleeAttackManager
{
	public static void DoAttack(int iMeleeID)
	{
		if(null == PlayerManager.ins || null == BasicBoss.ins)
		{
			return;
		}

		Vector3 vDistV3 = PlayerManager.ins.transform.position - BasicBoss.ins.transform.position;

		Vector3 vPlayerPosOnBossCoor;
		vPlayerPosOnBossCoor = new Vector3();
		// Dot products with the normalized axes give boss-local coordinates: a player 1 unit
		// right, 2 up and 1.5 ahead becomes (1, 2, 1.5), which lies inside the first cross-cut
		// box.
		vPlayerPosOnBossCoor.x = Vector3.Dot(vDistV3, BasicBoss.ins.transform.right.normalized);
		vPlayerPosOnBossCoor.y = Vector3.Dot(vDistV3, BasicBoss.ins.transform.up.normalized);
		vPlayerPosOnBossCoor.z = Vector3.Dot(vDistV3, BasicBoss.ins.transform.forward.normalized);

		int nMeleeAttackForce = -1;
		HurtBox[] meleeAttackBoundBoxs;
		switch((Enum_BossMeleeAttack)iMeleeID)
		{
		//横切
		case Enum_BossMeleeAttack.crossCut:
		{
			nMeleeAttackForce = 1;
			meleeAttackBoundBoxs = new HurtBox[2];
			meleeAttackBoundBoxs[0] = new HurtBox(-3.9f, 3.9f, 1.2f, 2.6f, 0f, 2f);
			meleeAttackBoundBoxs[1] = new HurtBox(-2.5f, 2.5f, 0f, 5f, 0f, 2f);
		}
			break;
		//竖切
		case Enum_BossMeleeAttack.verticalCut:
		{
			nMeleeAttackForce = 1;
			meleeAttackBoundBoxs = new HurtBox[1];
			meleeAttackBoundBoxs[0] = new HurtBox(-2.5f, 2.5f, 0f, 5f, 0f, 2f);
		}
			break;

		default:
		{
			// Unknown IDs get an empty box array, so the loop below deals no damage.
			meleeAttackBoundBoxs = new HurtBox[0];
			dradevan.Tools.Debug.LogError("触发了未知的boss近身攻击" + iMeleeID);
		}
			break;
		}

		//碰撞检测
		for(int nBoxCounter = 0; nBoxCounter < meleeAttackBoundBoxs.Length; ++nBoxCounter)
		{
			if( meleeAttackBoundBoxs[nBoxCounter].IsPtInBox(vPlayerPosOnBossCoor) )
			{
				//伤害玩家
				PlayerManager.ins.SufferMelee(nMeleeAttackForce);
				return;
			}
		}
	}

}
