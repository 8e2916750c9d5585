/*
 * Bundle screen root that pauses a running game while it exists and sets the state back to running
 * on destroy. Init lays out one bundle row prefab per list_DaoJu_LiBao entry under objWin. After a
 * successful payment, CallPayCallBack_LiBao runs GetLiBaoData. GetLiBaoData changes the title and
 * refreshes the heart, coin and counter displays of whichever UI root is set. It closes the screen
 * when ReturnBack restores the bottom view.
 */
using UnityEngine;
using System.Collections.Generic;
using Umeng;


public class LiBaoRoot : MonoBehaviour
{
    /// <summary>
    /// 土豪 礼包
    /// </summary>
    public const int LIBAO_ID_TUHAO = 0;
    /// <summary>
    /// 超值 礼包
    /// </summary>
    public const int LIBAO_ID_CHAOZHI = 1;
    /// <summary>
    /// 感恩 礼包
    /// </summary>
    public const int LIBAO_ID_GANEN = 2;
    /// <summary>
    /// 激活 码礼包
    /// </summary>
    public const int LIBAO_ID_JIHUOMA = 3;
    /// <summary>
    /// 体验 礼包 3.0
    /// </summary>
    public const int LIBAO_ID_TIYAN = 4;

    /// <summary>
    /// 圣诞节 礼包
    /// </summary>
    public const int LIBAO_ID_YUANDAN = 5;


	public GameObject objWin;
    // 礼包名称显示的Label
	public UILabel labelNameLiBao;

    /// <summary>
    /// 礼包类型
    /// </summary>
    private int typeLiBao;

    public GameUIRootBLL uiRoot;		
	public DaoJuUiRoot djRoot;
	public bool isMainMenu;						// 默认flase;
	public bool isGaming;


	public UIScrollBar scroll_bar3;				

	public GameObject objPanel2;

	private void Awake()
	{
        // No record is kept of who paused, so OnDestroy resumes whenever the state is
        // Game_UI_Pause.
        if (GodBLL.gameState == Enum_GameState.Game_Running)
        {
			GodBLL.gameState = Enum_GameState.Game_UI_Pause;
        }
	}

	void OnDestroy()
	{
        if (GodBLL.gameState == Enum_GameState.Game_UI_Pause)
        {
            GodBLL.gameState = Enum_GameState.Game_Running;
        }
	}
	// Use this for initialization
	void Start ()
	{
		
	}

	public void Init()
	{
		// The scroll bar is reset to its start before rows are added.
		scroll_bar3.value = 0;

		int len = GodBLL.publicData.list_DaoJu_LiBao.Count;
		GameObject gameObj = Resources.Load("Prefabs/UI/DaoJuLine new 3 liBao") as GameObject;
		for (int i = 0; i < len; i++)
        {
            GameObject obj = Instantiate(gameObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            obj.transform.parent = objWin.transform;
            obj.transform.name = "libao_" + i;
			// Rows are placed 180 apart from y = 202: 202, 22, -158 and so on.
			obj.transform.localPosition = new Vector3 (0, 202-i*180, 0);
            obj.transform.localScale = Vector3.one;
        }
	}


    public void Init(int type)
    {
        

    }
    /// <summary>
    /// 这里保存礼包对应的信息
    /// </summary>
    private void Save_LiBao_Data()
    {
        
    }

   
	// ##############################################################

    public void InitLiBaoNode(dradevan.Item.Enum_ItemID libao, int index)
    {
       
    }
    /// <summary>
    /// 获取单个物品
    /// </summary>
    /// <returns></returns>
    private string GetLiBao_new(int ii,dradevan.Item.Enum_ItemID libaoId,int len)
    {
        string objName = string.Empty;


        return objName;
    }
    private void GetLiBaoData()
	{

        Save_LiBao_Data();

		labelNameLiBao.text = "获得以下物品";

		SetButtonActive (false);

		// The in-game root gets heart, coin and counter redraws; the shop root only needs the coin
		// count.
		if (uiRoot != null)		
		{
			GodBLL.ins.anchorLT.DrawHeart_DaoJu ();			// 刷新爱心  命数
            GodBLL.ins.anchorRT.DrawJinBi();	// 刷新金币

            uiRoot.DrawLeft_num();
            uiRoot.DrawRB_num();					// 刷新 右下角 干扰数量
		}

		if (djRoot != null)
		{
            GodBLL.ins.anchorRT.DrawJinBi();	// 刷新金币
		}

		// The screen closes only for bundle types that restore the bottom view.
		if (ReturnBack ())
        {
			isMainMenu = false;

			ClickDestroy ();
		}
	}


	// ---------------------------- 按钮
	private void SetButtonActive(bool b)
	{
	}

	// 相应 返回按钮事件
	public void ClickDestroy()
	{
        if (gameObject)
        {
            Destroy(this.gameObject);
        }
	}

	public void ClickGet()
	{
		ClickDestroy ();
	}



	private bool ReturnBack ()
	{
		// Only the trial and holiday types restore the previous bottom view: the stage-select view
		// is reshown through HideShow2 and any other through HideShow(true).
		if (typeLiBao == LIBAO_ID_TIYAN || typeLiBao == LIBAO_ID_YUANDAN)
        {
            GodBLL.viewButtom = GodBLL.viewButtom_old;
            switch (GodBLL.viewButtom)
            {
                case Enum_viewButtom.SelectStage:
                    GodBLL.ins.button_cs.HideShow2();
                    break;
                default:
                    GodBLL.ins.button_cs.HideShow(true);
                    break;
            }
            
			return true;
		}
		else
        {
			return false;
        }
	}

    // 查看记录按钮
    public void Click1()
    {
        GodBLL.ins.LoadMainMenu();
        ClickDestroy();
    }

    // 分享
    public void Click2()
    {
    }


    /// <summary>
    /// 购买礼包回调
    /// </summary>
    /// <param name="list"></param>
    /// <param name="result"></param>
    void CallPayCallBack_LiBao(List<object> list, Enum_PayResult result)
    {
        // Failed or cancelled payments leave the screen unchanged.
        if (result == Enum_PayResult.购买成功)
        {
            GetLiBaoData();
        }
    }
}
