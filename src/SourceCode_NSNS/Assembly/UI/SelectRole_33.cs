/*
 * Runs the role-selection screen for roles 0 and 1. Start publishes the instance in the static
 * ins, loads the top-right coin bar and calls Init. Init reads GodBLL.roleType_NSNS, fills the
 * labels and portrait from rows 0, 1 and 2 of ConstValue.str_changeRole at that role's column, and
 * shows the 3D character. Every switch path (the change button, a horizontal drag or the arrow
 * handlers) writes the new index back to GodBLL.roleType_NSNS and reruns Init, so the shared role
 * type and the display stay in step.
 */
using UnityEngine;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

public class SelectRole_33 : MonoBehaviour
{

    /// <summary>
    /// Null until Start runs on an instance, and replaced by each later Start.
    /// </summary>
    public static SelectRole_33 ins = null;
    public GameObject objOtherParent;
    //顶部
    public GameObject objParent_LT;
    public GameObject objParent_RT;
    public GameObject objTop;

    public UILabel labelName;
    public UILabel labelChange;
    public UILabel labelLv;
    public UILabel labelHp;
    public UISprite spriteRole;

    /// <summary>
    /// Local copy of the role index, reloaded from GodBLL.roleType_NSNS on every Init.
    /// </summary>
    int iRole;

    // -----------------------------------------------Start里---------------

    public Role3D the3D_Root;

    void Start()
    {
        ins = this;

        LoadTop_LR();

        Init();
    }
    // ------------------------------------里---------------

    public void Init()
    {


        iRole = (int)GodBLL.roleType_NSNS;

        int iValue = 3;
        labelLv.text = iValue.ToString();


        Debug.Log("--------------iRole----读取对应的人物的数据----------iRole: " +  GodBLL.roleType_NSNS);

        labelChange.text = ConstValue.str_changeRole[0, iRole];
        labelName.text = ConstValue.str_changeRole[1, iRole];


        spriteRole.spriteName = ConstValue.str_changeRole[2, iRole];
        spriteRole.MakePixelPerfect();


        the3D_Root.ShowCharacter();
    }

    /// <summary>
    /// 载入 上部显示（右侧）
    /// </summary>
    void LoadTop_LR()
    {
        GodBLL.ins.LoadTop_LR(null, AnchorLT2.Enum_LT_TYPE.None,
            objParent_RT.transform, AnchorRT2.Enum_RT_TYPE.JinBi);
    }
    //--------以下是按钮按下的事件. -------------------------------
    /// <summary>
    /// 按下 返回按钮
    /// </summary>
    public void ClickBack()
    {
        Debug.Log("--------------ClickBack--------------ClickBack");

        //加载大厅
        Transform trans_ = ConstTools.NewPrefab(Enum_PrefabName.MainMenuRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        // The screen is destroyed only when the main menu prefab was created, so a failed load
        // leaves it in place.
        if (trans_ != null)
        {
            GameObject.DestroyImmediate(transform.parent.gameObject);
        }
    }

    /// <summary>
    /// 点击 升级按钮
    /// </summary>
    public void ClickLevelUp()
    {
        Debug.Log("--------------ClickLevelUp--------------");
    }

    /// <summary>
    /// 按下 一键全满按钮
    /// </summary>
    public void ClickOneKeyFull()
    {
        Debug.Log("--------------ClickOneKeyFull--------------");
    }


    /// <summary>
    /// 按下 载入 花装饰面板
    /// </summary>
    public void ClickHuaZhuangJian()
    {
        Debug.Log("--------------ClickHuaZhuangJian--------------");

        //加载
        Transform trans_ = ConstTools.NewPrefab(Enum_PrefabName.HuaZhuangJianRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (trans_ != null)
        {
            // The parent is registered with Footprint_CS and then only deactivated, not destroyed,
            // while the new panel is open.
            Footprint_CS.isOpenFoot = true; //设置 脚印管理器 脚印对象的属性为 打开的
            Footprint_CS.PressIn(transform.parent.gameObject);

            transform.parent.gameObject.SetActive(false);
        }


    }


    //人物切换按钮 用
    public void ClickChangeRole()
    {
        //人物显示切换的 ！
        iRole += 1;
        // Toggles between 0 and 1. From 0 the sum is 1, which is not above 1, so the result is 1;
        // from 1 the sum is 2, so the result is 0.
        iRole = iRole > 1 ? 0 : 1;

        Debug.Log("--------------ClickChangeRole----这里切换----------" + iRole);
        GodBLL.roleType_NSNS = (RoleData.NSNS_RoleType)iRole;


        Init();
    }

    // ---------------------------------------------------------------------
    bool isLeft;
    /// <summary>
    /// These flags record which horizontal directions were seen during a press. OnPress acts on
    /// them at release and then clears them.
    /// </summary>
    bool isRight;
    private void OnDrag(Vector2 v2)
    {
        if (v2.x < 0)
        {
            isLeft = true;
        }

        if (v2.x > 0)
        {
            isRight = true;
        }
    }


    private void OnPress(bool isPressed)
    {
        // A leftward drag steps back through ClickRightArrow, and a rightward drag steps forward
        // through ClickLeftArrow. If both directions occurred in one press, the leftward one wins.
        if (isLeft)
        {
            if (isPressed)
            {

            }
            else
            {
                ClickRightArrow();

                //清空
                isLeft = false;
                isRight = false;
            }

        }
        else if (isRight)
        {
            if (isPressed)
            {

            }
            else
            {
                ClickLeftArrow();

                 //清空
                isLeft = false;
                isRight = false;
            }
        }

    }

    private void ClickRightArrow()
    {

        iRole -= 1;
        // Wraps below zero to the last role, so 0 becomes 1.
        if (iRole < 0)
        {
            iRole = 1;

        }


        Debug.Log("--------------ClickRightArrow----这里切换----------" + iRole);
        GodBLL.roleType_NSNS = (RoleData.NSNS_RoleType)iRole;
        Init();


    }

    private void ClickLeftArrow()
    {

        iRole += 1;
        // Wraps past the last role back to 0, so 1 becomes 0.
        if (iRole >= 2)
        {
            iRole = 0;
        }

        Debug.Log("--------------ClickLeftArrow----这里切换----------" + iRole);
        GodBLL.roleType_NSNS = (RoleData.NSNS_RoleType)iRole;
        Init();
    }



}
