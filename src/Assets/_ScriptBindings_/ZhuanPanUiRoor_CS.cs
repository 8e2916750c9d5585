/*
 * Lucky-wheel panel. At start it loads the stored spin count and reads three things from each
 * wheel config node: a tier probability from field 2, reward weights from field 4 and a reward
 * list from field 3. InitRan picks a tier from cumulative ranges, maps it to a wheel slot, and
 * calls InitDaoJuJiangLi, which picks a weighted reward inside that tier and grants it without a
 * popup. PiaoZi later shows the popup for that pending reward, and ShowEffect reveals the effect
 * that InitEffect prepared. Start must run before InitRan because it builds the ranges.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan.Tools;
using dradevan.Item;

public class ZhuanPanUiRoor_CS : MonoBehaviour {

    /// <summary>
    /// Five angle pairs; the first spans 323 to 34, wrapping past 360.
    /// </summary>
    [HideInInspector]
    public float[,] fRangeAngle = {
                                  { 323, 34 },
                                  { 34, 107 },
                                  { 107, 180 },
                                  { 180, 252 },
		                          { 252, 323 }
                             };
    public static string Key_ChouJiang = "Key_ChouJiang";

    /// <summary>
    /// Static spin count shared by every instance, reloaded from PlayerPrefs by GetChouJiangTimes.
    /// </summary>
    public static int iZhuanPan_num; 

    public UILabel labelTimes;

    public GameObject[] objEffect; 

    /// <summary>
    /// Sum of all tier probabilities, used as the upper bound of InitRan's draw.
    /// </summary>
    int iGaiLv_num; 
    int[] iGaiLv;
    int ID_Level;
    /// <summary>
    /// Cumulative half-open range of each tier, built by TongJiQuanZhong in Start.
    /// </summary>
    int[,] iRange; 
    int[] iQuanZhong_Num;
    int[,] iRange_QuanZhong;
    
    List<int[]> List_QuanZhong = new List<int[]>();
    List<string> List_DaoJu = new List<string>();

    int num_jiangli;
    int ID_5_LiBao;
    int ID_5_Item;

    bool isPiaoZi;
    bool isPiaoZi_LiBao;

    enum Enum_BaoXiang_Type
    {
        None,
        普通礼包,
        高级礼包,
        豪华礼包,
    }

    Enum_ItemID item = Enum_ItemID.None;

    public GameObject objTiShi;

    public GameObject objPanel2;

    public GameObject objKey_RB;

    public GameObject objGo, objGo_2;
    // Use this for initialization
    void Start()
    {
        if (objTiShi)
        {
            objTiShi.SetActive(false);
        }
        objKey_RB.SetActive(true);
        GetChouJiangTimes();
        ShowTimes();

        // One config node per tier; len sizes all the per-tier arrays.
        int len = GodBLL.publicData.List_Active_Data_ZhuanPan.Count;
        iGaiLv = new int[len];
        iQuanZhong_Num = new int[len];
        List_QuanZhong.Clear();
        List_DaoJu.Clear();
        iGaiLv_num = 0;
        for (int i = 0; i < len; i++)
        {
            Active_Data_Node node = GodBLL.publicData.List_Active_Data_ZhuanPan[i];
            int index = 2;
            // int.Parse throws on a non-integer field, which stops Start before the ranges are
            // built.
            iGaiLv[i] = int.Parse(node.strStageStarData[index]);
            iGaiLv_num += iGaiLv[i];

            dradevan.Tools.Debug.Log("iGaiLv[" + i + "]: " + iGaiLv[i]);

            iQuanZhong_Num[i] = 0;
            index = 4;
            // Colon-separated weights; for example "5:3:2" gives a weight total of 10 for this
            // tier.
            string[] strQuanzhong = node.strStageStarData[index].Split(':'); //权重
            int[] iQuanZhong = new int[strQuanzhong.Length];
            for (int k = 0; k < strQuanzhong.Length; k++)
            {
                iQuanZhong[k] = int.Parse(strQuanzhong[k]);
                iQuanZhong_Num[i] += iQuanZhong[k];
            }
            List_QuanZhong.Add(iQuanZhong);
            index = 3;
            List_DaoJu.Add(node.strStageStarData[index]);
        }
        iRange = new int[len, 2];
        TongJiQuanZhong(ref iRange, iGaiLv);
    }

    /// <summary>
    /// Turns weights into consecutive half-open ranges, so weights {5,3,2} give [0,5), [5,8) and
    /// [8,10). qujian must already have one row per weight.
    /// </summary>
    void TongJiQuanZhong(ref int[,] qujian, int[] quanzhong)
    {
        for (int i = 0; i < qujian.GetLength(0); i++)
        {
            if (i == 0)
            {
                qujian[i, 0] = 0;
                qujian[i, 1] = quanzhong[i];
            }
            else
            {
                qujian[i, 0] = qujian[i - 1, 1];
                qujian[i, 1] = qujian[i, 0] + quanzhong[i];
            }
        }
    }

    /// <summary>
    /// Draws a value from 0 to max and returns the index of the range that contains it; when the
    /// draw lies in no range, result keeps its incoming value.
    /// </summary>
    void Rand_In_Range(int[,] array, int max, ref int result)
    {
        int posWhat = ConstTools.RandomInRange(0, max);
        for (int i = 0; i < array.GetLength(0); i++)
        {
            if (posWhat >= array[i, 0] && posWhat < array[i, 1])
            {
                result = i;
            }
        }
    }

    /// <summary>
    /// Re-reads the stored count before adding, so the static value is current, and clamps the
    /// total at 0; stored 1 plus num -3 saves 0.
    /// </summary>
    public static void SaveChouJiangTimes(int num)
    {
        GetChouJiangTimes();
        iZhuanPan_num += num;
        if (iZhuanPan_num <= 0)
        {
            iZhuanPan_num = 0;
        }
        PlayerPrefs.SetInt(Key_ChouJiang, iZhuanPan_num);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes 0 under the key when it is absent, so the key exists afterwards.
    /// </summary>
    public static void GetChouJiangTimes()
    {
        iZhuanPan_num = 0;
        if (PlayerPrefs.HasKey(Key_ChouJiang))
        {
            iZhuanPan_num = PlayerPrefs.GetInt(Key_ChouJiang);
        }
        else
        {
            PlayerPrefs.SetInt(Key_ChouJiang, iZhuanPan_num);
        }
        PlayerPrefs.Save();
    }

    public void ShowTimes()
    {
        labelTimes.text = iZhuanPan_num.ToString();
    }

    /// <summary>
    /// ID_Level is 1-based; when it is 0 (no tier matched) nothing is granted and isPiaoZi is left
    /// unchanged.
    /// </summary>
    void InitDaoJuJiangLi()
    {
        int index = ID_Level - 1;
		int posWhat = 0;
        if (index >= 0 && index < List_QuanZhong.Count)
        {
            iRange_QuanZhong = new int[List_QuanZhong[index].Length, 2];
            TongJiQuanZhong(ref iRange_QuanZhong, List_QuanZhong[index]);
            Rand_In_Range(iRange_QuanZhong, iQuanZhong_Num[index], ref posWhat);
            string[] strJiangLi = List_DaoJu[index].Split(':');
            // Each reward entry reads "id*num", and posWhat indexes the reward list with the
            // weight index, so both lists need the same number of entries.
            string[] strJiangLi_DaoJu = strJiangLi[posWhat].Split('*');
            int id = int.Parse(strJiangLi_DaoJu[0]);
            int num = int.Parse(strJiangLi_DaoJu[1]);
			// Ids 60001–60004 go through Activity_ChangeWordNum and are kept in ID_5_Item for
			// PiaoZi. Ids 30000–39999 are granted as gift packs by id, and any other id is granted
			// as an ordinary item.
			if(id >= 60001 && id <= 60004)
			{
			ID_5_Item = id;
			item = (Enum_ItemID)GodBLL.publicData.DaoJu_EnumIndex_To_Int(id);
			num_jiangli = num;
			GodBLL.publicData.Activity_ChangeWordNum(strJiangLi_DaoJu[0],num_jiangli);
			}
			else if(id >= 30000 && id <= 39999)
			{
			isPiaoZi_LiBao = true;
			ID_5_LiBao = id;
			GodBLL.publicData.LiBao_Read_Save_No_PiaoZi((Read_Data_33.Enum_ID_LiBao)id, Umeng.GA.BonusSource.转盘抽奖);
			}
			else
			{
			item = (Enum_ItemID)GodBLL.publicData.DaoJu_EnumIndex_To_Int(id);
			num_jiangli = num;
			GodBLL.publicData.ChangeItemNum_No_PiaoZi(item, num_jiangli);
			}
			
            // Marks a granted reward that PiaoZi has still to show.
            isPiaoZi = true;
        }
		dradevan.Tools.Debug.LogError("===isPiaoZi: "+isPiaoZi);
    }

    /// <summary>
    /// Shows the pending reward's popup only once, because it clears the flags first; it re-enables
    /// the key button on every call.
    /// </summary>
    public void PiaoZi()
    {
        if(isPiaoZi)
        {
            isPiaoZi = false;
			if(isPiaoZi_LiBao)
			{
			isPiaoZi_LiBao = false;
			GodBLL.publicData.LiBao_PiaoZi((Read_Data_33.Enum_ID_LiBao)ID_5_LiBao);
			}
			else
			{
            PopupLabelBLL.ShowEarnItem(Vector3.zero, ConstValue.GetNameItem(item), num_jiangli.ToString(), ConstValue.GetPngNameItem(item));
			if(ID_5_Item >= 60001 && ID_5_Item <= 60004)
			{
			Active_Data_Static.ins.Judge_Words();
			Active_Data_Static.ins.JieSuan_JiangLi_PiaoZi(objPanel2.transform);
			ID_5_Item = 0;
			}
			} 
        }
        objKey_RB.SetActive(true);
    }

    /// <summary>
    /// Hides the five slot effects, then loads one under slot index: slot 1 gets effect 2, slot 4
    /// gets effect 1, and the rest get effect 3. objEffect needs at least five entries.
    /// </summary>
    public void InitEffect(int index)
    {
        objEffect[0].SetActive(false);
        objEffect[1].SetActive(false);
        objEffect[2].SetActive(false);
        objEffect[3].SetActive(false);
        objEffect[4].SetActive(false);
        string nameEffect = "Eff_UI_choujiang";
        string strEffName = string.Empty;
        if (index == 1)
        {
            strEffName = nameEffect + "2";
        }
        else if (index == 4)
        {
            strEffName = nameEffect + "1";
        }
        else
        {
            strEffName = nameEffect + "3";
        }
        ConstTools.NewPrefab_Effect(strEffName, objEffect[index].transform);
    }
    /// <summary>
    /// Hides the key button for the spin, picks a tier and writes the chosen slot index into
    /// iValue.
    /// </summary>
    public void InitRan(ref int iValue)
    {
        objKey_RB.SetActive(false);
        // Example: probabilities {50,30,20} give ranges [0,50), [50,80) and [80,100), so a draw of
        // 65 gives ID_Level 2 and slot 1.
        int iRan = ConstTools.RandomExceptMax(0, iGaiLv_num);
        ID_Level = 0;
        for (int i = 0; i < iRange.GetLength(0); i++)
        {
            if (iRan >= iRange[i, 0] && iRan < iRange[i, 1])
            {
                ID_Level = i + 1;
                break;
            }
        }
        // Tier 1 picks one of slots 0, 2 and 3 by a random index; tiers outside 1–3 leave iValue
        // as it was passed in.
        switch (ID_Level)
        {
            case 1:
                int[] temp = { 0, 2, 3 };
                int iRan2 = ConstTools.RandomInRange(0, temp.Length - 1);
                iValue = temp[iRan2];
                break;
            case 2:
                iValue = 1;
                break;
            case 3:
                iValue = 4;
                break;
        }
        dradevan.Tools.Debug.Log("抽宝箱的总概率 iGaiLv_num: "+ iGaiLv_num+ "  当前ran: "+ iRan+ "  抽中的宝箱ID等级: "+ ID_Level + "  iValue: " + iValue);
        InitDaoJuJiangLi();
        InitEffect(iValue);
    }
    public void ShowEffect(int index)
    {
        objEffect[index].SetActive(true);
    }

    public void Click_ShowTishi()
    {
        if (objTiShi)
            objTiShi.SetActive(true);
    }

    public void Click_CloseTishi()
    {
        if (objTiShi)
        {
            objTiShi.SetActive(false);
        }
        // When the item panel prefab is created, sets it to enter on the gift-pack view and calls
        // ClearUI_NoAll with that panel's name.
        var tf = ConstTools.NewPrefab(Enum_PrefabName.DaoJuUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (tf)
        {
            DaoJuUiRoot.typeEnter = DaoJuUiRoot.EnumTypeEnter.DaoJu_LiBao;
            GodBLL.ins.ClearUI_NoAll(Enum_PrefabName.DaoJuUiRoot_33.ToString());
        }
    }


    public void Click_Back()
    {
        if (gameObject)
            Destroy(gameObject);
    }
}
