/*
 * Runs a timed revive mini-game in which a pointer swings and the player stops it inside an angle
 * window. Restart picks the level and shows that level's bar. ClickStartPoint starts the pointer
 * tweens and loads the level's window from posMinMax. ClickStop reads the pointer angle and tests
 * it with IsOk. After one second, a hit goes to Click3, which revives the player in place, while a
 * miss shows the failure view. Restart also registers LoadLevelUpView with GodBLL, and the
 * level-up view it opens calls Click3 back, so Click3 guards itself to run once.
 */
using UnityEngine;
using System.Collections;
using dradevan.Road;
using dradevan.Tools;

public class FirstRevive_CS : MonoBehaviour
{
    #region public value
    public GameObject objPointer;
    public ZhiZhen_CS zz;
    public TweenPosition tp;
    public TweenRotation tr;
    public int index_Block;
    public float timeMove;
    public BoxCollider box;
    public BoxCollider box_tz;
    public GameObject obj_ok;
    public GameObject obj_no;
    public float   z_curr;
    public GameObject[] obj_lvtiao;
    public GameObject objTZ;
    public GameObject objGB;
    public GameObject objKS;
    public GameObject objFH;
    public GameObject objWin;
    public GameObject objActView;
    public GameObject obj_wei_ManJi;
    public GameObject obj_yi_ManJi;
    public GameObject obj_1;
    public GameObject obj_KeyLeft;
    #endregion
    #region private value
    private float x_curr;			//当前方向
    private float x_min, x_max;		//最小最大方向

    /// <summary>
    /// Used as the duration of both the position and the rotation tween.
    /// </summary>
    private float fSpeed = 0.4f;	//速度
    private bool isok;				//在范围内

    private UISprite[] spriteBlock;
    private GameObject objEff;
    /// <summary>
    /// Starts true and is cleared on the first Click3, so later calls from the delay coroutine or
    /// the level-up callback do nothing.
    /// </summary>
    private bool isClicked = true;
    /// <summary>
    /// One row per level; column 0 is the upper angle bound and column 1 the lower. Level 3 uses
    /// row 2, giving a window of -19 to 19.
    /// </summary>
    private float[,] posMinMax = { { 8, -8 }, { 14, -14 }, { 19, -19 }, { 24, -24 }, { 32, -32 } };
    private int iLevel = 1;
    #endregion
    #region Unit
    void Start()
    {
        objActView.SetActive(true);
        obj_no.SetActive(false);
        obj_ok.SetActive(false);
    }

    /// <summary>
    /// iLevel is expected to be 1 to 5, because iLevel - 1 indexes both obj_lvtiao and the five
    /// rows of posMinMax. All bars are hidden first, so only the current level's bar stays visible.
    /// </summary>
    public void Restart(int iLevel)
    {
        this.iLevel = iLevel;
        objKS.SetActive(true);
        objTZ.SetActive(false);
        objGB.SetActive(false);
        objFH.SetActive(false);

        for (int i = 0; i < obj_lvtiao.Length; i++)
        {
            obj_lvtiao[i].SetActive(false);
        }
        index_Block = iLevel - 1;
        obj_lvtiao[index_Block].SetActive(true);

        tp.enabled = false;
        tr.enabled = false;
        obj_1.SetActive(true);

        // LoadLevelUpView replaces any earlier handler here, so the most recently restarted panel
        // receives the callback.
        GodBLL.ins.OnOneKeyFull_ChongKe = LoadLevelUpView;
    }

    public void ClickStartPoint()
    {

        tp.duration = fSpeed;
        tr.duration = fSpeed;
        tp.enabled = true;
        tr.enabled = true;
        obj_1.SetActive(false);
        objTZ.SetActive(true);
        objGB.SetActive(false);
        objKS.SetActive(false);
        objFH.SetActive(false);

        // The effect is parented to objWin and raised 44 units, and it is given the level through
        // Init_HuXi.
        objEff = dradevan.Tools.ConstTools.NewPrefab_Effect(Enum_Effect_DanMu_UI.Eff_UI_FirstRevive.ToString(), objWin.transform);
        objEff.transform.localPosition = new Vector3(0, 44, 0);

        objEff.GetComponent<Effect_HuXi>().Init_HuXi(iLevel);
        ///////////////////////////////////
        isok = false;
        index_Block = iLevel - 1;
        obj_lvtiao[index_Block].SetActive(true);

        // Both "Block" children of the current bar are dimmed to half alpha each time the game
        // starts.
        spriteBlock = new UISprite[2];

        spriteBlock[0] = obj_lvtiao[index_Block].transform.FindChild("Block 1").GetComponent<UISprite>();
        spriteBlock[1] = obj_lvtiao[index_Block].transform.FindChild("Block 2").GetComponent<UISprite>();

        spriteBlock[0].color = new Color(1f, 1f, 1f, 0.5f);
        spriteBlock[1].color = new Color(1f, 1f, 1f, 0.5f);

        // Loads the window for this level; with level 1 the pointer must stop between -8 and 8.
        x_min = posMinMax[index_Block, 1];
        x_max = posMinMax[index_Block, 0];
        zz.gameObject.SetActive(true);
    }

