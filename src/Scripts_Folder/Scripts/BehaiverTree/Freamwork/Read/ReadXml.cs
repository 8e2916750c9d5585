/*
 * Parses the Mission XML asset from Resources into three static two-column tables, one for each
 * section under Root: RiChang, QianDao and ChengJiu. Column 0 holds each child's Number attribute
 * and column 1 its Mission attribute, with rows in child order. ReadXml_Mission must run before
 * the tables are read, since until then they are null. Any exception is caught and logged; tables
 * built before the failure stay as they are, and the others keep their earlier value.
 */
using System;
using System.Xml;
using UnityEngine;

//xml文件读取器  供概念游戏中各种功能使用（灌注等）
public class ReadXml
{

	public ReadXml ()
	{

	}

	//任务--------------------------------
	public static string[,] mission_RiChang; 
	public static string[,] mission_QianDao; 
	public static string[,] mission_ChengJiu; 

	//-------------------------------
	public static void ReadXml_Mission() 
	{
		try
		{
			XmlDocument xd = new XmlDocument();
			// With no resolver, external resources referenced by the XML are not loaded.
			xd.XmlResolver = null;
			// If the asset is missing, the cast yields null, .text throws, and the catch below
			// logs the failure.
			xd.LoadXml((Resources.Load ("Xml/Mission") as TextAsset).text);
			XmlElement el_Root = xd.SelectSingleNode("Root") as XmlElement;//root节点

			XmlElement el_RiChang = el_Root.SelectSingleNode("RiChang") as XmlElement;//日常任务节点
			XmlNodeList xnl_RiChang = el_RiChang.ChildNodes;//取得日常任务的子节点
			// A child that is not an element, such as a comment, makes the cast null, so
			// GetAttribute throws and the load stops there.
			mission_RiChang = new string[xnl_RiChang.Count, 2];
			for (int i = 0; i < xnl_RiChang.Count; i ++) {
				XmlElement el_RiChangNode = xnl_RiChang[i] as XmlElement;
				
				string AA = el_RiChangNode.GetAttribute("Number");
				mission_RiChang[i, 0] = AA;
				string bb = el_RiChangNode.GetAttribute("Mission");
				mission_RiChang[i, 1] = bb;
				dradevan.Tools.Debug.Log("日常任务 编号:  " + AA + "  内容:  " + bb);
			}


			el_RiChang = null;
			xnl_RiChang = null;

			//---
			XmlElement el_QianDao = el_Root.SelectSingleNode("QianDao") as XmlElement;//签到任务节点
			XmlNodeList xnl_QianDao = el_QianDao.ChildNodes;//取得签到任务的子节点
			mission_QianDao = new string[xnl_QianDao.Count, 2];
			for (int i = 0; i < xnl_QianDao.Count; i ++) {
				XmlElement el_QianDaoNode = xnl_QianDao[i] as XmlElement;
				
				string AA = el_QianDaoNode.GetAttribute("Number");
				mission_QianDao[i, 0] = AA;

				string bb = el_QianDaoNode.GetAttribute("Mission");
				mission_QianDao[i, 1] = bb;
				dradevan.Tools.Debug.Log("签到任务 编号:  " + AA + "  内容:  " + bb);
			}


			el_QianDao = null;
			xnl_QianDao = null; 
			
			//---
			XmlElement el_ChengJiu = el_Root.SelectSingleNode("ChengJiu") as XmlElement;//成就任务节点
			XmlNodeList xnl_ChengJiu = el_ChengJiu.ChildNodes;//取得成就任务的子节点
			// Same layout as the other two sections: one row per child, with Number and Mission in
			// that order.
			mission_ChengJiu = new string[xnl_ChengJiu.Count, 2];
			for (int i = 0; i < xnl_ChengJiu.Count; i ++) {
				XmlElement el_ChengJiuNode = xnl_ChengJiu[i] as XmlElement;
				
				string AA = el_ChengJiuNode.GetAttribute("Number");
				mission_ChengJiu[i, 0] = AA;
				
				string bb = el_ChengJiuNode.GetAttribute("Mission");
				mission_ChengJiu[i, 1] = bb;
				dradevan.Tools.Debug.Log("成就任务 编号:  " + AA + "  内容:  " + bb);
			}
		}
		catch 
		{dradevan.Tools.Debug.Log("catch------------errrrrrrrrrrrrrrrrrrrrrrrrrrrrrrrrrr---------ReadXml_Mission: ");}
	}

}
