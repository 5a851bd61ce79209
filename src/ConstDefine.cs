/// <summary>
/// 常量
/// </summary>
public class ConstDefine
{
    public const string COLOR_RED = "#FF0000";
    public const string COLOR_GREEN = "#00FF00";

    /// <summary>
    /// 去除广告花费的钻石
    /// </summary>
    public const int CLEAR_ADS_COST = 200;

    /// <summary>
    /// 第5关是否已获得扳手
    /// </summary>
    public static bool FiveGetWrench;
}
