/*
 * Switches the visible browser tab when a tag is clicked, sliding two WebBrowser hosts so the
 * chosen tab's browser appears in the off-screen one. Tabs are looked up in MTAGMAP by their Uid
 * string, and the active tab is tracked in _TheCurrent. After the swap, the window title, address
 * text, logo and stop/refresh button are synced with the new browser.
 */
using Syvonia.Model;
using System;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Web;
using System.Windows.Forms.Integration;


public static partial class NewTag
{

    private static void TagButCk(dynamic sender)
    {
        try
        {

            // Detach the click timer handler and stop the timer before anything else, so it cannot
            // fire during or after the switch.
            t.Elapsed -= new ElapsedEventHandler(TagClickElapsedEventHandler);
            t.Enabled = false;
            // Clicking the tab that is already current changes nothing beyond stopping the timer.
            if (sender.Uid != _TheCurrent.ToString())
            {
                // The previous tab may no longer be in the map, so its highlight is cleared only
                // if it still exists.
                if (MTAGMAP.ContainsKey(_TheCurrent.ToString()))
                    MTAGMAP[_TheCurrent.ToString()].Border.Background.Opacity = 0;
                // A host at left <= 0 counts as the one on screen, so the new browser goes into
                // the other host and the two slide past each other.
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
                    // The welcome page is matched by its file URL with backslashes turned into
                    // slashes, and shown as "SyvoNiaHome" instead of its path.
                    if (MTAGMAP[sender.Uid].WebBrowser.Url.ToString() == ("file:///" + PublicMethod._AppStrUrl + @"Html\WelcomeYou.html").ToString().Replace(@"\", "/"))
                        _ietool.IEToolColorfu.URLText.Text = "SyvoNiaHome";
                    else
                    {
                        (_syvonia._web_wfh.Child == MTAGMAP[sender.Uid].WebBrowser ? _syvonia._web_wfh : _syvonia._web_wfh1).Focus();
                        _ietool.IEToolColorfu.URLText.Text = MTAGMAP[sender.Uid].WebBrowser.Url.ToString();
                    }
                }
                _ietool.IEToolColorfu.URLLogo.Source = MTAGMAP[sender.Uid].ImageLogo.Source;
                // Convert.ToInt32 throws if the Uid is not numeric, and that exception is caught
                // and logged below.
                _TheCurrent = Convert.ToInt32(sender.Uid);

                MTAGMAP[sender.Uid].Border.Background.Opacity = 0.70;

                // A fully loaded page gets the refresh icon and tooltip; a page still loading gets
                // the stop icon.
                if (MTAGMAP[sender.Uid].WebBrowser.ReadyState == WebBrowserReadyState.Complete)
                {
                    _ietool.IEToolColorfu.Web_stop_breakImage.ImageSource = new BitmapImage(new Uri(PublicMethod._AppStrUrl + @"Images/WebUrl/sx.png",UriKind.Absolute));
                    _ietool.IEToolColorfu.Web_stop_break.ToolTip = "刷新当前网页";
                }
                else
                {
                    _ietool.IEToolColorfu.Web_stop_breakImage.ImageSource = new BitmapImage(new Uri(PublicMethod._AppStrUrl + @"Images/WebUrl/tz.png", UriKind.Absolute));
                    _ietool.IEToolColorfu.Web_stop_break.ToolTip = "停止当前网页";
                }
            }


        }
        catch (Exception ex)
        {
            // Exceptions are logged under the name "TagButCk" and are not rethrown.
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "TagButCk");
        }
    }
}
