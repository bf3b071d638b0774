/*
 * Runs a download window whose rows each track one HTTP file download. A request is one string of
 * six '|'-separated fields (URL, name, extension, folder, size with a two-letter unit, type). It
 * comes either from the command line at load time or from another process through a WM_COPYDATA
 * message handled by WndProc. Each request builds a row through AddAttachmentDownload, which
 * returns a timestamp id that prefixes every control name in the row, and then starts a background
 * thread in FilesDownload. That thread writes the response into the local file and posts start,
 * progress, speed, completion and error updates to the UI thread through Dispatcher.BeginInvoke.
 * The Delegate_* handlers find the row's controls by id through FindName and return early once the
 * row has been deleted.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Diagnostics;
using System.Net;
using System.Timers;
using System.Windows.Interop;
namespace DrataVik
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        
        /// <summary>
        /// Hold the six fields of the most recent request; each new request overwrites them, so a
        /// running download gets its own values from the array passed to its thread, not from these
        /// fields.
        /// </summary>
        string _Extension, _Url, _Name, _Type,_Size,_Folder;
        /// <summary>
        /// Set to the id returned by AddAttachmentDownload for the latest request.
        /// </summary>
        string _ADID;//传过来的ID
        string _PathDeletd;
        /// <summary>
        /// Brush saved on mouse enter and put back on mouse leave; one field is shared by row
        /// panels and all hover buttons, so it relies on each leave following its own enter.
        /// </summary>
        SolidColorBrush color;
        public MainWindow()
        {
            InitializeComponent();
        }
        #region 鼠标进入悬停样式
        /// <summary>
        /// Saves the panel's current background before highlighting it, so Attachment_MouseLeave
        /// can restore the original brush.
        /// </summary>
        private void Attachment_MouseEnter(object sender, MouseEventArgs e)
        {
            WrapPanel wpnAttachment = sender as WrapPanel;
            this.color = wpnAttachment.Background as SolidColorBrush;
            wpnAttachment.Background = new SolidColorBrush(PublicFunction.ToColor("#FFF5F5F5"));
        }

        /// <summary>
        /// 鼠标退出样式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Attachment_MouseLeave(object sender, MouseEventArgs e)
        {
            WrapPanel wpnAttachment = sender as WrapPanel;
            wpnAttachment.Background = this.color;
        }
        
        #endregion
        #region 标题栏按钮样式
        #region 拖动窗口
        /// <summary>
        /// DragMove needs the left button to be down, which holds inside this handler.
        /// </summary>
        private void Title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        #endregion
        #region 鼠标进入最小化、关闭按钮
         /// <summary>
         /// Picks the hover color from the element's Name: the close and minimize buttons get their
         /// own colors, and every other Border falls to the default. Row buttons from
         /// AddAttachmentDownload carry id-prefixed names and so always take the default.
         /// </summary>
         private void Border_MouseEnter(object sender, MouseEventArgs e)
         {
             Border btn = sender as Border;
             this.color = btn.Background as SolidColorBrush;
             SolidColorBrush _scibr = new SolidColorBrush();
             switch (btn.Name)
             {
                 case "But_esc":
                     _scibr.Color = PublicFunction.ToColor("#FFFF0000");
                     break;
                 case "But_mi":
                     _scibr.Color = PublicFunction.ToColor("#FF787878");
                     break;
                 default:
                     _scibr.Color = PublicFunction.ToColor("#FFDEDEDE");
                     break;
             }
             btn.Background = _scibr;
         }
         /// <summary>
         /// Restores the brush that Border_MouseEnter stored in color.
         /// </summary>
         private void Border_MouseLeave(object sender, MouseEventArgs e)
         {
             Border btn = sender as Border;
             btn.Background = this.color;
         }
         #endregion
        #endregion 
        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
         private void DrataVik_Loaded(object sender, RoutedEventArgs e)
         {

             // Any exception from parsing the arguments or building the row is shown in a message
             // box and no download starts.
             try
             {
                 // The HWND exists by the time Loaded fires, so the hook can be added here; from
                 // then on WndProc receives WM_COPYDATA from other processes.
                 HwndSource hwndSource = PresentationSource.FromVisual(this) as HwndSource;
                 hwndSource.AddHook(new HwndSourceHook(WndProc));
                 // Element 0 is the program path, so a length of 2 or more means at least one real
                 // argument.
                 if (Environment.GetCommandLineArgs().Length >= 2)
                 {
                     Thread thread = new Thread(new ParameterizedThreadStart(FilesDownload));
                     string[] zfdPath;
                     // With several arguments the shell has split the request at spaces (for
                     // example in a folder such as C:\My Files). Joining them back with single
                     // spaces rebuilds the request before it is split on '|': "url|a|zip|C:\My"
                     // plus "Files|10MB|1" becomes "url|a|zip|C:\My Files|10MB|1".
                     if (Environment.GetCommandLineArgs().Length > 2)
                     {
                         string canshu1 = "";
                         for (int i = 1; i < Environment.GetCommandLineArgs().Length; i++)
                         {
                             canshu1 += (i > 1 ? " " : "") + Environment.GetCommandLineArgs()[i];
                         }
                         zfdPath = canshu1.Split('|');
                     }
                     else
                     {
                         zfdPath = Environment.GetCommandLineArgs()[1].Split('|');

                     }
                     // Field order is fixed; with fewer than six parts the indexing throws, and
                     // the catch below reports it.
                     _Url = zfdPath[0];//地址
                     _Name = zfdPath[1];//名字
                     _Extension = zfdPath[2];//格式
                     _Folder = zfdPath[3];//目录
                     _Size = zfdPath[4];//大小
                     _Type = zfdPath[5];//类型
                     // The thread object is created before the row so the row's pause and delete
                     // handlers can capture it; it is started only after the row exists, so its
                     // first update finds the controls.
                     _ADID = AddAttachmentDownload(_Url, _Name, _Extension, _Folder, _Size, _Type, thread);
                     thread.SetApartmentState(ApartmentState.STA);
                     thread.IsBackground = true;
                     // Array order is id, URL, folder, name, extension, which is the order
                     // FilesDownload indexes.
                     thread.Start(new string[] { _ADID, _Url, _Folder, _Name, _Extension });
                 }
             }
             catch (Exception ex)
             {
                 MessageBox.Show(ex.Message); 
             }
         }
         /// <summary>
         /// Holds the Win32 message number that WndProc compares against.
         /// </summary>
         public class MessageHelper
         {
             public const int WM_COPYDATA = 0x004A;
         }
         /// <summary>
         /// Mirrors the Win32 COPYDATASTRUCT layout in field order, so it can be read straight from
         /// the lParam of WM_COPYDATA.
         /// </summary>
         [StructLayout(LayoutKind.Sequential)]
         public struct CopyDataStruct
         {
             /// <summary>
             /// dwData and cbData are read from the message but not used; the text is taken from
             /// lpData alone.
             /// </summary>
             public IntPtr dwData;
             public int cbData;            
             /// <summary>
             /// lpData is marshalled as a null-terminated ANSI string, so the sending process must
             /// pass ANSI text for the '|' split to work.
             /// </summary>
             [MarshalAs(UnmanagedType.LPStr)]
             public string lpData;
         }
         /// <summary>
         /// Acts only when the reported button state is Released; a press does nothing. Like
         /// Border_MouseEnter, it dispatches on the Border's Name.
         /// </summary>
         private void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
             {
                 if (e.ButtonState == MouseButtonState.Released)
                 {
                     Border btn = sender as Border;
                     switch (btn.Name)
                     {
                         case "But_mi":
                             this.WindowState = WindowState.Minimized;
                             break;
                         case "But_esc":
                             this.Close();
                             break;
                         default:
                             break;
                     }
                 }
             }
         /// <summary>
         /// Handles WM_COPYDATA the same way DrataVik_Loaded handles the command line, and also
         /// brings the window forward. Every message returns hwnd with handled left false, so WPF
         /// still processes all messages; exceptions, such as a request with fewer than six fields,
         /// are rethrown out of the hook.
         /// </summary>
         private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
         {
             try
             {
                 if (msg == MessageHelper.WM_COPYDATA)       // 处理消息 
                 {
                     this.Activate();
                     Thread thread = new Thread(new ParameterizedThreadStart(FilesDownload));
                     // WM_COPYDATA is delivered with SendMessage and the sender owns the memory at
                     // lParam only during the call, so the structure is copied and read here,
                     // synchronously.
                     CopyDataStruct mystr = (CopyDataStruct)Marshal.PtrToStructure(lParam, typeof(CopyDataStruct));
                     string[] zfdPath = mystr.lpData.Split('|');
                     _Url = zfdPath[0];//地址
                     _Name = zfdPath[1];//名字
                     _Extension = zfdPath[2];//格式
                     _Folder = zfdPath[3];//目录
                     _Size = zfdPath[4];//大小
                     _Type = zfdPath[5];//类型
                     _ADID = AddAttachmentDownload(_Url, _Name, _Extension, _Folder, _Size, _Type, thread);
                     thread.SetApartmentState(ApartmentState.STA);
                     thread.IsBackground = true;
                     thread.Start(new string[] { _ADID, _Url, _Folder, _Name, _Extension });
                 }
                 return hwnd;
             }
             catch (Exception)
             {
                 throw;
             }
         }
          /// <summary>
          /// Builds one row for a download, inserts it at the top of AttachmentMap, registers every
          /// control under the id prefix, and returns that id. The id is "A" plus the current time
          /// to the millisecond (format yyyyMMddHHmmssfff), so two requests in the same millisecond
          /// get the same id and the second RegisterName call throws on the duplicate name.
          /// </summary>
          private string AddAttachmentDownload(string url,string name,string extension,string folder,string size,string type,Thread th)
        {
            try
            {
                string str = "A" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                #region 计划任务样式
                WrapPanel wpwc = new WrapPanel();
                // The outer panel's Uid keeps the URL for the copy-address button.
                wpwc.Uid = url;
                wpwc.Name = str+"wpwc";
                wpwc.MaxWidth = 586;
                wpwc.Margin = new Thickness(0);
                wpwc.VerticalAlignment = VerticalAlignment.Top;
                WrapPanel wpkjjh = new WrapPanel();
                // The inner panel's Uid keeps the full local path, used by delete, open and
                // open-folder. A separator is added only when the folder lacks a trailing
                // backslash: "C:\Down" or "C:\Down\" with name a and extension zip both give
                // C:\Down\a.zip. An empty folder makes Substring throw.
                if (folder.Substring(folder.Length - 1, 1) == "\\")
                {
                    wpkjjh.Uid = folder + name + "." + extension;
                }
                else
                {
                    wpkjjh.Uid = folder + "\\" + name + "." + extension;
                }
                wpkjjh.Name = str + "wpkjjh";
                wpkjjh.Width = 497;
                wpkjjh.Margin = new Thickness(0, 0, 0, 10);
                wpkjjh.MouseEnter += new MouseEventHandler(Attachment_MouseEnter);
                wpkjjh.MouseLeave += new MouseEventHandler(Attachment_MouseLeave);
                wpkjjh.Background = new SolidColorBrush(Colors.White);
                wpwc.Children.Add(wpkjjh);
                #region 文件名
                TextBlock textName = new TextBlock();
                textName.Name = str + "textName";
                textName.Margin = new Thickness(5, 2, 0, 0);
                textName.Text = "文 件 名：";
                wpkjjh.Children.Add(textName);
                TextBlock name_Name = new TextBlock();
                name_Name.Name = str + "_Name";
                name_Name.Width = 423;
                name_Name.TextTrimming = TextTrimming.CharacterEllipsis;
                name_Name.Margin = new Thickness(0, 2, 0, 0);
                name_Name.Text = name + "." + extension;
                wpkjjh.Children.Add(name_Name);
                #endregion
                #region 文件状态
                TextBlock textType = new TextBlock();
                textType.Name = str + "textType";
                textType.Margin = new Thickness(5, 5, 0, 0);
                textType.Text = "状    态：";
                wpkjjh.Children.Add(textType);
                // This local hides the _Type field. Its text is the row's status, rewritten by
                // Delegate_Downloading, Delegate_DownloadIsComplete and Delegate_Error, and
                // checked by the open button.
                TextBlock _Type = new TextBlock();
                _Type.Name = str + "_Type";
                _Type.Width = 68;
                _Type.TextTrimming = TextTrimming.CharacterEllipsis;
                _Type.Margin = new Thickness(0, 5, 0, 0);
                _Type.Text = "连接中...";
                wpkjjh.Children.Add(_Type);
                // Pause/resume button; its text doubles as the download state and starts as 等待
                // until Delegate_StartTheDownload changes it to 暂停.
                Border borzt = new Border();
                TextBlock borzttext = new TextBlock();
                borzt.Name = str + "borzt";
                borzt.Width = 58;
                borzt.BorderThickness = new Thickness(1);
                borzt.CornerRadius = new CornerRadius(3);
                borzt.BorderBrush = new SolidColorBrush(PublicFunction.ToColor("FFB4B4B4"));
                borzt.Height = 17;
                borzt.Margin = new Thickness(0, 4, 0, 0);
                borzt.MouseEnter += new MouseEventHandler(Border_MouseEnter);
                borzt.MouseLeave += new MouseEventHandler(Border_MouseLeave);
                // State machine on the button text. While it reads 等待 the thread has not reported
                // a start, so only a message is shown. Once the thread has ended, clicks do
                // nothing. 暂停 suspends the thread and switches to 继续, and any other text resumes
                // the thread and switches back to 暂停.
                borzt.MouseLeftButtonUp += new MouseButtonEventHandler((o, s) =>
                {
                    if (borzttext.Text == "等待")
                    {
                        MessageBox.Show("正在连接中...");
                        return;
                    }
                    else if (!th.IsAlive)
                    {
                        return;
                    }
                   else  if (borzttext.Text == "暂停")
                   {
                        // Suspend freezes the thread between reads. The speed timer runs on a pool
                        // thread and keeps ticking, so the row shows 0KB/s while paused.
                        th.Suspend();
                       borzttext.Text = "继续";
                       return;
                   }
                    else
                   {
                        th.Resume();
                       borzttext.Text = "暂停";
                       return;
                   }
                   
                });
                borzt.Background = new SolidColorBrush(Colors.White);
                wpkjjh.Children.Add(borzt);
                borzttext.Name = str + "borzttext";
                borzttext.HorizontalAlignment = HorizontalAlignment.Center;
                borzttext.VerticalAlignment = VerticalAlignment.Center;
                borzttext.Text = "等待";
                borzt.Child = borzttext;
                Border borsc = new Border();
                TextBlock borsctext = new TextBlock();
                borsc.Name =str+ "borsc";
                borsc.Width = 58;
                borsc.BorderThickness = new Thickness(1);
                borsc.CornerRadius = new CornerRadius(3);
                borsc.BorderBrush = new SolidColorBrush(PublicFunction.ToColor("FFB4B4B4"));
                borsc.Height = 17;
                borsc.Margin = new Thickness(5, 4, 0, 0);
                borsc.MouseEnter += new MouseEventHandler(Border_MouseEnter);
                borsc.MouseLeave += new MouseEventHandler(Border_MouseLeave);
                borsc.Background = new SolidColorBrush(Colors.White);
                // Delete handler: stops a running thread, removes the row, and deletes the local
                // file whether the download is partial or complete. Errors, such as a file still
                // in use, are shown instead of thrown.
                borsc.MouseLeftButtonUp += new MouseButtonEventHandler((o,s) =>
                {
                    try
                    {
                    
                        if (th.IsAlive)
                        {
                            // A suspended thread is resumed first so Abort can take effect. Join
                            // then waits until FilesDownload's catch block has closed the file
                            // stream, which lets File.Delete succeed.
                            if (borzttext.Text == "继续")
                                th.Resume();
                            th.Abort();
                            th.Join();
                        }
                            // Removing the outer name makes every later FindName(id + "wpwc")
                            // return null. The error that the abort queues from FilesDownload runs
                            // only after this handler returns, so it finds no row and shows
                            // nothing.
                            AttachmentMap.UnregisterName(wpwc.Name);
                            AttachmentMap.Children.Remove(wpwc);
                        File.Delete(wpkjjh.Uid);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("删除时出错："+ex.Message);
                    }
                });
                wpkjjh.Children.Add(borsc);
                borsctext.Name = str + "borsctext";
                borsctext.HorizontalAlignment = HorizontalAlignment.Center;
                borsctext.VerticalAlignment = VerticalAlignment.Center;
                borsctext.Text = "删除";
                borsc.Child = borsctext;
                Border bordk = new Border();
                TextBlock bordktext = new TextBlock();
                bordk.Name = str + "bordk";
                bordk.Width = 58;
                bordk.BorderThickness = new Thickness(1);
                bordk.CornerRadius = new CornerRadius(3);
                bordk.BorderBrush = new SolidColorBrush(PublicFunction.ToColor("FFB4B4B4"));
                bordk.Height = 17;
                bordk.Margin = new Thickness(5, 4, 0, 0);
                // Hidden until Delegate_DownloadIsComplete hides the pause button and shows this
                // one.
                bordk.Visibility = Visibility.Collapsed;
                bordk.MouseEnter += new MouseEventHandler(Border_MouseEnter);
                bordk.MouseLeave += new MouseEventHandler(Border_MouseLeave);
                bordk.Background = new SolidColorBrush(Colors.White);
                bordk.MouseLeftButtonUp += new MouseButtonEventHandler((o, s) =>
                {

                    // Opening is allowed only when the status text is exactly the completion text
                    // set by Delegate_DownloadIsComplete.
                    if (_Type.Text == "下载完成")
                    {
                        // The path is quoted so spaces in folder or file names stay one argument
                        // to explorer.exe.
                        Process.Start("explorer.exe", "\"" + wpkjjh.Uid + "\"");
                    }
                    else
                    {
                        MessageBox.Show("文件正在下载中，不能打开！");
                    }
                });
                wpkjjh.Children.Add(bordk);
                bordktext.Name = str + "bordktext";
                bordktext.HorizontalAlignment = HorizontalAlignment.Center;
                bordktext.VerticalAlignment = VerticalAlignment.Center;
                bordktext.Text = "打开";
                bordk.Child = bordktext;   
           
                 Border bordkwjj = new Border();
                TextBlock bordkwjjtext = new TextBlock();
                bordkwjj.Name =str+ "bordkwjj";
                bordkwjj.Width = 67;
                bordkwjj.BorderThickness = new Thickness(1);
                bordkwjj.CornerRadius = new CornerRadius(3);
                bordkwjj.BorderBrush = new SolidColorBrush(PublicFunction.ToColor("FFB4B4B4"));
                bordkwjj.Height = 17;
                bordkwjj.Margin = new Thickness(5, 4, 0, 0);
                bordkwjj.MouseEnter += new MouseEventHandler(Border_MouseEnter);
                bordkwjj.MouseLeave += new MouseEventHandler(Border_MouseLeave);
                bordkwjj.Background = new SolidColorBrush(Colors.White);
                bordkwjj.MouseLeftButtonUp += new MouseButtonEventHandler((o,s) =>
                {
                    ProcessStartInfo psiFile = new ProcessStartInfo("Explorer.exe");
                    // /select opens the containing folder with the file highlighted; the quotes
                    // keep paths with spaces intact.
                    psiFile.Arguments = "/e,/select,\"" + wpkjjh.Uid + "\"";
                    Process.Start(psiFile);
                });
                wpkjjh.Children.Add(bordkwjj);
                bordkwjjtext.Name = str + "bordkwjjtext";
                bordkwjjtext.HorizontalAlignment = HorizontalAlignment.Center;
                bordkwjjtext.VerticalAlignment = VerticalAlignment.Center;
                bordkwjjtext.Text = "打开文件夹";
                bordkwjj.Child = bordkwjjtext;

                Border borfzxzdz = new Border();
                TextBlock borfzxzdztext = new TextBlock();
                borfzxzdz.Name =str+ "borfzxzdz";
                borfzxzdz.Width = 78;
                borfzxzdz.BorderThickness = new Thickness(1);
                borfzxzdz.CornerRadius = new CornerRadius(3);
                borfzxzdz.BorderBrush = new SolidColorBrush(PublicFunction.ToColor("FFB4B4B4"));
                borfzxzdz.Height = 17;
                borfzxzdz.Margin = new Thickness(5, 4, 0, 0);
                borfzxzdz.MouseEnter += new MouseEventHandler(Border_MouseEnter);
                borfzxzdz.MouseLeave += new MouseEventHandler(Border_MouseLeave);
                borfzxzdz.MouseLeftButtonUp += new MouseButtonEventHandler((o, s) =>
                {
                    // Copies the URL stored on the outer panel, not the local path.
                    Clipboard.SetText(wpwc.Uid); 
                });
                borfzxzdz.Background = new SolidColorBrush(Colors.White);
                wpkjjh.Children.Add(borfzxzdz);
                borfzxzdztext.Name =str+ "bordfzxzdztext";
                borfzxzdztext.HorizontalAlignment = HorizontalAlignment.Center;
                borfzxzdztext.VerticalAlignment = VerticalAlignment.Center;
                borfzxzdztext.Text = "复制下载地址";
                borfzxzdz.Child = borfzxzdztext; 
                #endregion
                #region 下载信息栏
                Grid grxzxx = new Grid();
                grxzxx.Name = str+"grxzxx";
                wpkjjh.Children.Add(grxzxx);
                System.Windows.Controls.Image ico = new System.Windows.Controls.Image();
                ico.Name = str + "ico";
                ico.Width = 40;
                ico.Height = 30;
                ico.Margin = new Thickness(10, 0, 0, 0);
                ico.HorizontalAlignment = HorizontalAlignment.Left;
                // The icon is looked up from the extension alone, so no file needs to exist yet.
                Icon icon = PublicFunction.GetFileIcon("." + extension, false);
                Bitmap image = icon.ToBitmap();
                ico.Source = PublicFunction.ChangeBitmapToImageSource(image);
                grxzxx.Children.Add(ico);
                ProgressBar pb = new ProgressBar();
                pb.Name = str + "pb";
                pb.Width = 418;
                pb.Height = 4;
                pb.Margin = new Thickness(49, 8, 0, 0);
                pb.Value = 0;
                pb.HorizontalAlignment = HorizontalAlignment.Left;
                pb.VerticalAlignment = VerticalAlignment.Top;
                // Maximum is the size with its last two characters (the unit) removed: "10MB"
                // gives 10. Delegate_Downloading converts bytes into the same unit so Value and
                // Maximum compare. A size without a two-character suffix, or with a non-numeric
                // rest, throws here; parsing follows the current culture.
                pb.Maximum = Convert.ToDouble(size.Substring(0, size.Length - 2));
                pb.SetResourceReference(ProgressBar.StyleProperty, "ProgressBarStyle1");
                grxzxx.Children.Add(pb);

                TextBlock textSise = new TextBlock();
                textSise.Name = str + "textSise";
                textSise.Margin = new Thickness(49, 15, 0, 0);
                textSise.Text = "文件大小：";
                textSise.HorizontalAlignment = HorizontalAlignment.Left;
                textSise.VerticalAlignment = VerticalAlignment.Top;
                grxzxx.Children.Add(textSise);
                // This local hides the _Size field; Delegate_Downloading reads the last two
                // characters of its text to pick the unit.
                TextBlock _Size = new TextBlock();
                _Size.Name = str + "_Size";
                _Size.Width = 97;
                _Size.TextTrimming = TextTrimming.CharacterEllipsis;
                _Size.Margin = new Thickness(109, 15, 0, 0);
                _Size.Text = size;
                _Size.HorizontalAlignment = HorizontalAlignment.Left;
                _Size.VerticalAlignment = VerticalAlignment.Top;
                grxzxx.Children.Add(_Size);
                TextBlock textsl = new TextBlock();
                textsl.Name = str + "textsl";
                textsl.Margin = new Thickness(211, 15, 0, 0);
                textsl.Text = "下载速度：";
                textsl.HorizontalAlignment = HorizontalAlignment.Left;
                textsl.VerticalAlignment = VerticalAlignment.Top;
                grxzxx.Children.Add(textsl);
                TextBlock _xzsd = new TextBlock();
                _xzsd.Name = str + "_xzsd";
                _xzsd.TextTrimming = TextTrimming.CharacterEllipsis;
                _xzsd.Margin = new Thickness(276, 15, 0, 0);
                _xzsd.Text = "0KB/s";
                _xzsd.HorizontalAlignment = HorizontalAlignment.Left;
                _xzsd.VerticalAlignment = VerticalAlignment.Top;
                grxzxx.Children.Add(_xzsd);
                #endregion
                Border fgf = new Border();
                fgf.Name =str+ "fgf";
                fgf.Height = 4;
                fgf.Width = 589;
                fgf.BorderThickness = new Thickness(0, 0, 0, 1);
                fgf.Margin = new Thickness(0, 5, 0, 0);
                fgf.BorderBrush = new SolidColorBrush(PublicFunction.ToColor("FFDADADA"));
                wpkjjh.Children.Add(fgf);
                #endregion


                // The row is inserted at index 0 so the newest download sits on top. It is
                // inserted before any RegisterName call so each call can reach a namescope through
                // the parent chain. The id prefix keeps names unique across rows, and that lets
                // the Delegate_* handlers find any control by id plus suffix.
                AttachmentMap.Children.Insert(0, wpwc);
                this.AttachmentMap.RegisterName(wpwc.Name, wpwc);
                wpwc.RegisterName(wpkjjh.Name, wpkjjh);
                wpkjjh.RegisterName(textName.Name, textName);
                wpkjjh.RegisterName(name_Name.Name, name_Name);
                wpkjjh.RegisterName(textType.Name, textType);
                wpkjjh.RegisterName(_Type.Name, _Type);
                wpkjjh.RegisterName(borzt.Name, borzt);
                borzt.RegisterName(borzttext.Name, borzttext);
                wpkjjh.RegisterName(borsc.Name, borsc);
                borsc.RegisterName(borsctext.Name, borsctext);
                wpkjjh.RegisterName(bordk.Name, bordk);
                bordk.RegisterName(bordk.Name, bordk);
                wpkjjh.RegisterName(bordkwjj.Name, bordkwjj);
                bordkwjj.RegisterName(bordkwjjtext.Name, bordkwjjtext);
                wpkjjh.RegisterName(borfzxzdz.Name, borfzxzdz);
                borfzxzdz.RegisterName(borfzxzdztext.Name, borfzxzdztext);
                wpkjjh.RegisterName(ico.Name, ico);
                wpkjjh.RegisterName(pb.Name, pb);
                wpkjjh.RegisterName(textSise.Name, textSise);
                wpkjjh.RegisterName(_Size.Name, _Size);
                wpkjjh.RegisterName(textsl.Name, textsl);
                wpkjjh.RegisterName(_xzsd.Name, _xzsd);

                // The id returned here is passed to FilesDownload and comes back to every UI
                // update.
                return str;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #region 用多线程来下载文件
        /// <summary>
        /// 下载文件
        /// </summary>
        public void FilesDownload(object download)
        {
            // Runs on the background thread started per row; the array must follow the order built
            // by DrataVik_Loaded and WndProc.
            string[] fields = (string[])download;//ID、地址、目录、名字、格式
            string id = fields[0];
            // Always inserts a backslash between folder and name.
            string sLocalFile = fields[2] + "\\" + fields[3] + "." + fields[4]; 
            DelegateDownloading ddDel = new DelegateDownloading(Delegate_Downloading);
            DelegateDownloadSpeed dds = new DelegateDownloadSpeed(Delegate_DownloadSpeed);
            // Byte offset to resume from; it then grows as the running total of bytes in the file,
            // which is what the progress updates report.
            long lStartPos = 0;
           
            FileStream fs = null;
            Stream stream = null;
            System.Timers.Timer idltimer = null;
            try
            {
            // If the file already exists the download resumes: the stream is moved to the end and
            // lStartPos becomes the existing length, so a 4096-byte partial file continues at
            // offset 4096.
            if (File.Exists(sLocalFile)) //判断文件是否存在
            {
                //如果存在使可写
                
                fs = File.OpenWrite(sLocalFile); 
                lStartPos = fs.Length;
                // The stream starts at position 0, so seeking lStartPos from Current lands at the
                // end of the file.
                fs.Seek(lStartPos, SeekOrigin.Current); //移动文件流中的当前指针
                
            } 
            else 
            {
                
                fs = new System.IO.FileStream(sLocalFile, System.IO.FileMode.Create); 
                lStartPos = 0;
                
            }
                HttpWebRequest fileReq = (HttpWebRequest)HttpWebRequest.Create(fields[1]);
                // With a non-zero offset, AddRange requests only the bytes from that offset on; a
                // new file asks for the whole resource.
                if (lStartPos > 0)
                    fileReq.AddRange(lStartPos);
                stream = fileReq.GetResponse().GetResponseStream();
                byte[] buffer = new byte[1024];
                int iSize = 0;
                // The first read happens before the loop and each pass reads the next block after
                // writing, so the loop ends when Read returns 0 at the end of the stream.
                iSize = stream.Read(buffer, 0, 1024);
                // Bytes received since the last timer tick. The download thread adds with
                // Interlocked.Add, and the timer thread takes and zeroes it in one
                // Interlocked.Exchange, so no bytes are counted twice or lost between ticks.
                int sl = 0;
                idltimer = new System.Timers.Timer(1000);
                idltimer.Interval = 1000;
                idltimer.AutoReset = true;  
                idltimer.Enabled = true; 
                // Fires about once per second on a pool thread; 300 KB read in that second gives
                // 307200, which Delegate_DownloadSpeed shows as 300KB/s.
                idltimer.Elapsed += (o,e)=>
                {
                    this.Dispatcher.BeginInvoke(dds,id,Interlocked.Exchange(ref sl, 0));
                };
                DelegateStartTheDownload dzxxz = new DelegateStartTheDownload(Delegate_StartTheDownload);
                // Switches the row's button to 暂停, which enables pausing.
                this.Dispatcher.BeginInvoke(dzxxz, id);
                while (iSize > 0) 
                {
                    Interlocked.Add(ref sl, iSize);
                    fs.Write(buffer, 0, iSize);
                    lStartPos += iSize;
                    iSize = stream.Read(buffer, 0, 1024);
                    // Posted after every 1024-byte read with the cumulative byte count, including
                    // any bytes from an earlier partial download.
                    this.Dispatcher.BeginInvoke(ddDel, lStartPos, id);
                }
                // Disposing stops further ticks; a tick already queued can still post one more
                // speed update.
                idltimer.AutoReset = false;
                idltimer.Dispose();
                DelegateDownloadIsComplete ddiscm = new DelegateDownloadIsComplete(Delegate_DownloadIsComplete);
                // Completion is posted asynchronously, so the streams below may close before or
                // after the UI shows completion.
                this.Dispatcher.BeginInvoke(ddiscm,id);
             
                fs.Close();
                stream.Close();
                

            }
            catch (System.Exception caught)
            {

                // Any failure, including the ThreadAbortException raised by the delete button's
                // Abort, closes whatever was opened and then posts the message to Delegate_Error.
                if (fs != null)
                    fs.Close();
                if (stream != null)
                    stream.Close();
                if (idltimer != null)
                    idltimer.Dispose();
                DelegateError dee = new DelegateError(Delegate_Error);
                this.Dispatcher.BeginInvoke(dee, id,caught.Message);
                
            }
        }
        private delegate void DelegateStartTheDownload(string id);
        /// <summary>
        /// Changes the pause button text from 等待 to 暂停 once data has started arriving; if the row
        /// was deleted, the lookup fails and nothing happens.
        /// </summary>
        private void Delegate_StartTheDownload(string id)
        {
            WrapPanel wpkjjh = AttachmentMap.FindName(id + "wpwc") as WrapPanel;
            if (wpkjjh == null) return;
            TextBlock borzt = wpkjjh.FindName(id + "borzttext") as TextBlock;
            borzt.Text = "暂停";
        }
        private delegate void DelegateDownloading(long lStartPos,string id);
        /// <summary>
        /// Converts the byte total into the unit named by the last two characters of the displayed
        /// size, so it matches pb.Maximum. GB divides by 1024^3 and MB by 1024^2; anything else is
        /// treated as KB and divides by 1024. Example: 5242880 bytes with size "20MB" gives 5, a
        /// bar at 5 of 20.
        /// </summary>
        private void Delegate_Downloading(long lStartPos, string id)
        {

            WrapPanel wpkjjh = AttachmentMap.FindName(id + "wpwc") as WrapPanel;
            if (wpkjjh == null) return;
            ProgressBar pb = wpkjjh.FindName(id + "pb") as ProgressBar;
            TextBlock _Type = wpkjjh.FindName(id + "_Type") as TextBlock;
            TextBlock name_Size = wpkjjh.FindName(id + "_Size") as TextBlock;
            string  str = name_Size.Text.Substring(name_Size.Text.Length - 2);
            float _Size;
            if (str=="GB")
            {
                _Size = (float)lStartPos / 1073741824;
            }
            else if (str=="MB")
            {
                _Size = (float)lStartPos / 1048576;
            }
            else
            {
                _Size = (float)lStartPos / 1024;
            }
           
            _Type.Text = "正在下载...";
            pb.Value = _Size;
        }

        private delegate void DelegateDownloadIsComplete(string id);
        /// <summary>
        /// Marks the row finished: hides the pause button, shows the open button, resets speed to
        /// 0KB/s and the bar to 0, and sets the status text the open button checks for.
        /// </summary>
        private void Delegate_DownloadIsComplete(string id)
        {

            WrapPanel wpkjjh = AttachmentMap.FindName(id+"wpwc") as WrapPanel;
            if (wpkjjh == null) return;
            ProgressBar pb = wpkjjh.FindName(id+"pb") as ProgressBar;
            TextBlock _Type = wpkjjh.FindName(id+"_Type") as TextBlock;
            TextBlock _xzsd = wpkjjh.FindName(id + "_xzsd") as TextBlock;
            Border bordk = wpkjjh.FindName(id+"bordk") as Border;
            Border borzt = wpkjjh.FindName(id+"borzt") as Border;
            borzt.Visibility = Visibility.Collapsed;
            bordk.Visibility = Visibility.Visible;
          _xzsd.Text = "0KB/s";
            _Type.Text = "下载完成";
            pb.Value = 0;
            if (_Extension == "EXE")
            {
              System.Windows.Controls.Image ico=  wpkjjh.FindName(id + "ico") as System.Windows.Controls.Image;
            }
        }
        private delegate void DelegateDownloadSpeed(string id, int sl);
        /// <summary>
        /// Integer division truncates: 1500 bytes in a tick shows 1KB/s, and fewer than 1024 bytes
        /// show 0KB/s.
        /// </summary>
        private void Delegate_DownloadSpeed(string id, int sl)
        {
            WrapPanel wpkjjh = AttachmentMap.FindName(id+"wpwc") as WrapPanel;
            if (wpkjjh == null) return;
            TextBlock _xzsd = wpkjjh.FindName(id+"_xzsd") as TextBlock;
            int ssl = sl / 1024;
            _xzsd.Text = ssl + "KB/s";
        }
        private delegate void DelegateError(string id,string error);
        /// <summary>
        /// The null check comes first so errors for rows already deleted, such as the abort from
        /// the delete button, show no message box. Otherwise the error is shown and the status is
        /// set to the error text; the thread has ended, so later clicks on the pause button do
        /// nothing.
        /// </summary>
        private void Delegate_Error(string id, string error)
        {
            if (AttachmentMap.FindName(id + "wpwc") == null) return;
            MessageBox.Show(error);
             WrapPanel wpkjjh = AttachmentMap.FindName(id+"wpwc") as WrapPanel;
             TextBlock _Type = wpkjjh.FindName(id+"_Type") as TextBlock;
             _Type.Text = "下载错误！";
        }
        #endregion
    }
}
