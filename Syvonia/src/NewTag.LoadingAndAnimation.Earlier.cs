/*
 * Handles WebBrowser progress and document-completed events for browser tabs, and supplies scale
 * and slide animations for WPF elements. Progress events drive two progress bars,
 * `_syvonia.Schedule` and `_ietool.Schedule`. Completion updates the tab entry in `MTAGMAP`, keyed
 * by the browser's `Tag` string, and refreshes the toolbar only for the current tab. It also
 * stores history and pops up panels through `OpenRenderTransform`. `MoveShiftOut` and
 * `MoveShiftIn` share the class-level `doubleAnimation`, so each call rewrites its `To`, timing
 * and `FillBehavior` before starting it. The two event handlers and `OpenRenderTransform` catch
 * every exception and pass it to `PublicMethod.u.ErrorLog` instead of rethrowing.
 */
using System;
using System.Data;
using System.Media;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using Interview;
using PublicInformation;
using PublicInformation.HaoHtml;
using Microsoft.Win32;
using Syvonia;
using Syvonia.Model;
using System.Windows.Controls;
using WebBrowser = System.Windows.Forms.WebBrowser;


public static partial class NewTag
{
    private static void WebProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
    {
        try
        {
            WebBrowser wb = sender as WebBrowser;
            // Both values must be positive before the bars are updated; the long values are cast
            // to int, so 512 of 1024 shows both bars at half. The return skips the completion
            // check below.
            if (e.CurrentProgress > 0 && e.MaximumProgress > 0)
            {
                _ietool.Schedule.Visibility = Visibility.Visible;
                _syvonia.Schedule.Maximum = (int)e.MaximumProgress;
                _syvonia.Schedule.Value = (int)e.CurrentProgress;

                _ietool.Schedule.Maximum = (int)e.MaximumProgress;
                _ietool.Schedule.Value = (int)e.CurrentProgress;
                return;
            }
            else if (wb.ReadyState == WebBrowserReadyState.Complete)
            {
                // Reached only when a progress value is zero or less and the browser reports
                // Complete. The toolbar bar is hidden and both bars are reset to 0.
                _ietool.Schedule.Visibility = Visibility.Hidden;
                _syvonia.Schedule.Value = 0;
                _ietool.Schedule.Value = 0;
            }
        }
        catch (Exception ex)
        {
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "WebProgressChanged");
        }
    }

    /// <summary>
    /// 网页加载完毕
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>

    private static void WebDoccompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
        try
        {
            WebBrowser wb = sender as WebBrowser;

            // The browser's Tag string is the `MTAGMAP` key. A Tag not in the map throws, and the
            // exception is logged by the catch below.
            MTAGMAP[wb.Tag.ToString()].TextBlockTitle.Text = wb.DocumentTitle;
            MTAGMAP[wb.Tag.ToString()].Border.ToolTip = wb.DocumentTitle;
            
            #region 当选Tag内容变化
            // Only the selected tab may rewrite the shared address bar and logo, so pages
            // finishing in background tabs leave them untouched.
            if (wb.Tag.ToString() == _TheCurrent.ToString())
            {
               
                if (wb.Url.ToString() == ("file:///" + PublicMethod._AppStrUrl + @"Html\WelcomeYou.html").ToString().Replace(@"\", "/"))
                {
                    _ietool.IEToolColorfu.URLText.Text = "SyvoNiaHome";
                }
                else
                {
                    _ietool.IEToolColorfu.URLText.Text = wb.Url.ToString();
                }
                _ietool.IEToolColorfu.URLLogo.Source = MTAGMAP[wb.Tag.ToString()].ImageLogo.Source;
                // Once the page is interactive or complete, the stop button switches to the
                // refresh icon and tooltip.
                if (wb.ReadyState == WebBrowserReadyState.Interactive || wb.ReadyState == WebBrowserReadyState.Complete)
                {
                    _ietool.IEToolColorfu.Web_stop_breakImage.ImageSource = new BitmapImage(new Uri((PublicMethod._AppStrUrl + "Images/WebUrl/sx.png"), UriKind.Absolute));
                    _ietool.IEToolColorfu.Web_stop_break.ToolTip = "刷新当前网页";
                }
            }
            #endregion
            #region 默认浏览器

            // The default-browser check runs only when the major OS version is 5; the version 6
            // branches do nothing.
            switch (Environment.OSVersion.Version.Major)
            {
                case 5:
                    // Opened only to read and closed after; a missing key or default value counts
                    // as "".
                    using (RegistryKey httpsShell = Registry.ClassesRoot.OpenSubKey(@"https\shell"))
                    if ((httpsShell?.GetValue("") ?? "").ToString() != "SyvoNia")
                    {
                       
                        // The panel is opened only while hidden, so later page loads do not
                        // restart its animation.
                        if (_ietool.DefaultIe.Visibility == Visibility.Hidden)
                        {
                            OpenRenderTransform(_ietool.DefaultIe, null);
                        }
                    }
                    break;
                case 6:
                    if (Environment.OSVersion.Version.Minor == 1)////Win7系统升级方式
                    {

                    }
                    else if (Environment.OSVersion.Version.Minor == 2)////Win8系统升级方式
                    {

                    }
                    break;
            }
            #endregion
            #region 网页添加历史记录进数据库
            // DocumentCompleted also fires for frames. Requiring the Complete state and the event
            // Url to equal the browser's Url limits the insert to the top-level page.
            if (wb.ReadyState == WebBrowserReadyState.Complete && e.Url.ToString() == wb.Url.ToString())
            {
                PublicMethod.dbc.UrlUpdateInsertDelete(SqlType.InsertURL, 1, wb.Url.ToString(), wb.DocumentTitle, null);
            }
            #endregion
            #region 系统更新
            // The update panel is filled and shown only while it is hidden. `_NewUpdateUrl` is
            // split on '^', and each part becomes its own line, so "a^b" gives "a", a break, "b"
            // and a break.
            if (SyvoNiaConfiguration._NewUpdate && _ietool.UpdateVersionBor.Visibility == Visibility.Hidden)
            {
                string[] UpdateVersions = SyvoNiaConfiguration._NewUpdateUrl.Split('^');
                for (int i = 0; i < UpdateVersions.Length; i++)
                {
                    _ietool.UpdateVersionText.Inlines.Add(new Run(UpdateVersions[i]));
                    _ietool.UpdateVersionText.Inlines.Add(new LineBreak());
                }
                _ietool.UpdateVersion.Text = SyvoNiaConfiguration._Version1 + "." + SyvoNiaConfiguration._Version2 + "." + SyvoNiaConfiguration._Version3 + "." + SyvoNiaConfiguration._Version4 + " 版本更新说明";
                OpenRenderTransform(_ietool.UpdateVersionBor, null);
            }
            #endregion
        }
        catch (Exception ex)
        {
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "WebDoccompleted");
        }
    }

    /// <summary>
    /// 块出现效果
    /// </summary>
    /// <param name="OpenUI"></param>
    /// <param name="HideUI"></param>
    /// 
    public static void OpenRenderTransform(UIElement OpenUI, UIElement HideUI)
    {
        try
        {
            // Either argument may be null, and only the non-null one is animated. OpenUI is made
            // visible first so its growth can be seen.
            if (OpenUI != null)
            {
                OpenUI.Visibility = Visibility.Visible;
                // Each call installs a new ScaleTransform, replacing any RenderTransform the
                // element had. With the default origin, scaling is anchored at the top-left
                // corner.
                ScaleTransform objScale = new ScaleTransform(1.0, 1.0);
                DoubleAnimation doubleAnimation1 = new DoubleAnimation
                {
                    From = 0.5,
                    To = 1,
                    Duration = new Duration(TimeSpan.FromMilliseconds(90))

                };
                OpenUI.RenderTransform = objScale;
                // One animation drives both axes, so the element scales evenly from half size to
                // full over 90 ms.
                objScale.BeginAnimation(ScaleTransform.ScaleYProperty, doubleAnimation1);
                objScale.BeginAnimation(ScaleTransform.ScaleXProperty, doubleAnimation1);
            }
            if (HideUI != null)
            {
                ScaleTransform objScale = new ScaleTransform(1.0, 1.0);

                DoubleAnimation doubleAnimation1 = new DoubleAnimation
                {
                    From = 1,
                    To = 0.5,
                    Duration = new Duration(TimeSpan.FromMilliseconds(200))
                };
                HideUI.RenderTransform = objScale;
                // HideUI stays visible while it shrinks from 1 to 0.5 over 200 ms, and becomes
                // Hidden only when the animation completes.
                doubleAnimation1.Completed += delegate(object c, EventArgs com)
                {
                    HideUI.Visibility = Visibility.Hidden;

                };
                objScale.BeginAnimation(ScaleTransform.ScaleYProperty, doubleAnimation1);
                objScale.BeginAnimation(ScaleTransform.ScaleXProperty, doubleAnimation1);
            }
        }
        catch (Exception ex)
        {
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "OpenRenderTransform");
        }


    }

    #region 动画
    /// <summary>
    /// 动画
    /// </summary>
    public static void MoveShiftOut(System.Windows.Forms.Integration.WindowsFormsHost Transfer)
    {
        //左移动画
        if (Environment.OSVersion.Version.Major > 5)
        {
            // The target is the negative of the host's width, so the host slides fully off the
            // left edge. No From is set, so the slide starts at the current Left. Acceleration 0.8
            // plus deceleration 0.1 stays within the total of 1 that WPF requires.
            doubleAnimation.To = -Transfer.ActualWidth;
            doubleAnimation.Duration = TimeSpan.FromSeconds(0.2);
            doubleAnimation.AccelerationRatio = 0.8;
            doubleAnimation.DecelerationRatio = 0.1;
            doubleAnimation.FillBehavior = FillBehavior.Stop;
            // With FillBehavior.Stop, Left falls back to its base value when the slide ends. The
            // handler then sets it to the window width, so the next slide-in starts from the right
            // edge. It is detached before it is added, so the shared animation carries it once.
            doubleAnimation.Completed -= new EventHandler(MoveShiftOutAnimation);
            doubleAnimation.Completed += new EventHandler(MoveShiftOutAnimation);
            Transfer.BeginAnimation(Canvas.LeftProperty, doubleAnimation);
        }
        else
        {
            // On major version 5 or lower there is no animation, and the host is placed at the
            // window's right edge at once.
            Canvas.SetLeft(Transfer, _syvonia.ActualWidth);
        }
    }
    /// <summary>
    /// 动画
    /// </summary>
    private static void MoveShiftOutAnimation(object sender, EventArgs e)
    {
        // Moves `_syvonia._web_wfh` to the right edge of the window, whichever host was animated.
        Canvas.SetLeft(_syvonia._web_wfh, _syvonia.ActualWidth);
    }
    /// <summary>
    /// 动画
    /// </summary>
    /// <param name="Transfer">放入窗体</param>
    public static void MoveShiftIn(System.Windows.Forms.Integration.WindowsFormsHost Transfer)
    {
        //右移动画
        if (Environment.OSVersion.Version.Major > 5)
        {
            // `FillBehavior` must be set back to HoldEnd here, because `MoveShiftOut` leaves the
            // shared animation at Stop. HoldEnd keeps Left at 0 after the slide.
            doubleAnimation.To = 0;
            doubleAnimation.Duration = TimeSpan.FromSeconds(0.2);
            doubleAnimation.AccelerationRatio = 0.8;
            doubleAnimation.DecelerationRatio = 0.1;
            doubleAnimation.FillBehavior = FillBehavior.HoldEnd;
            Transfer.BeginAnimation(Canvas.LeftProperty, doubleAnimation);
        }
        else
        {
            // Without animation the host is placed at the left edge immediately.
            Canvas.SetLeft(Transfer, 0);
        }
    }
    #endregion 
}
