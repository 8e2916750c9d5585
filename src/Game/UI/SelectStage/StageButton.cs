/*
 * Configures one stage button in a centring list. Init stores the stage number, open flag and
 * SelectStageRoot, and sets the label. It enables UICenterOnChild only on the current stage while
 * ConstValue.isMiddle is set, shows stars for stages 1 to 10 and tints the current stage green.
 * OnFinished, hooked to the centring callback in Start, clears isMiddle and turns centring off
 * once the current stage is reached. ClickButton enters open stages through
 * SelectStageRoot.ClickStage and shows a notice for closed ones.
 */
using UnityEngine;
using dradevan.Tools;
public class StageButton : MonoBehaviour
{
    public SelectStageRoot selectRoot;
    public int iStage;
    private bool isOpened;
    public GameObject button;
    public GameObject objStar;
    private UILabel labelState;

    private UICenterOnChild child;

    void Start()
    {
        child = gameObject.gameObject.GetComponent<UICenterOnChild>();
        child.onFinished = OnFinished;
    }

    /// <summary>
    ///   当上一个Stick停下时触发，我们重写该方法以达到转到选中关卡的效果
    /// </summary>
    void OnFinished()
    {
        if (ConstValue.isMiddle)
        {
            // The first button whose callback fires clears the shared flag, whether or not it is
            // the current stage.
            ConstValue.isMiddle = false;
            dradevan.Tools.Debug.Log("iStage = " + iStage + "   dradevan.Tools.ConstValue.iStageIndex = " + ConstValue.iStageIndex);
            if (iStage == ConstValue.iStageIndex)
            {
                child.enabled = false;
            }
        }

    }

    public void Init(int id, bool isOpen, SelectStageRoot selectRoot)
    {
        isOpened = isOpen;
        iStage = id;
        this.selectRoot = selectRoot;


        // The label is found at the child path "button/Label".
        labelState = gameObject.transform.FindChild("button/Label").GetComponent<UILabel>();
        labelState.text = "第" + iStage.ToString() + "关";

        if (iStage == ConstValue.iStageIndex && ConstValue.isMiddle)
        {
            gameObject.transform.GetComponent<UICenterOnChild>().enabled = true;
        }
        else
        {
            gameObject.transform.GetComponent<UICenterOnChild>().enabled = false;
        }

        if (iStage <= 10)
        {
            objStar.SetActive(true);
        }
        else
        {
            objStar.SetActive(false);
        }


        if (iStage == ConstValue.iStageIndex)
        {
            button.transform.FindChild("Background").GetComponent<UISprite>().color = Color.green;
        }
    }
    public void ClickButton()
    {
        if (isOpened)
        {
            selectRoot.ClickStage(iStage);
        }
        else
        {
            dradevan.Tools.Debug.Log("<" + iStage + ">尚未开启");
            Transform messageBox = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "该关卡尚未开启");
            // The notice has a single confirm button and no flashing button.
            MessageBox.SetMessageBox(messageBox, MessageBox.Enum_ButtonFlash.None, "确定",
                string.Empty, "UI_anniu_05", "UI_anniu_05_2", string.Empty, string.Empty);
        }
    }
}
