/*
 * Start sets GodBLL.isLogoAction to true and then destroys the logo object at once.
 */
using UnityEngine;
using System.Collections;
// ReSharper disable InconsistentNaming

public class LogoBLL : MonoBehaviour {
    public TweenAlpha tweenAlpha;
    public float fShowTime = 3;
    public float fTweenDelayTime = 2;

	// Use this for initialization
	void Start () {
        SetMainMenuActBool();
	}

    //动画在3秒切换过渡到mainMenu
    IEnumerator StartTween()
    {
        // With the defaults of 3 and 2, the fade waits 2 s and then lasts 1 s.
        tweenAlpha.duration = fShowTime - fTweenDelayTime;
        yield return new WaitForSeconds(fTweenDelayTime);
        tweenAlpha.enabled = true;
    }
    
    void DestroySelf()
    {
        DestroyImmediate(gameObject);
    }
    
    /// <summary>
    /// 设置LogoAct
    /// 如果为True表示在会在第一次跳转倒主界面的时候也进行跳转，如果不想执行第一次跳转，设置完后应该设置回false
    /// </summary>
    public void SetMainMenuActBool()
    {
        GodBLL.isLogoAction = true;
        DestroySelf();
    }
}
