/*
 * Queues floating popup labels and releases them one at a time. The static Show methods load the
 * PopupLabelRoot prefab under GodBLL when no instance exists. AddLabel then builds and configures
 * a PopupNode and appends it to list. Show repeats every fMinDeltaTime seconds, starting the
 * oldest queued node and removing it, so bursts of popups are spaced out.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan.Tools;

public class PopupLabelBLL : MonoBehaviour
{
    public enum Enum_Type
    {
        Label           = 0,
        LabelAndIcon    = 1,
        EarnItem        = 2,
    }

    private static PopupLabelBLL ins = null;

    public GameObject objBaseNode;
    public GameObject objList;
    public int iMoveDistance = 150;
    public float fDuration = 2.0f;
    private List<PopupNode> list = new List<PopupNode>();

    public float fMinDeltaTime = 0.6f;

    void Awake()
    {
        // The static methods call ins.AddLabel right after loading the root, so they rely on this
        // Awake running during that load.
        ins = this;
    }
    // Use this for initialization
    void Start()
    {
        // fMinDeltaTime is read only here, so changing it later leaves the interval unchanged. The
        // first release comes 0.1 seconds after Start.
        InvokeRepeating("Show", 0.1f, fMinDeltaTime);
    }
    void Show()
    {
        if (list.Count > 0) {
            list[0].StartMove();
            list.RemoveAt(0);
        }
    }

    void OnDestroy()
    {
        // Clearing ins lets the next static call load a fresh root. Queued nodes are dropped from
        // list and the repeating Show stops.
        ins = null;
        list.Clear();
        CancelInvoke("Show");
    }

    /// <summary>
    /// Each node is placed at startPosition under objList and waits in list until Show starts it.
    /// </summary>
    void AddLabel(Enum_Type type, Vector3 startPosition, string title, string strValue,Color colorTitle,Color colorValue, string iconName, bool isSub)
    {
        GameObject obj = Instantiate(objBaseNode) as GameObject;
        obj.transform.parent = objList.transform;
        obj.transform.localPosition = startPosition;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        PopupNode t = obj.GetComponent<PopupNode>();
        // A clone without a PopupNode stays under objList but is never queued.
        if (t != null) {
            t.Set(type, startPosition, title, strValue,colorTitle,colorValue, iconName, iMoveDistance, fDuration, isSub);
            list.Add(t);
        }
    }

    public static void DestroySelf()
    {
        if (ins != null) {
            DestroyImmediate(ins.gameObject);
        }
    }
    public static void ShowLabel(Vector3 startPosition, string title, Color colorTitle)
    {
        if (ins == null) {
            Transform trans = ConstTools.LoadNewPrefab(Enum_PrefabName.PopupLabelRoot.ToString(), Enum_PrefabType.UI, GodBLL.ins.transform);
            trans.localPosition = new Vector3(1234, 321, 0);
        }
        ins.AddLabel(Enum_Type.Label, startPosition, title, string.Empty,colorTitle,Color.white, string.Empty, false);
    }

    public static void ShowLabelAndIcon(Vector3 startPosition, string strValue, Color colorValue, string spriteName)
    {
        if (ins == null) {
            Transform trans = ConstTools.LoadNewPrefab(Enum_PrefabName.PopupLabelRoot.ToString(), Enum_PrefabType.UI, GodBLL.ins.transform);
            trans.localPosition = new Vector3(1234, 321, 0);
        }
        ins.AddLabel(Enum_Type.LabelAndIcon, startPosition, string.Empty, strValue,Color.white,colorValue, spriteName,false);
    }

    public static void ShowEarnItem(Vector3 startPosition, string itemName, string itemNum, string spriteName)
    {
        if (ins == null) {
            Transform trans = ConstTools.LoadNewPrefab(Enum_PrefabName.PopupLabelRoot.ToString(), Enum_PrefabType.UI, GodBLL.ins.transform);
            trans.localPosition = new Vector3(1234, 321, 0);
        }
        ins.AddLabel(Enum_Type.EarnItem, startPosition, itemName, itemNum,Color.white,Color.white, spriteName, false);
    }

    public static void ShowEarnItem(Vector3 startPosition, string itemName, string itemNum, string spriteName,bool isSub)
    {
        if (ins == null) {
            Transform trans = ConstTools.LoadNewPrefab(Enum_PrefabName.PopupLabelRoot.ToString(), Enum_PrefabType.UI, GodBLL.ins.transform);
            trans.localPosition = new Vector3(1234, 321, 0);
        }
        ins.AddLabel(Enum_Type.EarnItem, startPosition, itemName, itemNum, Color.white, Color.white, spriteName, isSub);
    }

}
