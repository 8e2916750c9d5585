using UnityEngine;
using dradevan.Tools;
using stage_and_effect;
using dradevan.Item;
using evmenex33;

public class EndlessMessageBLL : MonoBehaviour 
{
	
	public delegate void FuncVoid ();
	public FuncVoid OnDestroy;

	void Start () 
	{
	
	}

	public void DestroySelf()
	{
		if (OnDestroy != null) {
			OnDestroy();
		}
		DestroyImmediate(gameObject);
	}
}
