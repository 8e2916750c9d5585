/*
 * Fades every UIWidget under this object from transparent to opaque over fTime seconds in a
 * coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 整体渐显动画：子物体上的所有UI在 fTime 秒内从透明变为不透明
/// </summary>
public class NSNSSpriteAnimation : MonoBehaviour
{
    public float fTime = 0.5f;

    /// <summary>
    /// 开始渐显(协同)
    /// </summary>
    public void Start_XieTong()
    {
        // Restarting cancels a running fade so only one coroutine sets alpha.
        StopAllCoroutines();
        StartCoroutine(XianShi());
    }

    private IEnumerator XianShi()
    {
        UIWidget[] arrWidget = GetComponentsInChildren<UIWidget>();
        for (float f = 0; f < fTime; f += Time.deltaTime)
        {
            foreach (UIWidget widget in arrWidget)
            {
                widget.alpha = f / fTime;
            }
            yield return null;
        }
        // The loop stops before f reaches fTime, and with fTime at 0 it never runs, so the final
        // alpha is forced to exactly 1.
        foreach (UIWidget widget in arrWidget)
        {
            widget.alpha = 1;
        }
    }
}
