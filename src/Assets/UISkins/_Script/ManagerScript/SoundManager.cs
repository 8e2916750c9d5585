/*
 * Plays background music and pooled sound effects through one static instance, ins, which every
 * static method dereferences, so it must exist first. Music uses a single lazily created
 * AudioSource whose clip is loaded from Resources for each Enum_SoundBack and unloaded when it is
 * replaced or music is switched off. Each effect is spawned from a pool, tracked in
 * listSoundEffect for pause and resume, and returned to the pool by a coroutine once it stops.
 * Both on/off switches are saved in PlayerPrefs as 1 or 0 and read back in Awake.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
	
	public static SoundManager ins;
	private PathologicalGames.SpawnPool pool;

	private const string strKeySoundBack = "SoundBack";
	private const string strKeySoundEffect = "SoundEffect";

	private string strPoolName = string.Empty;
	/// <summary>
	/// Holds effects that are playing or still waiting; entries are added when spawned and removed
	/// by ListForAudioStop.
	/// </summary>
	private List<AudioSource> listSoundEffect = new List<AudioSource>();
	
	void Awake(){
		ins = this;
		
		#region 读取声音设置
		// A missing key leaves the default of on; any stored value other than 1 means off.
		int iValue = 0;
		if(PlayerPrefs.HasKey(strKeySoundBack) == true){
			iValue = PlayerPrefs.GetInt(strKeySoundBack);
			SoundManager.isSoundOn = (iValue == 1);
		}
		if(PlayerPrefs.HasKey(strKeySoundEffect) == true){
			iValue = PlayerPrefs.GetInt(strKeySoundEffect);
			SoundManager.isSoundEffectOn = (iValue == 1);
		}
		#endregion
	}
	
	void Start(){
		strPoolName = Enum_PoolName.Sound.ToString();
		pool = PathologicalGames.PoolManager.Pools[strPoolName];
		
		PlaySoundBack(Enum_SoundBack.Back_Menu);
	}
	
	void OnDestroy(){
		Resources.UnloadUnusedAssets();
	}
	
	#region 背景音乐
	private AudioSource audioBack;
	
	private Enum_SoundBack currentBack = Enum_SoundBack.None;	//当前正在播放的
	private static bool isSoundOn = true;
	public static bool soundOn{
		get{return isSoundOn;}
		set{
			isSoundOn = value;
			// Saved at once; switching off also stops the music and unloads its clip, while
			// switching on starts nothing until the next PlaySoundBack.
			PlayerPrefs.SetInt(strKeySoundBack, (isSoundOn == true) ? 1 : 0);
			PlayerPrefs.Save();
			
			if( (isSoundOn == false) && (SoundManager.ins != null) ) ins.ClearBackClip();
		}
	}
	
	public static void PlaySoundBack(Enum_SoundBack back, bool isLoop){
		if(soundOn == true) ins.StartCoroutine(ins.PlayBackMusic(back, isLoop));
	}
	public static void PlaySoundBack(Enum_SoundBack back){
		if(soundOn == true) ins.StartCoroutine(ins.PlayBackMusic(back, true));
	}
	
	IEnumerator PlayBackMusic(Enum_SoundBack back, bool isLoop){
		// Asking for the track already current does nothing, so repeated calls don't restart it.
		if(currentBack == back)	yield break;
		if(audioBack == null){
			// The music source is created once under this object and reused for every later track.
			Transform trans =  ObjectManager.LoadPrefab(strPoolName , "Back_Music", base.transform) ;
			yield return trans;
			if(trans != null)	audioBack = trans.GetComponent<AudioSource>();
		}
		
		if(audioBack != null){
			audioBack.loop = isLoop;
			// Tracks not listed here keep whatever volume the previous track left.
			switch(back){
			case Enum_SoundBack.Account_Win:
				audioBack.volume = 0.5f;
				break;
			case Enum_SoundBack.Back_Lost:
				audioBack.volume = 0.5f;
				break;
			case Enum_SoundBack.Back_City:
				audioBack.volume = 0.5f;
				break;
			case Enum_SoundBack.Back_Menu:
				audioBack.volume = 0.3f;
				break;
			}	
			
			// Clearing first stops playback and unloads the old clip before the new clip is
			// assigned.
			ClearBackClip();
			currentBack = back;
			
			string path = dradevan.Tools.ConstTools.GetPrefabPath(back.ToString(), Enum_PrefabType.Sound);
				
			AudioClip clip = Resources.Load(path) as AudioClip;
			yield return clip;
			if(clip != null){
				audioBack.clip = clip;
				audioBack.Play();
			}
		}
	}
	
	public void ClearBackClip(){
		currentBack = Enum_SoundBack.None;
		if(audioBack != null){
			if(audioBack.isPlaying == true)	audioBack.Stop();
			Resources.UnloadAsset(audioBack.clip);
		}
	}
	#endregion
	
	#region 音效
	private static bool isSoundEffectOn = true;
	public static bool soundEffect{
		get{ return isSoundEffectOn;}
		set{
			isSoundEffectOn = value;
			PlayerPrefs.SetInt(strKeySoundEffect, (isSoundEffectOn == true) ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
	public delegate void SoundEffectOver();	//播放结束后的委托
	/// <summary>
	/// Only this overload passes a delay; ListForAudioStop then waits that long and calls Play,
	/// while the zero-delay paths never call Play themselves.
	/// </summary>
	public static AudioSource PlayerSoundEffect(Enum_SoundEffect effect, float delay){
		if(soundEffect != true)					return null;
		
		Transform trans = ObjectManager.LoadPrefab(ins.strPoolName , effect.ToString());
		
		if(trans != null){
			AudioSource src = trans.GetComponent<AudioSource>();
			if(src != null){
				//Enum_SoundEffect.Game_EatXXX 的特殊处理
				CheckSoundType(effect, src);
				
				ins.listSoundEffect.Add(src);
				ins.StartCoroutine(ins.ListForAudioStop(src, null, delay, ins.strPoolName));
			}
			return src;
		}
		return null;
	}
	public static AudioSource PlayerSoundEffect(Enum_SoundEffect effect){
		if(soundEffect != true)					return null;
		
		Transform trans = ObjectManager.LoadPrefab(ins.strPoolName , effect.ToString());
		
		if(trans != null){
			AudioSource src = trans.GetComponent<AudioSource>();
			if(src != null){
				//Enum_SoundEffect.Game_EatXXX 的特殊处理
				CheckSoundType(effect, src);
				
				ins.listSoundEffect.Add(src);
				ins.StartCoroutine(ins.ListForAudioStop(src, null, 0f, ins.strPoolName));
			}
			return src;
		}
		return null;
	}
	
	public static AudioSource PlayerSoundEffect(string poolName,Enum_SoundEffect effect){
		if(soundEffect != true)					return null;
		
		Transform trans = ObjectManager.LoadPrefab(poolName , effect.ToString());
		
		if(trans != null){
			AudioSource src = trans.GetComponent<AudioSource>();
			if(src != null){
				//Enum_SoundEffect.Game_EatXXX 的特殊处理
				CheckSoundType(effect, src);
				
				ins.listSoundEffect.Add(src);
				ins.StartCoroutine(ins.ListForAudioStop(src, null, 0f, poolName));
			}
			return src;
		}
		return null;
	}
	
	public static AudioSource PlayerSoundEffect(Enum_SoundEffect effect, SoundEffectOver deleEvent){
		if(soundEffect != true)					return null;
		
		Transform trans = ObjectManager.LoadPrefab(ins.strPoolName , effect.ToString());
		
		if(trans != null){
			AudioSource src = trans.GetComponent<AudioSource>();
			if(src != null){
				//Enum_SoundEffect.Game_EatXXX 的特殊处理
				CheckSoundType(effect, src);
				
				ins.listSoundEffect.Add(src);
				ins.StartCoroutine(ins.ListForAudioStop(src, deleEvent, 0f, ins.strPoolName));
			}
			return src;
		}
		return null;
	}
	
	/// <summary>
	/// Keeps the source alive while it plays, and for as long as the global pause flag is set, so
	/// paused effects are not recycled. It then drops the source from the list, returns it to
	/// poolName's pool and runs the callback. The callback still fires if the source was already
	/// gone.
	/// </summary>
	IEnumerator ListForAudioStop(AudioSource src, SoundEffectOver deleEvent, float delay, string poolName){
		if(delay != 0f){
			yield return new WaitForSeconds(delay);
			src.Play();
		}
		else	yield return null;
		
		while( ((src != null) && (src.isPlaying == true)) || (GodBLL.isPauseGlobal == true) ){
			yield return null;
		}

		ins.listSoundEffect.Remove(src);
		if(src != null)	ObjectManager.Destroy(poolName, src.transform, transform);
		
		if(deleEvent != null) deleEvent();
	}
	#endregion
	
	#region 背景音乐、音效的所有暂停恢复
	/// <summary>
	/// One halving undone by one doubling restores the level, e.g. 0.3 to 0.15 and back; unbalanced
	/// calls leave it changed.
	/// </summary>
	public static void SubSoundBackVolume(){
		if(ins.audioBack != null)	ins.audioBack.volume /= 2.0f;
	}
	public static void AddSoundBackVolume(){
		if(ins.audioBack != null)	ins.audioBack.volume *= 2.0f;
	}
	
	public static void PauseSoundBack(){
		if(ins.audioBack != null)	ins.audioBack.Pause();
	}
	public static void ResumeSoundBack(){
		if(ins.audioBack != null)	ins.audioBack.Play();
	}
	
	public static void PauseSoundEffect(){
		for(int i = 0, length = ins.listSoundEffect.Count; i < length; i++){
			ins.listSoundEffect[i].Pause();
		}
	}
	public static void ResumeSoundEffect(){
		for(int i = 0, length = ins.listSoundEffect.Count; i < length; i++){
			ins.listSoundEffect[i].Play();
		}
	}
	#endregion
	
	#region 音效状态管理		//Enum_SoundEffect.Game_EatXXX
	/// <summary>
	/// Each coin or energy effect plays at the current pitch and then raises it by the delta; the
	/// pitch returns to 1.0 when a timer of the matching LastTime seconds expires. For example,
	/// three coins in quick succession play at 1.0, 1.1 and 1.2.
	/// </summary>
	public float fEnergySoundLastTime = 1f;
	int iEnergyCounterKey = -1;
	float fEnergyPitch = 1.0f;
	public float fEnergyPitchDelta = 0.1f;
	
	public float fCoinSoundLastTime = 1f;
	int iCoinCounterKey = -1;
	float fCoinPitch = 1.0f;
	public float fCoinPitchDelta = 0.1f;

	void StartEnergyCounter(){
		// A key of -1 means no timer is held, so a new one is added; otherwise the existing key is
		// reused through SetTimeData rather than adding a second timer.
		if(iEnergyCounterKey == -1)	iEnergyCounterKey = TimeCounter.AddTimeData(fEnergySoundLastTime, CounterTimeOut_Energy);
		else {			
			TimeCounter.SetTimeData(iEnergyCounterKey, fEnergySoundLastTime, CounterTimeOut_Energy);
		}
	}
	void StartCoinCounter(){
		if(iCoinCounterKey == -1)	iCoinCounterKey = TimeCounter.AddTimeData(fCoinSoundLastTime, CounterTimeOut_Coin);
		else {			
			TimeCounter.SetTimeData(iCoinCounterKey, fCoinSoundLastTime, CounterTimeOut_Coin);
		}
	}
	
	static void CheckSoundType(Enum_SoundEffect type, AudioSource source){
		if(ins == null)		return;
		
		switch(type){
		case Enum_SoundEffect.Game_EatEnergy:
			source.pitch = ins.fEnergyPitch;
			ins.fEnergyPitch += ins.fEnergyPitchDelta;
			ins.StartEnergyCounter();
			break;
		case Enum_SoundEffect.Game_EatCoin:
			source.pitch = ins.fCoinPitch;
			ins.fCoinPitch += ins.fCoinPitchDelta;
			ins.StartCoinCounter();
			break;
		}
	}

	/// <summary>
	/// Clearing the key makes the next eat sound add a fresh timer.
	/// </summary>
	void CounterTimeOut_Energy(List<object> list){
		iEnergyCounterKey = -1;
		fEnergyPitch = 1.0f;
	}
	void CounterTimeOut_Coin(List<object> list){
		iCoinCounterKey = -1;
		fCoinPitch = 1.0f;
	}
	#endregion
}
