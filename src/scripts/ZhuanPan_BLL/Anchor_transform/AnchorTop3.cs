/*
 * Draws a top heart bar. DrawHeart writes "x" plus the count into label_num. DrawHeart_DaoJu
 * writes the HP item count into the first label_daoju_right of GameMainBLL's uiRootBLL. AddHp
 * plays an effect under obj4, raises iHeart and redraws both. The Start switch does nothing for
 * any state.
 */
using UnityEngine;
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;
using dradevan;
using Debug = dradevan.Tools.Debug;

public class AnchorTop3 : MonoBehaviour {
    public enum Enum_LT_TYPE {//
        None,
        Heart,
        Level,
        ChengJiu,
        Heart_Add

    }
    public GameObject objAnchorTop3;
    public AnchorTop3 anchorTop3;
    public Enum_LT_TYPE stateScript;

    public UILabel label_num;
    public UILabel label_level;
    public GameObject obj1, obj2, obj3;
    public GameObject obj4, obj5;

    Enum_ItemID itemType_Hp = Enum_ItemID.HPItem;
    // Use this for initialization
    void Start() {
        switch (stateScript) {
            default:
                break;
            case Enum_LT_TYPE.None:

                break;
            case Enum_LT_TYPE.Heart:
                break;
            case Enum_LT_TYPE.Level:
                break;
            case Enum_LT_TYPE.ChengJiu:
                break;
            case Enum_LT_TYPE.Heart_Add:
                break;

        }
    }


    /// <summary>
    /// The label is activated on every call. curr 3 shows "x3".
    /// </summary>
    public void DrawHeart(int curr) {
        label_num.gameObject.SetActive(true);
        label_num.text = "x" + curr;
    }
    public void HideHeart(bool b) {
        objAnchorTop3.SetActive(b);
    }


    public void ClickAdd() {//点击左上的 加号

        // Only reads and logs the HP item count.
        int curr = GodBLL.publicData.GetItemNum(itemType_Hp);
        Debug.Log("点击左上的 加号   加血   curr = " + curr);

    }

    public void DrawHeart_DaoJu() {


        // Nothing is drawn unless publicData, GameMainBLL.ins and its uiRootBLL all exist.
        if (GodBLL.publicData != null && GameMainBLL.ins != null && GameMainBLL.ins.uiRootBLL != null) {

            int curr = GodBLL.publicData.GetItemNum(Enum_ItemID.HPItem);


            // A negative count shows as 0 without touching the stored value. Up to 999 the number
            // is shown at size 26, and above that "∞" is shown at size 36, so 1000 shows "∞".
            if (curr <= 0) {
                curr = 0;
            }
            if (curr <= 999) {

                GameMainBLL.ins.uiRootBLL.label_daoju_right[0].gameObject.GetComponent<UILabel>().fontSize = 26;

                GameMainBLL.ins.uiRootBLL.label_daoju_right[0].text = curr + string.Empty;
            }
            else {
                GameMainBLL.ins.uiRootBLL.label_daoju_right[0].gameObject.GetComponent<UILabel>().fontSize = 36;

                GameMainBLL.ins.uiRootBLL.label_daoju_right[0].text = "∞";

            }
        }

    }
    //加血
    void AddHp() {
        // The effect plays first, then the heart count rises, then both displays redraw. This
        // requires PlayerManager.ins.
        InitFlash();
        PlayerManager.ins.iHeart++;
        DrawHeart((int)PlayerManager.ins.iHeart);
        DrawHeart_DaoJu();
    }

    void InitFlash() {


        // Runs only when obj4 is set. Each call loads the prefab from Resources and attaches a new
        // copy to obj4.
        if (obj4) {

            GameObject eff_sriteNamePao = Resources.Load("Prefabs/Effect/Effect_StageStarBomb") as GameObject;
            GameObject obj_sriteNamePao = Object.Instantiate(eff_sriteNamePao, Vector3.zero, Quaternion.identity) as GameObject;

            if (obj_sriteNamePao) {

                obj_sriteNamePao.transform.parent = obj4.transform;
                // Placed 80 units right of obj4 at unit scale. The prefab must carry EffectAnim5,
                // whose Init starts it.
                obj_sriteNamePao.transform.localPosition = new Vector3(80, 0, 0);
                obj_sriteNamePao.transform.localScale = new Vector3(1, 1, 1);
                obj_sriteNamePao.SetActive(true);



                obj_sriteNamePao.transform.GetComponent<EffectAnim5>().Init();

            }
        }

    }


}
