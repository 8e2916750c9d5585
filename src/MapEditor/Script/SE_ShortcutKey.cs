using UnityEngine;

public class SE_ShortcutKey : MonoBehaviour {
    public GameObject objStraightGround;
    public GameObject objCornerGround;
    public GameObject objDiWuList;
    GameObject objGame;
    bool isStartCheck = false;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        if (isStartCheck)
        {
            if (!objGame)
            {
                isStartCheck = false;
                ChildEvent(true);
            }
        }
	}

    public void LoadStage(string stageName)
    {
        string stagePath = dradevan.Tools.ConstTools.GetPrefabPath("GameMainRoot", Enum_PrefabType.UI);
        GameObject stageObj = Resources.Load(stagePath) as GameObject;
        if (stageObj)
        {
            dradevan.Tools.ConstValue.SetTempValue(dradevan.Tools.ConstValue.TempKeys.StageName, stageName);
            objGame = Instantiate(stageObj) as GameObject;
            ChildEvent(false);
            isStartCheck = true;
        }
    }

    void ChildEvent(bool show)
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Transform child = this.transform.GetChild(i);
            child.gameObject.SetActive(show);
        }
    }
}
