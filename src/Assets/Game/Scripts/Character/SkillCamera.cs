/*
 * Plays a scripted camera sequence from the steps in PlayerManager.ins.scData. ActiveMoving starts
 * at step 0, and StartMoveStep turns each step into straight-line motion at distance divided by
 * step time. The camera moves in local position, and the aim point is held as offsets along the
 * player's right, up and forward axes. LateUpdate advances both until their timers pass, snaps
 * them to their end values, and then calls TimeUp (DoNextStep). DoNextStep starts the next step,
 * or after the last one EndMoveStep deactivates the sequence. At most one step finishes per frame,
 * and posC_Cur and posA_Cur carry over between steps and runs.
 */
using UnityEngine;

public class SkillCamera : MonoBehaviour
{
	public delegate void DelegateVoid();
	DelegateVoid TimeUp;
	
	SkillCameraData scData;
	
	bool bActive;
	
	Vector3 posCamera;
	Vector3 posAim;
	
	/// <summary>
	/// Fallback look target, set to the player; the aim-type branches below override it.
	/// </summary>
	Transform aimTranslate;
	
	Enum_AimChangeType eAim;
	int iAimIndex = 0;
	
	int iCurStep = 0;
	
	Vector3 posC_Cur;
	Vector3 posA_Cur;
	
	float fAimMoveTime_;
	float fAimMoveSpeed;
	Vector3 vAimMoveDirect;
	
	float fCameraMoveTime_;
	float fCameraMoveSpeed;
	Vector3 vCameraMoveDirect;
	
	float fLimitTime_A;
	float fLimitTime_C;
	
	// Use this for initialization
	void Start () 
	{
		scData = PlayerManager.ins.scData;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		if( bActive ){
			// The sequence pauses while time is frozen.
			if(Time.timeScale == 0f){
				return;
			}
			bool bCameraDone = false;
			fCameraMoveTime_ += Time.deltaTime;
			// When the limit is 0, as in steps that do not move the camera, the first frame jumps
			// straight to posCamera.
			if( fCameraMoveTime_ < fLimitTime_C ){
				posC_Cur += vCameraMoveDirect.normalized * fCameraMoveSpeed * Time.deltaTime;	
			}else{
				posC_Cur = posCamera;
				bCameraDone = true;	
			}
			
			bool bAimDone = false;
			
			// Anchor-point aims count as done at once; for point aims, a limit of 0 snaps to
			// posAim on the first frame.
			if( eAim == Enum_AimChangeType.MoveImmediately){
				fAimMoveTime_ += Time.deltaTime;
				
				if( fAimMoveTime_ < fLimitTime_A){
					posA_Cur += vAimMoveDirect.normalized * fAimMoveSpeed * Time.deltaTime;	
				}else
				{
					posA_Cur = posAim;
					bAimDone = true;
				}
			}
			else if( eAim == Enum_AimChangeType.GuaDian){
				bAimDone = true;	
			}
			
			transform.localPosition = posC_Cur;
			
			transform.LookAt(aimTranslate.position);
			
			if( eAim == Enum_AimChangeType.GuaDian){
				transform.LookAt(PlayerManager.ins.locatePt[iAimIndex].transform.position);
			}else if( eAim == Enum_AimChangeType.MoveImmediately)
			{
				// Converts the player-local aim offsets to a world point; an offset of (0, 2, 3)
				// looks 2 units above and 3 in front of the player.
				Vector3 posCamera = new Vector3(PlayerManager.ins.transform.position.x,PlayerManager.ins.transform.position.y,PlayerManager.ins.transform.position.z);
				posCamera += posA_Cur.x * PlayerManager.ins.transform.right;
				posCamera += posA_Cur.y * PlayerManager.ins.transform.up;
				posCamera += posA_Cur.z * PlayerManager.ins.transform.forward;
				transform.LookAt(posCamera);
			}
			
			if(bCameraDone && bAimDone){
				// Stores the anchor point as player-local offsets so a later point-aim step moves
				// on from where the camera was looking.
				if( eAim == Enum_AimChangeType.GuaDian){					
					Vector3 posAim = PlayerManager.ins.locatePt[iAimIndex].transform.position;
					posAim -= PlayerManager.ins.transform.position;
						
					posA_Cur.x = Vector3.Dot(posAim,PlayerManager.ins.transform.right.normalized);
					posA_Cur.y = Vector3.Dot(posAim,PlayerManager.ins.transform.up.normalized);
					posA_Cur.z = Vector3.Dot(posAim,PlayerManager.ins.transform.forward.normalized);
				}
				
				if(TimeUp != null)
					TimeUp();
			}
		}
	}
	
