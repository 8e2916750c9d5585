/*
 * Drives the camera fly-through that opens a run and the countdown that follows it. LoadCameraPath
 * spawns a path prefab from the pool, points its animator at the player and gives it the main
 * camera to move. When the path ends or Skip is pressed, OnCameraPathOver starts the game and
 * hands the prefab back to the pool. OnPlaySound321 shows the countdown, plays its sound and
 * registers a TimeCounter entry that makes the hero run after fStartRunDelay seconds.
 * OnApplicationPause freezes and resumes that sound and that timer together through the shared
 * source and iCounterIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class CameraPathBLL : MonoBehaviour
{
    //  动画路径；
    public CameraPath scriptCameraPath;
    //  动画路径管理器
    public CameraPathAnimator scriptCameraAnimator;
    AudioSource source;

    /// <summary>
    /// Seconds from the start of the countdown until CallWhenSoundEffectFinish makes the hero run.
    /// </summary>
    public float fStartRunDelay = 3.2f;
    /// <summary>
    /// Audio position saved on pause, so playback can continue from the same point on resume.
    /// </summary>
    float fTime = 0;
    bool isPause = false;
    /// <summary>
    /// Handle returned by TimeCounter.AddTimeData, used to pause and resume exactly this countdown
    /// entry.
    /// </summary>
    int iCounterIndex = 0;

    GameObject obj321Go;

	// Use this for initialization
    void Start()
    {
        
    }

    public void OnCameraPathOver()
    {
        if (GameMainBLL.ins != null)
        {
            GameMainBLL.ins.GameRun(true);
        }
        //关闭动画
        scriptCameraAnimator.Stop();
        scriptCameraAnimator.enabled = false;

        // The animator is stopped and disabled first, so it no longer moves the camera once this
        // object goes back under the CameraPath pool name.
        ObjectManager.Destroy(Enum_PoolName.CameraPath.ToString(), transform);
    }

    public void Skip()
    {
        OnCameraPathOver();

        if (source != null)
        {
            source.Pause();
        }
        // Runs the countdown's completion early, so the hero runs and the sky script is enabled
        // without waiting for the timer.
        CallWhenSoundEffectFinish(null);
        OnHeroStartRun();

        // The countdown object only exists once OnPlaySound321 has run, and it is only removed
        // while it is still active.
        if (obj321Go != null && obj321Go.activeSelf)
        {
            ObjectManager.Destroy(Enum_PoolName.Game.ToString(), obj321Go.transform);
        }
    }

    

    public void OnShowHeroAction()
    {
        if (PlayerManager.ins != null)
        {
            PlayerManager.ins.AnimatorSGShow();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        isPause = pauseStatus;
        dradevan.Tools.Debug.LogError("isPause " + isPause);
        if (source != null)
        {
            if (isPause)
            {
                fTime = source.time;
                source.Pause();
                TimeCounter.PauseTimeData(iCounterIndex);
            }
            else
            {
                source.Play();
                // The saved position is applied after Play restarts the clip, so the sound
                // continues from fTime and not from the clip start.
                source.time = fTime;
                TimeCounter.ResumeTimeData(iCounterIndex);
            }
        }
    }

    public void OnPlaySound321()
    {
        Transform trans = ObjectManager.LoadPrefab(Enum_PoolName.Game.ToString(), "StartTime321");
        obj321Go = trans.gameObject;
        trans.localPosition = new Vector3(1234, 4321, 0);
        source = SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_StartCountDown);
        iCounterIndex = TimeCounter.AddTimeData(fStartRunDelay, this.CallWhenSoundEffectFinish, null, true);
    }

    void CallWhenSoundEffectFinish(List<object> list)
    {
        if (PlayerManager.ins != null)
        {
            PlayerManager.ins.Start_RoleRun();
        }
        if (GameMainBLL.ins != null)
        {
            GameMainBLL.ins.EnableSkyScript(true);
        }
    }

    //按Skip时调用
    public void OnHeroStartRun()
    {
        if (PlayerManager.ins != null)
        {
            PlayerManager.ins.Start_RoleRun();
        }
    }

    public static CameraPathBLL LoadCameraPath(string name, Transform parent, Vector3 position, Quaternion rotation, bool isPlay, ref CameraPathControlPoint startPoint)
    {
        Transform trans = ObjectManager.LoadPrefab(Enum_PoolName.CameraPath.ToString(), name, parent);
        CameraPathBLL scriptCameraPath = null;
        if (trans != null)
        {
            trans.position = position;
            trans.rotation = rotation;
            scriptCameraPath = trans.GetComponent<CameraPathBLL>();
            if (scriptCameraPath != null)
            {
                // While the main camera moves along the path it keeps facing the player, so
                // PlayerManager.ins must exist here.
                scriptCameraPath.scriptCameraAnimator.orientationTarget = PlayerManager.ins.transform;
                scriptCameraPath.scriptCameraAnimator.animationObject = Camera.main.transform;
                if (isPlay)
                {
                    scriptCameraPath.scriptCameraAnimator.Play();
                }
                CameraPath cp = scriptCameraPath.scriptCameraPath;
                // startPoint is only assigned when the path has at least one point; otherwise the
                // caller's value is left as it was passed in.
                if (cp != null && cp.numberOfPoints > 0)
                {
                    startPoint = cp[0];
                }
            }
        }
        return scriptCameraPath;
    }
}
