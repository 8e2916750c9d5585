/// <summary>
/// 角色（与RoleData.RoleType的序号对应）
/// </summary>
public enum Enum_Role
{
    Xiao_Tu = 0,
}
