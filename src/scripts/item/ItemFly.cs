/*
 * Flies a collected item in one of three modes once Set is called. FlyToPlayer accelerates toward
 * a point 0.9 above the player. FlyOutOfView starts a single bounce tween whose end returns the
 * item through itemNode.AddToBuffer. FlyToTarget slerps toward the energy bar target in fixed
 * steps, then flashes the UI and returns the item to the pool at once. LateUpdate runs the chosen
 * mode while bMoving is set, and despawn clears this state, removes any cached tween and restores
 * the scale.
 */
using UnityEngine;
using PathologicalGames;
using dradevan.Tools;

namespace dradevan.Item {
    public class ItemFly : MonoBehaviour {

        // 横跳飞的基准时间
        const float fBaseFlyTime = 0.5f;

        // 横跳飞的基准距离
        const float fBaseFlyDistance = 20f;

        // 飞行步子增量，更改数值会影响飞行速度
        const float fFlyStepDelta = 0.05f;

        // 飞行类型
        public Enum_ItemFlyType flyType = Enum_ItemFlyType.FlyToPlayer;

        // 是否移动的标志
        private bool bMoving = false;

        // 初始移动速度
        public float fPrimaryMoveSpeed;

        // 实际移动速度
        float fSpeed = 0.0f;
        
        // 加速度
        public float fAcceleration = 10.0f;

        // 存储物理对象
        ItemNode itemNode;

        // 横跳飞时目标点
        Vector3 v3Target;

        // 横跳飞的时间
        float fFlyTime;

        // 缓存获取的 iTween 脚本
        iTween scriptITween;

        // 飞向能量条的自定义曲线
        float fFlyStep;
        /// <summary>
        /// Start point for FlyToTarget, with its z set equal to the target's.
        /// </summary>
        Vector3 v3StartPosition;

        /// <summary>
        /// 对象是否在移动中
        /// </summary>
        public bool isMove {
            get { return bMoving; }
        }

        #region Unity事件

        void Start() {

        }

        void OnSpawned() {
            // The component stays off until Set turns it on.
            this.enabled = false;
        }

        void OnDespawned() {
            this.enabled = false;
            bMoving = false;
            itemNode = null;

            if (scriptITween != null) {
                // Removes the tween component left on the pooled object.
                UnityEngine.Object.Destroy(scriptITween);
                scriptITween = null;
            }

            this.transform.localScale = Vector3.one;
        }

        void LateUpdate() {
            if (Time.timeScale == 0 || GameMainBLL.isPauseAllExceptHero) {
                return;
            }

            if (bMoving) {
                switch (flyType) {
                    // 吸入玩家
                    case Enum_ItemFlyType.FlyToPlayer:
                        FlyToPlayer();
                        break;

                    // 横跳飞
                    case Enum_ItemFlyType.FlyOutOfView:
                        FlyOutOfView();
                        break;

                    // 飞向总能量条
                    case Enum_ItemFlyType.FlyToTarget:
                        FlyToTarget();
                        break;
                }
            }
        }

        #endregion


        /// <summary>
        /// 横跳飞
        /// </summary>
        void FlyOutOfView() {
            // bMoving is cleared first so the tween is started only once.
            bMoving = false;
            iTween.MoveTo(this.gameObject, iTween.Hash(
                                    "position", v3Target,
                                    "islocal", false,
                                    "easeType", iTween.EaseType.easeOutBounce,
                                    "time", fFlyTime,
                                    "oncomplete", "MoveOverEvent"));

            // Cached so that despawn can remove the tween.
            scriptITween = transform.GetComponent<iTween>();
        }

        /// <summary>
        /// 飞向能量条
        /// </summary>
        void FlyToTarget() {
            // The step grows by 0.05 per frame whatever the frame time, so arrival takes about 20
            // frames.
            Vector3 v3New = Vector3.Slerp(v3StartPosition, v3Target, fFlyStep);
            fFlyStep += fFlyStepDelta;
            transform.position = v3New;

            if (fFlyStep >= 1f) {
                GameMainBLL.ins.uiRootBLL.EffectFlash();
                bMoving = false;
                ItemManager.AddNode2Buff(itemNode, true, false);
            }
        }

