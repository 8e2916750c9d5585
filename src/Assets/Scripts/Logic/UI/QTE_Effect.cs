/*
 * Spawns the Eff_UI_JiLuYi effect under this object's parent, 220 units up.
 */
using UnityEngine;
using dradevan.Tools;

public class QTE_Effect : MonoBehaviour
{


	// Use this for initialization
	void Start()
	{
		GameObject j = ConstTools.NewPrefab_Effect("Eff_UI_JiLuYi", transform.parent);
		j.transform.localPosition = new Vector3(0,220,0);
	}
	

}
