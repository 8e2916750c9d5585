/*
 * Fills a grid list with one cloned block entry per road prefab node and controls which marker in
 * a set is visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class SE_DragRootManager : MonoBehaviour {
	public GameObject objListDiKuai;
	public GameObject objDiKuaiBase;
	public SE_Manager seManager;
	
	public GameObject objListStraight;
	public GameObject objStraightBase;
	
	public List<GameObject> listMark;
	private List<GameObject> listStraightBuff = new List<GameObject>();
	void Start () {
	
	}
	public void SetDiKuaiList(List<dradevan.Road.RoadNode> listRoadPrefabs)
	{
		for(int i= 0; i < listRoadPrefabs.Count;i++)
		{
			dradevan.Road.RoadNode node = listRoadPrefabs[i];
			GameObject obj = Instantiate(objDiKuaiBase) as GameObject;
			obj.transform.parent = objListDiKuai.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			// Names start with the zero-padded list position, such as 002, followed by the
			// environment and shape names.
			obj.name = i.ToString("000") + node.roadEnvironment.ToString() + node.roadShape.ToString();
			obj.SetActive(true);
			SE_RoadNode scrNode= obj.GetComponent<SE_RoadNode>();
			if(scrNode)
			{
				scrNode.Set(node.roadShape,node.roadEnvironment,node.strPrefabPath);	
			}
		}
		UpdateGrid(objListDiKuai);
	}
	public void UpdateGrid(GameObject obj)
	{
		UIGrid grid = obj.GetComponent<UIGrid>();
		// Without a UIGrid on the object, the call does nothing.
		if(grid)
		{
			grid.repositionNow = true;	
		}
	}
	public void ChangeMark(GameObject objShow, bool isShow)
	{
		// A hide request changes nothing. A show request activates only objShow among the markers
		// and deactivates every other one.
		if(!isShow)
		{
			return;	
		}
		for(int i = 0; i < listMark.Count;i++)
		{
			listMark[i].SetActive(listMark[i].Equals(objShow));
		}
	}
}
