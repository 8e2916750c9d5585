/*
 * Moves a collected coin toward the player once ActiveMove starts it. Each frame the coin speeds
 * up and shrinks toward a minimum scale. Update closes the gap at fSpeed plus any player speed
 * above normal. On arrival the coin snaps to the player and calls the trigger child's enter
 * handler with the player's collider. Subclasses reset their state in OnSpawned and OnDespawned;
 * the base OnDespawned stops movement and disables the component.
 */
using UnityEngine;

public class Money : MonoBehaviour {
    public float fAcceleration = 10f;	//加速度
    protected bool bMoving;
    public float fPrimaryMoveSpeed;
    protected float fSpeed;

    public float fCoinScaleMax = 1f;
    public float fCoinScaleMin = 0.2f;
    public float fChangeTime = 1.5f;
    protected float fScale;
    protected float fScaleChange;
    public float fBaseRadius = 0.8f;			//钱基准半径
    public float fAimHeight = 1f;		//钱向上偏置
    public Transform objTrigger;		//检测碰撞的物体

    // Use this for initialization
    void Start() {
        // This is the scale lost per second. With the defaults, (1 - 0.2) / 1.5 ≈ 0.53 per second,
        // so the coin reaches its minimum after 1.5 s.
        fScaleChange = (fCoinScaleMax - fCoinScaleMin) / fChangeTime;

    }

    public virtual void OnSpawned() {

    }

    protected virtual void OnDespawned() {
        bMoving = false;
        enabled = false;
    }

    // Update is called once per frame
    protected void Update() {

        if (GameMainBLL.isPauseAllExceptHero)
            return;
        // Movement freezes while the player is dead. The global pause returns even earlier.
        if (bMoving && !PlayerManager.ins.dead) {
            //敏感度加
            fSpeed += fAcceleration * Time.deltaTime;
            //前进
            float d = fSpeed * Time.deltaTime;
            // When the player runs faster than normal, the excess speed is added so the coin still
            // catches up. For example, fSpeed 12, run speed 15 and normal speed 10 give 17 units
            // per second.
            if (PlayerManager.ins.fRunSpeed_Cur > PlayerManager.ins.fNormalSpeed) {
                d = (fSpeed + PlayerManager.ins.fRunSpeed_Cur - PlayerManager.ins.fNormalSpeed) * Time.deltaTime;
            }
            // The coin aims at a point fAimHeight above the player's origin, but on arrival it
            // snaps to the origin itself.
            Vector3 dir = PlayerManager.ins.transform.position + Vector3.up * fAimHeight - transform.position;
            // If this frame's step would reach or pass the target, the coin arrives now instead of
            // overshooting.
            if (dir.magnitude < d) {
                transform.position = PlayerManager.ins.transform.position;
                if (objTrigger != null)
                    objTrigger.GetComponent<dradevan.Item.ItemTrigger>().OnTriggerEnter(PlayerManager.ins.collider);
            }
            else
                transform.position += dir.normalized * d;
            //缩小
            fScale = fScale - fScaleChange * Time.deltaTime;
            // The clamp follows the sign of the rate. If fCoinScaleMin is above fCoinScaleMax, the
            // coin grows up to that value instead of shrinking.
            if (fScaleChange > 0) {
                if (fScale < fCoinScaleMin)
                    fScale = fCoinScaleMin;
            }
            else {
                if (fScale > fCoinScaleMin)
                    fScale = fCoinScaleMin;
            }
            transform.localScale = new Vector3(fScale, fScale, fScale);
            // The trigger child gets the inverse scale, so its world size stays the same while the
            // coin shrinks.
            if (objTrigger != null)
                objTrigger.localScale = new Vector3(1 / fScale, 1 / fScale, 1 / fScale);
        }
    }

    public void ActiveMove(Enum_BurstMoneyType eType) {
        fSpeed = fPrimaryMoveSpeed;
        switch (eType) {
            case Enum_BurstMoneyType.fly:
                fScale = fCoinScaleMax;

                break;
            // lieDown starts with one extra second's worth of acceleration. Its scale sits two
            // thirds of the way from max to min, which is about 0.47 with the defaults. The coin
            // is also lifted 1.2 units.
            case Enum_BurstMoneyType.lieDown:
                //稍微慢点
                fSpeed += 1f * fAcceleration;
                //稍微小点
                fScale = fCoinScaleMax / 3f + fCoinScaleMin * 2f / 3f;
                //稍微抬起来点
                transform.Translate(Vector3.up * 1.2f);
                break;

        }
        // Update moves the coin only after this flag is set.
        bMoving = true;
    }
}
