/*
 * Each frame copies the target camera's local y into the panel's vertical clip offset and leaves x
 * unchanged.
 */
using UnityEngine;

public class SE_FollowCamera : MonoBehaviour {
	public Camera target;
	public UIPanel panel;
	
	void Start () {
	}
	void Update () {
		if(target != null && panel != null)
		{
			Vector2 clipOffset = panel.clipOffset;
			clipOffset.y = target.transform.localPosition.y;
			panel.clipOffset = clipOffset;
		}
	}
}