        void MoveOverEvent() {
            // Called by name through the tween's oncomplete.
            itemNode.AddToBuffer(false);
        }

        /// <summary>
        /// 吸入玩家
        /// </summary>
        void FlyToPlayer() {
            // Example: speed 10, acceleration 10 and a 0.02 s frame give a speed of 10.2 and a
            // move of 0.204.
            fSpeed += fAcceleration * Time.smoothDeltaTime;
            float fDeltaDistance = fSpeed * Time.smoothDeltaTime;
            Vector3 v3Uped = PlayerManager.ins.transform.position + Vector3.up * 0.9f;
            Vector3 v3Direction = v3Uped - this.transform.position;

            // Within one step the item snaps to the player's position without the 0.9 lift.
            // bMoving stays set, so it keeps following each frame.
            if (v3Direction.magnitude < fDeltaDistance) {
                this.transform.position = PlayerManager.ins.transform.position;
            }
            else {
                this.transform.position += v3Direction.normalized * fDeltaDistance;
            }
        }

        /// <summary>
        /// 设置飞行的类型、传入信息、目标对象
        /// </summary>
        public void Set(Enum_ItemFlyType flyType, ItemNode itemNode) {
            switch (flyType) {
                // 横跳飞
                case Enum_ItemFlyType.FlyOutOfView:
                    if (itemNode != null && itemNode) {
                        Enum_ItemRoad road = itemNode.GetRoad();
                        switch (road) {
                            case Enum_ItemRoad.Left:
                                v3Target = itemNode.transform.position + itemNode.transform.rotation * Vector3.left * fBaseFlyDistance;
                                fFlyTime = fBaseFlyTime;
                                break;

                            case Enum_ItemRoad.Middle:
                                Vector3 v3DirectPre = Vector3.left;
                                // A roll under 50 flies right, otherwise left. A middle-lane item
                                // flies twice as far, 40 units, in half the time, 0.25 s.
                                int iDirect = ConstTools.RandomInRange(0, 100);
                                if (iDirect < 50) {
                                    v3DirectPre = Vector3.right;
                                }
                                v3Target = itemNode.transform.position + itemNode.transform.rotation * v3DirectPre * fBaseFlyDistance * 2;
                                fFlyTime = fBaseFlyTime * 0.5f;
                                break;

                            case Enum_ItemRoad.Right:
                                v3Target = itemNode.transform.position + itemNode.transform.rotation * Vector3.right * fBaseFlyDistance;
                                fFlyTime = fBaseFlyTime;
                                break;
                        }
                    }
                    break;

                // 吸入玩家
                case Enum_ItemFlyType.FlyToPlayer:
                    fSpeed = fPrimaryMoveSpeed;
                    if (PlayerManager.ins) {
                        if (PlayerManager.ins.playerBuff.bSpeedUp || PlayerManager.ins.playerBuff.bSkillBuff || PlayerManager.ins.playerBuff.bChargeRunning) {
                            // Any of the three buffs multiplies the start speed by 2.5.
                            fSpeed = fSpeed * 2.5f;
                        }
                    }
                    break;
                    
                // 飞向总能量条
                case Enum_ItemFlyType.FlyToTarget:
                    v3Target = GameMainBLL.ins.transEnergyTarget.position;
                    v3StartPosition = this.transform.position;
                    v3StartPosition.z = v3Target.z;

                    fFlyStep = 0f;
                    // The item is shrunk to 1/16 of its size while flying to the bar.
                    transform.localScale = Vector3.one * 0.0625f;
                    break;
            }
            
            // The node and mode are stored for every mode, including one the switch does not
            // handle.
            this.itemNode = itemNode;
            this.flyType = flyType;
            this.enabled = true;
            bMoving = true;
        }

    }

}
