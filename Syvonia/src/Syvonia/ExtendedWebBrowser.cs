using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Syvonia
{
    /// <summary>
    /// WebBrowser 加上新窗口、关闭窗口事件（来自 DWebBrowserEvents2）；文件下载事件 FileDownload 由 WebBrowser 自带
    /// </summary>
    public class ExtendedWebBrowser : WebBrowser
    {
        private AxHost.ConnectionPointCookie _cookie;

        /// <summary>
        /// 网页要开新窗口，e 为 WebBrowserExtendedNavigatingEventArgs，Cancel 阻止新窗口
        /// </summary>
        public event EventHandler BeforeNewWindow;

        /// <summary>
        /// 网页要关闭自己的窗口
        /// </summary>
        public event EventHandler Quit;

        protected override void CreateSink()
        {
            base.CreateSink();
            _cookie = new AxHost.ConnectionPointCookie(ActiveXInstance, new WebBrowserEventSink(this), typeof(DWebBrowserEvents2));
        }

        protected override void DetachSink()
        {
            if (_cookie != null)
            {
                _cookie.Disconnect();
                _cookie = null;
            }
            base.DetachSink();
        }

        internal void OnBeforeNewWindow(WebBrowserExtendedNavigatingEventArgs e)
        {
            if (BeforeNewWindow != null)
                BeforeNewWindow(this, e);
        }

        internal void OnQuit()
        {
            if (Quit != null)
                Quit(this, EventArgs.Empty);
        }

        /// <summary>
        /// 接收浏览器的 COM 事件
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        private class WebBrowserEventSink : StandardOleMarshalObject, DWebBrowserEvents2
        {
            private readonly ExtendedWebBrowser _browser;

            public WebBrowserEventSink(ExtendedWebBrowser browser)
            {
                _browser = browser;
            }

            public void NewWindow3(ref object ppDisp, ref bool Cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
            {
                WebBrowserExtendedNavigatingEventArgs e = new WebBrowserExtendedNavigatingEventArgs(bstrUrl);
                _browser.OnBeforeNewWindow(e);
                Cancel = e.Cancel;
            }

            public void WindowClosing(bool IsChildWindow, ref bool Cancel)
            {
                // The tab closes instead of the browser's own window.
                Cancel = true;
                _browser.OnQuit();
            }
        }
    }

    /// <summary>
    /// 浏览器事件接口 DWebBrowserEvents2 中用到的事件
    /// </summary>
    [ComImport, Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface DWebBrowserEvents2
    {
        [DispId(273)]
        void NewWindow3([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp, [In, Out] ref bool Cancel, [In] uint dwFlags, [In, MarshalAs(UnmanagedType.BStr)] string bstrUrlContext, [In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);

        [DispId(263)]
        void WindowClosing([In] bool IsChildWindow, [In, Out] ref bool Cancel);
    }

    /// <summary>
    /// 新窗口事件参数
    /// </summary>
    public class WebBrowserExtendedNavigatingEventArgs : CancelEventArgs
    {
        public WebBrowserExtendedNavigatingEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }
    }

    /// <summary>
    /// 导航出错事件参数
    /// </summary>
    public class WebBrowserNavigateErrorEventArgs : EventArgs
    {
        public WebBrowserNavigateErrorEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }
    }
}
