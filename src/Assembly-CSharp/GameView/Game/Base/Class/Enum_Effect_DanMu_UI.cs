/// <summary>
/// 弹幕和UI特效的预制件名 (Prefabs/NSNS_Effect/)
/// </summary>
public enum Enum_Effect_DanMu_UI
{
    /// <summary>
    /// No member has an explicit value, so each one's number is its position from 0; inserting a
    /// member shifts the number of every later one.
    /// </summary>
    Eff_DanMu_Center_SceneEnd,
    Eff_DanMu_Center_UpdateSuccessful,
    Eff_DanMu_Jieli,
    Eff_DanMu_hudun,
    Eff_DanMu_jinbi,
    Eff_DanMu_nengliang,
    Eff_DanMu_sjcg,
    Eff_DanMu_xifu,
    Eff_UI_FirstRevive,
    Eff_UI_GameBegining,
    Eff_UI_PublicBiankuang,
    Eff_UI_Unlocksuccess,
    Eff_UI_XunBao,
    Eff_UI_jiangbei,
    Eff_UI_libao,
    Eff_UI_wujin,
    Eff_UI_xingxing,
}
