/*
 * Draws the top-left heart display. QieHuan_Heart shows a numeric sprite and objx when the count
 * is above numMax, then passes the count to Anchor_LT_heart. Anchor_LT_heart toggles the single
 * heart objects and can hide this anchor through HideHeart. DrawHeart either reads the count from
 * PlayerManager.ins.iHeart or takes it from the caller. Start hides label_num and shows obj1 for
 * both listed states.
 */
using UnityEngine;
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

public class AnchorLT2 : MonoBehaviour {
    public enum Enum_LT_TYPE {//
        None,
        Heart,

    }

    public GameObject objAnchorLT2;

    public AnchorLT2 anchorLT2;
    public Enum_LT_TYPE stateScript;

    public UILabel label_num;
    public GameObject obj1;

    public Anchor_LT_heart anchor_heart;
    //==================不同的注入类型


    //数值如果超过 1-9 就显示 一个额外的数字
    public int numMax = 3;
    Enum_ItemID itemType_Hp = Enum_ItemID.HPItem;

    public NumToSprite_CS numToSprite_CS;
    public GameObject objx;


    // Use this for initialization
    void Start() {
        label_num.gameObject.SetActive(false);
        switch (stateScript) {
            default:
                break;
            case Enum_LT_TYPE.None:
                obj1.SetActive(true);
                break;
            case Enum_LT_TYPE.Heart:
                obj1.SetActive(true);
                break;

        }
    }


    /// <summary>
    /// Nothing happens without PlayerManager.ins, or when num is 0 or less. In that case the hearts
    /// are left as they were. With numMax 3, num 5 shows sprite "5" with objx, while num 2 hides
    /// both and leaves two hearts to Anchor_LT_heart.
    /// </summary>
    void QieHuan_Heart(int num) {
        if(PlayerManager.ins  != null)
        {
                    objx.SetActive(false);
                    if(num>0)
                    {
                                    if(num > numMax)
                                                    {

                                    numToSprite_CS.gameObject.SetActive(true);
                                    objx.SetActive(true);
                                    numToSprite_CS.SetNum_NormalOrder(num,NumToSprite_CS.Enum_NumNameType._s);
                                     
                                                    }
                                    else
                                                    {
                                                objx.SetActive(false);
                                        numToSprite_CS.gameObject.SetActive(false);
                                                    }
                            anchor_heart.ChangeNum(num);
                    }
        }
        
    }

    public void DrawLevel() {

    }
    public void DrawHeart() {
        // Both GodBLL.roleData and PlayerManager.ins must exist. iHeart is cast to int before
        // drawing.
        if (GodBLL.roleData != null && PlayerManager.ins!=null ) { //human
            QieHuan_Heart((int)PlayerManager.ins.iHeart);
        }
    }
    public void DrawHeart(int curr) {
                QieHuan_Heart(curr);
    }
    /// <summary>
    /// The argument is the active state: false hides the whole anchor.
    /// </summary>
    public void HideHeart(bool b) {
        objAnchorLT2.SetActive(b);
    }

    public void DrawChengJiu() {
    }


    public void ClickAdd() {//点击左上的 加号

        // Only reads and logs the HP item count. No heart is added.
        int curr = GodBLL.publicData.GetItemNum(itemType_Hp);
        Debug.Log("点击左上的 加号   加血   curr = " + curr);




    }
    /// <summary>
    /// 界面上右边 一样的函数
    /// </summary>
    public void DrawHeart_DaoJu() {
    }
    /// <summary>
    /// Adds the hp.
    /// </summary>
    void AddHp() {
        // Requires PlayerManager.ins. The heart count is raised by one before being redrawn.
        InitFlash();
        PlayerManager.ins.iHeart++;
        DrawHeart(PlayerManager.ins.iHeart);
        DrawHeart_DaoJu();
    }

    void InitFlash() {
    }
}
