/*
 * Opens and closes browser tabs in the main window's tab strip. A request to open a tab goes
 * through a short-lived background thread that only posts the build back to the main window's
 * dispatcher. There a header is built (an outer grid holding a bordered title and a close image),
 * a WebWindow is shown for the URL, and the header is stored in MTAGMAP under a running number
 * that is also the Uid of each header element. _TheCurrent holds the key of the highlighted tab.
 * Closing a tab picks a neighbour by its position in tagSet, removes the header and hands the
 * browser to a background thread that posts its disposal to the UI thread. A 200 ms one-shot timer
 * tells a single click on a header, which is passed to TagButCk, apart from a double click, which
 * closes the tab.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using PublicInformation;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Input;
using SyvoNia;
using System.Windows.Forms;
using PublicInformation;
using System.Windows.Interop;
using System.Threading;
using Microsoft.Win32;
using System.Data.SqlServerCe;
using Excavate;
using Excavate.Enterprise;
using System.Drawing;
using System.Windows.Threading;
using System.Timers;
using SHDocVw;
using Syvonia.Tool;
using System.Windows.Media.Animation;
using Syvonia.Model;
namespace Syvonia
{
    public static partial class NewTagWeb
    {
        //美图窗口出现的动画
        public static WindowVisibility _windowVisibility;
        //计算标签页数量
        static int _webIndex;
        //标记指向标签页
        public static int _TheCurrent;
        //线程_thread
        static Thread _thread;
        //传入的Uri
        static string _url;
        //主Wind
        public static SyvoNia _syvonia;
        //IETool tool
        public static IETool _ietool;
        //WebBrowser新开标签页
        public static Dictionary<string, Mtag> MTAGMAP=new Dictionary<string,Mtag>();
        static System.Windows.Forms.PictureBox _WebImage = new System.Windows.Forms.PictureBox();
        //多线程创建tag标签页
        public static void NewTagWebThread(string url, SyvoNia syvonia,IETool ietool)
        {
            try
            {
                // A request for "about:Tabs" is dropped, so no thread is started and no tab is
                // made; a null url opens the welcome page under the application folder instead.
                if (url == "about:Tabs") return;
                if (url == null) url = PublicMethod._AppStrUrl + "Html\\WelcomeYou.html";
                // NewTagWeb_Delegate reads these statics when it runs on the UI thread, not when
                // this call queues it; the url goes with the thread, so each request keeps its own.
                _ietool = ietool;
                _syvonia = syvonia;
                _url = url;
                // Each call starts a new thread, and _thread only keeps the latest one;
                // IsBackground stops these threads from keeping the process alive at exit.
                _thread = new Thread(NewTagWeb_Thread);
                _thread.IsBackground = true;
                _thread.Start(url);
            }
            catch (Exception ex) { PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "NewTagWebThread"); }
        }
        public static void NewTagWeb_Thread(object url)
        {
            try
            {
                // The thread does nothing but queue the build, because the header controls and the
                // WebWindow must be created on the dispatcher's thread; BeginInvoke returns at
                // once, so the thread ends right after queuing.
                NewTagWebDelegate _NewTagWebDelegate = new NewTagWebDelegate(NewTagWeb_Delegate);
                _syvonia.Dispatcher.BeginInvoke(_NewTagWebDelegate, url);
            }
            catch (Exception ex) { PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "NewTagWeb_Thread"); }
        }
        /// <summary>
        /// 多线返回新建的标签
        /// </summary>
        public static void NewTagWeb_Delegate(string url)
        {
            try
            {
                // The header that was current is unhighlighted by setting its background opacity
                // to 0, while the new one gets 0.7 below, so one header shows as selected; this is
                // skipped for the first tab because the map has no current key yet.
                if (MTAGMAP.Count >= 1)MTAGMAP[_TheCurrent.ToString()].Border.Background.Opacity = 0;
                // _webIndex only grows, so keys never repeat after tabs close: after opening 0, 1
                // and 2 and closing 1, the next tab gets 3.
                _TheCurrent = _webIndex;
                Mtag tag = new Mtag();
                // Every element of the header gets the same Uid string, which is also the MTAGMAP
                // key; WebClose and the click handlers find the tab through it.
                tag.Gridwp.Uid = _webIndex.ToString();
                tag.Gridwp.RenderTransformOrigin = new System.Windows.Point(0.4, 0.5);
                // Each header gets its own ScaleTransform starting at 1, which the hover handlers
                // pass to Effects.
                ScaleTransform _ScaleTransform01_12 = new ScaleTransform(1, 1);
                tag.Gridwp.RenderTransform = _ScaleTransform01_12;
                tag.Gridwp.MouseEnter += Amplify01_12_MouseEnter;

                tag.Gridwp.MouseLeave += Lessen12_01_MouseLeave;

                #region 对象
                // The Border must be the first child of Gridwp, because WebClose finds it with
                // GetChild(_Grid, 0) when the close image is clicked.
                tag.Gridwp.Children.Add(tag.Border);
                tag.Border.Height = 24;
                tag.Border.BorderBrush = new SolidColorBrush(PublicMethod.ToColor(SyvoNiaConfiguration._SbackgroundThemeColour));
                tag.Border.Width = 190;
                tag.Border.Margin = new Thickness(0, 5, 10, 0);
                tag.Border.BorderThickness = new Thickness(1.8d);
                tag.Border.CornerRadius = new CornerRadius(3);
                tag.Border.Uid = _webIndex.ToString();
                tag.Border.Background = new SolidColorBrush(PublicMethod.ToColor(SyvoNiaConfiguration._SbackgroundThemeColour));
                tag.Border.Background.Opacity = 0.7;
                tag.Border.MouseDown += TagClick;
                tag.Grid.Height = 24;
                tag.Grid.Width = 190;
                tag.Grid.Uid = _webIndex.ToString();
                tag.ImageLogo.Margin = new Thickness(6, 3, 0, 3);
                tag.ImageLogo.Width = 20;
                tag.ImageLogo.Height = 20;
                tag.ImageLogo.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                tag.ImageLogo.VerticalAlignment = VerticalAlignment.Center;
                tag.ImageLogo.Uid = _webIndex.ToString();
                tag.TextBlockTitle.Text = "正在努力加载...";
                tag.TextBlockTitle.Margin = new Thickness(6, 3, 20, 3);
                tag.TextBlockTitle.Foreground = new SolidColorBrush(PublicMethod.ToColor(SyvoNiaConfiguration._STextColour));
                tag.TextBlockTitle.FontFamily = new System.Windows.Media.FontFamily("宋体");
                tag.TextBlockTitle.TextTrimming = TextTrimming.CharacterEllipsis;
                tag.TextBlockTitle.FontSize = 12;
                tag.TextBlockTitle.Uid = _webIndex.ToString();
                tag.Grid.Children.Add(tag.TextBlockTitle);
                // A left margin of 170 puts the 15-wide close image near the right end of the
                // 190-wide border; it sits on Gridwp above the border, not inside it.
                tag.ImagBut.Margin = new Thickness(170, 0, 0, 5);
                tag.ImagBut.Height = 14;
                tag.ImagBut.Width = 15;
                tag.ImagBut.Source = new BitmapImage(new Uri("/Syvonia;component/Images/TagBut/gb.png", UriKind.Relative));
                tag.ImagBut.VerticalAlignment = VerticalAlignment.Bottom;
                tag.ImagBut.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                tag.ImagBut.Uid = _webIndex.ToString();
                tag.ImagBut.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);

                ScaleTransform _ScaleTransform01_15 = new ScaleTransform(1, 1);
                tag.ImagBut.RenderTransform = _ScaleTransform01_15;

                // These handlers capture this tag, so each close image scales its own transform.
                tag.ImagBut.MouseEnter += delegate(object sender, System.Windows.Input.MouseEventArgs e)
                {
                    PublicInformation.Effects.Amplify01_15(tag.ImagBut.RenderTransform);
                };

                tag.ImagBut.MouseLeave += delegate(object sender, System.Windows.Input.MouseEventArgs e)
                {
                    PublicInformation.Effects.Lessen15_01(tag.ImagBut.RenderTransform);
                };

                tag.ImagBut.MouseDown += TagButTck;
                tag.Gridwp.Children.Add(tag.ImagBut);
                #endregion
                tag.Border.Child = tag.Grid;
                WebWindow tabe = new Syvonia.WebWindow(_syvonia, url);
                tabe.Show();
                _ietool.IEToolColorfu.tagSet.Children.Add(tag.Gridwp);
                _ietool.IEToolColorfu.tagSV.ScrollToRightEnd();
                // The key is _TheCurrent, which equals _webIndex at this point; _webIndex then
                // moves on for the next tab.
                MTAGMAP.Add(_TheCurrent.ToString(), tag);              
                _webIndex++;
            }
            catch (Exception ex) { PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "NewTagWeb_Delegate"); }
        }
        /// <summary>
        /// 文件下载完成时间
        /// </summary>
        static void SyvoNiaFileDownload(object sender,EventArgs e)
        {
           
        }  
        /// <summary>
        /// 标签页退出
        /// </summary>
        static void WebQuit(object sender, EventArgs e)
        {
            try
            {
                // The browser's Tag must hold the same key string as MTAGMAP, and unknown keys are
                // ignored; WebClose receives the Border, so it takes its Border branch.
                ExtendedWebBrowser ex = sender as ExtendedWebBrowser;
                if (MTAGMAP.ContainsKey(ex.Tag.ToString()))
                {
                    Mtag tag = MTAGMAP[ex.Tag.ToString()];
                    WebClose(tag.Border);
                }           
            }
            catch (Exception ex) { PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "WebQuit"); }
        }
        static void NewWebTag(object sender, EventArgs e)
        {
            try
            {
                WebBrowserExtendedNavigatingEventArgs a = e as WebBrowserExtendedNavigatingEventArgs;
                // The URL opens as a new tab using the window and toolbar stored by the last
                // NewTagWebThread call; setting Cancel stops the original browser from handling
                // this navigation itself.
                NewTagWebThread(a.Url,_syvonia,_ietool);
                a.Cancel = true;
            }
            catch (Exception ex) { PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "NewWebTag"); }
        }
        /// <summary>
        /// 失去内核焦点事件
        /// </summary>
        static void WebGotFocus(object sender, EventArgs e)
        {
            // Each panel is checked on its own, and only the visible ones are passed to
            // OpenRenderTransform, with null as the first argument.
            if (_ietool.IeSetUp.Visibility == Visibility.Visible) OpenRenderTransform(null, _ietool.IeSetUp);
            if (_ietool.IeOption.Visibility == Visibility.Visible) OpenRenderTransform(null, _ietool.IeOption);
            if (_ietool.IeSkin.Visibility == Visibility.Visible) OpenRenderTransform(null, _ietool.IeSkin);
            if (_ietool.SkinButDefined.Visibility == Visibility.Visible) OpenRenderTransform(null, _ietool.SkinButDefined);
            if (_ietool.HistoryBorder.Visibility == Visibility.Visible) OpenRenderTransform(null, _ietool.HistoryBorder);
            if (_ietool.SearchEngineBor.Visibility == Visibility.Visible) OpenRenderTransform(null, _ietool.SearchEngineBor);
            if (_ietool.FavoritesBor.Visibility == Visibility.Visible) OpenRenderTransform(null, _ietool.FavoritesBor);
            if (_ietool.AnenstSyvoNia.Visibility == Visibility.Visible) OpenRenderTransform(null, _ietool.AnenstSyvoNia);
            if (_ietool.FavoritesBorFile.Visibility == Visibility.Visible) OpenRenderTransform(null, _ietool.FavoritesBorFile);
        }
        /// <summary>
        /// WEBERROR
        /// </summary>
        static void WebError(object sender, WebBrowserNavigateErrorEventArgs e)
        {
            System.Windows.MessageBox.Show(e.Url);
        }
        static void Lessen12_01_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            dynamic element = sender;
            // The sender is dynamic, so any element with a RenderTransform works; the binding
            // happens at runtime, and a sender without that property throws a
            // RuntimeBinderException.
            PublicInformation.Effects.Lessen12_01(element.RenderTransform);
        }
        static void Amplify01_12_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            dynamic element = sender;
            PublicInformation.Effects.Amplify01_12(element.RenderTransform);
        }
        /// <summary>
        /// 标签也退出按钮
        /// </summary>
        static void TagButTck(object sender, MouseButtonEventArgs e)
        {
        // Only left presses close the tab; the sender is the close image, or the Border when a
        // double click in TagClick calls this.
        if (e.LeftButton == MouseButtonState.Pressed)
        {
                try
                {
                    WebClose(sender);
                }
                catch (Exception ex) { PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "TagButTck"); }
        }
        }
        /// <summary>
        /// 关闭标签页
        /// </summary>
        static void WebClose(object sender)
        {
            try
            {
                Border _Border = sender as Border;
                int index = 0;
                System.Windows.Controls.Grid _Grid;
                if (_Border == null)
                {
                    // A sender that is not a Border is taken to be the close image, whose parent
                    // is Gridwp; the Border is then found as child 0.
                    _Grid = VisualTreeHelper.GetParent(sender as System.Windows.Controls.Image) as System.Windows.Controls.Grid;
                    _Border = VisualTreeHelper.GetChild(_Grid, 0) as Border;//标签页
                    // IndexOf plus 1 gives the header's position counted from 1, so the third
                    // header in tagSet gives 3.
                    index = _ietool.IEToolColorfu.tagSet.Children.IndexOf(_Grid) + 1;
                }
                else
                {
                    _Grid = VisualTreeHelper.GetParent(_Border) as System.Windows.Controls.Grid;
                    index = _ietool.IEToolColorfu.tagSet.Children.IndexOf(_Grid) + 1;
                }
                // The last remaining tab is not removed; its browser is sent to the default home
                // page instead.
                if (MTAGMAP.Count == 1)
                {
                    MTAGMAP[_Border.Uid].WebBrowser.Url = PublicMethod.checkUrl(SyvoNiaConfiguration._DefaultHome);
                    return;
                }
                // Closing the current tab first picks neighbouring headers by their position in
                // tagSet, counted from 1.
                if (_TheCurrent.ToString() == _Border.Uid)
                {
                    System.Windows.Controls.Grid mgr = null;
                    System.Windows.Controls.Grid ngr = null;
                    int alledit;
                    // Trace with four tabs, closing the last one (index 4): alledit becomes 2 and
                    // index 3, so mgr is the header at position 2 and ngr the one at position 3.
                    // With five tabs, closing the first gives index 2 and alledit 3.
                    if (index == 1)
                    {
                        index++;
                        alledit = index + 1;
                    }
                    else if (index == MTAGMAP.Count)
                    {
                        alledit = index - 2;
                        index--;
                    }
                    else
                    {
                        index++;
                        alledit = index + 1;
                    }
                    // A position past the tab count falls back to index - 1; with two tabs,
                    // closing the first gives index 2 and alledit 3, which becomes 1.
                    if (alledit >= MTAGMAP.Count)
                    {
                        alledit = index - 1;
                    }
                    // alledit 0 is no position, so no tab is made current here.
                    if (alledit == 0) mgr = null;
                    else
                    {
                        mgr = VisualTreeHelper.GetChild(_ietool.IEToolColorfu.tagSet, alledit - 1) as System.Windows.Controls.Grid;
                    }
                    ngr = VisualTreeHelper.GetChild(_ietool.IEToolColorfu.tagSet, index - 1) as System.Windows.Controls.Grid;
                    // When mgr is null, _TheCurrent still holds the closing tab's key at this
                    // point.
                    if (mgr != null)
                        _TheCurrent = Convert.ToInt32(mgr.Uid);
                    // TagButCk always receives ngr, whether or not mgr was found.
                    TagButCk(ngr);
                }
                // Removal comes after the neighbour is chosen, because the positions above are
                // counted with the closing header still in tagSet.
                Mtag tag = MTAGMAP[_Border.Uid];
                _ietool.IEToolColorfu.tagSet.Children.Remove(tag.Gridwp);
                MTAGMAP.Remove(_Border.Uid);

                tag.Border = null;
                tag.Grid = null;
                tag.ImageLogo = null;
                tag.TextBlockTitle = null;
                tag.ImagBut = null;
                // The worker thread posts the disposal back to the UI dispatcher, because the
                // WinForms browser belongs to the UI thread. The browser goes with the thread, so
                // a second close cannot swap it.
                WebEsc = tag.WebBrowser;
                _thread = new Thread(WebClear);
                _thread.IsBackground = true;
                _thread.Start(WebEsc);
            }
            catch (Exception)
            {
                // Errors are rethrown, so the callers TagButTck and WebQuit catch and log them.
                throw;
            }
        }
        /// <summary>
        /// This field holds the browser most recently handed off for disposal.
        /// </summary>
        static System.Windows.Forms.WebBrowser WebEsc = null;
        /// <summary>
        /// 销毁WEB
        /// </summary>
        public static void WebClear(object web)
        {
            // This overload runs on the worker thread and queues the delegate on the main window's
            // dispatcher, with the browser as its argument.
            TagEscBut _TagEscBut = new TagEscBut(WebClear);
            _syvonia.Dispatcher.BeginInvoke(_TagEscBut, new object[] { web });
        }
        public static void WebClear(System.Windows.Forms.WebBrowser web)
        {
            // The browser is disposed on the dispatcher's thread, and a full garbage collection is
            // forced right after.
            web.Dispose();
            GC.Collect();
        }
        //时钟
        static System.Timers.Timer t = new System.Timers.Timer(200d);//间隔200毫秒
        //标签页单击操作
        delegate void TagButCkDelegate(object sender);
        /// <summary>
        /// This delegate instance is reused every time the timer posts a click.
        /// </summary>
        static TagButCkDelegate tagButCkDelegate = new TagButCkDelegate(TagButCk);
        /// <summary>
        /// 时钟事件
        /// </summary>
        static void TagClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.LeftButton != MouseButtonState.Pressed) return;
                // Removing the handler before adding it keeps exactly one subscription, even
                // though TagClick runs on every click.
                t.Elapsed -= TagClickElapsedEventHandler;
                t.Interval = 200d;
                t.AutoReset = false;//执行一次  true执行多次
                // Setting Enabled to true here restarts the count, so the 200 ms is measured from
                // the latest click.
                t.Enabled = true;
                Sender = sender;
                t.Elapsed += TagClickElapsedEventHandler; //到达时间的时候执行事件；
                // The second press of a double click arrives with ClickCount 2; the pending
                // single-click action is cancelled and the tab is closed through TagButTck with
                // the Border as sender.
                if (e.ClickCount == 2)//双击是关闭
                {
                    t.Elapsed -= TagClickElapsedEventHandler;
                    t.Enabled = false;        //不允许计数，false是停止，true是允许
                    TagButTck(sender, e);
                }
            }
            catch (Exception ex) { PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "TagClick"); }
        }
        /// <summary>
        /// Sender holds the latest clicked header border and is read only when the timer fires, so
        /// a click on another header before then replaces it.
        /// </summary>
        static object Sender;
        static void TagClickElapsedEventHandler(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread pool thread, so TagButCk is posted to the toolbar's
            // dispatcher rather than called directly.
            _ietool.Dispatcher.BeginInvoke(tagButCkDelegate, new object[] { Sender });
        }
        static DoubleAnimation doubleAnimation = new DoubleAnimation();
    }
}
