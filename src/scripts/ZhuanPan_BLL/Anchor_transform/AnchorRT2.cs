/*
 * Shows the currency counts in the top-right and sends its two add buttons to the shop. Awake and
 * OnEnable both assign the static ins, so it refers to the most recently enabled instance. The
 * animated overloads of DrawJinBi and DrawGouYu run only when enableRunningLable is set and a
 * RunningLaber exists. Otherwise they return without changing anything. The parameterless
 * overloads write the stored value straight into the label.
 */
using UnityEngine;
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;
using dradevan;

using Debug = dradevan.Tools.Debug;

public class AnchorRT2 : MonoBehaviour {
   public enum Enum_RT_TYPE {//
    None,
    JinBi,
    JinBi_GouYu,
    JinBi_GouYu_NoAddBtn,
    BaoShi,
    
  }
    public GameObject objAnchorRT2;
  public AnchorRT2 anchorRT2;
  public Enum_RT_TYPE  stateScript;

  public UILabel label_jinbi;
  public UILabel label_zunashi;
  public UILabel label_ios_jinbi;

  public GameObject objJinbi;
  public GameObject objGouyu;
  public GameObject objAdd;
  public GameObject objJinBiAdd;

  private RunningLaber runningJB;
  private RunningLaber runningGY;
  public bool enableRunningLable; // 表示更换数据时是否有滚动效果 // 有滚动效果存在几个风险 
  // 1. 数据过大，移动起来效果不好 -- 已解决
  // 2. 场景变换时，如从玩法场景切到选关场景以及退出游戏时，数据一闪而过 -- 已处理
  // 3. 玩家购买效果，数据对的上吗？--可以查看代码

  public GameObject objIos;
  public GameObject objAndroid;
  public static AnchorRT2 ins = null;
  void Awake()
  {
        ins = this;
  }


    void Start () {
        // Animated counters are enabled only when no GameMainBLL instance exists at Start.
        enableRunningLable = (null == GameMainBLL.ins);
        objAndroid.SetActive(true);
        objIos.SetActive(false);
        // objAdd opens the GouYu tab and objJinBiAdd opens the JinBi tab.
        UIEventListener.Get(objAdd).onClick = ClickAdd;
        UIEventListener.Get(objJinBiAdd).onClick = ClickAddJB;
        if (enableRunningLable)
        {
            initRunningLable();
        }
  }
  void initRunningLable()
  {
  }

  void OnEnable()
  {
        ins = this;
           
        // In Unity, OnEnable runs before Start on the first enable, so this first draw uses
        // enableRunningLable as it was set before Start.
        DrawGouYu(0,GodBLL.publicData.attrGouYu,false,0.5f);
        DrawJinBi(0,GodBLL.publicData.attrJinBi,false, 0.5f);
        
  }

    /// <summary>
    /// jump chooses between run and runWithoutJump. Both animate from "from" to "to" over t, which
    /// defaults to 0.5.
    /// </summary>
    public void DrawJinBi(int from,int to,bool jump,float t = 0.5f)
    {
        if (!enableRunningLable)
        {
            return;
        }
        if (null == runningJB)
        {
            return;
        }
        if(jump)
        {
            runningJB.run(from,to,t);
        }
        else 
        {
            runningJB.runWithoutJump(from,to,t);
        }
    }

  public void DrawJinBi(){
      // If the label is null nothing happens, not even the clamp. Otherwise a negative attrJinBi
      // is reset to 0 in the stored data before display, so -5 becomes 0 in both places.
      if(label_jinbi != null )
      {
                  if(GodBLL.publicData.attrJinBi <= 0)
                      {
                          GodBLL.publicData.attrJinBi = 0;
                      }
      label_jinbi.text = GodBLL.publicData.attrJinBi.ToString();
      }
  }
    public void DrawGouYu(int from,int to,bool jump,float t = 0.5f){
        if (!enableRunningLable)
        {
            return;
        }
        if (null == runningGY)
        {
            return;
        }
        if (jump)
        {
            runningGY.run(from,to,t);
        }
        else 
        {
            runningGY.runWithoutJump(from,to,t);
        }
    }
    public void DrawGouYu(){
      // Same rule as DrawJinBi: a negative attrGouYu is reset to 0 in the stored data, and only
      // when the label exists.
      if(label_zunashi!=null)
      {
          if(GodBLL.publicData.attrGouYu <= 0)
              {
                  GodBLL.publicData.attrGouYu = 0;
              }
      label_zunashi.text = GodBLL.publicData.attrGouYu.ToString();
      }
  }

  
  //点击增加钻石
  void ClickAdd(GameObject button) {
      // Ignored while GameRootBLL.isRunning() is true. ShopMgr is used when an instance exists,
      // and otherwise ProductionsMoneyMgr opens the GouYu tab.
      if (GameRootBLL.isRunning()) {
            return;
      }

      if (ShopMgr.ins)
      {
            ShopMgr.ins.tableViewMgr.clickBtn(TableViewMgr.Enum_TableIdx.idx_GY);
      } else {
            ProductionsMoneyMgr.singleton().showIosShopCB (TableViewMgr.Enum_TableIdx.idx_GY);
        }

  }
  //点击增加金币
  void ClickAddJB(GameObject button) {
        
      // Same flow as ClickAdd, but it opens the JinBi tab.
      if (GameRootBLL.isRunning()) {
            return;
      }

        if (ShopMgr.ins)
        {
            ShopMgr.ins.tableViewMgr.clickBtn(TableViewMgr.Enum_TableIdx.idx_JB);
        }
        else {
            ProductionsMoneyMgr.singleton().showIosShopCB (TableViewMgr.Enum_TableIdx.idx_JB);
        }

    }
  void ClosePause() {//跳过 暂停界面  跳过3秒倒计时--------------这里添加 购买钻石的数量 或者 是界面
        Debug.Log("ClosePause 跳过 暂停界面  跳过3秒倒计时--------------这里添加 购买钻石的数量 或者 是界面");
        // Requires GameMainBLL.ins, which this calls to skip the countdown.
        GameMainBLL.ins.JumpDaoJiShi();
  }
}
