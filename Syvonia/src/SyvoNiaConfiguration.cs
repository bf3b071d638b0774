/// <summary>
/// 浏览器配置，启动时由 IEConfiguration 与当前皮肤填入
/// </summary>
public static class SyvoNiaConfiguration
{
    /// <summary>
    /// 主题色
    /// </summary>
    public static string _SbackgroundThemeColour;
    /// <summary>
    /// 文字颜色
    /// </summary>
    public static string _STextColour;
    /// <summary>
    /// 主页
    /// </summary>
    public static string _DefaultHome;
    /// <summary>
    /// 是否显示升级说明
    /// </summary>
    public static bool _NewUpdate;
    /// <summary>
    /// 升级说明，以 ^ 分行
    /// </summary>
    public static string _NewUpdateUrl;
    public static int _Version1;
    public static int _Version2;
    public static int _Version3;
    public static int _Version4;
    /// <summary>
    /// 窗口效果
    /// </summary>
    public static bool _WindowEffects;
    /// <summary>
    /// 按钮效果
    /// </summary>
    public static bool _ButtonEffects;
    public static bool _PacketType;
    public static bool _NewTagMode;
    public static bool _PageAccessMode;
    public static bool _MultipleTagClosed;
}
