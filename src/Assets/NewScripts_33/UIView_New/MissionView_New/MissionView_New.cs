/*
 * Runs the mission screen. Awake loads the top-right coin anchor, builds up to three
 * MissionNode_New rows from GodBLL.missionData.arrCurrentMissionData, and then shows the current
 * main mission from GodBLL.publicData.list_Mission_Main. After a row is claimed, RefreshNewMission
 * puts the next mission of that order into its slot with a scale tween. The main-mission panel
 * reads the row's columns, asks publicData.JudgeType whether it is done, and ClickOver grants the
 * rewards, saves the next index and redraws. Once the stored index reaches the list's count,
 * objView_over is shown instead of objView.
 */
using UnityEngine;
using dradevan.Tools;

/// <summary>
/// 这是一个任务系统,
/// </summary>
public class MissionView_New : MonoBehaviour
{
	/// <summary>
	/// Rows receive this reference rather than this as their owner, so their RefreshNewMission and
	/// RefreshColorJinBi calls go to whatever it points to.
	/// </summary>
	public MissionView_New mission;
	public GameObject objCamera;

	public GameObject objParent;
	private MissionCondition[] con;

	public GameObject objParent_LT;
	public GameObject objParent_RT;

	public MissionNode_New[] missionNode_New_old; //旧的任务.

	// 任务界面
	public UILabel label_name;//任务名称
	public UILabel label_show;//描述
	public UILabel label_jinbi;
	public UILabel label_daoju;

	public GameObject objKey_go;
	public GameObject objKey_over;

	public GameObject objView;
	public GameObject objView_over;

	string name_node = "Mission_UI_Node_33";
	/// <summary>
	/// x, top y and row spacing: row i sits at (0, -25 - 193*i), so row 2 is at y = -411.
	/// </summary>
	int[] pos = new int[]{0, -25, 193};
	private int missionType;
	private int iNum_X;
	private int iNum_Y;
	private int iNum_Z;
	private int item_id_5;
	private int item_num;
	private int i_jinbi;

	public UISprite sprite_icon;
	public UISprite sprite_icon_bg;
	public UISprite sprite_icon_bg_2;

	public TweenScale ts_1;
	public TweenScale ts_2;

	#region 主线任务相关. MissionMain_Data_Node
	private MissionMain_Data_Node mmNode; //主线任务当前的对象.
	private bool isOvered;
	/// <summary>
	/// Both initial values are replaced from GodBLL.publicData in InitMainMissionView.
	/// </summary>
	private int iFinal = 3; //主线任务的总数量.
	private int index_curr = 2; //主线任务当前的索引.
	private bool isRefresh;
	#endregion

	void Awake() 
	{
		GodBLL.ins.LoadTop_LR (null, AnchorLT2.Enum_LT_TYPE.None, objParent_RT.transform, AnchorRT2.Enum_RT_TYPE.JinBi);

		InitMissionPos ();

		InitMainMissionView ();
	}

	void InitMissionPos()
	{
		//检测
		GodBLL.missionData.CheckMission ();

		// Fixed at three, so arrCurrentMissionData needs at least three entries.
		int lentemp = 3;
		this.con = new MissionCondition[lentemp];
		this.missionNode_New_old = new MissionNode_New[lentemp];

		for (int i=0; i<lentemp; i++) {
			this.con[i] = GodBLL.missionData.arrCurrentMissionData[i];
			// A null condition gets no prefab and leaves missionNode_New_old[i] null, which
			// RefreshColorJinBi skips.
			Transform obj = this.con[i] != null ? dradevan.Tools.ConstTools.LoadNewPrefab(name_node, Enum_PrefabType.UI, objParent.transform) : null;
			if (this.con[i] != null && obj) {
				obj.name = name_node + "_" + i;
				obj.localPosition = new Vector3(pos[0], pos[1] - i * pos[2], 0);
				MissionNode_New nn = obj.GetComponent<MissionNode_New>();
				nn.InitData(i, this.con[i], mission, false);

				this.missionNode_New_old[i] = nn;
			}
		}
	}

