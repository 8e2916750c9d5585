/*
 * Builds a clipped vertical list of purchase rows from iosBuyItemData. Awake finds the ScrollView
 * panel and its Grid. Start folds the spacing into the cell size and clips the panel to one cell
 * wide and _showCnt cells tall. It then instantiates one row prefab per entry under the grid and
 * sizes the grid's collider to fit. deSpawn removes the rows again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollViewMgr : MonoBehaviour {

	public	GameObject	rootUi;
	
	UIPanel	_panel;
	
	UIGrid	_grid;
	
	private float _showCnt = 5;
	
	private Vector4 _panelClipRegion = new Vector4(0, 0, 300, 120);
	
	public Vector2 clipSoftness = new Vector2(5, 5);
	
	
	private string prebName	=	"IosBuyItemBig";
	
	public List<IosBuyItem.itemData> iosBuyItemData = new List<IosBuyItem.itemData>();
	
	void Awake() {
		
		_panel = getChild(this.gameObject, "ScrollView").GetComponent<UIPanel>();
		_grid = getChild(_panel.gameObject, "Grid").GetComponent<UIGrid>();
	}
	
	public float	cellHeight	=	150;
	public float	cellWidth	=	550;
	
	public float	cellWidthSpace	=	2;
	public float	cellHeightSpace	=	5;
	
	void Start () {
		// Spacing is added here once; with the defaults a cell becomes 552 × 155 and the clip
		// region 552 × 775.
		cellWidth += cellWidthSpace;
		cellHeight += cellHeightSpace;
		
		_panelClipRegion = new Vector4(0, 0, cellWidth, cellHeight * _showCnt);
		_panel.baseClipRegion = _panelClipRegion;
		_panel.clipOffset = new Vector2(0, 0);
		_panel.clipSoftness = clipSoftness;
		
		_grid.cellHeight = cellHeight;
		_grid.cellWidth = cellWidth;
		
		initIosItem();
	}
	
	
	public void deSpawn() {
		
		PathologicalGames.SpawnPool pool = PathologicalGames.PoolManager.Pools["UIPool"];
		
		// Children are copied first so the loop never walks the grid's child list while despawning
		// or destroying its members.
		List<Transform> lists = new List<Transform>();
		foreach (Transform child in _grid.transform) {
			lists.Add(child);
		}
		
		foreach (Transform child in lists) {
			if (pool.IsSpawned(child)) pool.Despawn(child);
			else Destroy(child.gameObject);
		}
		
	}
	
	void InitGrid(int cnt) {		
		BoxCollider boxC = _grid.gameObject.GetComponent<BoxCollider>();
		boxC.size = new Vector3(cellWidth, cellHeight * cnt, 1);
		// The collider spans all cnt cells, and its center drops by half the height of the cells
		// after the first; with 4 rows of 155 that is height 620 and center y −232.5.
		boxC.center = new Vector3(0, -cellHeight * (cnt-1)/2, 0);
		_grid.Reposition();
		
		// Raising the grid by (_showCnt−1)/2 cells puts the first row at the top of the clip: 4 ×
		// 155 / 2 = 310, and 310 + 77.5 reaches the clip's top edge at 387.5.
		boxC.gameObject.transform.localPosition = new Vector3(0,(_showCnt-1) * cellHeight / 2, 0);
	}
	
	public static string GetPrefabPath(string name, Enum_PrefabType type) {
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.Append("Prefabs");
		builder.Append("/");
		builder.Append(type.ToString());
		builder.Append("/");
		builder.Append(name);
		return builder.ToString();
	}
	
	public void initIosItem() {
		
		
		int cnt = iosBuyItemData.Count;
		for (int i = 0; i < cnt; i++) {
			string path	= GetPrefabPath(prebName,Enum_PrefabType.UI);
			
			GameObject obj = (GameObject) Instantiate(Resources.Load(path),new Vector3(0f,0f,0f), new Quaternion(0,0,0,0));
			Transform t = obj.transform;
			t.parent = _grid.transform;
			t.localScale = Vector3.one;
			t.name = "UIPool_" + prebName + i.ToString();
			
			IosBuyItem itemData = t.gameObject.GetComponent<IosBuyItem>();
			// For this product, once the first-buy key exists, the description is blanked. The
			// list indexer returns a struct copy, so the change is written back, and the blank
			// text is also what clickBtn later passes to Pay.
			if (iosBuyItemData[i].str_productId == dradevan.productions.Enum_PayID.com_dradevan_nsns_60.ToString()) {
				if (PlayerPrefs.HasKey(Enum_PlayerPrefsKey.KeyFirstBuyIos.ToString())) {
					IosBuyItem.itemData iTmpData = iosBuyItemData[i];
					iTmpData.str_txtDesc = string.Empty;
					iosBuyItemData[i] = iTmpData;
				}
			}
			
			itemData.InitByData(iosBuyItemData[i]);
			itemData.rootUI = this.rootUi;
		}
		InitGrid(cnt);
	}
	
	void Update () {
	}
	
	GameObject getChild(GameObject obj, string name) {
		Transform t = obj.transform.Find(name); // 直接的子物体
		return t == null ? null : t.gameObject;
	}
	
}
