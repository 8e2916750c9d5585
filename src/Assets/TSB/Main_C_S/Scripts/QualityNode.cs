/*
 * Shows this object only when its level is at or below the global quality setting, then disables
 * this component.
 */
using UnityEngine;

[AddComponentMenu("BTB/QualityNode")]
public class QualityNode : MonoBehaviour
{
	public Enum_Quality qualityLevel = Enum_Quality.Medium;
	
	void Awake()
	{
		gameObject.SetActive(qualityLevel <= GodBLL.quality);
		enabled = false;
	}
	// Use this for initialization
	void Start () 
	{
		
	}
	

}
