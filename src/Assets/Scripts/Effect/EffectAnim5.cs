/*
 * Destroys its own GameObject delayDel seconds after Init is called; nothing is removed if Init is
 * never called.
 */
using UnityEngine;
using System.Collections;

public class EffectAnim5 : MonoBehaviour
{
    public float delayDel = 1.5f;
    // Use this for initialization
    void Start()
    {

    }

    public void Init()
    {
        StartCoroutine(DelayDelMyself(delayDel));
    }
    private System.Collections.IEnumerator DelayDelMyself(float delayDel)
    {
        yield return new WaitForSeconds(delayDel);
        if (this.gameObject)
        {
            DestroyImmediate(this.gameObject);
        }
    }
}
