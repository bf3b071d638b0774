using System.Windows;

namespace Basewindow
{
    /// <summary>
    /// 窗体基类
    /// </summary>
    public class BaseWindow : Window
    {
    }
}
