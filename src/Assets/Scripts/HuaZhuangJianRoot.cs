/*
 * Runs a screen for choosing and upgrading one of four playable forms. iForm holds the form on
 * show, and arrows, swipes and icon clicks change it. Each change plays a voice clip, slides the
 * icon strip and moves the info panel out and back in, and the panel is redrawn while it is out of
 * view. DrawAttr builds the whole panel from three sources: table data in GodBLL.publicData, the
 * bought flag stored as the PlayerPrefs key "Unlock_" plus the form name, and the trial level from
 * Active_Data_Static. Unlocks, upgrades and purchases change that shared state, then call Init or
 * DrawAttr to redraw. Hold buttons turn the 3D role in Update, and it keeps turning for a short
 * time after release while slowing down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;

public class HuaZhuangJianRoot : MonoBehaviour
{
    public GameObject objOtherParent;
    public GameObject objParent_LT;
    /// <summary>
    /// Parent that LoadTop_LR passes to GodBLL so the gold display is built in the top-right
    /// corner.
    /// </summary>
    public GameObject objParent_RT;
    public GameObject objTop;

	public GameObject objParent;
	public UILabel labelName;
	public UILabel labelJinBi;
	public UILabel labelGet;
	public UILabel labelBaseSpeed;
	public UILabel labelSkillSpeed;
	public UILabel labelName2;
	public UILabel labelSpecialTitle;
	public UISprite spriteLine1;
	public UISprite spriteLine2;
	public UISprite spriteSelecet;

	public GameObject objParent_1;

	public GameObject objLv;
	/// <summary>
	/// Taken from objLv in Start. It can be null, so DrawAttr checks it before showing the level
	/// number.
	/// </summary>
	private NumToSprite_CS numToSprite_cs;
	/// <summary>
	/// Index of the form on show. It is cast to RoleData.NSNS_FormType and also used to index
	/// GodBLL.NSNS_formData. The arrow handlers keep it within 0..3.
	/// </summary>
	private int iForm = 0;

	/// <summary>
	/// Amount added to fRotateCur per second while a rotate button is held. The slow-down after
	/// release starts from this rate.
	/// </summary>
	public float fBaseRotateRate = 72f;

	public Role3D the3D_Root;

	/// <summary>
	/// Angle passed to the RotateTheRole method of the_3D_Root. It only builds up while rotating,
	/// and every Init sets it back to 0.
	/// </summary>
	private float fRotateCur = 0;
	/// <summary>
	/// Held flags. They are set by OnLeftPress/OnRightPress and cleared by the matching release.
	/// </summary>
	private bool bLeftRotate = false;
	private bool bRightRotate = false;

	/// <summary>
	/// Slow-down flags. A release sets one, and Update clears it once fContinousTime has passed. A
	/// new press clears both.
	/// </summary>
	private bool bLeftRotating = false;
	private bool bRightRotating = false;

	/// <summary>
	/// Time passed in the current slow-down. Each release sets it back to 0.
	/// </summary>
	private float fTimeCur = 0f;
	private float fContinousTime = 1.5f;

	public int[] arrRoleId;

	public GameObject objIcons;
	public GameObject objInfo;

	public GameObject objPanel_Over3D;

	public GameObject obj3D_Eff;

	/// <summary>
	/// posInfoShow is read in Start before any tween moves objInfo. posInfoOut keeps the same y and
	/// moves x to 600, so the panel slides out sideways.
	/// </summary>
	private Vector3 posInfoShow;
	private Vector3 posInfoOut;

	public GameObject[] objStar_1;
	public GameObject[] objStar_2;

	public GameObject objIcon_jinbi;

	public GameObject obj_xz;
	public GameObject obj_yxz_1;
	public GameObject obj_yxz_2;

	public GameObject obj_yijiesuo;
	public GameObject obj_weijiesuo;

	public UILabel label_jinbi;
	public UILabel label_Drop;
	public UILabel labelType;

	public UISprite sprite_Drop;

	public GameObject objJinBi;
	public GameObject objChengJiu;

	public Camera camera3D;
	public Camera camera2D_over3D;

	public SpriteToLabel unlockOneKey;

	public UILabel label_XiaoGuo;
	public UISprite sprite_XiaoGuo;

	public GameObject objAfterBuy;
	public GameObject objBeforeBuy;

	private Transform transEff;

	public Transform transBackEffectParent;

	public GameObject objFirstStep_TeachUnlock;

	public UISprite spriteTextBack;

	public GameObject bnLevelUp;
	public GameObject bnLevelUp_Gray;
	public GameObject objLevelMax;

	public GameObject objTest;
	public UILabel labelTestNum;

	/// <summary>
	/// Three bars in each array. Index 0 is speed-up time, 1 is gold bonus and 2 is the special
	/// stat, in the order SetNewUI_Data fills them.
	/// </summary>
	public UISprite[] spriteLine_Green;
	public UISprite[] spriteLine_Yellow;

	public GameObject objLB_1;
	public GameObject objLB_2;

	string strPoolName;

	public GameObject objXZ_atTeach;

	/// <summary>
	/// Voice clip started by the last PlayRoleSound. The next call pauses it.
	/// </summary>
	AudioSource soundRole = null;

	/// <summary>
	/// PlayerPrefs key that stores the chosen form index.
	/// </summary>
	string keyForm = Enum_PlayerPrefsKey.KeyUseForm.ToString();


	void Awake()
	{
		// Awake runs before Start, so the voice pool already exists under this object when Start
		// first calls PlayRoleSound.
		strPoolName = Enum_PoolName.SoundRoleTalk.ToString();
		ObjectManager.LoadPrefab(Enum_PoolName.God.ToString(), "Pool_SoundRoleTalk", this.transform);
	}

	void Start()
	{
		// Local positions of the icon strip for each form, stepping 90 along -x. For example, form
		// 2 puts the strip at x = -180. Init reads them through IconCircle, so they must be filled
		// first.
		arrPosition[0] = Vector3.zero;
		arrPosition[1] = Vector3.zero - 90 * Vector3.right;
		arrPosition[2] = Vector3.zero - 180 * Vector3.right;
		arrPosition[3] = Vector3.zero - 270 * Vector3.right;

		posInfoShow = objInfo.transform.localPosition;
		posInfoOut = new Vector3(600, objInfo.transform.localPosition.y, 0);

		numToSprite_cs = objLv.GetComponent<NumToSprite_CS>();

		// Must run before iForm is read, so that a chosen form the player no longer owns is reset
		// first.
		CheckFormType();

		// EnumLength means no form is chosen, and the screen then opens on index 0.
		iForm = (int)GodBLL.formType_NSNS;
		if (GodBLL.formType_NSNS == RoleData.NSNS_FormType.EnumLength)
		{
			iForm = 0;
		}

        this.LoadTop_LR();

		this.PlayRoleSound();

		Init(true);

		string keyTeachOpenFenSi = Enum_PlayerPrefsKey.KeyTeachOpenFenSi.ToString();
		// First-visit tutorial. It runs when the teach flag is not set, iStageIndexMax is 2 and no
		// form is chosen. Gift pushes are blocked and the unlock teach step is shown.
		if (ConstTools.GetPlayerPrefsState(keyTeachOpenFenSi) != 1  && ConstValue.iStageIndexMax == 2 && GodBLL.formType_NSNS == RoleData.NSNS_FormType.EnumLength)
		{
			LiBaoPushBLL.bPushForbidden = true;
			objFirstStep_TeachUnlock.SetActive(true);

			spriteTextBack.spriteName = "ksyx";
			spriteTextBack.MakePixelPerfect();
		}

		ConstTools.NewPrefab_Effect("Eff_UI_MainStage", transBackEffectParent);
	}

	void CheckFormType()
	{
		// A chosen form is kept only if it was bought or has a trial level above zero. Otherwise
		// GodBLL resets the choice to none.
		if (GodBLL.formType_NSNS != RoleData.NSNS_FormType.EnumLength)
		{
			string strKey = strUnlock + GodBLL.formType_NSNS.ToString();
			bool bUnlock = PlayerPrefs.HasKey(strKey);
			if (!bUnlock)
			{
				int iOpenNowLv = 0;
				int iLvLimit = 3;
				// iLvLimit and iOpenNowLv are filled by ref. The starting 3 and 0 remain if the
				// call leaves them unchanged.
				Active_Data_Static.ins.GetActive_JiangLi_FormType(GodBLL.formType_NSNS, ref iLvLimit, ref iOpenNowLv);
				if (iOpenNowLv <= 0)
				{
					GodBLL.ResetFormType();
				}
			}
		}
	}

	/// <summary>
	/// With bFirstShow true, the icons snap into place and the panel is drawn at once. Otherwise
	/// the panel moves out first, and DrawAttr runs in RightText_ComeIn, so the text changes while
	/// it is off screen.
	/// </summary>
	void Init(bool bFirstShow)
	{
		fRotateCur = 0f;
		IconCircle(bFirstShow);

		if (bFirstShow)
		{
			the3D_Root.ShowCharacter();
			DrawAttr();
		}
		else
		{
			the3D_Root.ShowCharacter(iForm);
			RightText_GoOut();
		}
	}

	/// <summary>
	/// Shows the two "selected" markers and hides the select button, or the reverse.
	/// </summary>
	private void SetShow_XZ_YXZ(bool isSelected)
	{
		obj_xz.SetActive(!isSelected);
		obj_yxz_1.SetActive(isSelected);
		obj_yxz_2.SetActive(isSelected);
	}

	/// <summary>
	/// Tutorial unlock path. Click_UnLock spends the costs and also moves the tutorial one step on.
	/// The teach flag is stored so Start will not show this step again, and the next teach group
	/// starts one frame later.
	/// </summary>
	public void UnLockFirstChongke()
	{
		Click_UnLock();

		string keyTeachOpenFenSi = Enum_PlayerPrefsKey.KeyTeachOpenFenSi.ToString();
		dradevan.Tools.ConstTools.SetPlayerPrefsState(keyTeachOpenFenSi, 1);

		objFirstStep_TeachUnlock.SetActive(false);
		objLB_1.SetActive(true);

		StartCoroutine(TeachStart());
		objXZ_atTeach.SetActive(true);
	}

	/// <summary>
	/// Turns on the first num stars and turns off the rest. A num of 0 or less hides all of them,
	/// and a num at or above the length shows all of them. DrawStar_2 does the same for the second
	/// row.
	/// </summary>
	void DrawStar_1(int num)
	{
		for (int i = 0; i < objStar_1.Length; i++)
		{
			if (i < num)
			{
				objStar_1[i].SetActive(true);
			}
			else
			{
				objStar_1[i].SetActive(false);
			}
		}
	}

	void DrawStar_2(int num)
	{
		for (int i = 0; i < objStar_2.Length; i++)
		{
			if (i < num)
			{
				objStar_2[i].SetActive(true);
			}
			else
			{
				objStar_2[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// The branches are checked in priority order, so a held button overrides any slow-down. During
	/// a slow-down the rate falls in a straight line from fBaseRotateRate to 0 over fContinousTime.
	/// For example, with 72 and 1.5, the rate is 36 at 0.75 s, and about 54 degrees are added in
	/// total.
	/// </summary>
	void Update()
	{
		if (bLeftRotate)
		{
			fRotateCur -= fBaseRotateRate * Time.deltaTime;

			//角色转动
			the3D_Root.RotateTheRole(fRotateCur);
		}
		else if (bRightRotate)
		{
			fRotateCur += fBaseRotateRate * Time.deltaTime;

			//角色转动
			the3D_Root.RotateTheRole(fRotateCur);
		}
		else if (bLeftRotating)
		{
			fTimeCur += Time.deltaTime;
			// The frame that goes past the limit only clears the flag and does not rotate.
			if (fTimeCur > fContinousTime)
			{
				bLeftRotating = false;
				return;
			}

			//角色转动
			float fRotateRate = fBaseRotateRate * ((fContinousTime - fTimeCur) / fContinousTime);
			fRotateCur -= fRotateRate * Time.deltaTime;
			the3D_Root.RotateTheRole(fRotateCur);
		}
		else if (bRightRotating)
		{
			fTimeCur += Time.deltaTime;
			if (fTimeCur > fContinousTime)
			{
				bRightRotating = false;
				return;
			}
			
			//角色转动
			float fRotateRate = fBaseRotateRate * ((fContinousTime - fTimeCur) / fContinousTime);
			fRotateCur += fRotateRate * Time.deltaTime;
			the3D_Root.RotateTheRole(fRotateCur);
		}
	}

    private void LoadTop_LR()
    {
        // Only the right-top gold bar is loaded, and the left side is given type None.
        GodBLL.ins.LoadTop_LR(null, AnchorLT2.Enum_LT_TYPE.None, objParent_RT.transform, AnchorRT2.Enum_RT_TYPE.JinBi);
    }

	/// <summary>
	/// Projects the character's world position to the screen with the 3D camera, then back into
	/// world space with the 2D overlay camera, so the UI effect sits over the model.
	/// </summary>
	private void Eff_LevelUp()
	{
		Vector3 v3 = camera3D.WorldToScreenPoint(the3D_Root.GetCharacterPos());
		Vector3 v3after = camera2D_over3D.ScreenToWorldPoint(v3);

		obj3D_Eff.transform.position = v3after;

		Vector3 v3Local = obj3D_Eff.transform.localPosition;
		// Flips the sign of the local y after placing the effect.
		v3Local.y = -v3Local.y;
		obj3D_Eff.transform.localPosition = v3Local;

		// Turning the effect off and then on again makes it play from the start even when it is
		// already active.
		obj3D_Eff.SetActive(false);
		obj3D_Eff.SetActive(true);
	}

	/// <summary>
	/// Both branches use the same pay code. If the form is not bought yet, the success callback
	/// also runs the unlock purchase success.
	/// </summary>
	public void ClickOneKeyFull()
	{
		RoleData.NSNS_FormType eForm = (RoleData.NSNS_FormType)iForm;

		string strKey = strUnlock + eForm.ToString();
		bool bUnlock = PlayerPrefs.HasKey(strKey);
		if (bUnlock)
		{
			PayALL.Pay_New(SomeCode.Enum_PayCodeType.冲客满级, ClickOneKeyFull_Success, null);
		}
		else
		{
			PayALL.Pay_New(SomeCode.Enum_PayCodeType.冲客满级, ClickOneKeyFull_Success_WithUnlock, null);
		}
	}

	void ClickOneKeyFull_Success(List<System.Object> nothing, Enum_PayResult result)
	{
		if (result == Enum_PayResult.成功)
		{
			int a = iForm;
			// Sets the level straight to the stored max and saves it. The level-up popup then
			// shows that max level.
			GodBLL.NSNS_formData[a].level = GodBLL.NSNS_formData[a].levelMax;
			GodBLL.NSNS_formData[a].Save();
			DrawAttr();

			// 3d场景中的特效
			Eff_LevelUp();

			Transform obj2 = ConstTools.NewPrefab(Enum_PrefabName.LevelUp_ViewUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
			obj2.GetComponent<LevelUp_ViewUiRoot_33>().Set_LevelupShow((RoleData.NSNS_FormType)iForm, GodBLL.NSNS_formData[a].levelMax);
		}
		else
		{
			dradevan.Tools.Debug.Log("---------------- 一键满级失败");
		}
	}

	/// <summary>
	/// The unlock runs first, so the key is written and Init(false) starts before the max level is
	/// applied. Each callback checks result itself.
	/// </summary>
	void ClickOneKeyFull_Success_WithUnlock(List<System.Object> nothing, Enum_PayResult result)
	{
		Click_OneKey_Buy_Success(nothing, result);
		ClickOneKeyFull_Success(nothing, result);
	}

	public void ClickLevelUp()
	{
		RoleData.NSNS_FormType eForm = (RoleData.NSNS_FormType)iForm;
		int iLevelOld = GodBLL.NSNS_formData[iForm].level;
		// The upgrade price is read from column level-1. For example, a form at level 1 uses
		// column 0.
		string strPriceLevel = GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.Price_LevelUp, iLevelOld - 1);
		int iPriceLevel = int.Parse(strPriceLevel);

		// JinBi_Cut's result decides between upgrading and offering a gift pack.
		if (GodBLL.publicData.JinBi_Cut(iPriceLevel))
		{
			CountTools.UM_Buy(CountTools.Enum_BuyType.升级冲客, 1, iPriceLevel);

			int a = iForm;
			GodBLL.NSNS_formData[a].level++;
			GodBLL.NSNS_formData[a].Save();
			DrawAttr();

			// 3d场景中的特效
			Eff_LevelUp();

			Transform obj2 = ConstTools.NewPrefab(Enum_PrefabName.LevelUp_ViewUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
			LevelUp_ViewUiRoot_33 leveup = obj2.GetComponent<LevelUp_ViewUiRoot_33>();
			int iLvBiger = GodBLL.NSNS_formData[a].level;
			leveup.Set_LevelupShow((RoleData.NSNS_FormType)iForm, iLvBiger);
			// The popup calls DrawAttr back when it is done.
			leveup.OnCallBack_HuaZhuangJian = DrawAttr;

			// Hides the upgrade button effect. DrawAttr turns it on again when the level is below
			// 5.
			SetTransEff_active(false);
		}
		else
		{
			// Choosing yes opens the gift view through TuiSongLiBao.
			Transform obj = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo, "您的金钱不足\n是否通过礼包购买", null, TuiSongLiBao);
			MessageBox.SetMessageBox_2(obj, MessageBox.Enum_Word_Type.否_灰色, MessageBox.Enum_Word_Type.是, MessageBox.Enum_Word_Type.左键背景_2, MessageBox.Enum_Word_Type.右键背景_1);
		}

		// The tutorial moves on whether or not the upgrade went through.
		if (TeachBLL.ins != null)
		{
			TeachBLL.ins.NextStep();
		}
	}

    /// <summary>
    /// One-shot static hook for the back button. ActiveClickBack sets it, and ClickBack calls it
    /// once, clears it and skips the main menu.
    /// </summary>
    public delegate void Callback_Void(HuaZhuangJianRoot root);
    [HideInInspector]
    public static Callback_Void ClickBack_Teach = null;

	public void ClickBack()
	{
		if (TeachBLL.ins != null)
		{
			TeachBLL.ins.NextStep();
		}

        if (ClickBack_Teach != null)
        {
            ClickBack_Teach(this);
            ClickBack_Teach = null;
            return;
        }

		GodBLL.ins.LoadMainMenu();
		// Destroys this object's parent, which takes down the whole screen.
		DestroyImmediate(this.transform.parent.gameObject);
	}

	/// <summary>
	/// Moves to the previous form. At index 0 it shows the "not open" box and restores iForm, so
	/// nothing is redrawn.
	/// </summary>
	public void ClickArrow_1()
	{
		iForm--;

		if (iForm < 0)
		{
			Transform obj = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "尚未开放哟\n请期待");
			MessageBox.SetMessageBox(obj, MessageBox.Enum_ButtonFlash.None, "返回", string.Empty, "UI_anniu_05", "UI_anniu_05_2", string.Empty, string.Empty);
			iForm++;
			return;
		}

        this.PlayRoleSound();

		Init(false);
	}

	public void ClickArrow_2()
	{
		iForm++;
		
		// The upper bound 4 matches the four entries of arrPosition.
		if (iForm >= 4) //数量限制
		{
			Transform obj = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "尚未开放哟\n请期待");
			MessageBox.SetMessageBox(obj, MessageBox.Enum_ButtonFlash.None, "返回", string.Empty, "UI_anniu_05", "UI_anniu_05_2", string.Empty, string.Empty);
			iForm--;
			return;
		}

        this.PlayRoleSound();

		Init(false);
	}

	public void ClickRole(GameObject objRole)
	{
		// Each icon's name must be its form index, because int.Parse throws on any other name.
		// Clicking the form already on show does nothing.
		int i = int.Parse(objRole.name);
		if (i != iForm)
		{
			iForm = i;

            this.PlayRoleSound();

			Init(false);
		}
	}

	void DrawAttr()
	{
		// The saved level is read with this copy of iForm.
		int iFormBefore = iForm;
		
		RoleData.NSNS_FormType eForm = (RoleData.NSNS_FormType)iForm;

		//hide test
		objTest.SetActive(false);

		// 是否有试用
		string strKey = strUnlock + eForm.ToString();
		// A form counts as bought when its key exists. The stored value is never read.
		bool bUnlock = PlayerPrefs.HasKey(strKey);
		int iOpenNowLv = 0;
		int iLvLimit = 3;
		Active_Data_Static.ins.GetActive_JiangLi_FormType(eForm, ref iLvLimit, ref iOpenNowLv);
		int iLv = GodBLL.NSNS_formData[iFormBefore].level;
		// For a form that is not bought but has a trial, the trial level iLvLimit is shown instead
		// of the saved level.
		if (!bUnlock && iOpenNowLv > 0)
		{
			iLv = iLvLimit;
		}

		// The yellow preview of the next level needs the form to be bought or on trial. It is
		// never shown at level 5, which this method treats as the max.
		bool bShowYellow = bUnlock || iOpenNowLv>0;
		if (iLv == 5)
		{
			bShowYellow = false;
		}
		int iLv2 = iLv;
		// Locked forms with no trial draw their bars at level 5, to preview the max stats. For
		// example, a locked form saved at level 1 shows level-5 bars with no yellow.
		if (!bUnlock && iOpenNowLv <= 0)
		{
			iLv2 = 5;
		}
		SetData_OnTheBar(eForm, iLv2, bShowYellow);

		labelSpecialTitle.text = GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.SpecialDescribe_Title, 0);

		string strName = GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.Name, 0);
		labelName.text = strName;
		labelName2.text = strName;

		if (numToSprite_cs != null)
		{
			numToSprite_cs.SetNum(iLv, NumToSprite_CS.Enum_NumNameType._e);
		}

		//==================
		label_XiaoGuo.text = GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.SpecialDescribe, 0);
		sprite_XiaoGuo.spriteName = GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.SpecialDescribeSprite, 0);

		string strIndexA_Drop = string.Empty;
		string strIcon_drop = string.Empty;
		// Fills two strings: the item index and the number needed.
		GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.ExchangeDrop, ref strIndexA_Drop, ref strIcon_drop);
		int iNum_Drop = int.Parse(strIcon_drop);
		int iNow_Drop = GodBLL.publicData.Get_JiangLi_DaoJu_Num(int.Parse(strIndexA_Drop));

		int iNum_chengjiu = int.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.ExchangeAchievement, 0));
		int iNow_chengjiu = GodBLL.publicData.attrChengJiu;

		int iNum_jinbi = int.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.Price_Buy, 0));
		int iNow_jinbi = GodBLL.publicData.attrJinBi;

		//===================绘制金币或成就
		if (iNum_chengjiu != 0)
		{
			labelType.text = "需要成就：";
			string str_chengjiu = string.Empty;
			if (iNow_chengjiu < iNum_chengjiu)
			{
				str_chengjiu = Red(iNow_chengjiu.ToString());
			}
			else
			{
				str_chengjiu = Green(iNow_chengjiu.ToString());
			}
			label_jinbi.text = str_chengjiu + "/" + iNum_chengjiu;

			objJinBi.SetActive(false);
			objChengJiu.SetActive(true);
		}
		else
		{
			labelType.text = "消耗金币：";
			string str_jinbi = string.Empty;
			if (iNow_jinbi < iNum_jinbi)
			{
				str_jinbi = Red(iNow_jinbi.ToString());
			}
			else
			{
				str_jinbi = Green(iNow_jinbi.ToString());
			}
			label_jinbi.text = str_jinbi + "/" + iNum_jinbi;

			objJinBi.SetActive(true);
			objChengJiu.SetActive(false);
		}

		//===================绘制道具
		label_Drop.text = Red(iNow_Drop.ToString()) + "/" + iNum_Drop;
		// When the player has enough, both sides show the needed count. For example, owning 7 with
		// 5 needed shows a green "5/5".
		if (iNow_Drop >= iNum_Drop)
		{
			label_Drop.text = Green(iNum_Drop.ToString()) + "/" + iNum_Drop;
		}
		sprite_Drop.spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName(int.Parse(strIndexA_Drop));

		// At max level the upgrade area and button are hidden, and the max marker is shown.
		if (iLv == 5)
		{
			labelJinBi.text = "   [00ff00]冲客等级已满[-]";
			objIcon_jinbi.SetActive(false);

			objParent_1.SetActive(false);

			bnLevelUp.SetActive(false);
			objLevelMax.SetActive(true);
		}
		else
		{
			objIcon_jinbi.SetActive(true);

			string str = string.Empty;
			// The price is parsed with InvariantCulture, and the gold is compared against the
			// price for the current level (column iLv-1).
			if (iNow_jinbi < float.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.Price_LevelUp, iLv - 1), System.Globalization.CultureInfo.InvariantCulture))
			{
				str = Red(iNow_jinbi.ToString());
			}
			else
			{
				str = Green(iNow_jinbi.ToString());
			}
			labelJinBi.text = str + "/" + GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.Price_LevelUp, iLv - 1);

			objParent_1.SetActive(true);

			bnLevelUp.SetActive(true);
			objLevelMax.SetActive(false);

			//打开冲客升级按钮特效
			SetTransEff_active(true);
		}

		//=====================修改解锁按钮的内容
		SomeCode.Enum_PayCodeType eType = SomeCode.Enum_PayCodeType.终极冲客;
		// Maps the table's type value to a pay code for the unlock button. An unknown value logs
		// an error and keeps 终极冲客.
		int iType = int.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.ChongKeType, 0));
		switch ((Enum_ChongKeType)iType)
		{
			case Enum_ChongKeType.ZhongJiChongKe:
				eType = SomeCode.Enum_PayCodeType.终极冲客;
				break;
			case Enum_ChongKeType.GuanJunChongKe:
				eType = SomeCode.Enum_PayCodeType.冠军冲客;
				break;
			default:
				dradevan.Tools.Debug.LogError("严重错误");
				break;
		}
		unlockOneKey.Set(SpriteToLabel.EnumLabelType.元购买, eType, 36);
		GodBLL.ins.anchorRT.DrawJinBi();

		// The selected markers show only when the form on show is the one saved as chosen.
		if (iForm == (int)GodBLL.formType_NSNS)
		{
			dradevan.Tools.Debug.Log("iForm =" + iForm + "，GodBLL.formType_NSNS =" + GodBLL.formType_NSNS);
			SetShow_XZ_YXZ(true);
		}
		else
		{
			SetShow_XZ_YXZ(false);
		}

		// Bought or on trial: the unlocked layout is used.
		if (bUnlock || iOpenNowLv > 0)
		{
			obj_yijiesuo.SetActive(true);

			// 创建冲客升级按钮特效
			string strObj = "Eff_UI_YJMJ01";
			// Looked up by name, so the effect is only created when objParent_1 does not have one
			// yet. The result is kept in transEff for SetTransEff_active.
			transEff = objParent_1.transform.FindChild(strObj);
			if (transEff == null)
			{
				ConstTools.NewPrefab_Effect(strObj, objParent_1.transform);
			}

			obj_weijiesuo.SetActive(false);
			objAfterBuy.SetActive(true);
			objBeforeBuy.SetActive(false);

			objLB_1.SetActive(true);
			objLB_2.SetActive(false);

			// Trial only: the level-up state set earlier in this method is overridden. The button
			// turns gray, and the test panel shows iOpenNowLv.
			if (!bUnlock)
			{
				//隐藏-冲客升级
				bnLevelUp.SetActive(false);
				bnLevelUp_Gray.SetActive(true);
				//显示-冲客试用
				objTest.SetActive(true);
				labelTestNum.text = iOpenNowLv.ToString();
			}
			else
			{
				bnLevelUp_Gray.SetActive(false);
			}
		}
		else
		{
			obj_yijiesuo.SetActive(false);
			obj_weijiesuo.SetActive(true);
			objAfterBuy.SetActive(false);
			objBeforeBuy.SetActive(true);

			objLB_1.SetActive(false);
			objLB_2.SetActive(true);
		}
	}

	/// <summary>
	/// Swipe state from OnDrag. It is read and cleared by OnPress on release.
	/// </summary>
	bool isLeft = false;
	bool isRight = false;
	private void OnDrag(Vector2 v2)
	{
		// A drag to the left (negative x) leads to the next form, and a drag to the right leads to
		// the previous one.
		if (v2.x < 0)
		{
			isLeft = true;
		}
		else if(v2.x > 0)
		{
			isRight = true;
		}
	}

	void OnPress(bool isPressed)
	{
		// Acts only on release after a drag. If both flags were set, left wins. A plain tap sets
		// neither flag, so nothing happens.
		if (isLeft)
		{
			if (!isPressed)
			{
				ClickArrow_2();
				isLeft = false;
				isRight = false;
			}
		}
		else if(isRight)
		{
			if (!isPressed)
			{
				ClickArrow_1();
				isLeft = false;
				isRight = false;
			}
		}
	}

	/// <summary>
	/// A press stops any slow-down, so Update uses the fixed rate.
	/// </summary>
	public void OnLeftPress()
	{
		bLeftRotate = true;

		bLeftRotating = false;
		bRightRotating = false;
	}

	public void OnRightPress()
	{
		bRightRotate = true;

		bLeftRotating = false;
		bRightRotating = false;
	}

	/// <summary>
	/// A release starts the slow-down from zero time at the full base rate.
	/// </summary>
	public void OnLeftRelease()
	{
		bLeftRotate = false;
		bLeftRotating = true;
		fTimeCur = 0f;
	}

	public void OnRightRelease()
	{
		bRightRotate = false;
		bRightRotating = true;
		fTimeCur = 0f;
	}

	/// <summary>
	/// Prefix of the per-form bought key. The value written is the prefix itself, and only the
	/// key's presence is checked.
	/// </summary>
	string strUnlock = "Unlock_";

	/// <summary>
	/// Shows the large head sprite for iForm and hides the small icon whose name is the same index.
	/// The tween also calls it by the string "IconBigger", so renaming it breaks that callback.
	/// </summary>
	void IconBigger()
	{
		int iBefore = iForm;

		spriteSelecet.spriteName = GodBLL.publicData.GetRoleAttr((RoleData.NSNS_FormType)iForm, PublicData.Enum_RoleAttrIndex.HeadSprite, 0);
		spriteSelecet.gameObject.SetActive(true);

		for (int i = 0; i < objIcons.transform.childCount; i++)
		{
			Transform tra = objIcons.transform.GetChild(i);
			if (tra.name.Equals(iBefore.ToString()))
			{
				tra.gameObject.SetActive(false);
				break;
			}
		}
	}

	void IconSmaller()
	{
		spriteSelecet.gameObject.SetActive(false);
	}

	Vector3[] arrPosition = new Vector3[4];

	void IconCircle(bool bFirstShow)
	{
		int iBefore = iForm;

		if (bFirstShow)
		{
			objIcons.transform.localPosition = arrPosition[iBefore];
			IconBigger();
		}
		else
		{
			// Shrinks only when the strip is more than 0.01 away from its target. All icons are
			// turned on again so the one hidden earlier reappears, then the strip tweens for 0.5
			// s.
			if ((arrPosition[iBefore] - objIcons.transform.localPosition).magnitude > 0.01f)
			{
				IconSmaller();
			}

			for (int i = 0; i < objIcons.transform.childCount; i++)
			{
				objIcons.transform.GetChild(i).gameObject.SetActive(true);
			}

			iTween_Move.Method_EndCall3(arrPosition[iBefore], 0.5f, objIcons, this.gameObject, "IconBigger");
		}
	}

	/// <summary>
	/// The tween calls RightText_ComeIn by name when the panel is out.
	/// </summary>
	void RightText_GoOut()
	{
		iTween_Move.Method_EndCall3(posInfoOut, 0.5f, objInfo, this.gameObject, "RightText_ComeIn");
	}

	void RightText_ComeIn()
	{
		DrawAttr();
		iTween_Move.Method_EndCall3(posInfoShow, 0.5f, objInfo, this.gameObject, string.Empty);
	}
	
	//事件====================================
	public void Click_XZ()
	{
		RoleData.NSNS_FormType eForm = (RoleData.NSNS_FormType)iForm;

		string strKey = strUnlock + eForm.ToString();
		bool bUnlock = PlayerPrefs.HasKey(strKey);

		int iOpenNowLv = 0;
		int iLvLimit = 3;
		Active_Data_Static.ins.GetActive_JiangLi_FormType(eForm, ref iLvLimit, ref iOpenNowLv);

		if (!PlayerPrefs.HasKey(strKey) && iOpenNowLv <= 0)
		{
			Transform obj = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo, "您没有解锁这个冲客\n是否进行一键解锁", null, Click_OneKey_Buy);
			//小心
			if (GodBLL.isShowPrice)
			{
				SomeCode.Enum_PayCodeType eType = SomeCode.Enum_PayCodeType.终极冲客;
				int iType = int.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.ChongKeType, 0));
				switch ((Enum_ChongKeType)iType)
				{
					case Enum_ChongKeType.ZhongJiChongKe:
						eType = SomeCode.Enum_PayCodeType.终极冲客;
						break;
					case Enum_ChongKeType.GuanJunChongKe:
						eType = SomeCode.Enum_PayCodeType.冠军冲客;
						break;
					default:
						dradevan.Tools.Debug.LogError("严重错误");
						break;
				}
				MessageBox.SetMessageBox_2(obj, MessageBox.Enum_Word_Type.否_灰色, MessageBox.Enum_Word_Type.元购买, MessageBox.Enum_Word_Type.左键背景_2, MessageBox.Enum_Word_Type.右键背景_1, eType);
			}
			else
			{
				MessageBox.SetMessageBox_2(obj, MessageBox.Enum_Word_Type.否_灰色, MessageBox.Enum_Word_Type.是, MessageBox.Enum_Word_Type.左键背景_2, MessageBox.Enum_Word_Type.右键背景_1);
			}
			// The early return means the tutorial only moves on after a successful choice.
			return;
		}
		else
		{
			GodBLL.formType_NSNS = (RoleData.NSNS_FormType)iForm;
			
			ConstTools.SetPlayerPrefsState(keyForm, iForm);

			DrawAttr();
		}

		if (TeachBLL.ins != null)
		{
			TeachBLL.ins.NextStep();
		}
	}
	//=================
	public void Click_Help()
	{
		Transform tra = ConstTools.LoadNewPrefab("Message_Label", Enum_PrefabType.UI, GodBLL.ins.transform);
		if (tra != null)
		{
			// Three help pages, passed to the label view in order.
			string[] arr_Describe = { "冲客共有三类属性：\n[00ffff]冲客共有属性[-]\n（不同冲客的相同属性）\n[00ffff]冲客特殊属性[-]\n（每个冲客都有一个特殊属性）\n[00ffff]冲客满级属性[-]\n（冲客满级后的特有属性）",
														"[00ffff]技能持续时间：[-]\n增加该项可以增加技能持续时间\n[00ffff]金币加成：[-]\n增加该项可以增加获得金币加成",
														"[00ffff]金币双倍时间延长:[-]\n增加该项可以增加双倍金币道具持续时间\n[00ffff]磁铁时间延长:[-]\n增加该项可以增加磁铁道具持续时间\n[00ffff]技能cd减少:[-]\n增加该项可以减少技能CD时间\n[00ffff]无尽积分加成:[-]\n增加该项可以增加无尽积分加成\n[00ffff]基础速度提升:[-]\n增加该项可以增加提升冲客基础速度"
			};
			tra.GetComponent<Message_Label_CS>().InitLabels(arr_Describe);
		}
	}

    public void Click_OneKey_Buy()
    {
        RoleData.NSNS_FormType eForm = (RoleData.NSNS_FormType)iForm;
        SomeCode.Enum_PayCodeType eType = SomeCode.Enum_PayCodeType.终极冲客;
        int iType = int.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.ChongKeType, 0));
        // An unknown type returns without paying, so no payment starts for it.
        switch ((Enum_ChongKeType)iType)
        {
            case Enum_ChongKeType.ZhongJiChongKe:
                eType = SomeCode.Enum_PayCodeType.终极冲客;
                break;
            case Enum_ChongKeType.GuanJunChongKe:
                eType = SomeCode.Enum_PayCodeType.冠军冲客;
                break;
            default:
                dradevan.Tools.Debug.LogError("严重错误");
                return;
        }

        PayALL.Pay_New(eType, Click_OneKey_Buy_Success, null);
    }

    void Click_OneKey_Buy_Success(List<System.Object> nothing, Enum_PayResult result)
    {
        if (result == Enum_PayResult.成功)
        {
            // Marks the form as bought. If no form was chosen yet, this one becomes the choice.
            string strKey = strUnlock + ((RoleData.NSNS_FormType)iForm).ToString();
            PlayerPrefs.SetString(strKey, strUnlock);
            PlayerPrefs.Save();

            if (GodBLL.formType_NSNS == RoleData.NSNS_FormType.EnumLength)
            {
                GodBLL.formType_NSNS = (RoleData.NSNS_FormType)iForm;

                ConstTools.SetPlayerPrefsState(keyForm, iForm);
            }

            // Redraws by moving the panel, then plays the unlock effect on the model and at the
            // centre of the overlay panel.
            Init(false);
            the3D_Root.LoadUnlockRoleEffect();

            GameObject eff = ConstTools.NewPrefab_Effect(Enum_Effect_DanMu_UI.Eff_UI_Unlocksuccess.ToString(), objPanel_Over3D.transform);
            eff.transform.localPosition = new Vector3(0f, 0f, 0f);

            // 新增分析数据打点
            if (iForm == 2)
            {

                string key = "_buy";

                PlayerPrefs.SetInt(30008 + key, 1);
                PlayerPrefs.Save();

            }
        }
        else
        {
            dradevan.Tools.Debug.Log("----------------购买冲客失败");
        }
    }

    public void Click_UnLock()
    {
        RoleData.NSNS_FormType eForm = (RoleData.NSNS_FormType)iForm;

        string strIndexA_Drop = string.Empty;
        string strIcon_drop = string.Empty;
        GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.ExchangeDrop, ref strIndexA_Drop, ref strIcon_drop);
        int iNum_Drop = int.Parse(strIcon_drop);
        int iNow_Drop = GodBLL.publicData.Get_JiangLi_DaoJu_Num(int.Parse(strIndexA_Drop));

        int iNum_chengjiu = int.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.ExchangeAchievement, 0));
        int iNow_chengjiu = GodBLL.publicData.attrChengJiu;

        int iNum_jinbi = int.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.Price_Buy, 0));
        int iNow_jinbi = GodBLL.publicData.attrJinBi;
        // All three requirements must be met. Only nonzero gold and item costs are taken.
        // Achievements are compared but not spent.
        if (iNow_jinbi >= iNum_jinbi && iNow_chengjiu >= iNum_chengjiu && iNow_Drop >= iNum_Drop)
        {
            if (iNum_jinbi != 0)
            {
                // The check above already passed, so the result of the deduction is not checked.
                GodBLL.publicData.JinBi_Cut(iNum_jinbi);
                CountTools.UM_Buy(CountTools.Enum_BuyType.解锁冲客, 1, iNum_jinbi);
            }
            if (iNum_Drop != 0)
            {
				GodBLL.publicData.ChangeItemNum(int.Parse(strIndexA_Drop), -iNum_Drop, true);

                Enum_ItemID eItemID = (Enum_ItemID)GodBLL.publicData.DaoJu_EnumIndex_To_Int(int.Parse(strIndexA_Drop));
                CountTools.UM_UseItem(eItemID, iNum_Drop, 0);
            }

            string strKey = strUnlock + ((RoleData.NSNS_FormType)iForm).ToString();
            PlayerPrefs.SetString(strKey, strUnlock);
            PlayerPrefs.Save();

            Init(false);
            the3D_Root.LoadUnlockRoleEffect();
        }
        else
        {
            // If any requirement is short, a purchase is offered, laid out the same way as in
            // Click_XZ.
            Transform obj = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo, "您没有达到解锁冲客的条件", null, Click_OneKey_Buy);
            //小心
            if (GodBLL.isShowPrice)
            {
                SomeCode.Enum_PayCodeType eType = SomeCode.Enum_PayCodeType.终极冲客;
                int iType = int.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.ChongKeType, 0));
                switch ((Enum_ChongKeType)iType)
                {
                    case Enum_ChongKeType.ZhongJiChongKe:
                        eType = SomeCode.Enum_PayCodeType.终极冲客;
                        break;
                    case Enum_ChongKeType.GuanJunChongKe:
                        eType = SomeCode.Enum_PayCodeType.冠军冲客;
                        break;
                    default:
                        dradevan.Tools.Debug.LogError("严重错误");
                        break;
                }
                MessageBox.SetMessageBox_2(obj, MessageBox.Enum_Word_Type.否_灰色, MessageBox.Enum_Word_Type.元购买, MessageBox.Enum_Word_Type.左键背景_2, MessageBox.Enum_Word_Type.右键背景_1, eType);
            }
            else
            {
                MessageBox.SetMessageBox_2(obj, MessageBox.Enum_Word_Type.否_灰色, MessageBox.Enum_Word_Type.是, MessageBox.Enum_Word_Type.左键背景_2, MessageBox.Enum_Word_Type.右键背景_1);
            }
        }

        // The tutorial moves on whether or not the unlock went through.
        if (TeachBLL.ins != null)
        {
            TeachBLL.ins.NextStep();
        }
    }

    /// <summary>
    /// The next ClickBack opens stage select instead of the main menu.
    /// </summary>
    public static void ActiveClickBack()
    {
        ClickBack_Teach = ComeBackToSelectStage;
    }

    public static void ComeBackToSelectStage(HuaZhuangJianRoot root)
    {
        // Builds the stage-select root, then destroys this screen's parent.
        Transform tra = ConstTools.NewPrefab(Enum_PrefabName.NSNSSelectStageRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        DestroyImmediate(root.transform.parent.gameObject);
    }

    IEnumerator TeachStart()
    {
        // Yielding a plain value waits one frame before the teach group starts.
        yield return 1;

        TeachBLL.ShowTeach(Enum_TeachGroup.UnlockFensi);
    }

	//暂时废弃
	void BuyLiBao()
	{
		PayALL.Pay_New_Give_LiBao(SomeCode.Enum_PayCodeType.挑战大礼包, CallBack_GetLiBao, true);
	}

	void CallBack_GetLiBao(List<System.Object> list, Enum_PayResult result)
	{
		dradevan.Tools.Debug.Log("回调------------------");
		// Redraws only when the purchase succeeds.
		if (result == Enum_PayResult.成功)
		{
			DrawAttr();
		}
		else
		{
			dradevan.Tools.Debug.Log("购买失败------------------");
		}
	}

	/// <summary>
	/// Opened from the low-gold prompt. The view's right-key event is set to DrawAttr so the panel
	/// redraws afterwards.
	/// </summary>
	void TuiSongLiBao()
	{
		Transform obj = ConstTools.NewPrefab(Enum_PrefabName.LiBaoViewUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
		if (obj)
		{
			obj.localPosition = new Vector3(-6000, 6000, 0);
			new_LiBaoView_CS temp = obj.GetComponent<new_LiBaoView_CS>();
			temp.InitLiBaoView(30006);
			temp.event_Key_Right = DrawAttr;
		}
	}

	/// <summary>
	/// For each of the three stats, the table value for the level (column level-1) is adjusted by
	/// GetRate_OnSpecial and mapped to a bar width with rate*(250-30)+30. For example, 0.5 gives
	/// 140. The yellow bars use the next column, and without a preview they stay 0.
	/// </summary>
	void SetData_OnTheBar(RoleData.NSNS_FormType eForm, int iLevel, bool bShowYellow)
	{
		float fSpeedUp = float.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.SpeedUp_Time, iLevel - 1), System.Globalization.CultureInfo.InvariantCulture);
		float fSpeedUp_2 = GodBLL.publicData.GetRate_OnSpecial(PublicData.Enum_PlayerSpecial.Common_SpeedUp_Time, fSpeedUp);
		int iSpeedUp = (int)(fSpeedUp_2 * (sprite_W - spWAddi) + spWAddi);

		float fJinBi = float.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.GoldBonus, iLevel - 1), System.Globalization.CultureInfo.InvariantCulture);
		float fJinBi_2 = GodBLL.publicData.GetRate_OnSpecial(PublicData.Enum_PlayerSpecial.Common_GoldBonus, fJinBi);
		int iJinBi = (int)(fJinBi_2 * (sprite_W - spWAddi) + spWAddi);

		float fSpecial = float.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.SpecialDescribe_DataWithLevel, iLevel - 1), System.Globalization.CultureInfo.InvariantCulture);
		PublicData.Enum_PlayerSpecial eType = GodBLL.publicData.GetRoleSpecialType(eForm);
		float fSpecial_2 = GodBLL.publicData.GetRate_OnSpecial(eType, fSpecial);
		int iSpecial = (int)(fSpecial_2 * (sprite_W - spWAddi) + spWAddi);

		int iSpeedUp_2 = 0;
		int iJinBi_3 = 0;
		int iSpecial_2 = 0;
		if (bShowYellow)
		{
			fSpeedUp = float.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.SpeedUp_Time, iLevel), System.Globalization.CultureInfo.InvariantCulture);
			fSpeedUp_2 = GodBLL.publicData.GetRate_OnSpecial(PublicData.Enum_PlayerSpecial.Common_SpeedUp_Time, fSpeedUp);
			iSpeedUp_2 = (int)(fSpeedUp_2 * (sprite_W - spWAddi) + spWAddi);

			fJinBi = float.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.GoldBonus, iLevel), System.Globalization.CultureInfo.InvariantCulture);
			fJinBi_2 = GodBLL.publicData.GetRate_OnSpecial(PublicData.Enum_PlayerSpecial.Common_GoldBonus, fJinBi);
			iJinBi_3 = (int)(fJinBi_2 * (sprite_W - spWAddi) + spWAddi);

			fSpecial = float.Parse(GodBLL.publicData.GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.SpecialDescribe_DataWithLevel, iLevel), System.Globalization.CultureInfo.InvariantCulture);
			fSpecial_2 = GodBLL.publicData.GetRate_OnSpecial(eType, fSpecial);
			iSpecial_2 = (int)(fSpecial_2 * (sprite_W - spWAddi) + spWAddi);
		}
		SetNewUI_Data(iSpeedUp, iJinBi, iSpecial, iSpeedUp_2, iJinBi_3, iSpecial_2);
	}

	/// <summary>
	/// The full bar width is 250 and the bar height is 30. spWAddi is the smallest width, so a rate
	/// of 0 still shows 30.
	/// </summary>
	int sprite_H = 30;
	int sprite_W = 250;
	int spWAddi = 30;
	void SetNewUI_Data(int iValue_1, int iValue_2, int iValue_3, int iYellow_1, int iYellow_2, int iYellow_3)
	{
		// Only the first value is range-checked, and if it fails none of the bars are changed.
		if (iValue_1 < 0 || iValue_1 > sprite_W)
		{
			dradevan.Tools.Debug.LogError("新版UI的一些基础数据---错误---------------");
			return;
		}
		dradevan.Tools.Debug.Log("preW------------" + "1");
		spriteLine_Green[0].width = iValue_1;
		spriteLine_Green[0].height = sprite_H;
		// A yellow bar is only resized when its green bar is under full width, so a full green bar
		// leaves the yellow width as it was.
		if (iValue_1 < sprite_W)
		{
			spriteLine_Yellow[0].width = iYellow_1;
			spriteLine_Yellow[0].height = sprite_H;
		}
		spriteLine_Green[1].width = iValue_2;
		spriteLine_Green[1].height = sprite_H;
		if (iValue_2 < sprite_W)
		{
			spriteLine_Yellow[1].width = iYellow_2;
			spriteLine_Yellow[1].height = sprite_H;
		}
		spriteLine_Green[2].width = iValue_3;
		spriteLine_Green[2].height = sprite_H;
		if (iValue_3 < sprite_W)
		{
			spriteLine_Yellow[2].width = iYellow_3;
			spriteLine_Yellow[2].height = sprite_H;
		}
	}

	/// <summary>
	/// Does the same lock/unlock toggle of objLB_1/objLB_2 that DrawAttr does.
	/// </summary>
	private void JudgeLock(bool isOk)
	{
		if (isOk)
		{
			objLB_1.SetActive(true);
			objLB_2.SetActive(false);
		}
		else
		{
			objLB_1.SetActive(false);
			objLB_2.SetActive(true);
		}
	}

	public void SetTransEff_active(bool b)
	{
		// transEff is only set after DrawAttr finds the effect, so it can be null.
		if (transEff != null)
		{
			transEff.gameObject.SetActive(b);
		}
	}
	
	//=================
	void PlayRoleSound()
	{
        // The last clip is paused only while its object and component are active, then a clip for
        // the current form is played from the voice pool.
        if (soundRole != null && soundRole.gameObject.activeSelf && soundRole.enabled)
			soundRole.Pause();
        Enum_SoundEffect soundRandomType = PublicData.GetRoleSound((RoleData.NSNS_FormType)iForm);
        soundRole = SoundManager.PlayerSoundEffect(strPoolName, soundRandomType);
	}

	//========================颜色函数
	string Green(string str)
	{
		// NGUI color markup: "[rrggbb]" starts the color and "[-]" ends it.
		return "[00ff00]" + str + "[-]";
	}
	string Red(string str)
	{
		return "[ff0000]" + str + "[-]";
	}
}
