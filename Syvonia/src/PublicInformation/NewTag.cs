/*
 * Creates and tracks browser tabs. NewTagThread adjusts the address and starts a background
 * thread, and that thread only posts NewTag_Delegate onto the main window's dispatcher.
 * NewTag_Delegate builds a tag strip entry and a WebWindow, places the window inside the main
 * window, and stores the pair in MTAGMAP under the tag's index. MTAGMAP, _TheCurrent, _webIndex,
 * _syvonia and _ietool are statics shared by every handler, so NewTagThread must run before any
 * handler that reads _syvonia or _ietool. Clicks on a tag pass through a 200 ms one-shot timer
 * that tells a single click from a double click, and a double click or the close button ends in
 * WebClose, which keeps the last remaining tab by sending it home instead of closing it.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Threading;
using System.Diagnostics;
using Syvonia;
using Syvonia.Model;
using PublicInformation;
using System.Runtime.InteropServices;
using RisControlLibrary;

namespace PublicInformation
{
    public static partial class NewTag
    {
        //MTag标签集合
       public static Dictionary<String, Mtag> MTAGMAP = new Dictionary<string, Mtag>();
        //窗口状态
        public static WindowVisibility _windowVisibility;
        //Web窗口下标
        private static int _webIndex = 0;
        //当前窗口下标
        public static int _TheCurrent;


        #region 标签新建
        /// <summary>
        /// _thread holds only the most recently started worker; each NewTagThread call replaces it,
        /// and the worker ends as soon as it has posted its work to the dispatcher.
        /// </summary>
        private static Thread _thread; 
        private static string _url;
        /// <summary>
        /// Both are overwritten on every NewTagThread call and read by NewTag_Delegate and the
        /// event handlers; they are null until the first call.
        /// </summary>
        public static SyvoNia _syvonia;
        public static IETool _ietool;

        /// <summary>  
        /// 开启线程
        /// </summary>  
        /// <returns></returns> 
        public static void NewTagThread(string url, SyvoNia syvonia, IETool ietool)
        {
            try
            {
                // The plain about:Tabs and about:tabs spellings return without opening a tab; only
                // the escaped form "@@about:Tabs" below reaches a tab as about:Tabs.
                if (url == "about:Tabs" || url == "about:tabs")
                {
                    return;
                }
                // A null address opens the welcome page found under the path in
                // PublicMethod._AppStrUrl.
                if (url == null)
                {
                    url = PublicMethod._AppStrUrl + "Html\\WelcomeYou.html";
                }
                else if (url == "@@about:Tabs")
                {
                    url = "about:Tabs";
                }
                _ietool = ietool;
                _syvonia = syvonia;
                _url = url;
                // The url goes with the thread to the dispatched delegate, so a second call
                // before it runs cannot change the address of the first tab.
                _thread = new Thread(NewTag_Thread);
                // As a background thread it does not keep the process alive when the application
                // exits.
                _thread.IsBackground = true;
                _thread.Start(url);
            }
            #region
            catch (Exception ex)
            {
                // The failure is logged with a machine key made of the CPU id and MAC address, the
                // encoded message and the failing method, and nothing is rethrown, so the caller
                // cannot tell that no tab was opened.
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "NewTagThread");
            }
            #endregion
        }

        /// <summary>  
        /// 线程挂载  
        /// </summary>  
        /// <returns></returns> 
        public static void NewTag_Thread(object url)
        {
            try
            {
                NewTagDelegate newTag = new NewTagDelegate(NewTag_Delegate);

                // BeginInvoke queues NewTag_Delegate on the main window's UI thread and returns at
                // once, because the tag strip and the main window built on below belong to that
                // thread.
                _syvonia.Dispatcher.BeginInvoke(newTag, url);//异步调用
            }
            #region
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "NewTag_Thread");
            }
            #endregion
        }

        /// <summary>  
        /// 线程执行函数  
        /// </summary>  
        /// <returns></returns> 
        public static void NewTag_Delegate(string url)
        {
            try
            {

                // When at least one tag is open, the active tag's background becomes fully
                // transparent and its window loses Topmost, so the window created below is shown
                // on top; the lookup requires _TheCurrent to be a key in MTAGMAP.
                if (MTAGMAP.Count >= 1)
                {
                    //设置上一个标签的背景色
                    MTAGMAP[_TheCurrent.ToString()].Border.Background.Opacity = 0;
                    MTAGMAP[_TheCurrent.ToString()].WebWindow.Topmost = false;
                }

                //窗口当前标签顺位
                NewTag._TheCurrent = _webIndex;
                //列表标签绘新购成
                Mtag mTag = new Mtag();
                // Every element of the tag gets the same Uid, the decimal text of _webIndex, and
                // WebClose reads Border.Uid back as the MTAGMAP key; for example, the first tag
                // ever opened has Uid "0".
                mTag.Gridwp.Uid = _webIndex.ToString();
                // Amplify01_12_MouseEnter and Lessen12_01_MouseLeave animate this scale transform,
                // which scales around a point slightly left of centre.
                mTag.Gridwp.RenderTransformOrigin = new Point(0.4, 0.5);
                ScaleTransform scaleTransform = new ScaleTransform(1, 1);
                mTag.Gridwp.RenderTransform = scaleTransform;
                mTag.Gridwp.MouseEnter += new MouseEventHandler(Amplify01_12_MouseEnter);
                mTag.Gridwp.MouseLeave += new MouseEventHandler(Lessen12_01_MouseLeave);


                   //列表绘制
                   mTag.Gridwp.Children.Add(mTag.Border);
                   // Border is the first child of Gridwp, and WebClose relies on that when it
                   // reaches the Border through child index 0 from the close button.
                   mTag.Border.Height = 24;
                   mTag.Border.BorderBrush = new SolidColorBrush(PublicMethod.ToColor(SyvoNiaConfiguration._SbackgroundThemeColour));
                   mTag.Border.Width = 190;
                   mTag.Border.Margin = new Thickness(0, 4, 3, 0);
                   mTag.Border.BorderThickness = new Thickness(1);
                   mTag.Border.CornerRadius = new CornerRadius(3);
                   mTag.Border.Uid = _webIndex.ToString();
                   mTag.Border.Background = new SolidColorBrush(PublicMethod.ToColor(SyvoNiaConfiguration._SbackgroundThemeColour));
                   // A new tag starts at 0.7 background opacity; it drops to 0 when another tab is
                   // opened after it.
                   mTag.Border.Background.Opacity = 0.7;
                   // Presses on the tag body go to TagClick, which separates single clicks from
                   // double clicks.
                   mTag.Border.MouseDown += new MouseButtonEventHandler(TagClick);
               //绘制列表子项
                   mTag.Grid.Height = 24;
                   mTag.Grid.Width = 190;
                   mTag.Grid.Uid = _webIndex.ToString();
                   mTag.ImageLogo.Margin = new Thickness(6, 3, 0, 3);
                   mTag.ImageLogo.Width = 20;
                   mTag.ImageLogo.Height = 20;
                   mTag.ImageLogo.HorizontalAlignment = HorizontalAlignment.Left;
                   mTag.ImageLogo.VerticalAlignment = VerticalAlignment.Center;
                   mTag.ImageLogo.Uid = _webIndex.ToString();
                   mTag.TextBlockTitle.Text = "正在努力加载...";
                   mTag.TextBlockTitle.Margin = new Thickness(6, 3, 20, 3);
                   mTag.TextBlockTitle.Foreground = new SolidColorBrush(PublicMethod.ToColor(SyvoNiaConfiguration._STextColour));
                   mTag.TextBlockTitle.FontFamily = new FontFamily("宋体");
                   mTag.TextBlockTitle.TextTrimming = TextTrimming.CharacterEllipsis;
                   mTag.TextBlockTitle.FontSize = 12;
                   mTag.TextBlockTitle.Uid = _webIndex.ToString();
                   mTag.Grid.Children.Add(mTag.TextBlockTitle);
                   // The 170 px left margin places the close button over the right end of the 190
                   // px tag, since both sit in Gridwp.
                   mTag.ImagBut.Margin = new Thickness(170, 0, 0, 7);
                   mTag.ImagBut.Height = 14;
                   mTag.ImagBut.Width = 15;
                   mTag.ImagBut.Source = new BitmapImage(new Uri(@"/Syvonia;component/Images/TagBut/gb.png", UriKind.Relative));
                   mTag.ImagBut.VerticalAlignment = VerticalAlignment.Bottom;
                   mTag.ImagBut.HorizontalAlignment = HorizontalAlignment.Left;
                   mTag.ImagBut.Uid = _webIndex.ToString();
                   mTag.ImagBut.RenderTransformOrigin = new Point(0.5, 0.5);
                   ScaleTransform scaleTransformOne = new ScaleTransform(1, 1);
                   mTag.ImagBut.RenderTransform = scaleTransformOne;                   
                   // These hover handlers capture mTag, so each one animates the close button of
                   // its own tag.
                   mTag.ImagBut.MouseEnter += delegate(object sender, MouseEventArgs args)
                   {
                       if (mTag.ImagBut != null)
                           Effects.Amplify01_12(mTag.ImagBut.RenderTransform, SyvoNiaConfiguration._ButtonEffects); 
                   };
                   mTag.ImagBut.MouseLeave += delegate(object sender, MouseEventArgs args)
                   {
                       if (mTag.ImagBut != null)
                           Effects.Lessen12_01(mTag.ImagBut.RenderTransform, SyvoNiaConfiguration._ButtonEffects);
                   };
                   // Pressing the close button goes to TagButTck, which closes this tag through
                   // WebClose.
                   mTag.ImagBut.MouseDown += new MouseButtonEventHandler(TagButTck);
                //列表套接子项
                mTag.Gridwp.Children.Add(mTag.ImagBut);
                mTag.Border.Child = mTag.Grid;

                //新建WebWindow绘制
                mTag.WebWindow = new WebWindow(_syvonia.web_wform, _syvonia, _webIndex.ToString(), url);
                // Show must come before the WindowInteropHelper lookups, because a WPF window gets
                // its native handle only once it is shown and would otherwise hand a zero handle
                // to SetParent.
                mTag.WebWindow.Show();
                //获得窗口句柄转windowsForm
                WindowInteropHelper mywih1 = new WindowInteropHelper(_syvonia);
                WindowInteropHelper mywih2 = new WindowInteropHelper(mTag.WebWindow);
                //挂载新窗口                
                SetParent(mywih2.Handle, mywih1.Handle);

                //标签集合挂载子项
                _ietool.IEToolColorfu.tagSet.Children.Add(mTag.Gridwp);
                // RegisterName throws when a name already exists in that scope; because _webIndex
                // only grows, the Gridwp and Border names given out here never repeat.
                _ietool.IEToolColorfu.tagSet.RegisterName("Gridwp" + _webIndex.ToString(), mTag.Gridwp);
                // The tag is then stored under _TheCurrent, which equals _webIndex at this point,
                // and _webIndex is advanced only after that Add. Example: on the second call tag
                // "0" is dimmed, the new tag is stored as "1", and _webIndex becomes 2.
                mTag.Gridwp.RegisterName("Border" + _webIndex.ToString(), mTag.Border);
                //自动一直滚动
                _ietool.IEToolColorfu.tagSV.ScrollToRightEnd();

                //标签对象添加到标签集合
                MTAGMAP.Add(_TheCurrent.ToString(), mTag);
                //标签数量统计            

                _webIndex++;

            }
            #region
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "NewTag_Delegate");
            }
            #endregion
        }
        #endregion

        //文件下载事件
        static void SyvoNiaFileDownload(object sender, EventArgs e)
        {
        }

        static void WebQuit(object sender, EventArgs e)
        {
            try
            {
                // The browser's Tag is read as the MTAGMAP key, so it must hold the tag index
                // text; a sender that is not an ExtendedWebBrowser leaves wf null, and the
                // resulting exception is logged.
                ExtendedWebBrowser wf = sender as ExtendedWebBrowser;
                if (NewTag.MTAGMAP.ContainsKey(wf.Tag.ToString()))
                {
                    // This takes the same path as the close button, so quitting the last remaining
                    // tab sends it home instead of closing it.
                    NewTag.WebClose(NewTag.MTAGMAP[wf.Tag.ToString()].Border);
                }
            }
            #region
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "WebQuit");
            }
            #endregion
        }

        //标签跳转navigated事件 
        static void NewWebTag(object sender, EventArgs e)
        {
            try
            {
                WebBrowserExtendedNavigatingEventArgs args = e as WebBrowserExtendedNavigatingEventArgs;

                // The address opens in a new tag using the shared window and toolbar, and
                // navigation in the current browser is cancelled; about:Tabs requests are
                // cancelled too, even though NewTagThread opens nothing for them.
                NewTag.NewTagThread(args.Url, NewTag._syvonia, NewTag._ietool);
                args.Cancel = true;

            }
            #region
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "NewWebTag");
            }
            #endregion

        }

        #region 标签表面各种事件
        //标签获取焦点
        static void WebGotFocus(object sender, EventArgs e)
        {
            //隐藏设置窗口
            if (NewTag._ietool.IeSetUp.Visibility == Visibility.Visible)
            {
                // When a page gets focus, each popup panel that is visible is passed to
                // OpenRenderTransform with a null sender, and panels already hidden are skipped.
                NewTag.OpenRenderTransform(null, NewTag._ietool.IeSetUp);
            }
            //隐藏导航菜单
            if (NewTag._ietool.IeOption.Visibility == Visibility.Visible)
            {
                NewTag.OpenRenderTransform(null, NewTag._ietool.IeOption);
            }
            //隐藏背景更换窗口
            if (NewTag._ietool.IeSkin.Visibility == Visibility.Visible)
            {
                NewTag.OpenRenderTransform(null, NewTag._ietool.IeSkin);
            }
            //隐藏自定义换肤
            if (NewTag._ietool.SkinButDefined.Visibility == Visibility.Visible)
            {
                NewTag.OpenRenderTransform(null, NewTag._ietool.SkinButDefined);
            }
            //隐藏历史菜单
            if (NewTag._ietool.HistoryBorder.Visibility == Visibility.Visible)
            {
                NewTag.OpenRenderTransform(null, NewTag._ietool.HistoryBorder);
            }
            //隐藏搜素菜单
            if (NewTag._ietool.SearchEngineBor.Visibility == Visibility.Visible)
            {
                NewTag.OpenRenderTransform(null, NewTag._ietool.SearchEngineBor);
            }
            //隐藏收藏菜单
            if (NewTag._ietool.FavoritesBor.Visibility == Visibility.Visible)
            {
                NewTag.OpenRenderTransform(null, NewTag._ietool.FavoritesBor);
            }
            if (NewTag._ietool.AnenstSyvoNia.Visibility == Visibility.Visible)
            {
                NewTag.OpenRenderTransform(null, NewTag._ietool.AnenstSyvoNia);
            }
            if (NewTag._ietool.FavoritesBorFile.Visibility == Visibility.Visible)
            {
                NewTag.OpenRenderTransform(null, NewTag._ietool.FavoritesBorFile);
            }
            if (NewTag._ietool.PluralityOfTheTags.Visibility == Visibility.Visible)
            {
                NewTag.OpenRenderTransform(null, NewTag._ietool.PluralityOfTheTags);
            }

        }

        static void WebError(object sender, WebBrowserNavigateErrorEventArgs e)
        {
            // Shows only the failing address in a modal message box, which blocks this thread
            // until it is dismissed.
            System.Windows.MessageBox.Show(e.Url);


        }
        private static void Lessen12_01_MouseLeave(object sender, MouseEventArgs e)
        {
            // dynamic lets one handler read RenderTransform from whatever element raised the
            // event; an element without that property fails at run time with a binder exception.
            PublicInformation.Effects.Lessen12_01(((dynamic)sender).RenderTransform, SyvoNiaConfiguration._ButtonEffects);
        }

        private static void Amplify01_12_MouseEnter(object sender, MouseEventArgs e)
        {
            PublicInformation.Effects.Amplify01_12(((dynamic)sender).RenderTransform, SyvoNiaConfiguration._ButtonEffects);
        }

        #endregion

        #region 标签页相关操作事项
        //标签按扭按下
        private static void TagButTck(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press closes the tag, and other buttons are ignored.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                try
                {
                    WebClose(sender);
                }
                #region
                catch (Exception ex)
                {
                    // WebClose rethrows its exceptions, so they are logged here.
                    PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "TagButTck");
                }
                #endregion
            }
        }

        //执行标签按扭鼠标按下事件
        private static void WebClose(object sender)
        {
            try
            {
                //判断是否是图片触发
                Border border = sender as Border;
                // A null result means the sender was the close Image, whose parent is Gridwp with
                // the tag Border at child 0; any other sender type leaves a null argument for
                // GetParent, which throws.
                if (border == null)
                {
                    //获取当前图片所在标签页tag集合
                    Grid gd = VisualTreeHelper.GetParent(sender as System.Windows.Controls.Image) as Grid;
                    border = VisualTreeHelper.GetChild(gd, 0) as Border;
                    //获取当前标签页在标签列表中的位置
                    NewTag._ietool.IEToolColorfu.tagSet.Children.IndexOf(gd);
                }
                else
                {
                    //获取当前标签页tag集合
                    Grid gd = VisualTreeHelper.GetParent(border) as Grid;
                    //获取当前标签页在标签列表中的位置
                    NewTag._ietool.IEToolColorfu.tagSet.Children.IndexOf(gd);
                }
                //判断当前窗口，是否是最后一个标签页
                if (NewTag.MTAGMAP.Count == 1)
                {
                    //设置当前尾位标签刷新主页
                    ((NewTag.MTAGMAP[border.Uid].WebWindow._Web.Child as System.Windows.Forms.WebBrowser)).Url = PublicMethod.checkUrl(SyvoNiaConfiguration._DefaultHome);
                    // Returning here keeps the last tab open after pointing its browser at the
                    // configured home page, so the strip never ends up with no tabs.
                    return;
                }
                //关闭标签页
                NewTag.MTAGMAP[border.Uid].WebWindow.Close();
            }
            catch (Exception)
            {

                // Exceptions are rethrown unchanged, and the calling handlers TagButTck and
                // WebQuit log them.
                throw;
            }
        }
        #endregion

        #region 函数

        /// <summary>
        /// Used to make the native window of each WebWindow a child window of the main window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetParent")]
        public static extern IntPtr SetParent(IntPtr childPtr,//子窗口
        IntPtr parentPtr//父窗口
        ); 
        //优化内存回收方法
        public static void FlushMemory()
        {
            //析构竟然无用，还需要GC回收
            GC.Collect();
            // Waiting for finalizers lets objects queued by the first collection finish before the
            // working set is trimmed.
            GC.WaitForPendingFinalizers();
            // Passing -1 for both sizes asks Windows to remove as many pages as possible from the
            // process working set, and this is attempted only on the NT platform family.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, new IntPtr(-1), new IntPtr(-1));
            }
        }
        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        private static extern bool SetProcessWorkingSetSize(IntPtr process, IntPtr minSize, IntPtr maxSize);
        private static System.Windows.Forms.WebBrowser WebEsc = null;
        public static void WebClear()
        {
            // The TagEscBut delegate type selects the one-argument WebClear overload, so the
            // disposal runs later on the main window's dispatcher thread instead of on the
            // caller's thread.
            TagEscBut TagEscButs = new TagEscBut(WebClear);
            NewTag._syvonia.Dispatcher.BeginInvoke(TagEscButs, WebEsc);
        }
        public static void WebClear(System.Windows.Forms.WebBrowser web)
        {
            // Disposes the given browser and then forces a garbage collection.
            web.Dispose();
            GC.Collect();

        }

        #endregion

        #region 标签页双单击效果
        private static System.Windows.Forms.PictureBox _WebImage = new System.Windows.Forms.PictureBox();
        /// <summary>
        /// A single 200 ms timer is shared by all tags; if it elapses without a second click, the
        /// stored Sender goes to TagButCk.
        /// </summary>
        private static System.Timers.Timer t = new  System.Timers.Timer(200);
        /// <summary>
        /// Created once, so every timer tick posts the same delegate instance.
        /// </summary>
        private static TagButCkDelegate tagButCkDelegate = new NewTag.TagButCkDelegate(NewTag.TagButCk);
        //单击标签页
        private static void TagClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //判断鼠标左键是否是按下状态
                if (e.LeftButton != MouseButtonState.Pressed)
                    return;
                //设置时间线程
                NewTag.t.Elapsed -= new ElapsedEventHandler(TagClickElapsedEventHandler);
                // Setting Interval while the timer runs restarts its count, so each press opens a
                // fresh 200 ms window, and with AutoReset false the timer fires at most once.
                NewTag.t.Interval = 200;
                NewTag.t.AutoReset = false;
                NewTag.t.Enabled = true;
                // Only the latest press is kept; a press on another tag within 200 ms replaces the
                // earlier one.
                NewTag.Sender = sender;
                // Removing the handler just before adding it keeps this method subscribed at most
                // once, however often tags are clicked.
                NewTag.t.Elapsed += new ElapsedEventHandler(TagClickElapsedEventHandler);
                //如果是双击事件，关闭定时器，设置定时器为关闭状态
                if (e.ClickCount != 2)
                    return;
                // On a double click the pending single-click tick is cancelled, so only the close
                // runs. Example: the first press has ClickCount 1 and arms the timer; a quick
                // second press has ClickCount 2, disarms the timer and closes the tag. Without
                // that second press, TagButCk receives the Border after 200 ms.
                NewTag.t.Elapsed -= new ElapsedEventHandler(TagClickElapsedEventHandler);
                NewTag.t.Enabled = false;
                //双击事件主体
                NewTag.TagButTck(sender, e);
            }
            #region
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "TagClick");
            }
            #endregion
        }

        //定时器线程挂载
        private static void TagClickElapsedEventHandler(object sender, ElapsedEventArgs e)
        {
            // With no synchronizing object set, Elapsed is raised on a thread-pool thread, so the
            // call is posted to the toolbar's dispatcher before TagButCk runs with the stored
            // sender.
            NewTag._ietool.Dispatcher.BeginInvoke(NewTag.tagButCkDelegate, NewTag.Sender);
        }

        /// <summary>
        /// TagClick writes this on the UI thread, and the timer thread only reads it to pass it on
        /// to the dispatcher.
        /// </summary>
        private static object Sender = null;
        private static DoubleAnimation doubleAnimation = new DoubleAnimation();
        #endregion

    }
}
