/*
 * Drives one icon on the equipment upgrade screen for a slot chosen by typeLine: 1 for
 * levelWeapon, 2 for levelCamail and 3 for levelShoes on weaponRoot.roleData. InitNode reads the
 * slot level, then fills the name, current attributes, next-level effect and cost from
 * GodBLL.publicData.GetWeaponData by ID, zero-based level row and column. It also sets a marker.
 * ClickIcon opens the detail view through weaponRoot and advances the teaching step.
 */
using UnityEngine;
using dradevan.Tools;

public class WeaponIconNode :MonoBehaviour
{
	private WeaponRoot weaponRoot;

	public WeaponIconNode node;

	public GameObject obj;

	public UISprite spriteIcon;

	public UILabel label;
	
	public int level;
	
	public string strName;
	
	public int ID;
	
	public int money;
	
	public string shuxing_curr;
	
	public string shuxing_xiaoguo;
	
	public int typeLine;

	private bool isCanLevelUp;

	public GameObject objTanhao;
	
	private void Start ()
	{
	}
	
	public void InitNode(int id, int typeLine, WeaponRoot weaponRoot)
	{
		ID = id;
		this.typeLine = typeLine;
		this.weaponRoot = weaponRoot;

		// Level 1 stays as the fallback for any typeLine outside 1-3.
		level = 1;
		switch (this.typeLine)
		{
		case 1:
			level = weaponRoot.roleData.levelWeapon;
			(base.transform).GetComponent<TeachInfo> ().cameraSelf = weaponRoot.cCamera;
			break;
		case 2:
			level = weaponRoot.roleData.levelCamail;
			TeachInfo infoCamial = base.GetComponent<TeachInfo>();
			if(infoCamial != null)
			{
				DestroyObject(infoCamial);
			}
			break;
		case 3:
			level = weaponRoot.roleData.levelShoes;
			TeachInfo infoShoes = base.GetComponent<TeachInfo>();
			if(infoShoes != null)
			{
				DestroyObject(infoShoes);
			}
			break;
		}
		
		// The row is level - 1, so level 1 reads row 0.
		strName = GodBLL.publicData.GetWeaponData(ID, level - 1, 1);
		
		spriteIcon.spriteName = "EQ_" + ID;
		
		DrawName_Level();

		DrawShuXing_Money();

		// The money value used here is set by DrawShuXing_Money just above. The marker shows when
		// the next level is affordable at level 1 or 2, always shows at level 3 or 4, and is
		// hidden otherwise, for example at level 5.
		if (money <= GodBLL.publicData.attrJinBi && level <= 2)
		{
			objTanhao.SetActive(true);
		}
		else if (level == 3 || level == 4)
		{
			objTanhao.SetActive(true);
		}
		else
		{
			objTanhao.SetActive(false);
		}
	}
	
	public void DrawName_Level()
	{
		label.text = ConstValue.strColor_yellow + strName + "LV" + level + "[-]";
	}
	
	public void DrawShuXing_Money()
	{
		shuxing_curr = GodBLL.publicData.GetWeaponData(ID, level - 1, 5);
		
		// The next-level effect and cost come from row level, one past the current row. Below 5,
		// the cost column must parse as an int or int.Parse throws. At level 5 there is no next
		// row and money is left unchanged.
		if(level < 5)
		{
			shuxing_xiaoguo = GodBLL.publicData.GetWeaponData(ID, level, 6);
			
			money = int.Parse(GodBLL.publicData.GetWeaponData(ID, level,13));
		}
		else
		{
			shuxing_xiaoguo = string.Empty;
		}
	}
	
	public bool JudgeLevel()
	{
		// Re-reads the slot level and reports whether it is below the role's overall level. For
		// example, weapon 3 with role level 4 returns true. Any other typeLine returns false.
		switch (typeLine)
		{
		case 1:
			level = weaponRoot.roleData.levelWeapon;
			return isCanLevelUp = level < weaponRoot.roleData.level ? true : false;
		case 2:
			level = weaponRoot.roleData.levelCamail;
			return isCanLevelUp = level < weaponRoot.roleData.level ? true : false;
		case 3:
			level = weaponRoot.roleData.levelShoes;
			return isCanLevelUp = level < weaponRoot.roleData.level ? true : false;
		default:
			return false;
		}
	}
	
	//点击图标
	public void ClickIcon()
	{
		// This passes the node field, not this instance.
		weaponRoot.OpenView2(node);
		if (TeachBLL.ins != null)
		{
			TeachBLL.ins.NextStep();
		}
	}
}
