/*
 * Drives the score breakdown on the endless-mode result screen held by endless. Start runs
 * DelayLabel_new, which activates one obj_new entry every 0.3 s. After the last entry, or at once
 * when endless.isShowAll is set, it sets endless.indexNext to 6 or 7 according to isShowChuo and
 * calls endless.BeginDelay. ComputeSmallScore calls GetData, which fills the four component scores
 * and writes the total and the coin count into endless. DelayLabel is a typed reveal: each name
 * appears one character every 0.1 s, then its score, before the same hand-off.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using dradevan.Tools;

public class LabelAct : MonoBehaviour
{
    public GameObject objRoot_endless;
    public AccountRoot_Endless endless;
    public GameObject[] objLabel;
    public UILabel[] labelName;
    public UILabel[] labelScore;
    /// <summary>
    /// index_1 is the row being revealed and index_3 is how many characters of its name are shown;
    /// index_2 is only reset.
    /// </summary>
    int index_1;
    int index_2;
    int index_3;
    private string[] text = new string[]
    {
        "路程得分",
        "道具收集",
        "障碍得分",
        "额外奖励",
    };
    /// <summary>
    /// Parallel to text, with one score per heading. It is filled only in GetData.
    /// </summary>
    private int[] score;
    public GameObject objFinal;
    public UILabel labelFinalScoreNum;
    public GameObject objFinalScore;
    private int scoreBeiShu;
    private int scoreFinal;
    private int scoreFinal2;
    private int jinbiFianl; 

    void Start()
    {
        isNumShow = false;
        StartCoroutine(DelayLabel_new());
    }
    private void GetData()
    {
        score = new int[text.Length];
        score[0] = GodBLL.curEndlessData.GetLuCheng_CoinNum(endless.iLuCheng);
        score[1] = GodBLL.curEndlessData.GetNengLiangDouSocre();
        score[2] = GodBLL.curEndlessData.GetScoreQTE();
        //暂时
        score[3] = 0;

        //总分数阶段
        scoreBeiShu = GodBLL.curEndlessData.GetCombatTime();
        // The label shows the value from GetCombatTime. scoreBeiShu is set to 0 right after, so
        // the total and coins below use the unmultiplied sum.
        endless.label_beishu.text = scoreBeiShu.ToString();
        scoreFinal = score[0] + score[1] + score[2] + score[3];
        endless.numToSprite_CS[4].SetNum(scoreFinal, NumToSprite_CS.Enum_NumNameType._s);

        scoreBeiShu = 0;
        if (scoreBeiShu <= 0)
        {
            endless.isShowChuo = false;
            scoreFinal2 = scoreFinal;
            // Coins are worked out from the final score through GetCoinNum and handed to
            // endless.jinbiGet.
            jinbiFianl = GodBLL.curEndlessData.GetCoinNum(scoreFinal);
        }
        else
        {
            endless.isShowChuo = true;
            scoreFinal2 = scoreFinal * scoreBeiShu;
            jinbiFianl = GodBLL.curEndlessData.GetCoinNum(scoreFinal2);
        }
        endless.numToSprite_CS[3].SetNum(jinbiFianl, NumToSprite_CS.Enum_NumNameType._s);

        endless.labelJinBi.gameObject.SetActive(false);
        //给金币
        endless.jinbiGet = jinbiFianl;
    }

    public void DrawScoreFinal2()
    {
        // Replaces the sum shown in slot 4 with scoreFinal2.
        endless.numToSprite_CS[4].SetNum(scoreFinal2, NumToSprite_CS.Enum_NumNameType._s);
    }

    public void ComputeSmallScore()
    {
        // GetData must run first, because it fills score, which the loop below reads.
        GetData();
        SetLabelScore();
        index_1 = 0;
        index_2 = 0;
        index_3 = 1;
        isNumShow = false;

        //暂时
        for (int i = 0; i < labelName.Length; i++)
        {
            obj_new[i].SetActive(false);

            labelScore[i].gameObject.SetActive(true);
            // The score text is wrapped in the endless._color prefix and NGUI's "[-]" colour end
            // tag.
            labelScore[i].text = endless._color[i] + score[i] + "[-]";
        }
    }
    public void SetLabelScore()
    {
        for (int i = 0; i < labelName.Length; i++)
        {
            objLabel[i].SetActive(false);
            labelScore[i].gameObject.SetActive(false);
            labelScore[i].text = string.Empty;
            labelName[i].text = string.Empty;
        }
    }
    void Stop()
    {
        // Shows every heading and score in full at once.
        StopCoroutine("DelayLabel");
        for (int i = 0; i < labelName.Length; i++)
        {
            objLabel[i].SetActive(true);
            labelScore[i].gameObject.SetActive(true);
            labelName[i].text = text[i];
            labelScore[i].text = endless._color[i] + score[i] + "[-]";
        }
    }
    IEnumerator DelayLabel()
    {
        yield return new WaitForSeconds(0.1f);

        if (endless.isShowAll)
        {
            Stop();
            if (endless.isShowChuo)
            {
                endless.indexNext = 6;
            }
            else
            {
                endless.indexNext = 7;
            }
            endless.BeginDelay();
        }
        else
        {

            objLabel[index_1].SetActive(true);
            //显示值阶段
            if (isNumShow)
            {
                labelScore[index_1].gameObject.SetActive(true);
                labelScore[index_1].text = endless._color[index_1] + score[index_1] + "[-]";
                isNumShow = false;
                index_1++;
                index_3 = 1;

                // After the fourth score, control passes to endless the same way DelayLabel_new
                // does it.
                if (index_1 >= text.Length)
                {
                    if (endless.isShowChuo)
                    {
                        endless.indexNext = 6;
                    }
                    else
                    {
                        endless.indexNext = 7;
                    }
                    endless.BeginDelay();
                    StopCoroutine("DelayLabel");
                }
                else
                {
                    StartCoroutine(DelayLabel());
                }

            }
            else
            {
                // For example, "路程得分" has 4 characters. index_3 goes from 1 to 4 over four ticks,
                // then becomes 5 and sets isNumShow. On the next tick the score shows, index_1
                // moves on and index_3 goes back to 1.
                string str = text[index_1].Substring(0, index_3);
                labelName[index_1].text = str;
                index_3++;
                if (index_3 > text[index_1].Length)
                {
                    labelName[index_1].text = str;
                    isNumShow = true;
                    StartCoroutine(DelayLabel());
                }
                else
                {
                    StartCoroutine(DelayLabel());
                }
            }
        }
    }


    //=======新=======
    public GameObject[] obj_new;
    /// <summary>
    /// Index of the next obj_new entry to show. It starts at 0 and is never reset, so
    /// DelayLabel_new makes a single pass.
    /// </summary>
    int iIndex_new;
    private bool isNumShow;
    IEnumerator DelayLabel_new()
    {
        yield return new WaitForSeconds(0.3f);

        if (endless.isShowAll)
        {
            dradevan.Tools.Debug.Log("----------------剩余的都显示endless.isShowChuo: " + endless.isShowChuo);
            if (endless.isShowChuo)
            {
                endless.indexNext = 6;
            }
            else
            {
                endless.indexNext = 7;
            }
            endless.BeginDelay();
            Stop_new();
        }
        else
        {
            // Each step starts a fresh coroutine instead of looping inside this one.
            obj_new[iIndex_new].SetActive(true);
            iIndex_new++;

            if (iIndex_new >= obj_new.Length)
            {
                if (endless.isShowChuo)
                {
                    endless.indexNext = 6;
                }
                else
                {
                    endless.indexNext = 7;
                }
                endless.BeginDelay();
                StopCoroutine("DelayLabel_new");
            }
            else
            {
                StartCoroutine(DelayLabel_new());
            }
        }
    }
    void Stop_new()
    {
        StopCoroutine("DelayLabel_new");
        for (int i = 0; i < obj_new.Length; i++)
        {
            obj_new[i].SetActive(true);
        }
    }

}
