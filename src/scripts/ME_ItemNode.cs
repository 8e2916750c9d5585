/*
 * Holds one palette button's prefab index and shows the prefab name on its label and as its sprite
 * name; either widget may be unset.
 */
using UnityEngine;

/// <summary>
/// 游戏编辑器中，物件列表中每一个Item的代码
/// </summary>
public class ME_ItemNode : MonoBehaviour
{
    public int iIndex;
    public UILabel labelName;
    public UISprite sprite;

    void Start()
    {

    }

    public void Set(int index, string name)
    {
        iIndex = index;
        if (labelName)
        {
            labelName.text = name;
        }
        if (sprite)
        {
            sprite.spriteName = name;
        }
    }
}
