/*
 * Lets an animation event stop its own Animator; anim must be assigned or HideMyself throws.
 */
using UnityEngine;

public class EffectAnim3_Star : MonoBehaviour
{
    public Animator anim;
    /// <summary>
    /// 目标对象的EffectAnim2
    /// </summary>
    public GameObject targetObj;

    public void HideMyself()
    {
        anim.enabled = false;
    }
}
