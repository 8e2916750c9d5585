/*
 * Fills one activity row from the string fields of an Active_Data_Node: a title, progress text and
 * reward icons. InitActiveNode reads field 0 as the activity ID and hands ID 103 to
 * InitActiveNode_Type_103, which fills per-goal rows. Any other ID compares the pay total with
 * field 8 and shows the claim button once the total is reached. Both paths end in DaoJu_JiangLi,
 * which parses field 9 into the reward arrays that ClickLingQu later grants. The node, parent
 * object and Active_CS are kept so that claiming can refresh the list and leaving can destroy the
 * view.
 */
using UnityEngine;
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;
//充值活动界面的UI节点

public class Active_UI_Node : MonoBehaviour {
    //label

    public UILabel label_biaoti;
    public UILabel label_neirong_left;
    public UILabel label_need;

    public UISprite[] spriteIcon;
    public UISprite[] spriteIconbg;

    public UILabel[] labelNunIcon;


    /// <summary>
    /// Set by either init method. DestroyActive removes it when the player leaves for stage
    /// selection.
    /// </summary>
    private GameObject objParent;
    private Active_Data_Node node;

    public GameObject objKey_go;
    public GameObject objKey_lingqu;
    /// <summary>
    /// Activity ID parsed from field 0. ClickLingQu switches on it.
    /// </summary>
    private int ID;


    DaoJu_Node_33 daoju_node;
    Active_CS active_CS;

    /// <summary>
    /// Parallel arrays filled by DaoJu_JiangLi, holding the item ID and count for the same index.
    /// They stay null until a node has been initialized.
    /// </summary>
    int[] ID_5_JiangLi;
    int[] num_JiangLi;
    //活动103的

    public GameObject[] objIcon;
    public UILabel[] labelText;
    public UILabel[] labelNum;
    public GameObject[] objOvered;
    /// <summary>
    /// For activity 103, the required count and item ID of each goal, stored in the same order as
    /// labelText.
    /// </summary>
    private int[] iNeed;
    private int[] idNeed;


    // Use this for initialization
    void Start() {

    }