	/// <summary>
	/// 刷新新的任务.
	/// </summary>
	public bool RefreshNewMission(int index)
	{
		this.con[index] = null;
		this.missionNode_New_old[index] = null;

		// The slot's replacement is the mission after its stored order number. When GetNewMission
		// returns null, the slot stays empty and false is returned.
		int i = GodBLL.missionData.index_mission_order[index]+1;
		this.con[index] = GodBLL.missionData.GetNewMission(index, i);
		if (this.con[index] != null)
		{
			Transform obj = null;
			string url = dradevan.Tools.ConstTools.GetPrefabPath(name_node, Enum_PrefabType.UI);
			GameObject objLoad = Resources.Load(url) as GameObject;
			GameObject newObj = Instantiate(objLoad, Vector3.zero, Quaternion.identity) as GameObject;
			newObj.transform.parent = objParent.transform;
			obj = newObj.transform;
			// Scale starts at zero, and the row's tween then grows it from 0.1 to 1.
			obj.localScale = new Vector3(0, 0, 1);

			obj.name = name_node + "_" + index;
			obj.localPosition = new Vector3(pos[0], pos[1] - index * pos[2], 0);
			MissionNode_New ind = obj.GetComponent<MissionNode_New>();
			ind.InitData(index, this.con[index], mission, true);

			ind.tp.from = new Vector3(0.1f, 0.1f, 0);
			ind.tp.to = new Vector3(1, 1, 0);
			ind.tp.enabled = true;

			// Recorded only after the row is built and only for a non-null mission.
			GodBLL.missionData.SetNewMission(this.con[index], index);

			this.missionNode_New_old[index] = ind;

			// Every row is recoloured, since the claim or skip may have changed the coin total.
			RefreshColorJinBi();

			return true;
		}

		return false;
	}

	public void RefreshColorJinBi()
	{
		for (int i=0; i<this.missionNode_New_old.Length; i++) {
			if (this.missionNode_New_old[i] != null) {
				this.missionNode_New_old[i].Refresh_Color_JinBi();
			}
		}
	}

	public void ClickMain()
	{
        GodBLL.ins.LoadMainMenu();
        DestroyImmediate(this.gameObject);
	}







	#region 主线任务.
	void InitMainMissionView()
	{
		// With five main missions and a stored index of 5, index_curr >= iFinal, so objView_over
		// is shown.
		index_curr = GodBLL.publicData.index_Mission_Main;
		iFinal = GodBLL.publicData.list_Mission_Main.Count;
		dradevan.Tools.Debug.Log("主线任务当前索引:" + index_curr + "----------主线任务的数量:" + iFinal);

		this.ts_1.enabled = false;
		this.ts_2.enabled = false;

		if (index_curr >= iFinal)
		{
			this.objView.SetActive(false);
			this.ts_1.enabled = false;
			this.objView_over.SetActive(true);


			// isRefresh is set only by RefreshMissionMain, so the tweens play after a claim and
			// not on the first opening.
			if (this.isRefresh) {
				this.isRefresh = false;
				ts_2.from = new Vector3(0.1f, 0.1f, 1);
				ts_2.to = Vector3.one;
				ts_2.enabled = true;
			}
		}
		else
		{
			this.objView.SetActive(true);

			if (this.isRefresh)
			{
				this.isRefresh = false;
				this.ts_1.from = new Vector3(0.1f, 0.1f, 1);
				this.ts_1.to = Vector3.one;
				this.ts_1.ResetToBeginning();
				this.ts_1.enabled = true;
			}

			this.objView_over.SetActive(false);
			this.ts_2.enabled = false;

			//这是该数据的逻辑处理.
			InitMianMissionData();
		}
	}

