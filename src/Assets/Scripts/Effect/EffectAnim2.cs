/*
 * Relays animation events. AnimationStart enables the Animator and records whether to forward the
 * data event. HideAndShowNext activates the next object and stops the Animator. SendToData sends
 * SendData to targetObj only when AnimationStart was last called with true.
 */
using UnityEngine;

public class EffectAnim2 : MonoBehaviour
{
    public GameObject objNext;
    public Animator anim;
    /// <summary>
    /// 目标对象的EffectAnim2
    /// </summary>
    public GameObject targetObj;
    /// <summary>
    /// 是否传动画的对应事件
    /// 目的有时候 动画的数据是不对称的，
    /// 所有要传输走  Menu_King_Ani_Event2.AnimationEventHide
    /// </summary>
    public bool isUseFunc = false;

    void Start()
    {
    }

    public void AnimationStart(bool b)
    {
        isUseFunc = b;
        if (anim != null)
        {
            anim.enabled = true;
        }
    }


    public void HideAndShowNext()
    {
        if (objNext != null)
        {
            objNext.SetActive(true);
        }
        if (anim != null)
        {
            anim.enabled = false;
        }
    }

    public void SendToData()
    {
        if (isUseFunc)
        {
            targetObj.SendMessage("SendData");
        }
    }
}
