/*
 * Runs the first-time role choice between two boxes. Start sets the render setting and selects the
 * Yusheng box by default. It then turns the 3D cover back on and loads a background effect.
 * Clicking or swiping a box slides both boxes, hides the cover, stores the role in GodBLL and
 * refreshes the 3D character, and ClickNext saves the choice and opens stage select.
 */
using UnityEngine;
using dradevan.Tools;

public class FirstSelectRole : MonoBehaviour 
{
	public GameObject objRB;

	public Role3D the3D_Root;
	public GameObject obj_box_left;
	public GameObject obj_box_right;
	public GameObject objCover3D;

	public Transform transBackEffectParent;

	private bool isLeft;
	private bool isRight;
	void Start () 
	{
		GodBLL.SetRenderSetting(Enum_RenderSetting.SelectHero);
		ClickBox2();
		objCover3D.SetActive(true);
		the3D_Root.ShowCharacter();

		//加载线条
		ConstTools.NewPrefab_Effect("Eff_UI_MainStage", transBackEffectParent);
	}
	#region 移动
	/// <summary>
	/// Index 0 is the layout after choosing the left box and index 1 after choosing the right; both
	/// share pos_y.
	/// </summary>
	int[] pos_left = new int[]{241,51};//1为最左，2为最右；
	int[] pos_right = new int[]{-15,-202};//1为最左，2为最右；
	int pos_y = 214;
	private void MoveBox_Left()
	{
		iTween_Move.Method_Move(new Vector3(pos_left[0],pos_y,0), obj_box_left);
		iTween_Move.Method_Move(new Vector3(pos_right[0],pos_y,0), obj_box_right);
	}
	private void MoveBox_Right()
	{
		iTween_Move.Method_Move(new Vector3(pos_left[1],pos_y,0), obj_box_left);
		iTween_Move.Method_Move(new Vector3(pos_right[1],pos_y,0), obj_box_right);
	}
	#endregion
	
	public void ClickBox1()
	{
		MoveBox_Left();
		objCover3D.SetActive(false);
		GodBLL.roleType_NSNS = RoleData.NSNS_RoleType.Wanglele;
		the3D_Root.ShowCharacter();
	}
	public void ClickBox2()
	{
		MoveBox_Right();
		objCover3D.SetActive(false);
		GodBLL.roleType_NSNS = RoleData.NSNS_RoleType.Yusheng;
		the3D_Root.ShowCharacter();
	}
	public void ClickNext()
	{
		// Stored as the enum's int value; the parent object holding this screen is destroyed after
		// the stage view is created.
		PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeySelectRoleFirst.ToString(), (int)GodBLL.roleType_NSNS);
		PlayerPrefs.Save();

		Transform trans = ConstTools.NewPrefab(Enum_PrefabName.NSNSSelectStageRoot_33.ToString(),Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
		DestroyImmediate(transform.parent.gameObject);
	}

	public void OnDrag(Vector2 v2)
	{
		if (v2.x<0) 
		{
			isLeft = true;
		}
		else if (v2.x>0)
		{
			isRight = true;
		}
	}
	
	public void OnPress(bool isPressed)
	{
		// On release after a swipe, a leftward drag selects box 2 and a rightward one box 1; left
		// wins if both occurred, a release with no horizontal drag changes nothing, and both flags
		// reset after a choice.
		if (isLeft) 
		{
			if (!isPressed) 
			{
				ClickBox2();
				isLeft = false;
				isRight = false;
			}
			else 
			{}
		}
		
		else if (isRight)
		{
			if (!isPressed)
			{
				ClickBox1();
				isLeft = false;
				isRight = false;
			}
			else 
			{}
		}
		
	}

}
