/*
 * Tracks one pooled road item: its kind, lane, movement, hidden triggers and the callbacks that
 * owners attach to it. The pool's OnSpawned and OnDespawned messages bracket each reuse. OnSpawned
 * gives the item a fresh index and turns back on the triggers that ItemTrigger hid. OnDespawned
 * stops timers and movement, undoes falling physics and fires each attached callback once before
 * clearing it. Movement goes through an ItemMove component that is added on demand and registered
 * with ItemManager. Removal goes through AddToBuffer, which fires the same callbacks and hands the
 * node to ItemManager only while its delete state is still None.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using dradevan.Road;
using dradevan.Tools;
using PathologicalGames;

namespace dradevan.Item
{
    public class ItemNode : MonoBehaviour
    {
        /// <summary>
        /// Set on every spawn from the static iCounter, so it identifies this reuse of the object
        /// rather than the prefab; Equals compares items by it.
        /// </summary>
        public int iIndex;
        [HideInInspector]
        public int iGroup;
        public Enum_ItemID itemID = Enum_ItemID.None;
        public Enum_ItemType type;
        public Enum_Direction direction;
        public Enum_EnemyType enemyType = Enum_EnemyType.None;
        /// <summary>
        /// Filled by ItemTrigger.HideSelf with triggers that deactivated themselves on contact;
        /// OnSpawned reactivates them and empties the list.
        /// </summary>
        [HideInInspector]
        public List<ItemTrigger> listTriggerHide = new List<ItemTrigger>();
        public bool isShowInEditor = true;
        public List<GameObject> listMaterialObj = new List<GameObject>();
        public int iHurtNum;
        public int iItemValue;
        public int iItemValueZ;
        public int iEndlessScore;
        public Transform transBottomPoint;
        /// <summary>
        /// Cached child named "Triggers", looked up once and only when isNeedHideTriggers is set;
        /// HideTriggers and ShowTriggers toggle it.
        /// </summary>
        GameObject objTriggerParent;
        public string strPrefabName;

        /// <summary>
        /// 缩放触发器
        /// </summary>
        public bool isNeedScaleTrigger = false;

        public ItemTrigger triggerNeedScaleAfterSpeedUp = null;

        /// <summary>
        /// Z size of the speed-up trigger's box as captured in Awake, kept as the unscaled
        /// reference length.
        /// </summary>
        [HideInInspector]
        public float fScaleTriggerBaseSize;

        //------有型struct
        [HideInInspector]
        public bool isHaveGroup = true;
        [HideInInspector]
        public int iParentGroupIndex = -1;

        //---移动需要
        public bool isStartMove = false;
        /// <summary>
        /// Inspector value of isStartMove captured in Awake, restored on despawn so runtime
        /// StartMove calls do not carry into the next reuse.
        /// </summary>
        private bool isStartMoveDefault = false;
        public float fMoveSpeed = 0;
        public GameObject objShadow;

        //---碰撞需要
        public GameObject objColliderTirgger = null;

        //---爆奖需要
        public Money_EnemyBurst scriptBurstItem = null;

        //---跳出敌人的text需要
        public GameObject objEnemyJumpTrigger;
        [HideInInspector]
        public Enum_EnemyShowCondition enemyShowCondition;
        public int iEnemyJumpOutDistance;
        /// <summary>
        /// Stays Middle until InitItemRoad classifies the item's lane.
        /// </summary>
        private Enum_ItemRoad itemRoad = Enum_ItemRoad.Middle;

        public bool isPlaySoundBusMove = false;

        public Enum_ItemTriggerEffectType triggerEffectType;
        public int iTriggerEffectIndex;

        /// <summary>
        /// Z轴拓展，X=上方     Y=下方
        /// </summary>
        public Enum_ColliderExpandParam enumColliderExpandParam;

        public bool isNeedHideTriggers = true;

        // 事件，会在物品进入对象缓冲区调用
        public delegate void DeleItemInViewBuffer(ItemNode node);
        // 事件，会在物品进入对象缓冲区调用
        public delegate void DeleItemHuXing(ItemNode node);
        /// <summary>
        /// Owners subscribe to learn when this item leaves. AddToBuffer and OnDespawned each invoke
        /// a set callback once and then null it, so a second removal does not notify again.
        /// </summary>
        public DeleItemInViewBuffer OnDeleItemInViewBuffer;
        public DeleItemHuXing OnDeleItemHuXing;

        /// <summary>
        /// 挑战需要，红包关卡需要
        /// </summary>
        public List<int> listEventParam;
        /// <summary>
        /// Maps decimal strings of indices to GameObjects; EventRun_ShowAfterQTEWin reads it, and
        /// despawn drops the reference.
        /// </summary>
        public Hashtable tableCache;
        /// <summary>
        /// 清空场景需要
        /// </summary>
        public delegate void DestroySelf();
        /// <summary>
        /// Invoked once and cleared in OnDespawned.
        /// </summary>
        public DestroySelf OnDestroySelf;
        /// <summary>
        /// 敌人追逐需要
        /// </summary>
        [HideInInspector]
        public float fDistance2Player = 0;
        #region Enemy追逐

        [HideInInspector]
        public EnemyAction scriptEnemyAction = null;

        #endregion

        #region 饿狼boss相关

        [HideInInspector]
        public bool isBossDead = false;

        #endregion

        /// <summary>
        /// 脚本需要
        /// </summary>
        [HideInInspector]
        public ItemMove scriptItemMove = null;

        [HideInInspector]
        public Vector3 v3StartLocalPosition;

        [HideInInspector]
        public bool isFallItem = false;

        //---该物品是否已被点击删除
        [HideInInspector]
        public Enum_DeleteState enumDeleteState = Enum_DeleteState.None;

        /// <summary>
        /// Pool callback. It resets per-use state so a reused instance starts like a new one.
        /// </summary>
        private void OnSpawned()
        {
            // Cancels any BombDelay still pending from the previous use, so it cannot buffer this
            // new instance.
            StopAllCoroutines();
            if (strPrefabName == "IronArraw")
            {
                dradevan.Tools.Debug.Log("IronArraw正在创建，obj名为" + this.gameObject.name);
            }
            // The child lookup runs only while the cache is empty, so the Triggers child is
            // searched for once per object.
            if (objTriggerParent == null && isNeedHideTriggers)
            {
                Transform trans = transform.FindChild("Triggers");
                if (trans != null)
                {
                    objTriggerParent = trans.gameObject;
                }
            }

            // A new index here makes Equals treat the reused object as a different item from its
            // previous use.
            InitIndex();
            enumDeleteState = Enum_DeleteState.None;
            GetEnemyScript();
            // Starts moving only if the inspector default asks for it; the parameterless StartMove
            // still returns early when fMoveSpeed is zero.
            if (isStartMove)
                StartMove();
            
            if (type == Enum_ItemType.Collider && objColliderTirgger != null)
            {
                objColliderTirgger.collider.enabled = true;
            }

            // Triggers hidden by ItemTrigger during the last use are turned back on before the
            // list is cleared.
            int iCount = listTriggerHide.Count;
            for (int i = 0; i < iCount; ++i)
            {
                listTriggerHide[i].gameObject.SetActive(true);
            }
            listTriggerHide.Clear();

            fDistance2Player = 0;

            iGroup = 0;

        }

        /// <summary>
        /// Pool callback for recycling. It tears down timers, movement, physics and subscribers so
        /// nothing acts on the object while it sits in the pool.
        /// </summary>
        void OnDespawned()
        {
            StopAllCoroutines();
            if (strPrefabName == "IronArraw")
            {
                dradevan.Tools.Debug.Log("IronArraw正在回收，obj名为" + this.gameObject.name);
            }
            // -1 means no delayed move is scheduled; any other key is cleared from TimeCounter so
            // its callback cannot fire after recycling.
            if (iDelayMoveKey != -1)
            {
                TimeCounter.ClearTimeData(iDelayMoveKey);
                iDelayMoveKey = -1;
            }

            // Marks the node as deleted so a later AddToBuffer call will not hand it to
            // ItemManager again.
            enumDeleteState = Enum_DeleteState.Delete;

            {
                //---bool变量
                isBossDead = false;
                isStartMove = isStartMoveDefault;
            }

            {
                //---移动脚本
                if (scriptItemMove != null)
                {
                    // The mover's removal callback runs before the component is destroyed, so its
                    // owner can drop its reference. The next StartMove adds a new ItemMove.
                    if (scriptItemMove.OnRemoveMoveItem != null)
                    {
                        scriptItemMove.OnRemoveMoveItem(scriptItemMove);
                        scriptItemMove.OnRemoveMoveItem = null;
                    }
                    Destroy(scriptItemMove);
                    scriptItemMove = null;
                }
            }

            // Undoes HideTriggers so the trigger group is active when the object is next spawned.
            ShowTriggers();

            // Reverses StartFall_Money: the model is hidden, the collider is disabled and the
            // rigidbody goes back to kinematic without gravity.
            if (isFallItem)
            {
                ShowHideModel(false);
                collider.enabled = false;
                rigidbody.useGravity = false;
                rigidbody.isKinematic = true;
            }

            // Each callback is cleared right after it runs, so it fires at most once per use.
            if (OnDestroySelf != null)
            {
                OnDestroySelf();
                OnDestroySelf = null;
            }

            if (OnDeleItemInViewBuffer != null)
            {
                OnDeleItemInViewBuffer(this);
                OnDeleItemInViewBuffer = null;
            }

            if (OnDeleItemHuXing != null)
            {
                OnDeleItemHuXing(this);
                OnDeleItemHuXing = null;
            }

            if (scriptBurstItem != null)
            {
                scriptBurstItem.enabled = false;
            }

            if (tableCache != null)
            {
                tableCache = null;
            }
        }

        private void Awake()
        {
            // Captures inspector defaults before any runtime change: the move flag, and the box
            // length of the speed-up trigger.
            isStartMoveDefault = isStartMove;
            if (isNeedScaleTrigger && triggerNeedScaleAfterSpeedUp != null)
            {
                BoxCollider box = triggerNeedScaleAfterSpeedUp.collider as BoxCollider;
                if (box != null)
                    fScaleTriggerBaseSize = box.size.z;
            }

        }

        private void Start()
        {

        }

        /// <summary>
        /// Activates the cached objects whose keys match the event parameters. For example,
        /// parameter 3 looks up the key "3". Indices without an entry are skipped.
        /// </summary>
        public void EventRun_ShowAfterQTEWin()
        {
            if (listEventParam != null && tableCache != null)
            {
                string strIndex = string.Empty;
                GameObject obj = null;
                for (int i = 0; i < listEventParam.Count; ++i)
                {
                    strIndex = listEventParam[i].ToString();
                    if(tableCache.ContainsKey(strIndex))
                    {
                        obj = tableCache[strIndex] as GameObject;
                        obj.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the jump trigger box reach backwards from the item. For a distance of 10, the size
        /// z becomes 10 and the center z becomes -(10&gt;&gt;1) = -5, so the box spans z -10 to 0.
        /// For 7, the center is -3, so the box spans -6.5 to 0.5.
        /// </summary>
        public void InitEnemyJumpTrigger(int iJumpOutDistance)
        {
            iEnemyJumpOutDistance = iJumpOutDistance;

            if (objEnemyJumpTrigger != null)
            {
                BoxCollider coll = objEnemyJumpTrigger.collider as BoxCollider;
                Vector3 v3 = coll.size;
                v3.z = iJumpOutDistance;
                coll.size = v3;

                v3 = coll.center;
                v3.z = -(iJumpOutDistance >> 1);
                coll.center = v3;
            }
        }

        /// <summary>
        /// Picks the lane from the local x position: Middle within ±0.00001, Left when negative,
        /// Right when positive. A prefab name containing "Left" or "Right" then overrides that, and
        /// "Right" wins if the name contains both.
        /// </summary>
        public void InitItemRoad()
        {
            float x = transform.localPosition.x;
            if (x > -0.00001f && x < 0.00001f)
            {
                itemRoad = Enum_ItemRoad.Middle;
            }
            else if (x < 0)
            {
                itemRoad = Enum_ItemRoad.Left;
            }
            else
            {
                itemRoad = Enum_ItemRoad.Right;
            }

            int index = strPrefabName.IndexOf("Left");
            if (index != -1)
            {
                itemRoad = Enum_ItemRoad.Left;
            }
            index = strPrefabName.IndexOf("Right");
            if (index != -1)
            {
                itemRoad = Enum_ItemRoad.Right;
            }
        }

        /// <summary>
        /// 优化判断时调用
        /// </summary>
        public void HideTriggers()
        {
            if (objTriggerParent != null)
                objTriggerParent.SetActive(false);
        }

        private void ShowTriggers()
        {
            if (objTriggerParent != null)
                objTriggerParent.SetActive(true);
        }

        /// <summary>
        /// Counts up to 999999 and then wraps to 0, so indices repeat only after a million spawns.
        /// </summary>
        private void InitIndex()
        {
            iIndex = iCounter;
            iCounter = (iCounter + 1) < 1000000 ? (iCounter + 1) : 0;
        }

        /// <summary>
        /// 进入创建池后调用
        /// </summary>
        public void InitStartPosition()
        {
            v3StartLocalPosition = transform.localPosition;
        }

        public void ShowHideModel(bool isShow)
        {
            int iCount = listMaterialObj.Count;
            for (int i = 0; i < iCount; ++i)
            {
                listMaterialObj[i].SetActive(isShow);
            }
        }

        /// <summary>
        /// TimeCounter key of a scheduled delayed move, or -1 when none is scheduled; OnDespawned
        /// clears it.
        /// </summary>
        [HideInInspector]
        public int iDelayMoveKey = -1;
        /// <summary>
        /// Moves along a given direction for a given time. The ItemMove component is reused or
        /// added, and it is registered with ItemManager for updates.
        /// </summary>
        public void StartMove(float accelerate, Vector3 direct,float fMoveTime)
        {
            scriptItemMove = transform.GetComponent<ItemMove>();
            if (!scriptItemMove)
                scriptItemMove = gameObject.AddComponent<ItemMove>();

            scriptItemMove.itemNode = this;

            // Acceleration values within 0.00001 of zero are ignored, so the component keeps its
            // current acceleration.
            if (Mathf.Abs(accelerate) > 0.00001f)
                scriptItemMove.accelerate = accelerate;

            scriptItemMove.InitWithDirect(direct,fMoveTime);

            isStartMove = true;
            ShowHideModel(true);
            ItemManager.ins.AddMoveItem(scriptItemMove);
        }

        /// <summary>
        /// Stores the squared distance in the XZ plane, ignoring height. For the player at x 3, z 4
        /// and the item at x 0, z 0, the result is 25. Comparisons against it need squared
        /// thresholds.
        /// </summary>
        public void CounterDistance()
        {
            Vector2 v2Player = new Vector2();
            v2Player.x = PlayerManager.ins.transform.position.x;
            v2Player.y = PlayerManager.ins.transform.position.z;

            Vector2 v2 = new Vector2();
            v2.x = transform.position.x;
            v2.y = transform.position.z;
            float fx = v2Player.x - v2.x;
            float fz = v2Player.y - v2.y;
            fDistance2Player = fx * fx + fz * fz;
        }

        /// <summary>
        /// An inactive object cannot run coroutines, so the call is ignored then.
        /// </summary>
        public void StartBomb(float delay)
        {
            if (!this.gameObject.activeSelf)
                return;
            StartCoroutine(BombDelay(delay));
        }

        /// <summary>
        /// After the delay, spawns 8 flying coins at the item and removes it through AddToBuffer.
        /// </summary>
        IEnumerator BombDelay(float time)
        {
            yield return new WaitForSeconds(time);
            EnemyAction.CreateMoney(8, Enum_BurstMoneyType.fly, transform);
            AddToBuffer();
        }

        /// <summary>
        /// A negative iHurtNum disables bursting. Otherwise it indexes PlayerManager.lstBurstMoney
        /// to get the coin range.
        /// </summary>
        public void BurstMoneyBySkill()
        {
            if (iHurtNum >= 0 && this.gameObject.activeSelf)
            {
                // Random.Range with integers excludes its maximum, so the +1 makes iMaxMoney
                // possible. A range of 5 to 10 yields 5 through 10.
                int iMoney = UnityEngine.Random.Range(
                    PlayerManager.lstBurstMoney[iHurtNum].iMinMoney,
                    PlayerManager.lstBurstMoney[iHurtNum].iMaxMoney + 1);

                EnemyAction.CreateMoney(iMoney, Enum_BurstMoneyType.fly, transform);

                BurstDaoju_FromZhangAi();
            }
        }

        /// <summary>
        /// Estimates how far along the run this item lies: the player's accumulated straight
        /// distance plus the item's offset projected on the player's forward axis. Player at 100
        /// with the item 12 ahead gives 112. RoadManager uses that distance to choose a drop.
        /// </summary>
        public void BurstDaoju_FromZhangAi()
        {
            float fDis = PlayerManager.ins.attrSumStraightDis;
            fDis += Vector3.Dot(PlayerManager.ins.transform.forward, transform.position - PlayerManager.ins.transform.position);

            Enum_ItemID idDaoJu = RoadManager.ins.OnRoadDrop(fDis, Enum_DropFrom.障碍);

            BurstDaoJu(idDaoJu);
        }

        /// <summary>
        /// None means nothing dropped. Otherwise the prefab name comes from the item table column
        /// for prefabs, and a new item is created.
        /// </summary>
        void BurstDaoJu(Enum_ItemID eDaoJu)
        {
            if (eDaoJu == Enum_ItemID.None)
                return;

            string strItem = Text.arrItem_Name_MiaoShu[(int)eDaoJu, (int)Enum_ItemConfigValue.Prefab];

            Vector3 v3 = transform.position;

            ItemNode nodeItem = ItemManager.CreateSingleItem(strItem);

            // Keeps the spawned item's own height but takes this item's x and z, so the drop sits
            // on the road at this item's spot and faces the player's direction.
            float tempY = nodeItem.transform.position.y;

            v3.y = tempY;

            nodeItem.transform.position = v3;

            nodeItem.transform.rotation = PlayerManager.ins.transform.rotation;

            // OnDespawned disables the burst script, so each dropped item needs it enabled again
            // here.
            if (nodeItem.scriptBurstItem != null)
            {
                nodeItem.scriptBurstItem.enabled = true;
            }
        }

        /// <summary>
        /// Same as the directional overload, but ItemMove.Init uses the component's own settings
        /// for the path.
        /// </summary>
        public void StartMove(float accelerate)
        {
            scriptItemMove = transform.GetComponent<ItemMove>();
            if (!scriptItemMove)
                scriptItemMove = gameObject.AddComponent<ItemMove>();

            scriptItemMove.itemNode = this;

            if (Mathf.Abs(accelerate) > 0.00001f)
                scriptItemMove.accelerate = accelerate;

            scriptItemMove.Init();

            isStartMove = true;
            ShowHideModel(true);
            ItemManager.ins.AddMoveItem(scriptItemMove);
        }

        /// <summary>
        /// Turns this item into a UI flyer. It converts the position to main-camera screen space
        /// and back through the UI camera, so the item appears at the same spot on screen in the UI
        /// camera's world before ItemFly moves it to its target.
        /// </summary>
        public void EnergyFly()
        {
            ItemFly scriptItem = transform.GetComponent<ItemFly>();

            if (scriptItem == null)
            {
                scriptItem = gameObject.AddComponent<ItemFly>();
            }


            Vector3 v = Camera.main.WorldToScreenPoint(transform.position);
            Vector3 v3 = GameMainBLL.ins.cameraUI.ScreenToWorldPoint(v);
            transform.position = v3;

            scriptItem.Set(Enum_ItemFlyType.FlyToTarget, this);
        }

        /// <summary>
        /// Used by OnSpawned and by Move triggers. Items whose fMoveSpeed is within 0.00001 of zero
        /// or lower are left still.
        /// </summary>
        public void StartMove()
        {
            if (fMoveSpeed <= 0.00001f)
            {
                return;
            }

            scriptItemMove = transform.GetComponent<ItemMove>();
            if (!scriptItemMove)
                scriptItemMove = gameObject.AddComponent<ItemMove>();

            scriptItemMove.itemNode = this;

            scriptItemMove.Init();

            isStartMove = true;
            ShowHideModel(true);
            ItemManager.ins.AddMoveItem(scriptItemMove);
        }

        /// <summary>
        /// Enables the model, collider and gravity so the item drops. isFallItem tells OnDespawned
        /// to restore the kinematic, hidden state.
        /// </summary>
        public void StartFall_Money()
        {
            //---开启模型显示
            ShowHideModel(true);

            //---开启模型碰撞
            collider.enabled = true;

            //---开启重力
            rigidbody.useGravity = true;
            rigidbody.isKinematic = false;

            //设置为已触发掉落状态
            isFallItem = true;
        }

        /// <summary>
        /// Only Enemy items look up EnemyAction, and only while none is cached.
        /// </summary>
        private void GetEnemyScript()
        {
            if (type == Enum_ItemType.Enemy && !scriptEnemyAction)
            {
                scriptEnemyAction = transform.GetComponent<EnemyAction>();
            }
        }

        /// <summary>
        /// Only Enemy items forward a reset to their EnemyAction; other types do nothing.
        /// </summary>
        public void Reset()
        {
            if (type == Enum_ItemType.Enemy)
            {
                EnemyAction script = transform.GetComponent<EnemyAction>();
                if (script)
                {
                    script.Reset();
                }
            }
        }

        /// <summary>
        /// forceDelete is passed on to ItemManager.AddNode2Buff; the parameterless overload passes
        /// false.
        /// </summary>
        public void AddToBuffer(bool forceDelete)
        {
            if (OnDeleItemInViewBuffer != null)
            {
                OnDeleItemInViewBuffer(this);
                OnDeleItemInViewBuffer = null;
            }
            if (OnDeleItemHuXing != null)
            {
                OnDeleItemHuXing(this);
                OnDeleItemHuXing = null;
            }
            // Buffering happens only while the state is None. OnSpawned sets None and OnDespawned
            // sets Delete, so a recycled node is not buffered again.
            if (enumDeleteState == Enum_DeleteState.None)
            {
                ItemManager.AddNode2Buff(this, true, forceDelete);
            }
        }

        public void AddToBuffer()
        {
            if (OnDeleItemInViewBuffer != null)
            {
                OnDeleItemInViewBuffer(this);
                OnDeleItemInViewBuffer = null;
            }

            if (OnDeleItemHuXing != null)
            {
                OnDeleItemHuXing(this);
                OnDeleItemHuXing = null;
            }

            if (enumDeleteState == Enum_DeleteState.None)
            {
                ItemManager.AddNode2Buff(this, true, false);
            }
        }

        /// <summary>
        /// Reshapes the box on the first child of the Triggers group. It returns when that group is
        /// absent, and nothing changes if the child's collider is not a box.
        /// </summary>
        public void SetCollider(Vector3 pos, Vector3 size)
        {
            Transform trans = transform.FindChild("Triggers");
            if (!trans)
                return;
            Transform trans_1 = trans.GetChild(0);
            if (!trans_1)
                return;

            BoxCollider box = trans_1.collider as BoxCollider;
            if (box != null)
            {
                box.center = pos;
                box.size = size;
            }
        }

        public Enum_ItemRoad GetRoad()
        {
            return itemRoad;
        }

        public ItemArraw itemArraw;
        public ItemGestureManager gestureManager;

        /// <summary>
        /// Equality is by iIndex alone, which changes on every spawn.
        /// </summary>
        public override bool Equals(object o)
        {
            ItemNode item = o as ItemNode;
            return item != null && this.iIndex == item.iIndex;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Shared by all items; advanced in InitIndex.
        /// </summary>
        public static int iCounter = 0;

    }

}
