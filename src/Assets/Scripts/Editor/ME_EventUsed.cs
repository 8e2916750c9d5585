/*
 * Links an object to events by number. Serialize writes StartHide, EventNum and one EventIndexN
 * attribute per listed event onto the given element. Deserialize resolves the numbers through
 * ME_EventManager.ins, so the events must be loaded first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ME_EventUsed : MonoBehaviour 
{
    public bool isStartHide = false;
    public List<ME_Event> listEvent = new List<ME_Event>();

	// Use this for initialization
	void Start () 
    {
	}

    public void Serialize(XmlDocument doc, XmlElement root)
    {
        XmlAttribute attributeActive2 = doc.CreateAttribute("StartHide");
        attributeActive2.Value = isStartHide.ToString();
        root.Attributes.Append(attributeActive2);
        attributeActive2 = doc.CreateAttribute("EventNum");
        attributeActive2.Value = listEvent.Count.ToString();
        root.Attributes.Append(attributeActive2);
        for (int index = 0; index < listEvent.Count; index++)
		{
            // Attribute names are numbered from zero: EventIndex0, EventIndex1 and so on.
            attributeActive2 = doc.CreateAttribute("EventIndex" + index);
            attributeActive2.Value = listEvent[index].iIndex.ToString();
            root.Attributes.Append(attributeActive2);
		}
    }

    public void Deserialize(XmlElement root)
    {
        if (root.HasAttribute("EventNum"))
        {
            int num = int.Parse(root.GetAttribute("EventNum"));
            for (int index = 0; index < num; index++)
            {
                int iEventIndex = int.Parse(root.GetAttribute("EventIndex" + index));
                ME_Event evt = ME_EventManager.ins.GetEventByIndex(iEventIndex);
                // Numbers with no matching active event are skipped, so the list can end up
                // shorter than EventNum.
                if (evt != null)
                {
                    listEvent.Add(evt);
                }
            }
        }
        // Both attributes are optional; a missing one leaves the current value.
        if (root.HasAttribute("StartHide"))
        {
            isStartHide = bool.Parse(root.GetAttribute("StartHide"));
        }
    }
}
