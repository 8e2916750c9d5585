/*
 * Drives one stage node on the stage-select map. SetStageName is called first with a 1-based stage
 * number and the owning NSNSSelectStageRoot_Dynamic. It stores both, reads the earned star count
 * from GodBLL, switches the node's cards between the no-star, starred, full-star and completed
 * looks, and then sets up the tutorial component. StarFly_OneByOne later replays the stars flagged
 * in ConstValue.arrNewStars as timed shine and fly effects that travel to the root's star target.
 * OnClick checks the global star total and the unlock limit against the stored stage number before
 * handing the stage to the root.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

public class NSNSSelectStageNode : MonoBehaviour
{
    public UILabel[] labelStageName;

    //显示敌人的图标
    public UISprite spriteEnemyIcon;

    //显示背景图片的图标
    public UISprite spriteBackgroundIcon;

    private string strBackgroundName;

    /// <summary>
    /// Star icons for slots 0, 1 and 2. Slot i is shown when at least i+1 stars were earned, and it
    /// matches index i of ConstValue.arrNewStars in StarFly_OneByOne.
    /// </summary>
    public GameObject[] listStar = new GameObject[3];

    /// <summary>
    /// Owning map root, set by SetStageName. The star effects, the tutorial setup and OnClick read
    /// its pool name, cameras and targets from here.
    /// </summary>
    private NSNSSelectStageRoot_Dynamic root;

    public GameObject objStarsParent;             // 星星的父对象

    //锁
    public UISprite spriteLock;

    /// <summary>
    /// 箭头
    /// </summary>
    public GameObject objArrow;

    /// <summary>
    /// boss 关的板子
    /// </summary>
    public GameObject objBossBorder;
    /// <summary>
    /// 普通关的板子
    /// </summary>
    public GameObject objNormalBorder;

    private bool bBossStage;

    private int iUnlockStars;

    /// <summary>
    /// The 1-based stage number of this node, which stays -1 until SetStageName runs. OnClick and
    /// UnlockStage subtract one from it to index ConstValue arrays.
    /// </summary>
    private int iStageIndexNode = -1;
//-------------------------------

    public GameObject objPrime;

    public GameObject objAllStar;

    public GameObject objAllComplete;

    public GameObject objEffect_NextStage;  //显示下个关卡位置


    //显示通关信息
    public GameObject objPassUp;    //向上的图标
    public GameObject objPassDown;  //向下的图标

    public UILabel[] labelPass;

    /// <summary>
    /// Switched off when the stage has no recorded stars.
    /// </summary>
    public GameObject[] abandon;


    //教学的标注图标。。。
    public GameObject objTeachIcon;  //教学图标

    public UISprite spriteTeachText;

    void Start()
    {
    }
//=============================================================================
    /// <summary>
    /// 设置关卡的显示
    /// </summary>
    /// <param name="stage"></param>
    public void SetStageName(int stage, NSNSSelectStageRoot_Dynamic root_)
    {
        int iStage = stage - 1;        //关卡-1

        byte bBossStage = 0;

        int starCount_ = -1;     //没有数据是 -1
        bool isOther_ = false;


        // 显示处理 ，星星 的显示 ， 教学按钮的显示

        try
        {
            starCount_ = GodBLL.ins.GetPrefab_StageStar(stage);   //获得星星数量

            isOther_ = GodBLL.ins.Get_OtherMission_Stage(stage);

        }
        catch (Exception)
        {
            // Any exception from either GodBLL read forces the count back to -1, even if the star
            // read itself succeeded, so the node then takes the no-star branch and isOther_ stays
            // false.
            starCount_ = -1;
        }

        // Stored before any display branch, so clicks and unlocks refer to this stage even when
        // the display branch only logs an error.
        iStageIndexNode = stage;    //关卡

        root = root_;

        //教学图标
        if (stage <= 5 && stage >= ConstValue.iStageIndexMax)
        {
            // Stages 1, 2, 3 and 5 each pick a teaching caption sprite, while stage 4 turns the
            // icon off again.
            objTeachIcon.SetActive(true);

            if (stage == 1)
            {

                spriteTeachText.spriteName = "JXGK_3";

            }
            else if (stage == 2)
            {

                spriteTeachText.spriteName = "JXGK_2";

            }
            else if (stage == 3)
            {
                spriteTeachText.spriteName = "JXGK_1";

            }
            else if (stage == 4)
            {     

                objTeachIcon.SetActive(false);

            }
            else if (stage == 5)
            {
                spriteTeachText.spriteName = "JXGK_5";
            }
        }





        //如果关卡没有通过的则显示： 无星星
        if ((starCount_ == -1) || (starCount_ == 0))
        {
            //显示 无星星关卡：
            objStarsParent.SetActive(false);
            // With no stars the node hides its star row and every abandon object, and the stage
            // number is not written into labelStageName on this path.
            foreach (GameObject item in abandon)
            {
                item.SetActive(false);
            }


            // For a New stage type, the prime card drops its own sprite and shows its spriteBox
            // child instead of the name labels.
            Enum_StageType _stageType = (Enum_StageType)GodBLL.publicData.Get_StageType(stage);   //获得这个关卡的类型


            if (_stageType == Enum_StageType.New)
            {
                objPrime.GetComponent<UISprite>().enabled = false;
                objPrime.transform.FindChild("spriteBox").gameObject.SetActive(true);

                objPrime.transform.FindChild("StageName").gameObject.SetActive(false); //关卡名 隐藏
                objPrime.transform.FindChild("UnderName").gameObject.SetActive(false);   //下面名称要隐藏
            }

        }
        else if ((labelStageName != null) && (root_ != null))
        {
            foreach (UILabel item in labelStageName)
            {

                // The stage number itself, not the 0-based index, is what the labels show.
                item.text = stage.ToString();
            }

            //显示 星星

            //一颗星星
            if ((starCount_ == 1) || (starCount_ == 2) || (starCount_ == 3))
            {
                //一颗星
                listStar[0].SetActive(true);

            }

            //两颗星星
            if ((starCount_ == 2) || (starCount_ == 3))
            {
                //两颗
                listStar[1].SetActive(true);

            }

            // Star slots are filled cumulatively by the two checks above; for example, a count of
            // 2 lights listStar[0] and listStar[1]. A count of 3 also swaps the prime card for
            // objAllStar and hides the star row.
            if (starCount_ == 3)
            {
                //三颗
                listStar[2].SetActive(true);

                //显示 全3星星
                objAllStar.SetActive(true);

                objPrime.SetActive(false);

                objStarsParent.SetActive(false);

            }
            //关卡 满星并完成任务
            if ((starCount_ == 3) && isOther_)
            {
                // Full stars together with the other mission (isOther_) show objAllComplete in
                // place of the all-star card.
                objAllComplete.SetActive(true);
                objAllStar.SetActive(false);     //满星 隐藏

            }



            //下个关卡
            if (ConstValue.iStageIndexMax == stage)
            {
                // On the stage equal to ConstValue.iStageIndexMax, the next-stage effect is shown
                // only for a count of 9, and any other count logs an error.
                if (starCount_ == 9)
                {
                    objEffect_NextStage.SetActive(true);

                }
                else
                {
                    Debug.LogError("那啥啥错了吗？");
                }
                

            }


            if (starCount_ == 9)
            {
                //隐藏星星显示
                objStarsParent.SetActive(false);

            }
            


            // The box look is applied only to whichever of the three cards is still active after
            // the star checks above, so it follows the card that the star count chose.
            Enum_StageType _stageType = (Enum_StageType)GodBLL.publicData.Get_StageType(stage);   //获得这个关卡的类型


           if (_stageType == Enum_StageType.New)
            {
                if (objPrime.activeSelf == true)
                {
                    objPrime.GetComponent<UISprite>().enabled = false;
                    objPrime.transform.FindChild("spriteBox").gameObject.SetActive(true);

                    objPrime.transform.FindChild("StageName").gameObject.SetActive(false); //关卡名 隐藏
                    objPrime.transform.FindChild("UnderName").gameObject.SetActive(false);   //下面名称要隐藏
                }

                if (objAllStar.activeSelf == true)
                {
                    objAllStar.GetComponent<UISprite>().enabled = false;
                    objAllStar.transform.FindChild("spriteBox").gameObject.SetActive(true);

                    objAllStar.transform.FindChild("StageName").gameObject.SetActive(false); //关卡名 隐藏
                    objAllStar.transform.FindChild("UnderName").gameObject.SetActive(false);   //下面名称要隐藏
                }

                if (objAllComplete.activeSelf == true)
                {
                    objAllComplete.GetComponent<UISprite>().enabled = false;
                    objAllComplete.transform.FindChild("spriteBox").gameObject.SetActive(true);

                    objAllComplete.transform.FindChild("StageName").gameObject.SetActive(false); //关卡名 隐藏
                    objAllComplete.transform.FindChild("UnderName").gameObject.SetActive(false);   //下面名称要隐藏
                }

            }


                int index_ = 0;

                if (index_ != 0)
                {

                    if (starCount_ == 9)
                    {
                        objPassUp.SetActive(true);  //向上的泡泡
                    }
                    else
                    {
                        
                        objPassDown.SetActive(true);  //向下的泡泡
                    }

                        string history_ = ConstValue.iPingZhengNum.ToString() + "/" + index_.ToString();

                    // Counts above 99 are capped in the text; for example, 120 is shown as "99+/"
                    // followed by index_.
                    if (ConstValue.iPingZhengNum > 99)
                    {
                        history_ = "99+/" + index_.ToString();
                    }

                    foreach (UILabel item in labelPass)
                    {
                        item.text = history_;

                    }


                    if (objPrime.activeSelf == true)
                    {
                        objPrime.GetComponent<UISprite>().enabled = false;
                        objPrime.transform.FindChild("spriteBox").gameObject.SetActive(true);

                        objPrime.transform.FindChild("StageName").gameObject.SetActive(false); //关卡名 隐藏
                        objPrime.transform.FindChild("UnderName").gameObject.SetActive(false);   //下面名称要隐藏
                    }

                    if (objAllStar.activeSelf == true)
                    {
                        objAllStar.GetComponent<UISprite>().enabled = false;
                        objAllStar.transform.FindChild("spriteBox").gameObject.SetActive(true);

                        objAllStar.transform.FindChild("StageName").gameObject.SetActive(false); //关卡名 隐藏
                        objAllStar.transform.FindChild("UnderName").gameObject.SetActive(false);   //下面名称要隐藏
                    }

                    if (objAllComplete.activeSelf == true)
                    {
                        objAllComplete.GetComponent<UISprite>().enabled = false;
                        objAllComplete.transform.FindChild("spriteBox").gameObject.SetActive(true);

                        objAllComplete.transform.FindChild("StageName").gameObject.SetActive(false); //关卡名 隐藏
                        objAllComplete.transform.FindChild("UnderName").gameObject.SetActive(false);   //下面名称要隐藏
                    }

                }

            // Runs only on this labelled branch, after all the card toggles.
            ResetBorder();

        }
        else
        {
            // Reached when the stage has stars but labelStageName or root_ is null. No cards are
            // changed here, yet the teaching setup below still runs.
            Debug.Log("严重的错误！！.");
        }

        // Runs after every branch, so the tutorial depends only on the stage number and not on the
        // star count.
        SelectStageTeach(stage);   //显示教学关的 
    }

//===================>
    private void SelectStageTeach(int stage)
    {
        if (stage == 1)
        {
            TeachInfo ti = base.GetComponent<TeachInfo>();
            // The first-time selection tutorial is shown only while the KeySelectStageFirst
            // preference is empty. Writing the group name and saving at once keeps it from showing
            // again on later runs.
            if (ti != null && string.IsNullOrEmpty(PlayerPrefs.GetString(Enum_PlayerPrefsKey.KeySelectStageFirst.ToString())))
            {
                ti.enabled = true;
                ti.cameraSelf = root.cameraDrag;
                TeachBLL.ShowTeach(Enum_TeachGroup.SelectStage);
                PlayerPrefs.SetString(Enum_PlayerPrefsKey.KeySelectStageFirst.ToString(), Enum_TeachGroup.SelectStage.ToString());

                PlayerPrefs.Save();
            }
        }
        else if (stage == 2)
        {

            // Stages 2 and 3 rearm the node's TeachInfo at step 0 with their own tutorial group
            // and the drag camera.
            TeachInfo ti = base.GetComponent<TeachInfo>();
            ti.group = Enum_TeachGroup.SelectStage_2nd;
            ti.step = 0;
            ti.enabled = true;
            ti.cameraSelf = root.cameraDrag;
        }
        else if (stage == 3)
        {
            TeachInfo ti = base.GetComponent<TeachInfo>();
            ti.group = Enum_TeachGroup.UnlockBrain;
            ti.step = 0;
            ti.enabled = true;
            ti.cameraSelf = root.cameraDrag;
        }
        else
        {
            // Nodes after stage 3 remove their TeachInfo component, so no tutorial stays attached
            // to them.
            TeachInfo ti = base.GetComponent<TeachInfo>();
            if (ti != null)
            {

                GameObject.DestroyObject(ti);

            }
        }
    }
    /// <summary>
    /// 获得一颗的星星飞过来了
    /// </summary>
    /// <param name="index"></param>
    public void StarFly(int index)
    {
        // Indexes outside listStar are ignored. The star's world position is projected through
        // camera3D to screen space and back through cameraDrag, then z is flattened in both world
        // and local space so that the effect sits on the UI plane.
        if (index >= 0 && index < listStar.Length)
        {

            Transform tranShining = ObjectManager.LoadPrefab(root.poolName, "Effect_StageStarMove", root.transStarMoveParent);
            if (tranShining != null)
            {
                Vector3 v3_1 = listStar[index].transform.position;

                Vector3 v3_2 = root.camera3D.WorldToScreenPoint(v3_1);

                Vector3 v = root.cameraDrag.ScreenToWorldPoint(v3_2);
                v.z = 0;

                tranShining.position = v;


                Vector3 vZero = tranShining.localPosition;
                vZero.z = 0;
                tranShining.localPosition = vZero;
                tranShining.localScale = Vector3.one;

                // When the pooled effect has an iTweenTools, it flies in world space to
                // root.transStarTarget and OnStarMoveOver runs on arrival. Without one, the effect
                // stays where it was placed.
                iTweenTools script_ = tranShining.GetComponent<iTweenTools>();

                if (script_ != null)
                {
                    script_.v3Move = root.transStarTarget.position;  //星星飞目标

                    script_.isLocal = false;

                    script_.OnMoveOver = OnStarMoveOver;

                    script_.Run();

                }

            }
        }
    }

    /// <summary>
    /// Form used by TimeCounter callbacks: something[0] must hold a boxed int star index, as
    /// StarFly_OneByOne supplies.
    /// </summary>
    public void StarFly(List<object> something)
    {
        StarFly((int)something[0]);
    }

    /// <summary>
    /// On arrival, a burst effect is spawned at the flying star's local position under the same
    /// parent, and then the flying effect is handed back to root's pool.
    /// </summary>
    private void OnStarMoveOver(Transform trans)
    {
        Transform tranBlowOut = ObjectManager.LoadPrefab(root.poolName,
            "Effect_StageStarBomb", trans.parent);
        if (tranBlowOut != null)
        {
            tranBlowOut.localPosition = trans.localPosition;
            tranBlowOut.localScale = Vector3.one;
        }
        ObjectManager.Destroy(root.poolName, trans, 0);
    }

    /// <summary>
    /// Timed callback from StarFly_OneByOne, where something[0] is a star slot's Transform. The
    /// slot is shown again with a burst at its spot and z flattened.
    /// </summary>
    private void OnStarShinning(List<object> something)
    {
        Transform trans = (Transform)something[0];

        trans.gameObject.SetActive(true);

        Transform tranBlowOut = ObjectManager.LoadPrefab(root.poolName,
                "Effect_StageStarBomb", trans.parent);
        if (tranBlowOut != null)
        {
            tranBlowOut.localPosition = trans.localPosition;
            tranBlowOut.localScale = Vector3.one;

            Vector3 v3 = tranBlowOut.localPosition;
            v3.z = 0;
            tranBlowOut.localPosition = v3;
        }
    }

    /// <summary>
    /// 新获得的星星逐个闪烁并飞出，返回总用时
    /// </summary>
    /// <param name="fTimeBlowOut"></param>
    /// <param name="fTimeFly"></param>
    public float StarFly_OneByOne(float fTimeBlowOut, float fTimeFly)
    {
        float fTimeBlowOutMin = 0.1f; //第一颗星星开始的时间
        bool isNoOneNew = true;
        //重置边框
        InitBorder();

        // Each new slot queues a shine at the running offset and a fly one fTimeBlowOut later,
        // then advances the offset by fTimeFly and clears its arrNewStars flag so it is not
        // replayed. For example, with fTimeBlowOut 0.5, fTimeFly 1 and slots 0 and 2 new, the
        // shines come at 0.1 and 1.6, the flies at 0.6 and 2.1, and the return value is 3.1.
        for (int iS = 0; iS < 3; iS++)
        {
            if (ConstValue.arrNewStars[iS])
            {
                isNoOneNew = false;

                List<object> nodesLight = new List<object>();
                nodesLight.Add(listStar[iS].transform);

                TimeCounter.AddTimeData(fTimeBlowOutMin,
                    new TimeData.TimeOut(OnStarShinning),
                    nodesLight,
                    false);

                fTimeBlowOutMin += fTimeBlowOut;

                // The slot stays hidden until its shine callback shows it again.
                listStar[iS].SetActive(false);

                List<object> starsParm = new List<object>();
                starsParm.Add(iS);

                TimeCounter.AddTimeData(fTimeBlowOutMin,
                    new TimeData.TimeOut(StarFly),
                    starsParm,
                    false);

                fTimeBlowOutMin += fTimeFly;
                ConstValue.arrNewStars[iS] = false;
            }
        }

        // ResetBorder is queued at the start of the last fly, which is the total minus fTimeFly
        // (2.1 in the example). With no new stars it runs at once, and 0.1 is returned.
        if (!isNoOneNew && fTimeBlowOutMin > fTimeFly)
        {
            //最后一个星星飞行后重置边框
            TimeCounter.AddTimeData(fTimeBlowOutMin - fTimeFly, new TimeData.TimeOut(ResetBorder),
                null, false);
        }
        else
        {
            ResetBorder();
        }
        return fTimeBlowOutMin;
    }

    /// <summary>
    /// Parameter form that matches TimeData.TimeOut, so that ResetBorder can be queued.
    /// </summary>
    private void ResetBorder(List<object> nothing)
    {
        ResetBorder();
    }

    private void ResetBorder()
    {
    }

    /// <summary>
    /// 初始化关卡的边框，隐藏之
    /// </summary>
    private void InitBorder()
    {
        // Both border variants are hidden before the star replay begins.
        objBossBorder.SetActive(false);
        objNormalBorder.SetActive(false);
    }

    /// <summary>
    /// 点击进入关卡
    /// </summary>
    private void OnClick()
    {
        // The required total is read at the stage number minus one, so SetStageName must have run
        // first. The checks run in order (star total, pass count, then unlock limit), and the
        // first one that fails shows a message box and returns before root.ClickStage.
        Debug.Log("当前总星数=" + ConstValue.starGetAll);
        //如果星星数量没有到达则显示对话框
        int iCount_ = ConstValue.iStarStage_XianZhi[iStageIndexNode - 1];
        if (ConstValue.starGetAll < iCount_)
        {
            Transform trans_ = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo, "该关卡需要" + iCount_ + "个星星开启" + "\n" + "当星星不足时"
                + "\n" + "可以重新进行不足三星的关卡", null, null);
            MessageBox.SetMessageBox_2(trans_,MessageBox.Enum_Word_Type.立即前往, MessageBox.Enum_Word_Type.返回,
                MessageBox.Enum_Word_Type.左键背景_1, MessageBox.Enum_Word_Type.右键背景_1);
            return;
        }

        int iStar = 0;       //通证暂时关闭数量

        if ((iStar != 0))
        {
            if (iStar > ConstValue.iPingZhengNum)
            {
                Transform trans_ = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "你似乎没有足够的通行证……", null, null);
                MessageBox.SetMessageBox(trans_, MessageBox.Enum_ButtonFlash.None, "返回", string.Empty,
                                        "UI_anniu_05", "UI_anniu_05_2", string.Empty, string.Empty);

                return;      //通证不够则不会进入关卡

            }

        }

        //显示没有解锁的点击消息：如果关卡大于最大值
        if (iStageIndexNode > ConstValue.iStageIndexMax)
        {
            // The message box is stored as popWindow on root.SelectStage_02's StageInput.
            root.SelectStage_02.GetComponent<StageInput>().popWindow
                = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK,
                "解锁本关卡需完成上一关卡", null, null);

            return;
        }

        root.ClickStage(iStageIndexNode);

        // After entering the stage, the current tutorial is advanced when a TeachBLL instance
        // exists.
        if (TeachBLL.ins != null)
        {
            TeachBLL.ins.NextStep();
        }
    }

    private void OnPress(bool bPress)
    {
    }


    /// <summary>
    /// 拖动
    /// </summary>
    public void UnPress()
    {
    }



    private void UnlockStage(List<object> nothing)
    {

        UnlockStage();
    }

    private void UnlockStage()
    {
        //固定解锁的状态
        ConstValue.arrStageState[iStageIndexNode - 1] = Enum_StageState.Open;


        // The open state is saved through GodBLL before the lock animation starts.
        GodBLL.ins.SaveStageState();    //保存到本地



        //播放解锁动画
        if (spriteLock != null)
        {
            UISpriteAnimation spriteAnimate = spriteLock.GetComponent<UISpriteAnimation>();


            if (spriteAnimate != null)
            {
                // Enabling the lock's UISpriteAnimation plays it, and pixelPerfect is turned off
                // first so the frames keep the sprite's current size.
                spriteAnimate.pixelPerfect = false;

                spriteAnimate.enabled = true;
            }
        }
    }

    private void PayForUnlock_(List<object> nothing)
    {
    }

    private void PayForUnlockStage(List<object> nothing, Enum_PayResult result)
    {
        // Only Enum_PayResult.Sucess unlocks the stage, and any other result leaves it as it was.
        if (result == Enum_PayResult.Sucess)
        {
            UnlockStage();
        }
    }

    public void AutoUnlockStage()
    {
    }
}
