/*
 * A letter tag in the object-group list. SetData binds the label text and the groups under that
 * letter, then turns the tag on. Each click flips the state, shows or hides every bound group, and
 * asks the scene's SE_AddDiWuManager to rebuild its drag list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 物件组列表按首字母筛选的标签，勾上时显示这个字母下的物件组
/// </summary>
public class SE_TagKeyNode : MonoBehaviour
{
    public UILabel labelKey;
    List<SE_DiWuDragNode> listNode = new List<SE_DiWuDragNode>();
    bool isChecked = true;

    public bool checkState
    {
        get { return isChecked; }
        set
        {
            isChecked = value;
            // The setter reapplies the state to every bound object each time, even when the value
            // is unchanged.
            for (int i = 0; i < listNode.Count; i++)
            {
                listNode[i].gameObject.SetActive(isChecked);
            }
        }
    }

    public void SetData(string key, List<SE_DiWuDragNode> list)
    {
        if (labelKey)
        {
            labelKey.text = key;
        }
        listNode = list;
        checkState = true;
    }

    void OnClick()
    {
        checkState = !checkState;
        // FindObjectOfType searches the scene on every click and returns null if no active manager
        // exists.
        FindObjectOfType<SE_AddDiWuManager>().UpdateDrarList();
    }
}
