/*
 * Builds the leaderboard screen. Start asks PaiHangMgr for server rank data, and through
 * cbRankSelect, ShowIphoneList instantiates one objPrefLine row per entry under objParent, stacked
 * downward from pos_y. NewSetData then fills in the player's own rank and distance. A second,
 * local path simulates a ranking from GodBLL.HighMeter with an exponential model. InitMyPaihang
 * generates 18 random neighbours, and InitNewRecord keeps the stored neighbours still near the
 * player and tops them up; both write through PaiHangLine.SaveOnly and then call
 * ShowPaihangRecord, which reads the KeyPaihangbang_ entries back from PlayerPrefs and draws a
 * 10-row page. The close buttons use enum_enterView to decide where to return.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using dradevan.Tools;

public partial class PaiHangRoot : MonoBehaviour
{
    public PaiHangRoot ins;
    public enum EnterViewType
    {
        SelectStage,
        EndlessView,
        MainMenu,
    }
    /// <summary>
    /// ClickX reads this to decide what to restore on close: the footprint popup for EndlessView,
    /// the main menu for MainMenu, and nothing extra for SelectStage.
    /// </summary>
    public PaiHangRoot.EnterViewType enum_enterView;

    void aWake()
    {
        ins = this;
        dradevan.Tools.Debug.LogError("ins  赋值: " + ins);
    }

    public GameObject objBeiJing;
    public GameObject objParent;
    public GameObject objParent2;
    public GameObject objPrefLine;
    public int ranking;

 
    /// <summary>
    /// Rows on one displayed page. ShowPaihangRecord places the player at rank modulo this value,
    /// and the simulated score window is sized so that about this many players fit in it.
    /// </summary>
    int iPeopleOnPaihang = 10;
    int iPeopleForward = 9;		//目标人数为9个人（正常排列）
    int iPeopleBack = 9;
    /// <summary>
    /// A stored record holds up to iPeopleForward entries ahead, the player, and the rest behind: 9
    /// + 1 + 9 = 19, which is 18 numbered keys plus the player's own.
    /// </summary>
    int iPeopleOnRecord = 19;
    int[] iPeopleUpgrade = new int[] { 1, 4, 7 };

    /// <summary>
    /// Row n (counting from 1) sits at local y = pos_y - (n - 1) * iHeight_OneLine, so rows 1, 2
    /// and 3 land at 335, 212 and 89.
    /// </summary>
    int pos_y = 335;
    int iHeight_OneLine = 123;

    /// <summary>
    /// Cap on the number of rows drawn from server data in ShowIphoneList.
    /// </summary>
    int showMax = 20;
    void Start()
    {
        // The callback receives whatever PaiHangMgr delivers; ShowIphoneList draws nothing unless
        // it is a List of RankDataClient.
        PaiHangMgr.Singleton().GetData(this.cbRankSelect);
    }

    /// <summary>
    /// fPopulation is the simulated player count, fBrilliantDis is the distance at which the model
    /// reaches rank 1, and fDishu is approximately e.
    /// </summary>
    static float fPopulation = 7000f;
    static float fBrilliantDis = 9000f;
    static float fDishu = 2.7182817f;
    /// <summary>
    /// Maps a distance to rank = ceil(fPopulation * e^(-meters / s)), where s = fBrilliantDis /
    /// ln(fPopulation) = 9000 / 8.854 ≈ 1016.5. For example, 1017 m gives about 2573.9, so the rank
    /// is 2574 and the win rate is (1 - 2574/7000) * 100 ≈ 63.2. 0 m gives rank 7000 and 9000 m
    /// gives rank 1. When GodBLL.isHighMeter is false, the rank is reported as -1 but the win rate
    /// is still filled in.
    /// </summary>
    public static void PreCalcPaihang(int iMeterCur, ref int iMyPaihang, ref float fMyWinRate)
    {
        float fCommonRatioTemp = -Mathf.Log(1f / fPopulation, fDishu);
        float fBrilliantDisTemp = fBrilliantDis / fCommonRatioTemp;
        float iPeopleBeating;
        iPeopleBeating = Mathf.Pow(fDishu, -iMeterCur / fBrilliantDisTemp) * fPopulation;
        float fDeltaMeter = Mathf.Pow(fDishu, -iMeterCur / fBrilliantDisTemp) * fPopulation / (1f / Mathf.Log(fDishu));

        iMyPaihang = Mathf.CeilToInt(iPeopleBeating);
        fMyWinRate = (1f - iMyPaihang / fPopulation) * 100f;

        if (!GodBLL.isHighMeter)
        {
            iMyPaihang = -1;
        }
    }



    public void Click1()
    {
        dradevan.Tools.Debug.Log("Click1----关卡模式");
    }
    public void Click2()
    {
        dradevan.Tools.Debug.Log("Click2----开始战斗");
    }
    public void Click3()
    {
    }

    //是否重置今天的排名
    void MaybeResetMyPaihang()
    {
        // Regenerates the simulated ranking when the stored login date string differs from today's
        // culture-formatted short date. This method does not store today's date itself.
        string lastLogin = PlayerPrefs.GetString(Enum_PlayerPrefsKey.KeySavedLogin.ToString());
        string nowLogin = DateTime.Now.ToShortDateString();
        if (lastLogin != nowLogin)
        {
            InitMyPaihang();
        }
    }

    /// <summary>
    /// Raises one entry's best distance by a random percentage of iSpan chosen by tier: tier 0
    /// draws 15-30, tier 1 draws 10-20, tier 2 draws 0-10, because integer Random.Range excludes
    /// its upper bound. For example, iSpan 200 at rate 25 adds 200 / 100 * 25 = 50 m. Any other
    /// tier logs an error and leaves the entry unchanged.
    /// </summary>
    void UpgradeAI(ref List<MiniPaiHangLine> theLine, int iIndex, int iDangci, int iSpan)
    {
        int iRate = -1;
        switch (iDangci)
        {
            case 0:
                iRate = UnityEngine.Random.Range(15, 31);
                break;
            case 1:
                iRate = UnityEngine.Random.Range(10, 21);
                break;
            case 2:
                iRate = UnityEngine.Random.Range(0, 11);
                break;
            default:
                dradevan.Tools.Debug.LogError("XXXX");
                return;
        }
        // The amount is computed in float and truncated, so a span of 30 at rate 3 (0.9) adds
        // nothing.
        theLine[iIndex].iMeterBest += (int)(1f * iSpan / 100 * iRate);
    }

    /// <summary>
    /// Builds a fresh simulated neighbourhood around the player's best distance, stores it, then
    /// draws it.
    /// </summary>
    void InitMyPaihang()
    {
        //初始化我的排名，并且获得一个人口比率
        //player们
        int iMyPaihang = 0;
        int iPlayerBestLastTime = GodBLL.HighMeter;
        float fPlayerBestLastTime = iPlayerBestLastTime;

        float fCommonRatioTemp = -Mathf.Log(1f / fPopulation, fDishu);
        float fBrilliantDisTemp = fBrilliantDis / fCommonRatioTemp;


        //求总人口
        float iPopulation;
        // Uses the same model as PreCalcPaihang, so this is the player's rank as a float.
        // fDeltaMeter below is effectively the same number, since ln of fDishu is about 1.
        iPopulation = Mathf.Pow(fDishu, -fPlayerBestLastTime / fBrilliantDisTemp) * fPopulation;
        //求微分
        float fDeltaMeter;
        fDeltaMeter = Mathf.Pow(fDishu, -fPlayerBestLastTime / fBrilliantDisTemp) * fPopulation / (1f / Mathf.Log(fDishu));


        iMyPaihang = Mathf.CeilToInt(iPopulation);

        // Distance span holding about iPeopleOnPaihang players near the player. The model rank
        // falls by rank / s per metre, so 10 people span 10 * s / rank. At 1017 m (rank ≈ 2574),
        // that is about 10 * 1016.5 / 2574 ≈ 3.9 m.
        float fIterval = 1f * iPeopleOnPaihang / fDeltaMeter;
        fIterval *= fBrilliantDisTemp;

        // temp is the distance where the model rank reaches iPeopleOnPaihang: ln(700) * 1016.5 ≈
        // 6659 m. Beyond it, the span is held at that point's value, 10 * s / 10 = s ≈ 1016.5 m,
        // rather than growing toward 10 * s as the rank nears 1.
        float temp = Mathf.Log(fPopulation / iPeopleOnPaihang, fDishu) * fBrilliantDisTemp;
        if (temp < fPlayerBestLastTime)
        {
            float tempInterval = iPeopleOnPaihang * fBrilliantDisTemp / (Mathf.Pow(fDishu, -temp / fBrilliantDisTemp) * fPopulation * Mathf.Log(fDishu));
            fIterval = tempInterval;
        }

        // Neighbours ahead get scores in [best, best + span] and neighbours behind get [best -
        // span clamped at 0, best]. Both ends are rounded to the nearest integer by floor(x +
        // 0.5).
        float fDownRecoder = fPlayerBestLastTime - fIterval;
        fDownRecoder = Mathf.Max(fDownRecoder, 0f);
        float fUpRecoder = fPlayerBestLastTime + fIterval;

        int iUpRecoder = Mathf.FloorToInt(fUpRecoder + 0.5f);
        int iDownrecoder = Mathf.FloorToInt(fDownRecoder + 0.5f);



        int iForward = iPeopleForward;
        int iBack = iPeopleBack;
        //如果不够这么多人
        if (iMyPaihang <= iPeopleForward)
        {
            // Near the top there are fewer places ahead than iPeopleForward, so the spare slots
            // move behind. Rank 3 gives 2 ahead and 16 behind, still 18 neighbours.
            iForward = iMyPaihang - 1;
            iBack = iPeopleOnRecord - 1 - iForward;
        }

        //给前m个人排个序
        int i = 0;
        List<int> listForword = new List<int>();
        for (i = 0; i < iForward; i++)
        {
            // Integer Random.Range excludes its maximum, so the + 1 makes iUpRecoder itself
            // reachable.
            listForword.Add(UnityEngine.Random.Range(iPlayerBestLastTime, iUpRecoder + 1));
        }
        List<int> listBack = new List<int>();
        for (i = 0; i < iBack; i++)
        {
            listBack.Add(UnityEngine.Random.Range(iDownrecoder, iPlayerBestLastTime + 1));
        }


        // Sorting ascending and then reversing puts the highest distance at index 0, matching rank
        // order.
        listForword.Sort();
        listBack.Sort();
        listForword.Reverse();
        listBack.Reverse();

        // iPaihang2 is the 1-based storage slot, kept separate from the absolute rank in
        // iRealGive.
        int iPaihang2 = 1;
        PaiHangName pName = new PaiHangName();
        pName.Init();
        // Absolute rank of the first neighbour ahead. It rises by one per row, so the player's row
        // should land exactly on iMyPaihang; the check below logs an error if it does not.
        int iRealGive = iMyPaihang - iForward;

        for (i = 0; i < listForword.Count; i++)
        {
            int iIndexName = pName.GetNewName();
            PaiHangLine.SaveOnly(iRealGive, pName.strPlayerName[iIndexName], listForword[i], false, iIndexName, iPaihang2);
            iPaihang2++;
            iRealGive++;
        }

        if (iRealGive != iMyPaihang) dradevan.Tools.Debug.LogError("低级错误");
        PaiHangLine.SaveOnly(iRealGive, dradevan.Tools.ConstValue.playerName, iPlayerBestLastTime, true, -1, iPaihang2);
        iPaihang2++;
        iRealGive++;

        for (i = 0; i < listBack.Count; i++)
        {
            int iIndexName = pName.GetNewName();
            // Subtracting 1 keeps the behind slots contiguous with the forward ones, so the 18
            // neighbours fill slots 1 to 18. These are the numbered keys ShowPaihangRecord reads,
            // while the player's row is read from the Self key.
            PaiHangLine.SaveOnly(iRealGive, pName.strPlayerName[iIndexName], listBack[i], false, iIndexName, iPaihang2 - 1);
            iPaihang2++;
            iRealGive++;
        }

        ShowPaihangRecord();
    }

    //排行榜
    private void cbRankSelect(object data)
    {
        ShowIphoneList(data);
    }

    void ShowIphoneList(object rankSelectData)
    {
        // Anything other than a List of RankDataClient, including null, draws nothing and also
        // skips NewSetData.
        List<PaiHangMgr.RankDataClient> selectList = rankSelectData as List<PaiHangMgr.RankDataClient>;
        if (selectList == null)
        {
            return;
        }

        int i = 0;
        string strD1;
        string strD2;
        string strD3;

        // At most showMax (20) rows are drawn, however many entries arrive.
        int iCount = selectList.Count;
        if (iCount > showMax)
        {
            iCount = showMax;
        }

        bool isSelf = false;
        var iRank = 1;
        for (i = 0; i < iCount; i++)
        {
            // Rows are positioned by iRank, which equals i + 1, not by the server rank paiM shown
            // as text.
            GameObject objTemp = Instantiate(objPrefLine, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            objTemp.transform.parent = objParent.transform;
            objTemp.transform.localPosition = new Vector3(0, pos_y - (iRank - 1) * iHeight_OneLine, 0);
            objTemp.transform.localScale = new Vector3(1, 1, 1);



            // The player's row is recognised by name equality with ConstValue.strPlayerName.
            isSelf = dradevan.Tools.ConstValue.strPlayerName == selectList[i].UserName;

            PaiHangLine tempa = objTemp.GetComponent<PaiHangLine>();
            tempa.indexIcon = selectList[i].iconIdx;
            tempa.isShowBg = false;
            // The first three rows never show a background and get fonts 35, 32 and 30. From index
            // 3 on, odd indexes (the 4th, 6th, ... rows) show one.
            if (i > 2)
            {
                tempa.isShowBg = !(0 == (i % 2)); ;
            }

            if (i == 0)
            {
                tempa.label_text1.fontSize = 35;
            }
            if (i == 1)
            {
                tempa.label_text1.fontSize = 32;
            }
            if (i == 2)
            {
                tempa.label_text1.fontSize = 30;
            }


            tempa.Init(selectList[i].paiM.ToString(), selectList[i].UserName,
                        selectList[i].Score.ToString(), isSelf);


            objTemp.SetActive(true);
            iRank++;
        }

        // The player's rank comes from PaiHangMgr.selfPaiMing and the distance from
        // GodBLL.HighMeter.
        NewSetData(PaiHangMgr.Singleton().selfPaiMing, GodBLL.HighMeter);
    }

    //这是前 N 个人，本身补齐后的 N - ~ N + ~
    void ShowPaihangRecord()
    {
        // Expects the 18 numbered KeyPaihangbang_ entries and KeyPaihangbang_Self. A missing key
        // is only logged, and GetString's default value is still passed to MiniPaiHangLine.Init.
        int iPlayerBestLastTime = GodBLL.HighMeter;
        PaiHangName pName = new PaiHangName();


        string playerName = dradevan.Tools.ConstValue.playerName;

        var listAlive = new List<MiniPaiHangLine>();
        string strKey;
        var i = 0;
        for (i = 0; i < iPeopleOnRecord - 1; i++)
        {
            strKey = "KeyPaihangbang_" + (i + 1).ToString();
            if (!PlayerPrefs.HasKey(strKey))
            {
                dradevan.Tools.Debug.LogError("yanzhong bug");
            }
            string strRecord = PlayerPrefs.GetString(strKey);
            MiniPaiHangLine temp = new MiniPaiHangLine();
            temp.Init(strRecord, false);
            listAlive.Add(temp);
        }


        MiniPaiHangLine myMini = new MiniPaiHangLine();

        string strKeySelf = "KeyPaihangbang_Self";
        if (!PlayerPrefs.HasKey(strKeySelf))
        {
            dradevan.Tools.Debug.LogError("yanzhong bug");
        }
        string strRecordSelf = PlayerPrefs.GetString(strKeySelf);
        myMini.Init(strRecordSelf, true);

        // The player's position on a 10-row page. Rank 23 gives 3; rank 30 gives 0, which becomes
        // 10, putting the player on the last row.
        int iIndexOfMy = myMini.iPaihangID % (iPeopleOnPaihang);
        if (iIndexOfMy == 0) iIndexOfMy = iPeopleOnPaihang;//赋值为最大

        // Drops entries from the front so exactly iIndexOfMy - 1 entries remain ahead of the
        // player. For example, iMyOrder 10 with iIndexOfMy 3 removes 7, leaving the two nearest
        // entries ahead at indexes 0 and 1.
        for (i = 0; i < myMini.iMyOrder - iIndexOfMy; i++)
        {
            listAlive.RemoveAt(0);
        }


        for (i = 0; i < iIndexOfMy - 1; i++)
        {
            GameObject objTemp = Instantiate(objPrefLine, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            objTemp.transform.parent = objParent.transform;
            objTemp.transform.localPosition = new Vector3(0, pos_y - (i + 1 - 1) * iHeight_OneLine, 0);
            objTemp.transform.localScale = new Vector3(1, 1, 1);


            PaiHangLine tempa = objTemp.GetComponent<PaiHangLine>();
            tempa.Init(listAlive[i].iPaihangID.ToString(),
                        pName.strPlayerName[listAlive[i].iIndexName],
                        listAlive[i].iMeterBest.ToString(), false);

            objTemp.SetActive(true);
        }


        // The player's own row goes at row iIndexOfMy and is named after the player.
        GameObject objTemp2 = Instantiate(objPrefLine, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        objTemp2.transform.parent = objParent.transform;
        objTemp2.name = playerName;
        objTemp2.transform.localPosition = new Vector3(0, pos_y - (iIndexOfMy - 1) * iHeight_OneLine, 0);
        objTemp2.transform.localScale = new Vector3(1, 1, 1);


        PaiHangLine tempa2 = objTemp2.GetComponent<PaiHangLine>();
        tempa2.Init(myMini.iPaihangID.ToString(), playerName ,
                    myMini.iMeterBest.ToString(), true);

        objTemp2.SetActive(true);


        // i continues from iIndexOfMy - 1, so listAlive[i] is now the first entry behind the
        // player. Each row is placed one slot lower (i + 1) to skip the player's row, and the page
        // ends after iPeopleOnPaihang rows.
        for (; i < iPeopleOnPaihang - 1; i++)
        {
            GameObject objTemp = Instantiate(objPrefLine, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            objTemp.transform.parent = objParent.transform;
            objTemp.transform.localPosition = new Vector3(0, pos_y - (i + 1) * iHeight_OneLine, 0);
            objTemp.transform.localScale = new Vector3(1, 1, 1);



            PaiHangLine tempa = objTemp.GetComponent<PaiHangLine>();
            tempa.Init(listAlive[i].iPaihangID.ToString(),
                        pName.strPlayerName[listAlive[i].iIndexName],
                        listAlive[i].iMeterBest.ToString(), false);

            objTemp.SetActive(true);
        }
    }


    
    //用于保存无<尽>最高纪录并初始化，玩家排名
    void InitNewRecord()
    {
        // Repeats the window calculation from InitMyPaihang for the current best distance, but
        // reuses the stored neighbours that still fit inside the new window.
        int iPlayerBestLastTime = GodBLL.HighMeter;
        float fPlayerBestLastTime = iPlayerBestLastTime;

        string playerName = dradevan.Tools.ConstValue.playerName;

        {
            //初始化我的排名，并且获得一个人口比率
            //player们
            int iMyPaihang = 0;

            float fCommonRatioTemp = -Mathf.Log(1f / fPopulation, fDishu);
            float fBrilliantDisTemp = fBrilliantDis / fCommonRatioTemp;


            //求总人口
            float iPopulation;
            iPopulation = Mathf.Pow(fDishu, -fPlayerBestLastTime / fBrilliantDisTemp) * fPopulation;
            //求微分
            float fDeltaMeter;
            fDeltaMeter = Mathf.Pow(fDishu, -fPlayerBestLastTime / fBrilliantDisTemp) * fPopulation / (1f / Mathf.Log(fDishu));




            iMyPaihang = Mathf.CeilToInt(iPopulation);

            float fIterval = 1f * iPeopleOnPaihang / fDeltaMeter;
            fIterval *= fBrilliantDisTemp;

            float temp = Mathf.Log(fPopulation / iPeopleOnPaihang, fDishu) * fBrilliantDisTemp;
            if (temp < fPlayerBestLastTime)
            {
                float tempInterval = iPeopleOnPaihang * fBrilliantDisTemp / (Mathf.Pow(fDishu, -temp / fBrilliantDisTemp) * fPopulation * Mathf.Log(fDishu));
                fIterval = tempInterval;
            }

            float fDownRecoder = fPlayerBestLastTime - fIterval;
            fDownRecoder = Mathf.Max(fDownRecoder, 0f);
            float fUpRecoder = fPlayerBestLastTime + fIterval;

            int iUpRecoder = Mathf.FloorToInt(fUpRecoder + 0.5f);
            int iDownrecoder = Mathf.FloorToInt(fDownRecoder + 0.5f);





            var listAlive = new List<MiniPaiHangLine>();
            var listUpgrade = new List<MiniPaiHangLine>();
            var listSame = new List<MiniPaiHangLine>();
            PaiHangName pName = new PaiHangName();
            pName.Init();
            int i = 0;
            {
                string strKey;

                for (i = 0; i < iPeopleOnRecord - 1; i++)
                {
                    strKey = "KeyPaihangbang_" + (i + 1).ToString();
                    if (!PlayerPrefs.HasKey(strKey))
                    {
                        dradevan.Tools.Debug.LogError("yanzhong bug");


                    }
                    string strRecord = PlayerPrefs.GetString(strKey);
                    MiniPaiHangLine tempLine = new MiniPaiHangLine();
                    tempLine.Init(strRecord, false);
                    listAlive.Add(tempLine);
                    // Marks each stored name as taken so GetNewName does not hand it out again for
                    // padding entries.
                    pName.bSelected[listAlive[i].iIndexName] = true;


                    // Stored entries below the new window's lower end are dropped. Those above the
                    // player's best stay ahead; those equal or lower go behind.
                    if (listAlive[i].iMeterBest >= iDownrecoder)
                    {
                        if (listAlive[i].iMeterBest > iPlayerBestLastTime)
                        {
                            listUpgrade.Add(listAlive[i]);
                        }
                        else
                        {
                            listSame.Add(listAlive[i]);
                        }
                    }
                }
            }

            // Entries are read in slot order, so the last one ahead is the lowest-ranked entry
            // still beating the player, and the player can rank no better than one below it. For
            // example, a computed rank of 40 with that entry at 45 gives 46.
            if (listUpgrade.Count != 0)
            {
                int iTempNumber = listUpgrade[listUpgrade.Count - 1].iPaihangID + 1;
                iMyPaihang = Mathf.Max(iTempNumber, iMyPaihang);
            }
            int iForward = iPeopleForward;
            int iBack = iPeopleBack;
            //如果不够这么多人
            if (iMyPaihang <= iPeopleForward)
            {
                iForward = iMyPaihang - 1;
                iBack = iPeopleOnRecord - 1 - iForward;
            }


            //给前m个人排个序

            i = listUpgrade.Count;
            // Pads the ahead list only up to iForward, starting from its current count, using new
            // names and random scores in [best, iUpRecoder].
            for (; i < iForward; i++)
            {
                int itR = UnityEngine.Random.Range(iPlayerBestLastTime, iUpRecoder + 1);
                listUpgrade.Add(new MiniPaiHangLine(pName.GetNewName(), itR));
            }
            // Descending order, as in InitMyPaihang, so rank numbers follow distance.
            listUpgrade.Sort();
            listUpgrade.Reverse();

            //给后n个人排个序
            i = listSame.Count;
            // Pads the behind list up to iBack with scores in [iDownrecoder, best].
            for (; i < iBack; i++)
            {
                int itR = UnityEngine.Random.Range(iDownrecoder, iPlayerBestLastTime + 1);

                listSame.Add(new MiniPaiHangLine(pName.GetNewName(), itR));
            }
            listSame.Sort();
            listSame.Reverse();

            int iPaihang2 = 1;
            // Ranks and slots are numbered the same way as in InitMyPaihang, with the behind slots
            // shifted by one.
            int iRealGive = iMyPaihang - iForward;
            i = 0;
            for (i = 0; i < listUpgrade.Count; i++)
            {
                int iIndexName = listUpgrade[i].iIndexName;
                PaiHangLine.SaveOnly(iRealGive, pName.strPlayerName[iIndexName], listUpgrade[i].iMeterBest, false, iIndexName,
                        iPaihang2);
                iPaihang2++;
                iRealGive++;
            }

            if (iRealGive != iMyPaihang) dradevan.Tools.Debug.LogError("低级错误");
            PaiHangLine.SaveOnly(iRealGive, playerName, iPlayerBestLastTime, true, -1, iPaihang2);
            iPaihang2++;
            iRealGive++;

            for (i = 0; i < listSame.Count; i++)
            {
                int iIndexName = listSame[i].iIndexName;
                PaiHangLine.SaveOnly(iRealGive, pName.strPlayerName[iIndexName], listSame[i].iMeterBest, false, iIndexName,
                        iPaihang2 - 1);
                iPaihang2++;
                iRealGive++;
            }
        }


        // Draws the page from the stored entries.
        ShowPaihangRecord();
    }

    /// <summary>
    /// Closes this view and loads the main menu. An open footprint popup is destroyed and its
    /// record cleared first.
    /// </summary>
    public void ClickMain()
    {
        if (Footprint_CS.isOpenFoot)
        {
            DestroyImmediate(Footprint_CS.Popup().obj);
            Footprint_CS.Clear();
        }

        GodBLL.ins.LoadMainMenu();
        DestroyImmediate(gameObject);
    }
    /// <summary>
    /// If ClickX_Teach shows its prompt, the view stays open. Otherwise the return target depends
    /// on enum_enterView, and both the background and this view are destroyed.
    /// </summary>
    public void ClickX()
    {
        if (ClickX_Teach())
        {
            return;
        }

        switch (enum_enterView)
        {
            case PaiHangRoot.EnterViewType.EndlessView:
                if (Footprint_CS.isOpenFoot)
                {
                    Footprint_CS.Popup().obj.SetActive(true);
                    Footprint_CS.Clear();
                }
                break;
            case PaiHangRoot.EnterViewType.MainMenu:
                GodBLL.ins.LoadMainMenu();
                break;
        }


        if (objBeiJing != null) DestroyImmediate(objBeiJing);
        DestroyImmediate(gameObject);
    }
    /// <summary>
    /// Offers the prompt only once: the key is set as soon as the conditions hold, even when level
    /// is not 1 and nothing is shown. It requires a saved player name and a form type other than
    /// the EnumLength marker. Returns true only when the message box was shown.
    /// </summary>
    public bool ClickX_Teach()
    {
        string strKey = Enum_PlayerPrefsKey.KeyTeachUpgradeFensi.ToString();
        if (!PlayerPrefs.HasKey(strKey)
            && PlayerPrefs.HasKey(Enum_PlayerPrefsKey.KeyPlayerName.ToString())
            && GodBLL.formType_NSNS!= RoleData.NSNS_FormType.EnumLength
            && GodBLL.IsHaveChongKe(GodBLL.formType_NSNS))
        {
            PlayerPrefs.SetInt(strKey, 1);
            int level = GodBLL.NSNS_formData[(int)GodBLL.formType_NSNS].level;
            if (level == 1)
            {
                Transform trans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK
                    , "想拿到更高的成绩吗？ 那就赶快提高冲客等级吧"
                    , ClickHuaZhuangjian, null);
                MessageBox.SetMessageBox(trans, MessageBox.Enum_ButtonFlash.None
                    , "确定", string.Empty, "UI_anniu_05", "UI_anniu_05_2", string.Empty, string.Empty);
                return true;
            }
        }
        return false;
    }
    private void ClickHuaZhuangjian()
    {
        GodBLL.ins.ClearUI();
        GodBLL.ins.isShowLogoView = false;

        // Only if the prefab loads are the teach panel shown and this view destroyed. Otherwise
        // the error is logged and the view remains after ClearUI has already run.
        var uiObj = dradevan.Tools.ConstTools.NewPrefab(Enum_PrefabName.HuaZhuangJianRoot_33.ToString()
            , Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (uiObj)
        {
            Footprint_CS.Clear();
            GodBLL.ins.ShowTeach_SpanPanel(Enum_TeachGroup.UpgradeFensi);

            if (objBeiJing != null) DestroyImmediate(objBeiJing);
            DestroyImmediate(gameObject);
        }
        else
        {
            dradevan.Tools.Debug.LogError("严重错误");
        }
    }


    public GameObject objParent_LT;
    public GameObject objParent_RT;
    void LoadTop_LR()
    {
        // Top bar with nothing on the left and the JinBi display under objParent_RT.
        GodBLL.ins.LoadTop_LR(null, AnchorLT2.Enum_LT_TYPE.None
            , objParent_RT.transform, AnchorRT2.Enum_RT_TYPE.JinBi);
    }



    public GameObject obj_10;
    public GameObject obj_Num;
    public UILabel label_juli_33;
    public NumToSprite_CS numToSprite_CS;
    public void NewSetData(int mingci_my, int juli_my)
    {
        // A best distance of 0 shows the obj_10 placeholder instead of digits. Otherwise mingci_my
        // is drawn as sprite digits and juli_my as the distance text. The zero test uses
        // GodBLL.HighMeter, not juli_my.
        int iHighmeter_my = GodBLL.HighMeter;
        if (iHighmeter_my == 0)
        {
            obj_10.SetActive(true);
            obj_Num.SetActive(false);
            label_juli_33.text = "0米";
        }
        else
        {
            obj_10.SetActive(false);
            numToSprite_CS.SetNum(mingci_my, NumToSprite_CS.Enum_NumNameType._c);
            obj_Num.SetActive(true);
            label_juli_33.text = juli_my + "米";
        }
    }
}
