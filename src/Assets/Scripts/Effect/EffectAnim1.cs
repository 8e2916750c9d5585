/*
 * Handles the end of an animation: hides obj, tints its UISprite black and disables this object's
 * Animator, doing nothing when obj is unset.
 */
using UnityEngine;

public class EffectAnim1 : MonoBehaviour
{
    public GameObject obj;

    // Use this for initialization
	void Start ()
    {
	
	}


    /// <summary>
    /// 动画总播放完事件
    /// </summary>
    public void HideObj()
    {
        if (obj != null)
        {
            obj.SetActive(false);
            obj.GetComponent<UISprite>().color = Color.black;
            this.transform.GetComponent<Animator>().enabled = false;
        }
    }
}
