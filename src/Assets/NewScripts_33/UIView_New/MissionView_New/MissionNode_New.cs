/*
 * One row of the mission list. InitData fills the row from a MissionCondition: objKey3 when
 * con.attrFinish is set, otherwise objKey2 plus a coin-cost label. It also parses the item reward
 * text. Claiming goes through ClickOver_JiangLi. Paying to skip (ClickOver_SDK) deducts coins and
 * then also calls ClickOver_JiangLi, which grants the rewards, asks the owning MissionView_New to
 * refill this slot, saves the mission data and destroys the row. When coins are short, a gift pack
 * view is opened, and its right key calls Event_Key_Right, which refreshes the cost colour of
 * every row through the view.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionNode_New : MonoBehaviour
{
	public TweenScale tp;

	private MissionView_New missionView;
	private MissionCondition con;
	public GameObject objKey1;
	public GameObject objKey2;
	public GameObject objKey3;

	public UILabel label_name;
	public UILabel label_miaoshu;
	public UILabel label_jinbi;
	public UILabel label_item;
	public UILabel label_xiaohao;

	public GameObject[] objIconLabel;
	public UILabel[] label_jinbi_new;
	public UISprite icon;
	public UISprite iconbg;

	private int index; // 任务的序列.第几条.
	/// <summary>
	/// Stays 0 when the reward text is "0", so ClickOver_JiangLi grants no item (it needs itemID
	/// &gt; 10000).
	/// </summary>
	private int itemID;
	private int itemNum;
	/// <summary>
	/// Copied from con in InitData; this is the coin cost compared in Refresh_Color_JinBi and
	/// ClickOver_SDK.
	/// </summary>
	private int iJinBi_xiaohao;//只用珍珠.
	void Start()
	{
		
	}

	public void InitData(int index, MissionCondition con, MissionView_New missionView, bool isNewed)
	{
		this.index = index;
		this.con = con;
		this.missionView = missionView;

		this.iJinBi_xiaohao = con.iJinBi_XiaoHao;
		if (con.attrFinish) {
			objKey2.SetActive(false);
			objKey3.SetActive(true);
			this.label_xiaohao.gameObject.SetActive(false);
		}
		else {
			objKey2.SetActive(true);
			objKey3.SetActive(false);
			Refresh_Color_JinBi();
		}
		this.label_name.text = con.strName;
		// The description is followed by two spaces and the state text that GodBLL.missionData
		// builds for this condition.
		this.label_miaoshu.text = con.strDescription + "  " + GodBLL.missionData.GetMissionState(con);

		string iteminfo = this.con.strAwardItem;
		// "0" means a coin-only reward shown through objIconLabel[1] and label_jinbi. Any other
		// value shows objIconLabel[0] with both a coin label and an item label.
		if (iteminfo.Equals("0"))
		{
			label_jinbi.text = dradevan.Tools.ConstValue.strColor_yellow + con.iAwardMoney + "[-]";

			objIconLabel[0].SetActive(false);
			objIconLabel[1].SetActive(true);
		}
		else
		{
			// Format is "id*count": "10005*3" gives itemID 10005 and itemNum 3. Without a '*'
			// part, itemNum is left unchanged, and a failed parse writes 0.
			string[] strArr = iteminfo.Split('*');
			int.TryParse(strArr[0], out itemID);
			if (strArr.Length > 1) int.TryParse(strArr[1], out itemNum);

			string chinese = GodBLL.publicData.Get_JiangLi_DaoJu_Name_CHN(itemID);
			icon.spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName(itemID);
			iconbg.spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName_bg(itemID);
			label_jinbi_new[0].text = dradevan.Tools.ConstValue.strColor_yellow + con.iAwardMoney + "[-]";
			label_jinbi_new[1].text = chinese + "x" + dradevan.Tools.ConstValue.strColor_yellow + itemNum + "[-]";

			objIconLabel[0].SetActive(true);
			objIconLabel[1].SetActive(false);
		}
	}

	public void Refresh_Color_JinBi()
	{
		// Yellow when the player can afford the cost, red otherwise. It uses the same test as
		// ClickOver_SDK, so red means a click leads to the purchase prompt.
		if (GodBLL.publicData.attrJinBi >= iJinBi_xiaohao) {
			label_xiaohao.text = "消耗:" + dradevan.Tools.ConstValue.strColor_yellow + iJinBi_xiaohao + "[-]金币";
		} else {
			label_xiaohao.text = "消耗:" + dradevan.Tools.ConstValue.strColor_red + iJinBi_xiaohao + "[-]金币";
		}
	}

	/// <summary>
	/// On Success the reward is granted exactly as a normal claim; any other result only logs.
	/// </summary>
	void CallPayCallBack(List<System.Object> list, Enum_PayResult result)
	{
		if (result == Enum_PayResult.Success)
		{
			this.ClickOver_JiangLi();
		}
		else
		{
			dradevan.Tools.Debug.Log("----------------购买失败");
		}
	}

	public void OnStart_Call()
	{
		
	}

	public void ClickOver_JiangLi()
	{
        // Order matters: coins are added and redrawn, the item is added only when itemID > 10000,
        // analytics run, and then RefreshNewMission refills the slot before SaveMissionData runs.
        GodBLL.publicData.JinBi_Add(this.con.iAwardMoney);
        GodBLL.ins.anchorRT.DrawJinBi();

		if (itemID > 10000) {
            GodBLL.publicData.ChangeItemNum(itemID, itemNum);
			dradevan.Item.Enum_ItemID tempID = (dradevan.Item.Enum_ItemID)GodBLL.publicData.DaoJu_EnumIndex_To_Int(itemID);
			CountTools.UM_OtherJiangLi(tempID, itemNum, 0, Umeng.GA.BonusSource.任务奖励);

			SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_EarnItem);
		}

		if (con.iAwardMoney > 0) {
			CountTools.UM_EarnCoin(con.iAwardMoney, Umeng.GA.BonusSource.任务奖励);
		}

		this.missionView.RefreshNewMission(index);
		GodBLL.missionData.SaveMissionData(false);
		// The view has already dropped its reference to this row in RefreshNewMission, so
		// destroying it here leaves no stale entry in missionNode_New_old.
		DestroyImmediate(this.gameObject);
	}

	public void ClickOver_SDK()
	{
		if (GodBLL.publicData.attrJinBi >= iJinBi_xiaohao) {
			//消费.
			CountTools.UM_Buy(CountTools.Enum_BuyType.跳过任务, 1, iJinBi_xiaohao);
			// The cost is deducted before ClickOver_JiangLi adds the reward coins.
			GodBLL.publicData.JinBi_Cut(iJinBi_xiaohao);

			GodBLL.ins.anchorRT.DrawJinBi();

			//奖励.
			ClickOver_JiangLi();

			//音效..
			SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_EarnItem);
		}
		else {
			// Yes calls TuiSongLiBao; No has no callback.
			Transform objMsgBox = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo, 
				"您的金币不足\n是否进行购买", TuiSongLiBao, null);
			MessageBox.SetMessageBox_2(objMsgBox, MessageBox.Enum_Word_Type.是, MessageBox.Enum_Word_Type.否_灰色,
				MessageBox.Enum_Word_Type.左键背景_1, MessageBox.Enum_Word_Type.右键背景_2);
		}
	}

	private void Event_Key_Left_front()
	{
	}

	private void Event_Key_Right()
	{
		this.missionView.RefreshColorJinBi();
	}

	void TuiSongLiBao()
	{
		// Opens the LiBaoViewUiRoot_33 prefab at (-6000, 6000) with pack 30001. Its right-key
		// event is wired to Event_Key_Right so every row's cost colour is refreshed afterwards.
		Transform obj = dradevan.Tools.ConstTools.NewPrefab(Enum_PrefabName.LiBaoViewUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
		if (obj) {
			obj.localPosition = new Vector3(-6000, 6000, 0);
			new_LiBaoView_CS lb = obj.GetComponent<new_LiBaoView_CS>();
			lb.InitLiBaoView(30001);

			lb.event_Key_Right = Event_Key_Right;
		}
	}

	/// <summary>
	/// Opens NSNSSelectStageRoot_33 and, only if it was created, destroys the whole mission view,
	/// taking this row with it.
	/// </summary>
	public void ClickGo()
	{
		Transform obj = dradevan.Tools.ConstTools.NewPrefab (Enum_PrefabName.NSNSSelectStageRoot_33.ToString (), Enum_PrefabType.UI, Enum_PoolName.UI.ToString ());
		dradevan.Tools.Debug.Log ("OnEnterGame------------------->" + obj);
		if (obj)
		{
            GameObject.DestroyImmediate(this.missionView.gameObject);
		}
	}
}
