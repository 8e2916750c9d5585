using UnityEngine;

public class TestStatic : MonoBehaviour {

	public GameObject objLights;
	
	public GameObject objCombine;
	
	string strText = "combine";
	
	void Start()
	{
		// Requests a 60 fps cap.
		Application.targetFrameRate = 60;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
