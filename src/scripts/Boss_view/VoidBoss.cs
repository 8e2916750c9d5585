/*
 * Boss that registers itself as the active BasicBoss and moves only while active and unpaused. Its
 * intro camera show pauses play, opens a teaching dialog after fEventTime seconds, and ends by
 * hiding the boss object.
 */
using UnityEngine;
using System.Collections.Generic;

public class VoidBoss : BasicBoss 
{
	/// <summary>
	/// Delay in seconds between starting the boss show and calling OnEvent.
	/// </summary>
	public float fEventTime = 0.5f;	
	// Use this for initialization
	 void Start()
	 {		
		BasicBoss.ins = this;
		
		fBossLife = fBossMaxLife;
		
		myAI = transform.FindChild("skill").GetComponent<BossAI>();
		
		BossCamera[] allBossCamera = transform.GetComponents<BossCamera>();
		// Picks the two show cameras by name; if several cameras share a name, the last one found
		// wins.
		foreach(BossCamera bc in allBossCamera)
		{
			if(bc.cameraName == "bossShow")
			{
				bossShow = bc;
			}
			else if(bc.cameraName == "bossDead")
			{
				bossDead = bc;
			}
		
		}
    }
	
	// Update is called once per frame
	 void Update () 
	{		
		if(!IsActive())
		{
			return;
		}
		
		if(GameMainBLL.isPauseAllExceptHero)
		{
			return;
		}
		
		if(Time.timeScale == 0.0f)
		{
			return;
		}

		UpdateBossPosition();
    }
	public override void BeginBossShow()
	{
		bActive = true;

		bossShow.cameraObject = GameMainBLL.ins.bossCamera;
				
		bossShow.cameraObject.SetActive(true);
		// Depth 5 draws the borrowed boss camera above any camera with a lower depth.
		bossShow.cameraObject.camera.depth = 5;
		bossShow.InitialPos(GameMainBLL.ins.mainCamera.transform.position, PlayerManager.ins.GetCameraAim());
		bossShow.InitialAim(transform.position, transform.rotation);
		bossShow.end = this.EndBossShow;
		bossShow.ActiveCamera();	
		
		
		PlayerManager.ins.PauseGame_ForShow(Enum_PauseTypeForShow.BossShow);
		
		TimeCounter.AddTimeData(fEventTime,OnEvent);
	}	
	void OnEvent(List<object> nothing)	
	{
		GameMainBLL.ins.LoadTeachDialog (Enum_TeachDialogType.Archer);
	}

	/// <summary>
	/// Releases the borrowed camera and the end callback, resumes play, then deactivates this boss
	/// object.
	/// </summary>
	public override void EndBossShow()
	{
		bossShow.cameraObject.SetActive(false);
		bossShow.cameraObject = null;
		bossShow.end = null;

		PlayerManager.ins.ResumeGame_ForShow(Enum_PauseTypeForShow.BossShow);

		transform.gameObject.SetActive(false);
	}
	public override void DestroyCars()
	{
	}

	public override void BeijiEnd()
	{
	}
	
	public override void BossDead()
	{
	}
	
	public override void BossHurt()
	{
	}

	public override void ChangeAnimator(Enum_BossAnimatorState eState)
	{
	}
	public override void ChangeAnimator_DoAttack(int iState)
	{
	}
	
	public override void LoadEffect_chuchang()
	{
	}
}
