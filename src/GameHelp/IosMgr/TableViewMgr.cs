/*
 * Runs a three-tab view inside the shop, where each tab button under Tabs shows its matching view
 * under Views and hides the other two. In Awake it binds the buttons and views by fixed names. It
 * then fills each view's ScrollViewMgr item list with shop entries from the money manager (five,
 * five and four) and opens the tab chosen by the static showTableIdx. A click, from a button or
 * from the public enum overload, updates the button highlight and view visibility, then scrolls
 * all three views back to their start. A click on the third tab is refused with a message box.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan.productions;
using dradevan;

public class TableViewMgr : MonoBehaviour {
	public enum Enum_TableIdx
	{
		idx_GY = 0,
		idx_JB = 1,
		idx_other = 2,
	}

	/// <summary>
	/// Static, so it must be set before this component's Awake runs to choose the opening tab. It
	/// defaults to idx_GY (0), and clicks never change it.
	/// </summary>
	public static Enum_TableIdx showTableIdx = 0;
	private static Dictionary<string, int> jq;

	#region controls
	private GameObject btn01;
	private GameObject btn02;
	private GameObject btn03;

	private GameObject view01;
	private GameObject view02;
	private GameObject view03;
	#endregion

	#region controls function
	/// <summary>
	/// Called by the owning screen before it is destroyed; hands back each view's items through its
	/// ScrollViewMgr.deSpawn.
	/// </summary>
	public void deSpawn()
	{
		ScrollViewMgr iosB = view01.GetComponent<ScrollViewMgr>();
		iosB.deSpawn();
		iosB = view02.GetComponent<ScrollViewMgr>();
		iosB.deSpawn();
		iosB = view03.GetComponent<ScrollViewMgr>();
		iosB.deSpawn();
	}
	#endregion
	void Awake()
	{
		initControls();
	}
	void InitDataTab1(ScrollViewMgr vmg)
	{
		// Entries are appended to the view's existing list and nothing is cleared, so running this
		// twice would list each item twice.
		List<IosBuyItem.itemData> listdata = vmg.iosBuyItemData;

		//2013-12-16 更换数据
		IosBuyItem.itemData data;
		data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_nsns_60);
		listdata.Add(data);

		data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_nsns_180);
		listdata.Add(data);

		data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_nsns_360);
		listdata.Add(data);

		data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_nsns_600);
		listdata.Add(data);

		data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_nsns_1280);
		listdata.Add(data);

	}
	void InitDataTab2(ScrollViewMgr vmg)
	{
		List<IosBuyItem.itemData> listdata = vmg.iosBuyItemData;

		//2013-12-16 更换数据
		IosBuyItem.itemData data;
		data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_qmzj_jb_10);
		listdata.Add(data);

		data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_qmzj_jb_20);
		listdata.Add(data);

		data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_qmzj_jb_40);
		listdata.Add(data);

		data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_qmzj_jb_100);
		listdata.Add(data);

		data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_qmzj_jb_400);
		listdata.Add(data);

	}
	/// <summary>
	/// The third tab gets the first four of the first tab's five entries.
	/// </summary>
	void InitDataTab3(ScrollViewMgr vmg)
	{
		//2013-12-16 更换数据
		IosBuyItem.itemData data;
		data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_nsns_60);
		vmg.iosBuyItemData.Add(data);

		data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_nsns_180);
		vmg.iosBuyItemData.Add(data);

		data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_nsns_360);
		vmg.iosBuyItemData.Add(data);

		data = ProductionsMoneyMgr.singleton().getShopInfo(Enum_PayID.com_dradevan_nsns_600);
		vmg.iosBuyItemData.Add(data);
	}
	void Update()
	{

	}
	/// <summary>
	/// Zeroes both the panel's clip offset and the ScrollView's local position, so the list shows
	/// from its start again.
	/// </summary>
	void resetViewPos(GameObject viewObj)
	{
		GameObject scrollViewObj = getChild(viewObj, "ScrollView");
		UIPanel gUIPanel = scrollViewObj.GetComponent<UIPanel>();

		gUIPanel.clipOffset = Vector2.zero;
		scrollViewObj.transform.localPosition = Vector3.zero;
	}
	/// <summary>
	/// Each button has a selected child and an Uselected child, and exactly one of the two is
	/// shown.
	/// </summary>
	void setSelected(GameObject bnt, bool bSelected)
	{
		getChild(bnt, "selected").SetActive(bSelected);
		getChild(bnt, "Uselected").SetActive(!bSelected);
	}
	void setBtnState(GameObject obj)
	{
		if (obj.name == "btn01")
		{
			// An already active view means this tab is already selected, so the highlight is left
			// as it is.
			if (view01.gameObject.activeSelf == true)
			{
				return;
			}
			setSelected(btn01, true);
			setSelected(btn02, false);
			setSelected(btn03, false);
		}
		else if (obj.name == "btn02")
		{
			if (view02.gameObject.activeSelf == true)
			{
				return;
			}
			setSelected(btn01, false);
			setSelected(btn02, true);
			setSelected(btn03, false);
		}
		else if (obj.name == "btn03")
		{
			if (view03.gameObject.activeSelf == true)
			{
				return;
			}
			setSelected(btn01, false);
			setSelected(btn02, false);
			setSelected(btn03, true);
		}
	}
	void setViewState(GameObject obj)
	{
		if (obj.name == "btn01")
		{
			if (view01.gameObject.activeSelf == true)
			{
				return;
			}
			view01.gameObject.SetActive(true);
			view02.gameObject.SetActive(false);
			view03.gameObject.SetActive(false);
		}
		else if (obj.name == "btn02")
		{
			if (view02.gameObject.activeSelf == true)
			{
				return;
			}
			view01.gameObject.SetActive(false);
			view02.gameObject.SetActive(true);
			view03.gameObject.SetActive(false);
		}
		else if (obj.name == "btn03")
		{
			if (view03.gameObject.activeSelf == true)
			{
				return;
			}
			view01.gameObject.SetActive(false);
			view02.gameObject.SetActive(false);
			view03.gameObject.SetActive(true);

		}
	}
	/// <summary>
	/// Maps the enum to its button and then takes the same path as a click, so idx_other also gets
	/// the message box.
	/// </summary>
	public void clickBtn(Enum_TableIdx idx)
	{
		GameObject btnOBj = null;
		if (idx == Enum_TableIdx.idx_GY)
		{
			btnOBj = btn01;
		}
		if (idx == Enum_TableIdx.idx_JB)
		{
			btnOBj = btn02;
		}
		if (idx == Enum_TableIdx.idx_other)
		{
			btnOBj = btn03;
		}
		clickBtn(btnOBj);
	}
	void clickBtn(GameObject obj)
	{
		// The third tab is blocked here: an OK message box is shown and no tab or view state
		// changes.
		if (obj.name == "btn03")
		{
			Transform transMsg = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK,
					"暂未开放", null, null);
			return;
		}
		// Order matters here. setBtnState checks which view is active, so it must run before
		// setViewState switches the views, or the highlight would not move.
		setBtnState(obj);
		setViewState(obj);
		// All three views are reset, hidden ones included, so any tab opens at its start.
		resetViewPos(view01);
		resetViewPos(view02);
		resetViewPos(view03);
	}
	void initControls()
	{
		// Binds btn01-03 and view01-03. The data fill below needs the view fields set.
		initControl(getChild(this.gameObject, "Tabs"));
		initControl(getChild(this.gameObject, "Views"));

		ScrollViewMgr iosB = view01.GetComponent<ScrollViewMgr>();
		InitDataTab1(iosB);
		iosB = view02.GetComponent<ScrollViewMgr>();
		InitDataTab2(iosB);
		iosB = view03.GetComponent<ScrollViewMgr>();
		InitDataTab3(iosB);

		// Each flag is true only for the tab matching showTableIdx, so one view and one highlight
		// show at start. For example, idx_JB (1) shows view02 and selects btn02.
		bool showB1 = false;
		bool showB2 = false;
		bool showB3 = false;
		if (showTableIdx == Enum_TableIdx.idx_GY)
		{
			showB1 = true;
		}
		if (showTableIdx == Enum_TableIdx.idx_JB)
		{
			showB2 = true;
		}
		if (showTableIdx == Enum_TableIdx.idx_other)
		{
			showB3 = true;
		}
		view01.SetActive(showB1);
		view02.SetActive(showB2);
		view03.SetActive(showB3);

		setSelected(btn01, showB1);
		setSelected(btn02, showB2);
		setSelected(btn03, showB3);
	}
	void initControl(GameObject obj)
	{
		string name = string.Empty;
		// The name list depends on the parent's name: Tabs yields the button names, and any other
		// parent yields the view names. A missing child is skipped, which leaves its field null.
		foreach (string strName in obj.name == "Tabs" ? new string[] { "btn01", "btn02", "btn03" } : new string[] { "view01", "view02", "view03" }) // 这几个子物体
		{
			Transform trans = obj.transform.Find(strName);
			if (trans == null) continue;
			name = trans.name;
			// Views get a listener too, but only the three buttons get an onClick handler.
			if (trans.gameObject.GetComponent<UIEventListener>() == null)
			{
				trans.gameObject.AddComponent<UIEventListener>();
			}
			switch (name)
			{
				case "view01":
					view01 = trans.gameObject;
					break;
				case "view02":
					view02 = trans.gameObject;
					break;
				case "view03":
					view03 = trans.gameObject;
					break;
				case "btn01":
					btn01 = trans.gameObject;
					UIEventListener.Get(trans.gameObject).onClick = clickBtn;
					break;
				case "btn02":
					btn02 = trans.gameObject;
					UIEventListener.Get(trans.gameObject).onClick = clickBtn;
					break;
				case "btn03":
					btn03 = trans.gameObject;
					UIEventListener.Get(trans.gameObject).onClick = clickBtn;
					break;

			}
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
		// Looks only at direct children; returns null when no child has that name.
		Transform t = obj.transform.Find(name); // 直接的子物体
		return t == null ? null : t.gameObject;
	}
}
