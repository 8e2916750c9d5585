/*
 * Builds the treasure-hunt screen. Start calls GodBLL.ins.Get_PingZheng_Stage() and then reads
 * List_JiangLi_Stage. For each stage whose first data string has exactly four characters, it
 * spawns a BaoXiang_Node under objParent, spaced fOffsetX apart along x. Each node is initialised
 * with its stage node and this model. ClickBack destroys the whole screen.
 */
using UnityEngine;
using dradevan.Tools;

/// <summary>
/// 寻宝界面：列出寻宝关卡(4位ID的关卡)，每个一个 BaoXiang_Node
/// </summary>
public class BaoXiangModel_CS : MonoBehaviour
{
    public delegate void EnterGame();
    /// <summary>
    /// 进入寻宝关卡
    /// </summary>
    public EnterGame OnEnterGame;
    public GameObject objParent;
    public float fOffsetX = 300;

    void Start()
    {
        GodBLL.ins.Get_PingZheng_Stage();
        int index = 0;
        foreach (StageStar_Node node in GodBLL.publicData.List_JiangLi_Stage)
        {
            // Skipped entries don't advance index, so the shown nodes stay packed together. With
            // fOffsetX 300, the third shown node sits at x = 600.
            if (node.strStageStarData[0].Length != 4) continue;
            Transform trans = ConstTools.LoadNewPrefab("BaoXiang_Node", Enum_PrefabType.UI, objParent.transform);
            trans.localPosition = new Vector3(index * fOffsetX, 0, 0);
            trans.GetComponent<BaoXiang_Node>().Init_BaoXiang_Node(node, this);
            index++;
        }
    }

    public void ClickBack()
    {
        Destroy(gameObject);
    }
}
