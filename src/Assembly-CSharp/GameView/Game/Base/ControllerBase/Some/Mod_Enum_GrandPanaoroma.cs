/// <summary>
/// Eleven view buttons with fixed values 0 to 10.
/// </summary>
public enum Enum_viewButtom
{
	DaoJu = 0,
	Mission = 1,		// 任务
	SelectStage = 2,	// 选择关卡
	ShuXing = 3,		// 属性升级
	DouShi = 4,	//斗士
	Setting = 5,
	ChengJiu = 6,
	LiBao = 7,
	LiBao_TiYan = 8,
	LiBao_YuanDan = 9,
	PaiHangBang = 10
}
