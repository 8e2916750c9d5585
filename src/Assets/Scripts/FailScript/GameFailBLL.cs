/*
 * Runs the fail screen shown when the player dies. It pauses the game state on wake, then shows
 * the number of revives left and a day/hour or hour/minute clock. Reviving with an item in stock
 * spends one and resumes play at once. With none left, it goes through a payment and then a pack
 * push, and each of that push's callbacks (left key, right key or load failure) ends in
 * FuHuoOk_RMB. Giving up opens the settlement view and destroys the game root, and OnDestroy
 * clears the shared fail-load callback this screen may have set.
 */
using dradevan.Tools;
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameFailBLL : MonoBehaviour 
{
	#region 字段
	public GameObject 	objUI;
	public GameObject 	objGod;
	public GameObject 	objFail;
	public GameObject objItem;
	public GameObject objRight3;
	public UILabel label_RMB;
	public UILabel label_fuhuo_num;          
	public UISprite		sprite_head;
	public UILabel		label_fuhuo;
	/// <summary>
	/// Revive items in stock; read in Start for display and read again in ClickSave so the choice
	/// uses the current count.
	/// </summary>
	private int iFuHuoNum;
	private GameUIRootBLL uiRoot;
	public GameObject objGiveup;

	public NumToSprite_CS numToSprite_CS;
	public GameObject obj_DayHour;
	public GameObject objHourMinute;
	public UISprite[] spriteTime;
	private int iDay = 0;
	private int iHour = 0;
	private int iMinute= 0;

	public SpriteToLabel scriptChange;
	
	#endregion
	
	#region 生命周期
	public static int iCancelReviveCount = 0;
	/// <summary>
	/// Marks the game as UI-paused as soon as the screen is created, before Start does its lookups.
	/// </summary>
	void Awake(){
		GodBLL.gameState = Enum_GameState.Game_UI_Pause;
	}
	void Start () 
	{
		objGod = GameObject.Find(Enum_PoolName.God.ToString()).gameObject;
		objUI = GameObject.Find(Enum_PoolName.UI.ToString()).gameObject;

		// Found relative to the God object; FuHuo_YuanDi and FuHuoOk_RMB test it before use.
		uiRoot = objGod.transform.FindChild("GameMainRoot/GameUIRoot").GetComponent<GameUIRootBLL>();

		//复活显示
		iFuHuoNum = GodBLL.publicData.GetItemNum(dradevan.Item.Enum_ItemID.Revive);
		if (iFuHuoNum == 0) 
		{
			// With no revive left, the label is switched to the paid option, using the same pay
			// code that FuHuoOk_RMB2_FirstStep charges.
			scriptChange.Set(SpriteToLabel.EnumLabelType.元复活,SomeCode.Enum_PayCodeType.能量瓶,70);
		}

		numToSprite_CS.isGrid = false;
		numToSprite_CS.SetNum_NormalOrder(iFuHuoNum,NumToSprite_CS.Enum_NumNameType._s);

		ComputeTime();
	}

	void OnDestroy()
	{
		// Clears the callback FuHuoOk_RMB2_SecondStep may have registered, so the shared push
		// logic cannot call back into this destroyed screen.
		GodBLL.publicData.liBaoPushBLL.OnEvent_Laod_Fail_LiBao = null;
	}
	#endregion
	
	#region 复活时间
	
	/// <summary>
	/// 计算分钟数
	/// </summary>
	private void ComputeTime()
	{
		
		// Elapsed time is now minus the start date plus ConstValue.AddDays; Math.Abs on each part
		// shows the gap the same way whether the start lies before or after now.
		DateTime now = DateTime.Now;
		DateTime timeStart = ConstValue.dateTimeGame.AddDays(ConstValue.AddDays);
		TimeSpan timeSpan = now.Subtract(timeStart);
		
		iDay = Math.Abs(timeSpan.Days);
		iHour = Math.Abs(timeSpan.Hours);
		iMinute = Math.Abs(timeSpan.Minutes);
		
		string strTime = iDay+"天"+iHour+"小时"+iMinute+"分钟";
		
		int[] nums = new int[4];
		// A day or more fills spriteTime[0..3] with DD HH, e.g. 2 days 13 hours gives 0,2,1,3;
		// under a day fills spriteTime[4..7] with HH MM, e.g. 7 h 45 min gives 0,7,4,5, so
		// spriteTime needs eight entries.
		if (iDay >= 1) 
		{
			nums[0] = iDay/10;
			nums[1] = iDay%10;
			nums[2] = iHour/10;
			nums[3] = iHour%10;

			obj_DayHour.SetActive(true);
			objHourMinute.SetActive(false);
			for (int i = 0; i < nums.Length; i++) 
			{
				spriteTime[i].spriteName = nums[i] + "_s";
			}

		}
		else 
		{
			nums[0] = iHour/10;
			nums[1] = iHour%10;
			nums[2] = iMinute/10;
			nums[3] = iMinute%10;

			obj_DayHour.SetActive(false);
			objHourMinute.SetActive(true);
			for (int i = 0; i < nums.Length; i++) 
			{
				spriteTime[i+4].spriteName = nums[i] + "_s";
			}
		}

	}
	
	/////复活
	private void FuHuo_YuanDi()
	{
		#region 复活UI还原
		// Restores normal time scale, revives the player and clears the game-over flag; hearts are
		// redrawn only if uiRoot was found in Start.
		GameRootBLL.SetTimeScale(1);
		PlayerManager.ins.DoRevive();
		GameMainBLL.ins.isGameOver = false;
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
	
	#endregion

	#region 点击购买
	/// <summary>
	/// 在这里判断付费
	/// </summary>
	public void Click_FuHuo_LiBao()
	{
		// Opens pack 30002 in its own view, pushes this screen onto the Footprint stack and hides
		// it; the view's left key runs Event_Key_Left_front, which pops and reshows it, while the
		// right key runs Event_Key_Right.
		Transform trans = ConstTools.NewPrefab(Enum_PrefabName.LiBaoViewUiRoot_33.ToString(),Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
		if (trans)
		{
			trans.localPosition = new Vector3(-6000,6000,0);
			new_LiBaoView_CS scriptLiBao = trans.GetComponent<new_LiBaoView_CS>();
			scriptLiBao.InitLiBaoView(30002);

			scriptLiBao.event_Key_Left = new new_LiBaoView_CS.Event_Key_Left(Event_Key_Left_front);
			scriptLiBao.event_Key_Right = new new_LiBaoView_CS.Event_Key_Right(Event_Key_Right);
			scriptLiBao.isOneView = true;

			Footprint_CS.isOpenFoot = true;
			Footprint_CS.PressIn(gameObject);
			gameObject.SetActive(false);

		}
	}
	#endregion






	#region 点击复活(准备复活,暂时不复活)
	public void ClickSave()
	{
		// Zero stock goes to payment; otherwise one item is logged, spent and the revive runs
		// immediately.
		iFuHuoNum = GodBLL.publicData.GetItemNum(dradevan.Item.Enum_ItemID.Revive);
		if (iFuHuoNum==0) 
		{
			FuHuoOk_RMB2_FirstStep();
		}
		else 
		{
			CountTools.UM_UseItem(dradevan.Item.Enum_ItemID.Revive, 1, 0);
			GodBLL.publicData.ChangeItemNum(dradevan.Item.Enum_ItemID.Revive, -1);
			FuHuoOk_RMB();
		}

	}

	#region 复活的实现过程

	/// <summary>
	/// Common end of every revive path: closes the uiRoot view if present, sets the running state,
	/// revives in place and destroys this screen.
	/// </summary>
	private void FuHuoOk_RMB()
	{
		if (uiRoot != null) 
		{
			uiRoot.Close_View_JLY();
		}

		GodBLL.gameState = Enum_GameState.Game_Running;
		FuHuo_YuanDi();
		DestroyMenu();
	}
	/// <summary>
	/// 点击的第二步计费，必须要先点击复活大礼包
	/// </summary>
	private void FuHuoOk_RMB2_FirstStep()
	{
		// The result arrives in FuHuoOk_RMB2_SecondStep; until then the fail screen stays as it
		// is.
		PayALL.Pay_New(SomeCode.Enum_PayCodeType.能量瓶,new PayALL.CallBack(FuHuoOk_RMB2_SecondStep), null);
	}
	
	private void FuHuoOk_RMB2_SecondStep(List<object> nothing, Enum_PayResult result)
	{
		// Only a finished payment continues; all three push callbacks are registered before
		// StartPush so that each outcome of the post-revive push ends in FuHuoOk_RMB.
		if (result == Enum_PayResult.Finish) 
		{
			ConstValue.isWinOrFail = false;
			GodBLL.publicData.liBaoPushBLL.event_Key_Left = new LiBaoPushBLL.Event_Key_Left(Event_Key_Left);
			GodBLL.publicData.liBaoPushBLL.event_Key_Right = new LiBaoPushBLL.Event_Key_Right(Event_Key_Right);

			GodBLL.publicData.liBaoPushBLL.OnEvent_Laod_Fail_LiBao = new LiBaoPushBLL.Event_Laod_Fail_LiBao(FuHuoOk_RMB);
			GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.游戏内复活后);
		}

	}


	private void Event_Key_Left_front()
	{
		// Only when the Footprint stack is in use does this pop and reactivate the object pushed
		// in Click_FuHuo_LiBao, then clear the stack.
		if (Footprint_CS.isOpenFoot) 
		{
			Footprint_CS.Popup().obj.SetActive(true);
			Footprint_CS.Clear();
		}
	}
	private void Event_Key_Left()
	{
		FuHuoOk_RMB();
	}
	
	private void Event_Key_Right()
	{
		// Unlike Event_Key_Left, spends one revive item before resuming.
		GodBLL.publicData.ChangeItemNum(dradevan.Item.Enum_ItemID.Revive, -1);
		FuHuoOk_RMB();
	}



	#endregion
	#endregion

	#region 放弃复活
	public void ClickGiveUp()
	{
		// Records that no in-place revive took place before the settlement view is built.
		ConstValue.isYuanDiFuHuo = false;
		LoadOverView();
	}
	
	#endregion

	#region 消除复活界面
	
	private void DestroyMenu()
	{
		// Unity's overloaded null test is also true for an already destroyed object, so a second
		// call does nothing.
		if (gameObject != null)
		{
			Destroy(gameObject);
		}
	}
	
	#endregion

	#region 放弃复活后，加载结算界面
	
	private void LoadOverView()
	{
		ConstValue.isWinOrFail = false;
		// Settlement gets stage play time and earnings only while GameMainBLL.ins exists, and the
		// game root is destroyed right after; time scale is reset whenever the prefab was created,
		// and this menu is destroyed in every case.
		Transform trans = ConstTools.NewPrefab(Enum_PrefabName.GameAccountUiRoot_33.ToString(),Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
		if (trans != null)
		{
			if (GameMainBLL.ins != null) 
			{
				trans.GetComponent<GameAccountUiRoot_33>().ComputeData(GameMainBLL.ins.uiRootBLL.fTimeGame_stage,GameMainBLL.ins.iStageEarnMoney);
				Destroy(GameRootBLL.ins.transform.gameObject);
			}

			GameRootBLL.SetTimeScale(1);
		}

		DestroyMenu();
	}
	
	#endregion
}
