using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Syvonia
{
    /// <summary>
    /// 盖在 SyvoNia 上的工具窗口：皮肤、工具条、进度条和各面板
    /// </summary>
    public partial class IETool : Window
    {
        public IETool()
        {
            InitializeComponent();
        }

        #region 皮肤
        /// <summary>
        /// 显示一行 Skin 数据（GetSyvoNiaConfiguration 的当前皮肤）
        /// </summary>
        public void ShowSkin(DataRow skin)
        {
            SkinLeft.Source = SkinImage(skin["SbackgroundLeft"] as byte[]);
            SkinChina.Source = SkinImage(skin["SbackgroundCentre"] as byte[]);
            SkinRight.Source = SkinImage(skin["SbackgroundRight"] as byte[]);
            IEToolColorfu.WebBack.Source = SkinImage(skin["SbackgroundWebBack"] as byte[]);
            IEToolColorfu.WebGoForward.Source = SkinImage(skin["SbackgroundWebGoForward"] as byte[]);
            IEToolColorfu.WebPrincipalSheet.Source = SkinImage(skin["SbackgroundWebPrincipalSheet"] as byte[]);
            IEToolColorfu.WebFavorite.Source = SkinImage(skin["SbackgroundWebFavorite"] as byte[]);
            SolidColorBrush themeBrush = new SolidColorBrush(PublicMethod.ToColor(SyvoNiaConfiguration._SbackgroundThemeColour));
            IEToolColorfu.WebUrl.BorderBrush = themeBrush;
            IEToolColorfu.TagAdd.BorderBrush = themeBrush;
            IEToolColorfu.IeToolControlBor.BorderBrush = themeBrush;
            IEToolColorfu.URLText.Foreground = new SolidColorBrush(PublicMethod.ToColor(SyvoNiaConfiguration._STextColour));
            // The skin panel marks the card whose id is here as the one in use.
            SkinLeft.Uid = skin["SID"].ToString();
        }

        private static BitmapImage SkinImage(byte[] bytes)
        {
            if (bytes == null)
                return null;
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = new MemoryStream(bytes);
            image.EndInit();
            return image;
        }
        #endregion

        #region 鼠标
        /// <summary>
        /// 拖动工具条的空白处移动浏览器
        /// </summary>
        private void ToolGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource == SkinLeft || e.OriginalSource == SkinChina || e.OriginalSource == SkinRight)
                Owner.DragMove();
        }

        /// <summary>
        /// 历史记录行：在当前标签打开（第 3 个子元素为地址），关闭列表
        /// </summary>
        public void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TextBlock url = VisualTreeHelper.GetChild(sender as StackPanel, 2) as TextBlock;
                NewTag.MTAGMAP[NewTag._TheCurrent.ToString()].WebBrowser.Url = PublicMethod.checkUrl(url.Text);
                NewTag.OpenRenderTransform(null, HistoryBorder);
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "StackPanel_MouseDown");
            }
        }

        /// <summary>
        /// 关闭升级说明，不再显示
        /// </summary>
        private void UpdateVersionBor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                NewTag.OpenRenderTransform(null, UpdateVersionBor);
                SyvoNiaConfiguration._NewUpdate = false;
                PublicMethod.dbc.SetNewUpdate();
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "UpdateVersionBor_MouseLeftButtonDown");
            }
        }
        #endregion
    }
}
