/*
 * Handles WinForms WebBrowser events for the tabbed browser and supplies the animations used
 * around them. The progress and document-completed handlers push state from a browser into the WPF
 * UI: progress bars on _syvonia and _ietool, the tab's title and tooltip in MTAGMAP (keyed by the
 * browser's Tag string), the address bar for the tab matching _TheCurrent, history records, and
 * the default-browser and update prompts. OpenRenderTransform pops elements in or out with a scale
 * animation, while MoveShiftIn and MoveShiftOut slide a WindowsFormsHost along Canvas.Left using
 * the shared doubleAnimation field. Every handler catches its own exceptions and logs them rather
 * than letting them reach the caller.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SHDocVw;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Microsoft.Win32;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Diagnostics.Eventing;
using PublicInformation;
using Syvonia.Model;


namespace Syvonia
{
    public static partial class NewTagWeb
    {
        /// <summary>
        /// 网页加载进度改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void WebProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            try
            {
                WebBrowser Web = sender as WebBrowser;
                // A report where either the current or the maximum value is zero or below falls to
                // the else branch. There the bars reset only if the document is Complete;
                // otherwise they keep their last values.
                if (e.CurrentProgress > 0 && e.MaximumProgress > 0)
                {
                    #region...
                    // Only the _ietool bar is toggled visible, while both bars get the same
                    // maximum and value. For example, 30 of 100 sets both bars to 30 percent.
                    _ietool.Schedule.Visibility = Visibility.Visible;
                    _syvonia.Schedule.Maximum = e.MaximumProgress;
                    _syvonia.Schedule.Value = e.CurrentProgress;
                    _ietool.Schedule.Maximum = e.MaximumProgress;
                    _ietool.Schedule.Value = e.CurrentProgress;
                    #endregion
                }
                else
                {
                    if (Web.ReadyState == WebBrowserReadyState.Complete)
                    {
                        #region...
                        _ietool.Schedule.Visibility = Visibility.Hidden;
                        _syvonia.Schedule.Value = 0;
                        _ietool.Schedule.Value = 0;
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // The log key is the CPU ID followed by the MAC address, and the message is
                // Base64-encoded. The exception is swallowed so the browser event does not fail.
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "WebProgressChanged");
            }
        }
        /// <summary>
        /// 网页导航完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void WebDoccompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                WebBrowser Web = sender as WebBrowser;
                // Tab title and tooltip are refreshed for every browser that completes, not only
                // the current tab. A Tag with no MTAGMAP entry throws and lands in the catch.
                MTAGMAP[Web.Tag.ToString()].TextBlockTitle.Text = Web.DocumentTitle;
                MTAGMAP[Web.Tag.ToString()].Border.ToolTip = Web.DocumentTitle;
                #region 每个网页导航完成后开始执行的
                //网址信息
                if (Web.Tag.ToString() == NewTagWeb._TheCurrent.ToString())
                {
                    #region...
                    if (Web.Url.ToString() == ("file:///" + PublicMethod._AppStrUrl + "Html\\WelcomeYou.html").ToString().Replace("\\", "/")) _ietool.IEToolColorfu.URLText.Text = "SyvoNiaHome";
                    else _ietool.IEToolColorfu.URLText.Text = Web.Url.ToString();
                    // The address-bar icon is copied from the tab's own logo, so it follows
                    // whichever tab is current.
                    _ietool.IEToolColorfu.URLLogo.Source = MTAGMAP[Web.Tag.ToString()].ImageLogo.Source;
                    //停止网页
                    if (Web.ReadyState == WebBrowserReadyState.Interactive || Web.ReadyState == WebBrowserReadyState.Complete)
                    {
                        // Once the page is interactive or complete, the stop button switches to
                        // the refresh icon and tooltip.
                        _ietool.IEToolColorfu.Web_stop_breakImage.ImageSource = new BitmapImage(new Uri(PublicMethod._AppStrUrl + "Images/WebUrl/sx.png", UriKind.Absolute));
                        _ietool.IEToolColorfu.Web_stop_break.ToolTip = "刷新当前网页";
                    }
                    #endregion
                }
                //是否设置默认IE
                switch (System.Environment.OSVersion.Version.Major)
                {
                    case 5:
                        // OpenSubKey opens the key only to read, and it is closed after. A missing
                        // key or default value counts as "". The Hidden check keeps the prompt from
                        // re-animating on every page load.
                        using (RegistryKey httpsShell = Registry.ClassesRoot.OpenSubKey("https\\shell"))
                        if ((httpsShell?.GetValue("") ?? "").ToString() != "SyvoNia" && _ietool.DefaultIe.Visibility == Visibility.Hidden)
                        {
                            // Passing null for HideUI makes OpenRenderTransform only show the
                            // prompt, with nothing hidden.
                            OpenRenderTransform(_ietool.DefaultIe, null);
                        }
                        break;
                    case 6:
                        if (System.Environment.OSVersion.Version.Minor == 1) { }
                        else if (System.Environment.OSVersion.Version.Minor == 2) { }//win8 微软又改版本号，Win8-Win6.2,Win7-Win6.1
                        break;
                }
                #endregion
                #region 添加或修改历史纪录
                //添加或修改历史纪录（只有在缓存为空的时候，添加那些满意的网址信息，让用户不用手动去添加）
                //这里用e.Url.ToString() == Web.Url.ToString()，原因（e.Url.ToString()是从选项卡事件过来的，而DocumentCompleted是自动执行的过来的，当一个网页中有部分东西需要自动加载的时候
                if (Web.ReadyState == WebBrowserReadyState.Complete && e.Url.ToString() == Web.Url.ToString())
                {
                    #region...
                    // The history write goes through UrlUpdateInsertDelete with the final URL and
                    // title of the page.
                    PublicMethod.dbc.UrlUpdateInsertDelete(SqlType.inser_url_factoryurl, 1, Web.Url.ToString(), Web.DocumentTitle, null);//添加或修改历史记录信息
                    #endregion
                }
                #endregion
                //显示新版本更新
                if (SyvoNiaConfiguration._NewUpdate && _ietool.UpdateVersionBor.Visibility == Visibility.Hidden)
                {
                    // Release notes are stored as one '^'-separated string. "a^b" becomes the line
                    // "a", a break, the line "b" and a break.
                    string[] strNewUpdateUrl = SyvoNiaConfiguration._NewUpdateUrl.Split('^');
                    for (int i = 0; i < strNewUpdateUrl.Length; i++)
                    {
                        // Inlines are appended, not replaced, so the Hidden check above is what
                        // stops the notes from piling up while the panel is already showing.
                        _ietool.UpdateVersionText.Inlines.Add(new Run(strNewUpdateUrl[i]));
                        _ietool.UpdateVersionText.Inlines.Add(new LineBreak());
                    }
                    _ietool.UpdateVersion.Text = SyvoNiaConfiguration._Version1 + "." + SyvoNiaConfiguration._Version2 + "." + SyvoNiaConfiguration._Version3 + "." + SyvoNiaConfiguration._Version4 + " 版本更新说明";
                    OpenRenderTransform(_ietool.UpdateVersionBor, null);
                }
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "WebDoccompleted");
            }
        }
        /// <summary>
        /// 动画效果
        /// </summary>
        public static void OpenRenderTransform(UIElement OpenUI, UIElement HideUI)
        {
            try
            {
                // Either argument may be null, and when both are given the show and hide
                // animations run at the same time.
                if (OpenUI != null)
                {
                    OpenUI.Visibility = Visibility.Visible;
                    // A fresh ScaleTransform replaces any earlier RenderTransform, so a
                    // half-finished hide scale never carries over.
                    var scale = new ScaleTransform(1, 1); //创建缩放对象， 
                    //创建一个double动画对象，指定90毫秒内，从0.5增长到1
                    var anima = new DoubleAnimation(0.5, 1, new Duration(TimeSpan.FromMilliseconds(90)));
                    OpenUI.RenderTransform = scale;//指定该对象进行变化 
                    // Both axes share one animation, so the element grows evenly from half to full
                    // size over 90 ms, scaling about its RenderTransformOrigin.
                    scale.BeginAnimation(ScaleTransform.ScaleYProperty, anima);//使用动画控制纵向缩放 
                    scale.BeginAnimation(ScaleTransform.ScaleXProperty, anima); //使用动画控制横向缩放 
                }
                if (HideUI != null)
                {
                    var scale = new ScaleTransform(1, 1);
                    var anima = new DoubleAnimation(1, 0.5, new Duration(TimeSpan.FromMilliseconds(200)));
                    HideUI.RenderTransform = scale;
                    // Visibility is set to Hidden only when the 200 ms shrink ends, so the shrink
                    // can be seen. The held 0.5 scale is replaced the next time the element is
                    // opened.
                    anima.Completed += (object c, EventArgs com) => { HideUI.Visibility = Visibility.Hidden; };
                    scale.BeginAnimation(ScaleTransform.ScaleYProperty, anima);
                    scale.BeginAnimation(ScaleTransform.ScaleXProperty, anima);
                }
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "OpenRenderTransform");
            }
        }

        #region 切换网页
        /// <summary>
        /// 自动隐藏window7
        /// </summary>
        /// <param name="Transfer"></param>
        public static void MoveShiftOut(WindowsFormsHost Transfer)
        {
            // Version 6 and later animate the slide, while earlier versions jump the host straight
            // off to the right edge.
            if (Environment.OSVersion.Version.Major > 5)
            {
                //设置结束的位置
                doubleAnimation.To = -Transfer.ActualWidth;
                //目标停顿时间0.2秒
                doubleAnimation.Duration = TimeSpan.FromSeconds(0.2);
                //加速度的因子
                doubleAnimation.AccelerationRatio = 0.8;
                //减速度的因子
                doubleAnimation.DecelerationRatio = 0.1;
                // Stop lets Canvas.Left fall back to its base value when the slide ends. The
                // Completed handler then sets that base to the window width, so the host ends up
                // parked past the right edge instead of at -ActualWidth.
                doubleAnimation.FillBehavior = FillBehavior.Stop;
                // Detached before it is added, so the shared animation carries the handler once.
                doubleAnimation.Completed -= MoveShiftOutAnimation;
                doubleAnimation.Completed += MoveShiftOutAnimation;
                Transfer.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, doubleAnimation);
            }
            else
            {
                System.Windows.Controls.Canvas.SetLeft(Transfer, _syvonia.ActualWidth);
            }
        }
        private static void MoveShiftOutAnimation(object sender, EventArgs e)
        {
            // This handler always moves _syvonia._web_wfh, whichever host was passed to
            // MoveShiftOut.
            System.Windows.Controls.Canvas.SetLeft(_syvonia._web_wfh, _syvonia.ActualWidth);
        }
        /// <summary>
        /// 动态加载window7
        /// </summary>
        /// <param name="Transfer"></param>
        public static void MoveShiftIn(WindowsFormsHost Transfer)
        {
            if (Environment.OSVersion.Version.Major > 5)
            {
                //设置结束的位置
                doubleAnimation.To = 0;
                //目标停顿时间0.2秒
                doubleAnimation.Duration = TimeSpan.FromSeconds(0.2);
                //加速度的因子
                doubleAnimation.AccelerationRatio = 0.8;
                //减速度的因子
                doubleAnimation.DecelerationRatio = 0.1;
                // HoldEnd keeps the animated Left at 0 after the slide, overriding the base value
                // while the animation stays applied. Because doubleAnimation is shared, this call
                // also resets every property that MoveShiftOut set.
                doubleAnimation.FillBehavior = FillBehavior.HoldEnd;
                Transfer.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, doubleAnimation);
            }
            else
            {
                // Below version 6 the host is placed at 0 at once, with no animation.
                System.Windows.Controls.Canvas.SetLeft(Transfer, 0);
            }
        }
        #endregion
    }
}
