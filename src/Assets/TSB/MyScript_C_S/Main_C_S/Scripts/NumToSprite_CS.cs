/*
 * Shows a number as a row of NGUI digit sprites, each named by one character of the number
 * followed by the enum member's name as a suffix. SetNum, SetNum_Game and SetNum_JieSuan fill the
 * array from the last character, and the two NormalOrder setters from the first. Unused sprites
 * are hidden, except in SetNum, which destroys them. In grid mode SetNum sizes the grid cells with
 * GetWidth and AfterGrid then places objLastIndex. In move mode SetNum_NormalOrder shifts this
 * object from the position SetPostion saved.
 */
using UnityEngine;
using dradevan.Tools;

public class NumToSprite_CS : MonoBehaviour 
{
	//参考之前版本的金币控件代码写法

	public int num;//显示的数字
	public UISprite[] uSprite;//显示的Sprite组件

	//----------
	public UIGrid grid;//根据情况而定，可以有，也可以没有【“需要两个数字平滑过渡的状态，建议需要，但是要将Grid组件的属性reposition（时间调短，不然大卡顿）和显示精灵的pivot的位置改为center",在代码中获取组件X，偏移量off_w = grid.cellWidth/2，动态移动X即可，这样显示效果平滑，ok”】
	public bool isGrid;//自动开启是否有grid的模式
	public GameObject objLastIndex;//排在最后一个显示的object（可以是个空对象--当设置了前面两个对象字段时，在组件刷新显示内部代码中根据Grid的灵活刷新界面，将该最后显示的空对象定到相对正确的X位置上，从而实现两个数字的平滑过渡（显示））

	public bool isOneNum = false;//是否开启一个数字的显示方式；比如固定的显示两个数字‘00’的状态就开启；不需要可以关闭，就支持显示为三个数字或者更多个…… 
	public bool isMovePostion = false;//是否在正常显示数字时，调整X的偏移，从而实现移动时，符合当前数字长度的正常显示方式……你大于一个时，要向左；…………
	Vector3 v3_old;//赋值为本物体当前在界面中的位置……

	//枚举名称-----------------
	Enum_NumNameType enum_numType = Enum_NumNameType._a;
	/// <summary>
	/// Member names are used as sprite-name suffixes, so renaming a member requires sprites that
	/// carry the new suffix.
	/// </summary>
	public enum Enum_NumNameType
	{
		_a,//头像身上的等级 --
		_s,//当前关卡模式显示刷新中的数字
		_d,//关卡三个分数显示框中的数字
		_c,//效果名称上数字
		_b,//头像气泡中数字
		_e,//房间英雄血量前面的那个数字
		_g,//物体头顶上的气泡
		_j,//结算界面
	}


	// Use this for initialization
	void Start () 
	{

	}

	/// <summary>
	/// Call this before SetNum_NormalOrder in move mode; until then v3_old is the zero vector, so
	/// the shift is measured from the origin.
	/// </summary>
	public void SetPostion()
	{
		v3_old = this.transform.localPosition;
	}

	//---
	float off_w;//偏移量
	//---

	//设置数字方式
	//1、先确定界面中显示的数字的边界，根据位数确定各数字对象的显示and隐藏
	//2、确定并设置各数字对象的精灵和精灵对象MakePixelPerfect()
	public void SetNum(int num, Enum_NumNameType type)
	{
		string s_num = string.Empty;
		enum_numType = type;
		// Re-enables every sprite so that hiding left over from a previous, shorter number does
		// not persist.
		for (int i = 0; i < uSprite.Length; i++)
		{
			uSprite[i].gameObject.SetActive(true);
		}
		s_num = num.ToString();
		int s_num_len = s_num.Length; // 获得字符串的长度，判断该数值有几位数
		int y = s_num_len - 1;// 长度-1就是字符串的最后一位
	
		// Example: 305 with _d gives uSprite[0]="5_d", [1]="0_d" and [2]="3_d". The array needs at
		// least as many sprites as the number has digits, or the indexing fails.
		for (int i = 0; i < s_num_len; i++) {
			string ss = s_num.Substring(y, 1); // 操作喽！每次从字符串 s 中取最后一位数。
			uSprite[i].spriteName = ss + enum_numType.ToString();
			uSprite[i].MakePixelPerfect();
			y --;
		}

		// Sprites past the digit count are destroyed with DestroyImmediate, not hidden as in the
		// other setters.
		for (int i = 0; i < uSprite.Length; i ++)
		{
			if (i < s_num_len) continue;
			GameObject.DestroyImmediate(uSprite[i].gameObject);
		}

		// GetWidth supplies the cell width and half of it goes to off_w, which AfterGrid uses once
		// the grid calls it through onReposition.
		if (isGrid && grid != null)
		{
			grid.cellWidth = GetWidth(type);
			off_w = grid.cellWidth / 2;
			grid.enabled = true;
			grid.onReposition = AfterGrid;
		}

	}

