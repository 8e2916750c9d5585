/*
 * Holds one editor event as two child lists, conditions under one parent object and actions under
 * another, and writes or reads it as XML or as a binary stream. The inspector flags addCondition
 * and addAction act as buttons: Update sees a set flag, adds a numbered child and clears the flag.
 * The counters are resynced from the real children once a second, so children deleted by hand are
 * picked up. Deserialize expects each parent to already hold one child with the matching
 * component, which it reuses for the first entry.
 */
using UnityEngine;
using System.Xml;
using System;
using System.IO;

/// <summary>
/// 事件触发
/// </summary>
public class ME_Event : MonoBehaviour 
{
    /// <summary>
    /// Parent whose ME_Condition descendants make up the condition list, in hierarchy order.
    /// </summary>
    public GameObject objConditionParent;
    public GameObject objActionParent;
    
    [HideInInspector]
    public bool isRunOver = false;
    public string mark = string.Empty;
    /// <summary>
    /// Used to name the next new condition; UpdateListNum overwrites it every second with the real
    /// child count.
    /// </summary>
    public int conditionNum = 0;
    public int actionNum = 0;
    /// <summary>
    /// Event number used for the object name, the saved Index and lookups by
    /// ME_EventManager.GetEventByIndex.
    /// </summary>
    [HideInInspector]
    public int iIndex;
    [HideInInspector]
    public bool isRepeat = false;
    public bool addCondition = false;
    public bool addAction = false;


    void Start()
    {
        // Runs UpdateListNum at once and then every second for the life of the component.
        InvokeRepeating("UpdateListNum", 0f, 1f);
    }

    void Update()
    {
        if (addCondition)
        {

            AddCondition();
        }

        if (addAction)
        {

            AddAction();
        }
    }

    /// <summary>
    /// Creates an empty child under objActionParent named after the current count and returns its
    /// new ME_Action; with 2 actions, the new one is named "2" and the count becomes 3.
    /// </summary>
    ME_Action AddAction()
    {
        // Cleared first so one inspector click adds exactly one child.
        addAction = false;

        GameObject obj = new GameObject();
        obj.transform.parent = objActionParent.transform;
        obj.name = "" + actionNum;
        actionNum++;

        return obj.AddComponent<ME_Action>();
    }

    ME_Condition AddCondition()
    {
        addCondition = false;

        GameObject obj = new GameObject();
        obj.transform.parent = objConditionParent.transform;
        obj.name = "" + conditionNum;
        conditionNum++;
        return obj.AddComponent<ME_Condition>();
    }

    void UpdateListNum()
    {
        conditionNum = GetConditionArray().Length;
        actionNum = GetActionArray().Length;
    }

    ME_Condition[] GetConditionArray()
    {
        return objConditionParent.transform.GetComponentsInChildren<ME_Condition>();
    }

    ME_Action[] GetActionArray()
    {
        return objActionParent.transform.GetComponentsInChildren<ME_Action>();
    }

    /// <summary>
    /// Formats the object name to three digits, so 7 becomes "007".
    /// </summary>
    public void SetName(int index)
    {
        transform.name = index.ToString("000");
        iIndex = index;
    }

    /// <summary>
    /// Appends an Event element with Index, Repeat and Mark attributes under root; each condition
    /// and then each action writes its own child element into it.
    /// </summary>
    public void Serialize(XmlDocument doc, XmlElement root)
    {
        XmlElement chunk = doc.CreateElement("Event");
        //index
        XmlAttribute attributeActive = doc.CreateAttribute("Index");
        attributeActive.Value = iIndex.ToString();
        chunk.Attributes.Append(attributeActive);
        //repeat
        attributeActive = doc.CreateAttribute("Repeat");
        attributeActive.Value = isRepeat.ToString();
        chunk.Attributes.Append(attributeActive);
        attributeActive = doc.CreateAttribute("Mark");
        attributeActive.Value = mark;
        chunk.Attributes.Append(attributeActive);

        //condition
        ME_Condition[] condtions = GetConditionArray();
        for (int index = 0; index < condtions.Length; index++)
        {
            condtions[index].Serialize(doc, chunk);
        }

        //action
        ME_Action[] actions = GetActionArray();
        for (int index = 0; index < actions.Length; index++)
        {
            actions[index].Serialize(doc, chunk);
        }

        root.AppendChild(chunk);
    }

    /// <summary>
    /// Binary layout: short index, bool repeat, sbyte condition count, then three strings per
    /// condition (type name and two params), then the same for actions. Mark is not written, and
    /// counts above 127 do not survive the sbyte cast.
    /// </summary>
    public void SerializeStream(BinaryWriter writer)
    {
        writer.Write((short)iIndex);
        writer.Write(isRepeat);

        ME_Condition[] conditions = GetConditionArray();
        writer.Write((sbyte)conditions.Length);
        for (int index = 0; index < conditions.Length; index++)
        {
            writer.Write(conditions[index].conditionType.ToString());
            writer.Write(conditions[index].strParam1);
            writer.Write(conditions[index].strParam2);
        }

        ME_Action[] actions = GetActionArray();
        writer.Write((sbyte)actions.Length);
        for (int index = 0; index < actions.Length; index++)
        {
            writer.Write(actions[index].actionType.ToString());
            writer.Write(actions[index].strParam1);
            writer.Write(actions[index].strParam2);
        }
    }

    /// <summary>
    /// Reads back the attributes written by Serialize, renames the object and rebuilds both lists
    /// in document order.
    /// </summary>
    public void Deserialize(XmlElement root)
    {
        mark = root.GetAttribute("Mark");
        isRepeat = bool.Parse(root.GetAttribute("Repeat"));
        iIndex = int.Parse(root.GetAttribute("Index"));
        SetName(iIndex);
        // Raises the shared counter to the highest loaded index; ME_EventManager.Deserialize adds
        // one afterwards so new events get a fresh number.
        ME_EventManager.iEventIndex = Mathf.Max(ME_EventManager.iEventIndex, iIndex);
        XmlNodeList listCondition = root.SelectNodes("Condition");
        ME_Condition condition = null;
        for (int index = 0; index < listCondition.Count; index++)
        {
            // The first entry reuses the child already under the parent (GetChild(0) throws if
            // there is none); later entries get new children from AddCondition.
            if (index == 0)
            {
                condition = objConditionParent.transform.GetChild(0).GetComponent<ME_Condition>();
            }
            else 
            {
                condition = AddCondition();
            }
            condition.Deserialize(listCondition[index] as XmlElement, index);
        }

        ME_Action action = null;
        XmlNodeList listAction = root.SelectNodes("Action");
        for (int index = 0; index < listAction.Count; index++)
        {
            if (index == 0)
            {
                action = objActionParent.transform.GetChild(0).GetComponent<ME_Action>();
            }
            else
            {
                action = AddAction();
            }
            action.Deserialize(listAction[index] as XmlElement, index);
        }
    }
}
