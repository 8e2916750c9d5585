/*
 * Editor component for one event condition: Serialize writes a Condition element with the type
 * name and two string parameters, and Deserialize restores them and names the GameObject after its
 * index.
 */
using UnityEngine;
using System;
using System.Xml;
using dradevan.Event;

/// <summary>
/// 编辑器里事件的一个条件，游戏中对应ConditionNode
/// </summary>
public class ME_Condition : MonoBehaviour
{
    public Enum_ConditionType conditionType = Enum_ConditionType.None;
    public string strParam1 = "0";
    public string strParam2 = "0";

    public void Serialize(XmlDocument doc, XmlElement root)
    {
        XmlElement element = doc.CreateElement("Condition");
        element.SetAttribute("Type", conditionType.ToString());
        element.SetAttribute("Param1", strParam1);
        element.SetAttribute("Param2", strParam2);
        root.AppendChild(element);
    }

    public void Deserialize(XmlElement element, int index)
    {
        // Enum.Parse throws for a Type attribute that is not an exact Enum_ConditionType name,
        // before any field changes.
        conditionType = (Enum_ConditionType)Enum.Parse(typeof(Enum_ConditionType), element.GetAttribute("Type"));
        strParam1 = element.GetAttribute("Param1");
        strParam2 = element.GetAttribute("Param2");
        transform.name = index.ToString();
    }
}
