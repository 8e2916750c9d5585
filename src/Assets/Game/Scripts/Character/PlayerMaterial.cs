/*
 * Fades the alpha of the listed objects' materials from a current rate toward a target at a
 * constant speed, optionally after a wait. Each frame during the fade it writes the rate into the
 * material colour, plus an "_Alpha" float for three named shaders, and passes it to
 * UseHiddingRate. RestoreColor ends any fade and puts full opacity back.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerMaterial : MonoBehaviour {	
	public List<GameObject> materials;
	
	float OldAlpha = 1f;
	
	bool bHalfHide = false;
	float fHiddingAim;
	float fHiddingSpeed;
	
	float fHiddingRate;	
	
	bool bWaiting = false;
	float fTimeWaited = 0f;
	float fTimeNeedingWait;
	
	float fHiddingRateCur;
	
	public delegate void delegate_UseHiddingRate(float fHiddingRateCur);
	public delegate_UseHiddingRate UseHiddingRate;
		
	// Use this for initialization
	void Start () {
		RestoreColor();
	}
	
	void HalfHide(float fHiddingAimRate, float fHiddingTime){
		bHalfHide = true;
		fHiddingAim = fHiddingAimRate;
		// A positive speed fades down; for example, rate 1, target 0.3 and time 2 give 0.35 per
		// second; a near-zero speed means nothing to do, so full opacity is restored instead.
		fHiddingSpeed = (fHiddingRateCur - fHiddingAim) / fHiddingTime;
		if(Mathf.Abs(fHiddingSpeed) < 0.0001)
		{
			RestoreColor();	
		}
	}
	
	public void HalfHide(float fNewRateCur, float fHiddingAimRate, float fHiddingTime){
		fHiddingRateCur = fNewRateCur;
		HalfHide(fHiddingAimRate, fHiddingTime);
	}
	
	public void WaitAndHalfHide(float fHiddingAimRate, float fTimeWait, float fHiddingTime){
		bWaiting = true;
		fTimeWaited = 0;
		fTimeNeedingWait = fTimeWait;
		
		// The wait is taken out of the total, so the wait plus the fade fit in fHiddingTime; wait
		// 0.5 with total 2 fades over 1.5 s.
		HalfHide(fHiddingAimRate, fHiddingTime-fTimeWait);
	}

	// Update is called once per frame
	void Update () {
		// The waiting branch takes priority even though the fade is already armed, so the fade
		// starts only after the wait.
		if(bWaiting){
			fTimeWaited += Time.deltaTime;
			if(fTimeWaited > fTimeNeedingWait){
				bWaiting = false;	
			}
		}else if(bHalfHide){
			fHiddingRateCur -= fHiddingSpeed * Time.deltaTime;
			// The clamp direction follows the sign of the speed so the rate stops at the target
			// from either side; the fade stays active and keeps rewriting that value.
			if(fHiddingSpeed > 0f)
			{
				if(fHiddingRateCur < fHiddingAim)
				{
					fHiddingRateCur = fHiddingAim;	
				}
			}else{
				if(fHiddingRateCur > fHiddingAim)
				{
					fHiddingRateCur = fHiddingAim;	
				}
			}			
			foreach(GameObject go in materials){
				// The RGB part is set to white, replacing any colour tint on these materials.
				go.renderer.material.color = new Color(1f,1f,1f, fHiddingRateCur);
				if(go.renderer.material.shader.name == "Custom/VF_Lighting_vertex" 
					||go.renderer.material.shader.name == "Custom/VF_Lighting_pixel"
					||go.renderer.material.shader.name == "Custom/Role_no_Lighting" ){
					
					go.renderer.material.SetFloat("_Alpha", fHiddingRateCur);
				}
			}
			
			if(UseHiddingRate != null)
				UseHiddingRate(fHiddingRateCur);
			
		}		
	}
	
	/// <summary>
	/// Resets the rate to 1 and cancels both waiting and fading.
	/// </summary>
	public void RestoreColor()
	{
		bHalfHide = false;
		bWaiting = false;	
		fHiddingRateCur = 1f;
				
		foreach(GameObject go in materials){
			go.renderer.material.color = new Color(1f,1f,1f, 1f);
			if(go.renderer.material.shader.name == "Custom/VF_Lighting_vertex" 
				||go.renderer.material.shader.name == "Custom/VF_Lighting_pixel"
				||go.renderer.material.shader.name == "Custom/Role_no_Lighting" ){
				
				go.renderer.material.SetFloat("_Alpha", 1f);
			}
		}
	}
	
}
