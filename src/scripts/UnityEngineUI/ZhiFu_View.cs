/*
 * Payment confirmation panel. InitData_ZhiFu stores the pay code, shows its enum name as the
 * product and its arrRMB price in both the price and total labels, then shows the panel. ClickX
 * and ClickOK both only hide it.
 */
using UnityEngine;

public class ZhiFu_View : MonoBehaviour {
    public UILabel label_mingCheng;
    public UILabel label_gongYingShang;
    public UILabel label_shangPin;
    public UILabel label_jiaGe;
    public UILabel label_shuLiang;
    public UILabel label_zhiFuJinE;

    private int ID;
    private int jiaGe;
    private string shangPin;
    private SomeCode.Enum_PayCodeType ID_SomeCode = SomeCode.Enum_PayCodeType.冲关大礼包;
    private void Start() {

    }

    /// <summary>
    /// 调用该方法初始化数据
    /// </summary>
    /// <param name="ID_SomeCode"></param>
    public void InitData_ZhiFu(SomeCode.Enum_PayCodeType ID_SomeCode) {
        if (string.IsNullOrEmpty(ID_SomeCode.ToString())) {
            return;
        }
        this.ID_SomeCode = ID_SomeCode;
        shangPin = ID_SomeCode.ToString();
        // The price is indexed by the enum's integer value, so arrRMB must follow the enum's
        // order.
        jiaGe = SomeCode.arrRMB[(int)ID_SomeCode];
        label_shangPin.text = dradevan.Tools.ConstValue.strColor_green + shangPin + "[-]";
        label_jiaGe.text = dradevan.Tools.ConstValue.strColor_green + jiaGe + "[-]元";
        label_zhiFuJinE.text = dradevan.Tools.ConstValue.strColor_green + jiaGe + "[-]元";
        ShowHideSelf(true);
    }

    /// <summary>
    /// 显示或者隐藏自己
    /// </summary>
    /// <param name="show"></param>
    private void ShowHideSelf(bool show) {
        gameObject.SetActive(show);
    }

    public void ClickX() {
        ShowHideSelf(false);
    }

    public void ClickOK() {
        // OK only hides the panel; no payment is started here.
        ClickX();
    }
}
