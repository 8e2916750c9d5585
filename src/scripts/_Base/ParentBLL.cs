/*
 * Base stage controller: it holds the road, item and player managers, camera and light, and builds
 * a stage from a versioned .btb binary file. LoadStage resolves the file under the StreamStage
 * folder that Start sets, so Start must run first; DataReader.Load then calls LoadStageFromStream
 * with the reader and the view model. That method reads header fields in file order, gated by the
 * version string, and hands the road section to roadManager. It then reads item groups for fixed
 * stages, applies lighting and win parameters, and starts timed checks that OnDestroy cancels.
 * Endless runs also get a skybox.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using dradevan.Data;
using dradevan.Item;
using dradevan.Road;
using dradevan.Tools;

public class ParentBLL : MonoBehaviour
{
	public Light directionLight;

	public RoadManager roadManager = null;
	public ItemManager itemManager = null;
	[HideInInspector]
	public PlayerManager playerManager = null;
	public Camera mainCamera = null;

	[HideInInspector]
	public Enum_StageJointModel jointModel = Enum_StageJointModel.Fixed;
	[HideInInspector]
	public Enum_Sky skyboxType = Enum_Sky.CityCloudy;
    [HideInInspector]
    public Enum_SoundBack soundBackType = Enum_SoundBack.None;
	[HideInInspector]
	public Enum_WinType winType = Enum_WinType.Base;
    [HideInInspector]
    public Enum_RenderSetting renderSetting = Enum_RenderSetting.CityCloudy;

	[HideInInspector]
	public Enum_StartRoadType startRoadType = Enum_StartRoadType.None;

	public GameObject objBaseViewParent = null;

	/// <summary>
	/// Stage length read from the file; files before version 1.04 get 1000.
	/// </summary>
	private int iStageDistance = 0; //关卡路程
    public int stageDistance
    {
        get { return iStageDistance; }
    }

	public ProgressBar scriptProgressBar = null;

    private string strStagePath = string.Empty;

    /// <summary>
    /// Win-condition parameters as read from the file. An empty string becomes "0" so that
    /// int.Parse in LoadStageFromStream succeeds.
    /// </summary>
    protected string strParam1 = "0";
    protected string strParam2 = "0";
    protected int iParam1 = 0;
    protected int iParam2 = 0;

    protected virtual void Start()
    {
        strStagePath = Path.Combine(Application.streamingAssetsPath, "StreamStage");
    }

	protected virtual void OnDestroy()
	{
		CancelInvoke();
	}

    /// <summary>
    /// Reads the row of ConstValue.arrRenderSetting for the given setting: columns 9-11 are 0-255
    /// colour channels and column 12 is intensity in hundredths. So 255, 128, 0, 150 gives colour
    /// (1, 0.50, 0) and intensity 1.5. Without a light it does nothing.
    /// </summary>
    protected void SetDirectionLight(Enum_RenderSetting type)
    {
        if (directionLight == null)
        {
            return;
        }

        int iTypeIndex = (int)type;
        float r = dradevan.Tools.ConstValue.arrRenderSetting[iTypeIndex, 9] / 255f;
        float g = dradevan.Tools.ConstValue.arrRenderSetting[iTypeIndex, 10] / 255f;
        float b = dradevan.Tools.ConstValue.arrRenderSetting[iTypeIndex, 11] / 255f;
        directionLight.color = new Color(r, g, b);

        float fIntensity = dradevan.Tools.ConstValue.arrRenderSetting[iTypeIndex, 12] / 100f;
        directionLight.intensity = fIntensity;
    }

    /// <summary>
    /// Loads a prefab from the Game pool and parents it under objBaseViewParent when set, otherwise
    /// under this object. It resets local position and scale and names the object after the prefab.
    /// Returns null when loading failed, with no further setup.
    /// </summary>
    protected Transform LoadManagerPrefab(string prefabName)
	{
        Transform trans_1 = ObjectManager.LoadPrefab(Enum_PoolName.Game.ToString(), prefabName, this.transform);
		if (trans_1 != null)
		{
			if (objBaseViewParent == null) {
				trans_1.parent = transform;
			}else{
				trans_1.parent = objBaseViewParent.transform;
			}

            trans_1.localPosition = Vector3.zero;
            trans_1.localScale = Vector3.one;
            trans_1.name = prefabName;
		}
		return trans_1;
	}

    public void ShowHideCamera(bool show)
    {
        // mainCamera has no null check and must be assigned; the light is optional.
        mainCamera.enabled = show;
        if (directionLight != null)
        {
            directionLight.enabled = show;
        }
    }


    public void LoadStage(string name, Enum_ViewModel model)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        // The extension is appended here, so callers pass the bare stage name. The view model
        // travels as element 0 of the parameter list, where LoadStageFromStream reads it.
        name += ".btb";
        string strTempA = Path.Combine(strStagePath, name);
        var varParams = new List<System.Object>();
        varParams.Add(model);
        DataReader.Load(strTempA, this, LoadStageFromStream, varParams);
    }

    void LoadStageFromStream(BinaryReader r, List<System.Object> listParam)
    {
        Enum_ViewModel model = (Enum_ViewModel)listParam[0];
        // Invariant culture keeps the decimal format independent of the device locale. Every later
        // read must follow the file's exact order and version gates, because each read advances
        // the stream.
        float fVersion = float.Parse(r.ReadString(), System.Globalization.CultureInfo.InvariantCulture);

        if (fVersion >= 1.04f)
        {
            iStageDistance = (int)r.ReadInt16();
        }
        else
        {
            iStageDistance = 1000;
        }

        //skybox
        string skyboxTypeString = r.ReadString();
        skyboxType = (Enum_Sky)System.Enum.Parse(typeof(Enum_Sky), skyboxTypeString);

        if (fVersion > 1.02f)
        {
            skyboxTypeString = r.ReadString();
            renderSetting = (Enum_RenderSetting)System.Enum.Parse(typeof(Enum_RenderSetting), skyboxTypeString);
        }
        // Skybox and render setting are fixed to these values whatever the file says. The reads
        // above must still happen so that later fields stay aligned.
        skyboxType = Enum_Sky.CitySunny;
        renderSetting = Enum_RenderSetting.NSNS_Sunny;
        
		if (fVersion >= 1.05f)
        {
            skyboxTypeString = r.ReadString();
            soundBackType = (Enum_SoundBack)System.Enum.Parse(typeof(Enum_SoundBack), skyboxTypeString);
            // The sound string is read only for stream position and then replaced by Back_City,
            // the same track older files get.
            soundBackType = Enum_SoundBack.Back_City;
            if (soundBackType != Enum_SoundBack.None)
            {
                SoundManager.PlaySoundBack(soundBackType);
            }
        }
        else
        {
            SoundManager.PlaySoundBack(Enum_SoundBack.Back_City);
        }



        if (fVersion >= 1.06f)
        {
            // From version 1.06, one byte holds the start road type; a non-None value builds a
            // camera path group.
            byte iTemp = r.ReadByte();
            startRoadType = (Enum_StartRoadType)iTemp;
            if (startRoadType != Enum_StartRoadType.None)
            {
                roadManager.scriptStraightManager.CreateCameraPathGroup(startRoadType);
            }
        }

        if (fVersion >= 1.1f)
        {
            var attrTemp = (Enum_StageMode)r.ReadSByte();
            ConstValue.SetStageMode(attrTemp);

            if (ConstValue.attrStageMode == Enum_StageMode.答题模式)
            {
                // In quiz mode, a signed-byte count is followed by that many Int16 distances,
                // appended to listQTEDistance and kept in ascending order.
                int iQTEGroupCount = r.ReadSByte();
                for (int i = 0; i < iQTEGroupCount; i++)
                {
                    listQTEDistance.Add((int)r.ReadInt16());
                    listQTEDistance.Sort();
                }

                GameMainBLL.ins.uiRootBLL.SetBiaoJi_QTE();
            }
        }
        else
        {
            ConstValue.SetStageMode(Enum_StageMode.普通关卡);
        }
        dradevan.Tools.Debug.LogError(fVersion + " >>>>>>>>>" + ConstValue.attrStageMode);

        string winTypeString = r.ReadString();
        winType = (Enum_WinType)System.Enum.Parse(typeof(Enum_WinType), winTypeString);

        string jointModelString = r.ReadString();
        jointModel = (Enum_StageJointModel)System.Enum.Parse(typeof(Enum_StageJointModel), jointModelString);

        strParam1 = r.ReadString();
        if (string.IsNullOrEmpty(strParam1))
        {
            strParam1 = "0";
        }
        strParam2 = r.ReadString();
        if (string.IsNullOrEmpty(strParam2))
        {
            strParam2 = "0";
        }

        // The road section comes next in the stream and must be parsed before the item groups,
        // which resolve against its straight list.
        roadManager.ParseFromStream(r, jointModel, fVersion);

        switch (jointModel)
        {
            case Enum_StageJointModel.Fixed:
                {
                    var straightList = roadManager.scriptStraightManager.GetStraightList();
                    // Fixed stages then store an Int16 group count followed by one serialized
                    // ItemGroup per group.
                    int groupCount = r.ReadInt16();
                    Transform preGroup = null;
                    string prefabName = "ItemGroup";
                    ItemGroup itemGroup = null;
                    for (int i = 0; i < groupCount; i++)
                    {
                        preGroup = ItemManager.GetItem(prefabName, itemManager.transform);
                        if (!preGroup)
                        {
                            continue;
                        }
                        itemGroup = preGroup.GetComponent<ItemGroup>();
                        if (itemGroup)
                        {
                            itemGroup.ParseStream(r, straightList);
                        }
                    }
                    // Road connections and the start group are set up only after all item groups
                    // are read.
                    roadManager.UpdateRoadConnect();
                    roadManager.InitStartDiWuGroup(model);
                }
                break;
            // Random stages read nothing more here.
            case Enum_StageJointModel.Random:
                break;
        }

        GodBLL.SetRenderSetting(renderSetting);
        SetDirectionLight(renderSetting);

        // Base, Distance and TotalKillEnemy use one parameter; EarnItem and KillEnemyNum use two.
        switch (winType)
        {
            case Enum_WinType.Base:
            case Enum_WinType.Distance:
                iParam1 = int.Parse(strParam1);
                break;
            case Enum_WinType.EarnItem:
                iParam1 = int.Parse(strParam1);
                iParam2 = int.Parse(strParam2);
                break;
            case Enum_WinType.KillEnemyNum:
                iParam1 = int.Parse(strParam1);
                iParam2 = int.Parse(strParam2);
                break;
            case Enum_WinType.TotalKillEnemy:
                iParam1 = int.Parse(strParam1);
                break;
        }
        // CheckWinCondition and UpdateStageProgress are invoked by name, so methods with those
        // names must exist on this component. Win checks run every 1 s after a 1 s delay. Progress
        // updates run every 0.5 s for Base stages, or for Distance stages that have a progress
        // bar.
        if (winType != Enum_WinType.Base)
        {
            InvokeRepeating("CheckWinCondition", 1f, 1f);
        }

        if (winType == Enum_WinType.Base || (winType == Enum_WinType.Distance && scriptProgressBar != null))
        {
            InvokeRepeating("UpdateStageProgress", 1f, 0.5f);
        }


        // Only endless runs load the skybox; otherwise EnableSkyScript does nothing.
        if (ConstValue.isEndless)
        {
            LoadSkybox();
        }

        GameMainBLL.ins.uiRootBLL.InitStart_UI();
    }

    private SkyboxManager sky = null;
    /// <summary>
    /// Loads the CitySunny skybox prefab from Resources and parents it like LoadManagerPrefab, but
    /// keeps the prefab's local position and rotation. It then gives the SkyboxManager the main
    /// camera. A missing prefab or component is skipped without a log.
    /// </summary>
    void LoadSkybox()
    {
        var path = ConstTools.GetPrefabPath("CitySunny", Enum_PrefabType.Skybox);
        GameObject res = Resources.Load(path) as GameObject;
        if (res)
        {
            GameObject skyObj = Instantiate(res) as GameObject;
            if (objBaseViewParent == null)
            {
                skyObj.transform.parent = transform;
            }
            else {
                skyObj.transform.parent = objBaseViewParent.transform;
            }
            skyObj.transform.localPosition = res.transform.localPosition;
            skyObj.transform.localRotation = res.transform.localRotation;
            skyObj.transform.localScale = Vector3.one;
            skyObj.name = "Skybox";
            sky = skyObj.GetComponent<SkyboxManager>();
            if (sky)
            {
                sky.mainCamera = mainCamera;
                sky.InitDeltaPosition();
            }
        }
    }

    public void EnableSkyScript(bool enabled)
    {
        if (sky != null)
        {
            sky.enabled = enabled;
        }
    }

    /// <summary>
    /// QTE trigger distances from the stage file, kept in ascending order.
    /// </summary>
    public List<int> listQTEDistance;
}
