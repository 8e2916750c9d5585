/*
 * Editor component for one event action: Serialize appends an Action element holding the type name
 * and two string parameters, and Deserialize reads the same three attributes back and names the
 * GameObject after its index.
 */
using UnityEngine;
using System;
using System.Xml;
using dradevan.Event;

/// <summary>
/// 编辑器里事件的一个动作，游戏中对应ActionNode
/// </summary>
public class ME_Action : MonoBehaviour
{
    public Enum_ActionType actionType = Enum_ActionType.None;
    public string strParam1 = "0";
    public string strParam2 = "0";

    public void Serialize(XmlDocument doc, XmlElement root)
    {
        XmlElement element = doc.CreateElement("Action");
        element.SetAttribute("Type", actionType.ToString());
        element.SetAttribute("Param1", strParam1);
        element.SetAttribute("Param2", strParam2);
        root.AppendChild(element);
    }

    public void Deserialize(XmlElement element, int index)
    {
        // Enum.Parse throws when the Type attribute is not an exact Enum_ActionType name, leaving
        // the fields unchanged.
        actionType = (Enum_ActionType)Enum.Parse(typeof(Enum_ActionType), element.GetAttribute("Type"));
        strParam1 = element.GetAttribute("Param1");
        strParam2 = element.GetAttribute("Param2");
        transform.name = index.ToString();
    }
}
