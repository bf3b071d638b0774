/*
 * Handles a WinForms WebBrowser's Navigated event for one tab. The tab's entry is looked up in
 * MTAGMAP by the browser's Tag. The handler skips the local welcome page, sets the tab caption and
 * window title, and loads the site's favicon into the tab logo. If the tab is the current one, it
 * also resets the toolbar stop button. Any exception is logged and not rethrown.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Design;
using Excavate;
using PublicInformation;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Data.SqlServerCe;
using Syvonia.Model;
using System.Web;

public static partial class NewTag
{
	private static void WebNavigated(object sender, System.Windows.Forms.WebBrowserNavigatedEventArgs e)
	{
		try
		{
			// Tag and DocumentTitle bind at runtime; Tag must be an MTAGMAP key and, further down,
			// convertible to an int.
			dynamic webBrowser = sender;
			// The welcome page path is turned into a file URL with forward slashes so it can match
			// the browser's address.
			if (MTAGMAP[webBrowser.Tag.ToString()].WebBrowser.Url.ToString() == ("file:///" + PublicMethod._AppStrUrl + "Html\\WelcomeYou.html").ToString().Replace("\\", "/"))
			{
				return;
			}
			
			//解决网站的权限不够新窗口中标题未显示的问题  
			if (webBrowser.DocumentTitle == "")
			{
				// An empty title falls back to the full address for both the tab and the window.
				MTAGMAP[webBrowser.Tag.ToString()].TextBlockTitle.Text = MTAGMAP[webBrowser.Tag.ToString()].WebBrowser.Url.ToString();
				_syvonia.Title = MTAGMAP[webBrowser.Tag.ToString()].WebBrowser.Url.ToString();
			}
			else
			{
				MTAGMAP[webBrowser.Tag.ToString()].TextBlockTitle.Text = webBrowser.DocumentTitle;
				_syvonia.Title = webBrowser.DocumentTitle;
			}

			string strLogo = "";
			if (MTAGMAP[webBrowser.Tag.ToString()].WebBrowser.Url.ToString().Length > 2
				&& MTAGMAP[webBrowser.Tag.ToString()].WebBrowser.Url.ToString().Contains(".") == true
				&& MTAGMAP[webBrowser.Tag.ToString()].WebBrowser.Url.ToString().Contains("http://") == false
				&& MTAGMAP[webBrowser.Tag.ToString()].WebBrowser.Url.ToString().Contains("https://") == false)
			{
				_url = "http://" + _url;
			}
			string[] str = MTAGMAP[webBrowser.Tag.ToString()].WebBrowser.Url.ToString().Split('/');
			// An address without "//", such as about:blank, has no site to take an icon from.
			if (str.Length > 2)
			{
				for (int iIndex = 0; iIndex < 3; iIndex++)
				{
					strLogo += str[iIndex] + "/";
				}
				MTAGMAP[webBrowser.Tag.ToString()].ImageLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(strLogo + "favicon.ico"));
			}
			// Only the visible tab changes the shared toolbar.
			if (_TheCurrent == Convert.ToInt32(webBrowser.Tag))
			{
				_ietool.IEToolColorfu.Web_stop_breakImage.ImageSource = new BitmapImage(new Uri(PublicMethod._AppStrUrl + "Images/WebUrl/tz.png", System.UriKind.Absolute));
				_ietool.IEToolColorfu.Web_stop_break.ToolTip = "停止当前网页";
			}
		}
		catch (Exception ex)
		{
			// The log is keyed by CPU id plus MAC address, with the message Base64-encoded.
			PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "WebNavigated");
		}
	}
}