	//----------------
	//设置正常顺序显示数字 不Make
	//-------------------------
	public void SetNum_NormalOrder_NoMake(int num, Enum_NumNameType type)
	{
		string s_num = string.Empty;
		enum_numType = type;
		for (int i = 0; i < uSprite.Length; i++)
		{
			uSprite[i].gameObject.SetActive(true);
		}
		s_num = num.ToString();
		int s_num_len = s_num.Length; // 获得字符串的长度，判断该数值有几位数
		int y = 0;// 从字符串的第一位开始

		int lastIndex = 0;
		// Same left-to-right fill as SetNum_NormalOrder, but without MakePixelPerfect, so each
		// sprite keeps its current size.
		for (int i = 0; i < uSprite.Length; i ++)
		{
			if (i < s_num_len) 
			{
				string ss = s_num.Substring(y, 1); // 每次从字符串 s 中按顺序取一位数。
				uSprite[i].spriteName = ss + enum_numType.ToString();
				lastIndex = i;
				y ++;
			}
			else
			{
				uSprite[i].gameObject.SetActive(false);
			}	
		}

	}

	//------------------------
	//设置正常顺序显示数字
	//-------------------------
	public void SetNum_NormalOrder(int num, Enum_NumNameType type)
	{
		// One-number mode hides every sprite and shows the whole number as a single sprite name in
		// the last slot; for example, 12 with _a looks up "12_a".
		if (isOneNum)
		{
			for (int i = 0; i < uSprite.Length; i++)
			{
				uSprite[i].gameObject.SetActive(false);
			}
			uSprite[uSprite.Length - 1].gameObject.SetActive(true);
			uSprite[uSprite.Length - 1].spriteName = num + type.ToString();
			uSprite[uSprite.Length - 1].MakePixelPerfect();
			return;
		}

		string s_num = string.Empty;
		enum_numType = type;
		for (int i = 0; i < uSprite.Length; i++)
		{
			uSprite[i].gameObject.SetActive(true);
		}
		s_num = num.ToString();
		int s_num_len = s_num.Length; // 获得字符串的长度，判断该数值有几位数
		int y = 0;// 从字符串的第一位开始
		
		int lastIndex = 0;
		for (int i = 0; i < uSprite.Length; i ++)
		{
			if (i < s_num_len) 
			{
				string ss = s_num.Substring(y, 1); // 每次从字符串 s 中按顺序取一位数。
				uSprite[i].spriteName = ss + enum_numType.ToString();
				uSprite[i].MakePixelPerfect();
				lastIndex = i;
				y ++;
			}
			else
			{
				uSprite[i].gameObject.SetActive(false);
			}	
		}

		//--------------------------------
		//用于动态设置位置（数字靠左显示）
		//前提：必须需要顺序显示数字的功能
		//---------------------------------
		if (isMovePostion)
		{
			// Shifts right by the number of unused slots times the type's width. For example, 4
			// sprites, 2 digits and _s give (4-2)*40 = 80 added to the saved x.
			float off = (uSprite.Length - s_num_len) * GetWidth(type);
			this.transform.localPosition = new Vector3(v3_old.x + off, v3_old.y, v3_old.z);
		}

	}

