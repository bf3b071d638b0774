/*
 * Helpers for the WPF views. ToColor turns a hex string into a Color, and GetFileIcon fetches the
 * icon the shell shows for a file extension through SHGetFileInfo. ChangeBitmapToImageSource turns
 * a GDI+ Bitmap into a frozen WPF ImageSource.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DrataVik
{
    /// <summary>
    /// 公共方法
    /// </summary>
    public static class PublicFunction
    {
        #region 颜色
        /// <summary>
        /// "#AARRGGBB"（# 可省）转颜色
        /// </summary>
        public static System.Windows.Media.Color ToColor(string colour)
        {
            // A missing '#' is added, so "FF000000" and "#FF000000" parse the same; the converter
            // throws FormatException for text it cannot read, and a null string fails at
            // StartsWith before any conversion.
            return (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(colour.StartsWith("#") ? colour : "#" + colour);
        }
        #endregion

        #region 文件图标
        /// <summary>
        /// The sequential Unicode layout matches the wide-character structure that SHGetFileInfo
        /// fills; 260 and 80 are the fixed character sizes of its two string buffers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x1;
        /// <summary>
        /// With SHGFI_USEFILEATTRIBUTES the shell treats the path as a name only, so an extension
        /// like ".zip" works without such a file existing; FILE_ATTRIBUTE_NORMAL is the attribute
        /// it assumes.
        /// </summary>
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// 系统为该扩展名（如 ".zip"）显示的图标
        /// </summary>
        public static Icon GetFileIcon(string extension, bool large)
        {
            SHFILEINFO info = new SHFILEINFO();
            // SHGFI_LARGEICON is zero, so a large icon is what comes back unless large is false
            // and SHGFI_SMALLICON is or-ed in.
            SHGetFileInfo(extension, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), SHGFI_ICON | SHGFI_USEFILEATTRIBUTES | (large ? SHGFI_LARGEICON : SHGFI_SMALLICON));
            // Icon.FromHandle does not own the handle, so a clone is taken before DestroyIcon
            // frees the shell's handle; the caller owns the returned Icon.
            Icon icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
            DestroyIcon(info.hIcon);
            return icon;
        }
        #endregion

        #region 图片
        /// <summary>
        /// Bitmap 转 WPF 图片（保留透明）
        /// </summary>
        public static ImageSource ChangeBitmapToImageSource(Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // PNG keeps the alpha channel, and the stream is rewound so the decoder reads from
                // the start.
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes the whole stream inside EndInit, which is what lets the using
                // block dispose the stream before the image is used.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                // Freezing makes the image read-only and usable from threads other than the one
                // that built it.
                image.Freeze();
                return image;
            }
        }
        #endregion
    }
}
