/*
 * Moves an item's local position in each LateUpdate while its ItemNode has isStartMove set,
 * skipping frames when the game is paused or the player is stopped or dead. Init moves it along
 * its local back direction at fMoveSpeed. InitWithDirect moves it along a given vector and, after
 * fMoveTime seconds, snaps it to the start plus that vector and disables itself. Setting
 * accelerate adds a constant acceleration along the direction of travel. One of the two init
 * methods must run before any movement.
 */
using UnityEngine;

namespace dradevan.Item {
    public class ItemMove : MonoBehaviour {

        public ItemNode itemNode;
        public ItemMove.RemoveMoveItem OnRemoveMoveItem;

        Transform trans;
        /// <summary>
        /// The position is kept in this field and written to the transform each frame, so outside
        /// changes to localPosition are overwritten.
        /// </summary>
        Vector3 v3LoaclPosition;
        Vector3 v3Delta;
        Vector3 v3Direct;
        float fAccelerated = 0.0f;
        bool isHaveAccelerate = false;
        public delegate void RemoveMoveItem(ItemMove node);
        /// <summary>
        /// Any assignment turns acceleration on, even an assignment of zero.
        /// </summary>
        public float accelerate { 
            get { return fAccelerated; }
            set {
                fAccelerated = value;
                isHaveAccelerate = true;
            } 
        }

        bool hasDirect = false;
        float fMovingTime = 0;
        float fTimeAccumulate = 0;
        Vector3 thePosEnd;

        void Start() {

        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init() {
            trans = this.transform;
            v3LoaclPosition = transform.transform.localPosition;
            // Velocity per second in local space. Example: with identity rotation and fMoveSpeed
            // 10, it is (0, 0, -10).
            v3Delta = trans.localRotation * Vector3.back * itemNode.fMoveSpeed;
        }
        /// <summary>
        /// 专门给JumpObj物体使用
        /// </summary>
        public void InitWithDirect(Vector3 direct, float fMoveTime) {
            trans = this.transform;
            v3LoaclPosition = transform.transform.localPosition;
            // The end point is the start plus the full vector, whatever the speed.
            thePosEnd = v3LoaclPosition + direct;
            v3Delta = direct.normalized * itemNode.fMoveSpeed;
            hasDirect = true;
            v3Direct = direct.normalized;
            fMovingTime = fMoveTime;

            fTimeAccumulate = 0f;
        }

        /// <summary>
        /// 移动
        /// </summary>
        public void LateUpdate() {
            if (Time.timeScale == 0 || GameMainBLL.isPauseAllExceptHero) {
                return;
            }
            if (PlayerManager.ins.fRunSpeed_Cur <= 0.00001f || PlayerManager.ins.dead) {
                return;
            }

            if (itemNode && itemNode.isStartMove) {
                if (isHaveAccelerate) {
                    if (hasDirect) {
                        v3Delta += v3Direct * fAccelerated * Time.smoothDeltaTime;
                    } else {
                        v3Delta += trans.localRotation * Vector3.back * fAccelerated * Time.smoothDeltaTime;
                    }
                }
                // Movement uses smoothDeltaTime, while the end timer below uses deltaTime.
                v3LoaclPosition += v3Delta * Time.smoothDeltaTime;
                trans.localPosition = v3LoaclPosition;

                if (hasDirect) {
                    fTimeAccumulate += Time.deltaTime;
                    // Example: with fMoveTime 1, the first frame after 1 s has accumulated places
                    // the item exactly on thePosEnd.
                    if (fTimeAccumulate > fMovingTime) {
                        trans.localPosition = thePosEnd;
                        this.enabled = false;
                    }
                }
            }
        }
    }
}
