/*
 * Toggles the menu's Role3D holder and the leave-sign object, and forwards animation requests to
 * Role3D. ReShowCharacter reactivates the holder and reloads the current form's model.
 */
using UnityEngine;

/// <summary>
/// 主界面的3D斗士：切换界面时隐藏、重新显示、待机或展示动作
/// </summary>
public class SelectHeroRoot : MonoBehaviour
{
    public Role3D role3D;
    /// <summary>
    /// 任务界面显示的请假牌
    /// </summary>
    public GameObject objQingjia;

    public void ShowNoCharacter()
    {
        // Also hides the sign, so neither object shows until ReShowCharacter or ShowQingjia turns
        // one back on.
        role3D.gameObject.SetActive(false);
        objQingjia.SetActive(false);
    }

    public void ReShowCharacter()
    {
        role3D.gameObject.SetActive(true);
        role3D.ShowCharacter();
    }

    public void ShowQingjia()
    {
        objQingjia.SetActive(true);
    }

    public void ChangeRoleAction()
    {
        role3D.ChangeRoleAction();
    }

    /// <summary>
    /// 第iRole个斗士回到待机
    /// </summary>
    public void SetActionIdle(int iRole)
    {
        // Takes the first Animator found anywhere under role3D, including inside the loaded model,
        // and sets it to idle.
        Animator animator = role3D.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.SetInteger("iAnimatorState", (int)Enum_PlayerAnimatorState.idle);
        }
    }
}
