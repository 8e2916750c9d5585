/*
 * Holds one editable row of camera framing values for a normal camera state; PlayerCamera copies
 * each of these found on AdjustData into that state's table row.
 */
using UnityEngine;

public class PlayerCameraStruct : MonoBehaviour {
	public Enum_NormalCameraState eNormalState;	
	public float fCameraDis = 7f;
	public float fCameraHeight = 3f;
	public float fCameraOffset = 0f;
	public float fCameraAim_LR = 0.8f;
	public float fCameraMove_LR = 0.5f;
	public float fCameraAim_FB = 0f;
	public float fCameraRotate_UpDown = 1.2f;
	
	public float fMinV_Prim = -0.1f;
	public float fMaxV_Prim = 4.5f;
}
