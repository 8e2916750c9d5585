/*
 * Shows a level-up panel for a role form. Set_LevelupShow sizes three green bars from that level's
 * data, sets the special title and head sprite, and then calls Set_Level. Set_Level shows the
 * objLevel entry for the previous level with a pulse effect; after 0.8 s, DelayDel switches to the
 * new level's entry and destroys the effect. ClickOK calls both callbacks and then destroys the
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using static RoleData;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;
// ReSharper disable InconsistentNaming

public class LevelUp_ViewUiRoot_33 : MonoBehaviour
{
    // ReSharper disable UnusedField.Compiler
    public delegate void CallBackLoad();
    // ReSharper restore UnusedField.Compiler


// ReSharper disable InconsistentNaming
    public LevelUp_ViewUiRoot_33.CallBackLoad OnCallBackLoad;
    /// <summary>
    /// ClickOK invokes OnCallBackLoad first and then this one; either may be null.
    /// </summary>
    public LevelUp_ViewUiRoot_33.CallBackLoad OnCallBack_HuaZhuangJian;
// ReSharper restore InconsistentNaming

    public UILabel lable_11;
    public UILabel label_12;
    public UILabel lable_21;
    public UILabel label_22;
    
    /// <summary>
    /// Keeps the level that Set_Level accepted, so DelayDel can read it after its wait.
    /// </summary>
    private int iLevel = 1;
    public GameObject[] objLevel;
    private GameObject objEff;

    // ReSharper disable InconsistentNaming
    private string str_eff = "Eff_UI_HuxiBoom";
    // ReSharper restore InconsistentNaming
    public UIPanel panel_main;

    public UISprite[] spriteLine_Green;
    /// <summary>
    /// The bars are 30 high, at most 250 wide and at least 30 wide (spWAddi), so a rate from 0 to 1
    /// maps to a width from 30 to 250.
    /// </summary>
    private int sprite_H = 30;
    private int sprite_W = 250;
    private int spWAddi = 30;

    public UILabel labelSpecial;
    public UISprite spriteHead;
    // ReSharper disable InconsistentNaming
    // Use this for initialization
	void Start ()
	{
        var eff = ConstTools.NewPrefab_Effect(Enum_Effect_DanMu_UI.Eff_DanMu_Center_UpdateSuccessful.ToString(), panel_main.transform);
        eff.transform.localPosition = new Vector3(0, 0, 0);
	}
    
    // ReSharper restore InconsistentNaming

    private void Set_Level(int iLevel)
    {
        // Only levels 2 to 5 are accepted, because entry iLevel-2 is shown now and iLevel-1 later;
        // level 5 therefore needs at least four objLevel entries.
        if (iLevel < 2 || iLevel > 5)
        {
            Debug.LogError("level  error!!!!");
            return;
        }

        this.iLevel = iLevel;

        // The effect is parented to the previous level's entry and kept in objEff so DelayDel can
        // remove it.
        objEff = ConstTools.NewPrefab_Effect(str_eff, objLevel[iLevel - 2].transform);
        for (int i = 0; i < objLevel.Length; i++)
        {
            if (i == (iLevel - 2))
            {
                objLevel[i].SetActive(true);
            }
            else
            {
                objLevel[i].SetActive(false);
            }
        }

        StartCoroutine(DelayDel());
    }

    IEnumerator DelayDel()
    {
        yield return new WaitForSeconds(0.8f);
        for (int i = 0; i < objLevel.Length; i++)
        {
            
            // The new level's entry is shown now; for example, iLevel 3 first shows index 1 and
            // then index 2.
            if (i == (iLevel - 1))
            {
                objLevel[i].SetActive(true);
            }
            else
            {
                objLevel[i].SetActive(false);
            }
        }

        if (objEff != null)
        {
            DestroyImmediate(objEff);
        }
        StopCoroutine("DelayDel");
    }

    public void ClickOK()
    {
        if (OnCallBackLoad != null)
            OnCallBackLoad();

        if (OnCallBack_HuaZhuangJian != null)
            OnCallBack_HuaZhuangJian();

        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    public void Set_LevelupShow(NSNS_FormType eForm , int iLevel)
    {
        SetData_OnTheBar(eForm , iLevel);

        
        labelSpecial.text = GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.SpecialDescribe_Title);
        spriteHead.spriteName = GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.HeadSprite);

        Set_Level(iLevel);
    }

    private void SetData_OnTheBar(NSNS_FormType eForm, int iLevel)
    {
        // Level data is indexed from zero, hence iLevel - 1. Parsing with the invariant culture
        // expects '.' as the decimal mark whatever the device locale.
        float tempF_SpeedTime = float.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.SpeedUp_Time, iLevel - 1), System.Globalization.CultureInfo.InvariantCulture);
        float tempF_SpeedTime_Rate = GodBLL.publicData.GetRate_OnSpecial(PublicData.Enum_PlayerSpecial.Common_SpeedUp_Time, tempF_SpeedTime);
        // For example, a rate of 0.5 gives 0.5 × (250 − 30) + 30 = 140.
        int iSpeeUpWidth = (int)(tempF_SpeedTime_Rate * (sprite_W - spWAddi) + spWAddi);


        float tempF_Gold =float.Parse( GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.GoldBonus, iLevel - 1), System.Globalization.CultureInfo.InvariantCulture);
        float tempF_GoldRate = GodBLL.publicData.GetRate_OnSpecial(PublicData.Enum_PlayerSpecial.Common_GoldBonus, tempF_Gold);
        int iGoldWidth= (int)(tempF_GoldRate * (sprite_W - spWAddi) + spWAddi);

        float tempF_SpecilRateEffectValue = float.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.SpecialDescribe_DataWithLevel, iLevel - 1), System.Globalization.CultureInfo.InvariantCulture);
        // The third bar uses the role's own special type instead of a common one.
        PublicData.Enum_PlayerSpecial eSpecil = GodBLL.publicData.GetRoleSpecialType(eForm);
        float fSpecilValue_Rate = GodBLL.publicData.GetRate_OnSpecial(eSpecil, tempF_SpecilRateEffectValue);
        int iSpecilWidth = (int)(fSpecilValue_Rate * (sprite_W - spWAddi) + spWAddi);

        SetNewUI_Data(iSpeeUpWidth, iGoldWidth, iSpecilWidth);
    }

    private void SetNewUI_Data(int iValue_1, int iValue_2, int iValue_3)
    {
        // Only the first width is range-checked; if it is outside 0 to 250, no bar is changed.
        if (iValue_1 < 0 || iValue_1 > sprite_W)
        {
            Debug.LogError("新版UI的一些基础数据---错误---------------");
            return;
        }

        Debug.Log("preW------------" + 1);
        spriteLine_Green[0].width = iValue_1;
        spriteLine_Green[0].height = sprite_H;

        spriteLine_Green[1].width = iValue_2;
        spriteLine_Green[1].height = sprite_H;

        spriteLine_Green[2].width = iValue_3;
        spriteLine_Green[2].height = sprite_H;
    }
}
