/// <summary>
/// 兑换码的类型
/// </summary>
public enum Enum_ActivationSequenceType
{
    /// <summary>
    /// No member has an explicit value, so each type's number is its position in this list from 0;
    /// inserting, removing or reordering a member renumbers every type after it, and any value
    /// stored as a number would then map to a different type.
    /// </summary>
    ASType_NSNSDuiHuan_360NewPlayer_50000,
    ASType_NSNSDuiHuan_360Only_50000,
    ASType_NSNSDuiHuan_360_50000,
    ASType_NSNSDuiHuan_AnHuiTai_1,
    ASType_NSNSDuiHuan_BinFen_50000,
    ASType_NSNSDuiHuan_BuChang_A_100,
    ASType_NSNSDuiHuan_BuChang_B_100,
    ASType_NSNSDuiHuan_BuChang_C_100,
    ASType_NSNSDuiHuan_BuChang_D_100,
    ASType_NSNSDuiHuan_BuChang_E_100,
    ASType_NSNSDuiHuan_ChaoZhi_30000,
    ASType_NSNSDuiHuan_ChongCi_50000,
    ASType_NSNSDuiHuan_DuanWuJie_50000,
    ASType_NSNSDuiHuan_ErTongJie_50000,
    ASType_NSNSDuiHuan_HuanLe_50000,
    ASType_NSNSDuiHuan_HuanXiang_50000,
    ASType_NSNSDuiHuan_JiSu_50000,
    ASType_NSNSDuiHuan_KaiJu_50000,
    ASType_NSNSDuiHuan_KaiXin_50000,
    ASType_NSNSDuiHuan_KuaiGan_30000,
    ASType_NSNSDuiHuan_KuangBiao_50000,
    ASType_NSNSDuiHuan_ShuangKuai_30000,
    ASType_NSNSDuiHuan_Super360_10000,
    ASType_NSNSDuiHuan_TeQuan_30000,
    ASType_NSNSDuiHuan_TuHao_30000,
    ASType_NSNSDuiHuan_XiaRi_50000,
    ASType_NSNSDuiHuan_XinShou_30000,
}
