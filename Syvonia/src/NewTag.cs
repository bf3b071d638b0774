/*
 * Opens browser tabs and keeps them in MTAGMAP. Each tab is keyed by the string of an index that
 * only grows, and that index is also set as the Uid of the tab's header elements and as the Tag of
 * its WebBrowser, so event handlers can find their tab. An open request goes from NewTagThread to
 * a background thread, which BeginInvokes NewTag_Delegate on the window's dispatcher; there the
 * header is built, added to the toolbar's tagSet panel, and the browser is placed in one of two
 * hosts. Closing runs through WebClose, which picks a tab to hand to TagButCk, removes the tab and
 * queues disposal of its browser, while a shared 200 ms timer tells a single click, which selects,
 * from a double click, which closes.
 */
using Syvonia;
using Syvonia.Model;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Threading;
using Excavate;
using PublicInformation;
using System.Windows.Forms;
using System.Timers;

public static partial class NewTag
{

    #region 静态变量声明

    public static WindowVisibility _windowVisibility;
    /// <summary>
    /// Next tab number; it is only ever incremented, so map keys stay unique and a closed tab's
    /// number is never reused.
    /// </summary>
    private static int _webIndex; //绑定WebBrowser

    /// <summary>
    /// 当前卡牌
    /// </summary>
    public static int _TheCurrent;

    /// <summary>
    /// 线程管理
    /// </summary>
    private static Thread _thread;

    /// <summary>
    /// 存URL
    /// </summary>
    private static string _url;

    /// <summary>
    /// Set on every NewTagThread call and read by all the handlers below, so a first tab must be
    /// opened through NewTagThread before any of them runs.
    /// </summary>
    public static SyvoNia _syvonia;
    public static IETool _ietool;

    /// <summary>
    /// 存放标签
    /// </summary>
    public static Dictionary<string, Mtag> MTAGMAP = new Dictionary<string, Mtag>();

    private static PictureBox _WebImage = new PictureBox();

    #endregion

    #region 新窗口

