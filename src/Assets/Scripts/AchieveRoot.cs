/*
 * Builds the achievement screen from GodBLL.missionData.listChengJiu. Start refreshes the states,
 * clears old rows and creates the first iInitLoadNum rows at once. LoadNode then adds the rest one
 * per frame after a short wait, repositioning the grid each time. OneKeyGet claims every finished
 * row and credits its gold, points and items. OnDestroy saves the mission data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using dradevan.Tools;

/// <summary>
/// 成就规则类
/// </summary>
public class AchieveRoot : MonoBehaviour
{
	public GameObject objGrid;
	public AchieveRoot aroot;
	public UIPanel objPanel;
	public UILabel label_num;
    public UILabel label_num_cj;
    public GameObject objLT;
    public GameObject objRT;

    int iLoadIndex = 0;
	/// <summary>
	/// The number of rows Init creates at once. For example, with 25 achievements, 10 appear
	/// immediately and LoadNode adds the other 15.
	/// </summary>
	int iInitLoadNum = 10;
	int iTotalChengJiu = 0;
	int iChengJiuNum = 0;
	string strPrefabName = "ChengJiuNode";
	string strPoolNmae = string.Empty;
	public GameObject objFlashParent;
	public UISprite spriteBg;
	public UIScrollBar bar;
	
	void Start()
    {
        GodBLL.missionData.CheckAllChengJiu(false);

		ClearNode();
        // Init leaves iLoadIndex at the first row not yet created, and the LoadNode coroutine
        // continues from there.
        Init();
        Sort();
        int newWidth = spriteBg.width;
        // The clip region matches the background's width and is 20 pixels shorter.
        int newHeight = spriteBg.height - 20;
        UIPanel pan = objPanel.transform.GetComponent<UIPanel>();
        pan.baseClipRegion = new Vector4(0,0,newWidth, newHeight);
		pan.clipOffset = new Vector2(0, -53);
		
		bar.value = 0;

		StartCoroutine(LoadNode());
		
		DrawChengJiu();

        LoadTop_LR();
    }
	
    void Init()
    {
		//设置总数用的是动态list
		List<MissionCondition> list = GodBLL.missionData.listChengJiu;
		iTotalChengJiu = list.Count;
		
		strPoolNmae = Enum_PoolName.Achieve.ToString();
		Transform trans = null;
		
		Transform transParent = objGrid.transform;
		AchieveLine node = null;
		iLoadIndex = 0;
		while(iLoadIndex < iInitLoadNum && iLoadIndex < iTotalChengJiu)
        {
			trans = ObjectManager.LoadPrefab(strPoolNmae, strPrefabName,transParent);
			// The row name is its index as four digits; for example, 7 becomes "0007".
			trans.name = iLoadIndex.ToString("0000");
			trans.localScale = Vector3.one;

			node = trans.GetComponent<AchieveLine>();
			if(node != null)
            {
				node.achieveRoot = aroot;
				node.ID = trans.name;
				node.Set(list[iLoadIndex]);
			}
            
			iLoadIndex++;
		}
	}

    private void LoadTop_LR()
    {
        GodBLL.ins.LoadTop_LR(null, AnchorLT2.Enum_LT_TYPE.None, objRT.transform, AnchorRT2.Enum_RT_TYPE.JinBi);
    }
	/// <summary>
	/// 显示成就点
	/// </summary>
	public void DrawChengJiu()
    {
        label_num_cj.text = GodBLL.publicData.attrChengJiu.ToString();
    }

    /// <summary>
    /// 清空节点
    /// </summary>
    void ClearNode()
    {
        // Destroy is deferred until the end of the frame, so childCount and the child indices stay
        // the same throughout this loop.
        for (int i = 0; i < objGrid.transform.childCount; i++)
        {
            Destroy(objGrid.transform.GetChild(i).gameObject);
        }
    }

    void OnDestroy()
    {
        GodBLL.missionData.SaveChengJiuData();
    }

    IEnumerator LoadNode()
    {
        yield return new WaitForSeconds(0.2f);

        Transform trans = null;

        Transform transParent = objGrid.transform;
        AchieveLine node = null;

        List<MissionCondition> list = GodBLL.missionData.listChengJiu;
        // Yielding false waits one frame per row, and the index is raised only after that wait.
        while (iLoadIndex < iTotalChengJiu)
        {
            trans = ObjectManager.LoadPrefab(strPoolNmae, strPrefabName, transParent);
            trans.name = iLoadIndex.ToString("0000");
            trans.localScale = Vector3.one;

            node = trans.GetComponent<AchieveLine>();
            if (node != null)
            {
                node.achieveRoot = aroot;
                node.Set(list[iLoadIndex]);
            }
            Sort();
            yield return false;
            iLoadIndex++;
        }
        yield return true;
    }

	
	void Sort()
    {
        UIGrid grid= objGrid.GetComponent<UIGrid>();
        if (grid != null)
        {
            // Only sets a flag; UIGrid moves its children on its own next update.
            grid.repositionNow = true;
        }
    }
	
	public void Click3()
    {
        GodBLL.ins.OtherViewReturnMianMenu();
    }
	
	
	public void OneKeyGet()
    {
		List<MissionCondition> list = GodBLL.missionData.listChengJiu;
		int num = GodBLL.missionData.listChengJiu.Count;
		
		bool haveGet = false;
		
		GodBLL.missionData.CheckAllChengJiu(false);
		
		//成就领取判断
		for(int i = 0; i < objGrid.transform.childCount; i++)
        {
			AchieveLine a1 = objGrid.transform.GetChild(i).GetComponent<AchieveLine>();
			
			// Decides from each row's iState rather than from listChengJiu, and only for rows
			// already under objGrid.
			if(a1.iState == (int)MissionCondition.Enum_ChengJiuState.Finished)
            {
				//在客户端领取成就
				MissionCondition con = null;
				con = a1.con as MissionCondition;
				con.enumChengJiuState = MissionCondition.Enum_ChengJiuState.YiLingQu;
				// Set runs Init again with the claimed state, which updates iState so a second
				// call skips this row.
				a1.Set(con);
				//金币
				GodBLL.publicData.JinBi_Add(con.iAwardMoney);
				//成就点
				GodBLL.publicData.attrChengJiu += con.iPoint;
				//道具
				if (!string.IsNullOrEmpty(con.strAwardItem))
				{
					string[] spl = con.strAwardItem.Split('*');
					int enumIndex = 0;
					int daojuNum = 0;
					int.TryParse(spl[0],out enumIndex);
					if (spl.Length > 1)
					{
						int.TryParse(spl[1],out daojuNum);
					}
					// The item entry uses the same "index*count" form as AchieveLine.Set, and a
					// parse failure gives 0.
					GodBLL.publicData.ChangeItemNum(enumIndex, daojuNum);

					dradevan.Item.Enum_ItemID id_old = (dradevan.Item.Enum_ItemID)GodBLL.publicData.DaoJu_EnumIndex_To_Int(enumIndex);
					CountTools.UM_OtherJiangLi(id_old, daojuNum, 0, Umeng.GA.BonusSource.成就奖励);
				}

                if (con.iAwardMoney > 0)
                {
                    CountTools.UM_EarnCoin(con.iAwardMoney, Umeng.GA.BonusSource.成就奖励);
                }
                haveGet = true;
            }
		}
		
		if (haveGet)
        {
			//显示成就点
			DrawChengJiu();
            //金币UI
            GodBLL.ins.anchorRT.DrawJinBi();
            SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_EarnItem);
		}
		else
        {
			//没有成就可领取
			Transform trans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "没有成就可领取");
			MessageBox.SetMessageBox(trans,MessageBox.Enum_ButtonFlash.None,"确定",string.Empty,"UI_anniu_05", "UI_anniu_05_2",string.Empty,string.Empty);
		}
        
    }
	
	/// <summary>
	/// 关闭界面
	/// </summary>
	public void ClickX()
    {
        GodBLL.ins.LoadMainMenu();
		// DestroyImmediate runs OnDestroy, and with it the save, at once rather than at the end of
		// the frame.
		DestroyImmediate(gameObject);
	}

}//end class
