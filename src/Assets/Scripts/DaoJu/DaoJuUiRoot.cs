/*
 * Drives the item shop screen, which has three layouts chosen by the static typeEnter before the
 * object starts. Awake pauses a running game through GodBLL.gameState, and OnDestroy restores it
 * only if this instance did the pausing. Start calls InItData, which runs one of three builders:
 * Init1 (bundle cards plus sale rows), Init2 (upgradeable items with levels read from PlayerPrefs)
 * or Init3 (Init1 with the in-game background). InItData then sizes the scroll panel's clip region
 * from the matching sprite_clip entry. Init2 fills daojuNode_TanHao, which ShowTanHao and
 * ClickSelect read. ClickBack and ClickMain close the screen.
 */
using UnityEngine;
using System.Collections.Generic;
using Umeng;

public class DaoJuUiRoot : MonoBehaviour
{
	public enum EnumTypeEnter
	{
		DaoJu_ShengJi,
		DaoJu_LiBao,
		DaoJu_LiBao_Game
	}
	// 
	public static EnumTypeEnter typeEnter;
	// -------------------------------------
	// 背景
	public GameObject obj_bg1;
	public GameObject obj_bg2;
	public GameObject obj_bg3;
	// 
	public PauseView pauseView;
	public GamePause_Endless pauseEndless;
	public QTEViewBLL qteView;

	public GameObject objParent;
	public GameObject objParent1;
	public GameObject objParent2;
	public GameObject objBack;
	public GameObject objBackTop;
	public GameObject objBackBottom;
	public GameObject objLB;
	
	public GameObject objRB;
	// 
	public DaoJuUiRoot djRoot;
	private UIPanel uiPanel;
	/// <summary>
	/// Indexed by layout: 0 for DaoJu_LiBao, 1 for DaoJu_ShengJi, 2 for DaoJu_LiBao_Game; InItData
	/// reads that sprite's size for the clip region.
	/// </summary>
	public UISprite[] sprite_clip;
	// 
	public string[,] dataSave;
	
	// -------------------	对话框3
	public GameObject objPanel3;
	public GameObject win3;
	
	public GameObject objButton1;
	public GameObject objButton2;
	public GameObject objButton3;
	
		
	public bool isEnterAccounView = false;							// 是否从 结算界面进入的	
	/// <summary>
	/// Set to Game_Running only when Awake finds the game running; OnDestroy checks it so that it
	/// resumes only a game this screen paused.
	/// </summary>
	Enum_GameState enumGameState;
	// 敌况分析  主岩  云
	public GameObject objParent_LT;
	public GameObject objParent_RT;

	/// <summary>
	/// Null until Init2 runs, so in the bundle layouts ShowTanHao and ClickSelect do nothing.
	/// </summary>
	private DaoJuNode_LevelUp[] daojuNode_TanHao;
	// 
	public GameObject objTittle_main;
	public GameObject objTittle_game;
	// 
	private int off_y = 0;
	public UILabel labelTittle;
	// 保存 礼包ID
	[HideInInspector]
	public string[] nameLiBao =
	{
		""					// 0
		, "cg"				// 1
		, "fuhuo"			// 2
		, ""					// 3
		, "ty"				// 4
		,""					// 5
		,"tzdlb"			// 6
		,"splb"				// 7
		,"lgnlb"			// 8
	};

	//底线
	private int w_clip = Screen.width;
	private int h_clip = Screen.height;
	
	//间距
	private int h = 200;

	/// <summary>
	/// Vertical spacing between rows of the two-wide bundle cards in Init1.
	/// </summary>
	private int h_new = 450 + 5;

	/// <summary>
	/// Y of the first row; InItData sets it for each layout before calling the builder.
	/// </summary>
	private int poy = 262;

	/// <summary>
	/// Top level: an item at this level gets no upgrade price and is never picked as the default
	/// selection.
	/// </summary>
	public static int levelFinal = 5;

	// ---------------------------------
	void Awake()
	{
		if (GodBLL.gameState == Enum_GameState.Game_Running)
		{
			enumGameState = Enum_GameState.Game_Running;
			GodBLL.gameState = Enum_GameState.Game_UI_Pause;
		}
	}

