using UnityEngine;

public class PayPause : MonoBehaviour {

	public UILabel txtLaber;
	
	
	/// <summary>
	/// Holds the instance that ran Awake most recently.
	/// </summary>
	public static PayPause ins = null;
	void Awake()
	{
		ins = this;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
