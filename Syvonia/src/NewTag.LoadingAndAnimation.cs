/*
 * Handles WinForms WebBrowser progress and document-completed events for browser tabs, and runs
 * WPF scale and slide animations for panels and WindowsFormsHost controls. Progress events drive
 * the Schedule progress bars on both _syvonia and _ietool. Completed events update the tab entry
 * in MTAGMAP, keyed by the browser's Tag, and update the address bar and reload button when the
 * tab is current. They also record the finished URL and may open the default-browser or update
 * panels through OpenRenderTransform. MoveShiftOut and MoveShiftIn reconfigure the one static
 * doubleAnimation on every call, so the latest call's settings are the ones in effect.
 */
using Syvonia.Model;
using System;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

public static partial class NewTag
{
    /// <summary>
    /// Mirrors load progress onto two Schedule bars, but only the _ietool bar is shown or hidden
    /// here; the _syvonia bar only has its value changed.
    /// </summary>
    private static void WebProgressChanged(object sender, System.Windows.Forms.WebBrowserProgressChangedEventArgs e)
    {
        try
        {
            System.Windows.Forms.WebBrowser webBrowser = sender as System.Windows.Forms.WebBrowser;

            // Both values must be positive to count as loading. For example, CurrentProgress 3000
            // and MaximumProgress 10000 put both bars at 30 percent.
            if (e.CurrentProgress > 0L && e.MaximumProgress > 0L)
            {
                _ietool.Schedule.Visibility = Visibility.Visible;
                _syvonia.Schedule.Maximum = (int)e.MaximumProgress;
                _syvonia.Schedule.Value = (int)e.CurrentProgress;
                _ietool.Schedule.Maximum = (int)e.MaximumProgress;
                _ietool.Schedule.Value = (int)e.CurrentProgress;
            }
            else if (webBrowser.ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
                // This runs only when there is no positive progress pair and the browser reports
                // Complete; any other state leaves the bars as they were.
                _ietool.Schedule.Visibility = Visibility.Hidden;
                _syvonia.Schedule.Value = 0.0;
                _ietool.Schedule.Value = 0.0;
            }
        }
        catch (Exception ex)
        {
            // Exceptions are not rethrown. The Base64-encoded message, TargetSite and this
            // handler's name go to ErrorLog, together with GetCpuID and GetMacAddress joined into
            // one string.
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "WebProgressChanged");
        }
    }


    /// <summary>
    /// Can run more than once per page load. Title and tooltip are refreshed on every call, the
    /// address bar only for the current tab, and the welcome page's local file URL is shown as
    /// "SyvoNiaHome" instead of its path.
    /// </summary>
    private static void WebDoccompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
    {
        try
        {
            // 获取WebBrowser控件
            System.Windows.Forms.WebBrowser webBrowser = sender as System.Windows.Forms.WebBrowser;

            // 更新标题
            // Tag holds the tab's key in MTAGMAP, and the same key is compared with _TheCurrent.
            MTAGMAP[webBrowser.Tag.ToString()].TextBlockTitle.Text = webBrowser.DocumentTitle;
            MTAGMAP[webBrowser.Tag.ToString()].Border.ToolTip = webBrowser.DocumentTitle;

            // 如果是当前选项卡
            if (webBrowser.Tag.ToString() == _TheCurrent.ToString())
            {
                // 判断是否是首页地址并设置URL文本
                _ietool.IEToolColorfu.URLText.Text = webBrowser.Url.ToString() == ("file:///" + PublicMethod._AppStrUrl + "Html/WelcomeYou.html").Replace("\\", "/")
                    ? "SyvoNiaHome"
                    : webBrowser.Url.ToString();

                // 设置URLLogo
                _ietool.IEToolColorfu.URLLogo.Source = MTAGMAP[webBrowser.Tag.ToString()].ImageLogo.Source;

                // 处理刷新/停止按钮图标
                if (webBrowser.ReadyState == System.Windows.Forms.WebBrowserReadyState.Interactive ||
                    webBrowser.ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
                {
                    // Once the page is Interactive or Complete, the stop/refresh button switches
                    // to the sx.png image with a refresh tooltip.
                    _ietool.IEToolColorfu.Web_stop_breakImage.ImageSource = new BitmapImage(new Uri(PublicMethod._AppStrUrl + "Images/WebUrl/sx.png", UriKind.Absolute));

                    _ietool.IEToolColorfu.Web_stop_break.ToolTip = "刷新当前网页";
                }
            }

            // 检测系统版本
            // Major version 5 is Windows XP. The default-browser prompt is offered there only when
            // the https shell default value is not SyvoNia.
            if (System.Environment.OSVersion.Version.Major == 5)
            {
                // XP操作系统处理
                // Opened only to read; a missing key or default value counts as "".
                string valueStr;
                using (Microsoft.Win32.RegistryKey httpsShellKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("https\\shell"))
                    valueStr = (httpsShellKey?.GetValue("") ?? "").ToString();

                if (valueStr != "SyvoNia")
                {
                    // Checking for Hidden keeps repeated completions from restarting the open
                    // animation. A panel that is Collapsed rather than Hidden is not reopened.
                    if (_ietool.DefaultIe.Visibility == System.Windows.Visibility.Hidden)
                    {
                        OpenRenderTransform(_ietool.DefaultIe, null);
                    }
                }
            }

            // 更新地址栏记录
            if (webBrowser.ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete &&
                e.Url.ToString() == webBrowser.Url.ToString())
            {
                // The e.Url check limits recording to the top-level document, because frame
                // completions report their own URL in e.Url.
                PublicMethod.dbc.UrlUpdateInsertDelete(
                    SqlType.新建, 1,
                    webBrowser.Url.ToString(), webBrowser.DocumentTitle, null);
            }

            // 检查更新
            if (SyvoNiaConfiguration._NewUpdate)
            {
                if (_ietool.UpdateVersionBor.Visibility == System.Windows.Visibility.Hidden)
                {
                    // _NewUpdateUrl holds note lines separated by '^'. For example, "a^b" adds
                    // "a", a break, "b", a break, so the text always ends with a line break.
                    string[] versions = SyvoNiaConfiguration._NewUpdateUrl.Split('^');

                    for (int i = 0; i < versions.Length; i++)
                    {
                        _ietool.UpdateVersionText.Inlines.Add(new System.Windows.Documents.Run(versions[i]));
                        _ietool.UpdateVersionText.Inlines.Add(new System.Windows.Documents.LineBreak());
                    }

                    _ietool.UpdateVersion.Text = SyvoNiaConfiguration._Version1 + "." +
                                        SyvoNiaConfiguration._Version2 + "." +
                                        SyvoNiaConfiguration._Version3 + "." +
                                        SyvoNiaConfiguration._Version4 + " 版本更新说明";

                    OpenRenderTransform(_ietool.UpdateVersionBor, null);
                }
            }
        }
        catch (Exception ex)
        {
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "WebDoccompleted");
        }
    }

    /// <summary>
    /// Shows OpenUI and hides HideUI; either may be null. With window effects off both changes are
    /// immediate; otherwise OpenUI grows from half size over 90 ms and HideUI shrinks over 200 ms.
    /// </summary>
    public static void OpenRenderTransform(System.Windows.UIElement OpenUI, System.Windows.UIElement HideUI)
    {

        try
        {
            // With effects off, the animation branch is skipped completely and no RenderTransform
            // is assigned.
            if (!SyvoNiaConfiguration._WindowEffects)
            {
                if (OpenUI != null)
                {
                    OpenUI.Visibility = System.Windows.Visibility.Visible;
                }
                if (HideUI != null)
                {
                    HideUI.Visibility = System.Windows.Visibility.Hidden;
                }
                return;
            }
            if (OpenUI != null)
            {
                OpenUI.Visibility = System.Windows.Visibility.Visible;
                // A new ScaleTransform replaces any earlier RenderTransform, so each call starts
                // from 0.5 even if the element was left scaled by an earlier hide.
                ScaleTransform scaleTransform = new ScaleTransform(1.0, 1.0);
                Duration duration = new Duration(TimeSpan.FromMilliseconds(90));
                DoubleAnimation animation = new DoubleAnimation(0.5, 1.0, duration);
                
                OpenUI.RenderTransform = scaleTransform;
                // One DoubleAnimation drives both axes, so width and height scale together. The
                // default HoldEnd fill keeps the final 1.0 in place.
                scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, animation);
                scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, animation);
            }
            if (HideUI != null)
            {

                ScaleTransform scaleTransform = new ScaleTransform(1.0, 1.0);
                Duration duration = new Duration(TimeSpan.FromMilliseconds(200));
                DoubleAnimation animation = new DoubleAnimation(1, 0.5, duration);
                
                HideUI.RenderTransform = scaleTransform;
                // HideUI stays visible while it shrinks and is hidden only when the animation
                // completes.
                animation.Completed += new System.EventHandler(HideUIAnimation);
                scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, animation);
                scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, animation);
            }

            // This local function captures the HideUI parameter, so it hides the element passed to
            // that particular call.
            void HideUIAnimation(object o , EventArgs c)
            {
                HideUI.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        catch (Exception ex)
        {
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "OpenRenderTransform");
        }
    }
    
    public static void MoveShiftOut(System.Windows.Forms.Integration.WindowsFormsHost Transfer)
    {
        // Only major versions above 5 animate. Version 5 and below move the host instantly.
        if (System.Environment.OSVersion.Version.Major > 5)
        {
            // No From is set, so the slide starts at the current Left. With an ActualWidth of 800,
            // it slides to -800 over 0.2 seconds.
            NewTag.doubleAnimation.To = -Transfer.ActualWidth;
            NewTag.doubleAnimation.Duration = TimeSpan.FromSeconds(0.2);
            // WPF requires AccelerationRatio plus DecelerationRatio to be at most 1; here they sum
            // to 0.9.
            NewTag.doubleAnimation.AccelerationRatio = 0.8;
            NewTag.doubleAnimation.DecelerationRatio = 0.1;
            // Stop removes the animated value when the slide ends, which lets the completion
            // handler's SetLeft take effect.
            NewTag.doubleAnimation.FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop;
            // Completed is detached before it is added, so the shared static animation carries
            // the handler once; it also runs when MoveShiftIn's slide completes.
            NewTag.doubleAnimation.Completed -= new EventHandler(NewTag.MoveShiftOutAnimation);
            NewTag.doubleAnimation.Completed += new EventHandler(NewTag.MoveShiftOutAnimation);
            // BeginAnimation replaces any animation already running on Canvas.Left of this host,
            // including an unfinished MoveShiftIn.
            Transfer.BeginAnimation(Canvas.LeftProperty, NewTag.doubleAnimation);
            return;
        }
        // This fallback moves the Transfer argument; the completion handler moves the main
        // window's _web_wfh, the one host whose base Left starts at 0.
        Canvas.SetLeft(Transfer, NewTag._syvonia.ActualWidth);
    }

    /// <summary>
    /// Parks _web_wfh just past the right edge of the main window. The sender is not used.
    /// </summary>
    private static void MoveShiftOutAnimation(object sender, EventArgs e)
    {
        Canvas.SetLeft(NewTag._syvonia._web_wfh, NewTag._syvonia.ActualWidth);
    }

    public static void MoveShiftIn(System.Windows.Forms.Integration.WindowsFormsHost Transfer)
    {
        if (System.Environment.OSVersion.Version.Major > 5)
        {
            NewTag.doubleAnimation.To = 0.0;
            NewTag.doubleAnimation.Duration = TimeSpan.FromSeconds(0.2);
            NewTag.doubleAnimation.AccelerationRatio = 0.8;
            NewTag.doubleAnimation.DecelerationRatio = 0.1;
            // HoldEnd keeps the animated Left at 0 after the slide. WPF gives an animated value
            // precedence over a local value, so a later SetLeft from the completion handler does
            // not move the host while the slide is held.
            NewTag.doubleAnimation.FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd;
            Transfer.BeginAnimation(Canvas.LeftProperty, NewTag.doubleAnimation);
            return;
        }
        // Without the animation, Left is set directly, so nothing holds the value afterwards.
        Canvas.SetLeft(Transfer, 0.0);
    }
    /// <summary>
    /// These are private delegate types for methods taking a URL string, a dynamic sender or a
    /// WinForms WebBrowser.
    /// </summary>
    private delegate void NewTagDelegate(string url);
    private delegate void TagButCkDelegate(dynamic sender);
    private delegate void TagEscBut(System.Windows.Forms.WebBrowser web);
}
