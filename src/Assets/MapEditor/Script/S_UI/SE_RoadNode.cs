/*
 * Labels one entry in the editor's road list. Set stores the shape, environment and prefab name,
 * builds a display name from an environment word followed by a shape word, and writes that name
 * and the prefab name to whichever labels are assigned.
 */
using UnityEngine;
using dradevan.Road;

/// <summary>
/// 场景编辑器地块节点
/// </summary>
public class SE_RoadNode : MonoBehaviour
{
    public Enum_RoadShape shape;
    public Enum_RoadEnvironment roadEnvironment;
    public string strPrefabName = null;
    public UILabel labelName;
    public UILabel labelPrefabName;

    // Use this for initialization
    void Start()
    {

    }

    public void Set(Enum_RoadShape shape, Enum_RoadEnvironment e, string prefabName)
    {
        strPrefabName = prefabName;
        string strName = string.Empty;
        this.roadEnvironment = e;
        this.shape = shape;
        // Environments not listed here leave the name empty, so only the shape word is shown.
        switch (roadEnvironment)
        {
            case Enum_RoadEnvironment.City:
                strName = "城市";
                break;
            case Enum_RoadEnvironment.Forest:
                strName = "树林";
                break;
            case Enum_RoadEnvironment.HuanJing:
                strName = "幻境";
                break;
            case Enum_RoadEnvironment.Village:
                strName = "乡村";
                break;
            case Enum_RoadEnvironment.GuoDu:
                strName = "过度";
                break;
            case Enum_RoadEnvironment.Water:
                strName = "水路";
                break;
        }

        switch (shape)
        {
            // The basic shapes add a leading space; the transition shapes below are added without
            // one.
            case Enum_RoadShape.Straight:
                strName += " 直路";
                break;
            case Enum_RoadShape.Left:
                strName += " 左转";
                break;
            case Enum_RoadShape.Right:
                strName += " 右转";
                break;
            case Enum_RoadShape.TShape:
                strName += " T型路";
                break;
            case Enum_RoadShape.City2Village01:
            case Enum_RoadShape.City2Village02:
            case Enum_RoadShape.City2Village03:
            case Enum_RoadShape.City2Village04:
                strName += "城市-乡村";
                // Adds the numeric suffix from the enum name: City2Village03 gives "城市-乡村03" after
                // the environment word.
                strName += shape.ToString().Replace("City2Village", string.Empty);
                break;
            case Enum_RoadShape.Village2City01:
            case Enum_RoadShape.Village2City02:
            case Enum_RoadShape.Village2City03:
            case Enum_RoadShape.Village2City04:
                strName += "乡村-城市";
                strName += shape.ToString().Replace("Village2City", string.Empty);
                break;
            case Enum_RoadShape.City2Water:
                strName += "城市-水路";
                break;
            case Enum_RoadShape.Water2City:
                strName += "水路-城市";
                break;
        }

        if (labelName)
        {
            labelName.text = strName;
        }

        if (labelPrefabName)
        {
            labelPrefabName.text = strPrefabName;
        }
    }
}