	void InitMianMissionData()
	{
		// Column positions follow Enum_MissionMain_Data_Type.
		this.mmNode = GodBLL.publicData.list_Mission_Main[index_curr];

		// 任务题目
		this.label_name.text = this.mmNode.strMissionMainData[1];

		/* 任务描述.    */
		string triText_desc = string.Empty;
		string text_desc = this.mmNode.strMissionMainData[2];
		// Fills iNum_X, iNum_Y, iNum_Z and the description text through ref.
		GodBLL.publicData.GetDataMissionMain (mmNode, text_desc, ref this.iNum_X, ref this.iNum_Y, ref this.iNum_Z, ref triText_desc);
		this.label_show.text = triText_desc;

		// 条件类型.
		this.missionType = int.Parse (mmNode.strMissionMainData [3]);

		// 奖励珍珠的数量.
		this.i_jinbi = int.Parse (mmNode.strMissionMainData [7]);
		this.label_jinbi.text = this.i_jinbi.ToString ();

		// 奖励道具.
		string item_text = mmNode.strMissionMainData [8];
		// Needs "id*count"; int.Parse throws if the count part is missing or not numeric.
		string[] item_id = item_text.Split ('*');

		// 奖励道具ID.
		this.item_id_5 = int.Parse (item_id [0]);
		// 奖励道具的数量.
		this.item_num = int.Parse (item_id [1]);

		// 奖励道具图标.
		this.sprite_icon.spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName(this.item_id_5);

        this.label_daoju.text = GodBLL.publicData.Get_JiangLi_DaoJu_Name_CHN(this.item_id_5) + "x" + this.item_num;

		// 奖励道具背景色.
        this.sprite_icon_bg.spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName_bg(this.item_id_5);

		/*********************API 相关.*********************/

		string triText = string.Empty;
		// Sets isOvered and the final text, which replaces the description set above.
		GodBLL.publicData.JudgeType (missionType, triText_desc,
			iNum_X, iNum_Y, iNum_Z,
			ref this.isOvered, ref triText);
		this.label_show.text = triText;


		// 完成状态的显示.
		if (this.isOvered)
		{
			// Over
			this.objKey_go.SetActive(false);
			this.objKey_over.SetActive(true);
		}
		else
		{
			// Go
			this.objKey_go.SetActive(true);
			this.objKey_over.SetActive(false);
		}
	}

	public void ClickGo()
	{
		Transform obj = null;
		// 花钻建
		if (missionType == 103)
		{
			// Condition type 103 opens HuaZhuangJianRoot_33 and, if it was created, starts the
			// 我的冲客 push. Every other type opens NSNSSelectStageRoot_33.
			obj = dradevan.Tools.ConstTools.NewPrefab(Enum_PrefabName.HuaZhuangJianRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
			if (obj)
			{
				GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.我的冲客);
			}
		}
		else
		{
			obj = dradevan.Tools.ConstTools.NewPrefab(Enum_PrefabName.NSNSSelectStageRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
		}

		dradevan.Tools.Debug.Log("ClickGo------------------->" + obj);
		if (obj)
		{
			DestroyImmediate(this.gameObject);
		}
		// The tutorial step advances even when no prefab was created.
		if (TeachBLL.ins != null)
		{
			TeachBLL.ins.NextStep();
		}
	}

	public void ClickOver()
	{
		// Only acts when JudgeType reported the mission done. isOvered is cleared first, and
		// InitMianMissionData sets it again for the next mission.
		if (isOvered)
		{
			bool key_teach = false;
			if (TeachBLL.ins != null)
			{
				string keyTeach = Enum_PlayerPrefsKey.KeyTeach_RENWU.ToString();
				// The first claim while a tutorial is running records the key; if the key already
				// exists, an error is logged instead.
				if (!PlayerPrefs.HasKey(keyTeach))
				{
					dradevan.Tools.ConstTools.SetPlayerPrefsState(keyTeach, 1);
				}
				else
				{
					UnityEngine.Debug.LogError("任务指引这里一定是出错了.");
				}

				TeachBLL.ins.NextStep();
				key_teach = true;
			}

			//音效..
			SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_EarnItem);
			this.isOvered = false;

			//这里刷新下一个任务..
			//数据本地化.

			// 奖励道具.
			GodBLL.publicData.ChangeItemNum(this.item_id_5, this.item_num);

			// 奖励珍珠.
            GodBLL.publicData.JinBi_Add(this.i_jinbi);

            GodBLL.ins.anchorRT.DrawJinBi();

			dradevan.Tools.Debug.Log("这里-----刷新--当前主线任务 索引:" + this.index_curr + "  下一个主线任务索引: " + (this.index_curr + 1));
			// With index_curr 2, index 3 is saved and the panel is redrawn for it.
			RefreshMissionMain(this.index_curr + 1);

			if (key_teach)
			{
                // Shown after the redraw so it applies to the refreshed panel.
                TeachBLL.ShowTeach_AtStep(Enum_TeachGroup.SystemRENWU, 3);
			}
        }
	}

	/// <summary>
	/// InitMainMissionView reads the index back from GodBLL.publicData.index_Mission_Main rather
	/// than from this argument, so the save must come first.
	/// </summary>
	void RefreshMissionMain(int index)
	{
		//当前记录到本地化.
		GodBLL.publicData.Save_MissionMainPlayerPrefs(index);
		//刷新UI界面.
        this.isRefresh = true;
		InitMainMissionView();
	}
	#endregion
}