	/// <summary>
	/// moveSteps must hold at least one step, since step 0 is read at once; current positions are
	/// not reset, so the run starts from where the last one left off.
	/// </summary>
	public void ActiveMoving( ){
		bActive = true;
		TimeUp = DoNextStep;
		
		iCurStep = 0;
		
		
		aimTranslate = PlayerManager.ins.transform;
		
		scData = PlayerManager.ins.scData;
		
		eAim = Enum_AimChangeType.MoveImmediately;
		
		StartMoveStep(scData.moveSteps[iCurStep]);
	
	}
	
	/// <summary>
	/// Timers, speeds and limits are zeroed first, so any part a step does not set stays still and
	/// finishes on its first frame.
	/// </summary>
	void StartMoveStep(CameraMoveStep theStep){
		
		fAimMoveTime_ = 0;
		fCameraMoveTime_ = 0;
		
		fAimMoveSpeed = 0;
		fCameraMoveSpeed = 0;
		
		fLimitTime_A = 0;
		fLimitTime_C = 0;
		
		switch(theStep.eStepType){
			case Enum_CameraMoveType.NomoveJustWait:
				fLimitTime_A = theStep.fStepTime;
				fLimitTime_C = theStep.fStepTime;
			break;
			case Enum_CameraMoveType.PosCameraMove:
				fLimitTime_C = theStep.fStepTime;
				posCamera = theStep.posCamera;
				vCameraMoveDirect = posCamera - posC_Cur;
				// For example, a 6-unit move over 2 s gives 3 units per second; a step time of 0
				// makes this unusable, but the limit of 0 snaps instead.
				fCameraMoveSpeed = vCameraMoveDirect.magnitude / fLimitTime_C;	
			break;
			case Enum_CameraMoveType.PosAimMove:
				eAim = Enum_AimChangeType.MoveImmediately;
				fLimitTime_A = theStep.fStepTime;
				posAim = theStep.posAim;
				vAimMoveDirect = posAim - posA_Cur;
				fAimMoveSpeed = vAimMoveDirect.magnitude / fLimitTime_A;
			break;
			case Enum_CameraMoveType.PosBothMove:
				fLimitTime_C = theStep.fStepTime;
				posCamera = theStep.posCamera;
				vCameraMoveDirect = posCamera - posC_Cur;
				fCameraMoveSpeed = vCameraMoveDirect.magnitude / fLimitTime_C;
				
				eAim = Enum_AimChangeType.MoveImmediately;
				
				fLimitTime_A = theStep.fStepTime;
				posAim = theStep.posAim;
				vAimMoveDirect = posAim - posA_Cur;
				fAimMoveSpeed = vAimMoveDirect.magnitude / fLimitTime_A;
			break;
			// Only switches the aim mode and target; with zero limits, a point aim jumps to the
			// new posAim on the next frame.
			case Enum_CameraMoveType.AimChange:
				eAim = theStep.eAimChange;
				if( eAim == Enum_AimChangeType.MoveImmediately){
					posAim = theStep.posAim;
				}else if( eAim == Enum_AimChangeType.GuaDian){
					iAimIndex = theStep.iAimIndex;
				}
			break;
			case Enum_CameraMoveType.CameraChange:
				posCamera = theStep.posCamera;
			break;			
			default :
				break;
		}
	}
	
	/// <summary>
	/// Called through TimeUp when both parts of the current step are done.
	/// </summary>
	void DoNextStep(){		
		iCurStep ++;
		if( iCurStep >= scData.moveSteps.Count ){
			EndMoveStep();
		}else{
			StartMoveStep(scData.moveSteps[iCurStep]);
		}
	}
	
	void EndMoveStep(){
		
		bActive = false;
		
		TimeUp = null;
	}
	
}	
