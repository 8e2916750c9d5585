/*
 * On spawn, sets fDeleteDelay to 8, resets the distance, then runs HeroSkill's spawn setup.
 */
using UnityEngine;

public class LeiGuangZhan : HeroSkill
{
    void OnSpawned()
    {
        fDeleteDelay = 8f;
        fDistanceTotal = 0;
        base.OnSpawned();
    }
}
