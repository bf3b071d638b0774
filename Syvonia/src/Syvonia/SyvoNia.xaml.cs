using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace Syvonia
{
    /// <summary>
    /// SyvoNia 主窗口：两个 WindowsFormsHost 轮流承载当前标签的网页，IETool 盖在上面
    /// </summary>
    public partial class SyvoNia : Window
    {
        private IETool ietool;

        public SyvoNia()
        {
            InitializeComponent();
        }

        #region 启动
        /// <summary>
        /// 读取配置和皮肤，放好 IETool，发送统计，打开第一个标签
        /// </summary>
        private void SyvoNia_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataRow configuration = PublicMethod.dbc.GetSyvoNiaConfiguration().Rows[0];
                SyvoNiaConfiguration._SbackgroundThemeColour = configuration["SbackgroundThemeColour"].ToString();
                SyvoNiaConfiguration._STextColour = configuration["STextColour"].ToString();
                SyvoNiaConfiguration._DefaultHome = configuration["DefaultHome"].ToString();
                SyvoNiaConfiguration._NewUpdate = Convert.ToInt32(configuration["NewUpdate"]) == 1;
                SyvoNiaConfiguration._NewUpdateUrl = configuration["NewUpdateUrl"].ToString();
                SyvoNiaConfiguration._Version1 = Convert.ToInt32(configuration["Version1"]);
                SyvoNiaConfiguration._Version2 = Convert.ToInt32(configuration["Version2"]);
                SyvoNiaConfiguration._Version3 = Convert.ToInt32(configuration["Version3"]);
                SyvoNiaConfiguration._Version4 = Convert.ToInt32(configuration["Version4"]);
                SyvoNiaConfiguration._PacketType = Convert.ToInt32(configuration["PacketType"]) == 1;
                SyvoNiaConfiguration._WindowEffects = Convert.ToInt32(configuration["WindowEffects"]) == 1;
                SyvoNiaConfiguration._ButtonEffects = Convert.ToInt32(configuration["ButtonEffects"]) == 1;
                SyvoNiaConfiguration._NewTagMode = Convert.ToInt32(configuration["NewTagMode"]) == 1;
                SyvoNiaConfiguration._PageAccessMode = Convert.ToInt32(configuration["PageAccessMode"]) == 1;
                SyvoNiaConfiguration._MultipleTagClosed = Convert.ToInt32(configuration["MultipleTagClosed"]) == 1;

                Height = Convert.ToDouble(configuration["WindowHeight"]);
                Width = Convert.ToDouble(configuration["WindowWidth"]);
                Left = Convert.ToDouble(configuration["WindowLeft"]);
                Top = Convert.ToDouble(configuration["WindowTop"]);
                if (Convert.ToInt32(configuration["WindowStatus "]) == 1)
                    WindowState = WindowState.Maximized;

                ietool = new IETool();
                ietool.Owner = this;
                ietool.Show();
                SyvoNia_Follow(null, null);
                ietool.ShowSkin(configuration);
                if (Convert.ToInt32(configuration["IeToolIeToolControlState"]) == 0)
                {
                    ietool.IEToolColorfu.WebButWP.Visibility = Visibility.Collapsed;
                    ietool.IEToolColorfu.WebUrl.Visibility = Visibility.Collapsed;
                }

                PublicMethod.u.UserRegisterAdd();
                PublicMethod.u.UserDayRegister(RegisterTyep.Start);

                NewTag.NewTagThread(null, this, ietool);
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "SyvoNia_Loaded");
            }
        }
        #endregion

        #region 窗口
        /// <summary>
        /// IETool 跟随主窗口的位置、大小和状态
        /// </summary>
        private void SyvoNia_Follow(object sender, EventArgs e)
        {
            if (ietool == null)
                return;
            ietool.WindowState = WindowState == WindowState.Maximized ? WindowState.Maximized : WindowState.Normal;
            if (WindowState != WindowState.Normal)
                return;
            ietool.Left = Left;
            ietool.Top = Top;
            ietool.Width = ActualWidth;
            ietool.Height = ActualHeight;
        }

        /// <summary>
        /// 两个网页容器与画布同大，不在显示的一个停在画布右侧外
        /// </summary>
        private void WebCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _web_wfh.Width = _web_wfh1.Width = WebCanvas.ActualWidth;
            _web_wfh.Height = _web_wfh1.Height = WebCanvas.ActualHeight;
            if ((double)_web_wfh.ReadLocalValue(Canvas.LeftProperty) > 0)
                Canvas.SetLeft(_web_wfh, ActualWidth);
            if ((double)_web_wfh1.ReadLocalValue(Canvas.LeftProperty) > 0)
                Canvas.SetLeft(_web_wfh1, ActualWidth);
        }

        /// <summary>
        /// 关闭：保存窗口大小、位置、状态和设置，发送退出统计（随后结束进程）
        /// </summary>
        public void SyvoNia_Closed()
        {
            try
            {
                Rect bounds = WindowState == WindowState.Normal ? new Rect(Left, Top, ActualWidth, ActualHeight) : RestoreBounds;
                PublicMethod.dbc.SetWindowTopLeftMaxStatus(bounds.Height, bounds.Width, bounds.Top, bounds.Left, WindowState == WindowState.Maximized, SyvoNiaConfiguration._PacketType, SyvoNiaConfiguration._WindowEffects, SyvoNiaConfiguration._ButtonEffects, SyvoNiaConfiguration._NewTagMode, SyvoNiaConfiguration._PageAccessMode, SyvoNiaConfiguration._MultipleTagClosed);
            }
            catch (Exception ex)
            {
                PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "SyvoNia_Closed");
            }
            PublicMethod.u.UserDayRegister(RegisterTyep.Exit);
        }
        #endregion
    }
}
