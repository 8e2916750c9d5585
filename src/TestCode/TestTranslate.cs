/*
 * Debug helpers for moving objects: the Translate button shifts obj one unit along x and detaches
 * it from its parent.
 */
using UnityEngine;

public class TestTranslate : MonoBehaviour {
	public GameObject obj;
	
	public bool isTranslated;
	
	public Vector3 transStartPos;
	
	// Use this for initialization
	void Start () {
		transStartPos = transform.position;	
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	void OnGUI() {
		if (GUI.Button(new Rect(100, 100, 100, 50), "Translate")) {
			Vector3 pos = obj.transform.position;
			pos.x ++;
			obj.transform.position = pos;
			obj.transform.parent = null;
		}
	}
	
	void Translatae()
	{
		if (isTranslated) {
			transform.position = transStartPos;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
		} else {
			// The matrix rotates 90° about y, then adds (0, 0, 90), so a position of (1, 0, 0)
			// becomes (0, 0, 89). The next call restores the start pose.
			Quaternion mq = Quaternion.Euler(0, 90, 0);
			Vector3 mv = new Vector3(0, 0, 90);
			Vector3 ms = Vector3.one;
			
			Matrix4x4 mat = Matrix4x4.TRS(mv, mq, ms);
			
			transform.localRotation = mq;
			Vector3 pos = transform.position;
			pos = mat.MultiplyPoint3x4(pos);
			transform.position = pos;
		}
		
		isTranslated = !isTranslated;
	}
}
