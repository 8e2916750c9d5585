/*
 * Shows the revive-pack offer and handles its close and buy buttons. Closing reactivates the
 * object saved on the Footprint stack, if the stack is in use, and removes this screen at once. A
 * finished payment looks up the energy-bottle pack, credits its first item, revives the player in
 * place and destroys this screen along with the popped object.
 */
using dradevan.Tools;
using UnityEngine;
using System.Collections.Generic;

public class GameFailFront : MonoBehaviour 
{
	#region 公共变量
	public UILabel label_zhekou;
	public GameUIRootBLL uiRoot;
	#endregion
	#region 生命周期
	void Start () 
	{
	}
	
	#endregion
	#region 点击
	public void ClickXX()
	{
		if (Footprint_CS.isOpenFoot) 
		{
			
			Footprint_CS.Popup().obj.SetActive(true);
			Footprint_CS.Clear();
		}
		DestroyImmediate(gameObject);
	}
	#endregion
	
	
	#region 点击购买
	/// <summary>
	/// 在这里判断付费
	/// </summary>
	public void ClickOK()
	{
		PayALL.Pay_New_Give_LiBao(SomeCode.Enum_PayCodeType.复活大礼包, new PayALL.CallBack(CallBack),false);
	}
		#endregion
		
		#region 复活游戏
		//复活界面

	private void FuHuoOk_RAN()
	{
		Transform trans = ConstTools.NewPrefab(Enum_PrefabName.ReviveSelectHeroRoot.ToString(),Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
	}

	//元地复活
	private void FuHuo_YuanDi()
	{
		#region 复活UI还原
		GameRootBLL.SetTimeScale(1);	
		PlayerManager.ins.DoRevive();
		GameMainBLL.ins.isGameOver = false;

		// Hearts are redrawn only when uiRoot is assigned.
		if (uiRoot) 
		{
			GodBLL.ins.anchorLT.DrawHeart();
		}
		else 
		{
			dradevan.Tools.Debug.Log("uiRoot  null");
		}
		#endregion

	}



	private void CallBack(List<object> list, Enum_PayResult result)
	{
		if (result == Enum_PayResult.Finish) 
		{
			DaoJu_Node_33 tarItem = null;
			// The pack is matched by comparing each node's enum_name with the item ID's name; with
			// no match, nothing is credited and no revive happens.
			foreach (DaoJu_Node_33 node in GodBLL.publicData.list_DaoJu_LiBao)
			{
				if (node.enum_name.Equals(dradevan.Item.Enum_ItemID.LiBao_NengLiangPing.ToString())) 
				{
					tarItem = node;
					break;
				}
			}
			if (tarItem == null) 
			{
				dradevan.Tools.Debug.Log("复活礼包 礼包 错误!!");
				return;
			}
			
			int iNumTar = (int)tarItem.num_libao[0];
			dradevan.Item.Enum_ItemID enumItemID = (dradevan.Item.Enum_ItemID)tarItem.enum_libao[0];
			// Credits the pack's first item count less one, e.g. a pack listing 3 adds 2, then
			// FuHuo_YuanDi revives at once.
			GodBLL.publicData.ChangeItemNum(enumItemID,iNumTar-1);
			FuHuo_YuanDi();
			// Destroy is deferred to the end of the frame, so the Footprint cleanup below still
			// runs.
			Destroy(gameObject);



			if (Footprint_CS.isOpenFoot) 
			{
				GameObject obj = Footprint_CS.Popup().obj;
				obj.SetActive(true);
				Footprint_CS.Clear();
				if (obj != null) 
				{
					DestroyImmediate(obj);
				}
			}

		}

	}

	#endregion
	
}
