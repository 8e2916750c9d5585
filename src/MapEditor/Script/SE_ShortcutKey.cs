/*
 * Spawns a playable stage from the editor and hides the editor's own children while it runs.
 * LoadStage stores the stage name, spawns the game root from the pool, links a loading screen to
 * it and starts watching. Update then shows the children again once the spawned object reference
 * tests false, as it does after the object is destroyed.
 */
using UnityEngine;

public class SE_ShortcutKey : MonoBehaviour {
    public GameObject objStraightGround;
    public GameObject objCornerGround;
    public GameObject objDiWuList;
    GameObject objGame;
    bool isStartCheck = false;

	// Use this for initialization
	void Start () {
        // Calls both init steps, awake first, and only when an instance exists.
        if (GodBLL.ins) { GodBLL.ins.InitAwake(); GodBLL.ins.InitStart(); }
	}
	
	// Update is called once per frame
	void Update () {
        if (isStartCheck)
        {
            // Unity's bool test on a GameObject is false once the object has been destroyed. The
            // flag is cleared first, so the children are shown only once per load.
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
            objGame = PathologicalGames.PoolManager.Pools[Enum_PoolName.God.ToString()].Spawn(stageObj.transform).gameObject;
            GameObject objLoading = Instantiate(Resources.Load(dradevan.Tools.ConstTools.GetPrefabPath("BigLoadingRoot", Enum_PrefabType.UI))) as GameObject;
            // The loading screen gets the game's current logic object. The cast yields null when
            // that object is not a GameMainBLL.
            objLoading.GetComponent<BigLoadingBLL>().game = objGame.GetComponent<GameRootBLL>().currentBLL as GameMainBLL;
            // The children are hidden only after a prefab was found. A failed Resources.Load
            // leaves the editor unchanged and the watch flag off.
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
