/*
 * Holds one stage's global settings for the map editor and moves them between the Unity inspector,
 * an XML element and a binary stream. Update turns the enum fields into Chinese labels every frame
 * for display. Serialize writes the settings as attributes and child elements on a given root, and
 * Deserialize reads them back by attribute name. SerializeStream writes a positional binary form
 * and adds the boss fields from ME_BossInfo when the joint model is Random. The random road names
 * come either from listRandomFile or from SE_AddDiWuManager.listFiles, depending on
 * isRandomAllData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Linq;
using System.Text;
using dradevan.Road;

public class SE_StageData : MonoBehaviour
{
    //天空
    public Enum_Sky sky = Enum_Sky.CityCloudy;
    public string strSkyType = string.Empty;
    /// <summary>
    /// Indexed by (int)sky in Update, so the entries must follow the underlying values of Enum_Sky;
    /// a value of 3 or more would throw there.
    /// </summary>
    string[] arrSkyType = { "城市阴天", "乡村阴天", "城市晴天" };

    //加载方式
    public Enum_RenderSetting renderSetting = Enum_RenderSetting.CityCloudy;
    public string strRenderType = string.Empty;
    /// <summary>
    /// Looked up by (int)renderSetting, so the seven entries must line up with the
    /// Enum_RenderSetting values.
    /// </summary>
    string[] arrRenderType = { "选择主角", "城市阴天", "乡村阴天", "幻境", "选择关卡", "城市晴天", "NSNS晴天" };

    //地五拼接方式
    public Enum_StageJointModel stageJointModel = Enum_StageJointModel.Fixed;
    public string strStageJointModel = string.Empty;
    string[] arrStageJointModel = { "固定模式", "随机模式" };

    //胜利模式
    public Enum_WinType winType = Enum_WinType.Base;
    public string strWinType = string.Empty;
    string[] arrWinType = { "触发器", "跑动距离", "杀死指定敌人", "获得物品", "杀敌总数" };

    public string strParam1Info = string.Empty;
    /// <summary>
    /// Kept as text and written unchanged to both XML and binary; nothing here checks that it is
    /// numeric.
    /// </summary>
    public string strParam1 = "0"; //胜利条件参数1
    public string strParam2Info = string.Empty;
    public string strParam2 = "0"; //胜利条件参数2
    /// <summary>
    /// One row per win type, indexed by (int)winType. Column 0 labels Param1 and column 1 labels
    /// Param2, so winType value 2 shows enemy ID and enemy count.
    /// </summary>
    string[,] arrParamInfos = { { "关卡距离", "无" }, { "距离", "无" }, { "敌人ID", "敌人数量" }, { "道具ID", "道具数量" }, { "敌人数量", "无" } };

    //随机最小最大连考条数
    public int iMinConnectStraight = 2;
    /// <summary>
    /// SerializeStream casts both bounds to sbyte, so only values from -128 to 127 survive in the
    /// binary form.
    /// </summary>
    public int iMaxConnectStraight = 3;

    //背景音乐
    public Enum_SoundBack backMusic = Enum_SoundBack.None;
    public string strBackMusic = string.Empty;
    /// <summary>
    /// Looked up by (int)backMusic only when backMusic is not None.
    /// </summary>
    string[] arrBackMusic = { "主菜单", "城市模式", "乡村模式", "无尽模式"};

    //出场角色
    public dradevan.Road.Enum_StartRoadType enumStartRoadType = dradevan.Road.Enum_StartRoadType.None;

    //随机数据文件引用
    public List<GameObject> listRandomFile = new List<GameObject>();

    //是否是随机整段数据
    public bool isRandomAllData = false;  

    //关卡模式
    public Enum_StageMode enumStageMode;
    /// <summary>
    /// Caps how many QTE distances are written: the count is the smaller of this and
    /// listQTEDistance.Count.
    /// </summary>
    public int iQTETime;
    public List<int> listQTEDistance = new List<int>();

    void Start()
    {
    }

    /// <summary>
    /// Refreshes the read-only label strings from the current enum values, so each label follows an
    /// edit on the next frame.
    /// </summary>
    void Update()
    {
        strSkyType = arrSkyType[(int)sky];
        strRenderType = arrRenderType[(int)renderSetting];
        strStageJointModel = arrStageJointModel[(int)stageJointModel];
        strWinType = arrWinType[(int)winType];

        strParam1Info = arrParamInfos[(int)winType, 0];
        strParam2Info = arrParamInfos[(int)winType, 1];

        // None takes the fixed label "无" instead of an array lookup.
        if (backMusic == Enum_SoundBack.None)
        {
            strBackMusic = "无";
        }
        else
        {
            strBackMusic = arrBackMusic[(int)backMusic];
        }
    }

    /// <summary>
    /// Adds attributes to root and appends two child elements. Deserialize finds the values by
    /// name, so attribute order does not matter here.
    /// </summary>
    public void Serialize(XmlDocument doc, XmlElement root)
    {
        XmlAttribute atr;

        atr = doc.CreateAttribute("sky");
        atr.Value = sky.ToString();
        root.Attributes.Append(atr);

        atr = doc.CreateAttribute("stageMode");
        atr.Value = enumStageMode.ToString();
        root.Attributes.Append(atr);

        // The QTE attributes are written only in 答题模式, which matches the one branch in Deserialize
        // that reads them.
        if (enumStageMode == Enum_StageMode.答题模式)
        {
            atr = doc.CreateAttribute("qteTime");
            atr.Value = this.iQTETime.ToString();
            root.Attributes.Append(atr);

            StringBuilder tempSb = new StringBuilder();
            // With iQTETime 3 and distances [10,20,30,40] this yields "10|20|30". With only
            // [10,20] it yields "10|20".
            int iCount = Mathf.Min(this.iQTETime, this.listQTEDistance.Count);
            for (int i = 0; i < iCount; i++)
            {
                tempSb.Append(this.listQTEDistance[i]);
                // Puts the separator only between items, so no pipe is left at the end.
                if (i + 1 < iCount)
                {
                    tempSb.Append('|');
                }
            }

            atr = doc.CreateAttribute("QTEDistance");
            atr.Value = tempSb.ToString();
            root.Attributes.Append(atr);
        }


        atr = doc.CreateAttribute("renderSetting");
        atr.Value = renderSetting.ToString();
        root.Attributes.Append(atr);

        atr = doc.CreateAttribute("backMusic");
        atr.Value = backMusic.ToString();
        root.Attributes.Append(atr);

        atr = doc.CreateAttribute("winType");
        atr.Value = winType.ToString();
        root.Attributes.Append(atr);

        atr = doc.CreateAttribute("startRoadName");
        // Stores the enum's integer value rather than its name, and Deserialize reads it with
        // int.Parse.
        atr.Value = ((int)enumStartRoadType).ToString();
        root.Attributes.Append(atr);

        atr = doc.CreateAttribute("stageJointModel");
        atr.Value = stageJointModel.ToString();
        root.Attributes.Append(atr);
        //胜利条件参数存储
        atr = doc.CreateAttribute("Param1");
        atr.Value = strParam1;
        root.Attributes.Append(atr);

        atr = doc.CreateAttribute("Param2");
        atr.Value = strParam2;
        root.Attributes.Append(atr);

        atr = doc.CreateAttribute("RandomAllData");
        atr.Value = isRandomAllData.ToString();
        root.Attributes.Append(atr);

        //储存 随机整段随机数据内存储的地五预设的名字
        if (isRandomAllData == true)//如果地五随机使用 随机整段数据 选项。
        {
            // Replace strips every ".xml" in the name, so "Random_A.xml" becomes "Random_A".
            XmlElement RandomAllDataRoot = doc.CreateElement("RandomAllDataRoot");
            XmlElement eData = null;

            for (int i = 0; i < SE_AddDiWuManager.listFiles.Count; i++)
            {
                if (SE_AddDiWuManager.listFiles[i].Name.IndexOf("Random_") == 0)
                {
                    dradevan.Tools.Debug.Log(i + " " + SE_AddDiWuManager.listFiles[i].Name);
                    eData = doc.CreateElement("Data");
                    atr = doc.CreateAttribute("Name");
                    atr.Value = SE_AddDiWuManager.listFiles[i].Name.Replace(".xml", "");
                    eData.Attributes.Append(atr);
                    RandomAllDataRoot.AppendChild(eData);
                }
            }
            root.AppendChild(RandomAllDataRoot);
        }

        //随机最小最大连考条数
        atr = doc.CreateAttribute("MinConnectStraight");
        atr.Value = iMinConnectStraight.ToString();
        root.Attributes.Append(atr);

        atr = doc.CreateAttribute("MaxConnectStraight");
        atr.Value = iMaxConnectStraight.ToString();
        root.Attributes.Append(atr);

        //随机数据文件名
        XmlElement eRandomNameRoot = doc.CreateElement("RandomDataRoot");
        // The Hashtable acts as a seen-set, so a repeated prefab name is written once, at its
        // first position.
        Hashtable hRandomDateList = new Hashtable();
        for (int i = 0; i < listRandomFile.Count; i++)
        {
            if (hRandomDateList.ContainsKey(listRandomFile[i].name))
            {
                continue;
            }

            XmlElement eData = doc.CreateElement("Data");
            atr = doc.CreateAttribute("Name");
            atr.Value = listRandomFile[i].name;
            eData.Attributes.Append(atr);
            eRandomNameRoot.AppendChild(eData);

            hRandomDateList.Add(listRandomFile[i].name, string.Empty);
        }

        // Appended even when listRandomFile is empty, so Deserialize then finds an element with no
        // Data children.
        root.AppendChild(eRandomNameRoot);
    }

    /// <summary>
    /// Fields carry no names, so any reader must consume them in exactly this order and with these
    /// types. Strings get BinaryWriter's length prefix, and numbers are cut down to byte, sbyte or
    /// short.
    /// </summary>
    public void SerializeStream(BinaryWriter w, ME_BossInfo scriptBossInfo)
    {
        w.Write(sky.ToString());
        w.Write(renderSetting.ToString());
        w.Write(backMusic.ToString());
        w.Write((byte)enumStartRoadType);

        w.Write((sbyte)enumStageMode);
        if(enumStageMode == Enum_StageMode.答题模式)
        {
            // Writes the count as sbyte and each distance as a short, so counts above 127 and
            // distances outside the 16-bit range wrap.
            int iCount = Mathf.Min(this.iQTETime, this.listQTEDistance.Count);
            w.Write((sbyte)iCount);
            for (int i = 0; i < iCount; i++)
            {
                w.Write((short)((short)this.listQTEDistance[i]));
            }
        }

        w.Write(winType.ToString());
        w.Write(stageJointModel.ToString());

        //胜利条件参数存储
        w.Write(strParam1);
        w.Write(strParam2);

        // scriptBossInfo is read only in this branch, so the Fixed model writes no boss fields at
        // all.
        if (stageJointModel == Enum_StageJointModel.Random)
        {
            w.Write((sbyte)scriptBossInfo.iNextRoadLength);

            w.Write(scriptBossInfo.strJiangLiRoadName);

            w.Write((sbyte)scriptBossInfo.iPlayerSpeed);

            w.Write((sbyte)scriptBossInfo.bMinLevel);
            w.Write((sbyte)scriptBossInfo.bMaxLevel);
            w.Write(scriptBossInfo.strNextBossRoadName);

            w.Write(isRandomAllData);

            w.Write((sbyte)iMinConnectStraight);
            w.Write((sbyte)iMaxConnectStraight);

            if (isRandomAllData == true)
            {
                List<string> listRandomRoadName = new List<string>();
                for (int i = 0; i < SE_AddDiWuManager.listFiles.Count; i++)
                {
                    if (SE_AddDiWuManager.listFiles[i].Name.IndexOf("Random_") == 0)
                    {
                        dradevan.Tools.Debug.Log(i + " " + SE_AddDiWuManager.listFiles[i].Name);
                        listRandomRoadName.Add(SE_AddDiWuManager.listFiles[i].Name.Replace(".xml", ""));
                    }
                }

                // Writes the name count as a short, followed by each name.
                w.Write((short)listRandomRoadName.Count);
                for (int i = 0; i < listRandomRoadName.Count; i++)
                {
                    w.Write(listRandomRoadName[i]);
                }
            }
            else
            {
                // Removes duplicate names as Serialize does, but writes them by enumerating
                // Hashtable.Keys, whose order need not match listRandomFile.
                Hashtable hRandomDateList = new Hashtable();
                for (int i = 0; i < listRandomFile.Count; i++)
                {
                    if (hRandomDateList.ContainsKey(listRandomFile[i].name))
                    {
                        continue;
                    }

                    hRandomDateList.Add(listRandomFile[i].name, string.Empty);
                }

                w.Write((short)hRandomDateList.Count);
                foreach (string key in hRandomDateList.Keys)
                {
                    w.Write(key);
                }
            }
        }
    }

    /// <summary>
    /// Without a sky attribute it returns at once and leaves every field as it was.
    /// </summary>
    public void Deserialize(XmlElement root)
    {
        if (root.HasAttribute("sky") == false)
        {
            return;
        }

        string strValue = root.GetAttribute("sky");
        try
        {
            // A sky value that fails to parse is ignored and the previous sky is kept. The other
            // Enum.Parse calls below have no catch, so a bad value in them throws.
            sky = (Enum_Sky)Enum.Parse(typeof(Enum_Sky), strValue);
        }
        catch
        {
        }

        if (root.HasAttribute("stageMode") == true)
        {
            strValue = root.GetAttribute("stageMode");
            this.enumStageMode = (Enum_StageMode)Enum.Parse(typeof(Enum_StageMode), strValue);
        }

        // Checks the current enumStageMode, which keeps its earlier value when the stageMode
        // attribute is absent.
        if (enumStageMode == Enum_StageMode.答题模式)
        {
            strValue = root.GetAttribute("qteTime");
            this.iQTETime = int.Parse(strValue);

            strValue = root.GetAttribute("QTEDistance");
            // RemoveEmptyEntries turns an empty or "a||b" string into only the real numbers.
            string[] tempSplit = strValue.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            // Cleared first so that reloading does not add to distances from a previous load.
            this.listQTEDistance.Clear();
            for (int i = 0; i < tempSplit.Length; i++)
            {
                this.listQTEDistance.Add(int.Parse(tempSplit[i]));
            }
        }

        if (root.HasAttribute("renderSetting") == true)
        {
            strValue = root.GetAttribute("renderSetting");
            renderSetting = (Enum_RenderSetting)Enum.Parse(typeof(Enum_RenderSetting), strValue);
        }

        if (root.HasAttribute("backMusic") == true)
        {
            strValue = root.GetAttribute("backMusic");
            this.backMusic = (Enum_SoundBack)Enum.Parse(typeof(Enum_SoundBack), strValue);
        }
        else
        {
            // A missing backMusic resets the field to None, while a missing renderSetting keeps
            // the earlier value.
            this.backMusic = Enum_SoundBack.None;
        }

        // winType and stageJointModel are read without a HasAttribute check, unlike their
        // neighbours.
        strValue = root.GetAttribute("winType");
        this.winType = (Enum_WinType)Enum.Parse(typeof(Enum_WinType), strValue);

        if (root.HasAttribute("startRoadName") == true)
        {
            strValue = root.GetAttribute("startRoadName");
            int tempType = int.Parse(strValue);
            enumStartRoadType = (Enum_StartRoadType)(tempType);
        }
        else
        {
            enumStartRoadType = Enum_StartRoadType.None;
        }

        strValue = root.GetAttribute("stageJointModel");
        this.stageJointModel = (Enum_StageJointModel)Enum.Parse(typeof(Enum_StageJointModel), strValue);

        //胜利条件参数存储
        if (root.HasAttribute("Param2") == true)
        {
            strParam2 = root.GetAttribute("Param2");
        }

        if (root.HasAttribute("Param1") == true)
        {
            strParam1 = root.GetAttribute("Param1");
        }

        if (root.HasAttribute("RandomAllData") == true)
        {
            isRandomAllData = bool.Parse(root.GetAttribute("RandomAllData"));
        }

        if (root.HasAttribute("MinConnectStraight"))
        {
            this.iMinConnectStraight = int.Parse(root.GetAttribute("MinConnectStraight"));
        }

        if (root.HasAttribute("MaxConnectStraight"))
        {
            this.iMaxConnectStraight = int.Parse(root.GetAttribute("MaxConnectStraight"));
        }

        // Only RandomDataRoot is read back. The RandomAllDataRoot names written by Serialize are
        // not loaded here.
        listRandomFile.Clear();
        XmlElement eRandomNameRoot = root.SelectSingleNode("RandomDataRoot") as XmlElement;
        if(eRandomNameRoot != null)
        {
            XmlNodeList nodes = eRandomNameRoot.SelectNodes("Data");
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlElement eData = nodes[i] as XmlElement;
                string strPath = eData.GetAttribute("Name");

                // Each name is resolved to a prefab under the fixed Random folder, and the "as"
                // cast gives null when nothing loads. That null is still added, so the list keeps
                // one entry per Data node.
                GameObject objRandomFile = Resources.LoadAssetAtPath("Assets/MapEditor/Prefab/Random/" + strPath + ".prefab", typeof(GameObject)) as GameObject;
                listRandomFile.Add(objRandomFile);
            }
        }
    }

}
