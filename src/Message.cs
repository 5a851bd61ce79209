using System;

/// <summary>
/// 提示界面的内容和确认回调
/// </summary>
public class Message
{
    public string content;
    public Action callFunc;
}
