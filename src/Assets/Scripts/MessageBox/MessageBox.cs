/*
 * Shows a dialog prefab in one of four button layouts and routes its button clicks to caller
 * callbacks. ShowMessageBox loads the "MessageBox" prefab from ObjectManager under the God pool
 * name, places it, runs Init for the layout and stores the callbacks and their parameter lists. It
 * returns the transform, so SetMessageBox or SetMessageBox_2 can then restyle the button words and
 * backgrounds. Sprite names are the integer values of Enum_Word_Type written as text. A click runs
 * the stored callbacks and then DestroySelf, which clears them along with the static isShow,
 * xianShi_type and spriteToLabel that all boxes share.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan;
using dradevan.Tools;

public class MessageBox : MonoBehaviour 
{
    //蓝  红 黄
    public enum Enum_Word_Type
    {
        /// <summary>
        /// None is -1, so its sprite name is "-1"; the words count up from 0, giving "0" for 确定,
        /// "1" for 取消 and so on up to "21" for 元购买.
        /// </summary>
        None = -1,
        确定,
        取消,
        返回,
        购买,
        是, 
        否,
        解锁, 
        进入,
        升级,
        升级角色,
        随机,
        一键满级,
        左键背景_1,
        右键背景_1,
        左键背景_2,
        右键背景_2,
        是_灰色,
        否_灰色,
        立即前往,
        领取_黄色,
        中键背景,
        元购买,
        /// <summary>
        /// EnumLength is 22, the number of words from 确定 on, and bounds the name search in
        /// GetSpriteName.
        /// </summary>
        EnumLength,
    }

    #region 公共变量

    #region 遮罩层
    /// <summary>
    /// Containers for the two-button, single-button and close-button groups; Init switches them on
    /// and off according to Enum_Type.
    /// </summary>
    public GameObject objButtonYesNo;
    public GameObject objButtonOK;
    public GameObject objButtonClose;
    #endregion

    // Button
    public UILabel labelInfo;

    public UISprite spriteButtonLeft;
    public UISprite spriteButtonRight;
    public UISprite spriteButtonMiddle;

    public UISprite spriteButtonClose;

    public UILabel labelButtonLeft;
    public UILabel labelButtonRight;
    public UILabel labelButtonMiddle;

    //button控制脚本
    public ButtonController conLeft;
    public ButtonController conRight;
    public ButtonController conMiddle;
    public ButtonController conClose;

    //包括显示价格的挂点.
    public GameObject obj_Left;
    public GameObject obj_Right;
    public GameObject obj_Middle;

    //解决界面左右中三个文字表示
    public UISprite spriteWordLeft;
    public UISprite spriteWordRight;
    public UISprite spriteWordMiddle;

    /// <summary>
    /// Static, so one value is shared by every MessageBox and set back to ButtonNone whenever any
    /// box closes.
    /// </summary>
    public static Enum_XianShi_Type xianShi_type;
    #endregion

    /// <summary>
    /// Init gives ButtonOK and ButtonOK_Close the single middle button, and ButtonYesNo and
    /// ButtonYesNo_Close the left and right buttons; the _Close forms also show the close button.
    /// </summary>
    public enum Enum_Type
    {
        //询问确认取消，一个取消，一个确定 
        ButtonOK, 
        //两个确定  回调
        ButtonYesNo,
        //一个确定
        ButtonOK_Close,
        //确定，一个取消
        ButtonYesNo_Close,
    }

    //选定左右按钮点击要有特效
    public enum Enum_ButtonFlash
    {
        None, ButtonLeft, ButtonRight, Both,
    }

    //显示三个按钮上面的文字(分别是蓝，红，黄)
    public enum Enum_XianShi_Type
    {
        ButtonNone, ButtonLeft, ButtonRight, ButtonMiddle, ButtonLeftRight
    }

    //上面的类型
    private Enum_Type type;

    //回调函数参数
    private List<object> listYesParam;
    /// <summary>
    /// Parameter lists passed to the list-taking callbacks; only the list overload of
    /// ShowMessageBox sets them, and DestroySelf clears them.
    /// </summary>
    private List<object> listNoParam;
    //回调函数(两个确定)(蓝 确定 回调  红 确定)
    public ButtonYesEvent OnButtonYesEvent;
    /// <summary>
    /// The list-taking pair is assigned by the first ShowMessageBox overload and the parameterless
    /// pair (the ones ending in 1) by the second; a click invokes whichever members of a pair are
    /// non-null.
    /// </summary>
    public ButtonNoEvent OnButtonNoEvent;

    //回调函数(回调)(蓝 确定 )(红 确定 回调)
    public ButtonYesEvent1 OnButtonYesEvent1;
    public ButtonNoEvent1 OnButtonNoEvent1;

    public delegate void ButtonYesEvent(List<object> listParam);
    public delegate void ButtonNoEvent(List<object> listParam);

    //供外界（自己）的回调
    public delegate void ButtonYesEvent1();
    public delegate void ButtonNoEvent1();

    /// <summary>
    /// Set to true when ShowMessageBox finds the component and to false in DestroySelf; one flag
    /// covers every box, so it reflects the latest show or close, not how many boxes are open.
    /// </summary>
    static public bool isShow = false;

    //sprite字体管理
    static SpriteToLabel spriteToLabel;

    private void Start()
    {
    }

    #region 内部函数
    //-------------------------内部函数

    //销毁自己
    private void DestroySelf()
    {
        // All four callbacks and both lists are cleared because each ShowMessageBox overload
        // assigns only its own pair; if this instance is handed out again, leftover callbacks
        // would otherwise fire on its next click.
        OnButtonYesEvent = null;
        OnButtonNoEvent = null;
        OnButtonYesEvent1 = null;
        OnButtonNoEvent1 = null;

        listNoParam = null;
        listYesParam = null;

        xianShi_type = MessageBox.Enum_XianShi_Type.ButtonNone;

        // The transform is handed back to ObjectManager under the same God pool name it was loaded
        // from, with no delay.
        ObjectManager.Destroy(Enum_PoolName.God.ToString(), transform, 0.0f);

        isShow = false;
        spriteToLabel = null;

    }

    //到时候在外面传回结果，决定yes，no按钮事件
    public void ClickButtonYes()
    {
        // The callbacks run before DestroySelf because DestroySelf nulls them; if both yes
        // callbacks are set, both fire, the list one first.
        if (OnButtonYesEvent != null)
            OnButtonYesEvent(listYesParam);

        if (OnButtonYesEvent1 != null)
            OnButtonYesEvent1();

        DestroySelf();
    }

    public void ClickButtonNo()
    {
        if (OnButtonNoEvent != null)
            OnButtonNoEvent(listNoParam);
        
        if (OnButtonNoEvent1 != null)
            OnButtonNoEvent1();

        DestroySelf();
    }
    /// <summary>
    /// Same steps as ClickButtonYes, so the single-button layout uses the yes callbacks and
    /// listYesParam.
    /// </summary>
    public void ClickButtonOK()
    {
        if (OnButtonYesEvent != null)
            OnButtonYesEvent(listYesParam);

        if (OnButtonYesEvent1 != null)
            OnButtonYesEvent1();

        DestroySelf();
    }
    /// <summary>
    /// Closing fires neither the yes nor the no callbacks; it only tears the box down.
    /// </summary>
    public void ClickButtonClose()
    {
        DestroySelf();
    }

    /// <summary>
    /// Stores the layout in type, which SetMessageBox and SetMessageBox_2 later read to decide
    /// which sprites to change. It then shows the matching button groups with default words: 确定 in
    /// the middle, or 确定 on the left and 取消 on the right.
    /// </summary>
    private void Init(Enum_Type type)
    {
        this.type = type;

        switch (type)
        {
            case Enum_Type.ButtonOK:
                
                objButtonYesNo.SetActive(false);
                objButtonOK.SetActive(true);
                objButtonClose.SetActive(false);

                //如果导入素材,需要对此类型赋值。
                spriteWordMiddle.spriteName = ((int)Enum_Word_Type.确定).ToString();
                // MakePixelPerfect resizes the sprite to its new image, so it follows every
                // spriteName change in this class.
                spriteWordMiddle.MakePixelPerfect();

                break;

            case Enum_Type.ButtonYesNo:
                
                objButtonYesNo.SetActive(true);
                objButtonOK.SetActive(false);
                objButtonClose.SetActive(false);

                //如果导入素材,需要对此类型赋值。
                spriteWordLeft.spriteName = ((int)Enum_Word_Type.确定).ToString();
                spriteWordRight.spriteName = ((int)Enum_Word_Type.取消).ToString();
                spriteWordLeft.MakePixelPerfect();
                spriteWordRight.MakePixelPerfect();

                break;

            case Enum_Type.ButtonOK_Close:
                
                objButtonYesNo.SetActive(false);
                objButtonOK.SetActive(true);
                objButtonClose.SetActive(true);

                //如果导入素材,需要对此类型赋值。
                spriteWordMiddle.spriteName = ((int)Enum_Word_Type.确定).ToString();
                spriteWordMiddle.MakePixelPerfect();

                break;

            case Enum_Type.ButtonYesNo_Close:
                
                objButtonYesNo.SetActive(true);
                objButtonOK.SetActive(false);
                objButtonClose.SetActive(true);

                //如果导入素材,需要对此类型赋值。
                spriteWordLeft.spriteName = ((int)Enum_Word_Type.确定).ToString();
                spriteWordRight.spriteName = ((int)Enum_Word_Type.取消).ToString();
                spriteWordLeft.MakePixelPerfect();
                spriteWordRight.MakePixelPerfect();

                break;

            default:
                break;
        }
    }
    #endregion


    #region 外部调用

    /// <summary>
    /// 用在其他界面，设置按钮
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="flashType"></param>
    public static void SetMessageBox(Transform trans, Enum_ButtonFlash flashType, string leftMiddleText, string rightText = "",
        string leftMiddleImage1 = "", string leftMiddleImage2 = "",
        string rightImage1 = "", string rightImage2 = "")
    {
        if (trans == null)
            return;

        MessageBox mb = trans.GetComponent<MessageBox>();
        if (mb == null)
            return;

        // The layout stored by Init picks the target. In the OK layouts, leftMiddleText goes to
        // the middle word; in the YesNo layouts it goes to the left word and rightText sets the
        // right word. Text is an Enum_Word_Type name, e.g. "购买" becomes sprite "3", and a name
        // that matches nothing gives an empty sprite name.
        switch (mb.type)
        {
            case Enum_Type.ButtonOK:
            case Enum_Type.ButtonOK_Close:

                //解决文字问题  
                mb.spriteWordMiddle.spriteName = GetSpriteName(leftMiddleText);
                mb.spriteWordMiddle.MakePixelPerfect();

                // Only the 一键满级 word attaches a price label, fixed at 60 with the 道具满级 pay code.
                // Any other word calls SetShowHide, which needs the middle word sprite to carry a
                // SpriteToLabel component.
                if (leftMiddleText.Equals(Enum_Word_Type.一键满级.ToString()))
                {
                    spriteToLabel = mb.spriteWordMiddle.GetComponent<SpriteToLabel>();
                    if (spriteToLabel != null)
                    {
                        spriteToLabel.Set(SpriteToLabel.EnumLabelType.元满级, SomeCode.Enum_PayCodeType.道具满级, 60);
                    }
                }
                else
                {
                    mb.spriteWordMiddle.GetComponent<SpriteToLabel>().SetShowHide();
                }
                  

                break;

            case Enum_Type.ButtonYesNo:
            case Enum_Type.ButtonYesNo_Close:

                //解决文字问题
                mb.spriteWordLeft.spriteName = GetSpriteName(leftMiddleText);
                mb.spriteWordRight.spriteName = GetSpriteName(rightText);
                mb.spriteWordLeft.MakePixelPerfect();
                mb.spriteWordRight.MakePixelPerfect();

                break;
        }

    }

    /// <summary>
    /// 解决文字问题
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="word_left_middle"></param>
    /// <param name="word_right"></param>
    /// <param name="keyBg_left_middle"></param>
    /// <param name="keyBg_right"></param>
    public static void SetMessageBox_2(Transform trans, Enum_Word_Type word_left_middle, Enum_Word_Type word_right,
        Enum_Word_Type keyBg_left_middle, Enum_Word_Type keyBg_right)
    {
        if (trans == null)
            return;

        MessageBox mb = trans.GetComponent<MessageBox>();
        if (mb == null)
            return;

        // Takes enum values directly and turns each into its integer sprite name. A background of
        // None leaves that button's current background, but a word of None is still applied, as
        // sprite "-1".
        switch (mb.type)
        {
            case Enum_Type.ButtonOK:
            case Enum_Type.ButtonOK_Close:

                if (keyBg_left_middle!= Enum_Word_Type.None)
                {
                    mb.spriteButtonMiddle.spriteName = ((int)keyBg_left_middle).ToString();
                    mb.spriteButtonMiddle.MakePixelPerfect();
                }

                //解决文字问题
                //因为提示同一个位置，需要重用，所以需要取消label.
                if (mb.spriteWordMiddle.transform.GetComponent<UILabel>() != null)
                {
                    // The UILabel on the same object is switched off and the sprite switched on,
                    // so the word image shows instead of any text left in that spot.
                    mb.spriteWordMiddle.transform.GetComponent<UILabel>().enabled = false;
                }

                mb.spriteWordMiddle.enabled = true;

                mb.spriteWordMiddle.spriteName = ((int)word_left_middle).ToString();
                mb.spriteWordMiddle.MakePixelPerfect();
                if (word_left_middle == Enum_Word_Type.一键满级)
                {
                    spriteToLabel = mb.spriteWordMiddle.GetComponent<SpriteToLabel>();
                    if (spriteToLabel != null)
                    {
                        spriteToLabel.Set(SpriteToLabel.EnumLabelType.元满级, SomeCode.Enum_PayCodeType.道具满级, 60);
                    }
                }
             

                break;

            case Enum_Type.ButtonYesNo:
            case Enum_Type.ButtonYesNo_Close:


                if (keyBg_left_middle != Enum_Word_Type.None)
                {
                    mb.spriteButtonLeft.spriteName = ((int)keyBg_left_middle).ToString();
                    mb.spriteButtonLeft.MakePixelPerfect();
                }

                if (keyBg_right != Enum_Word_Type.None)
                {
                    mb.spriteButtonRight.spriteName = ((int)keyBg_right).ToString();
                    mb.spriteButtonRight.MakePixelPerfect();

                }
                if (word_left_middle == Enum_Word_Type.一键满级)
                {
                    spriteToLabel = mb.spriteWordMiddle.GetComponent<SpriteToLabel>();
                    if (spriteToLabel != null)
                    {
                        spriteToLabel.Set(SpriteToLabel.EnumLabelType.元购买, SomeCode.Enum_PayCodeType.道具满级, 60);
                    }
                }

                //解决文字问题
                //因为提示同一个位置，需要重用，所以需要取消label.
                if (mb.spriteWordLeft.transform.GetComponent<UILabel>() != null)
                {
                    // The same swap is done for the left and right words: each UILabel is disabled
                    // and each sprite enabled before the new sprite names are set.
                    mb.spriteWordLeft.transform.GetComponent<UILabel>().enabled = false;
                }

                mb.spriteWordLeft.enabled = true;

                mb.spriteWordLeft.spriteName = ((int)word_left_middle).ToString();
                if (mb.spriteWordRight.transform.GetComponent<UILabel>() != null)
                {
                    mb.spriteWordRight.transform.GetComponent<UILabel>().enabled = false;
                }

                mb.spriteWordRight.enabled = true;

                mb.spriteWordRight.spriteName = ((int)word_right).ToString(); 
                mb.spriteWordLeft.MakePixelPerfect();
                mb.spriteWordRight.MakePixelPerfect();

                break;
        }

    }

    /// <summary>
    /// 解决文字问题
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="word_left_middle"></param>
    /// <param name="word_right"></param>
    /// <param name="keyBg_left_middle"></param>
    /// <param name="keyBg_right"></param>
    public static void SetMessageBox_2(Transform trans, Enum_Word_Type word_left_middle, Enum_Word_Type word_right, 
                                        Enum_Word_Type keyBg_left_middle, Enum_Word_Type keyBg_right,SomeCode.Enum_PayCodeType payCode)
    {
        if (trans == null)
            return;

        MessageBox mb = trans.GetComponent<MessageBox>();
        if (mb == null)
            return;

        // Uses the same layout switch as the overload above, but leaves any UILabel on the word
        // objects untouched. When the word is 元购买, it attaches the caller's payCode price label
        // with amount 60: on the middle word in the OK layouts, on the right word in the YesNo
        // layouts.
        switch (mb.type)
        {
            case Enum_Type.ButtonOK:
            case Enum_Type.ButtonOK_Close:

                if (keyBg_left_middle != Enum_Word_Type.None)
                {
                    mb.spriteButtonMiddle.spriteName = ((int)keyBg_left_middle).ToString();
                    mb.spriteButtonMiddle.MakePixelPerfect();
                }

                mb.spriteWordMiddle.spriteName = ((int)word_left_middle).ToString();
                mb.spriteWordMiddle.MakePixelPerfect();

                if (word_left_middle == Enum_Word_Type.元购买)
                {
                    spriteToLabel = mb.spriteWordMiddle.GetComponent<SpriteToLabel>();
                    if (spriteToLabel != null)
                    {
                        spriteToLabel.Set(SpriteToLabel.EnumLabelType.元购买, payCode, 60);
                       
                    }
                }

                break;

            case Enum_Type.ButtonYesNo:
            case Enum_Type.ButtonYesNo_Close:

                if (keyBg_left_middle != Enum_Word_Type.None)
                {
                    mb.spriteButtonLeft.spriteName = ((int)keyBg_left_middle).ToString();
                    mb.spriteButtonLeft.MakePixelPerfect();
                }

                if (keyBg_right != Enum_Word_Type.None)
                {
                    mb.spriteButtonRight.spriteName = ((int)keyBg_right).ToString();
                    mb.spriteButtonRight.MakePixelPerfect();

                }

                mb.spriteWordLeft.spriteName = ((int)word_left_middle).ToString();
                mb.spriteWordRight.spriteName = ((int)word_right).ToString();
                mb.spriteWordLeft.MakePixelPerfect();
                mb.spriteWordRight.MakePixelPerfect();

                if (word_right == Enum_Word_Type.元购买)
                {
                    spriteToLabel = mb.spriteWordRight.GetComponent<SpriteToLabel>();
                    if (spriteToLabel != null)
                    {
                        spriteToLabel.Set(SpriteToLabel.EnumLabelType.元购买, payCode, 60);
                    }
                }

                break;
        }
    }

    private void ShowXianShi()
    {
    }
    /// <summary>
    /// 显示一个消息框
    /// </summary>
    /// <param name="type"></param>
    /// <param name="info"></param>
    /// <param name="yesEvent"></param>
    /// <param name="noEvent"></param>
    public static Transform ShowMessageBox(Enum_Type type, string info, ButtonYesEvent yesEvent, ButtonNoEvent noEvent, 
                                            List<object> yesParam = null, List<object> noParam = null)
    {
        // If LoadPrefab gives null, null is returned; if the MessageBox component is missing, the
        // transform comes back without Init and without isShow being set.
        Transform trans = ObjectManager.LoadPrefab(Enum_PoolName.God.ToString(), "MessageBox");
        if (trans != null)
        {
            // The local position is reset to a fixed (250, 250, 0) every time a box is shown.
            trans.localPosition = new Vector3(250, 250, 0);
            MessageBox mb = trans.GetComponent<MessageBox>();
            if (mb != null)
            {
                // Only the list-taking callbacks and their lists are set here; the parameterless
                // pair keeps whatever value the component already had.
                mb.Init(type);
                mb.labelInfo.text = info;
                mb.OnButtonYesEvent = yesEvent;
                mb.OnButtonNoEvent = noEvent;
                mb.listYesParam = yesParam;
                mb.listNoParam = noParam;
                mb.ShowXianShi();

                isShow = true;
            }
        }
        return trans;
    }

    /// <summary>
    /// 供外界使用
    /// </summary>
    /// <param name="type"></param>
    /// <param name="info"></param>
    /// <param name="yesEvent"></param>
    /// <param name="noEvent"></param>
    public static Transform ShowMessageBox( Enum_Type type, string info, ButtonYesEvent1 yesEvent = null, ButtonNoEvent1 noEvent = null)
    {
        Transform trans = ObjectManager.LoadPrefab(Enum_PoolName.God.ToString(), "MessageBox");
        if (trans != null)
        {
            trans.localPosition = new Vector3(250, 250, 0);
            MessageBox mb = trans.GetComponent<MessageBox>();
            if (mb != null)
            {
                mb.Init(type);
                mb.labelInfo.text = info;
                mb.OnButtonYesEvent1 = yesEvent;
                mb.OnButtonNoEvent1 = noEvent;
                mb.ShowXianShi();

                isShow = true;

                // After Init, the words are overwritten: the middle becomes 确定 ("0") and both left
                // and right become None ("-1"). A YesNo layout shown through this overload
                // therefore loses Init's 确定/取消 words until SetMessageBox or SetMessageBox_2 sets
                // them.
                mb.spriteWordMiddle.spriteName = ((int)Enum_Word_Type.确定).ToString();
                mb.spriteWordMiddle.MakePixelPerfect();
                mb.spriteWordLeft.spriteName = ((int)Enum_Word_Type.None).ToString();
                mb.spriteWordLeft.MakePixelPerfect();
                mb.spriteWordRight.spriteName = ((int)Enum_Word_Type.None).ToString();
                mb.spriteWordRight.MakePixelPerfect();
            }
        }
        return trans;
    }
    #endregion

    //获取精灵名字的字符串（可以实现自动排列）
    static string GetSpriteName(string strText)
    {
        int leagth = (int)Enum_Word_Type.EnumLength;
        string result = string.Empty;

        // Scans values 0 to 21 and returns the index of the member whose name equals strText, e.g.
        // "取消" gives "1"; None (-1) is outside the scan, so "None" and unknown text both give an
        // empty string.
        for (int i = 0; i < leagth; i++)
        {
            string str_all = ((Enum_Word_Type)(i)).ToString();
            if (str_all.Equals(strText))
            {
                result = i.ToString();
            }
            else
            { 
            }
        }

        return (result);
    }
}
