/*
 * Moves the object along world z at fSpeed units per second; fSpeed is read only once, in Start.
 */
using UnityEngine;

public class TestPlayerRun : MonoBehaviour {

	public float fSpeed;
	
	private Vector3 v3Speed = new Vector3();
	
	void Start () {		
			v3Speed.z = fSpeed;
	}
	
	void Update () {
		Vector3 pos = transform.position;
		pos += v3Speed * Time.smoothDeltaTime;
		transform.position = pos;
	}
}
