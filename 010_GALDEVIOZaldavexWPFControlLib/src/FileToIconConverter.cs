using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// Gives the shell icon of a file as ImageSource: 16 and smaller the small icon, else the large
    /// one scaled to the asked size. Null where the shell has no icon.
    /// </summary>
    public class FileToIconConverter : IValueConverter
    {
        public ImageSource GetImage(string u_strFileName, int u_inSize)
        {
            Shell32.SHFILEINFO shinfo = new Shell32.SHFILEINFO();
            uint uiFlags = Shell32.SHGFI_ICON | (u_inSize <= 16 ? Shell32.SHGFI_SMALLICON : Shell32.SHGFI_LARGEICON);
            Shell32.SHGetFileInfo(u_strFileName, 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), uiFlags);
            if (shinfo.hIcon == IntPtr.Zero)
                return null;
            try
            {
                BitmapSource icon = Imaging.CreateBitmapSourceFromHIcon(shinfo.hIcon, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(u_inSize, u_inSize));
                icon.Freeze();
                return icon;
            }
            finally
            {
                User32.DestroyIcon(shinfo.hIcon);
            }
        }

        /// <summary>
        /// value: the file path; parameter: the size as number or text (16 when missing).
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strFile = value as string;
            if (string.IsNullOrEmpty(strFile))
                return null;
            int inSize = parameter == null ? 16 : System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
            return GetImage(strFile, inSize);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
