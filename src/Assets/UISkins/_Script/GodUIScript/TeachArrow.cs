/*
 * Pauses play and hides the UI while this arrow is spawned, and restores the running state when it
 * is despawned or destroyed; spawning also activates objSound while iOperateSoundTime is below 2.
 */
using UnityEngine;
using dradevan.Tools;

public class TeachArrow : MonoBehaviour {
	
	public GameObject objSound;
	
	#region 需要多路判断状态顶替
	private void OnSpawned(){
		GodBLL.gameState = Enum_GameState.Game_UI_Pause;
		ConstValue.isHideUI = true;
		if(objSound != null && GameMainBLL.ins != null && GameMainBLL.ins.iOperateSoundTime < 2)	objSound.SetActive(true);
	}

	private void OnDespawned(){
		GodBLL.gameState = Enum_GameState.Game_Running;
		ConstValue.isHideUI = false;
	}

	private void OnDestroy(){
		GodBLL.gameState = Enum_GameState.Game_Running;
		ConstValue.isHideUI = false;
		
		if(GameMainBLL.ins != null){
			// The count repeats every 50: 1 or 51 plays one praise sound, 3 or 53 the other.
			int iOperateSoundTimeByMod = GameMainBLL.ins.iOperateSoundTime % 50;
			
			switch(iOperateSoundTimeByMod){
			case 1:	//1次
				SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Teach_09DoWell);
				break;
			case 3:	//3次
				SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Teach_10WellDone);
				break;
			default:
				break;
			}
		}
	}
	#endregion
	
	void Start () {}
}