    public void InitActiveNode(Active_Data_Node node, GameObject obj, Active_CS active_CS) {

        if (node == null) {
            Debug.LogError("活动数据错误!!");
            return;
        }
        // int.Parse throws on non-numeric text, so a malformed field 0 stops initialization here.
        int tt = int.Parse(node.strStageStarData[0]);

        int t2 = 103;
        if (tt == t2) {
            InitActiveNode_Type_103(node, obj, active_CS);
            return;
        }

        this.node = node;

        objParent = obj;
        this.active_CS = active_CS;

      // Every plain icon slot is hidden first. DaoJu_JiangLi re-enables only the slots it fills.
      for (int k = 0; k < spriteIcon.Length; k++) {
            spriteIcon[k].gameObject.SetActive(false);
        }

        label_biaoti.text = node.strStageStarData[4];

        ID = int.Parse(node.strStageStarData[0]);

        //奖励 描述 左边显示区域的文本
        string jiangli_desc_left = node.strStageStarData[7];
        //需要的累计充值--总数
        int need = int.Parse(node.strStageStarData[8]);

        label_neirong_left.text = jiangli_desc_left;
        //解析 需要 和 累计的数据
        int curr = Active_Data_Static.ins.GetPayTimse();

        // objKey_go is always hidden on this path. Only the claim button depends on progress.
        objKey_go.SetActive(false);

        // Example: curr 30 and need 50 show red "30[-]/50" with the claim button hidden. curr 60
        // shows green "60[-]/50" with the button visible.
        if (curr >= need) {
            //点击领取奖励
            objKey_lingqu.SetActive(true);
            label_need.text = ConstValue.strColor_green + curr + "[-]/" + need;
        }
        else {
            objKey_lingqu.SetActive(false);
            label_need.text = ConstValue.strColor_red + curr + "[-]/" + need;
        }

        DaoJu_JiangLi();

    }
    /// <summary>
    /// 显示奖励的道具icon
    /// </summary>
    void DaoJu_JiangLi() {
        // Field 9 holds ':'-separated "id*count" entries. "1001*2:50010*1" yields IDs {1001,
        // 50010} and counts {2, 1}. Entry k uses slot k of the icon arrays, so those arrays need
        // at least as many slots as there are entries.
        string str_jiangli = node.strStageStarData[9];

        string[] str = str_jiangli.Split(':');

        ID_5_JiangLi = new int[str.Length];
        num_JiangLi = new int[str.Length];

        for (int k = 0; k < str.Length; k++) {

            string[] str2 = str[k].Split('*');
            ID_5_JiangLi[k] = int.Parse(str2[0]);//道具的ID
            num_JiangLi[k] = int.Parse(str2[1]);//道具的数量

            daoju_node = GodBLL.publicData.Get_DaoJu_Node(ID_5_JiangLi[k]);

            // An entry with no item data is skipped, and its slot stays hidden.
            if (daoju_node != null) {
                // IDs in [50010, 50100) get a "shiyong" prefab under objIcon[k] instead of the
                // plain sprite. Only 50010 uses the isHeng layout.
                if (ID_5_JiangLi[k] >= 50010 && ID_5_JiangLi[k] < 50100) {

                    bool isHeng = false;
                    if (ID_5_JiangLi[k] == 50010) {
                        isHeng = true;
                    }
                    else {
                        isHeng = false;
                    }

                    Load_Icon_ShiYong(objIcon[k].transform, isHeng, daoju_node.iconName, num_JiangLi[k]);
                      spriteIconbg[k].spriteName = daoju_node.iconName_bg;
                }
                else {

                    spriteIcon[k].gameObject.SetActive(true);

                    spriteIcon[k].spriteName = daoju_node.iconName;
                    spriteIconbg[k].spriteName = daoju_node.iconName_bg;

                    labelNunIcon[k].gameObject.SetActive(true);
                    labelNunIcon[k].text = num_JiangLi[k].ToString();
                }

            }
        }

    }
    /// <summary>
    /// Creates the "shiyong" prefab under t and passes it the layout, icon and count. The prefab
    /// must carry an Active_Icon_Node_ShiYong component.
    /// </summary>
    void Load_Icon_ShiYong(Transform t,bool isHeng, string iconName, int num) {
        Transform t2= ConstTools.LoadNewPrefab("shiyong", Enum_PrefabType.UI, t);

        t2.GetComponent<Active_Icon_Node_ShiYong>().InitIcon(isHeng, iconName, num);

    }
    /// <summary>
    /// Stage selection opens only if the prefab is created. After that the push for the
    /// stage-select view starts and objParent is destroyed.
    /// </summary>
    public void ClickGo() {
        Transform menuPrefab = ConstTools.NewPrefab(Enum_PrefabName.NSNSSelectStageRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (menuPrefab) {

            GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.选关界面);
            DestroyActive();

        }
    }
    /// <summary>
    /// Only ID 104 does anything. The claim is saved first, then each reward is added to the
    /// player's items, then the node is removed from the shown list, and finally active_CS
    /// refreshes using the ID as text.
    /// </summary>
    public void ClickLingQu() {
        int i, ii;
        switch (ID) {
            default:
                break;
            //充值的活动
            case 104:
                //存储数据
                Active_Data_Static.ins.SavaActivePlayerPrefs(ID, 4);
                //加钱 加道具  领取完毕的标签!!
                if (ID_5_JiangLi != null) {
                    for (i = 0; i < ID_5_JiangLi.Length; i++) {
                        GodBLL.publicData.ChangeItemNum(ID_5_JiangLi[i], num_JiangLi[i]);

                        Debug.Log(ID + " =========领取完毕====== ID_5_JiangLi[m]: " + ID_5_JiangLi[i] + "  num_JiangLi[m]: " + num_JiangLi[i]);
                        // The new item total is read back only so it can be logged.
                        ii = GodBLL.publicData.GetItemNum((Enum_ItemID)(GodBLL.publicData.DaoJu_EnumIndex_To_Int(ID_5_JiangLi[i])));
                        Debug.Log(ID + " =========领取完毕====== ii[m]: " + ii);
                    }
                }
                //移除显示列表
                GodBLL.publicData.Remove_Active_Data_List(node);
                //刷新界面
                active_CS.RefreshActive_Finished(ID.ToString());
                break;

        }

    }

