/*
 * Runs one arrow-question sequence at a time. InitAndShow builds or accepts the question list and
 * shows the first question, EatArrow compares each arrow the player reaches with the current
 * answer, and Finish hides the view, stores the outcome in isPrevQTEWin and notifies PlayerManager
 * and the UI root. A non-null listNode marks a sequence in progress; Finish clears it, Pause and
 * Resume gate EatArrow, and Del_or_Hide_Obj uses the same check to restore visibility.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan.Tools;

// QTE界面：在答案那一边显示它的箭头，玩家滑向那一边、吃到箭头作答；答对进入下一题，全对胜利，答错失败
public class QTEViewBLL : MonoBehaviour
{
    public class QTENode
    {
        public Enum_Direction answer;       // 正确的方向
        public Enum_Direction arrowLeft;    // 左边显示的箭头
        public Enum_Direction arrowRight;   // 右边显示的箭头
    }

    public static bool bTeachJLY = false;   // 记录仪教学

    public GameObject objRoot;              // 题目界面
    public GameObject objJLY;               // 记录仪界面
    public UISprite spriteArrowLeft;
    public UISprite spriteArrowRight;
    [HideInInspector]
    public bool isPrevQTEWin = false;       // 上一次QTE的结果

    private List<QTENode> listNode = null;  // 进行中的题目，null为没有QTE
    private int iCurNode = 0;
    private bool bPause = false;

    // 开始一次QTE：level为题数，listNode为空时随机出题
    public void InitAndShow(int level, Vector3 colliderPosition, List<QTENode> listNode)
    {
        if (listNode == null)
        {
            listNode = new List<QTENode>();
            // Mathf.Max guarantees at least one question even when level is 0 or negative.
            for (int i = 0; i < Mathf.Max(1, level); i++)
            {
                QTENode node = new QTENode();
                // The integer Random.Range excludes its upper bound, so the answer is Up or Down,
                // never Length.
                node.answer = (Enum_Direction)Random.Range(0, (int)Enum_Direction.Length);
                node.arrowLeft = Enum_Direction.Up;     // 箭头在路上的位置 (Stage_3_QTE, 同教学): 左道向上, 右道向下
                node.arrowRight = Enum_Direction.Down;
                listNode.Add(node);
            }
        }
        this.listNode = listNode;
        iCurNode = 0;
        bPause = false;
        objRoot.SetActive(true);
        objJLY.SetActive(bTeachJLY);
        ShowNode();
    }

    void ShowNode()
    {
        spriteArrowLeft.spriteName = "QTE_" + listNode[iCurNode].arrowLeft;
        spriteArrowRight.spriteName = "QTE_" + listNode[iCurNode].arrowRight;
        // 只显示答案那一边的箭头
        spriteArrowLeft.gameObject.SetActive(listNode[iCurNode].arrowLeft == listNode[iCurNode].answer);
        // With generated questions exactly one side matches the answer, because left is Up and
        // right is Down; a supplied node matching neither side hides both arrows.
        spriteArrowRight.gameObject.SetActive(listNode[iCurNode].arrowRight == listNode[iCurNode].answer);
    }

    // 吃到箭头（Length为没吃到箭头就过去了）
    public void EatArrow(Enum_Direction direction, int iGroup)
    {
        if (listNode == null || bPause)
        {
            return;
        }
        // A Length direction, reported when the arrow was passed without being eaten, never equals
        // a valid answer and so ends the sequence as a loss.
        if (direction != listNode[iCurNode].answer)
        {
            SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_QTEWrong);
            Finish(false);
            return;
        }
        SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_QTERight);
        iCurNode++;
        // Example: with three questions, the third correct answer raises iCurNode to 3 and wins.
        if (iCurNode >= listNode.Count)
        {
            Finish(true);
        }
        else
        {
            ShowNode();
        }
    }

    void Finish(bool bWin)
    {
        isPrevQTEWin = bWin;
        // Clearing the list first makes any further EatArrow call return immediately.
        listNode = null;
        objRoot.SetActive(false);
        Close_View_JLY();
        SoundManager.PlayerSoundEffect(bWin ? Enum_SoundEffect.Sound_Eff_QTEWin : Enum_SoundEffect.Sound_Eff_QTELost);

        PlayerManager.ins.QTEFinish();
        GameMainBLL.ins.uiRootBLL.QTE_Hide_Left(true);
        if (ConstValue.attrStageMode == Enum_StageMode.无尽模式)
        {
            GameMainBLL.ins.uiRootBLL.Resume_TimeGame_Curr();
        }
    }

    public void Pause()
    {
        bPause = true;
    }

    public void Resume()
    {
        bPause = false;
    }

    public void Close_View_JLY()
    {
        objJLY.SetActive(false);
    }

    // 从道具界面返回：没有QTE进行时隐藏界面
    public void Del_or_Hide_Obj()
    {
        Close_View_JLY();
        objRoot.SetActive(listNode != null);
    }
}
