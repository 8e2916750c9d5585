/*
 * Places a separate camera object behind the player each LateUpdate, using a small state machine.
 * Normal follows the player; RunAfter is a timed blend from the previous view back into normal
 * follow. Larger moves toward a point fixed to the player while it grows or shrinks, and Stay
 * leaves the camera where it is for a while. Framing values come from tables indexed by
 * Enum_NormalCameraState, filled in Start from built-in rows and then overridden by
 * PlayerCameraStruct components. GetTargetPosition produces both the camera position and the
 * look-at point posAim, so it must run before CheckPositionV, which clamps camera height and
 * shifts posAim with it, and before GetTargetRotation.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour {
	
	public float m_fTime_VFollow = 0.5f;
	
	/// <summary>
	/// The camera that is actually moved; this component's own transform only supplies the
	/// reference position and the forward and right axes used to place it.
	/// </summary>
	public GameObject cameraObject;
	public float cameraDis;
	public float cameraHeight;
	public float cameraOffset = 0;

	public float m_CameraTurnSpeed = 0;
	/// <summary>
	/// Blend factor for the look-at point between the player's middle point (0) and this transform
	/// (1); m_fCameraMove_LR below shifts the camera by the same kind of factor, horizontally only.
	/// </summary>
	public float m_fCameraAim_LR;	
	public float m_fCameraMove_LR;
	public float m_fCameraAim_FB = 0f;
	public float m_fCameraRotate_UpDown;
	
	float m_CameraTurnAngle = 0;
	float cameraAngleoPlayer=0;
	float m_CameraTurnedAngle = 0;	// 已经经转过的角度
	Vector3 tempVector;
	
	float m_fMinV_Prim = -0.1f;//高度检测
	float m_fMaxV_Prim = 4.5f;
	Vector3 posAim;
	/// <summary>
	/// Allowed range of (reference y minus camera y) that CheckPositionV enforces; RunAfter blends
	/// it from fOldMinV/fOldMaxV to fNewMinV/fNewMaxV.
	/// </summary>
	float fMinV;//高度检测
	float fMaxV;
	
	/// <summary>
	/// Blend progress from 0 to 1; fRunAfterTotalTime is the blend length in seconds and stays in
	/// force for later blends until something sets it again.
	/// </summary>
	float fRunAfterCurrentStep;
	float fRunAfterTotalTime = 1f;	
	
	public delegate void VoidCallback();
	/// <summary>
	/// Invoked once when a RunAfter blend completes, then cleared so a new one can be registered.
	/// </summary>
	public VoidCallback CameraMoveEnd_Callback = null;
	
	//各个阶段，相机应该跟随的Y（固定下来的）
	float[] vecfSurface;
	
	//角色的Y坐标，用做相机的目标Y坐标
	float m_fPlayerV_Cur = 0f;
	float m_fPlayerV_Aim = 0f;
	
	Vector3 v3RunAfterStart = new Vector3();
	Vector3 v3RunAfterTarget = new Vector3();
	/// <summary>
	/// Gaps between the old view and the new target, captured when RunAfter starts and faded out as
	/// progress reaches 1.
	/// </summary>
	Vector3 v3CameraOffset = Vector3.zero;
	Vector3 v3AimOffset = Vector3.zero;
	
	Enum_PlayerCameraState eCameraType;	
	
	float fStayTime_Cur = 0f;
	float fStayTime_Total = -1f;
	
	float fOldMinV;
	float fOldMaxV;
	float fNewMinV;
	float fNewMaxV;
	
	float fAdditional = 1.9f;//相机的注视点
	
	/// <summary>
	/// Measured along the player's own axes: x along right, y along up, z along forward.
	/// </summary>
	public Vector3 v3LargerOffset = new Vector3(0.5f, 8.73f, -8.3f);

	float fNearby = 0.5f;//离区块0.5米以内，视为到达
	
	public bool bCheckV = true;
	
	/// <summary>
	/// Units per second at which m_fPlayerV_Cur eases toward m_fPlayerV_Aim.
	/// </summary>
	float fVSpeed = 5f;
	
	[HideInInspector]
	public Enum_NormalCameraState eNormalState;
	
	/// <summary>
	/// One slot per Enum_NormalCameraState value; SetNormalCameraState copies a whole row into the
	/// live fields.
	/// </summary>
	float[] vecCameraDis = new float[(int)Enum_NormalCameraState.Max];
	float[] vecCameraHeight = new float[(int)Enum_NormalCameraState.Max];
	float[] vecCameraOffset = new float[(int)Enum_NormalCameraState.Max];
	float[] vecCameraAim_LR = new float[(int)Enum_NormalCameraState.Max];
	float[] vecCameraMove_LR = new float[(int)Enum_NormalCameraState.Max];
	float[] vecCameraAim_FB = new float[(int)Enum_NormalCameraState.Max];
	float[] vecCameraRotate_UpDown = new float[(int)Enum_NormalCameraState.Max];
	float[] vecMinV_Prim = new float[(int)Enum_NormalCameraState.Max];
	float[] vecMaxV_Prim = new float[(int)Enum_NormalCameraState.Max];
	
	// Use this for initialization
	void Start () {
		vecfSurface = new float[2];
		vecfSurface[0] = 0;
		vecfSurface[1] = 3f;
		
		InitNormalCamera();
		
		// Must come before the limits below, because they read the cameraHeight this call sets.
		SetNormalCameraState(eNormalState);//默认是0
		
		float fOffsetM2Role = fAdditional + cameraHeight;
		
		// With a row of -0.1/4.0 and cameraHeight 3 the offset is 1.9 + 3 = 4.9, giving fMinV -5.0
		// and fMaxV -0.9.
		fMinV = vecMinV_Prim[(int)eNormalState] - fOffsetM2Role;
		fMaxV = vecMaxV_Prim[(int)eNormalState] - fOffsetM2Role;
		
		fOldMinV = fMinV;
		fOldMaxV = fMaxV;
	}	
	
	void LateUpdate () {
		if(PlayerManager.ins == null){
			return;
		}
		switch (eCameraType){
			case Enum_PlayerCameraState.normal:
				// The target height is only re-snapped while the player is on a surface; in the
				// air the camera keeps easing toward the last target.
				if(PlayerManager.ins.GetOnSurface())
				{
					CalcPlayerV_Aim();
					FixPlayerV_Cur();	
				}
				else
				{
					FixPlayerV_Cur();	
				}				
				// Position first, then the height clamp (which also moves posAim), then rotation,
				// so the camera looks at the clamped aim.
				cameraObject.transform.position = GetTargetPosition();
				CheckPositionV();
				cameraObject.transform.rotation = GetTargetRotation();
			break;
			case Enum_PlayerCameraState.RunAfter:
				CountRunAfter();
			break;
			case Enum_PlayerCameraState.Larger:
				// posStart is the normal follow position, and calling GetTargetPosition also
				// refreshes posAim for the LookRotation below.
				Vector3 posStart = GetTargetPosition();
								
				Vector3 posEnd = PlayerManager.ins.transform.position;
				posEnd += PlayerManager.ins.transform.right * v3LargerOffset.x;
				posEnd += PlayerManager.ins.transform.forward * v3LargerOffset.z;
				posEnd += PlayerManager.ins.transform.up * v3LargerOffset.y;
				
				if(PlayerManager.ins.bLargeProcess){
					// Vector3.Lerp clamps t to 0..1, so the camera holds at the end point once the
					// body timer passes the grow or shrink duration.
					cameraObject.transform.position = Vector3.Lerp(posStart, posEnd, PlayerManager.ins.fBodyTimeCur / PlayerManager.ins.fTimeToLarge);
				}else if(PlayerManager.ins.bSmallProcess){
					cameraObject.transform.position = Vector3.Lerp(posEnd, posStart, PlayerManager.ins.fBodyTimeCur / PlayerManager.ins.fTimeToSmall);
				}else{
					cameraObject.transform.position = posEnd;
				}
				
				cameraObject.transform.rotation = Quaternion.LookRotation(posAim - cameraObject.transform.position);
			break;
			
			case Enum_PlayerCameraState.Stay:
				// The camera is not moved in this state; after fStayTime_Total seconds
				// EndCameraStay starts a RunAfter blend back to normal follow.
				fStayTime_Cur += Time.deltaTime;
				if(fStayTime_Cur > fStayTime_Total)
				{
					fStayTime_Cur = 0f;
					EndCameraStay();
				}
			break;
			
			default :
				break;
		}
	}
	
	void CountRunAfter()
	{
		// For example, with a total time of 2 s and a smoothDeltaTime of 0.02 s, progress rises by
		// 0.01 per frame, taking about 100 frames.
		fRunAfterCurrentStep += Time.smoothDeltaTime / fRunAfterTotalTime;
		fRunAfterCurrentStep = Mathf.Min(fRunAfterCurrentStep, 1f);
		fMinV = fRunAfterCurrentStep * fNewMinV + (1f-fRunAfterCurrentStep)*fOldMinV;
		fMaxV = fRunAfterCurrentStep * fNewMaxV + (1f-fRunAfterCurrentStep)*fOldMaxV;
		
		if(PlayerManager.ins.GetOnSurface())
		{
			CalcPlayerV_Aim();
			FixPlayerV_Cur();
		}
		else
		{
			FixPlayerV_Cur();
		}
		
		cameraObject.transform.position = GetTargetPosition();

		Vector3 posCamera = cameraObject.transform.position;//世界坐标
		Vector3 posAimWorld = posAim;
					
		// Applied to the current target, so the camera keeps following the player while the
		// starting gap shrinks; at progress 0.25, 75% of the gap remains.
		posCamera += v3CameraOffset * (1f-fRunAfterCurrentStep);
		posAimWorld += v3AimOffset * (1f-fRunAfterCurrentStep);

		cameraObject.transform.position = posCamera;
		posAim = posAimWorld;		

		CheckPositionV();
		
		cameraObject.transform.rotation = GetTargetRotation();
		
		// On completion the new limits become the old ones, so the next blend starts from them.
		if(fRunAfterCurrentStep >= 1){
			fOldMinV = fNewMinV;
			fOldMaxV = fNewMaxV;
			fMinV = fNewMinV;
			fMaxV = fNewMaxV;
			SetCameraState(Enum_PlayerCameraState.normal);
			// Cleared after the call, so the callback runs once per registration.
			if(CameraMoveEnd_Callback != null)
			{
				CameraMoveEnd_Callback();
				CameraMoveEnd_Callback = null;	
			}
		}		
	}
	
	/// <summary>
	/// Looks from the camera toward posAim, which GetTargetPosition and CheckPositionV must already
	/// have updated this frame.
	/// </summary>
	Quaternion GetTargetRotation()
	{
		Quaternion targetRotation = Quaternion.LookRotation(posAim - cameraObject.transform.position);
		return targetRotation;
	}
	
	/// <summary>
	/// Returns the camera position and, as a side effect, sets posAim; with the built-in RocknCity
	/// row and m_fPlayerV_Cur 0, the camera sits 7 units behind at height 1.9 + 3 = 4.9, aiming at
	/// height 1.9 + 1.2 = 3.1.
	/// </summary>
	Vector3 GetTargetPosition()
	{
		Vector3 vector = -transform.forward;	
		
		posAim = Vector3.Lerp(PlayerManager.ins.posRoleInMiddle, transform.position, m_fCameraAim_LR);
		posAim.y = fAdditional;
		posAim.y += m_fPlayerV_Cur;

		posAim.y += m_fCameraRotate_UpDown;
		
		//角色移动方向的注视前后影响
		posAim += transform.forward * m_fCameraAim_FB;
		
		Vector3 posRoleInMiddle = PlayerManager.ins.posRoleInMiddle;
		posRoleInMiddle.y = fAdditional;
		Vector3 targetPosition = posRoleInMiddle + vector.normalized * cameraDis+ new Vector3(0, cameraHeight + m_fPlayerV_Cur, 0);

		// Moves the camera toward this transform by the move factor, ignoring height so only the
		// horizontal position changes.
		Vector3 v3_CameraMove = (transform.position - PlayerManager.ins.posRoleInMiddle) * m_fCameraMove_LR;
		v3_CameraMove.y = 0f;
		targetPosition += v3_CameraMove;

		targetPosition += transform.right * cameraOffset;
		
		return targetPosition;
	}
	
	/// <summary>
	/// Refuses to replace a pending callback and logs an error instead; the pending one is cleared
	/// when a RunAfter blend ends.
	/// </summary>
	public void SetMoveEndCallback(VoidCallback theFunc){
		if(CameraMoveEnd_Callback == null)
		{
			CameraMoveEnd_Callback = theFunc;	
		}
		else{
			dradevan.Tools.Debug.LogError("回调函数已存在，但似乎要给回调函数重新赋值");	
		}
	}
	
	/// <summary>
	/// A new angle is ignored while a nonzero one (beyond 0.00001) is still stored.
	/// </summary>
	public void SetTurnAngle(float angle)
	{
		if(Mathf.Abs(m_CameraTurnAngle) > 0.00001f)
			return;
		m_CameraTurnAngle = angle;		
	}	
	
	/// <summary>
	/// Only RunAfter needs setup; the other states take effect on the next LateUpdate.
	/// </summary>
	public void SetCameraState(Enum_PlayerCameraState type){
		eCameraType = type;
		switch (type){
			case Enum_PlayerCameraState.RunAfter:
			{			
				dradevan.Tools.Debug.Log("----------进入相机追赶状态--------------------------------------------------------------------------");
				float fOffsetM2Role = fAdditional + cameraHeight;

				// The blend targets the limits of the current normal state, so
				// SetNormalCameraState must come first, as SetChangeNormalCamera does.
				fNewMinV = vecMinV_Prim[(int)eNormalState] - fOffsetM2Role;
				fNewMaxV = vecMaxV_Prim[(int)eNormalState] - fOffsetM2Role;
				
				fRunAfterCurrentStep = 0f;
				// The blend starts from wherever the main camera currently is, not from the
				// computed follow position.
				v3RunAfterStart = Camera.main.transform.position;						
				if(PlayerManager.ins.GetOnSurface())
				{
					CalcPlayerV_Aim();
					FixPlayerV_Cur();
				}
				else
				{
					FixPlayerV_Cur();
				}
				v3RunAfterTarget = GetTargetPosition();
				
					
				v3CameraOffset = v3RunAfterStart - v3RunAfterTarget;
					

				// The starting aim is a point 5 units in front of the current camera view, so the
				// blend begins looking where the camera already looks.
				v3AimOffset = v3RunAfterStart + Camera.main.transform.forward * 5f - posAim;
			}
			break;			
			default :
				break;
		}			
	}
	
	public Vector3 GetCameraAim()
	{
		return posAim;
	}
	
	// 根据主角的位置确定视角（纵向）
	void CalcPlayerV_Aim( )
	{			
		// Snaps the target height to a surface level when within fNearby of it; with surfaces 0
		// and 3, a player y of 0.3 gives 0, 2.7 gives 3, and 1.5 stays 1.5.
		m_fPlayerV_Aim = PlayerManager.ins.transform.position.y;
		
		if(m_fPlayerV_Aim < vecfSurface[0] + fNearby)
		{
			m_fPlayerV_Aim = vecfSurface[0];
		}
		else if(m_fPlayerV_Aim > vecfSurface[1] - fNearby)
		{
			m_fPlayerV_Aim = vecfSurface[1];
		}		
	}
	
	/// <summary>
	/// Steps toward the target and clamps on overshoot; at deltaTime 0.02 each step is 0.1, so
	/// going from 0 to 3 takes 30 frames; when equal, the else branch subtracts and immediately
	/// clamps back.
	/// </summary>
	void FixPlayerV_Cur(){
		if(m_fPlayerV_Cur < m_fPlayerV_Aim){
			m_fPlayerV_Cur += fVSpeed * Time.deltaTime;
			
			if(m_fPlayerV_Cur >= m_fPlayerV_Aim){
				m_fPlayerV_Cur = m_fPlayerV_Aim;
			}
		}
		else{
			m_fPlayerV_Cur -= fVSpeed * Time.deltaTime;
							
			if(m_fPlayerV_Cur <= m_fPlayerV_Aim){
				m_fPlayerV_Cur = m_fPlayerV_Aim;
			}
		}
	}	
	
	/// <summary>
	/// Clamps the camera height relative to this transform (or to 0 while this transform is below
	/// 0) and shifts posAim by the same amount, so the view direction survives the clamp.
	/// </summary>
	void CheckPositionV()
	{
		if( bCheckV == false){
			return;
		}
				
		float yOffset = transform.position.y - cameraObject.transform.position.y;
		
		// Below zero, the reference height is taken as 0.
		if(transform.position.y < 0 ){
			yOffset = -cameraObject.transform.position.y;
		}
		
		// With fMinV -5 and reference 0, a camera at y 6 gives yOffset -6, so it is moved down to
		// 5 and posAim drops by 1; the 0.0001 margin avoids clamping on float noise.
		if(yOffset < fMinV - 0.0001f)
		{
			Vector3 pos = cameraObject.transform.position;
			pos.y = transform.position.y - fMinV;
			if(transform.position.y < 0){
				pos.y = 0 - fMinV;
			}
			posAim.y = posAim.y + (pos.y - cameraObject.transform.position.y);
			cameraObject.transform.position = pos;
		}
		else if( yOffset > fMaxV + 0.0001f)
		{
			Vector3 pos = cameraObject.transform.position;
						
			pos.y = transform.position.y - fMaxV;			
			
			posAim.y = posAim.y + (pos.y - cameraObject.transform.position.y);
			
			cameraObject.transform.position = pos;			
		}
	}
	
	/// <summary>
	/// Re-enables this component; when a state change is requested, it snaps the vertical follow
	/// without easing and widens the old limits before blending back.
	/// </summary>
	public void OnCameraPathFinish(bool changeCameraState){		
		enabled = true;
		if(changeCameraState == true){
			CalcPlayerV_Aim();
			m_fPlayerV_Cur = m_fPlayerV_Aim;
			
			FixCameraMaxMin();
			
			SetCameraState(Enum_PlayerCameraState.RunAfter);
		}
	}
	
	/// <summary>
	/// Widens the starting limits to include the camera's current offset, so the first blend frames
	/// do not clamp it abruptly.
	/// </summary>
	void FixCameraMaxMin(){
		float yOffset = transform.position.y - cameraObject.transform.position.y;
		fOldMinV = Mathf.Min(fOldMinV, yOffset);
		fOldMaxV = Mathf.Max(fOldMaxV, yOffset);
	}
	
	/// <summary>
	/// fResumeTime becomes the RunAfter duration used when the stay ends.
	/// </summary>
	public void SetCameraStay(float fStayTime, float fResumeTime){
		eCameraType = Enum_PlayerCameraState.Stay;
		fStayTime_Cur = 0f;
		fStayTime_Total = fStayTime;
		fRunAfterTotalTime = fResumeTime;
	}
	
	void EndCameraStay(){
		SetCameraState(Enum_PlayerCameraState.RunAfter);
	}
	
	/// <summary>
	/// Built-in rows; AdjustBaseData runs last so scene-placed overrides win.
	/// </summary>
	void InitNormalCamera()
	{
		vecCameraDis[(int)Enum_NormalCameraState.RocknCity] 		= 7f;
		vecCameraHeight[(int)Enum_NormalCameraState.RocknCity] 	= 3f;
		vecCameraOffset[(int)Enum_NormalCameraState.RocknCity] 	= 0f;
		vecCameraAim_LR[(int)Enum_NormalCameraState.RocknCity] 	= 0.8f;
		vecCameraMove_LR[(int)Enum_NormalCameraState.RocknCity] 	= 0.5f;
		vecCameraAim_FB[(int)Enum_NormalCameraState.RocknCity] 	= 0f;
		vecCameraRotate_UpDown[(int)Enum_NormalCameraState.RocknCity] 	= 1.2f;
		
		vecCameraDis[(int)Enum_NormalCameraState.Univ] 	= 9f;
		vecCameraHeight[(int)Enum_NormalCameraState.Univ] 	= 2f;
		vecCameraOffset[(int)Enum_NormalCameraState.Univ] 	= 0f;
		vecCameraAim_LR[(int)Enum_NormalCameraState.Univ] 	= 0.8f;
		vecCameraMove_LR[(int)Enum_NormalCameraState.Univ] 	= 0.5f;
		vecCameraAim_FB[(int)Enum_NormalCameraState.Univ] 	= 0f;
		vecCameraRotate_UpDown[(int)Enum_NormalCameraState.Univ] 	= 1.2f;
		
		vecCameraDis[(int)Enum_NormalCameraState.LeftNRight] 	= 6f;
		vecCameraHeight[(int)Enum_NormalCameraState.LeftNRight] 	= 3f;
		vecCameraOffset[(int)Enum_NormalCameraState.LeftNRight] 	= -3.5f;
		vecCameraAim_LR[(int)Enum_NormalCameraState.LeftNRight] 	= 1f;
		vecCameraMove_LR[(int)Enum_NormalCameraState.LeftNRight] 	= 1f;
		vecCameraAim_FB[(int)Enum_NormalCameraState.LeftNRight] 	= 0f;
		vecCameraRotate_UpDown[(int)Enum_NormalCameraState.LeftNRight] 	= -1f;
		
		vecCameraDis[(int)Enum_NormalCameraState.Laser] 		= 2f;
		vecCameraHeight[(int)Enum_NormalCameraState.Laser] 	= 3f;
		vecCameraOffset[(int)Enum_NormalCameraState.Laser] 	= 10f;
		vecCameraAim_LR[(int)Enum_NormalCameraState.Laser] 	= 0f;
		vecCameraMove_LR[(int)Enum_NormalCameraState.Laser] 	= 0f;
		vecCameraAim_FB[(int)Enum_NormalCameraState.Laser] 	= 0f;
		vecCameraRotate_UpDown[(int)Enum_NormalCameraState.Laser] 	= 1.2f;

		vecCameraDis[(int)Enum_NormalCameraState.MiniBoss01] 		= -1f;
		vecCameraHeight[(int)Enum_NormalCameraState.MiniBoss01] 	= -0.2f;
		vecCameraOffset[(int)Enum_NormalCameraState.MiniBoss01] 	= 5f;
		vecCameraAim_LR[(int)Enum_NormalCameraState.MiniBoss01] 	= 1f;
		vecCameraMove_LR[(int)Enum_NormalCameraState.MiniBoss01] 	= 1f;
		vecCameraAim_FB[(int)Enum_NormalCameraState.MiniBoss01] 	= 1f;
		vecCameraRotate_UpDown[(int)Enum_NormalCameraState.MiniBoss01] 	= 0.8f;
		
		vecCameraDis[(int)Enum_NormalCameraState.Pick] 	= 6f;
		vecCameraHeight[(int)Enum_NormalCameraState.Pick] 	= 9f;
		vecCameraOffset[(int)Enum_NormalCameraState.Pick] 	= 0f;
		vecCameraAim_LR[(int)Enum_NormalCameraState.Pick] 	= 0.8f;
		vecCameraMove_LR[(int)Enum_NormalCameraState.Pick] 	= 0.5f;
		vecCameraAim_FB[(int)Enum_NormalCameraState.Pick] 	= 0f;
		vecCameraRotate_UpDown[(int)Enum_NormalCameraState.Pick] 	= 7f;
		
		vecCameraDis[(int)Enum_NormalCameraState.Zero]		= 0;
		vecCameraHeight[(int)Enum_NormalCameraState.Zero] 	= 0;
		vecCameraOffset[(int)Enum_NormalCameraState.Zero] 	= 0;
		vecCameraAim_LR[(int)Enum_NormalCameraState.Zero] 	= 1;
		vecCameraMove_LR[(int)Enum_NormalCameraState.Zero] 	= 1;
		vecCameraAim_FB[(int)Enum_NormalCameraState.Zero] 	= 0;
		vecCameraRotate_UpDown[(int)Enum_NormalCameraState.Zero] = 0;

		
		// Every state gets the same height limits first, then MiniBoss01 gets a wider range.
		for(int i=0; i<(int)Enum_NormalCameraState.Max; i++){
			vecMinV_Prim[i] = -0.1f;
			vecMaxV_Prim[i] = 4.0f;
		}
		
		vecMinV_Prim[(int)Enum_NormalCameraState.MiniBoss01] = -4f;
		vecMaxV_Prim[(int)Enum_NormalCameraState.MiniBoss01] = 6f;

		AdjustBaseData();
	}
	
	/// <summary>
	/// Only changes the live framing fields; fMinV and fMaxV change through Start or a RunAfter
	/// blend.
	/// </summary>
	public void SetNormalCameraState(Enum_NormalCameraState eNormal)
	{
		int eNewCameraState = (int)eNormal;
		
		eNormalState = eNormal;
		cameraDis = vecCameraDis[eNewCameraState];
		cameraHeight = vecCameraHeight[eNewCameraState];
		cameraOffset = vecCameraOffset[eNewCameraState];
		m_fCameraAim_LR = vecCameraAim_LR[eNewCameraState];
		m_fCameraMove_LR = vecCameraMove_LR[eNewCameraState];
		m_fCameraAim_FB = vecCameraAim_FB[eNewCameraState];
		m_fCameraRotate_UpDown = vecCameraRotate_UpDown[eNewCameraState];

		m_fMinV_Prim = vecMinV_Prim[eNewCameraState];
		m_fMaxV_Prim = vecMaxV_Prim[eNewCameraState];
	}
	
	/// <summary>
	/// The duration and row are set before entering RunAfter, because its setup reads both.
	/// </summary>
	public void SetChangeNormalCamera(Enum_NormalCameraState eNormal, float fTimeChanging)
	{		
		fRunAfterTotalTime = fTimeChanging;
		SetNormalCameraState(eNormal);
		SetCameraState(Enum_PlayerCameraState.RunAfter);
	}
	
	/// <summary>
	/// vecfSurface is created in Start, so both surface getters need Start to have run.
	/// </summary>
	public float GetHighestSurface(){
		return vecfSurface[vecfSurface.Length - 1];
	}
	
	public float GetBaseSurface(){
		return vecfSurface[0];
	}	
	
	/// <summary>
	/// Each PlayerCameraStruct on the first AdjustData found overwrites its state's row; if two
	/// name the same state, the later one in GetComponents order wins; out-of-range states are
	/// logged and skipped.
	/// </summary>
	void AdjustBaseData(){
		AdjustData AD = GameObject.FindObjectOfType<AdjustData>();
		
		if(AD != null)
		{
			PlayerCameraStruct[] scripts = AD.GetComponents<PlayerCameraStruct>();
		
			foreach(PlayerCameraStruct script in scripts)
			{
				int i = (int)script.eNormalState;
				
				if(i >= (int)Enum_NormalCameraState.Max){
					dradevan.Tools.Debug.LogError("严重错误");
				}else{
					vecCameraDis[i] = script.fCameraDis;
					vecCameraHeight[i] = script.fCameraHeight;
					vecCameraOffset[i] = script.fCameraOffset;
					vecCameraAim_LR[i] = script.fCameraAim_LR;
					vecCameraMove_LR[i] = script.fCameraMove_LR;
					vecCameraAim_FB[i] = script.fCameraAim_FB;
					vecCameraRotate_UpDown[i] = script.fCameraRotate_UpDown;

					vecMinV_Prim[i] = script.fMinV_Prim;
					vecMaxV_Prim[i] = script.fMaxV_Prim;
				}
			}
		}
	}
}
