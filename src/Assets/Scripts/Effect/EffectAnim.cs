/*
 * Gives animation events and timers ways to remove, hide or notify the GameObject held in obj.
 * OnSpawned and OnDespawned track whether the object is currently in use from a pool. While it is,
 * DestroyMyself logs an error instead of destroying obj. DestroyMyself_delay waits delayTime
 * seconds and then destroys obj if it is still set.
 */
using System.Collections;
using UnityEngine;
using dradevan.Tools;

public class EffectAnim : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject obj;

    public float delayTime = 1;
    /// <summary>
    /// 是否执行回调函数
    /// </summary>
    private bool isUseFunc = false;
    private bool isLoadFromPool = false;

    void Start()
    {
    }


    //这个函数 初始化时会自动调用
    void OnSpawned()
    {
        isLoadFromPool = true;
    }



    void OnDespawned()
    {
        isLoadFromPool = false;
    }



    /// <summary>
    /// delay amount of seconds
    /// </summary>
    public void DestroyMyself_delay()
    {
        StartCoroutine(DelayTimeCall(delayTime));
    }

    private System.Collections.IEnumerator DelayTimeCall(float t)
    {
        yield return new WaitForSeconds(t);

        if (obj != null)
        {
            StopCoroutine("DelayTimeCall");
            DestroyMyself();
        }
    }

    /// <summary>
    /// 销毁自己
    /// </summary>
    public void DestroyMyself()
    {
        if (obj != null)
        {
            // A pooled object is left in place; only objects that are not from the pool are
            // destroyed.
            if (isLoadFromPool)
            {
                dradevan.Tools.Debug.LogError("Unity 4.3.4 出错.");
            }
            else
            {
                UnityEngine.GameObject.Destroy(obj);
            }
        }
    }

    /// <summary>
    /// 隐藏自己
    /// </summary>
    public void HideMyself()
    {
        if (obj != null)
        {
            obj.SetActive(false);
        }
    }

    public void CallParentFunc()
    {
        if (obj == null)
        {
            dradevan.Tools.Debug.LogError("这里必须报个错误...特效的ainm对象错误");
            return;
        }
        // SendMessage calls CallNewPosData on every component of obj, and Unity logs an error if
        // none of them has it.
        obj.SendMessage("CallNewPosData");
    }
}
