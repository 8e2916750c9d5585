/*
 * Acts as the game scene's root. On Awake it registers itself as the static instance, clones the
 * pool prefab, and loads the road, item, effect, camera path and popup roots under the pool
 * parent; in tutorial mode it also hides the listed objects. LoadHuanJing and QuitHuanJing switch
 * between the base view and a HuanJing scene. Entering saves the managers, the current view and
 * the player state into the temp fields, then resets the player. Leaving restores all of them. The
 * two calls must pair, because the temp fields hold only one saved state.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
using dradevan.Road;
using dradevan.Tools;
using dradevan.Item;

public class GameRootBLL : MonoBehaviour
{
		public static GameRootBLL ins = null;
		
		/// <summary>
		/// True from Awake until OnDestroy clears the instance.
		/// </summary>
		public static bool isRunning()
		{
				if (ins == null) {
						return false;
				}
				
				return true;
		}
		
		[HideInInspector]
		public ParentBLL prevBLL;
		public ParentBLL currentBLL;
		public GameObject objGamePool;
		public GameObject objPoolParent;
		public ObjectManager objManager;
		public List<GameObject> listTeachHide;

		//临时缓存
		RoadManager tempRoadManager;
		ItemManager tempItemManager;
		Vector3 tempPlayerPosition = new Vector3();
		Enum_PlayerCurrentRoad tempPlayerRoad = Enum_PlayerCurrentRoad.Middle;
		HorizonMoveData tempPlayerMoveData;
		Vector3 tempPosRoleInMiddle = new Vector3();
		Quaternion tempPlayerRotation = Quaternion.identity;

		void Awake()
		{	
				ins = this;
				objManager = new ObjectManager();
				GameObject prefab = Instantiate(objGamePool) as GameObject;
				if (prefab != null) {
						Transform parent = objPoolParent.transform;
						prefab.transform.parent = parent;
						prefab.transform.position = Vector3.zero;
						prefab.transform.localRotation = Quaternion.identity;
						prefab.transform.localScale = Vector3.one;
						prefab.name = objGamePool.name;
						
						string poolName = Enum_PoolName.Game.ToString();
						ObjectManager.LoadPrefab(poolName, "Pool_Road", parent);
						ObjectManager.LoadPrefab(poolName, "Pool_Item", parent);
						ObjectManager.LoadPrefab(poolName, "Pool_Effect", parent);
						ObjectManager.LoadPrefab(poolName, "Pool_CameraPath", parent);
						
						Transform popup = ObjectManager.LoadPrefab(poolName, "GamePopupRoot", parent);
						if(popup != null){
								// The two popup roots sit at mirrored offsets from the parent's
								// origin.
								popup.localPosition = new Vector3(321.0f, 123.0f, 0.0f);
						}
						popup = ObjectManager.LoadPrefab(poolName, "PopupLabelRoot", parent);
						if(popup != null){
								popup.localPosition = new Vector3(-321.0f, -123.0f, 0.0f);
						}
				}
				
				//是否是教程模式，隐藏需要隐藏的东西
				if (ConstValue.isTeachModel == true && listTeachHide != null) {
						for (int i = 0; i < listTeachHide.Count; i++) {
								if (listTeachHide[i]) {
										listTeachHide[i].SetActive(false);
								}
						}
				}
		}
		
		void Start()
		{
				
		}
		
		void OnDestroy()
		{
				ins = null;
				currentBLL = null;
				objManager = null;
		}
		
		public static void SetTimeScale(float scale)
		{
				Time.timeScale = scale;
		}
		
		/// <summary>
		/// 进入穿梭
		/// </summary>
		public void LoadHuanJing()
		{
				GameMainBLL.viewModel = Enum_ViewModel.HuanJing;
				currentBLL.objBaseViewParent.SetActive(false);
				// Saved because QuitHuanJing assigns these static instances back directly.
				tempRoadManager = RoadManager.ins;
				tempItemManager = ItemManager.ins;
				prevBLL = currentBLL;
				
				//缓存，离开记得要还原
				tempPosRoleInMiddle = PlayerManager.ins.posRoleInMiddle;
				tempPlayerPosition = PlayerManager.ins.transform.position;
				tempPlayerRotation = PlayerManager.ins.transform.rotation;
				tempPlayerRoad = PlayerManager.ins.playerCurrentRoad;
				tempPlayerMoveData = new HorizonMoveData();
				tempPlayerMoveData.eMoveState = PlayerManager.ins.moveHorizon.eMoveState;
				tempPlayerMoveData.fCurAim = PlayerManager.ins.moveHorizon.fCurAim;
				tempPlayerMoveData.fCurPos = PlayerManager.ins.moveHorizon.fCurPos;
				tempPlayerMoveData.fMaxDis = PlayerManager.ins.moveHorizon.fMaxDis;
				tempPlayerMoveData.fSpeedH = PlayerManager.ins.moveHorizon.fSpeedH;
				
				//开设置
				PlayerManager.ins.moveHorizon.eMoveState = Enum_HorizonMoveState.NoMove;
				PlayerManager.ins.moveHorizon.fSpeedH = 10.0f;
				PlayerManager.ins.moveHorizon.fMaxDis = 2.55f;
				PlayerManager.ins.moveHorizon.fCurPos = 0.0f;
				PlayerManager.ins.moveHorizon.fCurAim = 0.0f;
				PlayerManager.ins.RestoreSpeed(null);
				PlayerManager.ins.playerCurrentRoad = Enum_PlayerCurrentRoad.Middle;
				PlayerManager.ins.PauseSpeedUpCounter();
				PlayerManager.ins.ChangePlayerSpeedType(Enum_PlayerSpeedState.huanjing);
				PlayerManager.ins.posRoleInMiddle = Vector3.zero;
				PlayerManager.ins.transform.rotation = Quaternion.identity;
				
				//弹出穿梭环境（特效）
				GameMainBLL.ins.uiRootBLL.ShowUIEffect("TanMu_XinLiuHuanjing", new Vector3(-60.0f, -100.0f, 0.0f), new Vector3(70.0f, 70.0f, 1.0f));
				//加上定位特效
				EffectManager.LoadEffect("HJ_PlayerLocation", PlayerManager.ins.transform, Vector3.zero, Quaternion.identity);
				//加载场景
				Transform prefab = ObjectManager.LoadPrefab(Enum_PoolName.Game.ToString(), "HuanJingRoot", transform);
				if (prefab != null) {
						HuanJingBLL script = prefab.GetComponent<HuanJingBLL>();
						if (script != null) {
								// The loaded HuanJingBLL becomes the current view and receives the
								// player so it can move its camera onto it.
								currentBLL = script;
								script.playerManager = PlayerManager.ins;
								script.MoveCameraInPlayer();
						}
				}
				
				PlayerManager.ins.EnterHuanjing();
		}
		
		/// <summary>
		/// 离开穿梭
		/// </summary>
		public void QuitHuanJing()
		{
				// The camera is reparented to the HuanJing view before that view is deactivated;
				// the saved view is then made current again and its render settings are reapplied.
				currentBLL.mainCamera.transform.parent = currentBLL.transform;
				currentBLL.gameObject.SetActive(false);
				GameMainBLL.viewModel = Enum_ViewModel.Base;
				RoadManager.ins = tempRoadManager;
				ItemManager.ins = tempItemManager;
				currentBLL = prevBLL;
				prevBLL = null;
				currentBLL.objBaseViewParent.SetActive(true);
				GodBLL.SetRenderSetting(currentBLL.renderSetting);
				//恢复原来玩家状态
				PlayerManager.ins.transform.position = tempPlayerPosition;
				PlayerManager.ins.transform.rotation = tempPlayerRotation;
				PlayerManager.ins.playerCurrentRoad = tempPlayerRoad;
				PlayerManager.ins.moveHorizon.eMoveState = tempPlayerMoveData.eMoveState;
				PlayerManager.ins.moveHorizon.fCurAim = tempPlayerMoveData.fCurAim;
				PlayerManager.ins.moveHorizon.fCurPos = tempPlayerMoveData.fCurPos;
				PlayerManager.ins.moveHorizon.fMaxDis = tempPlayerMoveData.fMaxDis;
				PlayerManager.ins.moveHorizon.fSpeedH = tempPlayerMoveData.fSpeedH;
				PlayerManager.ins.ResumeSpeedUpCounter();
				PlayerManager.ins.RecoverPlayerSpeed();
				PlayerManager.ins.posRoleInMiddle = tempPosRoleInMiddle;
				PlayerManager.ins.QuitHuanjing();
		}
		
		/// <summary>
		/// 重新开始游戏按钮
		/// </summary>
		public void OnResetClick()
		{
				// Time scale is reset first in case SetTimeScale changed it.
				SetTimeScale(1.0f);
				
				#region 加载loading界面
				
				string name = ConstTools.GetPrefabPath("BigLoadingRoot", Enum_PrefabType.UI);
				GameObject prefab = Resources.Load(name) as GameObject;
				if (prefab) {
						// The loading screen is spawned from the God pool; this root is then
						// destroyed immediately.
						Transform obj = PoolManager.Pools[Enum_PoolName.God.ToString()].Spawn(prefab.transform);
				}
				#endregion
				DestroyImmediate(gameObject);
		}
}
