/*
 * Shows one saved group file as a draggable list entry, with its name without ".xml" and its
 * BeiZhu note.
 */
using UnityEngine;
using System.IO;
using System.Xml;

public class SE_DiWuDragNode : MonoBehaviour
{

  public UILabel labelName;
  public UILabel labelInfo;
  public XmlDocument doc;
  public string strFileName;
  public FileInfo file;

  // Use this for initialization
  void Start()
  {

  }

  /// <summary>
  /// Loads the whole XML file as soon as the node is set and keeps it in doc.
  /// </summary>
  public void Set(FileInfo file)
  {
    this.file = file;
    strFileName = file.Name;
    if (labelName)
    {
      labelName.text = strFileName.Replace(".xml", string.Empty);
    }
    doc = new XmlDocument();
    doc.Load(file.FullName);
    XmlElement root = doc.SelectSingleNode("Root") as XmlElement;
    if (labelInfo)
    {
      labelInfo.text = root.GetAttribute("BeiZhu");
    }

  }
}
