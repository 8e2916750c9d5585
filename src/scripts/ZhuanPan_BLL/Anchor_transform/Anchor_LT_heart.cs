/*
 * Turns a heart count into a row of heart objects and shows or hides the AnchorLT2 anchor it
 * belongs to. It shares alt2.numMax as the switch point to the numeric display.
 */
using UnityEngine;
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;


public class Anchor_LT_heart : MonoBehaviour {
    public GameObject[] obj;

    public AnchorLT2 alt2;
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// A count of 0 hides the anchor and any other count shows it. Above alt2.numMax only obj[0]
	/// stays on, since the numeric sprite carries the count. Otherwise the first num objects are
	/// on, so 2 turns on obj[0] and obj[1].
	/// </summary>
	public void ChangeNum(int num){//扩展到可变范围
        if(num == 0)
        {
            alt2.HideHeart(false);
        }
        else
        {
            alt2.HideHeart(true);
        }
        if(num > alt2.numMax)
        {
            for (int i=0;i<obj.Length;i++)
            {
                if(i == 0)
                {
                     obj[i].SetActive(true);
                }
                else
                {
                     obj[i].SetActive(false);
                }
            }
           
        }
        else
        {
            for (int i=0;i<obj.Length;i++)
            {
                if(i<num)
                {
                    obj[i].SetActive(true);
                }
                else
                {
                     obj[i].SetActive(false);
                }
            }
        }
		
	}

}
