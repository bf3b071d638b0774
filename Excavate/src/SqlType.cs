/// <summary>
/// 数据操作类型
/// </summary>
public enum SqlType
{
    新建,
    修改,
    删除,
    查询
}
