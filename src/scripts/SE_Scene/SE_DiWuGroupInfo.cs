/*
 * Holds one ground group's index, file name, length and road prefab names, and writes them to XML
 * or a binary stream. Each frame it calls OnMove while either move flag is set. When isAddGrounds
 * is raised, it asks the scene manager to add every listed road prefab once and then clears the
 * flag.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System;
using System.Linq;
using dradevan.Road;
using System.IO;
public class SE_DiWuGroupInfo : MonoBehaviour {
	public delegate void Move(SE_DiWuGroupInfo info);
	public int iDiWuLength = 0;
	public int iIndex = 0;
	public int iStraightRoadIndex = 0;
	public bool moveUp = false;
	public bool moveDown = false;
	public Move OnMove;
	public bool isAddGrounds = false;
	public string strBeiZhu = string.Empty;
	public string strFileName = string.Empty;
	public List<Enum_RoadPrefabName> listName = new List<Enum_RoadPrefabName>();
	private SE_Manager seManager;
	
	void Start () {
		seManager = FindObjectOfType<SE_Manager>();
	}
	void Update () {
		if(moveUp || moveDown)
		{
			if (OnMove != null)
			{
				OnMove(this);
			}	
		}
		if(isAddGrounds)
		{
			for(int i = 0; i < listName.Count; i++)
			{
				seManager.AddRoadByPrefabName(listName[i].ToString());	
			}
			isAddGrounds = false;
		}
	}
	public void SetIndex(int index,string name)
	{
		iIndex = index;
		strFileName = name;
		// The transform name is the zero-padded index plus the file name, so index 3 and file a
		// give 003-a.
		this.transform.name = index.ToString("000") + "-" +  name;
	}
	public void SetIndex(int index)
	{
		SetIndex(index,strFileName);
	}
	public void LoadGroundName(XmlElement root)
	{
		// One road name is read per 56 units of length, and integer division drops any remainder:
		// length 120 reads RoadName0 and RoadName1.
		int num = iDiWuLength / 56;
		string name = string.Empty;
		for(int i = 0; i < num; i++)
		{
			name = "RoadName" + i;
			listName.Add(GetRoadNameEnum(root.GetAttribute(name)));
		}
	}
	private Enum_RoadPrefabName GetRoadNameEnum(string name)
	{
		// Enum.Parse throws when the attribute text names no enum member.
		Enum_RoadPrefabName roadName = (Enum_RoadPrefabName)Enum.Parse(typeof(Enum_RoadPrefabName),name);
		return roadName;
	}
	public void Serialize (XmlDocument doc,XmlElement root)
	{
		XmlElement ele = doc.CreateElement("DiWuGroup");
		XmlAttribute att = doc.CreateAttribute("ClassType");
        att.Value = "SE_DiWuGroupInfo";
        ele.Attributes.Append(att);
		att = doc.CreateAttribute("Index");
		att.Value =iIndex.ToString();
		ele.Attributes.Append(att);
		att = doc.CreateAttribute("FileName");
		att.Value =strFileName;
		ele.Attributes.Append(att);
		att = doc.CreateAttribute("StraightIndex");
		att.Value =iStraightRoadIndex.ToString();
		ele.Attributes.Append(att);
		att = doc.CreateAttribute("DiWuLength");
		att.Value =iDiWuLength.ToString();
		ele.Attributes.Append(att);
		root.AppendChild(ele);
	}
	public void SerializeStream(BinaryWriter w)
	{
		w.Write(strFileName);
		// Index and length are written as 16-bit values, so values outside the short range are
		// truncated.
		w.Write((short)iIndex);
		w.Write((short)iDiWuLength);
	}
	public void Deserialize()
	{
	}
}