	void OnDestroy()
	{
		if (enumGameState == Enum_GameState.Game_Running)
		{
			GodBLL.gameState = Enum_GameState.Game_Running;
		}
	}
	// Use this for initialization
	void Start ()
	{
        InItData();
		
		LoadTop_LR();

		GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.商店);
	}

	void LoadTop_LR()
	{
		if (typeEnter != EnumTypeEnter.DaoJu_LiBao_Game)
		{
			GodBLL.ins.LoadTop_LR(null, AnchorLT2.Enum_LT_TYPE.None, objParent_RT.transform, AnchorRT2.Enum_RT_TYPE.JinBi);
		}
	}

	public void InItData()
	{
		// Only the in-game layout sets an offset, so it is cleared for the others.
		off_y = 0;
		switch (typeEnter)
        {
            case EnumTypeEnter.DaoJu_ShengJi:
				poy = 262;
				// The layout is built first; the clip size is then taken from the upgrade layout's
				// sprite, minus 20 in height.
				Init2();
				w_clip = sprite_clip[1].width;
				h_clip = sprite_clip[1].height - 20;

                break;

			case EnumTypeEnter.DaoJu_LiBao:
				poy = 415;
				Init1();
				w_clip = sprite_clip[0].width;
				h_clip = sprite_clip[0].height - 20;
				//backgroud
				objTittle_main.SetActive (true);
				objTittle_game.SetActive (false);

				break;

			case EnumTypeEnter.DaoJu_LiBao_Game:
				poy = 295;
				Init3();
				w_clip = sprite_clip[2].width;
				// The in-game layout trims 150 from the height instead of 20 and shifts the clip
				// region down by 20.
				h_clip = sprite_clip[2].height - 150;
				off_y = 20;
				//backgroud
				objTittle_main.SetActive (false);
				objTittle_game.SetActive (true);
				break;
        }

		uiPanel = objParent.transform.GetComponent<UIPanel> ();
		// The clip is centred at (0, off_y). For example, a 600x800 sprite in the upgrade layout
		// gives (0, 0, 600, 780).
		uiPanel.baseClipRegion = new Vector4 (0,off_y, w_clip ,h_clip );
	}
	// ---------------------------------- 提示箭头
	public void ShowTanHao()
	{
		if (daojuNode_TanHao != null)
		{
			for (int i = 0; i < daojuNode_TanHao.Length; i++) 
			{
				// The marker shows when the item's current upgrade price is within the player's
				// coins; max-level items carry price 0 from Init2, so theirs shows for any coin
				// count of at least 0.
				if (daojuNode_TanHao[i].node.money <= GodBLL.publicData.attrJinBi)
				{
					daojuNode_TanHao[i].objTanHao.SetActive(true);
				}
				else
				{
					daojuNode_TanHao[i].objTanHao.SetActive(false);
				}
			}
		}
	}
	

	// ----------------------
	public void ClickSelect(int index)
	{
		// -1 means Init2 found no item below levelFinal, so every row keeps isSelected false.
		if (index == -1)
		{
			return;
		}
		if (daojuNode_TanHao != null)
		{
			for (int i = 0; i < daojuNode_TanHao.Length; i++) 
			{
				// Exactly the row at index is marked selected and every other row is cleared.
				if (index == i)
				{
					daojuNode_TanHao[i].isSelected = true;
				}
				else
				{
					daojuNode_TanHao[i].isSelected = false;
				}
			}
		}
	}

	public void RefreshSelected()
	{

	}

	public void ClickOneKeyFull()
	{

	}

	void ResPanel()
	{
		objParent.transform.localPosition = new Vector3(0,0,0);
		objParent.transform.GetComponent<UIPanel> ().clipOffset = new Vector2(0, -130);
	}


	public void SaveID_LV(int id, int lv)
	{
		// This marker key tells Init2 that saved levels exist; without it, Init2 ignores stored
		// levels and writes level 1 for every item.
		PlayerPrefs.SetString(dradevan.Tools.ConstValue.strKey, "HAVE");
		// Each key is a fixed prefix followed by the item ID, so every item has its own ID and
		// level entries.
		string key1 = dradevan.Tools.ConstValue.keyID + id;
		string key2 = dradevan.Tools.ConstValue.keyLV + id;
		
		PlayerPrefs.SetString(key1, id.ToString());
		PlayerPrefs.SetString(key2, lv.ToString());
        
        PlayerPrefs.Save();
	}
	public void ClickMain()
	{
        // With the footprint view open, that view is shown again and cleared instead of loading
        // the main menu; the shop is destroyed either way.
        if (Footprint_CS.isOpenFoot)
        {

            Footprint_CS.Popup().obj.SetActive(true);
            Footprint_CS.Popup().obj.SetActive(true);
            Footprint_CS.Clear();
            Destroy(gameObject);
        }
        else
        {
            GodBLL.ins.LoadMainMenu();
            Destroy(gameObject);
        }
	}

	public void ClickBack()
	{
		// Only the first assigned owner is told to remove itself, checked in order: pause view,
		// endless pause, then QTE view.
		if (pauseView != null)
		{
			pauseView.DelObj();
		}
		else if (pauseEndless != null)
		{
			pauseEndless.DelObj();
		}
		else if (qteView != null)
		{
			qteView.Del_or_Hide_Obj();
		}
		Destroy(this.gameObject);
	}


    public void ClickX()
    {

    }


	// 买钻石界面
	public void Init3()
	{
		// Builds the same content as Init1, then swaps in the third background and hides the back
		// and corner controls that Init1 showed.
		Init1();
		obj_bg1.SetActive (false);
		obj_bg2.SetActive (false);
		obj_bg3.SetActive (true);

		// 
		objBack.SetActive (false);
		objBackTop.SetActive (false);
		objBackBottom.SetActive (false);
		objLB.SetActive (false);
		objRB.SetActive (false);
	}

	public void Init1()
	{

		for (int i = objParent2.transform.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(objParent2.transform.GetChild(i).gameObject);
		}
		
		obj_bg1.SetActive (true);
		obj_bg2.SetActive (false);
		obj_bg3.SetActive (false);
		
		objBack.SetActive (true);
		objBackTop.SetActive (true);
		objBackTop.SetActive (true);
		objLB.SetActive (false);
		objRB.SetActive (true);

        float height_win = objParent.GetComponent<UIPanel>().GetViewSize().y;
        
		// The first four slots are bundle cards laid out two per row; the remaining slots are sale
		// rows, one per list_DaoJu_ChuShou entry.
		int chushou_len = 4;
		// ---------------------------
		int len = chushou_len + GodBLL.publicData.list_DaoJu_ChuShou.Count;
        float height_all = len * h;					//所有内容的长度
		
		// ---------------------------
		List<DaoJu_Node_33> list_new = new List<DaoJu_Node_33>();
		list_new.Clear();
		for (int i = 0; i < GodBLL.publicData.list_DaoJu_LiBao.Count; i++)
		{

			// Bundles with these four item IDs are left out of the card grid. Slots 0 to 3 read
			// list_new[i], so at least four bundles must remain after this filter.
			if (GodBLL.publicData.list_DaoJu_LiBao[i].itemId == 30002 
                || GodBLL.publicData.list_DaoJu_LiBao[i].itemId == 30004
                || GodBLL.publicData.list_DaoJu_LiBao[i].itemId == 30005 
                || GodBLL.publicData.list_DaoJu_LiBao[i].itemId == 30003)
				continue;
			list_new.Add(GodBLL.publicData.list_DaoJu_LiBao[i]);
		}
		
        GameObject gameObj = Resources.Load("Prefabs/UI/DaoJuLine new 1 liBao") as GameObject;
        GameObject gameObj1 = Resources.Load("Prefabs/UI/DaoJuLine new 3 liBao") as GameObject;
        GameObject obj = null;
        bool isLeft = false;
        int num_left = -1;
        int num_right = -1;

        // Trace with poy 415, h_new 455 and h 200: i=0 at (-176,415), i=1 at (176,415), i=2 at
        // (-176,-40), i=3 at (176,-40). The first sale row sits at 415-455-455-100 = -595 and the
        // next at -795.
        for (int i = 0; i < len; i++)
        {
	        
            if (i < chushou_len)
            {
                isLeft = true;
                obj = Instantiate(gameObj1, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
	            
		            // num_left advances only on even slots, so each left/right pair shares one row
		            // index.
		            if (i % 2 == 0)//0 2
		            {
			            num_left ++;
		            }
	            
            }
            else
            {
                num_right++;
                isLeft = false;
                obj = Instantiate(gameObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            
            }

            obj.transform.parent = objParent2.transform;
            obj.transform.name = "daoju_" + i;
            
            if (isLeft)
            {
	            if (i % 2 == 0)
		        {
		            obj.transform.localPosition = new Vector3(-176, poy - num_left * h_new , 0);
		        }
		        else
		        {
		            obj.transform.localPosition = new Vector3(176, poy - num_left * h_new, 0);
		        }
            }
            else
            {
                // The sale column starts one card row below the last card row, plus half a sale
                // row.
                int poy_new = poy - num_left*h_new - h_new - h / 2;
                obj.transform.localPosition = new Vector3(0, poy_new - num_right * h, 0);
            }
            obj.transform.localScale = new Vector3(1, 1, 1);

            DaoJuLine obj_DaoJu = obj.transform.GetComponent<DaoJuLine>();
            obj_DaoJu.dj = djRoot;
            obj_DaoJu.objDaoJuUiRoot = gameObject;
            if (isLeft)											// 礼包 / 楚授
            {
                obj_DaoJu.indexLine = i;
                obj_DaoJu.initData_33(list_new[i]);
            }
            else
            {
                // Sale rows index list_DaoJu_ChuShou from 0, so the four card slots are
                // subtracted.
                int i_Chu = i - chushou_len;
                obj_DaoJu.indexLine = i_Chu;
                obj_DaoJu.initData_33_Once(GodBLL.publicData.list_DaoJu_ChuShou[i_Chu]);
            }
        }
	}
	
	
	
	// ---------------------------------买道具入口
	private void Init2()
	{
		obj_bg1.SetActive (false);
		obj_bg2.SetActive (true);
		obj_bg3.SetActive (false);

		// ---------------
		int indexSelected = -1;
        // Read once: when it is absent, no saved level is used and every item is saved at level 1.
        bool isKey = PlayerPrefs.HasKey(dradevan.Tools.ConstValue.strKey);
        int count = GodBLL.publicData.list_DaoJu_ShengJi.Count;
        dataSave = new string[count, 2];
        daojuNode_TanHao = new DaoJuNode_LevelUp[count];

        GameObject gameObj = Resources.Load("Prefabs/UI/DaoJuLine new 2 levelUp") as GameObject;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = Instantiate(gameObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            obj.transform.parent = objParent2.transform;
            obj.transform.name = "daoju_" + i;
            // Rows are placed 205 apart from y = 280: 280, 75, -130 and so on.
            obj.transform.localPosition = new Vector3(0, 280 - i * 205, 0);
            obj.transform.localScale = new Vector3(1, 1, 1);

            DaoJuNode_LevelUp obj_DaoJu = obj.transform.GetComponent<DaoJuNode_LevelUp>();
            obj_DaoJu.dj = djRoot;
            obj_DaoJu.objDaoJuUiRoot = gameObject;
            obj_DaoJu.indexLine = i;


            int temp_Id = GodBLL.publicData.list_DaoJu_ShengJi[i].itemId;
            int temp_Level = 1;
            // ###############
            string key1 = dradevan.Tools.ConstValue.keyID + temp_Id;
            string key2 = dradevan.Tools.ConstValue.keyLV + temp_Id;

            // Both the marker and this item's level key must exist; otherwise the item is saved at
            // level 1 and temp_Level stays 1. int.Parse throws if the stored text is not a number.
            if (isKey && PlayerPrefs.HasKey(key2))
            {
                dataSave[i, 0] = PlayerPrefs.GetString(key1);
                dataSave[i, 1] = PlayerPrefs.GetString(key2);
                temp_Level = int.Parse(dataSave[i, 1]);
            }
            else
            {
                SaveID_LV(temp_Id, 1);
            }

            int itemId = temp_Id;
            string text_name = GodBLL.publicData.list_DaoJu_ShengJi[i].textName;
            string icon_name = GodBLL.publicData.list_DaoJu_ShengJi[i].iconName;
            string icon_bg = GodBLL.publicData.list_DaoJu_ShengJi[i].iconName_bg;
            string miaoshu = GodBLL.publicData.list_DaoJu_ShengJi[i].text_miaoShu;
            int money = 0;
            // jinbi_up is indexed by level minus one, so level 1 reads index 0; at levelFinal or
            // above money stays 0. timeDelay is read at every level, so its length must cover the
            // stored level.
            if (temp_Level < levelFinal)
            {
                money = GodBLL.publicData.list_DaoJu_ShengJi[i].jinbi_up[temp_Level - 1];
            }
            float time = GodBLL.publicData.list_DaoJu_ShengJi[i].timeDelay[temp_Level - 1];
            float time_levelup = GodBLL.publicData.list_DaoJu_ShengJi[i].timeDelay_LevelUp;

            DaoJuNode_new node = new DaoJuNode_new();
            node.SetData(itemId, text_name, icon_name, icon_bg, miaoshu, money, time, temp_Level, key1, key2, time_levelup);
            obj_DaoJu.InitData(i, node);

            // The first item below levelFinal becomes the default selection; every later item is
            // deselected.
            if (indexSelected == -1 && obj_DaoJu.node.levelCurr < DaoJuUiRoot.levelFinal)
            {
                obj_DaoJu.isSelected = true;
                indexSelected = i;
            }
            else
            {
                obj_DaoJu.isSelected = false;
            }

            daojuNode_TanHao[i] = obj_DaoJu;
        }

        // Applies the chosen index across all rows, or does nothing when every item is at
        // levelFinal.
        ClickSelect(indexSelected);
	}





}
