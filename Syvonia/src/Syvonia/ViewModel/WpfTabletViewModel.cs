namespace Syvonia.ViewModel
{
    /// <summary>
    /// 素材采集窗体的数据上下文
    /// </summary>
    public class WpfTabletViewModel
    {
    }
}
