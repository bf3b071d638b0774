/*
 * Switches the displayed page when a tag is clicked, loading the chosen tag's browser into
 * whichever of two hosts is hidden and sliding the pair. The window title, address box, logo,
 * highlight and stop/refresh button are then updated to match that browser.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Syvonia.Model;

public static partial class NewTagWeb
{
    private static void TagButCk(dynamic sender)
    {
        try
        {
            // Unhooks the click handler from timer t and disables the timer before any switching
            // is done.
            t.Elapsed -= new System.Timers.ElapsedEventHandler(TagClickElapsedEventHandler);
            t.Enabled = false;
            // Clicking the tag that is already current does nothing.
            if (sender.Uid != _TheCurrent.ToString())
            {
                if (MTAGMAP.ContainsKey(_TheCurrent.ToString()))
                {
                    MTAGMAP[_TheCurrent.ToString()].Border.Background.Opacity = 0;
                }
                // The two hosts take turns. If _web_wfh sits at or left of the canvas origin, the
                // new browser goes into _web_wfh1, which shifts in while _web_wfh shifts out;
                // otherwise the roles reverse.
                if (Canvas.GetLeft(_syvonia._web_wfh) <= 0)
                {
                    _syvonia._web_wfh1.Child = MTAGMAP[sender.Uid].WebBrowser;
                    MoveShiftOut(_syvonia._web_wfh);
                    MoveShiftIn(_syvonia._web_wfh1);
                }
                else
                {
                    _syvonia._web_wfh.Child = MTAGMAP[sender.Uid].WebBrowser;
                    MoveShiftOut(_syvonia._web_wfh1);
                    MoveShiftIn(_syvonia._web_wfh);
                }
                _syvonia.Title = MTAGMAP[sender.Uid].WebBrowser.DocumentTitle;
                if (MTAGMAP[sender.Uid].WebBrowser.Url != null)
                {
                    // Builds the welcome page's file URL with backslashes turned into forward
                    // slashes, so it can match the browser's Url string.
                    if (MTAGMAP[sender.Uid].WebBrowser.Url.ToString() == ("file:///" + PublicMethod._AppStrUrl + "Html\\WelcomeYou.html").ToString().Replace("\\", "/"))
                    {
                        _ietool.IEToolColorfu.URLText.Text = "SyvoNiaHome";
                    }
                    else
                    {
                        (_syvonia._web_wfh.Child == MTAGMAP[sender.Uid].WebBrowser ? _syvonia._web_wfh : _syvonia._web_wfh1).Focus();
                        _ietool.IEToolColorfu.URLText.Text = MTAGMAP[sender.Uid].WebBrowser.Url.ToString();
                    }
                }
                _ietool.IEToolColorfu.URLLogo.Source = MTAGMAP[sender.Uid].ImageLogo.Source;
                // Convert.ToInt32 throws on a non-numeric Uid; the catch below logs that.
                _TheCurrent = Convert.ToInt32(sender.Uid);
                MTAGMAP[sender.Uid].Border.Background.Opacity = 0.7;
                // The button shows one icon and tooltip once loading is complete, and another
                // while the page is still loading.
                if (MTAGMAP[sender.Uid].WebBrowser.ReadyState == WebBrowserReadyState.Complete)
                {
                    _ietool.IEToolColorfu.Web_stop_breakImage.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(PublicMethod._AppStrUrl + "Images/WebUrl/sx.png", UriKind.Absolute));
                    _ietool.IEToolColorfu.Web_stop_break.ToolTip = "刷新当前网页";
                }
                else
                {
                    _ietool.IEToolColorfu.Web_stop_breakImage.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(PublicMethod._AppStrUrl + "Images/WebUrl/tz.png", UriKind.Absolute));
                    _ietool.IEToolColorfu.Web_stop_break.ToolTip = "停止当前网页";
                }
            }
        }
        catch (Exception e)
        {
            // Logs the error under the CPU id joined with the MAC address, with the message
            // Base64-encoded.
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(e.Message.ToString()), e.TargetSite.ToString(), "TagButCk");
        }
    }
}
