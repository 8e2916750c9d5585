/*
 * On spawn, sets fDeleteDelay to 8, then runs HeroSkill's spawn setup.
 */
using UnityEngine;

public class ChaoLiuPo : HeroSkill
{
    void OnSpawned()
    {
        fDeleteDelay = 8;
        fDistanceTotal = 0;
        base.OnSpawned();
    }
}
