using UnityEngine;
using System.Collections;

public class EffectAnim4 : MonoBehaviour
{
    /// <summary>
    /// 对象是否执行销毁
    /// </summary>
    public bool isRunDestroy;
    /// <summary>
    /// 目标对象物体，
    /// 会被销毁。
    /// 任何type
    /// </summary>
    public GameObject targetObj;
    /// <summary>
    /// 延迟销毁时间
    /// </summary>
    public float delayDestroyTime = 0.0f;

    /// <summary>
    /// Destruction is scheduled only once, at Start. Setting isRunDestroy later has no effect.
    /// </summary>
    void Start()
    {
        if (isRunDestroy)
        {
            StartCoroutine(RunDestroy());
        }
    }

    /// <summary>
    /// 销毁
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator RunDestroy()
    {
        yield return new WaitForSeconds(delayDestroyTime);
        DestroyMyself();
        StopCoroutine("RunDestroy");
    }

    /// <summary>
    /// 销毁自己
    /// </summary>
    private void DestroyMyself()
    {
        // Destroys only targetObj, not this component's own object unless they are the same.
        if (targetObj != null)
        {
            GameObject.Destroy(targetObj);
        }
    }
}
