/*
 * Handles the role purchase screen. InitHero3D keeps the given 3D hero object and shows its
 * current model. ClickBuy charges the current role's price in gold and records the purchase in
 * PlayerPrefs. OnDestroy removes the 3D hero object together with the screen.
 */
using UnityEngine;

/// <summary>
/// 选择斗士界面：购买斗士(金币)，显示3D斗士
/// </summary>
public class SelectRoleUiRoot : MonoBehaviour
{
    /// <summary>
    /// 每个斗士(RoleData.RoleType)是否已购买的存档key
    /// </summary>
    public static string[] strKey = new string[] { "KeyBuyHero_HuoYanShen", "KeyBuyHero_GuangHuiShen", "KeyBuyHero_TuoShen", "KeyBuyHero_TianShen", "KeyBuyHero_ShuiShen" };

    private GameObject objHero3D;

    public void InitHero3D(GameObject objHero3D)
    {
        this.objHero3D = objHero3D;
        objHero3D.GetComponentInChildren<Role3D>().ShowCharacter();
    }

    /// <summary>
    /// 用金币购买当前的斗士，金币不够时提示
    /// </summary>
    public void ClickBuy()
    {
        int iType = (int)GodBLL.roleType;
        // Prices and strKey are both indexed by the role type's integer value, so their order must
        // follow RoleData.RoleType.
        int iPrice = GodBLL.publicData.data_BuyRole[iType];
        if (GodBLL.publicData.attrJinBi < iPrice)
        {
            // Nothing is charged or stored when gold is short.
            MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "金币不足", null, null);
            return;
        }
        GodBLL.publicData.JinBi_Cut(iPrice);
        // The stored value is the role index as text: index 2 stores "2" under the third key. Save
        // writes it out immediately.
        PlayerPrefs.SetString(strKey[iType], iType.ToString());
        PlayerPrefs.Save();
    }

    void OnDestroy()
    {
        if (objHero3D)
        {
            Destroy(objHero3D);
        }
    }
}