	//-----------------------------------
	//设置倒着顺序显示数字为普通的数字类型
	//-----------------------------------
	//参考之前版本的金币控件代码写法
	public void SetNum_Game(int num, Enum_NumNameType type)
	{
		// Needs at least two sprites: slot 1 gets a "0" sprite and slot 0 the whole number. Since
		// slot 0 holds the last digit in this layout, 5 reads as 05.
		if (isOneNum)
		{
			for (int i = 0; i < uSprite.Length; i++)
			{
				uSprite[i].gameObject.SetActive(false);
			}
			uSprite[0].gameObject.SetActive(true);
			uSprite[1].gameObject.SetActive(true);
			uSprite[1].spriteName = "0" + type.ToString();
			uSprite[1].MakePixelPerfect();
			uSprite[0].spriteName = num + type.ToString();
			uSprite[0].MakePixelPerfect();
			return;
		}

		string s_num = string.Empty;
		enum_numType = type;
		for (int i = 0; i < uSprite.Length; i++)
		{
			uSprite[i].gameObject.SetActive(true);
		}
		s_num = num.ToString();
		int s_num_len = s_num.Length; // 获得字符串的长度，判断该数值有几位数
		int y = s_num_len - 1;// 长度-1就是字符串的最后一位
		
		// Slots are filled from the last character backwards; slots beyond the digit count are
		// hidden, not destroyed.
		for (int i = 0; i < uSprite.Length; i ++)
		{
			if (i < s_num_len) 
			{
				string ss = s_num.Substring(y, 1); // 操作喽！每次从字符串 s 中取最后一位数。
				uSprite[i].spriteName = ss + enum_numType.ToString();
				uSprite[i].MakePixelPerfect();
				y --;
			}
			else
			{
				uSprite[i].gameObject.SetActive(false);
			}	
		}
	}

	//---------------------------------
	//设置数字为结算数字类型
	//---------------------------------
	public void SetNum_JieSuan(float num, Enum_NumNameType type)
	{
		string s_num = string.Empty;
		enum_numType = type;
		for (int i = 0; i < uSprite.Length; i++)
		{
			uSprite[i].gameObject.SetActive(true);
		}
		// float.ToString can produce characters other than digits. For example, 12.5 fills the
		// slots with 5, '.', 2, 1, so each such character needs a sprite with the type suffix.
		s_num = num.ToString();
		int s_num_len = s_num.Length; // 获得字符串的长度，判断该数值有几位数
		int y = s_num_len - 1;// 长度-1就是字符串的最后一位

		for (int i = 0; i < uSprite.Length; i ++)
		{
			if (i < s_num_len) 
			{
				string ss = s_num.Substring(y, 1); // 操作喽！每次从字符串 s 中取最后一位数。
				uSprite[i].spriteName = ss + enum_numType.ToString();
				uSprite[i].MakePixelPerfect();
				y --;
			}
			else
			{
				uSprite[i].gameObject.SetActive(false);
			}	
		}
	}


	//--------------------
	// grid 参数设置
	//--------------------
	void AfterGrid()
	{
		// objLastIndex must carry a UISprite. It is placed one sprite width plus half a cell to
		// the right of uSprite[0].
		if (uSprite[0] != null && objLastIndex != null)
		{
			float x = uSprite[0].transform.localPosition.x + (objLastIndex.GetComponent<UISprite>().width + (int)off_w);
			// This local shadows the v3_old field, so the position saved by SetPostion is left
			// untouched.
			Vector3 v3_old = objLastIndex.transform.localPosition;
			objLastIndex.transform.localPosition = new Vector3(x, v3_old.y, v3_old.z);
		}
	}


	/// <summary>
	/// Pixel spacing per type, used both as the grid cell width and as the move-mode shift per
	/// empty slot. The default branch only catches values outside the enum.
	/// </summary>
	int GetWidth(Enum_NumNameType type)
	{
		//有取坐标差的数值来保证间隔合适Obeject（注意tab时先用三个格式再用枚举）
		switch(type)
		{
		case NumToSprite_CS.Enum_NumNameType._a:
			return 80;
			
		case NumToSprite_CS.Enum_NumNameType._s:
			return 40;

		case NumToSprite_CS.Enum_NumNameType._d:
			return 30;

		case NumToSprite_CS.Enum_NumNameType._c:
			return 38;

		case NumToSprite_CS.Enum_NumNameType._b:
			return 70;

		case NumToSprite_CS.Enum_NumNameType._e:
			return 20;

		case NumToSprite_CS.Enum_NumNameType._g:
			return 10;

		case NumToSprite_CS.Enum_NumNameType._j:
			return 35;

		default:
			return 40;
		}
	}
}
