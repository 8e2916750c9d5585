/*
 * Pause menu for endless mode. Awake switches the game to paused only if it was running, and
 * OnDestroy always sets it back to running, so each button that destroys the menu leaves the state
 * running. Start saves the distance as the high score once it reaches the stored best. The buttons
 * open the gift or equipment views, resume, return to the main menu, or restart through the
 * loading screen.
 */
using UnityEngine;
using PathologicalGames;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

/// 无尽模式 - 暂停界面
public class GamePause_Endless : MonoBehaviour {

    public GameObject objGameMainBLL;

    public UILabel label_2;
    public UILabel label_5;

    public NumToSprite_CS numToSprite_CS;

    public GameObject objKeyEffect;

    void Awake() {
        if (GodBLL.gameState == Enum_GameState.Game_Running) {
            GodBLL.gameState = Enum_GameState.Game_UI_Pause;
        }

    }

    void OnDestroy() {
        GodBLL.gameState = Enum_GameState.Game_Running;
    }

    void Start() {
        // Only a strictly higher stored best hides label_5, so an equal distance counts as a
        // record and is saved.
        if (GodBLL.HighMeter > PlayerManager.ins.attrSumStraightDis) {
            label_5.gameObject.SetActive(false);
        }
        else {
            GodBLL.ins.SaveHighScore(PlayerManager.ins.attrSumStraightDis);
            label_5.gameObject.SetActive(true);
        }

        label_2.gameObject.SetActive(false);

        numToSprite_CS.SetNum(PlayerManager.ins.attrSumStraightDis, NumToSprite_CS.Enum_NumNameType._s);

    }

    /// 充关礼包
    public void Click_LiBao_ChongGuan() {
        Transform trans = ConstTools.NewPrefab(Enum_PrefabName.LiBaoViewUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());

        if (trans) {
            trans.localPosition = new Vector3(-6000, 6000, 0);
            trans.GetComponent<new_LiBaoView_CS>().InitLiBaoView(30001);

        }

    }

    /// 装备按钮
    public void Click_DaoJu() {
        // Hides the pause menu instead of destroying it and gives DaoJuUiRoot a reference to it,
        // so the paused state set in Awake stays in effect.
        Debug.Log("Click_DaoJu " + objGameMainBLL);
        DaoJuUiRoot.typeEnter = DaoJuUiRoot.EnumTypeEnter.DaoJu_LiBao_Game;

        Transform trans = ConstTools.NewPrefab(Enum_PrefabName.DaoJuUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());

        if (trans) {
            DaoJuUiRoot script = trans.GetComponent<DaoJuUiRoot>();
            script.pauseEndless = this.gameObject.GetComponent<GamePause_Endless>();

            this.gameObject.SetActive(false);
        }
    }


    /// click [ X ]
    public void ClickX() {
        // Sets the paused state before Resume; OnDestroy then switches it to running when the menu
        // is removed at frame end.
        GodBLL.gameState = Enum_GameState.Game_UI_Pause;
        GameMainBLL.ins.Resume();
        Destroy(this.gameObject);
    }

    /// click [ 回主页 ]
    public void ClickBack() {
        Debug.Log("主页  objGameMainBLL: " + objGameMainBLL);
        // Reports the stage as failed and quit before loading the main menu and removing the game
        // root and this menu.
        CountTools.UM_StageFail(999);
        CountTools.UM_StageStart(-1);
        CountTools.UM_Event_QuitStage(CountTools.Enum_UM_EventID.Event_QuitStage);

        GodBLL.ins.LoadMainMenu();
        if (objGameMainBLL != null) {
            Destroy(objGameMainBLL);
        }
        if (this.gameObject != null) {
            DestroyImmediate(this.gameObject);
        }

    }

    public void ClickRestart() {
        // Same restart as the account screen, except that the game root is destroyed at once
        // before the loading root spawns.
        SelectStageRoot.ID_Endless = dradevan.Item.Enum_ItemID_Endless.None;
        ConstValue.isEndless = true;

        string path = ConstTools.GetPrefabPath("BigLoadingRoot", Enum_PrefabType.UI);
        GameObject go = Resources.Load(path) as GameObject;
        if (go) {
            ConstValue.isScreenTouch = false;
            DestroyImmediate(objGameMainBLL);
            Transform tLoading = PoolManager.Pools[Enum_PoolName.God.ToString()].Spawn(go.transform);
            DestroyImmediate(this.gameObject);
        }

    }

    public void DelObj() {
        // Clears the start-view flag, calls JumpDaoJiShi on GameMainBLL and closes the menu.
        GodBLL.isGameStartView = false;
        GameMainBLL.ins.JumpDaoJiShi();
        Destroy(this.gameObject);
    }

}
