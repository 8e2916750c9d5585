/*
 * Lays its ground groups end to end along local forward whenever its child count changes or a
 * re-sort is forced.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class SE_DiWuGroupManager : MonoBehaviour {
	public bool isForceSort = false;
	private int iPrevChild = 0;
	public int iDistance = 0;
	[HideInInspector]
	public SE_StraightGroup scriptBoundStraightGroup;
	void Start () {
		
	}
	void Update () {
		if(iPrevChild != this.transform.childCount || isForceSort)
		{
			iDistance = 0;
			isForceSort = false;
			Vector3 pos;
			pos = new Vector3();
			Vector3 forward = Vector3.forward;
			List<SE_DiWuGroupInfo> listNode = GetDiWuInfoList();
			// Groups are ordered by their stored index and then renumbered 0..n-1, which closes
			// gaps. Lengths 56 and 112 place the groups at 0 and 56 and give iDistance 168.
			var NewSortListNode = (from node in listNode orderby node.iIndex select node);
			listNode = NewSortListNode.ToList();
			for(int i = 0; i < listNode.Count; i++)
			{
				iDistance += listNode[i].iDiWuLength;
				listNode[i].SetIndex(i);
				listNode[i].transform.localPosition = pos;
				pos = pos + (forward * listNode[i].iDiWuLength);
			}	
			iPrevChild = this.transform.childCount;
		}
	}
	public List<SE_DiWuGroupInfo> GetDiWuInfoList()
	{
		// Searches this object and all active descendants, not only direct children.
		SE_DiWuGroupInfo[] scriptNoteArray  = this.transform.GetComponentsInChildren<SE_DiWuGroupInfo>();
		List<SE_DiWuGroupInfo> listNode = new List<SE_DiWuGroupInfo>();
		listNode.AddRange(scriptNoteArray);
		return listNode;
	}
}
