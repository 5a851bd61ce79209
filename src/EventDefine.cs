/// <summary>
/// 消息类型
/// </summary>
public enum EventDefine
{
    SetClick,
    UpdatePassComp,
    FiveUpdateWrench,
}
