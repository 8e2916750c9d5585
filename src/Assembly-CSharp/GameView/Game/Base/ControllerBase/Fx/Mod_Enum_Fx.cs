/// <summary>
/// Names object pools, prefab categories, prefab roots and render settings used when loading
/// resources. Enum_PoolName and Enum_PrefabName give every member an explicit value, so reordering
/// lines keeps the numbers, while Enum_PrefabType and Enum_RenderSetting count from 0 and renumber
/// when a member is inserted.
/// </summary>
public enum Enum_PoolName
{
	God = 0,		// 上帝
	Game = 1,	// 游戏
	Item = 2,	// 道具
	Road = 3,	// 道路
	UI = 4,		// UI
	Achieve = 5,
	Effect = 6,
	Event = 7,
	Sound = 8,
	Teach = 9,
	SelectStage = 10,
	SelectHero = 11,
	CameraPath = 12,
	SoundRoleTalk = 13,
};

/*
	渲染资源文件名，用于加载资源
*/

public enum Enum_PrefabType
{
	/// <summary>
	/// Base is 0 and the rest count up in listed order to Sound = 9.
	/// </summary>
	Base = 0,
	
	NSNS_Effect,
	Hero,
	NSNS_Item,
	Other,
	NSNS_Road,
	UI,
	Achieve,
	Skybox,
	Sound
}

/// <summary>
/// Values run without gaps from 0 to DaoJu_ShangCheng_Game = 73; C# lets two names share a value,
/// so a new member needs 74 or higher to stay distinct.
/// </summary>
public enum Enum_PrefabName
{
	//---------- 基础 ----------
	// UI
	BigLoadingRoot = 0,
	GameMainRoot = 1,
	GamePauseUiRoot = 2,
	MainMenuRoot_33 = 3,
	SelectStageRoot = 4,
	WeaponRoot = 5,
	ShowViewRoot = 6,
	GameFailUiRoot = 7,
	GameAccountUiRoot = 8,
	SettingUiRoot = 9,
	ChengJiuUiRoot = 10,
	ChouJiangRoot = 11,
	DaoJuUiRoot = 12,	// DaoJuUiRoot
	HuoDongUiRoot = 13,
	DaoJuUiRoot_LiBao = 14, 
	SelectRoleUiRoot = 15,
	PaiHangUiRoot = 16,
	SelectHeroRoot = 17,
	OneDayUiRoot = 18,
	SelectHeroRootNew = 19,	
	GameMissionRoot = 20,
	ReviveSelectHeroRoot = 21,
	StoryRoot = 22,
	GameFailUiRoot_Endless = 23,
	GameStartPauseUiRoot = 24,
	DaoJuUiRoot_GameStart = 25,
	WeaponRoot_New = 26,
	DaoJuUiRoot_new = 27,
	TeachRoot = 28,
	MissionView_New = 29,
	
	EndLess_GameStart = 30,
	GamePauseUiRoot_Endless = 31,
	GameAccountUiRoot_Endless = 32,
	EndlessMessageBox = 33,
	WeaponRoot_New_2 = 34,
	DaoJuUiRoot_new_2 = 35,
	LiBaoUiRoot_new_2 = 36,	
	UI_Button_Group = 37,
	PopupLabelRoot = 38,
	AccountBackRoot = 39,
	PayPause = 40,
	IosInnerShop = 41,
	IosShop_New = 42,
	SelectRoleRoot_33 = 43,
	ChengJiuUiRoot_33 = 44,
	DaoJuUiRoot_33 = 45,
	OneDayUiRoot_33 = 46,
	MissionView_33 = 47,
	SelectStageRoot_33 = 48,
	NSNSSelectStageRoot_33 = 49,
	HuaZhuangJianRoot_33 = 50,
	GameFailUiRoot_Endless_33 = 51,
	DaoJuUiRoot_LiBao_33 = 52,
	AccountBackRoot_33 = 53,
	GameAccountUiRoot_Endless_33 = 54,
	GameFailUiRoot_33 = 55,
	GameAccountUiRoot_33 = 56,
	QTE_View = 57,
	FirstRevive = 58,
	MoveLabel_prefab = 59,
	HuaDongJinBi = 60,
	DaoJuUiRoot_33_LieBiao = 61,
	LiBaoViewUiRoot_33 = 62,
	Unlock_Laodaye = 63,
	Unlock_Laodaniang = 64,
	Unlock_Dama = 65,
	Unlock_Lgn = 66,
	StartLoadingRoot = 67,
	LevelUp_ViewUiRoot_33 = 68,
	
	BaoXiangModel = 69,
	ActiveModel = 70,
	GestureView = 71,
	
	ShaderChange = 72,
	DaoJu_ShangCheng_Game = 73,
}

/// <summary>
/// CityCloudy is 1 and CitySunny is 5 here, but 0 and 2 in Enum_Sky, so a cast between the two
/// enums changes meaning.
/// </summary>
public enum Enum_RenderSetting
{
	SelectHero,
	CityCloudy,
	VillageCloudy,
	HuanJing,
	SelectStage,
	CitySunny,
	NSNS_Sunny,
}
