/*
 * Clones a template node per file into a grid list, and shows or hides this panel together with
 * its back root while the left drag root takes the opposite state.
 */
using UnityEngine;
using System.IO;
public class SE_DiWuDragRoot : MonoBehaviour {
	public GameObject objList;
	public GameObject objBaseNode;
	public GameObject objBackRoot;
	public GameObject objLeftDragRoot;
	
	void Start () {
		
	}
	public SE_DiWuDragNode AddNode(FileInfo file)
	{
		GameObject obj = Instantiate(objBaseNode) as GameObject;
		obj.transform.parent = objList.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		// The name comes from the child count after parenting, so the first node added to an empty
		// list is named 001.
		obj.name = objList.transform.childCount.ToString("000");	
		obj.SetActive(true);
		SE_DiWuDragNode node = obj.GetComponent<SE_DiWuDragNode>();	
		if(node)
		{
			node.Set(file);
		}
		UIGrid grid = objList.GetComponent<UIGrid>();
		grid.repositionNow = true;
		return node;
	}
	public void Show()
	{
		ShowHide(true);
	}
	public void Hide()
	{
		ShowHide(false);	
	}
	void ShowHide(bool isShow)
	{
		if(objBackRoot)
		{
			objBackRoot.SetActive(isShow);	
		}
		this.gameObject.SetActive(isShow);
		if(objLeftDragRoot)
		{
			objLeftDragRoot.SetActive(!isShow);
		}
	}
}
