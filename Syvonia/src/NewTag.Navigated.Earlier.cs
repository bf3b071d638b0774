/*
 * Handles a finished navigation in a browser tab. It finds the tab's record in MTAGMAP by the
 * sender's Tag, sets the tab and window titles, loads the site's favicon as the tab icon, and
 * resets the shared stop button when this is the current tab. Exceptions are logged, not rethrown.
 */
using Syvonia.Manage;
using Syvonia.Model;
using System;
using System.Windows.Media.Imaging;

public static partial class NewTag {
	private static void WebNavigated(object sender, System.Windows.Forms.WebBrowserNavigatedEventArgs e) {
		try {
			dynamic obj = sender;
			string text = "";
			// The local welcome page returns early, leaving its title and icon unchanged.
			if ((MTAGMAP[obj.Tag.ToString()].WebBrowser.Url.ToString() == ("file:///" + PublicMethod._AppStrUrl + "Html\\WelcomeYou.html").ToString().Replace("\\", "/"))) {
				return;
			}
			// A page with an empty title shows its address instead.
			if ((obj.DocumentTitle == "")) {
				MTAGMAP[obj.Tag.ToString()].TextBlockTitle.Text = MTAGMAP[obj.Tag.ToString()].WebBrowser.Url.ToString();
				NewTag._syvonia.Title = MTAGMAP[obj.Tag.ToString()].WebBrowser.Url.ToString();
			} else {
				MTAGMAP[obj.Tag.ToString()].TextBlockTitle.Text = obj.DocumentTitle;
				NewTag._syvonia.Title = obj.DocumentTitle;
			}
			if (((MTAGMAP[obj.Tag.ToString()].WebBrowser.Url.ToString().Length > 2)
						&& (MTAGMAP[obj.Tag.ToString()].WebBrowser.Url.ToString().Contains(".") == true)
						&& (MTAGMAP[obj.Tag.ToString()].WebBrowser.Url.ToString().Contains("http://") == false)
						&& (MTAGMAP[obj.Tag.ToString()].WebBrowser.Url.ToString().Contains("https://") == false))) {
				NewTag._url = ("http://" + NewTag._url);
			}
			string[] split = MTAGMAP[obj.Tag.ToString()].WebBrowser.Url.ToString().Split('/');
			// An address without "//", such as about:blank, has no site to take an icon from.
			if ((split.Length > 2)) {
				for (int i = 0; (i < 3); i++) {
					text = (text + split[i] + "/");
				}
				MTAGMAP[obj.Tag.ToString()].ImageLogo.Source = new BitmapImage(new Uri(text + "favicon.ico"));
			}
			// Only the tab whose Tag equals _TheCurrent updates the toolbar that all tabs share.
			if ((NewTag._TheCurrent == Convert.ToInt32(obj.Tag))) {
				NewTag._ietool.IEToolColorfu.Web_stop_breakImage.ImageSource = new BitmapImage(new Uri((PublicMethod._AppStrUrl + "Images/WebUrl/tz.png"), System.UriKind.Absolute));
				NewTag._ietool.IEToolColorfu.Web_stop_break.ToolTip = "停止当前网页";
			}
		} catch (System.Exception ex) {
			// The exception message is Base64-encoded before logging.
			PublicMethod.u.ErrorLog((PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress()), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "WebNavigated");
		}
	}
}
