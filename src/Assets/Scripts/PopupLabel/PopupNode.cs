/*
 * One floating popup entry. Set stores the type, aims the tween from the start point straight up
 * by deltaY over fDuration, and shows one of three child groups with its text and colours.
 * StartMove later activates the node and its tween, and MoveOver destroys the node at once.
 */
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;

public class PopupNode : MonoBehaviour
{
    public GameObject objLabelAndIcon;
    public GameObject objLabel;
    public UISprite spriteIcon;
    public UILabel labelIcon;
    public UILabel labelTitle;
    public UILabel labelValue;

    public TweenPosition tween;

    private PopupLabelBLL.Enum_Type type;

    public GameObject objEarnItemParent;
    public UISprite spriteItemIcon;     // 奖励物品的图标
    public UILabel labelItemName;       // 物品名称
    public UILabel labelItemNum;        // 物品数量
    public UILabel labelX;              // 乘号
    public UILabel labelGainOrCost;     // 是花费/获得

    // Use this for initialization
    void Start()
    {
    }

    public void Set(PopupLabelBLL.Enum_Type type, Vector3 start, string title, string strValue, Color colorTitle, Color colorValue, string iconName, int deltaY, float fDuration,bool isSub)
    {
        this.type = type;

        Vector3 to = start;
        // For example, start (0,0,0) with deltaY 150 tweens to (0,150,0).
        to.y += deltaY;
        tween.from = start;
        tween.to = to;
        tween.duration = fDuration;

        switch (type) {
        case PopupLabelBLL.Enum_Type.Label:
            objLabelAndIcon.SetActive(false);
            objLabel.SetActive(true);
            objEarnItemParent.SetActive(false);
            labelTitle.text = title;
            labelTitle.color = colorTitle;
            break;
        case PopupLabelBLL.Enum_Type.LabelAndIcon:
            objLabelAndIcon.SetActive(true);
            objLabel.SetActive(false);
            objEarnItemParent.SetActive(false);
            labelIcon.text = strValue;
            labelIcon.color = colorValue;
            // A null or empty icon name keeps the sprite already on the template.
            if (!string.IsNullOrEmpty(iconName)) {
                spriteIcon.spriteName = iconName;
            }
            break;
        case PopupLabelBLL.Enum_Type.EarnItem:
            objLabelAndIcon.SetActive(false);
            objLabel.SetActive(false);
            objEarnItemParent.SetActive(true);
            labelItemName.text = title;
            labelItemNum.text = strValue;
            // strValue must parse as an integer here, otherwise int.Parse throws.
            int num = int.Parse(strValue);
            // Cost entries set the 花费 prefix and a minus sign. Gains only set the sign to "x" and
            // leave labelGainOrCost as it was.
            if (isSub) {
                labelGainOrCost.text = "花费:";
                labelX.text = "-";
            } else {
                labelX.text = "x";
            }
            if (!string.IsNullOrEmpty(iconName)) {
                spriteItemIcon.spriteName = iconName;
            }
            break;
        }
    }

    public void StartMove()
    {
        // The node is activated here, so its tween runs only once the queue releases it.
        this.gameObject.SetActive(true);
        this.tween.enabled = true;
    }

    public void MoveOver()
    {
        GameObject.DestroyImmediate(this.gameObject);
    }
}
