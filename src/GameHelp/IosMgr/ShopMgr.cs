/*
 * Drives a shop screen. On Awake it finds its UI children by fixed names under Anchors and
 * PanelBack, builds the top bar, takes the TableViewMgr tab control, and routes bottom-bar button
 * clicks to one handler that tells buttons apart by name. On Start it plays an intro: the tower
 * slides from an offset start point into its laid-out position, then the two right clouds do the
 * same, then the left cloud, with each step started when the previous move ends. The back button
 * tears the screen down by despawning the tab views, destroying this object and popping the money
 * manager's process.
 */
using UnityEngine;
using dradevan.productions;
using dradevan;

/// <summary>
/// 2014-07-24 ios充值界面改版
/// </summary>
public class ShopMgr : MonoBehaviour
{
    /// <summary>
    /// Set to the latest instance in Awake, so when several exist the last one to wake wins.
    /// </summary>
    public static ShopMgr ins = null;
    #region controls
    private GameObject btnGetPoints;
    private GameObject btnBack;      
    private GameObject btnGYPlus;
    private GameObject btnJBPlus;

    private UILabel txtGY;
    private UILabel txtJB;
    #endregion
    public GameObject enterUI
    {
        set { _enterUI = value; }
        get { return _enterUI; }
    }
    public GameObject enterUI2
    {
        set { _enterUI2 = value; }
        get { return _enterUI2; }
    }
    private string _backObjName;
    private TableViewMgr _tableViewMgr;
    private GameObject _enterUI;
    private GameObject _enterUI2;
    /// <summary>
    /// Starts at 1 and is only stored and returned through openShowTableIdx in this class.
    /// </summary>
    private int _openShowTableIdx = 1;
    #region backgrounds
    private GameObject objTower;
    private GameObject objLeftCloud;
    private GameObject[] objRightCloud;
    /// <summary>
    /// 最终位置
    /// </summary>
    private Vector3 posTower;
    /// <summary>
    /// Like posTower, these hold the laid-out local positions that the intro moves the clouds back
    /// to; InitBackGoundControlsPos captures them before shifting the objects away.
    /// </summary>
    private Vector3 posLeftCloud;
    private Vector3[] posRightCloud;
    /// <summary>
    /// 开始位置需要的偏移量
    /// </summary>
    public Vector3[] offsetRightCloud = new Vector3[2]; // 两朵右边云朵
    public Vector3 offsetPosTower;
    public Vector3 offsetLeftCloud;
    public static AnchorRT2 anchorRT;
    /// <summary>
    /// 塔移动时间
    /// </summary>
    public float fTimeShowTower = 1f;    
    /// <summary>
    /// 云1移动时间
    /// </summary>
    public float fTimeShowLeftCloud = 0.5f;
    /// <summary>
    /// 云2,3移动时间
    /// </summary>
    public float fTimeShowRightCloud = 0.6f;
    #endregion
    /// <summary>
    /// 移动塔
    /// </summary>
    private void ShowTheTower()
    {
        // Must run before the move so the tower starts at its offset point. It also moves both
        // cloud groups to their start points, so they wait there while the tower moves. Running it
        // a second time would capture the already shifted positions as the targets.
        InitBackGoundControlsPos();
        // Passes this object and the name ShowTheRightCloud to iTween_Move, so the right clouds
        // start after the tower arrives. The method must keep that exact name for the chain to
        // continue.
        iTween_Move.Method_EndCall3(posTower, fTimeShowTower, objTower, this.gameObject, "ShowTheRightCloud");
    }
    private void ShowTheLeftCloud()
    {
        // Last step of the intro; the empty name means no further step follows.
        iTween_Move.Method_EndCall3(posLeftCloud, fTimeShowLeftCloud, objLeftCloud, this.gameObject, string.Empty);
    }
    /// <summary>
    /// 移动两朵右边云朵
    /// </summary>
    private void ShowTheRightCloud()
    {
        // Both right clouds move together over the same time. Only the first one names a
        // follow-up, so the left cloud starts once they arrive.
        iTween_Move.Method_EndCall3(posRightCloud[0], fTimeShowRightCloud, objRightCloud[0], this.gameObject, "ShowTheLeftCloud");
        iTween_Move.Method_EndCall3(posRightCloud[1], fTimeShowRightCloud, objRightCloud[1], this.gameObject, string.Empty);
    }
	#region properties
	
	public TableViewMgr tableViewMgr
	{
		get{return _tableViewMgr;}
	}
	
    public int openShowTableIdx
    {
        get { return _openShowTableIdx; }
        set { _openShowTableIdx = value; }
    }
    public string backObjName
    {
        get { return _backObjName; }
        set { _backObjName = value; }
    }
    #endregion

