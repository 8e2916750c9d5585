/*
 * Makes a GameObject pulse by chaining iTween ScaleBy calls whose oncomplete message names the
 * other handler, so FlashLocal and FlashLocal2 alternate between scaling by 1.1 over 0.5 seconds
 * and by 0.9 over 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

//这个是脚本时按钮闪动用的
public class ButtonAction : MonoBehaviour {

	public bool isActionFlash;		//是否闪动，只测试，不该出现在需要发出去的配表中

	private Hashtable hashtable;

	Vector3 v3Bigger = new Vector3(1.1f, 1.1f, 1);
	Vector3 v3Smaller = new Vector3(0.9f, 0.9f, 1);
	float timeBigger = 0.5f;
	float timeSmaller = 0.2f;
	
	// Use this for initialization
	void Start () {
		if (isActionFlash) {	//按钮闪动
			FlashPublic(v3Bigger, timeBigger, this.gameObject, this.gameObject, "FlashLocal");
		}        
	}
	
	void FlashPublic(Vector3 v3, float timeTake, GameObject obj_scale, GameObject obj_target, string funtionName) {
		hashtable = new Hashtable();
		hashtable.Clear();
		hashtable.Add("time", timeTake);
		hashtable.Add("amount", v3);
		hashtable.Add("oncompletetarget", obj_target);
		hashtable.Add("oncomplete", funtionName);

		iTween.ScaleBy(obj_scale, hashtable);
	}

	void FlashLocal() {
		// Each handler checks the flag again, so clearing isActionFlash stops the chain when the
		// running tween completes.
		if (isActionFlash) {	//按钮闪动
			FlashPublic(v3Smaller, timeSmaller, this.gameObject, this.gameObject, "FlashLocal2");
		}   
	}

	void FlashLocal2() {
		if (isActionFlash) {	//按钮闪动
			FlashPublic(v3Bigger, timeBigger, this.gameObject, this.gameObject, "FlashLocal");
		}  
	}

}
