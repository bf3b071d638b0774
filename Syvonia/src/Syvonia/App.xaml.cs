using System.Windows;

namespace Syvonia
{
    /// <summary>
    /// App.xaml 的交互逻辑：启动 SyvoNia 主窗口
    /// </summary>
    public partial class App : Application
    {
    }
}
