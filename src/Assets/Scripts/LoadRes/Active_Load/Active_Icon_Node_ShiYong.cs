/*
 * Shows a reward icon and its count in one of two layouts. isHeng picks which of obj_1 and obj_2
 * is visible and which number sprite gets set.
 */
using UnityEngine;
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;
using dradevan.Tools;
public class Active_Icon_Node_ShiYong : MonoBehaviour {
    public GameObject obj_1;
    public GameObject obj_2;
    public UISprite spriteIcon;
    public UISprite spriteNum_1;
    public UISprite spriteNum_2;
    // Use this for initialization
    void Start() {

    }
    public void InitIcon(bool isHeng,string iconName,int num) {
        obj_1.SetActive(isHeng);
        obj_2.SetActive(!isHeng);

        spriteIcon.spriteName = iconName;
        if (isHeng) {
            // The count is shown as a sprite named from the number: num 5 selects "5_s".
            spriteNum_1.spriteName = num + "_s";
        }
        else {
            spriteNum_2.spriteName = num + "_s";
        }
    }
}
