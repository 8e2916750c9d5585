/*
 * Owns the event objects: each one is a clone of the objBaseEvent template placed under this
 * object and numbered by the static counter iEventIndex. Awake publishes the instance in ins so
 * that components such as ME_EventUsed can look events up by number. Serialize and Deserialize
 * wrap the events in an EventRoot element.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class ME_EventManager : MonoBehaviour 
{
    /// <summary>
    /// Number for the next event; Clear resets it and loading raises it.
    /// </summary>
    public static int iEventIndex = 0;
    public static ME_EventManager ins = null;

    public GameObject objBaseEvent;

    void Awake()
    {
        ins = this;
    }

    void Start()
    {
      
    }

    /// <summary>
    /// Searches the active ME_Event descendants for the given iIndex and returns null when none
    /// matches.
    /// </summary>
    public ME_Event GetEventByIndex(int index)
    {
        ME_Event[] events = transform.GetComponentsInChildren<ME_Event>();
        List<ME_Event> list = new List<ME_Event>();
        list.AddRange(events);
        return list.FirstOrDefault(n => n.iIndex == index);
    }

    /// <summary>
    /// Walks backwards so that destroying a child does not shift the ones still to visit; inactive
    /// children, such as a disabled template, are kept.
    /// </summary>
    public void Clear()
    {
        for (int index = transform.childCount - 1; index >= 0; index--)
        {
            Transform trans = transform.GetChild(index);
            if (trans.gameObject.activeSelf)
            {
                DestroyImmediate(trans.gameObject);
            }
        }
        iEventIndex = 0;
    }

    ME_Event CreateEvent()
    {
        GameObject obj = Instantiate(objBaseEvent) as GameObject;
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.SetActive(true);
        
        ME_Event evt = obj.GetComponent<ME_Event>();

        return evt;
    }

    /// <summary>
    /// Does nothing without a template. The counter advances even when the clone has no ME_Event.
    /// </summary>
    public void AddEvent()
    {
        if (!objBaseEvent)
        {
            return;
        }

        ME_Event evt = CreateEvent();
        if (evt)
        {
            evt.SetName(iEventIndex);
        }

        iEventIndex++;
    }

    public void Serialize(XmlDocument doc, XmlElement root)
    {
        XmlElement chunk = doc.CreateElement("EventRoot");

        ME_Event[] events = transform.GetComponentsInChildren<ME_Event>();
        for (int index = 0; index < events.Length; index++)
        {
            if (events[index].gameObject.activeSelf)
            {
                events[index].Serialize(doc, chunk);
            }
        }

        root.AppendChild(chunk);
    }

    public void SerializeStream(BinaryWriter writer)
    {
        ME_Event[] events = transform.GetComponentsInChildren<ME_Event>();
        writer.Write((sbyte)events.Length);
        for (int index = 0; index < events.Length; index++)
        {
            if (events[index].gameObject.activeSelf)
            {
                events[index].SerializeStream(writer);
            }
        }
    }

    public void Deserialize(XmlElement root)
    {
        // Each Event element becomes a new clone filled in by ME_Event.Deserialize, which raises
        // iEventIndex to the highest index; the increment then puts it one past that, so from 0
        // the indices 0, 3 and 5 leave it at 6.
        XmlNodeList listEvent = root.SelectNodes("Event");
        for (int index = 0; index < listEvent.Count; index++)
        {
            ME_Event evt = CreateEvent();
            evt.Deserialize(listEvent[index] as XmlElement);
        }
        iEventIndex++;
    }
}
