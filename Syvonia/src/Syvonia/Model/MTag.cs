/*
 * Bundles a set of WPF elements: two grids, a border, two images, a title text block and an
 * ExtendedWebBrowser, plus a WebWindow reference. Each element except the WebWindow is created
 * when an Mtag is constructed, so callers can configure and arrange them without null checks.
 * Every property is a plain read/write of its backing field.
 */
using System.Windows.Controls;

namespace Syvonia.Model
{
    public class Mtag
    {
        /// <summary>
        /// Each setter only swaps the stored reference; nothing here attaches the new element to a
        /// parent or removes the old one from wherever it was placed.
        /// </summary>
        public Grid Gridwp
        {
            get { return _Gridwp; }
            set { _Gridwp = value; }
        }
        private Grid _Gridwp = new Grid();

        public Border Border
        {
            get { return _Border; }
            set { _Border = value; }
        }
        private Border _Border = new Border();

        public Grid Grid
        {
            get { return _Grid; }
            set { _Grid = value; }
        }
        private Grid _Grid = new Grid();

        public Image ImageLogo
        {
            get { return _ImageLogo; }
            set { _ImageLogo = value; }
        }
        private Image _ImageLogo = new Image();

        public TextBlock TextBlockTitle
        {
            get { return _TextBlockTitle; }
            set { _TextBlockTitle = value; }
        }
        private TextBlock _TextBlockTitle = new TextBlock();

        public Image ImagBut
        {
            get { return _ImagBut; }
            set { _ImagBut = value; }
        }
        private Image _ImagBut = new Image();

        public ExtendedWebBrowser WebBrowser
        {
            get { return _WebBrowser; }
            set { _WebBrowser = value; }
        }
        private ExtendedWebBrowser _WebBrowser = new ExtendedWebBrowser();

        /// <summary>
        /// Unlike the other members, no instance is created here, so WebWindow reads as null until
        /// a caller assigns it.
        /// </summary>
        private WebWindow _WebWindow;

        public WebWindow WebWindow
        {
            get { return _WebWindow; }
            set { _WebWindow = value; }
        }

    }
}
