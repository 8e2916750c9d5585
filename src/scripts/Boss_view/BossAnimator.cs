/*
 * Writes an animation state number to the Animator's iAnimatorState integer, fetching the Animator
 * on first call.
 */
using UnityEngine;

// Boss模型上的动画控制
public class BossAnimator : MonoBehaviour
{
    private Animator animator;

    public void ChangeAnimatorState(int iState)
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        animator.SetInteger("iAnimatorState", iState);
    }
}
