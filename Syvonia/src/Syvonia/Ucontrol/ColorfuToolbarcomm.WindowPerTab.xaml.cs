/*
 * Code-behind for the toolbar of a tabbed browser whose tabs each host a Windows Forms WebBrowser.
 * Handlers reach the active tab through NewTag.MTAGMAP, keyed by the string form of
 * NewTag._TheCurrent, and reach the shared panels and windows through NewTag._ietool and
 * NewTag._syvonia. Panels for settings, skins, history and favourites are opened and closed
 * through NewTag.OpenRenderTransform. The skin panel lists skins from a web service and, on a
 * click, takes images from the server or the local database, restyles the toolbar and every open
 * tab, and records the choice. History rows from the local database fill a drop-down when the
 * history button is pressed or the address text changes, and arrow keys step through it, copying
 * its URL into the address box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Threading;
using Excavate;
using System.Data;
using Interview.StatisticsWebWSDL;
using System.Net;
using System.IO;
using System.Windows.Media.Animation;
using SHDocVw;
using System.Timers;
using Syvonia.Model;
using WebBrowser = System.Windows.Forms.WebBrowser;
namespace Syvonia.Ucontrol
{
    /// <summary>
    /// colorfutoolbarcomm.xaml 的交互逻辑
    /// </summary>
    public partial class ColorfuToolbarcomm : UserControl
    {
        #region 变量
        /// <summary>
        /// Holds only the most recently started skin-loading thread; each opening of the skin panel
        /// replaces it with a new one.
        /// </summary>
        private Thread SkinThread;
        /// <summary>
        /// Database reader shared by the history button and the address box; it supplies the full
        /// history list and the rows matching typed text.
        /// </summary>
        private LoadingDBData Ldb = new LoadingDBData();
        /// <summary>
        /// History rows loaded on the UI thread by the history button and then handed to
        /// HistorySet_delegate through the dispatcher; each press of the button replaces it.
        /// </summary>
        private DataTable HTD;    // 历史记录
        /// <summary>
        /// Counts left clicks on the empty strip beside the tabs; a timer resets it to zero 400 ms
        /// after a click, and an even count opens a new tab.
        /// </summary>
        private int MouseDownClick2;// 鼠标点击次数
        #endregion
        /// <summary>
        /// 初始化
        /// </summary>
        public ColorfuToolbarcomm()
        {
            InitializeComponent();
        }
        #region 子元素鼠标事件
        /// <summary>
        /// Signature used to post a DataTable of history rows to the UI dispatcher, so the list is
        /// built on the thread that owns the controls.
        /// </summary>
        public delegate void History_delegate(DataTable HTD);
        /// <summary>
        /// Hover look for toolbar buttons: a vertical gradient from the current theme colour at the
        /// top to fully transparent white at the bottom, plus the grow animation chosen by the
        /// button effects setting. The sender must be a Border; any other sender makes the cast
        /// yield null and the failure goes to the log.
        /// </summary>
        private void But_MouseEnter(object sender, MouseEventArgs e)//子元素鼠标进入事件
        {
            try
            {
                var But = sender as Border;
                LinearGradientBrush linGrBrush = new LinearGradientBrush();
                linGrBrush.EndPoint = new Point(0.5, 1);
                linGrBrush.StartPoint = new Point(0.5, 0);
                GradientStop gs = new GradientStop(PublicMethod.ToColor(SyvoNiaConfiguration._SbackgroundThemeColour), 0.0);
                linGrBrush.GradientStops.Add(gs);
                GradientStop gs1 = new GradientStop(PublicMethod.ToColor("#00FFFFFF"), 1.0);
                linGrBrush.GradientStops.Add(gs1);
                But.Background = linGrBrush;
                PublicInformation.Effects.Amplify01_12(But.RenderTransform, SyvoNiaConfiguration._ButtonEffects);
            }
            catch (Exception ee)
            {
                // Failures are logged with the CPU id and MAC address joined as the machine key,
                // the message, the method that threw and the handler name; the exception does not
                // leave the handler.
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ee.Message.ToString(), ee.TargetSite.ToString(), "But_MouseEnter");
            }
        }
        /// <summary>
        /// Undoes the hover look: the background becomes a solid transparent brush and the shrink
        /// animation runs.
        /// </summary>
        private void But_MouseLeave(object sender, MouseEventArgs e)//子元素鼠标离开事件
        {
            try
            {
                var b = sender as Border;
                SolidColorBrush br = new SolidColorBrush(PublicMethod.ToColor("00FFFFFF"));
                b.Background = br;
                PublicInformation.Effects.Lessen12_01(b.RenderTransform, SyvoNiaConfiguration._ButtonEffects);
            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ee.Message.ToString(), ee.TargetSite.ToString(), "But_MouseLeave");
            }
        }
        #endregion
        #region 子元素值点击事件
        /// <summary>
        /// Scrolls the tab strip sideways by 190 units per wheel notch. Only a delta of exactly 120
        /// or -120 moves it; for example a delta of 120 moves an offset of 380 to 570, while a
        /// combined delta such as 240 matches neither case and is ignored.
        /// </summary>
        private void tagSet_MouseWheel(object sender, MouseWheelEventArgs e)//标签滚动
        {
            int value = e.Delta;
            switch (value.ToString())
            {
                case "120"://向前
                    this.tagSV.ScrollToHorizontalOffset(this.tagSV.HorizontalOffset + 190);
                    break;
                case "-120"://向后
                    this.tagSV.ScrollToHorizontalOffset(this.tagSV.HorizontalOffset - 190);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// On Enter, closes the history drop-down, focuses the current tab's browser, navigates it
        /// to the address text after PublicMethod.checkUrl, and shows the loading text as that
        /// tab's title.
        /// </summary>
        private void URLText_KeyDown(object sender, KeyEventArgs e)//回车键事件
        {
            try
            {
                switch (e.Key)
                {
                    case Key.Enter:
                        // The current tab is found by turning NewTag._TheCurrent into a string and
                        // using it as the key into NewTag.MTAGMAP; the back, forward, home and
                        // refresh/stop handlers use the same lookup.
                        NewTag.OpenRenderTransform(null, NewTag._ietool.HistoryBorder);
                        (NewTag.MTAGMAP[(NewTag._TheCurrent).ToString()].WebWindow._Web.Child as WebBrowser).Focus();
                        (NewTag.MTAGMAP[(NewTag._TheCurrent).ToString()].WebWindow._Web.Child as WebBrowser).Url = PublicMethod.checkUrl(URLText.Text);
                        NewTag.MTAGMAP[(NewTag._TheCurrent).ToString()].TextBlockTitle.Text = "正在加载...";
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ee.Message.ToString(), ee.TargetSite.ToString(), "URLText_KeyDown");
            }
        }
        /// <summary>
        /// Hover look for the close button: the same gradient and animation as the other buttons,
        /// but starting from opaque red instead of the theme colour.
        /// </summary>
        private void ButEsc_MouseEnter(object sender, MouseEventArgs e)//子元素鼠标进入事件
        {
            try
            {
                var But = sender as Border;
                LinearGradientBrush linGrBrush = new LinearGradientBrush();
                linGrBrush.EndPoint = new Point(0.5, 1);
                linGrBrush.StartPoint = new Point(0.5, 0);
                GradientStop gs = new GradientStop(PublicMethod.ToColor("#FFFF0000"), 0.0);
                linGrBrush.GradientStops.Add(gs);
                GradientStop gs1 = new GradientStop(PublicMethod.ToColor("#00FFFFFF"), 1.0);
                linGrBrush.GradientStops.Add(gs1);
                But.Background = linGrBrush;
                PublicInformation.Effects.Amplify01_12(But.RenderTransform, SyvoNiaConfiguration._ButtonEffects);
            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ee.Message.ToString(), ee.TargetSite.ToString(), "ButEsc_MouseEnter");
            }
        }
        /// <summary>
        /// One button serves two roles, chosen by the current tab's browser state: once the page
        /// has fully loaded it reloads it, and in any earlier state it stops the load in progress.
        /// </summary>
        private void WebStopBreak(object sender, MouseButtonEventArgs e)//刷新停止加载 事件
        {
            try
            {
                // Only a pressed left button acts; any other button returns without doing
                // anything.
                if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                    return;
                if ((NewTag.MTAGMAP[(NewTag._TheCurrent).ToString()].WebWindow._Web.Child as WebBrowser).ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
                {//刷新          
                    (NewTag.MTAGMAP[(NewTag._TheCurrent).ToString()].WebWindow._Web.Child as WebBrowser).Refresh();
                }
                else
                {//停止    
                    (NewTag.MTAGMAP[(NewTag._TheCurrent).ToString()].WebWindow._Web.Child as WebBrowser).Stop();
                }
            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ee.Message.ToString(), ee.TargetSite.ToString(), "WebStopBreak");
            }
        }
        /// <summary>
        /// With multi-tab confirmation on and two or more tabs open, this only toggles the
        /// PluralityOfTheTags prompt, centred in the window, and returns. Otherwise it minimises
        /// both windows and calls SyvoNia_Closed.
        /// </summary>
        private void TextBlock_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)//最小化
        {
            try
            {
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    #region 判断是否多标签
                    if ((SyvoNiaConfiguration._MultipleTagClosed == true) && (NewTag.MTAGMAP.Count >= 2))
                    {
                        // If the prompt is already showing, its hide animation is started before
                        // it is re-centred.
                        if (NewTag._ietool.PluralityOfTheTags.Visibility == Visibility.Visible)
                        {
                            PublicInformation.Effects.Lessen1_0(NewTag._ietool.PluralityOfTheTags, SyvoNiaConfiguration._WindowEffects);
                        }
                        // Centres the prompt in the tool window: left = (window width − prompt
                        // width) / 2, so widths of 1000 and 300 give 350; the top is computed the
                        // same way from the heights.
                        Canvas.SetLeft(NewTag._ietool.PluralityOfTheTags, NewTag._ietool.ActualWidth / 2 - NewTag._ietool.PluralityOfTheTags.ActualWidth / 2);
                        Canvas.SetTop(NewTag._ietool.PluralityOfTheTags, NewTag._ietool.ActualHeight / 2 - NewTag._ietool.PluralityOfTheTags.ActualHeight / 2);
                        if (NewTag._ietool.PluralityOfTheTags.Visibility == Visibility.Hidden)
                        {//显示
                            PublicInformation.Effects.Amplify0_1(NewTag._ietool.PluralityOfTheTags, SyvoNiaConfiguration._WindowEffects);
                        }
                        else
                        {//隐藏
                            PublicInformation.Effects.Lessen1_0(NewTag._ietool.PluralityOfTheTags, SyvoNiaConfiguration._WindowEffects);
                        }
                        return;
                    }
                    #endregion
                    // Unlike MixWindow_MouseLeftButtonDown, which minimises only the main window,
                    // this path minimises both windows and then calls SyvoNia_Closed.
                    NewTag._syvonia.WindowState = WindowState.Minimized;
                    NewTag._ietool.WindowState = WindowState.Minimized;
                    NewTag._syvonia.SyvoNia_Closed();
                }
            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ee.Message.ToString(), ee.TargetSite.ToString(), "TextBlock_MouseLeftButtonDown_1");
            }
        }
        #region 工具条
        /// <summary>
        /// Moves the current tab's browser one page back in its history; only a left press acts.
        /// </summary>
        private void WebBack_MouseDown(object sender, MouseButtonEventArgs e)//后退
        {
            if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                return;
            (NewTag.MTAGMAP[(NewTag._TheCurrent).ToString()].WebWindow._Web.Child as WebBrowser).GoBack();
        }
        /// <summary>
        /// Moves the current tab's browser one page forward in its history; only a left press acts.
        /// </summary>
        private void WebGoForward_MouseDown(object sender, MouseButtonEventArgs e)//前进事件
        {
            if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                return;
            (NewTag.MTAGMAP[(NewTag._TheCurrent).ToString()].WebWindow._Web.Child as WebBrowser).GoForward();
        }
        /// <summary>
        /// Four cases: with page access mode on, the current tab is navigated in place, to the
        /// configured home page when new-tag mode is on or to Html\\WelcomeYou.html under the
        /// application path when it is off; with page access mode off, a new tab is opened instead,
        /// given the home page or null by the same new-tag setting.
        /// </summary>
        private void WebPrincipalSheet_MouseDown(object sender, MouseButtonEventArgs e)//返回首地址事件
        {
            if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                return;
            #region 判断是否开启加载指定网页
            if (SyvoNiaConfiguration._PageAccessMode == true)
            {//是
                if (SyvoNiaConfiguration._NewTagMode == true)
                {
                    (NewTag.MTAGMAP[(NewTag._TheCurrent).ToString()].WebWindow._Web.Child as WebBrowser).Url = PublicMethod.checkUrl(SyvoNiaConfiguration._DefaultHome);
                }
                else
                {
                    (NewTag.MTAGMAP[(NewTag._TheCurrent).ToString()].WebWindow._Web.Child as WebBrowser).Url = PublicMethod.checkUrl(PublicMethod._AppStrUrl + "Html\\WelcomeYou.html");
                }
            }
            else
            {
                if (SyvoNiaConfiguration._NewTagMode == true)
                {
                    NewTag.NewTagThread(SyvoNiaConfiguration._DefaultHome, NewTag._syvonia, NewTag._ietool);
                }
                else
                {
                    NewTag.NewTagThread(null, NewTag._syvonia, NewTag._ietool);
                }
            }
            #endregion

        }
        #endregion
        #region 工具面板
        /// <summary>
        /// Toggles the settings panel. The skin panel is closed first in both cases, and closing
        /// settings also closes the options panel.
        /// </summary>
        private void IeSetUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)//设置面板
        {
            if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                return;
            // As used throughout, NewTag.OpenRenderTransform takes the panel to open as its first
            // argument and the panel to close as its second; the unused one is null.
            NewTag.OpenRenderTransform(null, NewTag._ietool.IeSkin);
            if (NewTag._ietool.IeSetUp.Visibility == Visibility.Hidden)
            {//打开面板
                NewTag.OpenRenderTransform(NewTag._ietool.IeSetUp, null);
            }
            else
            {//隐藏面板
                NewTag.OpenRenderTransform(null, NewTag._ietool.IeSetUp);
                NewTag.OpenRenderTransform(null, NewTag._ietool.IeOption);
            }
        }
        /// <summary>
        /// Toggles the skin panel after closing settings and options. Opening it starts a
        /// background thread that only posts _SkinDelegate back to the UI dispatcher, so the tile
        /// list is rebuilt after this handler returns, and its service and database calls then run
        /// on the UI thread.
        /// </summary>
        private void IeSkin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)//打开皮肤界面
        {
            try
            {
                if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                    return;
                NewTag.OpenRenderTransform(null, NewTag._ietool.IeSetUp);
                NewTag.OpenRenderTransform(null, NewTag._ietool.IeOption);
                if (NewTag._ietool.IeSkin.Visibility == Visibility.Hidden)
                {//打开面板
                    NewTag.OpenRenderTransform(NewTag._ietool.IeSkin, null);
                    SkinThread = new Thread(GetSkinThread);
                    SkinThread.IsBackground = true;
                    SkinThread.Start();
                }
                else
                {//隐藏面板
                    NewTag.OpenRenderTransform(null, NewTag._ietool.IeSkin);
                }
            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ee.Message.ToString(), ee.TargetSite.ToString(), "IeSkin_MouseLeftButtonDown");
            }

        }
        /// <summary>
        /// Parameterless signature used to post _SkinDelegate to the dispatcher.
        /// </summary>
        private delegate void SkinDelegate();
        /// <summary>
        /// Runs on the background thread started by IeSkin_MouseLeftButtonDown; it queues
        /// _SkinDelegate with BeginInvoke on the dispatcher of the toolbar control and returns
        /// without waiting.
        /// </summary>
        private static void GetSkinThread()
        {
            try
            {
                SkinDelegate sd = new SkinDelegate(_SkinDelegate);
                NewTag._ietool.IEToolColorfu.Dispatcher.BeginInvoke(sd);
            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ee.Message.ToString(), ee.TargetSite.ToString(), "IeSkin_MouseLeftButtonDown");
            }


        }//皮肤线程
        /// <summary>
        /// Rebuilds the tile list in Skin_WP from the web service. HaoIebg with an empty id and "0"
        /// returns one string per skin: the part before the first comma is the skin id, and the
        /// second part is the file name of its thumbnail. Each tile keeps the id in its Uid, shows
        /// either the server thumbnail or the locally stored one, and is coloured as not
        /// downloaded, downloaded, or in use, the last found by matching SkinLeft.Uid.
        /// </summary>
        private static void _SkinDelegate()
        {
            try
            {
                SyvoniaWSDL UserWSDL = new SyvoniaWSDL();
                object[] OB = UserWSDL.HaoIebg("", "0");
                // Old tiles are removed first, so reopening the panel does not add a second set of
                // tiles.
                NewTag._ietool.Skin_WP.Children.Clear();
                foreach (var item in OB)
                {
                    var skin = item as string;
                    #region 创建皮肤提供对象
                    Border SkinBor = new Border();
                    // Example: an item "12,a.jpg" gives Uid "12" and thumbnail name "a.jpg".
                    SkinBor.Uid = skin.Split(',')[0];
                    // Scaling from the centre lets the hover animation grow the tile around its
                    // middle.
                    SkinBor.RenderTransformOrigin = new Point(0.5, 0.5);
                    ScaleTransform st = new ScaleTransform(1, 1);
                    SkinBor.RenderTransform = st;
                    // The hovered tile is raised to z-index 2 so its enlarged size draws over its
                    // neighbours, and it drops back to 1 on leave.
                    SkinBor.MouseEnter += (s, _e) =>
                    {
                        Panel.SetZIndex(SkinBor, 2);
                        PublicInformation.Effects.Amplify01_12(SkinBor.RenderTransform, SyvoNiaConfiguration._ButtonEffects);
                    };
                    SkinBor.MouseLeave += (s, _e) =>
                    {
                        Panel.SetZIndex(SkinBor, 1);
                        PublicInformation.Effects.Lessen12_01(SkinBor.RenderTransform, SyvoNiaConfiguration._ButtonEffects);
                    };
                    // Applies the clicked skin. HaoIebg with the tile's id and "1" returns the
                    // details: index 0 the nickname, 1 to 8 image file names, 9 the theme colour
                    // and 10 the text colour. When the database check returns true, the eight
                    // images are downloaded and stored with SetSkin; otherwise seven images and
                    // both colours are read from the stored Skin row. Either way the toolbar
                    // images and colours are replaced, every open tab is recoloured, the tile
                    // states are updated and the id is saved.
                    SkinBor.MouseLeftButtonDown += (s, _e) =>
                    {
                        try
                        {
                            object[] OBB = UserWSDL.HaoIebg(SkinBor.Uid, "1");
                            byte[] e1, a2, a3, a4, a5, a6, a7;
                            // The id passes through SkinIdForSql before it goes into the query, so
                            // only a whole number, or NULL, reaches the SQL text.
                            if (PublicMethod.dbc.GetInspectBool(string.Format(@"SELECT   SID FROM      Skin WHERE   (SID = {0})", SkinIdForSql(skin.Split(',')[0]))) == true)
                            {
                                string SkinNickname = OBB[0] as string;
                                // The image at index 1 is only stored with the skin and is not one
                                // of the seven applied below. Mind the index order: 4 goes to the
                                // left piece, 3 to the centre and 2 to the right.
                                var a1 = DownloadSkin(OBB[1] as string);
                                e1 = DownloadSkin(OBB[4] as string);
                                a2 = DownloadSkin(OBB[3] as string);
                                a3 = DownloadSkin(OBB[2] as string);
                                a4 = DownloadSkin(OBB[5] as string);
                                a5 = DownloadSkin(OBB[6] as string);
                                a6 = DownloadSkin(OBB[7] as string);
                                a7 = DownloadSkin(OBB[8] as string);
                                // A failed download (null) is neither stored nor applied; the next
                                // click tries again.
                                if (a1 == null || e1 == null || a2 == null || a3 == null || a4 == null || a5 == null || a6 == null || a7 == null)
                                    return;
                                // The colours are set globally before restyling, because the tab
                                // loop below reads them from SyvoNiaConfiguration.
                                SyvoNiaConfiguration._SbackgroundThemeColour = OBB[9] as string;
                                SyvoNiaConfiguration._STextColour = OBB[10] as string;
                                // The argument order differs from the download order: a1 comes
                                // second, then the right, centre and left pieces, then the back,
                                // forward, home and favourite images and the two colours.
                                PublicMethod.dbc.SetSkin(SkinNickname, 　//皮肤昵称
                                                         a1,
                                                         a3, //中右
                                                         a2, //中区域
                                                         e1, //中左
                                                         a4, //后退
                                                         a5, //前进
                                                         a6, //地址
                                                         a7, //收藏
                                                         OBB[9] as string,  //主题颜色
                                                         OBB[10] as string);   //标题颜色     
                            }
                            else
                            {
                                // Reads row 0 of the stored skin; in this branch the configuration
                                // colours come from the row, not from the service reply.
                                DataTable _tab = PublicMethod.dbc.GetSkinTable(skin.Split(',')[0]);
                                DataRow SkinRow = _tab.Rows[0];
                                e1 = SkinRow["SbackgroundLeft"] as byte[];
                                a2 = SkinRow["SbackgroundCentre"] as byte[];
                                a3 = SkinRow["SbackgroundRight"] as byte[];
                                a4 = SkinRow["SbackgroundWebBack"] as byte[];
                                a5 = SkinRow["SbackgroundWebGoForward"] as byte[];
                                a6 = SkinRow["SbackgroundWebPrincipalSheet"] as byte[];
                                a7 = SkinRow["SbackgroundWebFavorite"] as byte[];
                                SyvoNiaConfiguration._SbackgroundThemeColour = SkinRow["SbackgroundThemeColour"] as string;
                                SyvoNiaConfiguration._STextColour = SkinRow["STextColour"] as string;
                            }
                            #region 更换皮肤
                            // Each image is decoded from its byte array through a MemoryStream. A
                            // null array makes the MemoryStream constructor throw, and the click
                            // is then logged with no further change.
                            BitmapImage BImage = new BitmapImage();
                            BImage.BeginInit();
                            BImage.StreamSource = new MemoryStream(e1);
                            BImage.EndInit();
                            NewTag._ietool.SkinLeft.Source = BImage;//中左
                            BitmapImage BImage1 = new BitmapImage();
                            BImage1.BeginInit();
                            BImage1.StreamSource = new MemoryStream(a2);
                            BImage1.EndInit();
                            NewTag._ietool.SkinChina.Source = BImage1;//中区域
                            BitmapImage BImage2 = new BitmapImage();
                            BImage2.BeginInit();
                            BImage2.StreamSource = new MemoryStream(a3);
                            BImage2.EndInit();
                            NewTag._ietool.SkinRight.Source = BImage2;//中右
                            BitmapImage BImage3 = new BitmapImage();
                            BImage3.BeginInit();
                            BImage3.StreamSource = new MemoryStream(a4);
                            BImage3.EndInit();
                            NewTag._ietool.IEToolColorfu.WebBack.Source = BImage3;//后退
                            BitmapImage BImage4 = new BitmapImage();
                            BImage4.BeginInit();
                            BImage4.StreamSource = new MemoryStream(a5);
                            BImage4.EndInit();
                            NewTag._ietool.IEToolColorfu.WebGoForward.Source = BImage4;//前进
                            BitmapImage BImage5 = new BitmapImage();
                            BImage5.BeginInit();
                            BImage5.StreamSource = new MemoryStream(a6);
                            BImage5.EndInit();
                            NewTag._ietool.IEToolColorfu.WebPrincipalSheet.Source = BImage5;//首页
                            BitmapImage BImage6 = new BitmapImage();
                            BImage6.BeginInit();
                            BImage6.StreamSource = new MemoryStream(a7);
                            BImage6.EndInit();
                            NewTag._ietool.IEToolColorfu.WebFavorite.Source = BImage6;//收藏
                            // Border brushes take the theme colour from index 9 of the service
                            // reply in both branches, while the address text uses the colour now
                            // held in SyvoNiaConfiguration.
                            SolidColorBrush Brush = new SolidColorBrush(PublicMethod.ToColor(OBB[9] as string));
                            NewTag._ietool.IEToolColorfu.WebUrl.BorderBrush = Brush;//地址栏
                            NewTag._ietool.IEToolColorfu.TagAdd.BorderBrush = Brush;//标签
                            NewTag._ietool.IEToolColorfu.IeToolControlBor.BorderBrush = Brush;//工具按钮
                            NewTag._ietool.IEToolColorfu.URLText.Foreground = new SolidColorBrush(PublicMethod.ToColor(SyvoNiaConfiguration._STextColour));
                            NewTag._syvonia.bk.BorderBrush = new SolidColorBrush(PublicMethod.ToColor(OBB[9] as string));
                            #endregion
                            // Open tabs are recoloured by changing the Color of their existing
                            // SolidColorBrush objects rather than replacing them, so each tab's
                            // border, background and title brushes must be SolidColorBrush
                            // instances that are not frozen.
                            foreach (Mtag mag in NewTag.MTAGMAP.Values)
                            {
                                #region 改变标签主体颜色
                                var JG1 = (mag.Border.BorderBrush as SolidColorBrush);
                                JG1.Color = PublicMethod.ToColor(SyvoNiaConfiguration._SbackgroundThemeColour);
                                var JG2 = (mag.Border.Background as SolidColorBrush);//Border
                                JG2.Color = PublicMethod.ToColor(SyvoNiaConfiguration._SbackgroundThemeColour);
                                var JG3 = (mag.TextBlockTitle.Foreground as SolidColorBrush);
                                JG3.Color = PublicMethod.ToColor(SyvoNiaConfiguration._STextColour);
                                #endregion
                            }
                            // The tile of the skin in use until now goes back to "downloaded".
                            foreach (Border UsedBor in NewTag._ietool.Skin_WP.Children)
                            {
                                // SkinLeft.Uid still holds the previous skin's id at this point
                                // and is updated only after this loop, so the loop resets the old
                                // tile and not the new one. If the clicked tile was already in
                                // use, it is set back to downloaded here and then to in use again
                                // below.
                                if (UsedBor.Uid == NewTag._ietool.SkinLeft.Uid)
                                {
                                    (UsedBor.BorderBrush as SolidColorBrush).Color = PublicMethod.ToColor("#FF153E09");
                                    UsedBor.ToolTip = "已下载此皮肤";
                                }
                            }
                            var JG = (SkinBor.BorderBrush as SolidColorBrush);
                            JG.Color = PublicMethod.ToColor("#FF2ECB00");
                            SkinBor.ToolTip = "正在使用此皮肤";
                            // From now on this id marks the skin in use, both for later clicks and
                            // for tile colours the next time the panel is built; it is then passed
                            // to SetSyvoNiaSkin.
                            NewTag._ietool.SkinLeft.Uid = skin.Split(',')[0];
                            PublicMethod.dbc.SetSyvoNiaSkin(skin.Split(',')[0]);
                        }
                        catch (Exception ee)
                        {
                            // The message is Base64-encoded with PublicMethod.EncodeBase64 before
                            // logging, as in several handlers here.
                            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ee.Message.ToString()), ee.TargetSite.ToString(), @" SkinBor.MouseLeftButtonDown += delegate");
                        }
                    };
                    SkinBor.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    SkinBor.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    // Tiles are fixed at 150 by 60, with a 10-unit left and top margin, a 3-unit
                    // rounded border and a drop shadow of depth 5 and blur 10.
                    SkinBor.Width = 150;
                    SkinBor.Height = 60;
                    SkinBor.Margin = new Thickness(10, 10, 0, 0);
                    SkinBor.BorderThickness = new Thickness(3);
                    SkinBor.CornerRadius = new CornerRadius(3);
                    SolidColorBrush BorBrush = new SolidColorBrush();
                    BorBrush.Opacity = 1;
                    var dde = new DropShadowEffect();
                    dde.ShadowDepth = 5;
                    dde.BlurRadius = 10;
                    SkinBor.Effect = dde;
                    ImageBrush xx = new ImageBrush();
                    // Same database check as in the click handler. When it returns true, the tile
                    // shows the server thumbnail and gets the not-downloaded colour and tooltip,
                    // unless it is the skin in use. Otherwise the thumbnail comes from the local
                    // database and the tile gets the downloaded colour and tooltip.
                    if (PublicMethod.dbc.GetInspectBool(string.Format(@"SELECT   SID FROM      Skin WHERE   (SID = {0})", SkinIdForSql(skin.Split(',')[0]))) == true)
                    {
                        xx.ImageSource = new BitmapImage(new Uri(@"http://skins.example:8081/app/Public/bg/" + skin.Split(',')[1], UriKind.Absolute));
                        if (NewTag._ietool.SkinLeft.Uid != skin.Split(',')[0])
                        {
                            BorBrush.Color = PublicMethod.ToColor("#FFFFFFFF");
                            SkinBor.ToolTip = "此皮肤未下载";
                        }
                        else
                        {
                            BorBrush.Color = PublicMethod.ToColor("#FF2ECB00");
                            SkinBor.ToolTip = "正在使用此皮肤";
                        }
                    }
                    else
                    {
                        // Row 0 of the thumbnail table is used; its SbackgroundThumbnail column
                        // must hold the image bytes.
                        DataTable FGF = PublicMethod.dbc.GetSkinSbackgroundThumbnail(skin.Split(',')[0]);
                        BitmapImage BImages = new BitmapImage();
                        BImages.BeginInit();
                        BImages.StreamSource = new MemoryStream(FGF.Rows[0]["SbackgroundThumbnail"] as byte[]);
                        BImages.EndInit();
                        xx.ImageSource = BImages;
                        if (NewTag._ietool.SkinLeft.Uid != skin.Split(',')[0])
                        {
                            BorBrush.Color = PublicMethod.ToColor("#FF153E09");
                            SkinBor.ToolTip = "已下载此皮肤";
                        }
                        else
                        {
                            BorBrush.Color = PublicMethod.ToColor("#FF2ECB00");
                            SkinBor.ToolTip = "正在使用此皮肤";
                        }
                    }
                    SkinBor.BorderBrush = BorBrush;
                    SkinBor.Background = xx;
                    #endregion
                    NewTag._ietool.Skin_WP.Children.Add(SkinBor);
                }
            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ee.Message.ToString()), ee.TargetSite.ToString(), "_SkinDelegate");
            }
        }
        /// <summary>
        /// Makes a skin id fit to place in SQL text. A value that parses as a long is written back
        /// in canonical form, so "007" becomes "7"; anything else, including null or "12a", becomes
        /// NULL. Since SID = NULL is never true in SQL, such an id matches no row.
        /// </summary>
        private static string SkinIdForSql(string sid)
        {
            long number;
            return long.TryParse(sid, out number) ? number.ToString() : "NULL";
        }
        /// <summary>
        /// Downloads one skin image, named by its file name appended to the skin server's base
        /// path. A first request reads only the Content-Length to size the buffer and is then
        /// closed; a second request streams the body into that buffer. Any exception is logged, and
        /// the method returns null.
        /// </summary>
        private static byte[] DownloadSkin(string SkinUrl)
        {
            try
            {
                SkinUrl = @"http://skins.example:8081/app/Public/bg/" + SkinUrl;
                WebRequest _myRequest1 = WebRequest.Create(SkinUrl);
                WebResponse _myResponse1 = _myRequest1.GetResponse();
                // WebResponse reports an unknown length as -1, which makes the array allocation
                // below throw, so the method returns null.
                int num = (int)_myResponse1.ContentLength;
                _myResponse1.Close();
                byte[] picData = new byte[num];
                WebRequest _myRequest = WebRequest.Create(SkinUrl);
                using (Stream stream = _myRequest.GetResponse().GetResponseStream())
                {
                int offset = 0;
                while (num > 0)
                {
                    // Reads at most 1024 bytes at a time: for 2500 bytes the reads ask for 1024,
                    // 1024 and 452. A short read just advances offset and shrinks num. A read of 0
                    // means the stream ended early, and the rest of the buffer stays zero.
                    int i = stream.Read(picData, offset, num < 1024 ? num : 1024);
                    if (i == 0)
                    {
                        break;
                    }
                    offset += i;
                    num -= i;
                }
                stream.Close();
                }
                return picData;
            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ee.Message.ToString()), ee.TargetSite.ToString(), "DownloadSkin");
                return null;
            }
        }
        #endregion
        #region 历史记录
        /// <summary>
        /// Toggles the history panel. Opening it closes the settings, options and skin panels,
        /// loads the history rows into HTD on the UI thread, and starts a thread that only posts
        /// HistorySet_delegate to the dispatcher, so the list is filled after this handler has
        /// shown the panel.
        /// </summary>
        private void History_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)//初始化历史记录列表
        {
            if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                return;
            if ((NewTag._ietool.HistoryBorder).Visibility == Visibility.Hidden)
            {//打开面板
                NewTag.OpenRenderTransform(null, NewTag._ietool.IeSetUp);
                NewTag.OpenRenderTransform(null, NewTag._ietool.IeOption);
                NewTag.OpenRenderTransform(null, NewTag._ietool.IeSkin);
                HTD = Ldb.Get_HistoryList(1);
                new Thread(HistorySet_Thread) { IsBackground = true }.Start();
                NewTag.OpenRenderTransform(NewTag._ietool.HistoryBorder, null);
            }
            else
            {//隐藏面板        
                NewTag.OpenRenderTransform(null, NewTag._ietool.HistoryBorder);
            }
        }
        /// <summary>
        /// Runs on the background thread. BeginInvoke receives HTD's value at this moment, so a
        /// later replacement of HTD does not change this posted call.
        /// </summary>
        public void HistorySet_Thread()
        {
            History_delegate IS = new History_delegate(HistorySet_delegate);
            History.Dispatcher.BeginInvoke(IS, HTD);
        }
        /// <summary>
        /// Rebuilds the drop-down from the given rows, reading the WRTitle and WRUrl columns. The
        /// panel height starts at 20 and grows by 20 per row, so 5 rows give 120 and no rows leave
        /// it at 20. Each entry is a horizontal StackPanel holding a 20-unit box, the title trimmed
        /// to 200 units, and the URL as child 2, which URLText_KeyUp relies on.
        /// </summary>
        public void HistorySet_delegate(DataTable HTD)
        {
            try
            {
                (NewTag._ietool.HistoryBorder).Height = 20;
                NewTag._ietool.HistoryListBox.Items.Clear();
                foreach (DataRow rosw in HTD.Rows)
                {
                    (NewTag._ietool.HistoryBorder).Height += 20;
                    StackPanel ss = new StackPanel();//容器
                    ss.Height = 20;
                    ss.Orientation = System.Windows.Controls.Orientation.Horizontal;
                    ss.Background = new SolidColorBrush(PublicMethod.ToColor("#00BDBDBD"));
                    // Clicking an entry is handled by StackPanel_MouseDown on the tool window.
                    ss.MouseDown += NewTag._ietool.StackPanel_MouseDown;//点击事件
                    Border bor = new Border();//盒子
                    bor.Height = 20;
                    bor.Margin = new Thickness(2, 2, 0, 2);
                    bor.Width = 20;
                    ss.Children.Add(bor);
                    TextBlock tbInfo = new TextBlock();//文字
                    tbInfo.Text = rosw["WRTitle"].ToString();
                    tbInfo.FontFamily = new System.Windows.Media.FontFamily("宋体");
                    tbInfo.TextTrimming = TextTrimming.CharacterEllipsis;
                    tbInfo.Margin = new Thickness(2, 2, 0, 2);
                    tbInfo.Height = 20;
                    tbInfo.Width = 200;
                    tbInfo.FontSize = 13;
                    ss.Children.Add(tbInfo);
                    TextBlock tbInfo1 = new TextBlock();//文字
                    tbInfo1.Height = 20;
                    tbInfo1.Margin = new Thickness(10, 2, 0, 2);
                    tbInfo1.HorizontalAlignment = HorizontalAlignment.Left;
                    tbInfo1.FontSize = 13;
                    // The URL text fills the rest of the panel: ActualWidth minus the left margin
                    // minus 250 for the box, the title and the margins. For example, 800 wide with
                    // a 50 margin gives 500.
                    tbInfo1.Width = (NewTag._ietool.HistoryBorder).ActualWidth - (NewTag._ietool.HistoryBorder).Margin.Left - 250;
                    tbInfo1.TextTrimming = TextTrimming.CharacterEllipsis;
                    tbInfo1.Foreground = new SolidColorBrush(PublicMethod.ToColor("FF636363"));
                    tbInfo1.Text = rosw["WRUrl"].ToString();
                    tbInfo1.FontFamily = new System.Windows.Media.FontFamily("宋体");//字体
                    ss.Children.Add(tbInfo1);
                    NewTag._ietool.HistoryListBox.Items.Add(ss);
                }
            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ee.Message.ToString(), ee.TargetSite.ToString(), "HistorySet_delegate");
            }
        }
        #endregion

        /// <summary>
        /// Grows an Image on hover with the configured button effect; Lessen12_01_MouseLeave
        /// reverses it on leave. The sender must be an Image.
        /// </summary>
        private void Amplify01_12_MouseEnter(object sender, MouseEventArgs e)
        {
            Image img = sender as Image;
            PublicInformation.Effects.Amplify01_12(img.RenderTransform, SyvoNiaConfiguration._ButtonEffects);
        }
        private void Lessen12_01_MouseLeave(object sender, MouseEventArgs e)
        {
            Image img = sender as Image;
            PublicInformation.Effects.Lessen12_01(img.RenderTransform, SyvoNiaConfiguration._ButtonEffects);
        }
        /// <summary>
        /// Border counterpart using the smaller Amplify01_11 and Lessen11_01 animation pair.
        /// </summary>
        private void BorAmplify01_11_MouseEnter(object sender, MouseEventArgs e)
        {
            Border bor = sender as Border;
            PublicInformation.Effects.Amplify01_11(bor.RenderTransform, SyvoNiaConfiguration._ButtonEffects);
        }
        private void BorLessen11_01_MouseLeave(object sender, MouseEventArgs e)
        {
            Border bor = sender as Border;
            PublicInformation.Effects.Lessen11_01(bor.RenderTransform, SyvoNiaConfiguration._ButtonEffects);
        }

        /// <summary>
        /// A left press hands the action to PublicMethod.ToolControl.
        /// </summary>
        private void IeToolControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                return;
            PublicMethod.ToolControl();
        }
        /// <summary>
        /// A left press calls PublicMethod.MaxWindow.
        /// </summary>
        private void TextBlock_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                return;
            PublicMethod.MaxWindow();
        }
        /// <summary>
        /// Minimises only the main window and leaves the tool window's state unchanged.
        /// </summary>
        private void MixWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                return;
            NewTag._syvonia.WindowState = WindowState.Minimized;
        }
        /// <summary>
        /// Hover grow and shrink for the address area's Border, using the same effect setting as
        /// the buttons.
        /// </summary>
        private void Url_MouseEnter(object sender, MouseEventArgs e)
        {
            Border bor = sender as Border;
            PublicInformation.Effects.Amplify01_12(bor.RenderTransform, SyvoNiaConfiguration._ButtonEffects);

        }
        private void Url_MouseLeave(object sender, MouseEventArgs e)
        {
            Border bor = sender as Border;
            PublicInformation.Effects.Lessen12_01(bor.RenderTransform, SyvoNiaConfiguration._ButtonEffects);

        }
        #region 文本框事件
        /// <summary>
        /// Selects the whole address text on any mouse press, so the next typed text replaces it;
        /// e.Source must be a TextBox.
        /// </summary>
        private void OnPreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TextBox tb = e.Source as TextBox;
            tb.SelectAll();
        }

        /// <summary>
        /// Hover grow and shrink for the search engine Border.
        /// </summary>
        private void SearchEngine_MouseEnter(object sender, MouseEventArgs e)
        {
            Border bor = sender as Border;
            PublicInformation.Effects.Amplify01_12(bor.RenderTransform, SyvoNiaConfiguration._ButtonEffects);
        }

        private void SearchEngine_MouseLeave(object sender, MouseEventArgs e)
        {
            Border bor = sender as Border;
            PublicInformation.Effects.Lessen12_01(bor.RenderTransform, SyvoNiaConfiguration._ButtonEffects);

        }

        private void SearchEngine_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Toggles the favourites panel. PublicMethod.GetFolders runs only on opening, so the
        /// folders are read again each time the panel is shown.
        /// </summary>
        private void Image_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                    return;
                if (NewTag._ietool.FavoritesBor.Visibility == Visibility.Hidden)
                {//打开面板
                    NewTag.OpenRenderTransform(NewTag._ietool.FavoritesBor, null);
                    PublicMethod.GetFolders();
                }
                else
                {//隐藏面板
                    NewTag.OpenRenderTransform(null, NewTag._ietool.FavoritesBor);
                }
            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ee.Message.ToString()), ee.TargetSite.ToString(), "Image_MouseLeftButtonDown_1");
            }

        }
        /// <summary>
        /// 启动收藏整理组织
        /// </summary>
        public void ShowOrganizeFavorites()
        {
            // Asks the shell UI helper to show its Organize Favorites dialog, passing a null ref
            // argument. Any failure is rethrown as a new Exception without a message, so callers
            // must catch it.
            try
            {
                SHDocVw.ShellUIHelperClass webObj = new SHDocVw.ShellUIHelperClass();
                object obj1 = null;
                webObj.ShowBrowserUI("OrganizeFavorites", ref obj1);
            }
            catch
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Live search while typing: shows the history panel if it is hidden, then replaces its
        /// rows with those GetUrlRetrieval finds for the current text, built synchronously on the
        /// UI thread.
        /// </summary>
        private void URLText_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if ((NewTag._ietool.HistoryBorder).Visibility == Visibility.Hidden)
                {//未打开显示
                    NewTag.OpenRenderTransform((NewTag._ietool.HistoryBorder), null);
                }
                DataTable SK = Ldb.GetUrlRetrieval(URLText.Text);
                HistorySet_delegate(SK);
            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ee.Message.ToString(), ee.TargetSite.ToString(), "URLText_TextChanged");
            }

        }
        /// <summary>
        /// TextChanged is attached only while the address box has keyboard focus, so text set by
        /// code while another element has focus does not open or refill the history list.
        /// </summary>
        private void URLText_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            tb.TextChanged += URLText_TextChanged;
        }

        /// <summary>
        /// Detaches the live search again when focus leaves the address box.
        /// </summary>
        private void URLText_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            tb.TextChanged -= URLText_TextChanged;
        }
        #endregion
        /// <summary>
        /// Shows the highlight layer behind the address bar at 80% opacity on hover and hides it
        /// fully on leave.
        /// </summary>
        private void WebUrl_MouseEnter(object sender, MouseEventArgs e)
        {
            UrlOpacity.Opacity = 0.8;
        }
        private void WebUrl_MouseLeave(object sender, MouseEventArgs e)
        {
            UrlOpacity.Opacity = 0;
        }
        /// <summary>
        /// Up and Down step through the history list with wrap-around and copy the selected entry's
        /// URL into the address box. With 3 entries, Down from index 2 goes to 0 and Up from 0 goes
        /// to 2; with nothing selected (index -1), Down picks 0 and Up picks the last entry.
        /// </summary>
        private void URLText_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // An empty list has no row to step to.
                if (NewTag._ietool.HistoryBorder.Visibility != Visibility.Visible || NewTag._ietool.HistoryListBox.Items.Count == 0)
                    return;
                // The live search is detached while the text is written, so copying the URL in
                // does not rerun the search and rebuild the list under the selection. A new
                // delegate for the same method and instance counts as equal for removal.
                TextChangedEventHandler tc = new TextChangedEventHandler(URLText_TextChanged);
                NewTag._ietool.IEToolColorfu.URLText.TextChanged -= tc;
                switch (e.Key)
                {
                    case Key.Down:
                        if (NewTag._ietool.HistoryListBox.SelectedIndex + 1 <= NewTag._ietool.HistoryListBox.Items.Count - 1)
                        {
                            NewTag._ietool.HistoryListBox.SelectedIndex = NewTag._ietool.HistoryListBox.SelectedIndex + 1;
                        }
                        else
                        {
                            NewTag._ietool.HistoryListBox.SelectedIndex = 0;
                        }
                        NewTag._ietool.HistoryListBox.ScrollIntoView(NewTag._ietool.HistoryListBox.SelectedItems[0]);
                        StackPanel StkPnl = NewTag._ietool.HistoryListBox.SelectedItems[0] as StackPanel;
                        if (StkPnl != null)
                        {
                            // Child 2 of the entry is the URL TextBlock built by
                            // HistorySet_delegate.
                            TextBlock tb = VisualTreeHelper.GetChild(StkPnl, 2) as TextBlock;
                            NewTag._ietool.IEToolColorfu.URLText.Text = tb.Text;
                        }
                        break;
                    case Key.Up:
                        if (NewTag._ietool.HistoryListBox.SelectedIndex > 0)
                        {
                            NewTag._ietool.HistoryListBox.SelectedIndex = NewTag._ietool.HistoryListBox.SelectedIndex - 1;
                        }
                        else
                        {
                            NewTag._ietool.HistoryListBox.SelectedIndex = NewTag._ietool.HistoryListBox.Items.Count - 1;
                        }
                        NewTag._ietool.HistoryListBox.ScrollIntoView(NewTag._ietool.HistoryListBox.SelectedItems);
                        NewTag._ietool.HistoryListBox.ScrollIntoView(NewTag._ietool.HistoryListBox.SelectedItems[0]);
                        StkPnl = NewTag._ietool.HistoryListBox.SelectedItems[0] as StackPanel;
                        if (StkPnl != null)
                        {
                            TextBlock tb = VisualTreeHelper.GetChild(StkPnl, 2) as TextBlock;
                            NewTag._ietool.IEToolColorfu.URLText.Text = tb.Text;
                        }
                        break;
                    default:
                        break;
                }
                NewTag._ietool.IEToolColorfu.URLText.TextChanged += tc;
            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ee.Message.ToString(), ee.TargetSite.ToString(), "URLText_KeyUp");
            }
        }
        #endregion

        /// <summary>
        /// Opens a new tab on any mouse button. The home page is loaded only when new-tag mode is
        /// on; otherwise null is passed.
        /// </summary>
        private void TagAdd_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                #region 判断开启的标签模式
                if (SyvoNiaConfiguration._NewTagMode == true)
                {//加载地址
                    NewTag.NewTagThread(SyvoNiaConfiguration._DefaultHome, NewTag._syvonia, NewTag._ietool);
                }
                else
                {//不加载地址
                    NewTag.NewTagThread(null, NewTag._syvonia, NewTag._ietool);
                }
                #endregion
            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ee.Message.ToString(), ee.TargetSite.ToString(), "TagAdd_MouseDown");
            }
        }

        /// <summary>
        /// Treats two clicks within 400 ms as a double click on the empty strip after the tabs.
        /// Each click raises the count and starts a fresh 400 ms timer, which stops itself when it
        /// fires and resets the count to zero. Example: clicks at 0 and 300 ms give counts 1 and 2,
        /// and the even count opens a new tab; a second click at 500 ms finds the count already
        /// reset and starts again at 1.
        /// </summary>
        private void WP_TAGADD_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                MouseDownClick2++;
                System.Timers.Timer t = new System.Timers.Timer(400);//设置计时器
                t.Interval = 400;
                // Elapsed runs on a thread-pool thread, not the UI thread, so the reset is posted to
                // the dispatcher, where the clicks are counted.
                t.Elapsed += (s, ee) =>
                {
                    t.Enabled = false;//停止计时
                    Dispatcher.BeginInvoke(new Action(() => MouseDownClick2 = 0));
                };
                t.Enabled = true;//使能
                if (MouseDownClick2 % 2 == 0)
                {
                    // The completing click's own timer is disabled at once; the first click's
                    // timer still fires and clears the count.
                    t.Enabled = false;
                    #region 判断开启的标签模式
                    if (SyvoNiaConfiguration._NewTagMode == true)
                    {//加载地址
                        NewTag.NewTagThread(SyvoNiaConfiguration._DefaultHome, NewTag._syvonia, NewTag._ietool);
                    }
                    else
                    {//不加载地址
                        NewTag.NewTagThread(null, NewTag._syvonia, NewTag._ietool);
                    }
                    #endregion
                    return;
                }

            }
            catch (Exception ee)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ee.Message.ToString()), ee.TargetSite.ToString(), "WP_TAGADD_MouseLeftButtonDown");
            }
        }

        /// <summary>
        /// Sizes the clickable filler to cover the part of the scroll viewer the tabs leave unused:
        /// 800 wide with 650 of tabs gives 150, and tabs at or over 800 give 0.
        /// </summary>
        public void tagSet_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if ((tagSV.ActualWidth - tagSet.ActualWidth) <= 0)
            {
                WP_TAGADD.Width = 0;
            }
            else
            {
                WP_TAGADD.Width = tagSV.ActualWidth - tagSet.ActualWidth;
            }


        }
    }
}
