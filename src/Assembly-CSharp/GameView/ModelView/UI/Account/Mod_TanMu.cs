/// <summary>
/// Three on-screen message kinds, BossWarning (0, the default) to QTEWarning (2).
/// </summary>
public enum Enum_TanMuType
{
	BossWarning = 0,
	StageClear,
	QTEWarning
};
