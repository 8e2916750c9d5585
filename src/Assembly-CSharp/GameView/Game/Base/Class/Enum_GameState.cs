/// <summary>
/// 游戏当前的状态
/// </summary>
public enum Enum_GameState
{
    Game_Running = 0,       // 游戏进行中
    Game_UI_Pause,          // 弹出界面暂停
    Game_Action_Pause,      // 表演暂停（人物、Boss出场）
    BigLoading,             // 加载中
    Account,                // 结算
}
