/*
 * Each frame shows the distance of the current road group's bound ground group on a label, or 0
 * when there is no group or binding. It also removes ground group children whose straight group
 * binding has been cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using dradevan.Road;
public class SE_DiWuListManager : MonoBehaviour {
	public UILabel	labelDiWuDistance;
	public ME_MessageBox messageBox;
	public SE_StraightManager scriptStraightManager;
	public SE_AddDiWuManager scriptAddDiWuManager;
	
	void Start ()
	{
	}
	void Update () 
	{
		if(scriptStraightManager.scriptCurrentRoadGroup && scriptStraightManager.scriptCurrentRoadGroup.scriptBoundDiWuGroup)
		{
			SetDiWuDistance(scriptStraightManager.scriptCurrentRoadGroup.scriptBoundDiWuGroup.iDistance);
		}
		else
		{
			SetDiWuDistance(0);
		}
	}
	public void DeleChildAfterDeleStraight(List<SE_StraightGroup> listStraight)
	{
		// Walks the children from the last one, so destroying a child immediately does not shift
		// the indices still to visit.
		for(int i = this.transform.childCount - 1; i >= 0; i--)
		{
			Transform tran = this.transform.GetChild(i);	
			SE_DiWuGroupManager scriptDiWuGroup = tran.GetComponent<SE_DiWuGroupManager>();
			if(scriptDiWuGroup && scriptDiWuGroup.scriptBoundStraightGroup == null)
			{
				DestroyImmediate(scriptDiWuGroup.gameObject);
			}
		}
	}
	public void SetDiWuDistance(int dis)
	{
		if(labelDiWuDistance)
		{
			labelDiWuDistance.text = dis.ToString();	
		}
	}
	public SE_StraightGroup GetStraightManager(int index)
    {
        List<SE_StraightGroup> listStraightManager = scriptStraightManager.GetStraightList();
        // Returns null when no straight group has that index.
        return listStraightManager.FirstOrDefault(n => n.GetIndex() == index);
    }
}
