/*
 * Runs one stage scene: it resets shared static flags, loads the stage, the hero and the UI state,
 * and controls start, pause, resume and the end of play through Time.timeScale and
 * GodBLL/ConstValue flags. Awake registers the singleton and Start calls Init and then
 * GestureInit. LoadHero must run before anything that reads playerManager, because it wires the
 * hero's callbacks (game over, energy, anger, hearts, counts) back into this class. Those
 * callbacks drive the energy and anger bars, which ease toward their targets in short coroutine
 * steps, and the delayed win or fail screens. Gesture results, stage and boss timers, the relay
 * role swap and the viewer models all hang off the same instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using dradevan.Tools;
using dradevan.Item;
using dradevan.Event;
using Debug = dradevan.Tools.Debug;

public class GameMainBLL : ParentBLL
{	
	#region
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null between scenes.
	/// </summary>
	public static GameMainBLL ins;									//单例
	/// <summary>
	/// Static, so Awake and OnDestroy both reset it to false; otherwise it would carry into the
	/// next scene.
	/// </summary>
	public static bool isPauseAllExceptHero;						//除了英雄外都暂停
	public EventManager eventManager;								//事件管理					
	[HideInInspector]
	public GameObject bossCamera;									//boss的相机
	public GameUIRootBLL uiRootBLL;									//UIRoot
	[HideInInspector]
	public string		strStageName		= string.Empty;			//场景名字
	[HideInInspector]
	public bool			isGameOver;										//游戏失败标志
	[HideInInspector]
	public bool			isGameWin;										//游戏胜利标志
	public UISprite		labelPause;										//暂停倒计时
	public GameObject	objSkill;										//技能按钮
	public GameObject	objSkill_rb;									//Sprite_Skill_Container	
	public GameObject	objSkill_rb1;									//Sprites:circle
	public UILabel		labelSkill;										//技能进度
	public UISprite		spriteEnergy;									//技能
	private UISprite	spriteAnger;
	public GameObject	objHurtNum;										//扣血
	public UILabel		labelHurtNum;									//扣血UILabel
	public TweenPosition	tweenHurtNum;								//扣血动画
	/// <summary>
	/// Pause countdown value. GameResume sets it to 2 and shows sprite index timePause + 1.
	/// </summary>
	int					timePause			= 3;						//开始游戏或暂停时 倒计时3 2 1
	public GameObject	objAngerNum;									//获得怒气值
	public UILabel		labelAngerNum;									//获得怒气值
	public UIPlayTween	tweenAngerNum;									//获得怒气值
	/// <summary>
	/// Starts true in Awake and is cleared only by GameStart.
	/// </summary>
	public bool			isLockAllTrigger		= true;					//锁住所有碰撞器
	/// <summary>
	/// Recognized gestures are dispatched from here. Panels are grouped by gesture type and each
	/// group is emptied when its gesture is recognized.
	/// </summary>
	private SortedList<Enum_GestureType, List<GesturePanel>> lstGestureInRunning = new SortedList<Enum_GestureType, List<GesturePanel>>();
	public static Enum_ViewModel	viewModel;							//视角状态
	[HideInInspector]
	public	float				fPrevTimeScale;							//暂停时记录当前时间流速
	public	Transform			transTeachParent;						//教学滑动父对象
	public	Transform			transEnergyTarget;						//能量目标点
	public	Camera				cameraUI;								//UI相机
	[HideInInspector]
	public CameraPathBLL		scriptCameraPath;						//路线相机	
	[HideInInspector]
	public	float				fStartJieLiDis		= 2f;				//接力者开始前进距离
	[HideInInspector]
	public	float				fJieLi_CreateRoleDis= 16f;				//交换接力和角色的距离
	public	GameObject			objPauseRoot;
	public	bool				isMay_Entered_View	= false;			//是否进入判定提示还能复活
	public Shader				shaderBase;								//基本可复用Shader
	public Shader				shaderBorder;							//Border的Shader
	[HideInInspector]
	public bool					isRevive	= false;					//是否复活
	[HideInInspector]
	public int					iOperateSoundTime;
	[HideInInspector]
	public int					iStageEarnMoney		= 0;				//记录游戏得到的钱
	
	//geature + template
	public PointCloudRegognizer theRecognizer;
	public LineRenderer			mLine;
	[HideInInspector]
	public bool					bGestureProcessing;
	public List<PointCloudGestureTemplate>	Templates;
	[HideInInspector]
	public static int			iSkillCount;
	/// <summary>
	/// Input state to restore after the resume countdown. TimesCallback applies it and then sets it
	/// back to true.
	/// </summary>
	public static bool			bPlayerInput_beforePause = true;
	#endregion
	
	public Enum_StageJointModel stageJointModel { get { return this.jointModel; } }

	#region 手势
	
	/// <summary>
	/// Recognizer callback. Recognized dispatches to panels, InProgress redraws the stroke, and
	/// Failed only clears the line.
	/// </summary>
	void OnGesture(PointCloudGesture gesture)
    {
        if (gesture.State == GestureRecognitionState.Recognized)
        {
			OnGestureOK(gesture);
        }
		else if(gesture.State == GestureRecognitionState.InProgress)
        {
			OnGestureProgress(gesture);
		}
		else if(gesture.State == GestureRecognitionState.Failed)
        {
			mLine.SetVertexCount(0);
        }
    }
	
	/// <summary>
	/// Rebuilds the whole line on every progress event: one vertex per raw point, converted through
	/// the UI camera. z is pinned to 0.1 so all points lie in one plane.
	/// </summary>
	void OnGestureProgress(PointCloudGesture gesture)
	{
		mLine.SetVertexCount(gesture.RawPoints.Count);
		for(int i = 0; i < (gesture.RawPoints.Count); i++)
		{
			Vector2 v2 = gesture.RawPoints[i].Position;
			Vector3 v3 = cameraUI.ScreenToWorldPoint(v2);
			v3.z = 0.1f;
			mLine.SetPosition(i, v3);
		}
	}
	
	/// <summary>
	/// The template's position in theRecognizer.Templates is cast to Enum_GestureType, so the
	/// template order must match the enum order. For example, the third template maps to enum value
	/// 2.
	/// </summary>
	void OnGestureOK(PointCloudGesture gesture)
	{
		mLine.SetVertexCount(0);
		
		int idx = theRecognizer.Templates.IndexOf(gesture.RecognizedTemplate);
        Enum_GestureType enumType = (Enum_GestureType) idx;
		// IndexOf gives -1 for an unknown template. That value finds no pool entry unless a panel
		// was registered under it, so the call returns here.
		if(!lstGestureInRunning.ContainsKey(enumType)) return;
		
		// The panels are copied and the pool list is cleared before any callback runs. A panel
		// that re-registers itself inside OnGestureOK goes into the emptied list and waits for the
		// next recognition, instead of being run again or cleared in this pass.
		List<GesturePanel> result = new List<GesturePanel>();
		for (int i = 0; i < lstGestureInRunning[enumType].Count; ++i)
		{
			result.Add(lstGestureInRunning[enumType][i]);
		}
		lstGestureInRunning[enumType].Clear();
		
		if(result != null)
		{
			for(int i = 0; i < result.Count; ++i)
			{
				result[i].OnGestureOK();
			}
		}
	}

	// 手势初始化
	private void GestureInit()
	{
		// Without a recognizer, nothing is subscribed and gestures never reach this class.
		if(theRecognizer == null)
		{
			ConstTools.LogError("出错了哦");
			return;
		}
		theRecognizer.OnGesture += OnGesture;
		// The recognizer stays inactive until BeginGesture activates it.
		theRecognizer.gameObject.SetActive(false);
	}
	
	public void ActiveGesture(bool bActive)
    {
		theRecognizer.gameObject.SetActive(bActive);
    }

	/// <summary>
	/// The flag, the recognizer activation and the player's gesture mode are switched together;
	/// EndGesture reverses all three.
	/// </summary>
	public void BeginGesture()
    {
		this.bGestureProcessing = true;
		this.ActiveGesture(true);
		playerManager.BeginGesture();
    }
	
	public void EndGesture()
	{
		this.bGestureProcessing = false;
		this.ActiveGesture(false);
		playerManager.EndGesture();
	}
	
	/// <summary>
	/// Creates the list for a type the first time a panel of that type is added.
	/// </summary>
	public void AddGestureToPool(GesturePanel newGesture)
    {
		Enum_GestureType type = newGesture.eGestureType;
		if(!lstGestureInRunning.ContainsKey(type))
		{
			lstGestureInRunning[type] = new List<GesturePanel>();
		}
		lstGestureInRunning[type].Add(newGesture);
    }
	#endregion
	
	#region 初始化
	/// <summary>
	/// Resets the static and ConstValue state left by a previous stage before any Start runs. It
	/// also stores the current role and form in PlayerPrefs.
	/// </summary>
	private void Awake()
	{
		ins = this;
		
		//初始化物品相关
		ConstValue.timeGame = 0;
		isPauseAllExceptHero = false;
		viewModel = Enum_ViewModel.Base;
		ConstValue.iDaoJuState = 1;
		isLockAllTrigger = true;

		PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyUseHero.ToString(), (int)GodBLL.roleType_NSNS);
		PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyUseForm.ToString(), (int)GodBLL.formType_NSNS);
		PlayerPrefs.Save();
	}
	#endregion
	
	/// <summary>
	/// Reads GodBLL.quality; the bloom component must exist on mainCamera, or the enabled
	/// assignment throws.
	/// </summary>
	void SetBloomAndLensFlares()
	{
		BloomAndLensFlares bloom = this.mainCamera.GetComponent<BloomAndLensFlares>();
		if(GodBLL.quality >= Enum_Quality.Medium)
		{
			bloom.enabled = false;
		}
		else
		{
			bloom.enabled = false;
		}
		
	}
	
	/// <summary>
	/// The order matters: base.Start runs before the managers are reparented, and Init sets the UI
	/// fields before GestureInit subscribes.
	/// </summary>
	protected override void Start ()
	{
		this.SetBloomAndLensFlares();
		
		ConstValue.iMainMenu = 1;
		
		base.Start ();
		
		ConstValue.isInStage = true;
		ConstValue.isScreenTouch = false;													//屏幕未点击
		Init();	
		
		// roadManager, itemManager and objBaseViewParent are used here, so they must already be
		// assigned when Start reaches this point.
		roadManager.transform.parent = this.objBaseViewParent.transform;				//设置场景对象RoadManager的父对象为对象GameMain
		itemManager.transform.parent = this.objBaseViewParent.transform;				//设置场景对象ItemManager的父对象为对象GameMain
		if(Times_CS.ins != null)
		{			
			Times_CS.ins.timeBegin2();
		}
		
		SetCameraDistance();
		GestureInit();
	}
	
	/// <summary>
	/// Builds the scene name from the load mode. Endless uses a fixed name, XunBao appends the ID,
	/// and normal stages use "Stage_" plus the index. Only stages 1 and 3 can turn on teach mode,
	/// and only while their teaching is unfinished. For example, iStageIndex 3 with brain teaching
	/// unfinished loads "Stage_3" in teach mode.
	/// </summary>
	public void LoadStage()
	{
		Debug.LogError("XunBaoID: " + ConstValue.strStageID_XunBao + " / " + ConstValue.enumLoadStageMode.ToString());
		int missionStageIndex = 0;
		if(ConstValue.enumLoadStageMode == Enum_StageMode.无尽模式)
		{
			strStageName = "Stage_Endless";
			GodBLL.curEndlessData.Reset();
			ConstValue.isTeachModel = false;
			missionStageIndex = 999;
		}
		else if(ConstValue.enumLoadStageMode == Enum_StageMode.寻宝模式)
		{
			strStageName = "Xunbao_" + ConstValue.strStageID_XunBao;
			// The XunBao stage ID must be numeric; int.Parse throws otherwise.
			missionStageIndex = int.Parse(ConstValue.strStageID_XunBao);
			ConstValue.isTeachModel = false;
		}
		else
		{
			this.strStageName = "Stage_" + ConstValue.iStageIndex;
			if(ConstValue.iStageIndex == 1 && !PlayerManager.IsFinishTeachStage())
			{
				ConstValue.isTeachModel = true;
			}
			else if(ConstValue.iStageIndex == 3 && !PlayerManager.IsFinishBrainTeach())
      		{
				ConstValue.isTeachModel = true;
			}
			else
			{
				ConstValue.isTeachModel = false;
			}
			missionStageIndex = ConstValue.iStageIndex;
		}
		// A stage name stored under TempKeys.StageName overrides the name chosen above. The
		// analytics index still comes from the mode.
		string strTestStage = ConstValue.GetTempValue(ConstValue.TempKeys.StageName);	// 场景编辑器里测试的关卡 (SE_ShortcutKey)
		if(strTestStage != null) strStageName = strTestStage;
		
		this.LoadStage(strStageName, Enum_ViewModel.Base);
		CountTools.UM_StageStart(missionStageIndex);
	}
	
	/// <summary>
	/// Each UI root is switched on only if its reference is set.
	/// </summary>
	public void LoadGameUIRoot()
	{
		if(this.uiRootBLL != null)
		{
			this.uiRootBLL.gameObject.SetActive(true);
			this.uiRootBLL.QTE_LoadView();                                                              // QTE
		}
		
		if(this.objPauseRoot != null)
		{
			this.objPauseRoot.SetActive(true);
		}
	}
	
	/// <summary>
	/// Two slots each, filled by CreateViewers (forms) and by LoadStartViewer/LoadEndViewer
	/// (objects). LoadViewers uses both index 0 and index 1.
	/// </summary>
	private UnityEngine.GameObject[] startViewer = new UnityEngine.GameObject[2];
	private UnityEngine.GameObject[] endViewer = new UnityEngine.GameObject[2];
	private RoleData.NSNS_FormType[] startForms = new RoleData.NSNS_FormType[2];
	private RoleData.NSNS_FormType[] endForms = new RoleData.NSNS_FormType[2];
	
	public void LoadRes()
	{
	}
	
	/// <summary>
	/// Sets per-layer cull distances on the main camera. Objects on a layer farther away than its
	/// value are not drawn; for example, an Item object 130 units away is culled. Each of the five
	/// layer names must exist, because NameToLayer returns -1 for an unknown name and the index
	/// would throw.
	/// </summary>
	private void SetCameraDistance()
	{
		Camera camera = Camera.main;
		float[] distances	= camera.layerCullDistances;
		int itemLayerIndex	= LayerMask.NameToLayer("Item");
		int roadLayerIndex	= LayerMask.NameToLayer("Road");
		int skyLayerIndex	= LayerMask.NameToLayer("Sky");
		int effectLayerIndex= LayerMask.NameToLayer("Effect");
		int playerLayerIndex= LayerMask.NameToLayer("Player");
		distances[itemLayerIndex]	= 120;														//道具只用生成100米之内的	120
		distances[roadLayerIndex]	= 120;														//120用于N米的估大判定		120
		distances[skyLayerIndex]= 120 + 50;														//天空盒生成在120米之内	170
		distances[effectLayerIndex]	= 120 - 10;													//特效/粒子在110米之内		110
		distances[playerLayerIndex]	= 50;														//25用于靠的太近没反应		50
		// The array is assigned back because changes to the fetched array do not reach the camera
		// by themselves.
		camera.layerCullDistances	= distances;
	}
	#region UI初始化
	//UI元素参数初始化
	public void Init()
	{
		// Resets per-stage UI state. The pause flag starts as whatever GodBLL.isForcePause holds,
		// so a forced pause survives into a fresh stage.
		isGameWin = false;
		isGameOver = false;
		GodBLL.isPause = GodBLL.isForcePause;
		this.labelPause.gameObject.SetActive(false);
		this.spriteEnergy.fillAmount = 0.0f;
		// spriteAnger is taken only from objSkill_rb1. The anger handlers use it without checking,
		// so it must be set before any anger change arrives.
		if(objSkill_rb1) this.spriteAnger = objSkill_rb1.GetComponent<UISprite>();
		labelSkill.text = "0%";
		objSkill_rb.SetActive(false);
		
		//重置道具购买状态
		GodBLL.ResetItemGroupDataState();
		
		//扣血位置初始化
		InitHpPos();
		
		GodBLL.ins.LoadTop_LR(uiRootBLL.objLT.transform, AnchorLT2.Enum_LT_TYPE.Heart,
													uiRootBLL.objRT.transform,  AnchorRT2.Enum_RT_TYPE.JinBi);
	}
	#endregion
	
	//更新进度条
	private void UpdateStageProgress()
	{
		if(scriptProgressBar != null)
		{
			// iParam1 is the stage length. A value at or near zero falls back to stageDistance:
			// iParam1 0 with stageDistance 500 gives a 500-long bar.
			float stageEnd = (float)this.iParam1;
			switch (winType) 
			{
			case Enum_WinType.Base:
				if(stageEnd <= 0.00001f)
				{
					stageEnd = (float)stageDistance;
				}
				
				// In Base mode the bar is updated only while the UI root reports isMayActive. The
				// Distance mode always updates and passes no UI root.
				if(uiRootBLL.isMayActive)
					{
					scriptProgressBar.Set(stageEnd, playerManager.attrSumStraightDis, uiRootBLL);
					}
				break;
				
			case Enum_WinType.Distance:
				scriptProgressBar.Set(stageEnd, playerManager.attrSumStraightDis, null);
				break;
			}
		}
	}
	
	//检测胜利条件是否满足
	private void CheckWinCondition()
	{
		if(playerManager == null) return;
		// iParam1 and iParam2 mean different things per win type. Distance compares iParam1 to the
		// distance travelled. EarnItem reads iParam1 as an item ID and iParam2 as the count.
		// KillEnemyNum reads iParam1 as an enemy type and iParam2 as the kill count.
		// TotalKillEnemy uses iParam1 as the total.
		switch (winType) 
		{
		case Enum_WinType.Distance:
			if(playerManager.attrSumStraightDis >= this.iParam1)
			{
				playerManager.ShowWin(2f);
			}
			break;
		case Enum_WinType.EarnItem:
			Enum_ItemID itemid = (Enum_ItemID)this.iParam1;
			if(playerManager.playerCount.GetItemNum(itemid) >= iParam2)
			{
				playerManager.ShowWin(2f);
			}
			break;
		case Enum_WinType.KillEnemyNum:
			Enum_EnemyType enemyType = (Enum_EnemyType)this.iParam1;
			if(playerManager.playerCount.GetKillEnemyNum(enemyType) >= iParam2)
			{
				playerManager.ShowWin(2f);
			}
			break;
		case Enum_WinType.TotalKillEnemy:
			if(playerManager.playerCount.GetTotalKillEnemyNum() >= iParam1)
			{
				playerManager.ShowWin(2f);
			}
			break;
		}
	}
	
	#region 游戏暂停相关
	/// <summary>
	/// 强制一次暂停
	/// </summary>
	public void PauseForced(bool showPauseUI)
	{
		// Skips the isBreak check that Pause goes through.
		GamePauseForced(showPauseUI);
	}
	
	public void Pause()
	{
		if(playerManager != null)
		{
			// Ignored while the start view is showing. Otherwise the quit message is flagged and
			// the pause goes through isBreak.
			if(GodBLL.isGameStartView == false)
			{
				GodBLL.showQuitMessage = true;
				GamePause(true);
			}
		}
	}
	
	public void Resume()
	{
		if(playerManager != null)
		{
			GameResume();
		}
	}
	
	/// <summary>
	/// Clears every manager singleton and restores the time scale to 1, so a scene unloaded while
	/// paused does not leave the next one frozen.
	/// </summary>
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		CancelInvoke ();
		
		dradevan.Road.RoadManager.ins = null;
		dradevan.Item.ItemManager.ins = null;
		PlayerManager.ins = null;
		GameMainBLL.ins = null;
		dradevan.Event.EventManager.ins = null;
		
		isPauseAllExceptHero		= false;
		Time.timeScale				= 1.0f;
	}
	#endregion
	
	/// <summary>
	/// 游戏开始
	/// 在剧情时，要在剧情结束时调用。
	/// </summary>
	public void GameStart()
	{
		// Colliders are live from here on.
		this.isLockAllTrigger		= false;
		ChouJiangBLL.iChouJiangTime = 0;
		
		if(GodBLL.missionData != null)
		{
			GodBLL.missionData.InitStar();												//初始化关卡成绩						
			GodBLL.missionData.ResetNoAddUpMissionData();								//重置非累计的关卡成绩						
		}
		
		ConstValue.isHideUI = false;
		if(ConstValue.isTeachModel)
		{
			
		}
		else if(ConstValue.isEndless)
		{
			TimeCounter.ResumeAllCounter();
			
			if(GameMainBLL.ins.playerManager != null)
			{
				GameMainBLL.ins.playerManager.Start_RoleRun();
			}
		}
		else
		{
		}
		
		// With a camera path, the player camera, sky and UI are turned off and the path animation
		// plays. Otherwise the stage runs immediately and the role starts running.
		if(roadManager.scriptStraightManager.isHaveCamearPath)
		{
			playerManager.attrPlayerCamera.enabled = false;
			EnableSkyScript(false);
			uiRootBLL.HideShow_All_UI(false);
			GodBLL.gameState = Enum_GameState.Game_UI_Pause;
			ConstValue.isHideUI = true;
			scriptCameraPath.scriptCameraAnimator.Play();
		}
		else
		{
			GameRun(false);
			PlayerManager.ins.Start_RoleRun();
		}
			
	}

	/// <summary>
	/// Starts a fresh stage timer and resets the straight distance to 0, so both count from this
	/// call.
	/// </summary>
	public void GameRun(bool changeCameraState)
	{
		this.StartStageTimeCounter();
		
		playerManager.attrPlayerCamera.OnCameraPathFinish(changeCameraState);
		playerManager.SetPlayerInput(true);
		playerManager.attrSumStraightDis = 0;
		
		uiRootBLL.HideShow_All_UI(true);
		GodBLL.gameState = Enum_GameState.Game_Running;
		
		ConstValue.isHideUI = false;
		
		TimeCounter.ResumeAllCounter();
		this.uiRootBLL.Set_GameTime_Curr();
		
		this.uiRootBLL.InitChongCi();
	}
	
	/// <summary>
	/// 加载英雄
	/// </summary>
	/// <param name="type">类型</param>
	/// <returns>返回对象的PlayerManager组件</returns>
	public PlayerManager LoadHero(int type)
	{
		// The prefab comes from GodBLL.roleType_NSNS, not from the parameter. It is placed at
		// local (0, 20, -90) under this object.
		string strName			= "Role_" + GodBLL.roleType_NSNS.ToString();
        string strPath			= ConstTools.GetPrefabPath(strName, Enum_PrefabType.Hero);
        GameObject obj			= Resources.Load(strPath) as GameObject;
        GameObject newObj		= Instantiate(obj) as GameObject;
		newObj.transform.parent 			= this.transform;
		newObj.transform.localPosition 		= new Vector3(0, 20, -90);
		newObj.transform.localScale			= Vector3.one;
		Transform trans = newObj.transform;
		

       
		if (trans == null)
		    return null;
		
		
		trans.name = strName;
		PlayerCamera camera = trans.GetComponent<PlayerCamera>();
		if(camera)
			camera.cameraObject = this.mainCamera.gameObject;
		
		
		this.playerManager		= trans.GetComponent<PlayerManager>();
		// A new PlayerCount is added on every load. The OnAddTime callback below is attached to
		// it.
		this.playerManager.playerCount = this.playerManager.gameObject.AddComponent<PlayerCount>();
		// PlayerManager.ins is set only when empty. The callbacks below are wired onto whatever
		// instance ins holds, which is the new hero only if none was registered before.
		if(PlayerManager.ins == null)
		{
			PlayerManager.ins = this.playerManager;
		}
		
		PlayerManager.ins.OnGameOver			 = GameOver;
		PlayerManager.ins.OnNengLiangChange		 = NengLiangChange;
		PlayerManager.ins.OnAngerChange			 = OnAngerChange;
		PlayerManager.ins.OnHeroEquipArmor		 = OnHeroEquipArmor;
		PlayerManager.ins.playerCount.OnAddTime	 = OnAddTime;
		PlayerManager.ins.OnHeartChange			 = OnHeartChange;
		PlayerManager.ins.BeginBuff 			 = uiRootBLL.BeginBuff;
		PlayerManager.ins.ShowCombat			 = uiRootBLL.DrawCombat;
		
		return this.playerManager;
	}
	
	//是否可用按钮
	public bool isBreak()
	{
		if(GodBLL.gameState == Enum_GameState.BigLoading)
		{
			return true;
		}
		if(GodBLL.isPause || isGameOver || isGameWin || ConstValue.iDaoJuState == 2 || ConstValue.isHideUI)
		{
			return true;
		}
		return false;
	}
	//点击技能
	public void ClickSkill()
	{
		if(isBreak())
		{
			return;
		}
		
		if(PlayerManager.ins.dead)
		{
			return;
		}
		// The skill fires only with anger at PlayerManager.iMaxAnger or above.
		if(playerManager && playerManager.angerValue >= PlayerManager.iMaxAnger)
		{
			playerManager.UseSkill(false);
		}
	}
	
	/// <summary>
	/// Unlike ClickSkill, there is no anger check; only isBreak and death block it.
	/// </summary>
	public void ClickSkill2(bool isDaoju)
	{
		if(isBreak())
		{
			return;
		}
		
		if(PlayerManager.ins.dead)
		{
			return;
		}
		if(playerManager)
		{
			playerManager.UseSkill(isDaoju);
		}
	}
	
	//更新能量盒子状态
	public void NengLiangChange(int current, int max, int delta)
	{
		AddSkillValue((float)current);
	}
	
	public void NengLiangChange(float current, float max, int delta)
	{
		AddSkillValue((float)current);
	}
	
	//游戏结束
	public void GameOver(bool isWin)
	{
		Debug.Log("GameOver   isWin   " + isWin);
		if(isWin)
		{
			isGameWin		= true;
			StartCoroutine(FailOrWinViewDelay(0.1f));
		}
		else
		{
			isGameOver		= true;
			StartCoroutine(FailOrWinViewDelay(1f));
		}
	}
	
	/// <summary>
	/// A heart count of 0 hides the heart display. A delta of 0 returns before ConstValue.iHpCurr
	/// or the drawing are updated.
	/// </summary>
	public void OnHeartChange(int currHeart, int maxHP, int delta)
	{
		if(currHeart == 0)
		{
			GodBLL.ins.anchorLT.HideHeart(false);
		}
		if(delta == 0) return;
			
		ConstValue.iHpCurr			= currHeart;
		
		
		GodBLL.ins.anchorLT.DrawHeart(currHeart);
	}
	
	/// <summary>
	/// Rewinds any tween and hides the object. ResetTweenOnly rewinds without hiding.
	/// </summary>
	public void ResetTween(GameObject obj)
	{
		UITweener tween = obj.GetComponent<UITweener>();
		if(tween != null)
		{
			tween.ResetToBeginning();
		}
		obj.SetActive(false);
	}
	
	public void ResetTweenOnly(GameObject obj)
	{
		UITweener tween = obj.GetComponent<UITweener>();
		if(tween != null)
		{
			tween.ResetToBeginning();
		}
	}
	
	private void InitHpPos()
	{
		this.objHurtNum.SetActive(false);
	}
	
	/// <summary>
	/// 计数发生变化时调用
	/// </summary>
	/// <param name="type">类型.</param>
	public void OnAddTime (Enum_CountChangeType type, object changeTypeEnum)
	{
		switch (type) 
		{
		case Enum_CountChangeType.PlayerAction:					// 角色动作
			this.uiRootBLL.Mission_TeShu_ActionType((Enum_PlayerAction)changeTypeEnum);
			break;
		case Enum_CountChangeType.EatItemNum:					// 吃记数道具
			PlayerEatItem((Enum_ItemID)changeTypeEnum);
			break;
		case Enum_CountChangeType.KillEnemy:
			break;
		case Enum_CountChangeType.PlayerDead:
			break;
		case Enum_CountChangeType.PlayerRevive:
			GodBLL.ins.anchorLT.DrawHeart();
			break;
		case Enum_CountChangeType.PlayerSkill:
			break;
		}
	}
	
	private void PlayerAction()
	{
		
	}
	
	/// <summary>
	/// A counted item updates the shared mission data first and then the in-stage special mission
	/// UI.
	/// </summary>
	private void PlayerEatItem(Enum_ItemID itemID)
	{
		GodBLL.publicData.Set_Mission_Other_GetItem(itemID);
		this.uiRootBLL.Mission_TeShu_GetItem(itemID);
	}
	
	//加载失败页面
	public void LoadFailView()
	{
		// Endless mode swaps in its own fail prefab.
		string pathFailUI = Enum_PrefabName.GameFailUiRoot_33.ToString();
		if(ConstValue.isEndless)
		{
			pathFailUI = string.Empty;
			pathFailUI = Enum_PrefabName.GameFailUiRoot_Endless_33.ToString();
		}
		int num = GodBLL.publicData.GetItemNum(Enum_ItemID.Revive);
		ConstValue.isWinOrFail = false;
		Transform newFailView = ConstTools.NewPrefab(pathFailUI, Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
	}
	
	/// <summary>
	/// The fail teaching runs only the first time, tracked by the KeyGameFailFirst key, and never
	/// in teach mode. Otherwise the plain fail UI loads.
	/// </summary>
	IEnumerator LoadFailTeach()
    {
		bool bTeached = PlayerPrefs.HasKey(Enum_PlayerPrefsKey.KeyGameFailFirst.ToString());
		if(!bTeached && !ConstValue.isTeachModel)			
		{
			yield return StartCoroutine(FailView_Teach());
		}
		else
		{
			ConstValue.isWinOrFail = false;
			
			Transform trans = ConstTools.NewPrefab(Enum_PrefabName.GameFailUiRoot.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
		}
    }

	public void LoadNextView()
	{		
		// The first loss in a stage opens FirstRevive and sets the flag. Every later loss opens
		// the HuaDongJinBi view instead.
		if(isMay_Entered_View)
		{
			Transform first = ConstTools.NewPrefab(Enum_PrefabName.HuaDongJinBi.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
		}
		else
		{
			isMay_Entered_View = true;
			Transform first = ConstTools.NewPrefab(Enum_PrefabName.FirstRevive.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
			// The level defaults to 1 when no form is chosen (EnumLength). Otherwise it is read
			// from the form's data.
			int level = 1;
			if(GodBLL.formType_NSNS != RoleData.NSNS_FormType.EnumLength)
			{
				level = GodBLL.NSNS_formData[(int)GodBLL.formType_NSNS].level;
			}
			first.GetComponent<FirstRevive_CS>().Restart(level);
		}
	}

	IEnumerator FailOrWinViewDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		// A loss arrives with delay 1 and goes to the revive views. A win (0.1) opens the result
		// screen with the stage time and the money earned, then destroys the game root.
		if(delay == 1)
		{
			LoadNextView();
		}
		else
		{
			ConstValue.isWinOrFail = true;
			Transform trans = ConstTools.NewPrefab(Enum_PrefabName.GameAccountUiRoot_33.ToString(),
						Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
			if(trans != null)
			{
				trans.GetComponent<GameAccountUiRoot_33>().ComputeData(GameMainBLL.ins.uiRootBLL.fTimeGame_stage, 
										GameMainBLL.ins.iStageEarnMoney);
				Destroy(GameRootBLL.ins.gameObject);
				if(ChouJiangBLL.IsEnterChouJiang())	//吃到了骰子：结算上面摇骰子
					ConstTools.NewPrefab(Enum_PrefabName.ChouJiangRoot.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
			}
		}
	}
	
	//查看失败教学
	private IEnumerator FailView_Teach()
    {
		// Opens the revive teach dialog and waits, one frame at a time, while the time scale is 0.
		// It then grants one Revive item, shows the fail UI and stores the key, so LoadFailTeach
		// skips this path from then on.
		LoadTeachDialog(Enum_TeachDialogType.Revive);
		while (Time.timeScale == 0)
        {
            yield return 1;
        }
		GodBLL.publicData.ChangeItemNum(Enum_ItemID.Revive, 1);
		ConstValue.isWinOrFail = false;
		
		
		
		Transform trans = ConstTools.NewPrefab(Enum_PrefabName.GameFailUiRoot.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
		
		PlayerPrefs.SetString(Enum_PlayerPrefsKey.KeyGameFailFirst.ToString(), Enum_TeachGroup.Revive.ToString());
		PlayerPrefs.Save();
    }
	
	//跳过倒计时
	public void JumpDaoJiShi()
	{
		// Starts the resume and then finishes the countdown at once with a negative tick.
		Resume();
		TimesCallback(-1);
	}
	
	#region GamePause
	//暂停流程
	public void GamePauseForced(bool showPause)
	{	
		// Pauses the game: time scale 0, player input and component off, all counters paused,
		// sound effects paused. showPause chooses whether a pause UI is created, with the endless
		// or normal prefab by mode.
		Debug.Log("----GamePause---time--------" + Time.time + "    Time.timeScale: " + Time.timeScale);
		Debug.Log("GodBLL.isPause: " + GodBLL.isPause);
		if(PlayerManager.ins == null)
		{
			return;
		}
		
		Debug.Log("fPrevTimeScale: " + fPrevTimeScale + "  GodBLL.isPause: " + GodBLL.isPause);
		// The time scale is saved only when not already paused. A second pause would otherwise
		// overwrite it with 0. For example, slow motion at 0.5 is saved as 0.5 and stays saved
		// through a repeated pause.
		if(GodBLL.isPause == false)
		{
			this.fPrevTimeScale = Time.timeScale;
		}
		Debug.Log("fPrevTimeScale: " + fPrevTimeScale);
		this.uiRootBLL.QTE_PauseHideView();
		this.uiRootBLL.objEndlessCountDown.SetActive(false);
		GameRootBLL.SetTimeScale(0);
		playerManager.SetPlayerInput(false);
		GodBLL.isPause = true;
		playerManager.enabled = false;
		TimeCounter.PauseAllCounter();
		this.uiRootBLL.objChongCi.SetActive(false);
		if(showPause)
		{
			string strName = "GamePauseUiRoot_Endless";
			Transform trans;
			if(ConstValue.isEndless)
			{
				trans = ConstTools.NewPrefab(Enum_PrefabName.GamePauseUiRoot_Endless.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
				if(trans)
				{
					trans.parent = GodBLL.ins.objUi.transform;
					trans.name = strName;
					trans.localPosition = Vector3.zero;
					trans.localScale = Vector3.one;
					// The endless pause UI gets this object's parent so it can reach the game
					// root.
					trans.GetComponent<GamePause_Endless>().objGameMainBLL = this.transform.parent.gameObject;
				}
			}
			else
			{
				trans = ConstTools.NewPrefab(Enum_PrefabName.GamePauseUiRoot.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
				
				if(trans)
				{
					Footprint_CS.isOpenFoot = true;
					Footprint_CS.PressIn(GameRootBLL.ins.gameObject);
				}
			}
		}
		
		
		SoundManager.PauseSoundEffect();
	}

	public void StartShowView()
	{
		// Teach and endless stages skip the start view. Otherwise this pauses the same way as
		// GamePauseForced, but saves the time scale unconditionally.
		if(ConstValue.isTeachModel || ConstValue.isEndless) return;
		
		this.fPrevTimeScale = Time.timeScale;
		GameRootBLL.SetTimeScale(0);
		playerManager.SetPlayerInput(false);
		GodBLL.isPause = true;
		playerManager.enabled = false;
		TimeCounter.PauseAllCounter();
		
		Transform trans = ConstTools.NewPrefab(Enum_PrefabName.GameStartPauseUiRoot.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
	}
	
	
	void GamePause(bool showPause)
	{
		// Used by Pause, so pausing is ignored whenever isBreak reports true.
		if(isBreak())
		{
			return;
		}
		GamePauseForced(showPause);
	}

	/// <summary>
	/// Shows the countdown from timePause 2, using sprite index 3 of Text.arrNumName_a. The ticks
	/// then arrive through TimesCallback; GodBLL.isPause stays true until the final tick.
	/// </summary>
	void GameResume()
	{
		//初始化倒计时
		this.labelPause.gameObject.SetActive(true);
		this.timePause = 2;
		if(Times_CS.ins)
			Times_CS.ins.timeBegin(1, this.timePause);
		string str = Text.arrNumName_a[this.timePause + 1];
		this.labelPause.spriteName = str;
		this.labelPause.MakePixelPerfect();
	}
	
	/// <summary>
	/// Ticks of 0 or more show sprite tt + 1; for example, tick 1 shows index 2. A negative tick
	/// completes the resume: counters, player, saved input, time scale and sound are restored, and
	/// the forced-pause flag is cleared.
	/// </summary>
	public void TimesCallback(int tt)
	{
		if(tt >= 0)
		{
			string str = Text.arrNumName_a[tt + 1];
			this.labelPause.spriteName = str;
			this.labelPause.MakePixelPerfect();
		}
		else
		{
			Debug.Log("------倒计时完成--------ttttttttttttt: " + tt);
			TimeCounter.ResumeAllCounter();
			this.labelPause.gameObject.SetActive(false);
			GodBLL.isPause = false;
			if(playerManager)
			{	
				playerManager.enabled = true;
				playerManager.SetPlayerInput(bPlayerInput_beforePause);
				bPlayerInput_beforePause = true;
			}
			GodBLL.isForcePause = false;
			// The saved scale is reused only above 0.001. A pause taken while time was already
			// stopped resumes at 1 instead of staying frozen.
			if(fPrevTimeScale > 0.001f)
				GameRootBLL.SetTimeScale(fPrevTimeScale);
			else
				GameRootBLL.SetTimeScale(1);
			SoundManager.ResumeSoundEffect();
			GodBLL.showQuitMessage = false;
			this.uiRootBLL.QTE_ResumeView();
			if(Times_CS.ins != null)
			{
				Times_CS.ins.SetGameTime_2();
			}
		}
	}
	#endregion
	
	#region
	//更新玩家能量盒子状态
	[HideInInspector]
	public float fTargetEnergyValue;
	[HideInInspector]
	public float fStartEnergyValue;
	/// <summary>
	/// Progress of the current energy ease, from 0 to 1, raised by 0.1 per step.
	/// </summary>
	private float fEnergyStep;
	/// <summary>
	/// True while an UpdateEnergy chain is running. A new change then only retargets it instead of
	/// starting a second chain.
	/// </summary>
	private bool isEnergyChange;
	//更新能量心
	public void AddSkillValue(float curr)
	{
		// The target is a fill fraction: curr 50 with iMaxEnergy 100 gives 0.5. The ease starts
		// from the bar's current fill, so a change in mid-animation continues smoothly from where
		// the bar is.
		float change = curr / PlayerManager.ins.iMaxEnergy;
		this.fTargetEnergyValue = change;
		this.fStartEnergyValue = spriteEnergy.fillAmount;
		if(!isEnergyChange)
		{
			StartCoroutine(UpdateEnergy());
		}
		isEnergyChange	= true;
		fEnergyStep		= 0;
	}
	
	/// <summary>
	/// 更新能量心的值
	/// </summary>
	/// <returns>The energy.</returns>
	IEnumerator UpdateEnergy()
	{
		yield return new WaitForSeconds(0.03f);
		if(isEnergyChange)
		{
			fEnergyStep += 0.1f;
			float temp = Mathf.Lerp(fStartEnergyValue, fTargetEnergyValue, fEnergyStep);
			spriteEnergy.fillAmount = temp;	
			this.uiRootBLL.UpdateEnergyUI(temp);
			if(fEnergyStep >= 1.0f)
			{
				isEnergyChange = false;
			}
			else
				StartCoroutine(UpdateEnergy());
		}
	}
	
	private float fTargetAngerValue;
	private float fStartAngerValue;
	private float fAngerStep;
	private bool isAngerChange;
	/// <summary>
	/// The anger bar eases the same way as the energy bar, toward num over PlayerManager.iMaxAnger.
	/// In teach mode, or when changeDirectly is set, the fill is written at once and isAngerChange
	/// is cleared, so a pending UpdateAnger step exits without writing.
	/// </summary>
	private void OnAngerChange(float num, float delta, bool showInfo, bool changeDirectly)
	{
		this.fStartAngerValue 	= spriteAnger.fillAmount;
		this.fTargetAngerValue	= num / PlayerManager.iMaxAnger;
		// 新手直接加
		if(playerManager.teachModel || changeDirectly)
		{
			this.spriteAnger.fillAmount = this.fTargetAngerValue;
			this.uiRootBLL.UpdateSkillUI(fTargetAngerValue, playerManager.IsAngerFull());
			StopCoroutine("UpdateAnger");
			isAngerChange = false;
		}
		else 
		{
			if(!isAngerChange)
			{
				StartCoroutine(UpdateAnger());
			}
			isAngerChange 	= true;
			fAngerStep 	 	= 0;
		}
		

		// The gained-anger popup shows delta and replays its tween only when showInfo is set and
		// the popup object exists.
		if(showInfo && objAngerNum != null)
		{
			this.objAngerNum.SetActive(true);
			if(this.labelAngerNum != null)
			{
				labelAngerNum.text = delta.ToString();
			}
			
			if(tweenAngerNum != null)
			{
				this.tweenAngerNum.Play(true);
			}
		}
	}
	
	/// <summary>
	/// Same as the float overload with integer inputs. The cast to float keeps the fraction: num 30
	/// with iMaxAnger 100 gives 0.3 instead of 0.
	/// </summary>
	private void OnAngerChange(int num, int delta, bool showInfo, bool changeDirectly)
	{
		this.fStartAngerValue 	= spriteAnger.fillAmount;
		this.fTargetAngerValue	= (float)num / (float)PlayerManager.iMaxAnger;
		//新手引导时直接生成
		if(playerManager.teachModel || changeDirectly)
		{
			this.spriteAnger.fillAmount = this.fTargetAngerValue;
			this.uiRootBLL.UpdateSkillUI(fTargetAngerValue, playerManager.IsAngerFull());
			StopCoroutine("UpdateAnger");
			isAngerChange = false;
		}
		else 
		{
			if(!isAngerChange)
			{
				StartCoroutine(UpdateAnger());
			}
			isAngerChange 	= true;
			fAngerStep 	 	= 0;
		}
		
		
		if(showInfo && objAngerNum != null)
		{
			this.objAngerNum.SetActive(true);
			if(this.labelAngerNum != null)
			{
				labelAngerNum.text = delta.ToString();
			}
			
			if(tweenAngerNum != null)
			{
				this.tweenAngerNum.Play(true);
			}
		}
	}
	
	/// <summary>
	/// Uses the same stepping as UpdateEnergy, and also tells the UI whether anger is full at each
	/// step.
	/// </summary>
	IEnumerator UpdateAnger()
	{
		yield return new WaitForSeconds(0.03f);
		if(isAngerChange)
		{
			fAngerStep += 0.1f;
			float temp = Mathf.Lerp(fStartAngerValue, fTargetAngerValue, fAngerStep);
			spriteAnger.fillAmount = temp;	
			this.uiRootBLL.UpdateSkillUI(temp, playerManager.IsAngerFull());
			if(fAngerStep >= 1.0f)
			{
				isAngerChange = false;
			}
			else
				StartCoroutine(UpdateAnger());
		}
	}
	
	public void StopCoroutineAfterRevive()
	{
		this.StopCoroutine("UpdateAnger");
		this.StopCoroutine("UpdateEnergy");
	}
	#endregion
	
	/// <summary>
	/// Putting on armor shows the right-hand item skill UI with an empty anger fill, unless the
	/// larger buff is active, in which case nothing changes. Taking it off hides the UI.
	/// </summary>
	private void OnHeroEquipArmor(bool isArmor)
	{

		if(isArmor)
		{
			if(playerManager.playerBuff.bLarger) return;
			objSkill_rb.SetActive(true);
			this.uiRootBLL.ShowHideRight_Daoju(true);
			spriteAnger.fillAmount	= 0;
		}
		else
		{
			this.uiRootBLL.ShowHideRight_Daoju(false);
			objSkill_rb.SetActive(false);
		}
	}
	
	#region 教学讲话框
	private bool isLoadTeachPool = false;
	/// <summary>
	/// The teach pool is loaded under this object at most once per instance.
	/// </summary>
	private void LoadTeachPool()
	{
		if(!isLoadTeachPool)
		{
			ObjectManager.LoadPrefab(Enum_PoolName.Game.ToString(), "Pool_Teach", ins.transform);
			isLoadTeachPool = true;
		}
	}
	
	//创建新的操作教学
	private Transform transTeach;
	/// <summary>
	/// Only the most recent teach object is remembered, so DestroyOperationTeachObject removes only
	/// that one.
	/// </summary>
	public Transform LoadOperationTeachObject(string prefabName)
	{
		LoadTeachPool();
		transTeach = ObjectManager.LoadPrefab(Enum_PoolName.Teach.ToString(), 
												prefabName, transTeachParent);
		transTeach.localPosition = Vector3.zero;	
		transTeach.localScale = Vector3.one;
		return transTeach;
	}
	//删除由上述函数创建的对象
	public void DestroyOperationTeachObject()
	{
		if(transTeach != null)
		{
			Destroy(transTeach.gameObject);
			transTeach = null;
		}
	}
	
	//销毁窗体并且游戏恢复
	public void QuitDialog(GameObject obj)
	{
		// Sets the time scale to 1 whatever it was before the dialog opened.
		Destroy(obj);
		GameRootBLL.SetTimeScale(1);
	}
	
	public void LoadTeachDialog(Enum_TeachDialogType type)
	{
		LoadTeachPool();
		// The dialog is loaded without a parent and placed at (500, 250, 0).
		Transform dialog = ObjectManager.LoadPrefab(Enum_PoolName.Teach.ToString(), "Teach_Dialog", null);
		if(dialog != null)
		{
			dialog.localPosition = new Vector3(500, 250, 0);
			TeachDialog teachDialog = dialog.GetComponent<TeachDialog>();
			if(teachDialog != null)
			{
				teachDialog.SetDialog(type);
			}
		}
	}
	#endregion
	#region 游戏时间计数器
	
	int iKeyStageTime;
	
	/// <summary>
	/// stageTime and attrStageTime both round the elapsed time to whole numbers; for example, 12.6
	/// becomes 13. attrStageTime_float returns it unrounded.
	/// </summary>
	public int keyStageTime { get { return this.iKeyStageTime; } }
	
	public int stageTime
	{
		get {return  Mathf.RoundToInt(TimeCounter.GetTakenTime(this.iKeyStageTime));}
	}
	
	public int attrStageTime
	{
		get {return  Mathf.RoundToInt(TimeCounter.GetTakenTime(this.iKeyStageTime));}
	}
	
	public float attrStageTime_float
	{
		get {return  TimeCounter.GetTakenTime(this.iKeyStageTime);}
	} 
	
	public void StartStageTimeCounter()
	{
		// Each call registers a new counter and replaces the stored key. OnGameTimeOut is its
		// callback and ends the stage as a loss.
		this.iKeyStageTime = TimeCounter.AddTimeData(3600f, OnGameTimeOut, null, true);
		
		
		if(Times_CS.ins != null)
   		{
   			Times_CS.ins.SetGameTime();
		}
	}
	
	public void StopStageTimeCounter()
	{
		TimeCounter.ClearTimeData(this.iKeyStageTime);
	}
	
	private void OnGameTimeOut(List<object> list)
	{
		this.GameOver(false);
	}
	
	int iKeyFightBoss;
	
	public void StartFightBossCounter()
	{
		this.iKeyFightBoss = TimeCounter.AddTimeData(3600f, OnGameTimeOut, null, true);
	}
	
	/// <summary>
	/// Returns early if the boss counter is gone or was never registered, so a second stop records
	/// nothing. Otherwise the elapsed seconds, rounded, are added as KillBossTime.
	/// </summary>
	public void StopFightBossCounter()
	{
		if(TimeCounter.ContainsKey(this.iKeyFightBoss) == false) return;
		
		int fightBossTime = Mathf.RoundToInt(TimeCounter.GetTakenTime(this.iKeyFightBoss));
		 
		TimeCounter.ClearTimeData(this.iKeyFightBoss);
		
		if(this.playerManager != null)
		{
			playerManager.playerCount.AddOtherCount(CollectData.Enum_CountType.KillBossTime, fightBossTime);
		}
	}
	#endregion
	#region 接力者相关
	private PlayerManager playerJieli		= null;
	/// <summary>
	/// Spawns a second role of the same type and places it fJieLi_CreateRoleDis ahead along the
	/// hero's forward, at base surface height. For example, a hero at z 100 facing +z with distance
	/// 16 gives z 116. The playerManager must already exist.
	/// </summary>
	public void CreateTheRoleInGame()
	{
		Debug.Log("创建接力者");
		
		string strName	= "Role_" + GodBLL.roleType_NSNS.ToString();
        string strPath	= ConstTools.GetPrefabPath(strName, Enum_PrefabType.Hero);
        GameObject obj	= Resources.Load(strPath) as GameObject;
        GameObject newObj		= Instantiate(obj) as GameObject;
		newObj.transform.parent 			= this.transform;
		newObj.transform.localPosition 		= Vector3.zero;
		newObj.transform.localScale			= Vector3.one;
		newObj.transform.localRotation		= this.playerManager.transform.localRotation;
		Transform trans = newObj.transform;

		if (trans == null)
		{
		    Debug.LogError("严重错误！！");
			return;
		}
		
		
		trans.name = "接力者";
		this.playerJieli		= trans.GetComponent<PlayerManager>();
		this.playerJieli.isLoadInGame = false;
		this.playerJieli.isLoadZhongjia = true;
		trans.GetComponent<PlayerCamera>().enabled = false;
		if(PlayerManager.ins == null)
		{
			Debug.LogError("严重错误！！");
		}

		Vector3 theRolePos = this.playerManager.transform.position;
		theRolePos += this.playerManager.transform.forward*fJieLi_CreateRoleDis;
		theRolePos.y = this.playerManager.attrPlayerCamera.GetBaseSurface();
		trans.position = theRolePos;
		Debug.Log("创建接力者结束");
	}
	
	// 判断接力者是否在角色前面
	public float CalcJieLiDis_OnForward()
	{
		// The distance ahead of the hero along its forward: positive when playerJieli is in front,
		// negative behind. For example, an offset of (0, 0, 5) with forward +z gives 5.
		Vector3 vc = this.playerJieli.transform.position - this.playerManager.transform.position;
		return Vector3.Dot(vc, this.playerManager.transform.forward);
	}
	
	public void Animator_JieLi()
	{
		playerManager.ChangePlayerSpeedType(Enum_PlayerSpeedState.nomove);
		playerManager.AnimatorJieLi();
		playerJieli.AnimatorJieLi();
	}

	/// <summary>
	/// Swaps the two roles' local positions and models. playerJieli takes over the hero's middle
	/// position, and the hero's middle position moves by the forward part of the gap between them,
	/// keeping the lane reference consistent after the swap.
	/// </summary>
	public void ChangePlayerManager()
	{
		Vector3 posTemp = playerJieli.transform.localPosition;
		playerJieli.transform.localPosition = playerManager.transform.localPosition;
		playerJieli.ChangePlayerModel(false);
		playerJieli.AnimatorSprint();
		playerManager.transform.localPosition = posTemp;
		playerManager.RecoverPlayerSpeed();
		playerManager.ChangePlayerModel(true);
		playerManager.AnimatorSprint();
		
		playerJieli.posRoleInMiddle = playerManager.posRoleInMiddle;
		playerManager.posRoleInMiddle	+=  Vector3.Dot(playerManager.transform.position - playerJieli.transform.position
						, playerManager.transform.forward)*playerManager.transform.forward;
	}
	
	public void PlayerJieli_End()
	{
		StartCoroutine(DeletePlayerJieli());
	}
	
	/// <summary>
	/// Waits 0.5 s and then destroys the object immediately.
	/// </summary>
	IEnumerator DeletePlayerJieli()
	{
		yield return new WaitForSeconds(0.5f);
		GameObject.DestroyImmediate(playerJieli.transform.gameObject);
	}
	#endregion
	#region 创建观众
	public void CreateViewers()
	{
		// A random form from 0 to 2 stands in when no form is chosen. The offset is 1 or 2, so the
		// second start viewer never matches the first. The end pair is always the two other forms.
		// For example, form 1 with offset 2 gives start viewers 1 and 0 and end viewers 2 and 0,
		// with their sides picked by a coin flip.
		int form = (int)GodBLL.formType_NSNS;
		if(GodBLL.formType_NSNS == RoleData.NSNS_FormType.EnumLength)
		{
			form = UnityEngine.Random.Range(0, 3);
		}
		int offset = UnityEngine.Random.Range(1, 3);
		
		if(UnityEngine.Random.Range(0, 2) == 0)
		{
			startForms[0] = (RoleData.NSNS_FormType)form;
			startForms[1] = (RoleData.NSNS_FormType)((form + offset)%3);
		}
		else
		{
			startForms[1] = (RoleData.NSNS_FormType)form;
			startForms[0] = (RoleData.NSNS_FormType)((form + offset)%3);
		}
		
		if(UnityEngine.Random.Range(0, 2) == 0)
		{
			endForms[0] = (RoleData.NSNS_FormType)((form + 1)%3);
			endForms[1] = (RoleData.NSNS_FormType)((form + 2)%3);
		}
		else
		{
			endForms[1] = (RoleData.NSNS_FormType)((form + 1)%3);
			endForms[0] = (RoleData.NSNS_FormType)((form + 2)%3);
		}
	}
	
	public void LoadStartViewer()
	{
		for(int i = 0; i < startForms.Length; ++i)
		{
			CreateOneViewer(ref startViewer[i], startForms[i]);
		}
	}

	/// <summary>
	/// End viewers are created hidden; LoadViewers activates them when the end scene uses them.
	/// </summary>
	public void LoadEndViewer()
	{
		for(int i = 0; i < endForms.Length; ++i)
		{
			CreateOneViewer(ref endViewer[i], endForms[i]);
			endViewer[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Each viewer is a full hero prefab made inert: gravity off, every position and rotation axis
	/// frozen, camera script off, speed 0. It is tagged PlayerJieLi.
	/// </summary>
	private void CreateOneViewer(ref UnityEngine.GameObject obj, RoleData.NSNS_FormType form)
	{
		Debug.Log("创建观众");
		
		string strName	= "Role_" + form.ToString();
        string strPath	= ConstTools.GetPrefabPath(strName, Enum_PrefabType.Hero);
        GameObject temp	= Resources.Load(strPath) as GameObject;
        obj = Instantiate(temp) as GameObject;

		if (obj == null)
		{
		    Debug.LogError("严重错误！！");
			return;
		}
		
		obj.GetComponent<Rigidbody>().useGravity = false;
		obj.GetComponent<PlayerCamera>().enabled = false;
		obj.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX
									| RigidbodyConstraints.FreezePositionY
									| RigidbodyConstraints.FreezePositionZ
									| RigidbodyConstraints.FreezeRotationX
									| RigidbodyConstraints.FreezeRotationY
									| RigidbodyConstraints.FreezeRotationZ;
		PlayerManager player = obj.GetComponent<PlayerManager>();
		player.isLoadInGame = false;
		player.fRunSpeed_Cur = 0;
		obj.transform.tag = "PlayerJieLi";
		Debug.Log("创建观众结束");
	}
	
	public void LoadViewers(bool bStartScene, ref Transform trans1, ref Transform trans2)
	{
		// Low quality shows no viewers. Otherwise the first viewer goes under trans1 and the
		// second under trans2, with local transforms reset.
		if(GodBLL.quality == Enum_Quality.Low)
			return;
		
		GameObject[] objView = null;
		string strAction;
		if(bStartScene)
		{
			objView = this.startViewer;
			strAction = "SeparatedAction.StartViewer";
		}
		else
		{
			objView = this.endViewer;
			strAction = "SeparatedAction.EndViewer";
		}	
		objView[0].transform.parent = trans1;
		objView[1].transform.parent = trans2;
		for(int i = 0; i < objView.Length; ++i)
		{
			objView[i].SetActive(true);
			objView[i].transform.localPosition = Vector3.zero;
			objView[i].transform.localRotation = Quaternion.identity;
			objView[i].transform.localScale = Vector3.one;
			PlayerManager pm = objView[i].GetComponent<PlayerManager>();
			if(pm == null)
			{
				Debug.LogError("没有获取到PlayerManager啊");
			}
			else if(pm.playerAnimator != null)
			{
				pm.playerAnimator.Play(strAction);
			}
			else
			{
				StartCoroutine(PlayAnimation(pm, strAction));
			}
		}	
		
	}
	
	/// <summary>
	/// Waits two frames before playing, giving the viewer's animator time to be assigned. If it is
	/// still missing, the call only logs an error.
	/// </summary>
	IEnumerator PlayAnimation(PlayerManager player, string strAction)
	{
		yield return 1;
		yield return 1;
		if(player.playerAnimator == null)
		{
			Debug.LogError("出错了啊……");
		}
		else
		player.playerAnimator.Play(strAction);
		
	}
	#endregion
	
	/// <summary>
	/// The skip button is hidden even when there is no camera path to skip.
	/// </summary>
	public void SkipCameraPath()
	{
		if(scriptCameraPath != null)
		{
			scriptCameraPath.Skip();
		}
		ShowHideSkipButton(false);
	}

	public GameObject objButtonSkip;

	public void ShowHideSkipButton(bool show)
	{
		if(this.objButtonSkip != null)
		{
			this.objButtonSkip.SetActive(show);
		}
	}
}
