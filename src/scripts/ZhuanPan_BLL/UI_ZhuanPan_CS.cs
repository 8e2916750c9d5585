/*
 * Spins a prize wheel pointer. ClickStart checks the remaining spins, lets zp pick a prize index,
 * spends one spin and sets a negative final angle inside that prize's range beyond fMainRoute.
 * Update then moves the pointer in three phases: speed 15 up to the first split, speed 35 up to
 * the second, then slowing down toward fSpeed_End. Pointer snaps the pointer to the final angle,
 * and StopPointer shows the result and restores the start key. Steps are scaled by Time.deltaTime
 * against fSettime_InFrame so the speed matches at any frame rate.
 */
using UnityEngine;
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

public class UI_ZhuanPan_CS : MonoBehaviour {
    public TweenRotation tr;
    public GameObject objPointer;
    public GameObject objKeyStart;

    public ZhuanPanUiRoor_CS zp;

    public float fSettime_InFrame = 0.02f;//每帧的时间
    public float fSpeed_End = 1f;//结束的速度    注意这个地方差值 太大了 我必须每帧都处理
    /// <summary>
    /// //路线1 的权重比例
    ///  路线2 的权重比例
    /// </summary>
    public float[] fScaleOf_123 = { 1f, 1f, 1f };

    int index;
    float angle_curr;
    float x_min;
    float x_max;
    /// <summary>
    /// Blocks a second spin until StopPointer calls InitStart.
    /// </summary>
    bool isCicked;

    float final_curr;

    //===============================================running

    float fFirstRoute_pos;
    float fSecondRoute_pos;
    /// <summary>
    /// Base rotation in degrees before the prize offset. 6840 is 19 full turns.
    /// </summary>
    public float fMainRoute = 6840f;
    float rota_z;
    //一个 变换值
    float f_Step = 30f;
    /// <summary>
    /// Phase: 0 is idle, 1 and 2 are constant speed, and 7 is slowing down.
    /// </summary>
    int i_state;
    int i_num;
    float f_Step_off;

    float fAccel_InSetFrame = 1;//减速的时候=每帧中应该需要减少的量 比如-n


    // Use this for initialization
    void Start() {


        InitStart();

        //闪光
        Transform obj = ConstTools.NewPrefab_Effect("Eff_UI_choujiang_GO",objKeyStart.transform).transform;
        obj.localPosition = new Vector3(0,-30,0);


    }

    void InitStart() {
        tr.enabled = false;
        isCicked = false;
        Set_Key_Go_ShowHide(true);
    }

    void Set_Key_Go_ShowHide(bool b) {
        //可以转动
        objKeyStart.SetActive(b);
        //完毕 
        zp.objGo_2.SetActive(!b);

    }

    public void ClickStart() {

        if (isCicked) {
            Debug.Log("已经启动旋转指针了");
            return;
        }



        // The count is refreshed before the check. At zero or below, a tip is shown and no spin
        // starts.
        ZhuanPanUiRoor_CS.GetChouJiangTimes();
        if (ZhuanPanUiRoor_CS.iZhuanPan_num <= 0) {
            zp.Click_ShowTishi();
            return;
        }










        // InitRan writes the chosen prize through the ref argument. The index selects a row of
        // fRangeAngle.
        zp.InitRan(ref index);



        x_min = zp.fRangeAngle[index, 0];
        x_max = zp.fRangeAngle[index, 1];


        ZhuanPanUiRoor_CS.SaveChouJiangTimes(-1);
        zp.ShowTimes();

        // Index 0 lands within 20 degrees of fMainRoute. Other prizes stay 10 degrees inside each
        // bound, so a range of 60 to 120 gives a final angle between -6910 and -6950.
        if (index == 0)//特殊处理
        {

            final_curr = -fMainRoute - ConstTools.RandomInRange(-20, 20);
        }
        else {
            final_curr = -fMainRoute - ConstTools.RandomInRange((int)x_min + 10, (int)x_max - 10);
        }



        //初始化 各段 比例权重----3阶段 匀速运动的--第三阶段随机的
        if (fScaleOf_123 == null || fScaleOf_123.Length != 3) {
            UnityEngine.Debug.LogError("严重错误");
        }

        // final_curr is split by the weights. With {1,1,1} and a final angle of -6900, the splits
        // fall at -2300 and -4600.
        fFirstRoute_pos = fScaleOf_123[0] / (fScaleOf_123[0] + fScaleOf_123[1] + fScaleOf_123[2]) * (final_curr);

        fSecondRoute_pos = (fScaleOf_123[0] + fScaleOf_123[1]) / (fScaleOf_123[0] + fScaleOf_123[1] + fScaleOf_123[2]) * (final_curr);



        Debug.LogError("点击开始旋转指针x_min: " + x_min + "  x_max: " + x_max + "指针停留区域:" + index);


        Set_Key_Go_ShowHide(false);
        isCicked = true;

        f_Step_off = 0;
        i_state = 1;
        i_num = 1;
        rota_z = 0f;
        f_Step = 30f;
    }


