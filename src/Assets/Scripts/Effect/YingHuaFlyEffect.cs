/*
 * Clears arrowSparks particles on each disable; the first disable only cancels the check, and
 * later ones also return a running effect to its pool.
 */
using UnityEngine ;
using PathologicalGames ;
using dradevan.Tools ;

public class YingHuaFlyEffect : EffectParent 
{
	private bool bFirstOnDisable = true ;

	void OnDisable()
	{
		transform.FindChild("arrowSparks").GetComponent<ParticleSystem>().Clear();

		if(bFirstOnDisable)
        {
            base.OnDisable() ;
            bFirstOnDisable = false ;
            return ;
		}
        if (isStartInvoke)
        {
        	CancelMyInvoke();
			ObjectManager.Destroy(poolName.ToString(), transform, false );
        }
	}
}