    void DestroyActive() {
        if (objParent != null) {
            // DestroyImmediate removes the parent at once instead of at the end of the frame.
            Object.DestroyImmediate(objParent);
        }
    }

    /// <summary>
    /// Field 7 holds ':'-separated text templates and field 8 holds ':'-separated
    /// "mode*count*itemID" entries, one pair per goal row.
    /// </summary>
    public void InitActiveNode_Type_103(Active_Data_Node node, GameObject obj, Active_CS active_CS) {

        if (node == null) {
            Debug.LogError("活动数据错误!!");
            return;
        }
        this.node = node;

        objParent = obj;
        this.active_CS = active_CS;

        for (int k = 0; k < spriteIcon.Length; k++) {
            spriteIcon[k].gameObject.SetActive(false);
        }


        label_biaoti.text = node.strStageStarData[4];

        ID = int.Parse(node.strStageStarData[0]);

        //ID list
        string idList = node.strStageStarData[7];
        //num list
        string numList = node.strStageStarData[8];



        string[] idListData = idList.Split(':');
        string[] numLsitData = numList.Split(':');

        //最大四条 数据
        if (idListData.Length == labelText.Length && numLsitData.Length == labelText.Length) {
            iNeed = new int[labelText.Length];
            idNeed = new int[labelText.Length];



            for (int i = 0; i < (idListData.Length); i++) {
                string[] xy = numLsitData[i].Split('*');//第一个是模式类型， 第二个是 数量

                // xy[0] is cast to Enum_StageMode, and that enum name becomes the mode text. One
                // mode name is swapped for a different display text.
                string string_type_mode = ((Enum_StageMode)(int.Parse(xy[0]))).ToString();
                if (string_type_mode.Equals("答题模式")) {
                    string_type_mode = "最强大脑";

                }

                // Placeholders are replaced in order: "X" becomes the mode name, "Y" the required
                // count and "Z" the item's name. Template "X Y Z" with entry "2*10*300" becomes
                // the mode-2 name, then "10", then the name of item 300.
                idListData[i] = idListData[i].Replace("X", string_type_mode);




                iNeed[i] = int.Parse(xy[1]);//需要的数量

                idListData[i] = idListData[i].Replace("Y", xy[1]);

                idNeed[i] = int.Parse(xy[2]);//需要的道具ID
                xy[2] = GodBLL.publicData.Get_JiangLi_DaoJu_Name_CHN(idNeed[i]);
                idListData[i] = idListData[i].Replace("Z", xy[2]);

                labelText[i].text = idListData[i];

                //判断当前数量
                int curr = GodBLL.publicData.Activity_GetWordNum(idNeed[i].ToString());
                if (curr >= iNeed[i]) {
                    objOvered[i].SetActive(true);
                    labelNum[i].text = ConstValue.strColor_green + curr + "/" + iNeed[i] + "[-]";
                }
                else {
                    objOvered[i].SetActive(false);
                    labelNum[i].text = ConstValue.strColor_red + curr + "[-]/" + iNeed[i];

                }
            }

        }
        else {
            Debug.LogError("---活动的数据错误-暂时写的是固定的--4条数据显示---以后有时间修改为 加载的--");
        }

        // The field-9 rewards are drawn for this activity type as well.
        DaoJu_JiangLi();



    }
}
