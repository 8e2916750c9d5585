/*
 * Holds one role's persisted progress (hero level and weapon, camail and shoes levels) plus hp,
 * keeping each value in the encoded form supplied by the EncryptionData base and decoding it on
 * read. Each constructor calls InitData, which restores or creates the role's key index and then
 * loads stored values. Property setters encode and write straight to PlayerPrefs under keys built
 * from the role type name plus an Enum_PlayerPrefsKey name, so the stored numbers are the encoded
 * ones and need the same key to read back.
 */
using UnityEngine;

public class RoleData : EncryptionData {
	/// <summary>
	/// 角色枚举
	/// </summary>
	public enum RoleType
	{
		/// <summary>
		/// 火炎神
		/// </summary>
		HuoYanShen , 
		/// <summary>
		/// 光辉神
		/// </summary>
		GuangHuiShen , 
		/// <summary>
		/// 扎神，原名陀神
		/// </summary>
		TuoShen ,
		/// <summary>
		/// 水神
		/// </summary>
		ShuiShen , 
		/// <summary>
		/// 天神
		/// </summary>
		TianShen ,
		/// <summary>
		/// 辉煌帝，光晖帝
		/// </summary>
		HuiHuangDi ,
		
		EnumLength
	}
	/// <summary>
	/// Indexed by RoleType order, with one entry per role before EnumLength.
	/// </summary>
	private static string[] arrNames = new string[]
	{
		"火炎神" , "光辉神" , "陀神"
			, "水神" , "天神" , "辉煌帝"
	};

	public enum NSNS_RoleType
	{
		/// <summary>
		/// 男神
		/// </summary>
		Yusheng , 
		/// <summary>
		/// 女神
		/// </summary>
		Wanglele ,
		EnumLength
	}

	/// <summary>
	/// NSNS的造型
	/// </summary>
	public enum NSNS_FormType
	{
		/// <summary>
		/// 纳西女童客
		/// </summary>
		Nvchongke , 
		/// <summary>
		/// 东方大妈
		/// </summary>
		Dama , 
		/// <summary>
		/// 龙二娘
		/// </summary>
		Lgn , 
		/// <summary>
		/// 辉老大叔
		/// </summary>
		Dabai ,
		EnumLength
	}

	public string strName ;

	/// <summary>
	/// Type.
	/// </summary>
	public RoleType type ;
	/// <summary>
	/// The form type.
	/// </summary>
	public NSNS_FormType formType = NSNS_FormType.EnumLength ;
	private int iLevel = 1 ;
	private int iLevelMax = 5 ;
	
	public int levelMax { get{ return iLevelMax ; } }
	
	/// <summary>
	/// 体力
	/// </summary>
	private int iAct = 10 ;

	/// <summary>
	/// 武器等级
	/// </summary>
	private int iLevelWeapon = 1 ;
	/// <summary>
	/// 盔甲等级
	/// </summary>
	private int iLevelCamail = 1 ;
	/// <summary>
	/// 鞋子等级
	/// </summary>
	private int iLevelShoes = 1 ;
	/// <summary>
	/// 生命
	/// </summary>
	private int iHeart = 3 ;
	[HideInInspector] public int iLevelWeaponMax = 5;
	[HideInInspector] public int iLevelCamailMax = 5;
	[HideInInspector] public int iLevelShoesMax = 5;

	public RoleData( RoleType type )
	{
		this.type = type;
		strName = arrNames[(int)type] ;
		InitData();
	}

	/// <summary>
	/// The form is cast to RoleType by position, so Nvchongke maps to HuoYanShen, Dama to
	/// GuangHuiShen and so on; strName is not set here.
	/// </summary>
	public RoleData( NSNS_FormType formType_ )
	{
		formType = formType_ ;
		type = (RoleType)formType_;
		InitData();
	}

	public int hp
	{
		get
		{
			return Decode(iHeart);
		}

		set
		{
			iHeart = Encode(value);
		}
	}

