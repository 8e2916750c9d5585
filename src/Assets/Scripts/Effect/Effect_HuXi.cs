/*
 * Shows one object per level: for a level from 1 to 5 it activates obj[level-1] (level 3 activates
 * obj[2]) and hides the rest. Out-of-range levels log an error and change nothing.
 */
using UnityEngine;

public class Effect_HuXi : MonoBehaviour
{

    public GameObject[] obj;

    // Use this for initialization
    void Start()
    {

    }

    public void Init_HuXi(int level)
    {
        if (level < 1 || level > 5)
        {
            dradevan.Tools.Debug.LogError("等级错误....OZ");
            return;
        }

        for (int i = 0; i < obj.Length; i++)
        {
            if (i == level - 1)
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
