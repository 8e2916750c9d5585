/*
 * Drives one stage node on the stage-selection map. SetStageName is called once by
 * SelectStageRoot_new after the node prefab is instantiated. It picks the enemy icon, background
 * sprite, visible stars, lock overlay and label from the shared ConstValue tables, and it stores
 * the stage number and owning root that later calls depend on. After a stage is finished,
 * StarFly_OneByOne schedules through TimeCounter a light-up and a flight to root.transStarTarget
 * for each newly earned star, and then shows the full-star border. A click opens the stage, shows
 * an unlock prompt or shows a locked notice, and UnlockStage writes the open state back to
 * ConstValue and saves it through GodBLL.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using dradevan.Tools;

public class SelectStageNode : MonoBehaviour
{
    public UILabel labelStageName;
    public UISprite spriteEnemyIcon;
    public UISprite spriteBackgroundIcon;

    /// <summary>
    /// Set only inside SetStageName when labelStageName and root_ are both present; StarFly,
    /// OnClick, OnPress and SelectStageTeach all read it.
    /// </summary>
    private SelectStageRoot_new root;
    public GameObject objStarsParent;
    public UISprite spriteLock;

    public GameObject objArrow;
    public GameObject objBossBorder;
    public GameObject objNormalBorder;
    /// <summary>
    /// True for every icon type except 1 and 2. It chooses the boss border, the taller lock
    /// overlay, the arrow and the raised label.
    /// </summary>
    private bool bBossStage;
    /// <summary>
    /// Stars needed to unlock. It is filled from root_.arrUnlockStars only when the node starts
    /// locked and spriteLock exists; otherwise it stays 0.
    /// </summary>
    private int iUnlockStars;
    /// <summary>
    /// Unpressed background sprite name. OnPress appends "_2" to it, and OnClick and UnPress
    /// restore it.
    /// </summary>
    private string strBackgroundName;

    void Start()
    {
    }

    /// <summary>
    /// 1-based stage number, or -1 until SetStageName has both a label and a root.
    /// </summary>
    private int iStageIndexNode = -1;
    /// <summary>
    /// Three star objects, indexed like the second dimension of ConstValue.arrStageStar.
    /// </summary>
    public GameObject[] listStar = new GameObject[3];
    public void SetStageName(int stage, SelectStageRoot_new root_)
    {
        // Stage numbers are 1-based and table indices are 0-based, so stage 5 reads entry 4.
        int index = stage - 1;

        byte byteType = 0;
        // Both borders are hidden first; ResetBorder later turns one back on only when all three
        // stars are held.
        InitBorder();
        if (null != spriteEnemyIcon)
        {
            // An out-of-range stage falls back to icon type 1, which is a non-boss type.
            if (index >= 0 && index < ConstValue.arrStageIconType.Length)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("SelectStage_");
                // The byte is appended as a number, so a type of 3 gives the sprite name
                // "SelectStage_3".
                sb.Append(ConstValue.arrStageIconType[index]);

                spriteEnemyIcon.spriteName = sb.ToString();
                byteType = ConstValue.arrStageIconType[index];
            }
            else
            {
                spriteEnemyIcon.spriteName = "SelectStage_1";
                byteType = 1;
            }

            spriteEnemyIcon.MakePixelPerfect();
            // Each star is shown only when its earned flag is set for this stage.
            for (int i = 0; i < 3; i++)
            {
                if (ConstValue.arrStageStar[index, i])
                {
                    listStar[i].SetActive(true);
                }
                else
                {
                    listStar[i].SetActive(false);
                }
            }
        }

        // byteType stays 0 when spriteEnemyIcon is null, and 0 is neither 1 nor 2, so such a node
        // counts as a boss stage.
        bool bBossStage = true;
        if (1 == byteType || 2 == byteType)
        {
            bBossStage = false;
        }
        this.bBossStage = bBossStage;

        if (null != spriteBackgroundIcon)
        {
            string strBackName;
            if (index >= 0 && index < ConstValue.arrBackgroundType.Length)
            {
                // Two-step lookup: the stage's background type selects a name in arrStrBG, and
                // boss stages then get the "_boss" suffix.
                strBackName = ConstValue.arrStrBG[ConstValue.arrBackgroundType[index]];
            }
            else
            {
                strBackName = ConstValue.arrStrBG[0];
            }
            if (bBossStage)
            {
                strBackName += "_boss";
            }
            spriteBackgroundIcon.spriteName = strBackName;
            spriteBackgroundIcon.MakePixelPerfect();
            this.strBackgroundName = strBackName;
        }

        if (null != objArrow)
        {
            objArrow.SetActive(bBossStage);
        }

        // The lock state decides between the lock overlay and the star row; exactly one of the two
        // is shown.
        bool bLock = (ConstValue.arrStageState[index] == Enum_StageState.Lock);
        if (null != spriteLock)
        {
            if (bLock)
            {
                iUnlockStars = root_.arrUnlockStars[index];
                if (bBossStage)
                {
                    // Boss nodes get a 180-high lock overlay and other nodes a 146-high one; the
                    // width is 246 in both cases.
                    spriteLock.SetDimensions(246, 180);
                }
                else
                {
                    spriteLock.SetDimensions(246, 146);
                }
            }
            spriteLock.gameObject.SetActive(bLock);
        }
        if (null != objStarsParent)
        {
            objStarsParent.SetActive(!bLock);
        }


        if (null != labelStageName && null != root_)
        {

            StringBuilder sb = new StringBuilder();
            sb.Append("第.");
            sb.Append(stage);
            sb.Append("关.");

            labelStageName.text = sb.ToString();
            // The stage number and root are stored only here, and every later handler relies on
            // them.
            this.iStageIndexNode = stage;
            this.root = root_;


            if (bBossStage)
            {
                // Boss labels are raised by 30 local units.
                Vector3 tmp = labelStageName.transform.localPosition;
                tmp.y += 30;
                labelStageName.transform.localPosition = tmp;
            }
            // ResetBorder reads iStageIndexNode, so it can run only after the assignment above.
            ResetBorder();
        }
        else
        {
            dradevan.Tools.Debug.Log("严重的错误！！.");
        }

        SelectStageTeach(stage);
    }


    private void SelectStageTeach(int stage)
    {
        // Only stage 1 keeps TeachInfo, which is enabled and wired to the camera found under the
        // root; every other node removes the component.
        if (stage == 1)
        {
            TeachInfo teachInfoScript = base.GetComponent<TeachInfo>();
            if (null != teachInfoScript)
            {
                teachInfoScript.enabled = true;
                teachInfoScript.cameraSelf = root.transform.GetComponentInChildren<Camera>();
            }
        }
        else
        {
            TeachInfo teachInfoScript = base.GetComponent<TeachInfo>();
            if (null != teachInfoScript)
            {
                DestroyObject(teachInfoScript);
            }
        }
    }

    /// <summary>
    /// 星星从这个节点飞到在左边的位置
    /// </summary>
    public void StarFly(int index)
    {
        // An out-of-range star index returns without spawning an effect.
        if (index < 0 || index >= listStar.Length)
        {
            return;
        }

        Transform objStarMove = ObjectManager.LoadPrefab(root.poolName, "Effect_StageStarMove", root.transStarMoveParent);
        if (null != objStarMove)
        {
            Vector3 vPosNodeStar = listStar[index].transform.position;
            // The star's world position is taken through the 3D camera to screen space and then
            // into the UI camera's world space, so the effect starts where the star appears on
            // screen; depth is flattened to 0.
            Vector3 vPosScreen = root.camera3D.WorldToScreenPoint(vPosNodeStar);
            Vector3 vPosWorldStarFly = root.cameraUI.ScreenToWorldPoint(vPosScreen);
            vPosWorldStarFly.z = 0f;

            objStarMove.position = vPosWorldStarFly;
            // Local z is zeroed again in the parent's space, and the scale is reset for the pooled
            // instance.
            Vector3 tmp = objStarMove.localPosition;
            tmp.z = 0;
            objStarMove.localPosition = tmp;
            objStarMove.localScale = Vector3.one;


            iTweenTools iTween_ = objStarMove.GetComponent<iTweenTools>();
            if (null != iTween_)
            {
                iTween_.v3Move = root.transStarTarget.position;
                iTween_.isLocal = false;
                // On arrival, OnStarMoveOver spawns a burst and returns the moving effect to the
                // pool.
                iTween_.OnMoveOver = this.OnStarMoveOver;
                iTween_.Run();
            }
        }
    }

    /// <summary>
    /// TimeCounter-shaped overload; the first element must be the star index boxed as an int.
    /// </summary>
    public void StarFly(List<object> something)
    {
        StarFly((int)something[0]);
    }


    private void OnStarMoveOver(Transform trans)
    {
        // The burst is placed at the arrival point, under the same parent.
        Transform transBomb = ObjectManager.LoadPrefab(root.poolName, "Effect_StageStarBomb", trans.parent);
        if (null != transBomb)
        {
            transBomb.localPosition = trans.localPosition;
            transBomb.localScale = Vector3.one;
        }

        ObjectManager.Destroy(root.poolName, trans, 0);
    }

    private void OnStarShinning(List<object> something)
    {
        // Expects the star's Transform as the first element. It re-shows the star that
        // StarFly_OneByOne hid and plays a burst at its local position with z flattened.
        Transform star = (Transform)something[0];
        star.gameObject.SetActive(true);

        Transform transBomb = ObjectManager.LoadPrefab(root.poolName, "Effect_StageStarBomb", star.parent);
        if (null != transBomb)
        {
            transBomb.localPosition = star.localPosition;
            transBomb.localScale = Vector3.one;

            Vector3 tmp = transBomb.localPosition;
            tmp.z = 0;
            transBomb.localPosition = tmp;
        }
    }

    /// <summary>
    /// 每个星星从绽放到飞往UI层回弹位置,依次间隔的时间,最多
    /// </summary>
    /// <param name="fTimeBlowOut">绽放时间</param>
    /// <param name="fTimeFly">飞行时间</param>
    /// <returns>返回需要的总时间</returns>
    public float StarFly_OneByOne(float fTimeBlowOut, float fTimeFly)
    {
        // The timeline starts at 0.1 s, and each new star adds a light-up slot and then a flight
        // slot. With two new stars at 0.3 and 0.4, they light at 0.1 and 0.8 and fly at 0.4 and
        // 1.1, and the total is 1.5.
        float fAllTimes = 0.1f;
        bool bHaveNewStar = false;

        // Borders stay hidden while stars animate.
        InitBorder();


        for (int i = 0; i < 3; i++)
        {
            if (ConstValue.arrNewStars[i])
            {
                bHaveNewStar = true;

                //星星亮
                List<object> arrData0 = new List<object>();
                arrData0.Add(listStar[i].transform);
                TimeCounter.AddTimeData(fAllTimes, OnStarShinning, arrData0, false);
                fAllTimes += fTimeBlowOut;

                // The star is hidden now and shown again by OnStarShinning when its slot arrives.
                listStar[i].SetActive(false);

                //星星亮了之后回弹
                List<object> arrData = new List<object>();
                arrData.Add(i);
                TimeCounter.AddTimeData(fAllTimes, StarFly, arrData, false);
                fAllTimes += fTimeFly;


                // The new-star flag is cleared so the animation plays only once.
                ConstValue.arrNewStars[i] = false;
            }
        }


        if (!bHaveNewStar)
        {
            ResetBorder();
        }
        else
        {
            // The border is scheduled for the moment the last flight starts. In the example above
            // this is 1.5 − 0.4 = 1.1.
            if (fAllTimes > fTimeFly)
            {
                TimeCounter.AddTimeData(fAllTimes - fTimeFly, ResetBorder, null, false);
            }
            else
            {
                ResetBorder();
            }
        }

        // SelectStageRoot_new uses this total to delay the road movement.
        return fAllTimes;
    }


    /// <summary>
    /// TimeCounter-shaped wrapper; the argument is ignored.
    /// </summary>
    private void ResetBorder(List<object> nothing)
    {
        ResetBorder();
    }

    private void ResetBorder()
    {
        // A border is shown only when all three stars of this stage are earned.
        int index = iStageIndexNode - 1;

        bool bGetAll = true;
        for (int j = 0; j < 3; j++)
        {
            if (!ConstValue.arrStageStar[index, j])
            {
                bGetAll = false;
            }
        }

        if (!bGetAll)
        {
            return;
        }

        if (bBossStage)
        {
            // Only one border is activated; both were hidden earlier by InitBorder.
            objBossBorder.SetActive(true);
        }
        else
        {
            objNormalBorder.SetActive(true);
        }
    }

    private void InitBorder()
    {
        objBossBorder.SetActive(false);
        objNormalBorder.SetActive(false);
    }

    /// <summary>
    /// 点击加载了模型的地球节点
    /// </summary>
    void OnClick()
    {
        // Restores the unpressed look and clears the root's pressed-node marker before acting on
        // the click.
        spriteBackgroundIcon.spriteName = strBackgroundName;
        root.iPressNode = -1;


        // A stage beyond the highest one reached shows an OK notice and returns early, so the
        // teach step below is skipped.
        if (iStageIndexNode > ConstValue.iStageIndexMax)
        {
            root.SelectStage_02.GetComponent<StageInput>().popWindow = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "解锁本关卡需完成上一关卡", null);
            return;
        }
        else if (ConstValue.arrStageState[iStageIndexNode - 1] == Enum_StageState.Lock)
        {
            // When enough total stars are held, a Yes/No prompt is shown whose confirm handler is
            // UnlockStage. SetMessageBox then relabels and reskins its buttons.
            if (ConstValue.starGetAll >= iUnlockStars)
            {
                root.SelectStage_02.GetComponent<StageInput>().popWindow = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo, "你拥有的星数足够解锁本关卡，是否现在解锁？", null, new MessageBox.ButtonNoEvent(UnlockStage));
                MessageBox.SetMessageBox(root.SelectStage_02.GetComponent<StageInput>().popWindow, MessageBox.Enum_ButtonFlash.ButtonRight, "选关", "解锁", "UI_anniu_05", "UI_anniu_05_2", "UI_anniu_05", "UI_anniu_05_2");

            }
            else
            {
                // The 'X' placeholder is replaced with the required count. With iUnlockStars at
                // 12, the number 12 appears where X was.
                string strShowMsg = "解锁本关卡需要关卡星级X颗，是否前去获得？";
                string[] tmpStr = strShowMsg.Split('X');
                strShowMsg = tmpStr[0] + iUnlockStars + tmpStr[1];
                root.SelectStage_02.GetComponent<StageInput>().popWindow = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo, strShowMsg, null, PayForUnlock_);
                MessageBox.SetMessageBox(root.SelectStage_02.GetComponent<StageInput>().popWindow, MessageBox.Enum_ButtonFlash.ButtonRight, "选关",
                    "购买", "UI_anniu_05", "UI_anniu_05_2", "UI_anniu_05", "UI_anniu_05_2");
            }
        }
        else
        {
            // An open stage goes straight to root.ClickStage.
            root.ClickStage(iStageIndexNode);
        }
        // The teach step advances after every branch except the out-of-reach notice.
        if (null != TeachBLL.ins)
        {
            TeachBLL.ins.NextStep();
        }
    }

    /// <summary>
    /// 按下关卡时显示按下状态并播放音效
    /// </summary>
    void OnPress(bool bPress)
    {
        if (bPress)
        {
            // The pressed sprite is the background name plus "_2". The node number is recorded so
            // root.UnPressNode can find this node by the name "StageNode" plus its number.
            spriteBackgroundIcon.spriteName = strBackgroundName + "_2";
            root.iPressNode = iStageIndexNode;

            SoundManager.PlayerSoundEffect(Enum_SoundEffect.UI_ButtonClick);
        }
    }

    public void UnPress()
    {
        spriteBackgroundIcon.spriteName = strBackgroundName;
        root.iPressNode = -1;
    }

    void UnlockStage(List<object> nothing)
    {
        UnlockStage();
    }

    void UnlockStage()
    {
        // The open state is written and saved first. The lock animation then plays with
        // pixelPerfect off, which keeps the size set in SetStageName.
        ConstValue.arrStageState[iStageIndexNode - 1] = Enum_StageState.Open;

        GodBLL.ins.SaveStageState();
        if (null != spriteLock)
        {
            UISpriteAnimation anim = spriteLock.GetComponent<UISpriteAnimation>();
            if (null != anim)
            {
                anim.pixelPerfect = false;
                anim.enabled = true;
            }
        }
    }

    void PayForUnlock_(List<object> nothing)
    {
    }

    void PayForUnlockStage(List<object> nothing, Enum_PayResult result)
    {
        // Only a successful payment result unlocks the stage.
        if (result == Enum_PayResult.Success)
        {
            UnlockStage();
        }
    }

    /// <summary>
    /// 非点击解锁（如：收集到足够多的星星数时）
    /// </summary>
    public void AutoUnlockStage()
    {
        // Unlocks only when the stage is still locked and the total stars meet its requirement.
        if (ConstValue.arrStageState[iStageIndexNode - 1] == Enum_StageState.Lock && ConstValue.starGetAll >= iUnlockStars)
        {
            UnlockStage();
        }
    }


}
