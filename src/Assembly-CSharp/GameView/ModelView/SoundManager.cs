/// <summary>
/// Music and sound-effect identifiers. Both put None at -1, so an unset field (0) is Back_Menu for
/// music and an unnamed value for effects.
/// </summary>
public enum Enum_SoundBack
{
	None = -1,
	Back_Menu = 0,	// 选择
	Back_City = 1,	// 游戏
	Account_Win = 2,
	Back_Lost = 3,
}

/// <summary>
/// Values are explicit and sparse (1, 9 to 11, 14, 16, then 31 to 64), so a loop from 0 meets
/// unnamed values and member count cannot size an index array.
/// </summary>
public enum Enum_SoundEffect
{
	None = -1,
	Account_StageLost = 1,
	Game_EatCoin = 9,
	Game_EatEnergy = 10,
	Game_HuDun = 11,
	Player_Collider = 14,
	UI_ButtonClick = 16,
	Sound_Eff_MoGuJump = 31,
	Sound_Eff_QuanTaoKit = 32,
	Sound_Eff_SpeedUp = 33,
	Sound_Eff_CiTie = 34,
	Sound_Eff_QTEWin = 35,
	Sound_Eff_QTELost = 36,
	Sound_Eff_QTERight = 37,
	Sound_Eff_QTEWrong = 38,
	Sound_Eff_CountDown = 39,
	Sound_Eff_RoleSlide = 40,
	Sound_Eff_FallInWater = 41,
	Sound_Eff_StartCountDown = 42,
	Sound_Eff_HuanHu = 43,
	Sound_Eff_YanHua = 44,
	Sound_Eff_PenQi = 45,
	Sound_Eff_Pa = 46,
	Sound_Eff_Star = 47,
	Sound_Eff_LevelUp = 48,
	Sound_Eff_JYXLCountDown = 49,
	Sound_Eff_BanZi = 50,
	Sound_Eff_Ball = 51,
	Sound_Eff_QuanTaoShenChu = 52,
	Sound_Eff_RoleJump = 53,
	Sound_Eff_RoleLuoDi = 54,
	Sound_Eff_RoleXiaHua = 55,
	Sound_Eff_XuanYun = 56,
	Sound_Eff_EatItem = 57,
	Sound_Eff_EarnItem = 58,
	
	
	Sound_Teach_09DoWell = 59,
	Sound_Teach_10WellDone = 60,
	
	Sound_Role_01LiJiaoLian = 61,
	Sound_Role_02GuangChangWu = 62,
	Sound_Role_03LiGongNan =63,
	Sound_Role_04DaBai = 64
}