	public int level
	{
		get
		{
			return Decode(iLevel);
		}
		
		set
		{
			iLevel = Encode(value);

			// Keys are role-specific, e.g. HuoYanShen followed by the KeyHeroLevel name.
			string sKey = type.ToString() + Enum_PlayerPrefsKey.KeyHeroLevel.ToString() ;
			PlayerPrefs.SetInt(sKey, iLevel);
			PlayerPrefs.Save() ;
		}
	}
	
	public int levelWeapon
	{
		get
		{
			return Decode(iLevelWeapon);
		}
		
		set
		{
			iLevelWeapon = Encode(value);

			string sKey = type.ToString() + Enum_PlayerPrefsKey.KeyWeaponLevel.ToString() ;
			PlayerPrefs.SetInt(sKey, iLevelWeapon);
			PlayerPrefs.Save() ;
		}
	}
	
	public int levelCamail
	{
		get
		{
			return Decode(iLevelCamail);
		}
		
		set
		{
			iLevelCamail = Encode(value);

			string sKey = type.ToString() + Enum_PlayerPrefsKey.KeyCamailLevel.ToString() ;
			PlayerPrefs.SetInt(sKey, iLevelCamail);
			PlayerPrefs.Save() ;
		}
	}
	
	public int levelShoes
	{
		get
		{
			return Decode(iLevelShoes);
		}
		
		set
		{
			iLevelShoes = Encode(value);
			
			string sKey = type.ToString() + Enum_PlayerPrefsKey.KeyShoesLevel.ToString() ;
			PlayerPrefs.SetInt(sKey, iLevelShoes);
			PlayerPrefs.Save() ;
		}
	}

	private void InitData()
	{
		// The key index is restored or created before anything is encoded or loaded, so values
		// read back decode with the key they were written with.
		string sKey = type.ToString() + Enum_PlayerPrefsKey.KeyRoleDataKeyIndex.ToString() ;
		if( PlayerPrefs.HasKey( sKey ) )
		{
			iKeyIndex = PlayerPrefs.GetInt(sKey) ;
			GetKeyByIndex( iKeyIndex ) ;
		}
		else
		{
			CreateKey();
			PlayerPrefs.SetInt(sKey , iKeyIndex) ;
			PlayerPrefs.Save() ;
		}

		// Only the default hp of 3 is encoded here; hp is never read from PlayerPrefs.
		iHeart = Encode(iHeart);
		Load( type.ToString() + Enum_PlayerPrefsKey.KeyWeaponLevel.ToString() , ref iLevelWeapon );
		// Checks the decoded value against the maximum; out-of-range values are only logged, not
		// corrected.
		if( levelWeapon <= 0 || levelWeapon > iLevelWeaponMax )
		{ dradevan.Tools.Debug.LogError("数据发生错误，iLevelWeapon的值等于 " + iLevelWeapon ); }
		Load( type.ToString() + Enum_PlayerPrefsKey.KeyCamailLevel.ToString() , ref iLevelCamail );
		Load( type.ToString() + Enum_PlayerPrefsKey.KeyShoesLevel.ToString() , ref iLevelShoes );

		
		Load(type.ToString() + Enum_PlayerPrefsKey.KeyHeroLevel.ToString() , ref iLevel ) ;
	}
	
	/// <summary>
	/// Missing keys default to level 1, encoded so that Decode later returns 1.
	/// </summary>
	private void Load( string key , ref int num )
	{
		if( PlayerPrefs.HasKey( key ) )
		{
			num = PlayerPrefs.GetInt(key) ;
		}
		else
		{
			num = 1 ;
			num = Encode(num);
		}
	}
	
	/// <summary>
	/// Stores under the bare key name, without the role prefix the other keys use.
	/// </summary>
	public void Save( Enum_PlayerPrefsKey key , int num )
	{
		PlayerPrefs.SetInt(key.ToString(), num);
		PlayerPrefs.Save() ;
	}
	/// <summary>
	/// Writes the already encoded hero level, like the level setter.
	/// </summary>
	public void Save()
	{
		string sKey = type.ToString() + Enum_PlayerPrefsKey.KeyHeroLevel.ToString() ;
		PlayerPrefs.SetInt(sKey, iLevel);
		PlayerPrefs.Save() ;
	}
}
