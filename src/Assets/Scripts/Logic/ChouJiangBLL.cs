/*
 * Runs a dice lottery. Each YaoJiang spends one of the shared static draws, rolls first whether
 * the player wins and then which prize, sets the two dice faces to match, throws them and reveals
 * the result 1.3 seconds later. HideResult then grants the prize through GodBLL.publicData, brings
 * back the draw button and closes the screen once no draws remain. isAbleChouJiang blocks a new
 * draw between Run and HideResult, and iResult carries the prize index, or -1 for a loss, from Run
 * to the display and the grant.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using dradevan.Item;

public class ChouJiangBLL : MonoBehaviour
{
    /// <summary>
    /// Static, so the remaining draws outlive this screen and IsEnterChouJiang can test them
    /// without an instance.
    /// </summary>
    public static int iChouJiangTime = 0;
    /// <summary>
    /// Writing through this property also refreshes labelTime.
    /// </summary>
    int attrChouJiangTime
    {
        get
        {
            return iChouJiangTime;
        }
        set
        {
            iChouJiangTime = value;
            if (labelTime != null)
            {
                labelTime.text = iChouJiangTime.ToString();
            }
        }
    }

    int iResult = 0;
    public UILabel labelTime;
    public GameObject objLingJiang;
    public GameObject objButtonYaoJiang;
    public UISprite spriteJiangPinIcon;
    public UILabel labelJiangPinName; 
    public GameObject objGetItemParent;
    public GameObject objNongetItemParent;
    public UILabel labelJiangPinInfo;

    /// <summary>
    /// Prize order matches arrPercentPerItem and the dice face enum: index i means the same prize
    /// in all three.
    /// </summary>
    Enum_ItemID[] arrItemID = new Enum_ItemID[]
    {
        Enum_ItemID.ZhongCaiBuDai,
        Enum_ItemID.DaCaiBuDai,

        Enum_ItemID.Skill,

        Enum_ItemID.Revive,
        Enum_ItemID.EnergyItem,
        Enum_ItemID.HPItem,
    };

    const int iPercentTo100 = 100;
    /// <summary>
    /// Chance in percent that a draw wins at all; at 70, a first roll below 70 goes on to pick a
    /// prize.
    /// </summary>
    public int iPercent = 70;
    public List<TestTouZi> listTouZi = new List<TestTouZi>();

    /// <summary>
    /// Weights out of 100 for each prize; they add up to exactly 100, so the cumulative walk in Run
    /// lands on an entry for any second roll below 100.
    /// </summary>
    byte[] arrPercentPerItem = new byte[]
    {
        //中彩布袋，大彩布袋，技能，复活，能量，体力，
         45,  5, 20,  5, 20,  5,
    };

    void Awake()
    {
        if (labelTime != null)
        {
            labelTime.text = attrChouJiangTime.ToString();
        }
        RenderSettings.fog = false;
        RenderSettings.ambientLight = new Color(0.101960786f, 0.101960786f, 0.101960786f);
    }

    void Start()
    {
        
    }

    bool isAbleChouJiang = true;

    void Run()
    {
        // A draw that is still in progress blocks this one until HideResult clears the flag.
        if (!isAbleChouJiang) return;
        if (attrChouJiangTime <= 0)
        {
            QuitChouJiang();
            return;
        }
        isAbleChouJiang = false;
        attrChouJiangTime--;
        int iRandom = dradevan.Tools.ConstTools.RandomInRange(0, iPercentTo100);
        int iType = 0;
        if (iRandom < iPercent)
        {
            iRandom = dradevan.Tools.ConstTools.RandomInRange(0, iPercentTo100);
            int count = arrPercentPerItem.Length;
            int iTemp = 0;
            // Cumulative pick: for a second roll of 50 the running total goes 45, 50, 70, and
            // index 2 (Skill) is chosen, because 50 is not below 45 or 50 but is below 70.
            for (int i = 0; i < count; i++)
            {
                iTemp += arrPercentPerItem[i];
                if (iRandom < iTemp)
                {
                    // A win gives both dice the same face, and the prize is only recorded and
                    // displayed when at least two dice are present.
                    if (listTouZi.Count > 1)
                    {
                        listTouZi[0].SetJiangLi((TestTouZi.Enum_JiangLiType)i);
                        listTouZi[1].SetJiangLi((TestTouZi.Enum_JiangLiType)i);

                        iResult = i;
                        spriteJiangPinIcon.spriteName =  (dradevan.Tools.ConstValue.GetPngNameItem(arrItemID[iResult]));
                        spriteJiangPinIcon.MakePixelPerfect();
                        labelJiangPinName.text = Text.arrItemName[(int)(arrItemID[iResult])];
                        labelJiangPinInfo.text = dradevan.Tools.ConstValue.GetItemMiaoShu(arrItemID[iResult]);
                    }
                    break;
                }
            }
        }
        else
        {
            //没中奖，摇出骰子值
            int iTemp = dradevan.Tools.ConstTools.RandomInRange(0, 5);
            // A loss always shows two different faces: iTemp+2 when that is inside the prize
            // range, otherwise 0. For example iTemp 1 gives faces 3 and 1, while iTemp 4 gives 6,
            // which is out of range, so the faces are 0 and 4.
            iType = iTemp + 1;
            int iType2 = iType + 1;
            iType = iType2;
            iType = iType2 < arrPercentPerItem.Length ? iType : 0;
            if (listTouZi.Count > 1)
            {
                listTouZi[0].SetJiangLi((TestTouZi.Enum_JiangLiType)iType);
                listTouZi[1].SetJiangLi((TestTouZi.Enum_JiangLiType)(iTemp));
            }
            iResult = -1;
        }
        
        for (int i = 0; i < listTouZi.Count; i++)
        {
            listTouZi[i].StartThrow();
        }
        // The result panel appears only after 1.3 seconds, which leaves time for the dice throw.
        StartCoroutine(ShowResult(1.3f));
    }

    IEnumerator ShowResult(float time)
    {
        yield return new WaitForSeconds(time);
        ShowHideResult(true);
        bool showWin = iResult != -1;
        ShowWinUI(showWin);
    }

    void AbleChouJiang()
    {
        isAbleChouJiang = true;
    }

    public void YaoJiang()
    {
        Run();
        ShowHideYaoJiangButton(false);
    }

    public void HideResult()
    {
        // Only a win grants anything: one of the chosen item is added.
        if (iResult != -1)
        {
            if (GodBLL.publicData != null)
            {
                GodBLL.publicData.ChangeItemNum(arrItemID[iResult], 1);
            }
            switch (arrItemID[iResult])
            {
                case Enum_ItemID.DaCaiBuDai:
                    {
                    } break;
                case Enum_ItemID.ZhongCaiBuDai:
                    {
                    } break;
                default:
                    break;
            }
        }
        
        ShowHideResult(false);
        ShowHideYaoJiangButton(true);
        
        // If the last draw has been used, dismissing the result closes the screen with no further
        // button press.
        if (attrChouJiangTime <= 0)
        {
            QuitChouJiang();
        }
        isAbleChouJiang = true;
    }

    void ShowWinUI(bool show)
    {
        if (objGetItemParent != null)
        {
            objGetItemParent.SetActive(show);
        }
        if (objNongetItemParent != null)
        {
            objNongetItemParent.SetActive(!show);
        }
    }

    void ShowHideResult(bool show)
    {
        if (objLingJiang != null)
        {
            objLingJiang.SetActive(show);
        }
    }

    void ShowHideYaoJiangButton(bool show)
    {
        if (objButtonYaoJiang != null)
        {
            objButtonYaoJiang.SetActive(show);
        }
    }

    public static bool IsEnterChouJiang()
    {
        return iChouJiangTime > 0;
    }

    public void QuitChouJiang()
    {
        // Removes the screen at once; the static iChouJiangTime keeps its value.
        DestroyImmediate(gameObject);
    }
    

}
