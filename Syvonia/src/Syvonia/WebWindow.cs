using System.Windows;
using System.Windows.Forms.Integration;

namespace Syvonia
{
    /// <summary>
    /// 一个标签一个窗口时的网页窗口，内容为承载 WebBrowser 的 _Web
    /// </summary>
    public class WebWindow : Window
    {
        public WindowsFormsHost _Web = new WindowsFormsHost();

        public WebWindow()
        {
            Content = _Web;
        }
    }
}
