using UnityEngine;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

// ReSharper disable once InconsistentNaming
// ReSharper disable once UnusedMember.Global
public class LiBaoUiRoot : MonoBehaviour

{

	// Use this for initialization
	void Start ()
	{
	

	}
	
    public void ClickBack()
    {
        Debug.Log("点击返回主页");
        // This panel is destroyed only after the main menu prefab loads, so a failed load leaves
        // it open.
        Transform tej = ConstTools.NewPrefab(Enum_PrefabName.MainMenuRoot_33.ToString(), Enum_PrefabType.UI,
            Enum_PoolName.God.ToString());
        if (tej)
        {
            Destroy(gameObject);
        }
        
    }
}
