/*
 * Runs a stepping selector over seven item heads before an endless run. Click1 calls BeginRun,
 * which picks a random target head, fixes the prize id, resets the timers and places the stepping
 * effect. Update then takes one step per interval, and after every iChange steps ChangeInterval
 * lengthens the interval. Once the interval passes fLimitInterval, the final phase keeps stepping
 * until the target head is reached and shows the final effect there. Click2 enters the game
 * through ssRoot, and Click3 closes the view.
 */
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

public class EndlessStart : MonoBehaviour {
    public GameObject[] arrHead;
    [System.NonSerializedAttribute]
    public PerDaoJu[] per;

    EndlessStart endless;
    public UILabel label_text;

    public SelectStageRoot ssRoot;
    public float fTimeShinning = 1f;
    public float fStartInterval_Min;
    public float fStartInterval_Max;
    public float fIntervalAdding;
    public int iMinChange;
    public int iMaxChange;
    public float fLimitInterval;

    float fInterval = 0f;
    int iChange = 0;
    float fTimeAccumulate = 0f;
    int iStepAccumulate = 0;

    public GameObject objEffectSteping;
    public GameObject objEffectFinal;

    public int iAimHead = 6;	// 0 1 2 3 4 5 6

    /// <summary>
    /// arrIndex maps a step position to a head, and arrUnIndex is its inverse, so
    /// arrUnIndex[iAimHead] is the position at which stepping ends.
    /// </summary>
    int[] arrIndex = new int[7];
    int[] arrUnIndex = new int[7];

    bool bFinal = false;
    public int validCount = 7;
    int num = 7;
    bool bFinish = false;

    int iHead = 0;
    int iCurHero = 0;
    Enum_ItemID selectId;	//　选取的道具id

    public BoxCollider Key1;
    public BoxCollider Key2;
    public BoxCollider Key3;



    // Use this for initialization
    void Start() {

    }

    void SetBox(bool b) {
        Key1.gameObject.SetActive(b);
        Key2.gameObject.SetActive(b);
        Key3.gameObject.SetActive(b);
    }

    void BeginRun() {
        SetBox(true);

        for (int i = 0; i < per.Length; ++i) {
            per[i].Init(endless, i);
        }

        fInterval = Random.Range(fStartInterval_Min, fStartInterval_Max);
        // Integer Random.Range excludes its upper bound, hence the +1 so that iMaxChange can be
        // chosen.
        iChange = Random.Range(iMinChange, iMaxChange + 1);
        fTimeAccumulate = 0f;
        iStepAccumulate = 0;
        iHead = 0;
        objEffectSteping.transform.localPosition = arrHead[iHead].transform.localPosition;
        objEffectFinal.SetActive(false);
        bFinal = false;
        bFinish = false;

        iAimHead = ConstTools.RandomInRange(0, 6);
        Debug.Log("    iAimHead = " + iAimHead);
        // The prize id is read from row 3 of Text.arrItemText_Endless at the target column, so it
        // is fixed before the animation starts.
        selectId = (Enum_ItemID)(int.Parse(Text.arrItemText_Endless[3, iAimHead]));

        objEffectSteping.SetActive(true);
        objEffectFinal.SetActive(false);
        ReplaceIndex();
    }

    /// <summary>
    /// Both phases share one timer: each time fTimeAccumulate exceeds fInterval, one step is taken
    /// and the timer resets. Once bFinish is set, stepping stops.
    /// </summary>
    void Update() {
        if (bFinish) return;
        if (bFinal == false) {
            fTimeAccumulate += Time.deltaTime;
            if (fTimeAccumulate > fInterval) {
                FinishOneStep();
            }
        }
        else {
            fTimeAccumulate += Time.deltaTime;
            if (fTimeAccumulate > fInterval) {
                FinishOneStep_Final();
            }
        }
    }

    void FinishOneStep() {
        fTimeAccumulate = 0f;

        // Wraps through positions 0 to 6; for example, position 6 steps back to 0.
        iHead = (iHead + 1) % num;
        objEffectSteping.transform.localPosition = arrHead[arrIndex[iHead]].transform.localPosition;
        iStepAccumulate++;

        label_text.text = Text.arrItemText_Endless[2, iHead];

        if (iStepAccumulate == iChange) {
            ChangeInterval();
        }
    }

    /// <summary>
    /// Example: fInterval 0.1, iChange 3, fIntervalAdding 0.02, fLimitInterval 0.3. Every third
    /// step the interval grows by 0.06 to 0.16, 0.22 and 0.28; the next growth gives 0.34, which is
    /// clamped to 0.3 and switches to the final phase.
    /// </summary>
    void ChangeInterval() {
        iStepAccumulate = 0;
        fInterval += fIntervalAdding * (iChange);
        if (fInterval > fLimitInterval) {
            fInterval = fLimitInterval;
            bFinal = true;
        }
    }

    /// <summary>
    /// The interval stays at fLimitInterval with no further changes, so reaching the target can
    /// take up to a full lap of seven steps.
    /// </summary>
    void FinishOneStep_Final() {
        fTimeAccumulate = 0f;

        iHead = (iHead + 1) % num;
        objEffectSteping.transform.localPosition = arrHead[arrIndex[iHead]].transform.localPosition;
        label_text.text = Text.arrItemText_Endless[2, iHead];

        if (iHead == arrUnIndex[iAimHead]) {
            objEffectFinal.SetActive(true);
            objEffectSteping.SetActive(false);
            objEffectFinal.transform.localPosition = arrHead[arrIndex[iHead]].transform.localPosition;
            bFinish = true;
            Debug.Log("iHead: " + iHead + "    selectId == " + selectId);
            SetBox(true);
        }
    }

    /// <summary>
    /// Fills arrIndex with the identity order and arrUnIndex with its inverse, so both map each i
    /// to itself.
    /// </summary>
    void RandomIndex() {
        for (int i = 0; i < num; ++i) {
            arrIndex[i] = i;
        }

        for (int i = 0; i < num; ++i) {
            arrUnIndex[arrIndex[i]] = i;
        }
    }

    /// <summary>
    /// Moves each head to the saved position of slot i through arrIndex; with the identity order
    /// from RandomIndex, every head keeps its place.
    /// </summary>
    void ReplaceIndex() {
        RandomIndex();

        Vector3[] arrPosition = new Vector3[num];
        for (int i = 0; i < num; ++i) {
            arrPosition[i] = arrHead[i].transform.localPosition;
        }
        for (int i = 0; i < num; ++i) {
            arrHead[arrIndex[i]].transform.localPosition = arrPosition[i];
        }
    }

    public void Click1() {
        Debug.Log("Click1-------抽取道具");
        BeginRun();
    }

    /// <summary>
    /// Enters the game and closes only when ssRoot is set; selectId is logged here but not passed
    /// on.
    /// </summary>
    public void Click2() {
        Debug.Log("选取的道具  selectId = " + selectId);

        if (ssRoot != null) {
            ConstValue.isEndless = true;
            ssRoot.OnEnterGame();
            Destroy(this.gameObject);
        }
    }

    public void Click3() {
        Destroy(this.gameObject);
    }
}