    void StopPointer() {

        // Shows the effect for the prize, then InitStart shows the key again and clears isCicked.
        zp.ShowEffect(index);

        //飘子
        zp.PiaoZi();


        InitStart();

    }

    // Update is called once per frame
    void Update() {

        //解决，在不同的电脑上面 转动的速度不一致的情况，
        //1,针对 时间的变化量 处理
        float f = 1f / fSettime_InFrame * Time.deltaTime;


        //表示开始 运动==
        if (i_state > 0) {

            i_num++;

            if (i_state == 1) {
                //匀速顺时针--Z轴--步进=15f

                rota_z -= (15f) * f;//15f

                if (rota_z < (fFirstRoute_pos)) {
                    i_num = 1;
                    i_state = 2;//状态2
                }
            }
            else if (i_state == 2) {

                //匀速顺时针--Z轴--步进=35f
                rota_z -= (35f) * f;

                if (rota_z < (fSecondRoute_pos)) {
                    i_num = 1;
                    i_state = 7;


                    // Remaining distance to the end. A linear drop from f_Step to fSpeed_End
                    // covers it in 2 * distance / (start + end) frames. With 720 left, 35 and 1
                    // give 40 frames, so the speed drops by 0.85 each frame.
                    float f_sheng_ = Mathf.Abs((final_curr)) - Mathf.Abs((rota_z));

                    f_Step = 35f;
                    float step_num = f_sheng_ / (f_Step + fSpeed_End) * 2f;

                    fAccel_InSetFrame = (f_Step - fSpeed_End) / step_num;

                    Debug.LogError(i_num + " >>>>最高速度完结 开始减速<<<<rota_z: " + rota_z + "  final_curr:" + final_curr + "  step_num: " + step_num + "  f_Step:" + f_Step + "  f_Step_off:" + f_Step_off + "  剩余的距离: " + f_sheng_);




                }

            }
            else if (i_state == 7) {
                //逐渐减速
                f_Step -= fAccel_InSetFrame * f;

                // The speed is floored at fSpeed_End, so the pointer keeps moving until Pointer
                // sees the final angle.
                if (f_Step < fSpeed_End) {
                    f_Step = fSpeed_End;
                }

                rota_z -= (f_Step) * f;


                Pointer();
            }



            // The Z rotation is set as an absolute angle every frame while any phase is active.
            objPointer.transform.eulerAngles = new Vector3(0f, 0f, rota_z);

        }


    }

    void Pointer() {
        // Any overshoot is snapped back to final_curr so the pointer rests exactly in the chosen
        // range. Phase 0 stops all further motion.
        if (rota_z <= (final_curr)) {

            Debug.Log(i_num + " <<<rota_z: " + rota_z + " final_curr: " + final_curr + "  f_Step:" + f_Step + "  f_Step_off:" + f_Step_off);

            rota_z = final_curr;

            i_num = 0;
            i_state = 0;
            f_Step = 30f;

            StopPointer();
        }

    }


}
