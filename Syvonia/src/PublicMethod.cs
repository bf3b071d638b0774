using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Excavate;
using Interview;

/// <summary>
/// 公共方法
/// </summary>
public static class PublicMethod
{
    #region 公共对象
    /// <summary>
    /// 本机信息
    /// </summary>
    public static Computer com = new Computer();
    /// <summary>
    /// 统计
    /// </summary>
    public static UserAdd u = new UserAdd();
    /// <summary>
    /// 数据
    /// </summary>
    public static LoadingDBData dbc = new LoadingDBData();
    /// <summary>
    /// 程序目录（带结尾分隔符）
    /// </summary>
    public static string _AppStrUrl = AppDomain.CurrentDomain.BaseDirectory;
    #endregion

    #region 转换
    /// <summary>
    /// "#AARRGGBB"（# 可省）转颜色
    /// </summary>
    public static Color ToColor(string colour)
    {
        // Text without a leading # is read as hex. A colour name such as Red would become #Red and
        // be rejected with an exception.
        return (Color)ColorConverter.ConvertFromString(colour.StartsWith("#") ? colour : "#" + colour);
    }

    /// <summary>
    /// Base64 编码
    /// </summary>
    public static string EncodeBase64(string text)
    {
        // UTF-8 is used here, unlike the system default encoding in the install report's region
        // field.
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }
    #endregion

    #region 地址
    /// <summary>
    /// 供 WebBrowser.Navigate 的地址：没有协议又不是本地文件时加 http://
    /// </summary>
    public static string UrlStr(string url)
    {
        Uri uri;
        if (url.Contains("://") || url.StartsWith("about:") || url.StartsWith("javascript:") || (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile))
            return url;
        return "http://" + url;
    }

    /// <summary>
    /// 地址栏文本转地址，SyvoNiaHome 为欢迎页
    /// </summary>
    public static Uri checkUrl(string url)
    {
        // The match is exact and case-sensitive.
        if (url == "SyvoNiaHome")
            return new Uri(_AppStrUrl + @"Html\WelcomeYou.html");
        return new Uri(UrlStr(url));
    }
    #endregion

    #region 窗口
    /// <summary>
    /// 显示或隐藏工具条第一行（导航按钮和地址栏），并保存
    /// </summary>
    public static void ToolControl()
    {
        // WebUrl's current state decides for both, and WebButWP follows it.
        Visibility visibility = NewTag._ietool.IEToolColorfu.WebUrl.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        NewTag._ietool.IEToolColorfu.WebButWP.Visibility = visibility;
        NewTag._ietool.IEToolColorfu.WebUrl.Visibility = visibility;
        dbc.SetIeToolControl(visibility == Visibility.Visible);
    }

    /// <summary>
    /// 最大化/还原
    /// </summary>
    public static void MaxWindow()
    {
        NewTag._syvonia.WindowState = NewTag._syvonia.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
    }
    #endregion

    #region 收藏夹
    /// <summary>
    /// 列出收藏夹：文件夹在 FavoritesBorFile 里列出其中的链接，链接（.url）在当前标签打开
    /// </summary>
    public static void GetFolders()
    {
        string favorites = Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
        NewTag._ietool.FavoritesList.Items.Clear();
        if (!Directory.Exists(favorites))
            return;
        // Folders are listed before links. Only top-level folders appear, and within a folder only
        // its direct .url files.
        foreach (string folder in Directory.GetDirectories(favorites))
        {
            TextBlock item = FavoritesItem(Path.GetFileName(folder) + "  ›");
            // The folder's files are read on each click, so the list reflects its current
            // contents.
            item.MouseLeftButtonDown += delegate
            {
                NewTag._ietool.FavoritesFileList.Items.Clear();
                foreach (string link in Directory.GetFiles(folder, "*.url"))
                    NewTag._ietool.FavoritesFileList.Items.Add(FavoritesLink(link));
                // The panel opens only when hidden. Clicking another folder refreshes the list
                // without reopening it.
                if (NewTag._ietool.FavoritesBorFile.Visibility == Visibility.Hidden)
                    NewTag.OpenRenderTransform(NewTag._ietool.FavoritesBorFile, null);
            };
            NewTag._ietool.FavoritesList.Items.Add(item);
        }
        foreach (string link in Directory.GetFiles(favorites, "*.url"))
            NewTag._ietool.FavoritesList.Items.Add(FavoritesLink(link));
    }

    private static TextBlock FavoritesItem(string text)
    {
        TextBlock item = new TextBlock();
        item.Text = text;
        item.Height = 20;
        item.TextTrimming = TextTrimming.CharacterEllipsis;
        item.Cursor = Cursors.Hand;
        return item;
    }

    /// <summary>
    /// 收藏的链接，点击在当前标签打开并关闭收藏夹
    /// </summary>
    private static TextBlock FavoritesLink(string file)
    {
        TextBlock item = FavoritesItem(Path.GetFileNameWithoutExtension(file));
        // The first line starting "URL=" wins, case-insensitively; without one, url is null. Each
        // file is read while the list is built.
        string url = File.ReadAllLines(file).Where(l => l.StartsWith("URL=", StringComparison.OrdinalIgnoreCase)).Select(l => l.Substring(4)).FirstOrDefault();
        item.ToolTip = url;
        item.MouseLeftButtonDown += delegate
        {
            try
            {
                // Tabs in MTAGMAP are keyed by _TheCurrent as a string.
                NewTag.MTAGMAP[NewTag._TheCurrent.ToString()].WebBrowser.Url = checkUrl(url);
                NewTag.OpenRenderTransform(null, NewTag._ietool.FavoritesBorFile);
                NewTag.OpenRenderTransform(null, NewTag._ietool.FavoritesBor);
            }
            catch (Exception ex)
            {
                // The UID here has the same form as in the statistics reports.
                u.ErrorLog(com.GetCpuID() + com.GetMacAddress(), EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "FavoritesLink");
            }
        };
        return item;
    }
    #endregion
}
