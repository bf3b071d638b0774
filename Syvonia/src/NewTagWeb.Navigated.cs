/*
 * Handles a tab's browser Navigated event by finding the tab in MTAGMAP through the sender's Tag
 * and skipping the local welcome page. Otherwise it sets the tab's title text and the window
 * title, loads the site's favicon into the tab logo, and, if the tab is the current one, sets the
 * shared stop button to its stop image and tooltip. Errors are logged, not rethrown.
 */
#region NameSpace

using Syvonia.Model;
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

#endregion

public static partial class NewTagWeb
{
    private static void WebNavigated(object sender, System.Windows.Forms.WebBrowserNavigatedEventArgs e)
    {
        try
        {
            // Through dynamic, Tag and DocumentTitle are read without a cast; Tag is the tab key,
            // used as a string for MTAGMAP and as an int for _TheCurrent.
            dynamic bsender = sender;
            string newurl = "";
            // Backslashes in the app path become slashes so the string has the same form as the
            // browser's file URL.
            if (MTAGMAP[bsender.Tag.ToString()].WebBrowser.Url.ToString() == ("file:///" + PublicMethod._AppStrUrl + @"Html\WelcomeYou.html").ToString().Replace(@"\", "/"))
            {
                return;
            }

            // A page with an empty title shows its URL instead.
            if (bsender.DocumentTitle == "")
            {
                MTAGMAP[bsender.Tag.ToString()].TextBlockTitle.Text = MTAGMAP[bsender.Tag.ToString()].WebBrowser.Url.ToString();
                _syvonia.Title = MTAGMAP[bsender.Tag.ToString()].WebBrowser.Url.ToString();
            }
            else
            {
                MTAGMAP[bsender.Tag.ToString()].TextBlockTitle.Text = bsender.DocumentTitle;
                _syvonia.Title = bsender.DocumentTitle;
            }

            newurl = ""; //初始化logourl
            if (MTAGMAP[bsender.Tag.ToString()].WebBrowser.Url.ToString().Length > 2
                && MTAGMAP[bsender.Tag.ToString()].WebBrowser.Url.ToString().Contains(".") == true
                && MTAGMAP[bsender.Tag.ToString()].WebBrowser.Url.ToString().Contains("http://") == false
                && MTAGMAP[bsender.Tag.ToString()].WebBrowser.Url.ToString().Contains("https://") == false)
            {
                _url = "http://" + _url;
            }

            string[] websiteurl = MTAGMAP[bsender.Tag.ToString()].WebBrowser.Url.ToString().Split('/');
            // An address without "//", such as about:blank, has no site to take an icon from.
            if (websiteurl.Length > 2)
            {
                int m = 0;
                for (m = 0; (m) < (3); m++)
                {
                    newurl = newurl + websiteurl[m] + "/";
                }

                MTAGMAP[bsender.Tag.ToString()].ImageLogo.Source = new BitmapImage(new Uri(newurl + "favicon.ico")); //获取LogoUrl
            }

            // Only the tab on screen changes the toolbar shared by all tabs.
            if (_TheCurrent == Convert.ToInt32(bsender.Tag))
            {
                _ietool.IEToolColorfu.Web_stop_breakImage.ImageSource = new BitmapImage(new Uri(PublicMethod._AppStrUrl + "Images/WebUrl/tz.png", UriKind.Absolute));
                _ietool.IEToolColorfu.Web_stop_break.ToolTip = "停止当前网页";
            }
        }
        catch (Exception ex)
        {
            // The log entry is keyed by CPU id plus MAC address, with the message Base64-encoded.
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "WebNavigated");
        }
    }
}
