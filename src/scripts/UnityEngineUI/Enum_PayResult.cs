/// <summary>
/// 支付结果：各处写法不同（成功/购买成功/Sucess/PaySuccess/Finish），都是同一个“支付成功”
/// </summary>
public enum Enum_PayResult
{
    Lose,
    Success,
    /// <summary>
    /// These aliases all equal Success, so comparing any of them with Success gives true.
    /// </summary>
    PaySuccess = Success,
    Sucess = Success,
    Finish = Success,
    成功 = Success,
    购买成功 = Success,
}
