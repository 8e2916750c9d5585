/*
 * Passes drag events from this object to the linked HuaDongJinBi_CS coin spawner.
 */
using UnityEngine;
using dradevan.Tools;

public class HuaDongJinBi_CS_2 : MonoBehaviour 
{
	public HuaDongJinBi_CS hd;
    // Use this for initialization
    void Start()
    {

    }
	
    public void OnDrag()
    {
        hd.Drag();
    }
}
