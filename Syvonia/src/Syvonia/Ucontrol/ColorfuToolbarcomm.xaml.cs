/*
 * Builds the toolbar of an embedded browser window and handles its events: hover scaling,
 * address-bar navigation, back/forward/home/refresh-stop, window minimise, maximise and close, and
 * the setup, skin, history and favourites panels. Most actions go through the static NewTag state.
 * MTAGMAP, looked up by the string of _TheCurrent, gives the active tab's WebBrowser. _ietool
 * holds the panels, which OpenRenderTransform shows (first argument) or hides (second argument).
 * The skin panel is filled from a web service, and a clicked card applies its images and colours
 * to the toolbar and to every tab. History and typed-URL suggestions share HistorySet_delegate,
 * which rebuilds HistoryListBox from a table of WRTitle and WRUrl rows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Syvonia.Model;
using System.Timers;
using System.Data;
using System.Windows.Media.Animation;
using PublicInformation;
using System.Windows.Media.Effects;
using Excavate;
using System.Net;
using System.IO;
using System.Threading;
using SHDocVw;
using Interview.StatisticsWebWSDL;

namespace Syvonia.Ucontrol
{
    /// <summary>
    /// Interaction logic for ColorfuToolbarcomm.xaml
    /// </summary>
    public partial class ColorfuToolbarcomm : UserControl
    {
        //声明
        LoadingDBData Ldb = new LoadingDBData();
        /// <summary>
        /// Replaced by a new thread each time the skin panel is opened; that thread only queues
        /// _SkinDelegate on the dispatcher and then ends.
        /// </summary>
        Thread SkinThread;
        /// <summary>
        /// 历史记录
        /// </summary>
        private DataTable HTD;

        /// <summary>
        /// 标签单击委托
        /// </summary>
        /// <param name="HTD"></param>
        public delegate void History_delegate(DataTable HTD);
        /// <summary>
        /// Tag双Click用
        /// </summary>
        int MouseDownClick2;

        /// <summary>
        /// ColorfuToolbarcomm实例
        /// </summary>
        public ColorfuToolbarcomm()
        {
            InitializeComponent();
        }

        #region //===界面===========================================

        #region //鼠标[-进去-]
        /// <summary>
        /// 鼠标[-进去-]
        /// </summary>
        private void But_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // The handler expects a Border as sender; any other sender makes border null, and
                // the resulting exception is caught and logged below.
                Border border = sender as Border;

                // Start (0.5,0) and end (0.5,1) give a vertical gradient, from the theme colour at
                // the top to transparent white at the bottom.
                LinearGradientBrush myLinearGradientBrush = new LinearGradientBrush();
                myLinearGradientBrush.EndPoint = new Point(0.5, 1);
                myLinearGradientBrush.StartPoint = new Point(0.5, 0);

                // The theme colour is read on every hover, so a skin applied later through
                // _SbackgroundThemeColour shows on the next hover without rebuilding anything.
                GradientStop gradientStop = new GradientStop(PublicMethod.ToColor(SyvoNiaConfiguration._SbackgroundThemeColour), 0);
                myLinearGradientBrush.GradientStops.Add(gradientStop);

                GradientStop gradientStop2 = new GradientStop(PublicMethod.ToColor("#00FFFFFF"), 1);
                myLinearGradientBrush.GradientStops.Add(gradientStop2);

                border.Background = myLinearGradientBrush;
                // Pairs with Lessen12_01 in But_MouseLeave; both handlers must be wired to the
                // same element for the scale to return to its normal size.
                Effects.Amplify01_12(border.RenderTransform);
            }
            catch (Exception ex)
            {
                // The log entry is keyed by CPU id joined with MAC address, plus the message,
                // failing method and handler name; every handler here logs the same way.
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ex.Message.ToString(), ex.TargetSite.ToString(), "But_MouseEnter");
            }
        }
        #endregion

        #region //鼠标[-出来-]
        /// <summary>
        /// 鼠标[-出来-]
        /// </summary>
        private void But_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                Border border = sender as Border;

                // Leaving always resets to a solid transparent brush, whatever gradient MouseEnter
                // set.
                border.Background = new SolidColorBrush(PublicMethod.ToColor("00FFFFFF"));
                Effects.Lessen12_01(border.RenderTransform);
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ex.Message.ToString(), ex.TargetSite.ToString(), "But_MouseLeave");
            }
        }
        #endregion

        #region //ScrollViewer滚动
        /// <summary>
        /// ScrollViewer滚动
        /// </summary>
        private void tagSet_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            int i = e.Delta;
            // Only deltas of exactly 120 or -120 scroll; any other value, such as 240 or 40,
            // matches no case and does nothing. A positive delta moves the tag strip 190 pixels to
            // the right.
            switch (i.ToString())
            {
                case "120":
                    tagSV.ScrollToHorizontalOffset(tagSV.HorizontalOffset + 190);
                    break;
                case "-120":
                    tagSV.ScrollToHorizontalOffset(tagSV.HorizontalOffset - 190);
                    break;
            }
        }
        #endregion

        #region //地址栏 按下回车 跳转网页
        /// <summary>
        /// 地址栏 按下回车 跳转网页
        /// </summary>
        private void URLText_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.Key)
                {
                    // On Return the suggestion list is hidden first, then the active tab's browser
                    // gets focus and the URL normalised by checkUrl.
                    case Key.Return:
                        NewTag.OpenRenderTransform(null, NewTag._ietool.HistoryBorder);
                        // If no tab exists under the current key, the lookup throws and the error
                        // is logged, so nothing is navigated.
                        NewTag.MTAGMAP[NewTag._TheCurrent.ToString()].WebBrowser.Focus();
                        NewTag.MTAGMAP[NewTag._TheCurrent.ToString()].WebBrowser.Url = PublicMethod.checkUrl(URLText.Text);
                        // The title shows a loading placeholder until the browser reports the
                        // page's own title.
                        NewTag.MTAGMAP[NewTag._TheCurrent.ToString()].TextBlockTitle.Text = "正在加载...";
                        break;
                }
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ex.Message.ToString(), ex.TargetSite.ToString(), "URLText_KeyDown");
            }
        }
        #endregion

        #region //关闭程序[-进去-]
        /// <summary>
        /// 关闭程序[-进去-]
        /// </summary>
        private void ButEsc_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                Border border = sender as Border;

                LinearGradientBrush myLinearGradientBrush = new LinearGradientBrush();
                myLinearGradientBrush.EndPoint = new Point(0.5, 1);
                myLinearGradientBrush.StartPoint = new Point(0.5, 0);

                // Same gradient as But_MouseEnter, but with a fixed red top stop instead of the
                // theme colour, for the close button.
                GradientStop gradientStop = new GradientStop(PublicMethod.ToColor("#FFFF0000"), 0);
                myLinearGradientBrush.GradientStops.Add(gradientStop);

                GradientStop gradientStop2 = new GradientStop(PublicMethod.ToColor("#00FFFFFF"), 1);
                myLinearGradientBrush.GradientStops.Add(gradientStop2);

                border.Background = myLinearGradientBrush;
                Effects.Amplify01_12(border.RenderTransform);
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ex.Message.ToString(), ex.TargetSite.ToString(), "ButEsc_MouseEnter");
            }
        }
        #endregion

        #region //刷新/停止网页
        /// <summary>
        /// 刷新/停止网页
        /// </summary>
        private void WebStopBreak(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Border border = sender as Border;
                // One button does both jobs: a page whose ReadyState is Complete is refreshed, and
                // a page in any other state (for example Loading or Interactive) is stopped.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    if (NewTag.MTAGMAP[NewTag._TheCurrent.ToString()].WebBrowser.ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
                    {
                        NewTag.MTAGMAP[NewTag._TheCurrent.ToString()].WebBrowser.Refresh();
                    }
                    else
                    {
                        NewTag.MTAGMAP[NewTag._TheCurrent.ToString()].WebBrowser.Stop();
                    }
                }
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ex.Message.ToString(), ex.TargetSite.ToString(), "WebStopBreak");
            }
        }
        #endregion

        #region //关闭ie浏览器
        /// <summary>
        /// 关闭ie浏览器
        /// </summary>
        private void TextBlock_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // Both windows are hidden before SyvoNia_Closed is called.
                    NewTag._ietool.Hide();
                    NewTag._syvonia.Hide();
                    // Closing runs through the main window's SyvoNia_Closed.
                    NewTag._syvonia.SyvoNia_Closed();
                }
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ex.Message.ToString(), ex.TargetSite.ToString(), "TextBlock_MouseLeftButtonDown_1");
            }
        }
        #endregion

        //后退
        private void WebBack_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Acts on the active tab only; the Windows Forms WebBrowser returns false, not an
            // error, when there is no page to go back to.
            if (e.LeftButton == MouseButtonState.Pressed) NewTag.MTAGMAP[NewTag._TheCurrent.ToString()].WebBrowser.GoBack();
        }
        //前进
        private void WebGoForward_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed) NewTag.MTAGMAP[NewTag._TheCurrent.ToString()].WebBrowser.GoForward();
        }
        //回到网页-默认
        private void WebPrincipalSheet_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Uses the configured default home page, normalised by checkUrl as in the address bar.
            if (e.LeftButton == MouseButtonState.Pressed) NewTag.MTAGMAP[NewTag._TheCurrent.ToString()].WebBrowser.Url = PublicMethod.checkUrl(SyvoNiaConfiguration._DefaultHome);
        }

        #region //高级设置打开
        /// <summary>
        /// 高级设置打开
        /// </summary>
        private void IeSetUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The skin panel is always closed first, so setup and skin never show together.
                NewTag.OpenRenderTransform(null, NewTag._ietool.IeSkin);

                if (NewTag._ietool.IeSetUp.Visibility == Visibility.Hidden)
                {
                    // Opening shows only the setup panel; closing also hides its IeOption
                    // sub-panel, so it does not stay open on its own.
                    NewTag.OpenRenderTransform(NewTag._ietool.IeSetUp, null);
                }
                else
                {
                    NewTag.OpenRenderTransform(null, NewTag._ietool.IeSetUp);
                    NewTag.OpenRenderTransform(null, NewTag._ietool.IeOption);
                }
            }
        }
        #endregion

        #region //高皮肤打开
        /// <summary>
        /// 皮肤
        /// </summary>
        private void IeSkin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // Mirrors IeSetUp_MouseLeftButtonDown: setup and its options are hidden before
                    // the skin panel is toggled.
                    NewTag.OpenRenderTransform(null, NewTag._ietool.IeSetUp);
                    NewTag.OpenRenderTransform(null, NewTag._ietool.IeOption);
                    if (NewTag._ietool.IeSkin.Visibility == Visibility.Hidden)
                    {
                        NewTag.OpenRenderTransform(NewTag._ietool.IeSkin, null);

                        //异步Thread
                        SkinThread = new Thread(new ThreadStart(GetSkinThread));
                        SkinThread.IsBackground = true;
                        SkinThread.Start();

                    }
                    else
                    {
                        NewTag.OpenRenderTransform(null, NewTag._ietool.IeSkin);
                    }
                }
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ex.Message.ToString(), ex.TargetSite.ToString(), "IeSkin_MouseLeftButtonDown");
            }
        }

        private delegate void SkinDelegate();
        /// <summary>
        /// Runs on the worker thread; BeginInvoke only queues _SkinDelegate on the toolbar's
        /// dispatcher and returns at once, so this catch sees only failures to queue.
        /// </summary>
        private static void GetSkinThread()
        {
            try
            {

                SkinDelegate s = new SkinDelegate(_SkinDelegate);
                NewTag._ietool.IEToolColorfu.Dispatcher.BeginInvoke(s);
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ex.Message.ToString(), ex.TargetSite.ToString(), "IeSkin_MouseLeftButtonDown");
            }
        }
        /// <summary>
        /// Runs on the UI thread. It fetches the skin list, clears Skin_WP and adds one clickable
        /// 150x60 card per entry; an exception part way stops the loop and leaves the cards added
        /// so far.
        /// </summary>
        private static void _SkinDelegate()
        {
            try
            {
                SyvoniaWSDL UserWSDL = new SyvoniaWSDL();
                // Mode "0" with an empty id returns the list, where each entry is a
                // comma-separated string: field 0 is the skin id and field 1 the thumbnail file
                // name. Mode "1" with an id returns the detail array used in the click handler.
                object[] Skins = UserWSDL.HaoIebg("","0");
                // Cleared before rebuilding so that reopening the panel does not duplicate cards.
                NewTag._ietool.Skin_WP.Children.Clear();
                foreach (object skin in Skins)
                {
                    Border SkinBor = new Border();
                    // The card's Uid holds the skin id and is compared with SkinLeft.Uid, which
                    // records the id of the skin now in use.
                    SkinBor.Uid = (skin as string).Split(',')[0];
                    SkinBor.RenderTransformOrigin = new Point(0.5, 0.5);
                    // Each card has its own ScaleTransform, captured by the hover handlers; the
                    // centre origin makes the card grow from its middle.
                    ScaleTransform scaleTransform = new ScaleTransform(1, 1);
                    SkinBor.RenderTransform = scaleTransform;
                    SkinBor.MouseEnter += delegate
                    {
                        // Raising the z-index while hovered draws the enlarged card over its
                        // neighbours; leaving puts it back at 1.
                        Panel.SetZIndex(SkinBor, 2);
                        Effects.Amplify01_12(scaleTransform);
                    };
                    SkinBor.MouseLeave += delegate
                    {
                        Panel.SetZIndex(SkinBor, 1);
                        Effects.Lessen12_01(scaleTransform);
                    };
                    // The click handler captures the service object, the list entry and the card.
                    // It loads the skin's images, from the service or from the local database,
                    // shows them, recolours the toolbar and tabs, and marks this card as in use.
                    SkinBor.MouseLeftButtonDown += delegate
                    {
                        try
                        {
                            byte[] SbackgroundLeft, SbackgroundCentre, SbackgroundRight, Sbackgroundbackbt, Sbackgroundforwardbt, Sbackgroundhomebt, Sbackgroundfavoritebt;
                            // The detail array is requested on every click, before the branch, so
                            // it is available even when the images come from the local database.
                            object[] SkinP = UserWSDL.HaoIebg(SkinBor.Uid, "1");
                            // When GetInspectBool returns true for the SID query, the skin is
                            // treated as not stored locally: it is downloaded and saved. Otherwise
                            // the stored row is used.
                            if (PublicMethod.dbc.GetInspectBool(SkinQuery(skin as string)))
                            {
                                // The detail array is read as: 0 id, 1 thumbnail, 2 right, 3
                                // centre, 4 left, 5 to 8 back, forward, home and favourite
                                // buttons, 9 theme colour, 10 text colour. Right and left are
                                // reversed against the variable order, so keep these pairings when
                                // editing.
                                string SkinID = SkinP[0] as string;
                                byte[] SbackgroundThumbnail = DownloadSkin(SkinP[1] as string);
                                SbackgroundLeft = DownloadSkin(SkinP[4] as string);
                                SbackgroundCentre = DownloadSkin(SkinP[3] as string);
                                SbackgroundRight = DownloadSkin(SkinP[2] as string);
                                Sbackgroundbackbt = DownloadSkin(SkinP[5] as string);
                                Sbackgroundforwardbt = DownloadSkin(SkinP[6] as string);
                                Sbackgroundhomebt = DownloadSkin(SkinP[7] as string);
                                Sbackgroundfavoritebt = DownloadSkin(SkinP[8] as string);
                                // A failed download (null) is neither stored nor applied; the next
                                // click tries again.
                                if (SbackgroundThumbnail == null || SbackgroundLeft == null || SbackgroundCentre == null || SbackgroundRight == null || Sbackgroundbackbt == null || Sbackgroundforwardbt == null || Sbackgroundhomebt == null || Sbackgroundfavoritebt == null)
                                    return;
                                // The colours go into the configuration only after all eight
                                // downloads succeed, so a failed click leaves the current skin's
                                // colours in place.
                                SyvoNiaConfiguration._SbackgroundThemeColour = SkinP[9] as string;
                                SyvoNiaConfiguration._STextColour = SkinP[10] as string;
                                // SetSkin receives right, centre, left in that order, matching the
                                // column layout read back in the else branch.
                                PublicMethod.dbc.SetSkin(SkinID, SbackgroundThumbnail, SbackgroundRight, SbackgroundCentre, SbackgroundLeft, Sbackgroundbackbt, Sbackgroundforwardbt, Sbackgroundhomebt, Sbackgroundfavoritebt, (SkinP[9] as string), (SkinP[10] as string));
                            }
                            else
                            {
                                // Reads the first row of the stored skin; if there is no row,
                                // Rows[0] throws and the click is logged without any change.
                                DataTable Stable = PublicMethod.dbc.GetSkinTable((skin as string).Split(',')[0]);
                                DataRow dr = Stable.Rows[0];
                                SbackgroundLeft = dr["SbackgroundLeft"] as byte[];
                                SbackgroundCentre = dr["SbackgroundCentre"] as byte[];
                                SbackgroundRight = dr["SbackgroundRight"] as byte[];
                                Sbackgroundbackbt = dr["SbackgroundWebBack"] as byte[];
                                Sbackgroundforwardbt = dr["SbackgroundWebGoForward"] as byte[];
                                Sbackgroundhomebt = dr["SbackgroundWebPrincipalSheet"] as byte[];
                                Sbackgroundfavoritebt = dr["SbackgroundWebFavorite"] as byte[];
                                SyvoNiaConfiguration._SbackgroundThemeColour = dr["SbackgroundThemeColour"] as string;
                                SyvoNiaConfiguration._STextColour = dr["STextColour"] as string;
                            }

                            // Each image is decoded from its byte array through a MemoryStream and
                            // assigned to its slot: left, centre (SkinChina), right, then the four
                            // navigation buttons.
                            BitmapImage SbackgroundLeftImage = new BitmapImage();
                            SbackgroundLeftImage.BeginInit();
                            SbackgroundLeftImage.StreamSource = new MemoryStream(SbackgroundLeft);
                            SbackgroundLeftImage.EndInit();
                            NewTag._ietool.SkinLeft.Source = SbackgroundLeftImage;

                            BitmapImage SbackgroundCentreImage = new BitmapImage();
                            SbackgroundCentreImage.BeginInit();
                            SbackgroundCentreImage.StreamSource = new MemoryStream(SbackgroundCentre);
                            SbackgroundCentreImage.EndInit();
                            NewTag._ietool.SkinChina.Source = SbackgroundCentreImage;

                            BitmapImage SbackgroundRightImage = new BitmapImage();
                            SbackgroundRightImage.BeginInit();
                            SbackgroundRightImage.StreamSource = new MemoryStream(SbackgroundRight);
                            SbackgroundRightImage.EndInit();
                            NewTag._ietool.SkinRight.Source = SbackgroundRightImage;


                            BitmapImage SbackgroundWebBack = new BitmapImage();
                            SbackgroundWebBack.BeginInit();
                            SbackgroundWebBack.StreamSource = new MemoryStream(Sbackgroundbackbt);
                            SbackgroundWebBack.EndInit();
                            NewTag._ietool.IEToolColorfu.WebBack.Source = SbackgroundWebBack;

                            BitmapImage SbackgroundWebGoForward = new BitmapImage();
                            SbackgroundWebGoForward.BeginInit();
                            SbackgroundWebGoForward.StreamSource = new MemoryStream(Sbackgroundforwardbt);
                            SbackgroundWebGoForward.EndInit();
                            NewTag._ietool.IEToolColorfu.WebGoForward.Source = SbackgroundWebGoForward;

                            BitmapImage SbackgroundWebPrincipalSheet = new BitmapImage();
                            SbackgroundWebPrincipalSheet.BeginInit();
                            SbackgroundWebPrincipalSheet.StreamSource = new MemoryStream(Sbackgroundhomebt);
                            SbackgroundWebPrincipalSheet.EndInit();
                            NewTag._ietool.IEToolColorfu.WebPrincipalSheet.Source = SbackgroundWebPrincipalSheet;

                            BitmapImage SbackgroundWebFavorite = new BitmapImage();
                            SbackgroundWebFavorite.BeginInit();
                            SbackgroundWebFavorite.StreamSource = new MemoryStream(Sbackgroundfavoritebt);
                            SbackgroundWebFavorite.EndInit();
                            NewTag._ietool.IEToolColorfu.WebFavorite.Source = SbackgroundWebFavorite;


                            // The border brush is built from SkinP[9], the service's value, in
                            // both branches, while the URL text colour comes from the
                            // configuration just set.
                            SolidColorBrush ThemeBrush = new SolidColorBrush(PublicMethod.ToColor(SkinP[9] as string));
                            NewTag._ietool.IEToolColorfu.WebUrl.BorderBrush = ThemeBrush;
                            NewTag._ietool.IEToolColorfu.TagAdd.BorderBrush = ThemeBrush;
                            NewTag._ietool.IEToolColorfu.IeToolControlBor.BorderBrush = ThemeBrush;
                            NewTag._ietool.IEToolColorfu.URLText.Foreground = new SolidColorBrush(PublicMethod.ToColor(SyvoNiaConfiguration._STextColour));
                            // The existing brushes of every tab are changed in place rather than
                            // replaced. Each must be an unfrozen SolidColorBrush; otherwise the
                            // cast gives null or the set throws, and the remaining steps are
                            // skipped and logged.
                            foreach (Mtag T in NewTag.MTAGMAP.Values)
                            {
                                SolidColorBrush TagBorderBrush = (T.Border.BorderBrush) as SolidColorBrush;
                                TagBorderBrush.Color = PublicMethod.ToColor(SyvoNiaConfiguration._SbackgroundThemeColour);
                                SolidColorBrush TagBackground = (T.Border.Background) as SolidColorBrush;
                                TagBackground.Color = PublicMethod.ToColor(SyvoNiaConfiguration._SbackgroundThemeColour);

                                SolidColorBrush TitleForeground = (T.TextBlockTitle.Foreground) as SolidColorBrush;
                                TitleForeground.Color = PublicMethod.ToColor(SyvoNiaConfiguration._STextColour);
                            }

                            // The card of the skin in use until now goes back to "downloaded".
                            foreach (Border UsedBor in NewTag._ietool.Skin_WP.Children)
                            {
                                // SkinLeft.Uid still holds the previous skin id here, so this loop
                                // must run before it is overwritten below.
                                if (UsedBor.Uid == NewTag._ietool.SkinLeft.Uid)
                                {
                                    (UsedBor.BorderBrush as SolidColorBrush).Color = PublicMethod.ToColor("#FF153E09");
                                    UsedBor.ToolTip = "已下载此皮肤";
                                }
                            }
                            // The clicked card is then marked as the one in use.
                            SolidColorBrush BorderBrushSkinBor = (SkinBor.BorderBrush) as SolidColorBrush;
                            BorderBrushSkinBor.Color = PublicMethod.ToColor("#FF2ECB00");
                            SkinBor.ToolTip = "正在使用此皮肤";
                            // SkinLeft.Uid records the current skin id; the card builder compares
                            // each card's id with it to choose the in-use marking.
                            NewTag._ietool.SkinLeft.Uid = (skin as string).Split(',')[0];
                            // The chosen skin id is stored so that it persists.
                            PublicMethod.dbc.SetSyvoNiaSkin((skin as string).Split(',')[0]);

                        }
                        catch (Exception ex)
                        {
                            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), " SkinBor.MouseLeftButtonDown += delegate");
                        }
                    };
                    SkinBor.HorizontalAlignment = HorizontalAlignment.Left;
                    SkinBor.VerticalAlignment = VerticalAlignment.Top;

                    // Fixed card size with 10 pixel top and left margins; the panel's layout
                    // places the cards.
                    SkinBor.Width = 150;
                    SkinBor.Height = 60;
                    SkinBor.Margin = new Thickness(10, 10, 0, 0);
                    SkinBor.BorderThickness = new Thickness(3);
                    SkinBor.CornerRadius = new CornerRadius(3);
                    // A new brush per card, so the click handler can recolour one card without
                    // affecting the others.
                    SolidColorBrush BorderBrush = new SolidColorBrush();
                    BorderBrush.Opacity = 1;
                    DropShadowEffect dse = new DropShadowEffect();
                    dse.ShadowDepth = 5;
                    dse.BlurRadius = 10;
                    SkinBor.Effect = dse;
                    ImageBrush Background = new ImageBrush();

                    // Skins not stored locally show a thumbnail loaded from the skin server by
                    // address; stored skins use the thumbnail bytes from the database.
                    if (PublicMethod.dbc.GetInspectBool(SkinQuery(skin as string)))
                    {
                        Background.ImageSource =
                            new BitmapImage(new Uri("http://skins.example:8081/theme/Public/bg/" + (skin as string).Split(',')[1], UriKind.Absolute));
                         
                        // A card not stored locally is marked "not downloaded" unless its id is
                        // the current skin's.
                        if (NewTag._ietool.SkinLeft.Uid != (skin as string).Split(',')[0])
                        {
                            BorderBrush.Color = PublicMethod.ToColor("#FFFFFFFF");
                            SkinBor.ToolTip = "此皮肤未下载";
                        }
                        else
                        {
                            BorderBrush.Color = PublicMethod.ToColor("#FF2ECB00");
                            SkinBor.ToolTip = "正在使用此皮肤";
                        }
                    }
                    else
                    {

                        // Needs a stored thumbnail row; if none exists, Rows[0] throws, ending the
                        // whole list build at this card.
                        DataTable Stable = PublicMethod.dbc.GetSkinSbackgroundThumbnail((skin as string).Split(',')[0]);

                        BitmapImage SbackgroundThumbnail = new BitmapImage();
                        SbackgroundThumbnail.BeginInit();
                        SbackgroundThumbnail.StreamSource = new MemoryStream(Stable.Rows[0]["SbackgroundThumbnail"] as byte[]);
                        SbackgroundThumbnail.EndInit();
                        Background.ImageSource = SbackgroundThumbnail;

                        // Stored skins are marked either "downloaded" or "in use", depending on
                        // whether their id matches SkinLeft.Uid.
                        if (NewTag._ietool.SkinLeft.Uid != (skin as string).Split(',')[0])
                        {
                            BorderBrush.Color = PublicMethod.ToColor("#FF153E09");
                            SkinBor.ToolTip = "已下载此皮肤";
                        }
                        else
                        {
                            BorderBrush.Color = PublicMethod.ToColor("#FF2ECB00");
                            SkinBor.ToolTip = "正在使用此皮肤";
                        }
                    }

                    SkinBor.BorderBrush = BorderBrush;
                    SkinBor.Background = Background;


                    // Cards are added in the order the service returned them.
                    NewTag._ietool.Skin_WP.Children.Add(SkinBor);

                }
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "_SkinDelegate");
            }
        }

        /// <summary>
        /// 皮肤是否存在的查询语句(SID只取数字)
        /// </summary>
        /// <param name="skin">皮肤信息</param>
        /// <returns>SQL</returns>
        private static string SkinQuery(string skin)
        {
            long sid;
            long.TryParse(skin.Split(',')[0], out sid);
            return string.Format("SELECT   SID FROM      Skin WHERE   (SID = {0})", sid);
        }

        /// <summary>
        /// 下载图片
        /// </summary>
        /// <param name="SkinUrl">图片</param>
        /// <returns>流</returns>
        private static byte[] DownloadSkin(string SkinUrl)
        {
            try
            {
                // The relative file name from the service is appended to the fixed skin image base
                // address.
                SkinUrl = "http://skins.example:8081/theme/Public/bg/" + SkinUrl;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(SkinUrl);
                // The first request is used only to read ContentLength and is closed; a second
                // request fetches the body into an array of that size.
                WebResponse webResponse = request.GetResponse();
                int byteLength = (int)webResponse.ContentLength;
                  webResponse.Close(); 
                byte[] imageBytes = new byte[byteLength];




                   HttpWebRequest  request2 = (HttpWebRequest)WebRequest.Create(SkinUrl);
                    using (Stream stream = request2.GetResponse().GetResponseStream())
                    {
   
                int startIndex = 0;
                // Reads at most 1024 bytes per call until the expected length is filled. For 2500
                // bytes that is 1024, 1024, then 452. If Read returns 0 first, the loop stops and
                // the unfilled tail of the array stays zero.
                while(byteLength > 0)
                {
                    int downloadedByteCount = stream.Read(imageBytes , startIndex, byteLength<1024?byteLength:1024);
                    //以1024字节为单位读取，每一次读取作为一个新数组，然后保存到imageBytes
                    if(downloadedByteCount == 0){
                        break;
                    }
                    startIndex += downloadedByteCount;
                    byteLength -= downloadedByteCount;
                }
                stream.Close();
                    }

                return imageBytes;
                }
            catch (Exception ex)
            { 
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "DownloadSkin");
                // Null tells the skin click handler that a download failed, and that handler then
                // applies nothing.
                return null;
            }
        }
        #endregion

        #region //历史记录打开
        /// <summary>
        /// 历史记录
        /// </summary>
        private void History_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Opening hides the setup, option and skin panels, loads history page 1 into HTD,
                // hands it to the dispatcher through a worker thread and shows the list; a second
                // click hides it.
                if (NewTag._ietool.HistoryBorder.Visibility == Visibility.Hidden)
                {
                    NewTag.OpenRenderTransform(null, NewTag._ietool.IeSetUp);
                    NewTag.OpenRenderTransform(null, NewTag._ietool.IeOption);
                    NewTag.OpenRenderTransform(null, NewTag._ietool.IeSkin);

                    HTD = Ldb.Get_HistoryList(1);
                    Thread HS = new Thread(new ThreadStart(HistorySet_Thread));
                    HS.IsBackground = true;
                    HS.Start();

                    NewTag.OpenRenderTransform(NewTag._ietool.HistoryBorder, null);
                }
                else
                {

                    NewTag.OpenRenderTransform(null, NewTag._ietool.HistoryBorder);
                }
            }
        }

        /// <summary>
        /// 异步
        /// </summary>
        public void HistorySet_Thread()
        {
            // Queues HistorySet_delegate on History's dispatcher with the current HTD; the worker
            // ends as soon as the call is queued.
            History_delegate HD = new History_delegate(HistorySet_delegate);
            History.Dispatcher.BeginInvoke(HD, HTD);

        }
        /// <summary>
        /// 委托
        /// </summary>
        /// <param name="HTD"></param>
        public void HistorySet_delegate(DataTable HTD)
        {
            try
            {
                NewTag._ietool.HistoryBorder.Height = 20;
                NewTag._ietool.HistoryListBox.Items.Clear();
                foreach (DataRow row in HTD.Rows)
                {
                    NewTag._ietool.HistoryBorder.Height = NewTag._ietool.HistoryBorder.Height + 20;
                    StackPanel stackPanel = new StackPanel();
                    stackPanel.Height = 20;
                    stackPanel.Orientation = Orientation.Horizontal;
                    stackPanel.Background = new SolidColorBrush(PublicMethod.ToColor("#00BDBDBD"));
                    // Row clicks are handled by _ietool.StackPanel_MouseDown.
                    stackPanel.MouseDown += NewTag._ietool.StackPanel_MouseDown;

                    // Each row has three children in a fixed order: an empty 20x20 Border, the
                    // title, then the URL. URLText_KeyUp reads child index 2 as the URL, so keep
                    // this order.
                    Border border = new Border();
                    border.Height = 20;
                    border.Margin = new Thickness(2, 2, 0, 2);
                    border.Width = 20;
                    stackPanel.Children.Add(border);

                    TextBlock textBlockTitle = new TextBlock();
                    textBlockTitle.Text = row["WRTitle"].ToString();
                    textBlockTitle.FontFamily = new FontFamily("宋体");
                    textBlockTitle.TextTrimming = TextTrimming.CharacterEllipsis;
                    textBlockTitle.Margin = new Thickness(2, 2, 0, 2);
                    textBlockTitle.Height = 20;
                    textBlockTitle.Width = 200;
                    textBlockTitle.FontSize = 13;
                    stackPanel.Children.Add(textBlockTitle);

                    TextBlock textBlockUrl = new TextBlock();
                    textBlockUrl.Height = 20;
                    textBlockUrl.Margin = new Thickness(10, 2, 0, 2);
                    textBlockUrl.HorizontalAlignment = HorizontalAlignment.Left;
                    textBlockUrl.FontSize = 13;
                    // The URL column takes the panel's width minus its left margin and 250 pixels;
                    // for ActualWidth 800 and a left margin of 100 that is 450.
                    textBlockUrl.Width = NewTag._ietool.HistoryBorder.ActualWidth - NewTag._ietool.HistoryBorder.Margin.Left - 250;
                    textBlockUrl.TextTrimming = TextTrimming.CharacterEllipsis;
                    textBlockUrl.Foreground = new SolidColorBrush(PublicMethod.ToColor("FF636363"));
                    textBlockUrl.Text = row["WRUrl"].ToString();
                    textBlockUrl.FontFamily = new FontFamily("宋体"); ;
                    stackPanel.Children.Add(textBlockUrl);

                    NewTag._ietool.HistoryListBox.Items.Add(stackPanel);
                }
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ex.Message.ToString(), ex.TargetSite.ToString(), "HistorySet_delegate");
            }
        }
        #endregion

        #region //图标[-更大-]
        /// <summary>
        /// ///图标[-更大-]
        /// </summary>
        private void Amplify01_12_MouseEnter(object sender, MouseEventArgs e)
        {
            // Pairs with Lessen12_01_MouseLeave; both expect an Image sender.
            Image image = sender as Image;
            Effects.Amplify01_12(image.RenderTransform);
        }
        #endregion

        #region //图标[-变小-]
        /// <summary>
        /// 图标[-变小-]
        /// </summary>
        private void Lessen12_01_MouseLeave(object sender, MouseEventArgs e)
        {
            Image image = sender as Image;
            Effects.Lessen12_01(image.RenderTransform);
        }
        #endregion

        #region //边[-更大-]
        /// <summary>
        /// 边[-更大-]
        /// </summary>
        private void BorAmplify01_11_MouseEnter(object sender, MouseEventArgs e)
        {
            Border border = sender as Border;
            // The border handlers use the 01_11 effects, with a smaller scale than the 01_12 ones
            // used for icons.
            Effects.Amplify01_11(border.RenderTransform);
        }
        #endregion

        #region //边[-变小-]
        /// <summary>
        /// 边[-变小-]
        /// </summary>
        private void BorLessen11_01_MouseLeave(object sender, MouseEventArgs e)
        {
            Border border = sender as Border;
            Effects.Lessen11_01(border.RenderTransform);
        }
        #endregion

        #region //工具条打开关闭
        /// <summary>
        /// 工具条打开关闭
        /// </summary>
        private void IeToolControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Shows or hides the toolbar through PublicMethod.ToolControl.
            if (e.LeftButton == MouseButtonState.Pressed) PublicMethod.ToolControl();
        }
        #endregion

        #region //最大化
        /// <summary>
        /// 最大化
        /// </summary>
        private void TextBlock_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                PublicMethod.MaxWindow();
            }
        }
        #endregion

        #region //最小化
        /// <summary>
        /// 最小化
        /// </summary>
        private void MixWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Minimises the main window, not this control's host.
            if (e.LeftButton == MouseButtonState.Pressed) NewTag._syvonia.WindowState = WindowState.Minimized;
        }
        #endregion

        #region //Url 颜色
        /// <summary>
        /// Url 鼠标进来
        /// </summary>
        private void Url_MouseEnter(object sender, MouseEventArgs e)
        {
            Border border = sender as Border;
            Effects.Amplify01_12(border.RenderTransform);
        }
        /// <summary>
        /// Url 鼠标离去
        /// </summary>
        private void Url_MouseLeave(object sender, MouseEventArgs e)
        {
            Border border = sender as Border;
            Effects.Lessen12_01(border.RenderTransform);
        }       
        #endregion

        #region //地址栏  预览鼠标 全选
        /// <summary>
        /// 预览鼠标 全选
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking anywhere in the address box selects its whole text, so typing replaces the
            // current URL.
            TextBox tb = e.Source as TextBox;
            tb.SelectAll();
        }
        #endregion

        #region //搜索引擎 [颜色][进入][离开][按下]
        /// <summary>
        /// 鼠标 进入
        /// </summary>
        private void SearchEngine_MouseEnter(object sender, MouseEventArgs e)
        {
            Border border = sender as Border;
            Effects.Amplify01_12(border.RenderTransform);
        }
        /// <summary>
        /// 鼠标 离去
        /// </summary>
        private void SearchEngine_MouseLeave(object sender, MouseEventArgs e)
        {
            Border border = sender as Border;
            Effects.Lessen12_01(border.RenderTransform);
        }
        /// <summary>
        /// 鼠标 按下
        /// </summary>
        private void SearchEngine_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion

        #region //打开(关闭) 收藏夹
        /// <summary>
        /// 打开(关闭) 收藏夹
        /// </summary>
        private void Image_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    if (NewTag._ietool.FavoritesBor.Visibility == Visibility.Hidden)
                    {
                        // Favourite folders are loaded each time the panel opens.
                        NewTag.OpenRenderTransform(NewTag._ietool.FavoritesBor, null);
                        PublicMethod.GetFolders();
                    }
                    else NewTag.OpenRenderTransform(null, NewTag._ietool.FavoritesBor);
                }
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "Image_MouseLeftButtonDown_1");
            }
        }
        public void ShowOrganizeFavorites()
        {
            try
            {
                // Opens the shell's Organize Favorites dialog through the ShellUIHelper COM
                // object; any error there is rethrown as a plain Exception without the original
                // message.
                ShellUIHelperClass pShellUIHelper = new ShellUIHelperClass();

                object vOptions = null;
                pShellUIHelper.ShowBrowserUI("OrganizeFavorites", ref vOptions);
            }
            catch
            {
                throw new Exception(); 
            }
        }
        #endregion

        #region //搜索提示
        /// <summary>
        /// 搜索提示改变
        /// </summary>
        private void URLText_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Typing opens the suggestion list if it is hidden, then refills it synchronously
                // on the UI thread with the entries that GetUrlRetrieval matches against the
                // current text.
                if (NewTag._ietool.HistoryBorder.Visibility == Visibility.Hidden)
                {
                    NewTag.OpenRenderTransform(NewTag._ietool.HistoryBorder, null);
                    
                }
                DataTable dt = Ldb.GetUrlRetrieval(URLText.Text);
                HistorySet_delegate(dt);
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ex.Message.ToString(), ex.TargetSite.ToString(), "URLText_TextChanged");
            }
        }
        /// <summary>
        /// 得到焦点
        /// </summary>
        private void URLText_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tx = sender as TextBox;
            // The suggestion handler is attached only while the box has keyboard focus, so text
            // set while the box lacks focus does not open suggestions.
            tx.TextChanged += URLText_TextChanged;
        }
        /// <summary>
        /// 失去焦点
        /// </summary>
        private void URLText_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tx = sender as TextBox;
            tx.TextChanged -= URLText_TextChanged   ;
        }
        #endregion

        #region //网址框 Url颜色
        /// <summary>
        /// 网址框 进来
        /// </summary>
        private void WebUrl_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering the address frame raises UrlOpacity to 0.8; leaving sets it back to 0.
            UrlOpacity.Opacity = 0.8;
        }
        /// <summary>
        /// 网址框 出来
        /// </summary>
        private void WebUrl_MouseLeave(object sender, MouseEventArgs e)
        {
            UrlOpacity.Opacity = 0;
        }
        #endregion

        #region //键盘上下键
        /// <summary>
        /// 键盘上下键
        /// </summary>
        private void URLText_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // An empty list has no row to step to.
                if (NewTag._ietool.HistoryBorder.Visibility == Visibility.Visible && NewTag._ietool.HistoryListBox.Items.Count > 0)
                {
                    // Suggestions are detached while a row's URL is copied into the box, so that
                    // copying does not rerun the search and rebuild the list being walked; they
                    // are attached again after the switch.
                    TextChangedEventHandler textChanged = new TextChangedEventHandler(URLText_TextChanged);
                    NewTag._ietool.IEToolColorfu.URLText.TextChanged -= textChanged;
                    switch (e.Key)
                    {
                        case Key.Down:
                            // Down wraps around: with 3 items, index 2 goes to 0, and no selection
                            // (-1) goes to 0. Up goes from 0 or -1 to the last index.
                            if ((NewTag._ietool.HistoryListBox.SelectedIndex + 1) <= NewTag._ietool.HistoryListBox.Items.Count - 1)
                                NewTag._ietool.HistoryListBox.SelectedIndex = NewTag._ietool.HistoryListBox.SelectedIndex + 1;
                            else
                                NewTag._ietool.HistoryListBox.SelectedIndex = 0;
                            NewTag._ietool.HistoryListBox.ScrollIntoView(NewTag._ietool.HistoryListBox.SelectedItems[0]);
                            StackPanel SPDown = NewTag._ietool.HistoryListBox.SelectedItems[0] as StackPanel;
                            if (SPDown != null)
                            {
                                // Child 2 is the URL TextBlock added by HistorySet_delegate.
                                var urlTextDown = VisualTreeHelper.GetChild(SPDown, 2) as TextBlock;
                                NewTag._ietool.IEToolColorfu.URLText.Text = urlTextDown.Text;

                            }

                            break;
                        case Key.Up:
                            if (NewTag._ietool.HistoryListBox.SelectedIndex > 0)
                                NewTag._ietool.HistoryListBox.SelectedIndex = NewTag._ietool.HistoryListBox.SelectedIndex - 1;
                            else NewTag._ietool.HistoryListBox.SelectedIndex = NewTag._ietool.HistoryListBox.Items.Count - 1;
                            NewTag._ietool.HistoryListBox.ScrollIntoView(NewTag._ietool.HistoryListBox.SelectedItems);
                            NewTag._ietool.HistoryListBox.ScrollIntoView(NewTag._ietool.HistoryListBox.SelectedItems[0]);
                            StackPanel SPUp = NewTag._ietool.HistoryListBox.SelectedItems[0] as StackPanel;
                            if (SPUp != null)
                            {
                                var urlTextUp = VisualTreeHelper.GetChild(SPUp, 2) as TextBlock;
                                NewTag._ietool.IEToolColorfu.URLText.Text = urlTextUp.Text;

                            }
                            break;
                    }
                    NewTag._ietool.IEToolColorfu.URLText.TextChanged += textChanged;
                }

            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ex.Message.ToString(), ex.TargetSite.ToString(), "URLText_KeyUp");
            }
        }
        #endregion

        #region //标签
        /// <summary>
        /// 标签
        /// </summary>
        private void TagAdd_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Opens a new tab with no URL, in the main window and tool window held by NewTag.
                NewTag.NewTagThread(null, NewTag._syvonia, NewTag._ietool);
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), ex.Message.ToString(), ex.TargetSite.ToString(), "TagAdd_MouseDown");
            }
        }
        #endregion

        #region //解决空格后添加标签被挡住
        /// <summary>
        /// 解决空格后添加标签被挡住
        /// </summary>
        private void WP_TAGADD_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Detects a double click. Each click counts up and starts its own 400 ms timer. An
                // even count opens a tab and disables this click's timer. For example, a first
                // click at 0 ms sets the count to 1; a second at 200 ms makes it 2, opens a tab,
                // and the first timer resets the count to 0 at 400 ms.
                MouseDownClick2++;
                System.Timers.Timer t = new System.Timers.Timer(400);
                t.Interval = 400;
                // Elapsed runs on a thread-pool thread, not the dispatcher, so the reset is posted
                // to the dispatcher, where the clicks are counted. Each click makes its own timer,
                // and any of them still enabled will reset the count.
                t.Elapsed += delegate(object s, ElapsedEventArgs ee)
                {
                    t.Enabled = false;
                    Dispatcher.BeginInvoke(new Action(() => MouseDownClick2 = 0));
                };
                t.Enabled = true;
                if (MouseDownClick2 % 2 == 0)
                {
                    t.Enabled = false;
                    NewTag.NewTagThread(null, NewTag._syvonia, NewTag._ietool);
                }

            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "WP_TAGADD_MouseLeftButtonDown");
            }
        }

        /// <summary>
        /// 解决空格后添加标签被挡住
        /// </summary>
        public void tagSet_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // WP_TAGADD fills the width the tags leave free in the scroll viewer, so a double
            // click there opens a tab. With a viewer of 900 and tags of 700 it is 200 wide; when
            // the tags fill the viewer or overflow it, it is 0.
            if (tagSV.ActualWidth - tagSet.ActualWidth <= 0)
                WP_TAGADD.Width = 0;
            else
                WP_TAGADD.Width = tagSV.ActualWidth - tagSet.ActualWidth;

        }
        #endregion

        #endregion
    }
}
