/*
 * Holds the settings of a boss stage in the map editor, keeps them inside fixed ranges every
 * frame, and stores them as attributes on the XML root element. MapEditorManager calls Reset when
 * a map is cleared, Serialize when saving and Deserialize when loading. For random maps of the
 * Boss type it also writes these fields to its binary stream.
 */
using UnityEngine;

using System.Xml;
using dradevan.Item;

//Boss关信息
public class ME_BossInfo : MonoBehaviour
{
    public int iNextRoadLength = 1;

    public string strJiangLiRoadName = string.Empty;

    public int iPlayerSpeed = 20;

    public byte bMinLevel = 1;

    public byte bMaxLevel = 2;

    public string strNextBossRoadName = string.Empty;

    private void Start()
    {

    }

    private void Update()
    {
        // These clamps run every frame, so values typed in the inspector are pulled back at once.
        // Speed stays within 1..30 and the levels within 1..127, which keeps them inside the sbyte
        // range that the stream writer casts them to.
        iPlayerSpeed = Mathf.Clamp(iPlayerSpeed, 1, 30);
        iNextRoadLength = Mathf.Clamp(iNextRoadLength, 1, int.MaxValue);
        bMinLevel = (byte)Mathf.Clamp(bMinLevel, 1, 127);
        bMaxLevel = (byte)Mathf.Clamp(bMaxLevel, 1, 127);
    }

    /// <summary>
    /// Restores the same values as the field initializers, so a cleared map matches a freshly added
    /// component.
    /// </summary>
    public void Reset()
    {

        iNextRoadLength = 1;


        strJiangLiRoadName = string.Empty;


        iPlayerSpeed = 20;


        bMinLevel = 1;


        bMaxLevel = 2;


        strNextBossRoadName = string.Empty;

    }
	/// <summary>
	/// The attribute names match the field names, and Deserialize reads them back by these exact
	/// names, so renaming one side stops saved files from loading these values.
	/// </summary>
	public void Serialize(XmlDocument doc, XmlElement root)
    {
        //长度
        XmlAttribute attr = doc.CreateAttribute("iNextRoadLength");
        attr.Value = iNextRoadLength.ToString();
        root.Attributes.Append(attr);

        attr = doc.CreateAttribute("strJiangLiRoadName");
        attr.Value = strJiangLiRoadName;
        root.Attributes.Append(attr);

        attr = doc.CreateAttribute("iPlayerSpeed");
        attr.Value = iPlayerSpeed.ToString();
        root.Attributes.Append(attr);


        attr = doc.CreateAttribute("bMinLevel");
        attr.Value = bMinLevel.ToString();
        root.Attributes.Append(attr);

        attr = doc.CreateAttribute("bMaxLevel");
        attr.Value = bMaxLevel.ToString();
        root.Attributes.Append(attr);

        attr = doc.CreateAttribute("strNextBossRoadName");
        attr.Value = strNextBossRoadName;
        root.Attributes.Append(attr);		
    }
    public void Deserialize(XmlElement root)
    {
        // Only iNextRoadLength is tested. If it is absent, every field keeps its current value,
        // which after NewConfirm is the Reset default. The other attributes are parsed without a
        // check, so an empty value makes Parse throw, and the exception reaches Load's catch
        // block.
        if (!root.HasAttribute("iNextRoadLength"))
            return;

        iNextRoadLength = int.Parse(root.GetAttribute("iNextRoadLength"));
        strJiangLiRoadName = root.GetAttribute("strJiangLiRoadName");
        iPlayerSpeed = int.Parse(root.GetAttribute("iPlayerSpeed"));
        bMinLevel = byte.Parse(root.GetAttribute("bMinLevel"));
        bMaxLevel = byte.Parse(root.GetAttribute("bMaxLevel"));
        strNextBossRoadName = root.GetAttribute("strNextBossRoadName");
    }
}
