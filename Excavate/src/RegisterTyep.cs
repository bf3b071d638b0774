/// <summary>
/// 使用状态类型
/// </summary>
public enum RegisterTyep
{
    Start,
    Upgrade,
    Exit
}