    public static void NewTagThread(string url, SyvoNia syvonia, IETool ietool)
    {
        try
        {
            // "about:Tabs" opens nothing, and a null URL falls back to the welcome page under the
            // application folder.
            if (url == "about:Tabs") return;

            if (url == null)
                url = PublicMethod._AppStrUrl + @"Html\WelcomeYou.html";


            _ietool = ietool;
            _syvonia = syvonia;
            // The URL goes with the thread to the queued NewTag_Delegate, so each request opens
            // its own address. The worker thread only queues that call.
            _url = url;
            // A new thread per request, and _thread holds only the latest; the thread does nothing
            // but queue the dispatcher call in NewTag_Thread.
            _thread = new Thread(NewTag_Thread);
            _thread.IsBackground = true;
            _thread.Start(url);
        }
        catch (Exception ex)
        {
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "NewTagThread");
        }
    }

    public static void NewTag_Thread(object url)
    {
        try
        {
            NewTagDelegate newTagDelegate = NewTag_Delegate;
            // BeginInvoke returns at once; the tab is built later on the window's UI thread, where
            // the WPF elements and hosted WinForms browser are created.
            _syvonia.Dispatcher.BeginInvoke(newTagDelegate, url);
        }
        catch (Exception ex)
        {
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "NewTag_Thread");
        }
    }

    public static void NewTag_Delegate(string url)
    {
        try
        {
            // Clears the header background of the previously current tab; the Count check skips
            // this for the first tab, when _TheCurrent names no key yet.
            if (MTAGMAP.Count >= 1) MTAGMAP[_TheCurrent.ToString()].Border.Background.Opacity = 0;

            // The new tab becomes current, and its key is the value of _webIndex before the
            // increment further down.
            _TheCurrent = _webIndex;
            Mtag tag = new Mtag();

            #region Gridwp

            tag.Gridwp.Uid = _webIndex.ToString();
            // The hover handlers read this ScaleTransform back through RenderTransform and pass it
            // to Effects.
            tag.Gridwp.RenderTransformOrigin = new Point(0.4, 0.5);
            ScaleTransform sf = new ScaleTransform(1, 1);
            tag.Gridwp.RenderTransform = sf;
            tag.Gridwp.MouseEnter += Amplify01_12_MouseEnter;
            tag.Gridwp.MouseLeave += Lessen12_01_MouseLeave;

            #endregion

            #region Border

            // The Border must be Gridwp's first child; WebClose reads child 0 to find it from the
            // close button.
            tag.Gridwp.Children.Add(tag.Border);
            tag.Border.Height = 24;
            tag.Border.BorderBrush = new SolidColorBrush(PublicMethod.ToColor(SyvoNiaConfiguration._SbackgroundThemeColour));
            tag.Border.Width = 190;
            tag.Border.Margin = new Thickness(0, 5, 10, 0);
            tag.Border.BorderThickness = new Thickness(1.8);
            tag.Border.CornerRadius = new CornerRadius(3);
            tag.Border.Uid = _webIndex.ToString();


            tag.Border.Background = new SolidColorBrush(PublicMethod.ToColor(SyvoNiaConfiguration._SbackgroundThemeColour));
            // Opacity 0.7 marks the current tab's header; an older header is dropped to 0 when a
            // newer tab opens.
            tag.Border.Background.Opacity = 0.7;

            // Both single and double clicks on the header go through TagClick.
            tag.Border.MouseDown += TagClick;

            #endregion

            #region Grid

            tag.Grid.Height = 24;
            tag.Grid.Width = 190;
            tag.Grid.Uid = _webIndex.ToString();
            //title
            tag.ImageLogo.Margin = new Thickness(6, 3, 0, 3);
            tag.ImageLogo.Width = 20;
            tag.ImageLogo.Height = 20;
            tag.ImageLogo.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            tag.ImageLogo.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            tag.ImageLogo.Uid = _webIndex.ToString();

            tag.Grid.Children.Add(tag.TextBlockTitle);
            // Placeholder title; CharacterEllipsis trims long titles to fit the 190-wide header
            // with a 20-pixel right margin.
            tag.TextBlockTitle.Text = "正在努力加载...";
            tag.TextBlockTitle.Margin = new Thickness(6, 3, 20, 3);
            tag.TextBlockTitle.Foreground = new SolidColorBrush(PublicMethod.ToColor(SyvoNiaConfiguration._STextColour));
            tag.TextBlockTitle.FontFamily = new FontFamily("宋体");
            tag.TextBlockTitle.TextTrimming = TextTrimming.CharacterEllipsis;
            tag.TextBlockTitle.FontSize = 12;
            tag.TextBlockTitle.Uid = _webIndex.ToString();
            //关闭
            tag.Gridwp.Children.Add(tag.ImagBut);
            // The close button sits in Gridwp next to the Border, not inside it; a left margin of
            // 170 in a 190-wide header puts it near the right end.
            tag.ImagBut.Margin = new Thickness(170, 0, 0, 5);
            tag.ImagBut.Height = 14;
            tag.ImagBut.Width = 15;
            BitmapImage _bitBut = new BitmapImage(new Uri("/Syvonia;component/Images/TagBut/gb.png", UriKind.Relative));
            tag.ImagBut.Source = _bitBut;
            tag.ImagBut.VerticalAlignment = VerticalAlignment.Bottom;
            tag.ImagBut.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            tag.ImagBut.Uid = _webIndex.ToString();

            tag.ImagBut.RenderTransformOrigin = new Point(0.5, 0.5);
            ScaleTransform scaleTransform = new ScaleTransform(1, 1);
            tag.ImagBut.RenderTransform = scaleTransform;
            // Each tab's close button has its own ScaleTransform captured here, growing to 1.1 on
            // hover and back to 1.0 on leave.
            tag.ImagBut.MouseEnter += delegate(object sender, System.Windows.Input.MouseEventArgs e)
            {
                scaleTransform.ScaleX = 1.1;
                scaleTransform.ScaleY = 1.1;
            };
            tag.ImagBut.MouseLeave += delegate(object sender, System.Windows.Input.MouseEventArgs e)
            {
                scaleTransform.ScaleX = 1.0;
                scaleTransform.ScaleY = 1.0;
            };
            tag.ImagBut.MouseDown += TagButTck;

            #endregion

            tag.Border.Child = tag.Grid;

            #region WebBrowser

            //链接
            tag.WebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            // Tag holds the int index; WebQuit turns it back into the map key with ToString.
            tag.WebBrowser.Tag = _webIndex;
            tag.WebBrowser.WebBrowserShortcutsEnabled = true;
            tag.WebBrowser.ScriptErrorsSuppressed = true;
            tag.WebBrowser.Navigate(PublicMethod.UrlStr(url));
            tag.WebBrowser.GotFocus += WebGotFocus;
            tag.WebBrowser.DocumentCompleted += WebDoccompleted;
            tag.WebBrowser.ProgressChanged += WebProgressChanged;
            tag.WebBrowser.Navigated += WebNavigated;
            // BeforeNewWindow is routed to NewWebTag, which opens the address as a new tab.
            tag.WebBrowser.BeforeNewWindow += NewWebTag;
            tag.WebBrowser.Quit += WebQuit;
            tag.WebBrowser.FileDownload += SyvoNiaFileDownload;


            #endregion


            _ietool.IEToolColorfu.tagSet.Children.Add(tag.Gridwp);
            // Scrolls the tab strip so the newly added header is in view.
            _ietool.IEToolColorfu.tagSV.ScrollToRightEnd();

            // The map entry and the index bump come last, so if a step above throws, the catch
            // logs it and _webIndex is not advanced.
            MTAGMAP.Add(_TheCurrent.ToString(), tag);
            _webIndex++;

            // Canvas.GetLeft returns NaN when no Left is set, and NaN <= 0 is false, so in that
            // case the browser goes into _web_wfh1.
            if (Canvas.GetLeft(_syvonia._web_wfh) <= 0) _syvonia._web_wfh.Child = tag.WebBrowser;
            else
                _syvonia._web_wfh1.Child = tag.WebBrowser;
        }
        catch (Exception ex)
        {
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "NewTag_Delegate");
        }
    }

    private static void SyvoNiaFileDownload(object sender, EventArgs e)
    {

    }

    #region 新页面

    private static void WebQuit(object sender, EventArgs e)
    {
        try
        {
            ExtendedWebBrowser web = sender as ExtendedWebBrowser;
            // The ContainsKey check makes a quit from a browser whose tab is already removed do
            // nothing.
            if (MTAGMAP.ContainsKey(web.Tag.ToString()))
            {
                WebClose(MTAGMAP[web.Tag.ToString()].Border);
            }
        }
        catch (Exception ex)
        {
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "WebQuit");
        }
    }

    private static void NewWebTag(object sender, EventArgs e)
    {
        try
        {
            WebBrowserExtendedNavigatingEventArgs webNav = e as WebBrowserExtendedNavigatingEventArgs;
            NewTagThread(webNav.Url, _syvonia, _ietool);

            // Cancelling after queueing the new tab means only the new tab loads the address and
            // the browser opens no window of its own.
            webNav.Cancel = true;
        }
        catch (Exception ex)
        {
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "NewWebTag");
        }
    }

    #endregion

    #region WebBrowser相关

    private static void WebGotFocus(object sender, EventArgs e)
    {
        // When focus moves into the page, each tool panel that is visible is passed to
        // OpenRenderTransform with a null sender.
        if (_ietool.IeSetUp.Visibility == Visibility.Visible)
            NewTag.OpenRenderTransform(null, _ietool.IeSetUp);
        if (_ietool.IeOption.Visibility == Visibility.Visible)
            NewTag.OpenRenderTransform(null, _ietool.IeOption);
        if (_ietool.IeSkin.Visibility == Visibility.Visible)
            NewTag.OpenRenderTransform(null, _ietool.IeSkin);
        if (_ietool.SkinButDefined.Visibility == Visibility.Visible)
            NewTag.OpenRenderTransform(null, _ietool.SkinButDefined);
        if (_ietool.HistoryBorder.Visibility == Visibility.Visible)
            NewTag.OpenRenderTransform(null, _ietool.HistoryBorder);
        if (_ietool.SearchEngineBor.Visibility == Visibility.Visible)
            NewTag.OpenRenderTransform(null, _ietool.SearchEngineBor);
        if (_ietool.FavoritesBor.Visibility == Visibility.Visible)
            NewTag.OpenRenderTransform(null, _ietool.FavoritesBor);
        if (_ietool.AnenstSyvoNia.Visibility == Visibility.Visible)
            NewTag.OpenRenderTransform(null, _ietool.AnenstSyvoNia);
        if (_ietool.FavoritesBorFile.Visibility == Visibility.Visible)
            NewTag.OpenRenderTransform(null, _ietool.FavoritesBorFile);
    }

    private static void WebError(object sender, WebBrowserNavigateErrorEventArgs e)
    {
        System.Windows.MessageBox.Show(e.Url);
    }

    #endregion

    #region 其他

    private static void Lessen12_01_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {

        // dynamic lets one handler read RenderTransform from whatever element raised the event;
        // for tab headers that is the Gridwp's ScaleTransform.
        Effects.Lessen12_01((sender as dynamic).RenderTransform);
    }
    private static void Amplify01_12_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
    {

        Effects.Amplify01_12((sender as dynamic).RenderTransform);
    }

    /// <summary>
    /// The sender is the close Image, or the header Border when TagClick sees a double click;
    /// WebClose accepts both.
    /// </summary>
    private static void TagButTck(object sender, MouseButtonEventArgs e)
    {
        if (e.LeftButton == MouseButtonState.Pressed)
        {
            try
            {
                WebClose(sender);
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "TagButTck");
            }
        }
    }

    private static void WebClose(object sender)
    {
        #region 

        try
        {
            Border TagBor = sender as Border;
            int number = 0;
            Grid gd;


            if (TagBor == null)
            {
                // From the close Image, its parent is Gridwp and child 0 is the Border added first
                // in NewTag_Delegate.
                gd = VisualTreeHelper.GetParent(sender as Image) as Grid;
                TagBor = VisualTreeHelper.GetChild(gd, 0) as Border;
                // number is the 1-based position of the tab's Gridwp in tagSet.
                number = _ietool.IEToolColorfu.tagSet.Children.IndexOf(gd) + 1;
            }
            else
            {
                gd = VisualTreeHelper.GetParent(TagBor) as Grid;
                number = _ietool.IEToolColorfu.tagSet.Children.IndexOf(gd) + 1;
            }

            // The last remaining tab is never removed; its browser is sent to the default home
            // page instead.
            if (MTAGMAP.Count == 1)
            {
                MTAGMAP[TagBor.Uid].WebBrowser.Url = PublicMethod.checkUrl(SyvoNiaConfiguration._DefaultHome);
                return;
            }

            if (_TheCurrent.ToString() == TagBor.Uid)
            {
                Grid _next = null;
                Grid _temporary = null;
                int nextNumber;

                // Traced with 3 tabs: closing position 1 gives number 2 and nextNumber 3; closing
                // position 3 gives number 2 and nextNumber 1; closing position 2 gives number 3
                // and nextNumber 4.
                if (number == 1)
                {
                    number++;
                    nextNumber = number + 1;
                }
                else if (number == MTAGMAP.Count)
                {
                    nextNumber = number - 2;
                    number--;
                }
                else
                {
                    number++;
                    nextNumber = number + 1;
                }

                // Clamps nextNumber below Count; in the traces above, 3 becomes 1 and 4 becomes 2.
                if (nextNumber >= MTAGMAP.Count)
                {
                    nextNumber = number - 1;
                }

                // nextNumber 0 means no Grid is looked up and _TheCurrent is left unchanged.
                if (nextNumber == 0) _next = null;
                else
                {
                    _next = VisualTreeHelper.GetChild(_ietool.IEToolColorfu.tagSet, nextNumber - 1) as Grid;
                }

                // number - 1 converts the 1-based position to the child index; this Grid is what
                // TagButCk receives.
                _temporary = VisualTreeHelper.GetChild(_ietool.IEToolColorfu.tagSet, number - 1) as Grid;

                if (_next != null)
                    _TheCurrent = Convert.ToInt32(_next.Uid);

                TagButCk(_temporary);

            }

            Mtag tg = MTAGMAP[TagBor.Uid];
            // The header leaves tagSet and the map before the browser is disposed, so no click or
            // WebQuit can reach the tab while disposal is pending.
            _ietool.IEToolColorfu.tagSet.Children.Remove(tg.Gridwp);
            MTAGMAP.Remove(TagBor.Uid);

            tg.Border = null;
            tg.Grid = null;
            tg.ImageLogo = null;
            tg.TextBlockTitle = null;
            tg.ImagBut = null;

            WebEsc = tg.WebBrowser;
            // Disposal is queued through WebClear on a background thread; WebEsc only holds the
            // most recently closed browser.
            _thread = new Thread(WebClear);
            _thread.IsBackground = true;
            _thread.Start(WebEsc);

        }
        catch (Exception)
        {
            // Rethrows unchanged, so TagButTck and WebQuit log the failure under their own names.
            throw;
        }
        #endregion
    }

    private static System.Windows.Forms.WebBrowser WebEsc = null;

    public static void WebClear(object web)
    {
        TagEscBut tagEsc = WebClear;
        // Queues a TagEscBut call with the browser onto the window's dispatcher, so the WinForms
        // control is handled on the thread that created it.
        _syvonia.Dispatcher.BeginInvoke(tagEsc, web);

    }

    public static void WebClear(System.Windows.Forms.WebBrowser web)
    {
        web.Dispose();
        // Forces a collection right after the browser is disposed.
        GC.Collect();
    }

    #endregion

    #region 标签选中事件

    private static void TagClick(object sender, MouseButtonEventArgs e)
    {
        try
        {
            if (e.LeftButton != MouseButtonState.Pressed) return;
            // Removing the handler before adding it again keeps exactly one subscription on the
            // shared timer however many clicks arrive; with AutoReset false it fires once, 200 ms
            // later.
            t.Elapsed -= new ElapsedEventHandler(TagClickElapsedEventHandler);
            t.Interval = 200;
            t.AutoReset = false;
            t.Enabled = true;
            // Remembers which header was clicked for the timer callback.
            Sender = sender;
            t.Elapsed += new ElapsedEventHandler(TagClickElapsedEventHandler);

            // The second press of a double click comes within the 200 ms window, so disabling the
            // timer cancels the selection queued by the first press, and the tab is closed
            // instead.
            if (e.ClickCount == 2)
            {
                t.Elapsed -= new ElapsedEventHandler(TagClickElapsedEventHandler);
                t.Enabled = false;
                TagButTck(sender, e);
            }
        }
        catch (Exception ex)
        {
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "TagClick");
        }
    }

    private static void TagClickElapsedEventHandler(object sender, ElapsedEventArgs e)
    {
        // Elapsed runs on a thread-pool thread, so the selection is marshalled onto the toolbar's
        // dispatcher with the last clicked header.
        _ietool.Dispatcher.BeginInvoke(tagButCkDelegate, Sender);
    }

    /// <summary>
    /// One timer is shared by every tab, so only the last header clicked within 200 ms gets
    /// selected.
    /// </summary>
    private static System.Timers.Timer t = new System.Timers.Timer(200);//实例化Timer类，设置间隔时间为200毫秒
    private static TagButCkDelegate tagButCkDelegate = new TagButCkDelegate(TagButCk);
    private static object Sender = null;

    #endregion

    #region DoubleAnimation

    private static DoubleAnimation doubleAnimation = new DoubleAnimation();

    #endregion

    #endregion
}