    public void ClickStop()
    {
        z_curr = 0;
        Vector3 tv3 = Vector3.zero;
        // ToAngleAxis writes the rotation's angle in degrees into z_curr and discards the axis.
        objPointer.transform.localRotation.ToAngleAxis(out z_curr, out tv3);

        tr.enabled = false;
        tp.enabled = false;
        // Both colliders are turned off, so the stop and start buttons cannot be pressed again
        // after one stop.
        box.enabled = false;
        box_tz.enabled = false;

        if (IsOk())
        {
            obj_ok.SetActive(true);
            objFH.SetActive(true);
            objTZ.SetActive(false);
            objGB.SetActive(false);
            obj_no.SetActive(false);
            StartCoroutine(DelayDestroy());
        }
        else
        {
            // A miss does not reach Click3 here; it only switches to the failure view after the
            // delay.
            StartCoroutine(DelayDestroy_2());
        }
    }

    IEnumerator DelayDestroy_2()
    {
        yield return new WaitForSeconds(1.0f);
        StopCoroutine("DelayDestroy_2");
        obj_no.SetActive(true);
        objActView.SetActive(false);

        // Level 5 shows obj_yi_ManJi, and every other level shows obj_wei_ManJi.
        if (iLevel == 5)
        {
            obj_yi_ManJi.SetActive(true);
            obj_wei_ManJi.SetActive(false);
        }
        else
        {
            obj_yi_ManJi.SetActive(false);
            obj_wei_ManJi.SetActive(true);
        }

        GameObject o = ConstTools.NewPrefab_Effect("Eff_UI_YJMJ02", obj_KeyLeft.transform);
    }

    IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(1.0f);
        StopCoroutine("DelayDestroy");

        Click3();
    }

    public void ClickGiveUp()
    {
        GameMainBLL.ins.LoadFailView();
        DestroyMyself();
    }

    public void ClickUp_ChongKe() {
        GodBLL.ins.ChongkeOneKeyFull();
    }
    /// <summary>
    /// 加载升级页面
    /// </summary>
    private void LoadLevelUpView(RoleData.NSNS_FormType eForm, int iLevel)
    {
        // Builds the level-up view for the given form and level, and sets Click3 as its load
        // callback.
        Transform levelAmt = ConstTools.NewPrefab(Enum_PrefabName.LevelUp_ViewUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
        LevelUp_ViewUiRoot_33 levelAmtScript = levelAmt.GetComponent<LevelUp_ViewUiRoot_33>();
        levelAmtScript.Set_LevelupShow(eForm, iLevel);
        levelAmtScript.OnCallBackLoad = Click3;
        // The panel is only hidden, not destroyed, so Click3 can still run on it when the level-up
        // view calls back.
        if (this.gameObject != null)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void Click3()
    {
        if (isClicked)
        {
            isClicked = false;
            // 复活成功
            if (isok)
            {
                dradevan.Tools.Debug.LogError("复活成功.------------成功");

                CountTools.UM_Event_Revive(true, GodBLL.GetChongkeLevel());

                FuHuo_YuanDi();
                DestroyMyself();
            }
            else
            {	// 复活失败
                CountTools.UM_Event_Revive(false, GodBLL.GetChongkeLevel());

                ClickGiveUp();
            }
        }
    }

    /// <summary>
    /// Both bounds are inclusive; the result is also stored in isok for Click3.
    /// </summary>
    public bool IsOk()
    {
        if (z_curr >= x_min && z_curr <= x_max)
        {
            isok = true;
            return isok;
        }
        else
        {
            isok = false;
            return isok;
        }
    }

    /// <summary>
    /// Sets the revive flag, revives the existing player, clears game over, then resets the game
    /// time and redraws the hearts.
    /// </summary>
    private void FuHuo_YuanDi()
    {
        GameMainBLL.ins.isRevive = true;
        PlayerManager.ins.DoRevive();
        GameMainBLL.ins.isGameOver = false;
        // time
        Times_CS.ins.SetGameTime_3();
        GodBLL.ins.anchorLT.DrawHeart();
    }

    private void DestroyMyself()
    {
        if (gameObject)
        {
            // Removes the panel within the same frame rather than at the end of it.
            DestroyImmediate(gameObject);
        }
    }
    #endregion
}
