/*
 * Defines a plain data record for a shop item and a MonoBehaviour that builds an in-game item shop
 * from GodBLL.publicData.list_DaoJu_ChuShou. Init_DaoJu_Game pauses the game timer and remembers
 * which entry type was requested. It then clears objParent2 and creates one DaoJuLine row for each
 * list entry. Click_Continue maps the remembered entry type to an item ID and checks how many of
 * that item the player holds. It then either invokes OnCallBackToGame, or calls JumpDaoJiShi and
 * resumes the timer, and destroys the shop in both cases. Init_DaoJu_Game must run before
 * Click_Continue so that EnumType is set.
 */
using System;
#region 老的 废了

// 道具节点
public class DaoJu_Node_33
{
    public int iType;                   // 0 XPRO 1 宝箱
    public int itemId;                  // 道具ID   要点购买道具的控件  和  对应 itemID
    public int enumIndex;
    public string textName;
    public string enum_name;
    public string iconName;
    public string iconName_bg;
    public string text_miaoShu;
    public string text_piaoZi;
    public int num;
    // 道具升级
    public int[] jinbi_up;				// 金币升级 type==0 文本
    public float[] timeDelay;			// 道具持续时间 type==0 文本
    public float timeDelay_LevelUp;		// 道具持续时间 type==1 文本
    // 
    public int times_shiyong;
    // 角色默认  角色用金币购买了升级的
    //保存的 格式 是 roleType+"_"+level    默认ID （对应的 编号） _默认等级 1
    public string roleType_level;
    //  ------------------- type==2 礼包专用
    public string[] id_libao;					// 礼包的小道具ID
    public int[] num_libao;						// 礼包的小道具 个数
    public int[] enum_libao;					// 礼包的小道具 枚举的编号   用于生成文本
}

public class DaoJu_ShangCheng_Game_CS : UnityEngine.MonoBehaviour
{
    public enum Enum_Enter_DaoJuShangCheng_Game
    {
        None,
        购买记录仪,
        购买开局冲刺,
        购买能量瓶
    }
    public delegate void CallBackToGame();
    public CallBackToGame OnCallBackToGame;


	public UnityEngine.GameObject objParent2;
    /// <summary>
    /// Stays None until Init_DaoJu_Game sets it; with None, Click_Continue finds no item and takes
    /// the countdown-and-resume path.
    /// </summary>
    private Enum_Enter_DaoJuShangCheng_Game EnumType = Enum_Enter_DaoJuShangCheng_Game.None;
    /// <summary>
    /// Prefab name handed to LoadNewPrefab for every row, loaded as a UI prefab under objParent2.
    /// </summary>
    private string name_pre = "DaoJuLine new 4 game";
    
    // Use this for initialization
	void Start () 
    {
	
	}

    public void Init_DaoJu_Game(Enum_Enter_DaoJuShangCheng_Game EnumType)
    {
        GameMainBLL.ins.uiRootBLL.Pause_TimeGame_Curr();
        this.EnumType = EnumType;
        // Children are removed from the last index down so that removing one does not shift the
        // indices still to visit; DestroyImmediate empties the parent before the new rows are
        // added.
        for (int i = objParent2.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(objParent2.transform.GetChild(i).gameObject);
        }
        UnityEngine.Transform trans = null ;
        for (int i = 0; i < GodBLL.publicData.list_DaoJu_ChuShou.Count; i++)
        {
            trans = dradevan.Tools.ConstTools.LoadNewPrefab(name_pre, Enum_PrefabType.UI, objParent2.transform);

            trans.name = "daoju_" + i;
            // Rows are stacked 200 units apart starting at y = 254: row 0 at 254, row 1 at 54, row
            // 2 at -146.
            trans.localPosition = new UnityEngine.Vector3(0, 254 - i * 200, 0);
            trans.localScale = new UnityEngine.Vector3(1, 1, 1);

            DaoJuLine obj_DaoJu = trans.transform.GetComponent<DaoJuLine>();
            obj_DaoJu.indexLine = i;
            obj_DaoJu.initData_33_Once(GodBLL.publicData.list_DaoJu_ChuShou[i]);
        }
    }

    /// <summary>
    /// 点击继续游戏
    /// </summary>
    public void Click_Continue()
    {
        int _hadNum = 0;
        dradevan.Item.Enum_ItemID curEnumType = dradevan.Item.Enum_ItemID.None;
        // 购买能量瓶 and None have no case here, so curEnumType stays None and _hadNum stays 0.
        switch (EnumType)
        {
            case Enum_Enter_DaoJuShangCheng_Game.购买记录仪:
                curEnumType = dradevan.Item.Enum_ItemID.JiLuYi;
                break;
            case Enum_Enter_DaoJuShangCheng_Game.购买开局冲刺:
                curEnumType = dradevan.Item.Enum_ItemID.KaiJu100;
                break;
        }
        if (curEnumType != dradevan.Item.Enum_ItemID.None)
        {
            _hadNum = GodBLL.publicData.GetItemNum(curEnumType);
        }

        // Holding at least one of the requested item hands control back to the game through the
        // callback; otherwise the countdown runs and the timer paused in Init_DaoJu_Game resumes.
        if (_hadNum > 0)
        {
            if (OnCallBackToGame != null)
                OnCallBackToGame();
        }
        else
        {
            GameMainBLL.ins.JumpDaoJiShi();
            GameMainBLL.ins.uiRootBLL.Resume_TimeGame_Curr();
        }
        // The shop closes itself on both paths once the game has been notified.
        if (gameObject)
            UnityEngine.Object.DestroyImmediate(this.gameObject);
    }
}

#endregion
