/*
 * Lays out a row of money or energy pickups along a straight line or a cubic Bézier arc. Nodes are
 * created under one of two parent objects and kept in two lists. type picks which list, parent and
 * prefab are used, and iNum says how many nodes are shown. ShowHideListObject grows the active
 * list to iNum and hides extra nodes, then UpdateListPosition places the first iNum of them.
 * Serialize, Deserialize and SerializeStream save or restore the layout settings. In editor mode
 * Update reapplies all of this every frame; in the game UpdateInGame does it once per call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Globalization;

public class ME_MoneyList : MonoBehaviour {
    /// <summary>
    /// Nodes of each type in the order they were created; a node's index is also its object name.
    /// </summary>
    List<dradevan.Item.ItemNode> listMoney = new List<dradevan.Item.ItemNode>();
    List<dradevan.Item.ItemNode> listEnery = new List<dradevan.Item.ItemNode>();
    public enum Type {
        Money,
        Energy,
    }
    public Type type;
    /// <summary>
    /// This holds the type last applied, so Update can tell when type has been changed.
    /// </summary>
    Type prevType;
    public GameObject objMoney;
    public GameObject objEnergy;
    public GameObject objMoneyParent;
    public GameObject objEnergyParent;
    /// <summary>
    /// It starts at 0 and iNum is clamped to at least 1, so the first editor frame always runs
    /// ShowHideListObject.
    /// </summary>
    int iPrevNum;
    public int iNum = 8;
    public float fBaseLength = 8;
    public float fHeight = 3.5f;
    /// <summary>
    /// Sideways shift that grows with each node's forward distance: none at the start, the full
    /// amount at the far end.
    /// </summary>
    public float fHorizonMove = 0;
    public enum Enum_ListType {
        StrightLine = 0,
        Bridge = 1,
        HalfBridge = 2,
        InversehalfBridge = 3,
    }
    public Enum_ListType eListType = Enum_ListType.Bridge;
    /// <summary>
    /// Multiplies the forward length. Deserialize turns a negative value into 1 and switches to the
    /// inverse half-bridge shape.
    /// </summary>
    [HideInInspector]
    public float fScaleOfLength = 1.0f;
    /// <summary>
    /// Fractions that place the two middle Bézier control points; GetPosAtT shows how they are
    /// used.
    /// </summary>
    public float fPtControl2 = 0.5f;
    public float fPtControl3 = 0.6f;

    // Use this for initialization
    void Start() {
    }
    void OnSpawned() {
        // Syncing prevType here stops the first editor Update from switching lists. The one node
        // created here is not counted in iNum.
        prevType = type;
        CreateNode(false);
    }
    void OnDespawned() {
        int i = 0;
        // Only nodes still in state None are handed back. The loop runs backward so the indices
        // stay valid if handing a node back removes it from the list through DestroyListNode.
        for (i = listMoney.Count - 1; i >= 0; --i) {
            if (listMoney[i].enumDeleteState == dradevan.Item.Enum_DeleteState.None)
                listMoney[i].AddToBuffer(true);
        }
        for (i = listEnery.Count - 1; i >= 0; --i) {
            if (listEnery[i].enumDeleteState == dradevan.Item.Enum_DeleteState.None)
                listEnery[i].AddToBuffer(true);
        }
        // Both lists are emptied even if some nodes were skipped above, and iNum drops to 0.
        listMoney.Clear();
        listEnery.Clear();
        iNum = 0;
    }
    /// <summary>
    /// Loads one prefab for the current type and parents it at local origin with unit scale. It is
    /// named by its index, so the fourth node becomes "003". Its delete callback is wired to
    /// DestroyListNode.
    /// </summary>
    void CreateNode( bool addNum ) {
        //新建物体
        GameObject objModel = null;
        GameObject objParent = null;
        List<dradevan.Item.ItemNode> currList = null;
        Transform tf = null;
        switch (type)
        {
            case Type.Money :
                tf = ObjectManager.LoadPrefab("Item", "Item_Money");
                objParent = objMoneyParent;
                currList = listMoney;
                break;
            case Type.Energy:
                tf = ObjectManager.LoadPrefab("Item", "Item_Energy");
                objParent = objEnergyParent;
                currList = listEnery;
                break;
        }
        if (tf != null)
            objModel = tf.gameObject;
        if (objModel != null) {
            objModel.SetActive(true);
            //设置父亲
            objModel.transform.parent = objParent.transform;
            objModel.transform.localPosition = Vector3.zero;
            objModel.transform.localScale = Vector3.one;
            objModel.name = currList.Count.ToString("000");
            //记录列表
            dradevan.Item.ItemNode itemNode = objModel.GetComponent<dradevan.Item.ItemNode>();
            // Only objects that carry an ItemNode join the list and get the callback.
            if ( itemNode != null ) {
                currList.Add(itemNode);
                itemNode.OnDeleItemHuXing = DestroyListNode;
            }
            if ( addNum )
                ++iNum;
        }
    }
    void DestroyListNode(dradevan.Item.ItemNode node)
    {
        // The node is removed from the list of the current type. Remove does nothing if the node
        // is not there.
        List<dradevan.Item.ItemNode> currList = GetList();
        if (currList != null)
        {
            currList.Remove (node);
        }
    }

    List<dradevan.Item.ItemNode> GetList() {
        List<dradevan.Item.ItemNode> currList = null;
        switch (type) {
            case Type.Energy:
                currList = listEnery;
                break;
            case Type.Money:
                currList = listMoney;
                break;
        }
        return currList;
    }

    void ShowHideListObject(int showNum) {
        List<dradevan.Item.ItemNode> currList = GetList();
        //显示和隐藏显示的列表
        int i = 0;
        // Nodes past showNum are hidden, not destroyed, so lowering the count and raising it again
        // reuses them.
        for (i = 0; i < currList.Count; ++i) {
            if (i < showNum)
                currList[i].gameObject.SetActive(true);
            else
                currList[i].gameObject.SetActive(false);
        }
        //比较预先创建的物体数量，是否需要新造或者删除
        if (currList.Count < showNum) {
            int addNum = showNum - currList.Count;
            for (i = 0; i < addNum; ++i) {
                // CreateNode(true) raises iNum for every new node, which is why iNum is set back
                // to showNum below.
                CreateNode(true);
            }
        }

        iNum = showNum;
    }

    // Update is called once per frame
    void Update() {
        if (dradevan.Tools.ConstValue.isEditorModel) {
            // The count is kept between 1 and 30. With one node, UpdateListPosition places
            // nothing, because it needs at least two.
            iNum = Mathf.Clamp(iNum, 1, 30);
            if (iPrevNum != iNum) {
                ShowHideListObject(iNum);
                iPrevNum = iNum;
            }

            if (prevType != type) {
                // Parents are switched before resizing, so new nodes appear under the parent now
                // shown.
                ChangeList();
                ShowHideListObject(iNum);
                prevType = type;
            }
            
            //每帧变化
            UpdateListPosition();
            
        }
    }

    void ChangeList() {
        switch (type) {
            case Type.Energy:
                objMoneyParent.SetActive(false);
                objEnergyParent.SetActive(true);
                break;
            case Type.Money:
                objMoneyParent.SetActive(true);
                objEnergyParent.SetActive(false);
                break;
        }
    }

    #region 更新列表位置
    /// <summary>
    /// Node i sits at parameter t = i/(iN-1), so the first is at t 0 and the last at t 1. For
    /// example, iN 5 gives t 0, 0.25, 0.5, 0.75, 1. The list must already hold iNum nodes, which
    /// ShowHideListObject ensures.
    /// </summary>
    void UpdateListPosition() {

        List<dradevan.Item.ItemNode> currList = null;
        switch (type) {
            case Type.Energy:
                currList = listEnery;
                break;
            case Type.Money:
                currList = listMoney;
                break;
        }
        int iN = iNum;
        if (iN <= 1)
            return;
        Vector3 posZero = Vector3.zero;
        Vector3 dirFoward = Vector3.forward * fScaleOfLength;
        Vector3 dirUp = Vector3.up;
        int i;
        switch (eListType) {
            case Enum_ListType.StrightLine:
                for (i = 0; i < iN; ++i) {
                    currList[i].transform.localPosition
                        = posZero + dirFoward * fBaseLength * i / (iN - 1);
                }
                break;
            case Enum_ListType.Bridge:
                // Bridge builds two half-length curves, one from each end. Nodes up to t 0.5 climb
                // from the start, the rest climb from the far end backward, and the two meet at
                // full height at mid-length.
                for (i = 0; i < iN; ++i) {
                    float fT = (float)i / (float)(iN - 1);
                    if (fT <= 0.5f) {
                        currList[i].transform.localPosition
                             = GetPosAtT(fT * 2f, posZero, dirUp, dirFoward / 2f);
                    }
                    else {
                        currList[i].transform.localPosition
                             = GetPosAtT((1f - fT) * 2f, posZero + dirFoward * fBaseLength, dirUp, -dirFoward / 2f);
                    }
                }
                break;
            case Enum_ListType.HalfBridge:
                // HalfBridge rises from the start and reaches full height at the far end.
                for (i = 0; i < iN; ++i) {
                    float fT = (float)i / (float)(iN - 1);
                    currList[i].transform.localPosition = GetPosAtT(fT, posZero, dirUp, dirFoward);
                }
                break;
            case Enum_ListType.InversehalfBridge:
                // This climbs from the far end backward, so node 0 sits at the far end and the
                // high point is above the start.
                for (i = 0; i < iN; ++i) {
                    float fT = (float)i / (float)(iN - 1);
                    currList[i].transform.localPosition = GetPosAtT(fT, posZero + dirFoward * fBaseLength, dirUp, -dirFoward);
                }
                break;
        }
        //向右横移
        for (i = 0; i < iN; ++i) {
            Vector3 dirRight = Vector3.right;
            float fFowardDis = Vector3.Dot(currList[i].transform.localPosition - posZero, Vector3.forward);
            float fPosScale = fFowardDis / (fBaseLength * fScaleOfLength);
            float fMoveDis = fHorizonMove * fPosScale;
            currList[i].transform.localPosition += dirRight * fMoveDis;
        }
    }
    #endregion
    //获取钱或者能量列表
    public string GetListNodePrefabName() {
        List<dradevan.Item.ItemNode> currList = null;
        switch (type) {
            case Type.Energy:
                currList = listEnery;
                break;
            case Type.Money:
                currList = listMoney;
                break;
        }
        // With no nodes in the list, this returns an empty string.
        if (currList.Count == 0)
            return string.Empty;
        return currList[0].strPrefabName;
    }
    /// <summary>
    /// 根据时间T 获取 位置
    /// </summary>
    Vector3 GetPosAtT(float fT, Vector3 posStart, Vector3 dirUp, Vector3 dirFoward) {
        Vector3 ptControl1 = posStart + dirUp * fHeight * fPtControl2;
        Vector3 ptControl2 = posStart + dirUp * fHeight + dirFoward * fBaseLength - dirFoward * fBaseLength * fPtControl3;
        Vector3 ptControl3 = posStart + dirUp * fHeight + dirFoward * fBaseLength;


        // The Bernstein weights (1-t)^3, 3(1-t)^2 t, 3(1-t)t^2 and t^3 add up to 1. So t 0 gives
        // posStart and t 1 gives the top end point.
        Vector3 pos = (1 - fT) * (1 - fT) * (1 - fT) * posStart;
        pos += 3 * (1 - fT) * (1 - fT) * fT * ptControl1;
        pos += 3 * (1 - fT) * fT * fT * ptControl2;
        pos += fT * fT * fT * ptControl3;

        return pos;
    }

    #region 保存与读取
    /// <summary>
    /// All settings are written as attributes of one Node element marked ME_MoneyList. Node
    /// positions are not saved, because they are rebuilt from these values.
    /// </summary>
    public void Serialize(XmlDocument doc, XmlElement root) {
        XmlElement ele = doc.CreateElement("Node");
        root.AppendChild(ele);
        //类型
        XmlAttribute attr = doc.CreateAttribute("Type");
        attr.Value = "ME_MoneyList";
        ele.Attributes.Append(attr);

        attr = doc.CreateAttribute("ListType");
        attr.Value = type.ToString();
        ele.Attributes.Append(attr);

        attr = doc.CreateAttribute("Num");
        attr.Value = iNum.ToString();
        ele.Attributes.Append(attr);


        attr = doc.CreateAttribute("fBaseLength");
        // Invariant culture keeps the decimal point as '.', so Deserialize reads the same text on
        // any locale.
        attr.Value = fBaseLength.ToString(CultureInfo.InvariantCulture);
        ele.Attributes.Append(attr);

        attr = doc.CreateAttribute("fHeight");
        attr.Value = fHeight.ToString(CultureInfo.InvariantCulture);
        ele.Attributes.Append(attr);

        attr = doc.CreateAttribute("Enum_ListType");
        attr.Value = eListType.ToString();
        ele.Attributes.Append(attr);

        attr = doc.CreateAttribute("fScaleOfLength");
        attr.Value = fScaleOfLength.ToString(CultureInfo.InvariantCulture);
        ele.Attributes.Append(attr);

        attr = doc.CreateAttribute("fPtControl2");
        attr.Value = fPtControl2.ToString(CultureInfo.InvariantCulture);
        ele.Attributes.Append(attr);

        attr = doc.CreateAttribute("fPtControl3");
        attr.Value = fPtControl3.ToString(CultureInfo.InvariantCulture);
        ele.Attributes.Append(attr);

        attr = doc.CreateAttribute("fHorizonMove");
        attr.Value = fHorizonMove.ToString(CultureInfo.InvariantCulture);
        ele.Attributes.Append(attr);

    }
    public void Deserialize(XmlElement root, float version) {
        // A missing attribute comes back as an empty string, which Enum.Parse, int.Parse and
        // float.Parse reject by throwing.
        string str = root.GetAttribute("ListType");
        type = (ME_MoneyList.Type)System.Enum.Parse(typeof(ME_MoneyList.Type), str);

        str = root.GetAttribute("Num");
        iNum = int.Parse(str);

        str = root.GetAttribute("fBaseLength");
        fBaseLength = float.Parse(str, CultureInfo.InvariantCulture);

        str = root.GetAttribute("fHeight");
        fHeight = float.Parse(str, CultureInfo.InvariantCulture);

        str = root.GetAttribute("Enum_ListType");
        eListType = (ME_MoneyList.Enum_ListType)System.Enum.Parse(typeof(ME_MoneyList.Enum_ListType), str);

        str = root.GetAttribute("fScaleOfLength");
        fScaleOfLength = float.Parse(str, CultureInfo.InvariantCulture);
        // A negative length scale becomes scale 1 with the InversehalfBridge shape, which also
        // lays the nodes out from the far end backward.
        if (fScaleOfLength < 0) {
            fScaleOfLength = 1;
            eListType = Enum_ListType.InversehalfBridge;
        }
        str = root.GetAttribute("fPtControl2");
        fPtControl2 = float.Parse(str, CultureInfo.InvariantCulture);

        str = root.GetAttribute("fPtControl3");
        fPtControl3 = float.Parse(str, CultureInfo.InvariantCulture);

        //横移动属性
        if (root.HasAttribute("fHorizonMove")) {
            // This attribute is optional; when it is absent, the current fHorizonMove stays.
            str = root.GetAttribute("fHorizonMove");
            fHorizonMove = float.Parse(str, CultureInfo.InvariantCulture);
        }
        // Reapplies parents and node count. Positions follow from Update in editor mode or from
        // UpdateInGame.
        ChangeList();
        ShowHideListObject(iNum);
        //启用脚本
        enabled = true;
    }

    /// <summary>
    /// Writes fixed-order binary: byte, byte, float, float, byte, float, float, float, and any
    /// reader must use the same order. iNum is cast to a byte, so only 0 to 255 survive as is.
    /// fScaleOfLength is not part of this stream.
    /// </summary>
    public void SerializeStream(BinaryWriter writer) {
        //type类型
        byte btype = (byte)type;
        writer.Write(btype);

        //iNum
        writer.Write((byte)iNum);


        //fBaseLength
        writer.Write((float)fBaseLength);

        //fHeight
        writer.Write((float)fHeight);

        //eListType
        btype = (byte)eListType;
        writer.Write(btype);

        //fPtControl2
        writer.Write((float)fPtControl2);

        //fPtControl3
        writer.Write((float)fPtControl3);

        //fHorizonMove
        writer.Write((float)fHorizonMove);
    }
    #endregion


    #region 游戏中更新
    /// <summary>
    /// The game-time version of the editor Update. Lists are switched and resized before placement,
    /// because placement indexes the list up to iNum.
    /// </summary>
    public void UpdateInGame()
    {
        ChangeList();
        ShowHideListObject(iNum);
        UpdateListPosition();
    }
   
    #endregion
}