    void Awake()
    {
        ins = this;
        initControls();
    }
    void Start()
    {
        // Runs in Start, after Awake has found the tower and clouds in InitBackGoundControls,
        // which the intro needs.
        ShowTheTower();
    }
    void initControls()
    {
        GameObject AnchorsObj = getChild(this.gameObject, "Anchors");

        GameObject AnchorCenter = getChild(AnchorsObj, "Anchor-Center");

        GameObject AnchorTopRight = getChild(AnchorsObj, "Anchor-TopRight");
        // Passes the same top-right anchor for both sides of the top bar, with the left type set
        // to None.
        GodBLL.ins.LoadTop_LR(AnchorTopRight.transform, AnchorLT2.Enum_LT_TYPE.None, AnchorTopRight.transform, AnchorRT2.Enum_RT_TYPE.JinBi_GouYu);

        _tableViewMgr = getChild(AnchorCenter, "Custom-Tabs").GetComponent<TableViewMgr>();

        GameObject AnchorBotton = getChild(AnchorsObj, "Anchor-Botton");
        GameObject BottonButton = getChild(AnchorBotton, "BottonButton");

        btnBack = getChild(BottonButton, "back");        
        btnGetPoints = getChild(BottonButton, "getPoints");

        // Every direct child of BottonButton, not just back and getPoints, gets a listener. Each
        // listener is routed to clickBtn.
        foreach (Transform trans in BottonButton.transform)
        {
            if (trans.gameObject.GetComponent<UIEventListener>() == null)
            {
                trans.gameObject.AddComponent<UIEventListener>();
            }
            UIEventListener.Get(trans.gameObject).onClick = clickBtn;
        }
        UIRoot uir = this.gameObject.GetComponent<UIRoot>();
        // Sets the UI root's reference height from the device resolution, so the layout scales to
        // the screen.
        uir.manualHeight = DeviceInfo.Instance().getResolution();
        // Must stay in Awake, ahead of Start, because ShowTheTower reads the objects found here.
        InitBackGoundControls();

    }
    private void InitBackGoundControlsPos()
    {
        posTower = objTower.transform.localPosition;
        objTower.transform.localPosition = posTower - offsetPosTower;

        posLeftCloud = objLeftCloud.transform.localPosition;
        objLeftCloud.transform.localPosition = posLeftCloud - offsetLeftCloud;

        posRightCloud = new Vector3[2];
        posRightCloud[0] = objRightCloud[0].transform.localPosition;
        objRightCloud[0].transform.localPosition = posRightCloud[0] - offsetRightCloud[0];
        posRightCloud[1] = objRightCloud[1].transform.localPosition;
        objRightCloud[1].transform.localPosition = posRightCloud[1] - offsetRightCloud[1];
    }
    private void InitBackGoundControls()
    {
        GameObject BackPanel = getChild(this.gameObject, "PanelBack");
        GameObject BackAnchorsObj = getChild(BackPanel, "Anchor-Center");
        GameObject BackAnchorLeft = getChild(BackPanel, "Anchor-TopLeft");
        GameObject BackAnchorRight = getChild(BackPanel, "Anchor-TopRight");

        objTower = getChild(BackAnchorsObj, "Layer2-Tower");
        objLeftCloud = getChild(BackAnchorLeft, "Layer7-Cloud1");
        objRightCloud = new GameObject[2];        
        objRightCloud[0] = getChild(BackAnchorRight, "Layer6-Cloud2");
        // Exactly two right clouds, matching the two-entry position and offset arrays.
        objRightCloud[1] = getChild(BackAnchorRight, "Layer5-Cloud3");
        
    }
    void clickBack()
    {
        // The items of all three tab views are despawned before this object is destroyed. The
        // money manager's process is popped last.
        _tableViewMgr.deSpawn();
        GameObject.Destroy(this.gameObject);
		ProductionsMoneyMgr.singleton().PopProcess();
    }
    void clickBtn(GameObject btnObj)
    {
        dradevan.Tools.Debug.Log("clickBtn:" + btnObj.name);
        // Matches on the clicked child's GameObject name. A child with any other name is only
        // logged.
        if ("back" == btnObj.name)
        {
            clickBack();
        }
        else if ("getPoints" == btnObj.name)
        {

        }
        else if ("GYPlus" == btnObj.name)
        {

        }
        else if ("JBPlus" == btnObj.name)
        {

        }
    }
    /// <summary>
    /// 2013-12-13
    /// 查找子物体
    /// obj:父体
    /// name:子物体名
    /// </summary>
    GameObject getChild(GameObject obj, string name)
    {
        // Find with a plain name looks only at direct children and gives null when none matches.
        // The callers in this class use the result straight away, so every name looked up here
        // must exist in the scene hierarchy.
        Transform t = obj.transform.Find(name); // 直接的子物体
        return t == null ? null : t.gameObject;
    }
}
