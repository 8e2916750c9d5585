/*
 * Attaches a child object to this GameObject when it starts or is spawned. The child comes either
 * from a prefab instance or from a named ObjectManager pool, optionally after a delay run by
 * TimeCounter. isLoad marks that a load was scheduled for the current lifetime. OnDespawned clears
 * it and releases the child the same way it was created. Load skips sound objects whose
 * SoundManager switch is off and, with isLoadOnce, stops after the first counted load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("SYLALIA/AutoLoadObject")]
public class AutoLoadObject : MonoBehaviour
{
    public enum Enum_LoadType
    {
        None = 0,//空
        LoadFromPool,//从内存加载
        LoadByPrefab,//按模型加载
        LoadFromPath,//按路径从.net的资源加载
    }

    public enum Enum_ObjectType
    {
        Base = 0,//基本类型
        SoundBack,//背景音
        SoundEffect,//音效类型
    }

    public Enum_LoadType enumLoadType;//加载类型
    public Enum_ObjectType enumObjectType;//物体属性
    /// <summary>
    /// Its ToString() is the pool name passed to ObjectManager for both loading and releasing, so
    /// enum value names have to match pool names.
    /// </summary>
    public Enum_PoolName enumPoolName = Enum_PoolName.Effect;
    public Enum_PrefabType enumPrefabPath = Enum_PrefabType.Sound;
    public bool isRunOnStart = true;

    public string prefabName;//要加载的模型名
    public GameObject objPrefab;//要加载的物体
    public float fDelayTime = 0.0f;//延迟多少秒加载
    public bool isLoadOnce = false;//是否只加载一次

    /// <summary>
    /// Counts Load calls that got past the sound gate; only read when isLoadOnce is set, and never
    /// reset, so it survives despawn and respawn.
    /// </summary>
    private int iLoadTime = 0;
    private Transform transLoadObject;//加载物体的指针
    private bool isLoad = false;//是否加载了

    void Start()
    {
        // Start and OnSpawned share this guard, so an object receiving both callbacks schedules
        // one load per lifetime until OnDespawned clears isLoad.
        if(isRunOnStart == true && isLoad == false)
        {
            isLoad = true;
            // Delays at or below 0.00001 seconds count as zero and load at once instead of
            // registering a timer.
            if(fDelayTime <= 0.00001f)
            {
                Load();
            }
            else
            {
                TimeCounter.AddTimeData(fDelayTime, new TimeData.TimeOut(this.TimeOut), null, true);
            }
        }
    }
    void OnSpawned()
    {
        if (isRunOnStart == true && isLoad == false)
        {
            isLoad = true;
            if (fDelayTime <= 0.00001f)
            {
                Load();
            }
            else
            {
                TimeCounter.AddTimeData(fDelayTime, new TimeData.TimeOut(this.TimeOut), null, true);
            }
        }
    }

    void OnDespawned()
    {
        if(transLoadObject != null)
        {
            switch (enumLoadType)
            {
                case Enum_LoadType.LoadByPrefab:
                    DestroyImmediate(this.transLoadObject.gameObject);
                    break;
                case Enum_LoadType.LoadFromPool:
                    ObjectManager.Destroy(enumPoolName.ToString(), this.transLoadObject);
                    break;
                case Enum_LoadType.LoadFromPath:
                    ObjectManager.Destroy(enumPoolName.ToString(), this.transLoadObject);
                    break;
            }

            transLoadObject = null;
        }
        // Cleared even when nothing was loaded, so the next spawn can load again and a timer still
        // pending from this lifetime is ignored if it fires while despawned.
        isLoad = false;
    }

    void TimeOut(List<object> list)
    {
        // A delayed callback that arrives after OnDespawned finds isLoad false and does nothing.
        if (isLoad == false)
        {
            return;
        }
        this.Load();
    }

    public void Load()
    {
        if(isLoadOnce == true && iLoadTime >= 1)
        {
            return;
        }

        // A muted sound object returns here before iLoadTime is incremented, so with isLoadOnce it
        // can still load later once sound is on.
        switch (enumObjectType)
        {
            case Enum_ObjectType.SoundBack:
                {
                    if (SoundManager.soundOn == false)
                    {
                        return;
                    }
                }
                break;
            case Enum_ObjectType.SoundEffect:
                {
                    if (SoundManager.soundEffect == false)
                    {
                        return;
                    }
                }
                break;
        }

        switch (enumLoadType)
        {
            case Enum_LoadType.LoadByPrefab:
                {
                    if (this.objPrefab != null)
                    {
                        GameObject localObj = Instantiate(this.objPrefab) as GameObject;
                        // Parented under this object with its local transform reset, so the child
                        // sits at this object's origin with unit scale.
                        localObj.transform.parent = this.transform;
                        localObj.transform.localPosition = Vector3.zero;
                        localObj.transform.localRotation = Quaternion.identity;
                        localObj.transform.localScale = Vector3.one;
                        this.transLoadObject = localObj.transform;
                    }                    
                }
                break;
            case Enum_LoadType.LoadFromPath:
                {
                    throw new NotImplementedException("功能未实现.");
                }
            case Enum_LoadType.LoadFromPool:
                {
                    if (string.IsNullOrEmpty(prefabName) == false)
                    {
                        Transform trans = ObjectManager.LoadPrefab(enumPoolName.ToString(), prefabName, this.transform);
                        trans.localPosition = Vector3.zero;
                        trans.localRotation = Quaternion.identity;
                        trans.localScale = Vector3.one;
                        this.transLoadObject = trans;
                    }
                }
                break;
        }

        // Counted even when objPrefab is null or prefabName is empty and nothing was created.
        iLoadTime++;
    }
}
