/*
 * Mission page of the pause menu. Start finds the God and UI roots and calls InitMissionData.
 * ClickButton1 hands off to the item shop through Footprint_CS, and ClickButton4 returns from it.
 * JiangLi builds a daily-login grid under objParent.
 */
using UnityEngine;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

public class MissonView : MonoBehaviour
{
    GameObject objGod;
    GameObject objUI;
    GameObject objPause;
    [HideInInspector]
    public int iEnterType;


    public GameObject[] button;                 // 0:道具,  1:继续游戏,  2：重新开始,   3：退出关卡   4:返回
    public GameObject[] Mark;

    MissionData mission;                        // 任务信息
    public UILabel[] labelMission;              // 任务文字

    GameObject[] objMission_bg;
    public GameObject objParent;                // 签到奖励父类
    private void Start()
    {
        objGod = GameObject.Find(Enum_PoolName.God.ToString()).gameObject;
        objUI = GameObject.Find(Enum_PoolName.UI.ToString()).gameObject;
        objPause = this.gameObject;
        Debug.Log("---这里刷新任务列表---------objGod: " + objGod + "  objUI: " + objUI + "  objPause: " + objPause);
        InitMissionData();
    }
    public void InitMissionData()
    {
        objMission_bg = new GameObject[3];
        string strPath = "accountMissionLine 1";
        GameObject objTemp = Resources.Load("Prefabs/UI/" + strPath) as GameObject;
        int len = GodBLL.missionData.iMissionNum;
        Debug.Log("len = " + len);
    }
    /// <summary>
    /// Shows the completion mark at index, which must lie within Mark.
    /// </summary>
    public void SetComplete(int index)
    {
        Mark[index].SetActive(true);
    }
    public void ClickButton1()
    {
        Debug.Log("点击道具");
        Transform obj = ConstTools.NewPrefab(Enum_PrefabName.DaoJuUiRoot_new.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (obj) {
            // These settings and the hiding happen only if the shop prefab was created. The page
            // goes to Footprint_CS.PressIn before it is deactivated.
            ConstValue.iDaoJuState = 2;
            Footprint_CS.isOpenFoot = true;
            Footprint_CS.PressIn(this.gameObject);
            this.gameObject.SetActive(false);
        }
    }
    public void ClickButton3()
    {
    }

    public void ClickButton4()
    {
        // Does nothing unless a footprint is open. Otherwise the object from Footprint_CS.Popup is
        // shown again, the footprint is cleared and this page is destroyed.
        if (Footprint_CS.isOpenFoot) {
            Footprint_CS.Popup().obj.SetActive(true);
            Footprint_CS.Clear();
            Destroy(this.gameObject);
        }
    }

    public void JiangLi()
    {
        GameObject objTemp = Resources.Load("Prefabs/UI/dayLogin") as GameObject;
        // One cell is built per row of OneDayUiRoot.pos, using that row's first two values as
        // local x and y.
        int len = OneDayUiRoot.pos.GetLength(0);
        int index = 0;
        // A missing or empty saved value counts as day 1. A non-numeric value makes int.Parse
        // throw.
        string str = PlayerPrefs.GetString(Enum_PlayerPrefsKey.KeySavedLogin.ToString());
        if (string.IsNullOrEmpty(str)) {
            index = 1;
        } else {
            index = int.Parse(str);
        }
        for (int i = 0; i < len; i++) {
            GameObject objParentTemp = Instantiate(objTemp, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            objParentTemp.transform.parent = objParent.transform;
            objParentTemp.transform.name = "day " + (i + 1);
            objParentTemp.transform.localPosition = new Vector3(OneDayUiRoot.pos[i, 0], OneDayUiRoot.pos[i, 1], 0);
            objParentTemp.transform.localScale = new Vector3(1, 1, 1);
            // Cells before the saved day show "ok" and the rest show "no". For example, a saved
            // "3" marks days 1 and 2 ok and days 3 onward no.
            if (i < index - 1) {
                objParentTemp.transform.FindChild("ok").gameObject.SetActive(true);
                objParentTemp.transform.FindChild("no").gameObject.SetActive(false);
            } else {
                objParentTemp.transform.FindChild("ok").gameObject.SetActive(false);
                objParentTemp.transform.FindChild("no").gameObject.SetActive(true);
            }
            objParentTemp.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "第" + (i + 1) + "天";
            objParentTemp.transform.FindChild("no/UI_liudongStar").gameObject.SetActive(false);
        }
    }
}
