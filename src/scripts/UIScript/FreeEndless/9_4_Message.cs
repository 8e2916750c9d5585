/*
 * DestroySelf runs the optional OnDestroy callback, then removes the message object at once.
 */
using UnityEngine;
using dradevan.Tools;
using dradevan.Item;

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
