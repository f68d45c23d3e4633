/*
 * Wraps one entry of a file-selection list: a directory, a file, or a network drive known only by
 * its display name. Which of m_DI, m_FI and NetworkDriveName is set decides every display
 * property, and a directory is always checked first. Thumbnails are loaded lazily and cached in
 * m_ImageThumbnail. Supported files are rendered on a BackgroundWorker, which raises
 * PropertyChanged for IsThumbnailFlipped and ImageThumbnail when it finishes and then calls an
 * optional callback. Reading ImageSmall or ImageLarge cancels a pending load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.ModernUI.Presentation;
using System.Drawing;
using GALDEVIO.Zaldavex.BasicCLRLib.APIHelpers;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
	class SPAFileInfo : INotifyPropertyChanged
	{
		public FileInfo m_FI;
		public DirectoryInfo m_DI;
		public string m_strShortcutPath;

        // static strings, that will be translated by text manager
		static string s_strFolder = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_Folder);
		static string s_strFile = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_FileOnly);
		static string s_strNetworkDrive = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_NetworkDrive);
		static string s_strKB = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_KB);
		/// <summary>
		/// One converter per entry, used for the 16, 48 and 200 pixel icons and for every thumbnail
		/// fallback.
		/// </summary>
		public FileToIconConverter m_FileToIconConv = new FileToIconConverter();

        private FileSelectionControl m_ParentControl;

        /// <summary>
        /// Only this constructor lets the caller choose IsNodeVisible; the other two always set it
        /// to true.
        /// </summary>
        public SPAFileInfo(FileSelectionControl u_Control, DirectoryInfo u_DI, bool u_boVisible)
        {
            m_ParentControl = u_Control;
            IsNodeVisible = u_boVisible;
            m_DI = u_DI;
        }

        public SPAFileInfo(FileSelectionControl u_Control, FileInfo u_FI, string u_strShortcutPath)
        {
            m_ParentControl = u_Control;
            IsNodeVisible = true;
            m_FI = u_FI;
            m_strShortcutPath = u_strShortcutPath;
        }

        /// <summary>
        /// Network-drive entry: m_DI and m_FI stay null, so the display name also serves as Name
        /// and FullName.
        /// </summary>
        public SPAFileInfo(FileSelectionControl u_Control, string u_strDisplayedName)
        {
            m_ParentControl = u_Control;
            IsNodeVisible = true;
            NetworkDriveName = u_strDisplayedName;
        }

        public string NetworkDriveName { get; set; }

		#region standard properties

		/// <summary>
		/// Names longer than 120 characters are cut to their first 120 plus "...", so a
		/// 130-character name shows as 123 characters.
		/// </summary>
		public string Name //      always defined
		{
			get
			{
				if (m_DI != null && m_DI.Name != null)
				{
                     if (m_DI.Name.Length > 120)
                         return (m_DI.Name.Substring(0, 120) + "...");
					return (m_DI.Name);
				}
				if (m_FI != null && m_FI.Name != null)
				{
					if (m_FI.Name.Length > 120)
                         return (m_FI.Name.Substring(0, 120) + "...");
					return (m_FI.Name);
				}
				return NetworkDriveName;
			}
		}

		/// <summary>
		/// The extension's leading dot is removed and the rest upper-cased, so ".pdf" gives "PDF "
		/// followed by the translated file text.
		/// </summary>
		public string Type //      empty for a file without extension
		{
			get
			{
				if (m_DI != null)
	                return s_strFolder;
				if (m_FI != null && !string.IsNullOrEmpty(m_FI.Extension))
					return m_FI.Extension.Remove(0,1).ToUpper() + " " + s_strFile;
                if (!string.IsNullOrEmpty(NetworkDriveName))
                    return s_strNetworkDrive;
                return "";
            }
		}

		public string Date //	   empty for a network drive
		{
			get
			{
                if (m_DI != null)
                {
	                return m_DI.LastWriteTime.ToString("g");
                }
				if (m_FI != null)
				{
	                return m_FI.LastWriteTime.ToString("g");
                }
                return "";
			}
		}

		/// <summary>
		/// Divides the byte count by 1024 with a floor of 1 and formats with group separators and
		/// no decimals: 1,536,000 bytes gives "1,500", and a 100-byte file still shows "1".
		/// </summary>
		public string Size //       empty for directories
		{
			get
			{
	            if (m_DI != null)
		            return "";
				if (m_FI != null)
	                return String.Format("{0:#,#} " + s_strKB, Math.Max(m_FI.Length / 1024.0, 1.0));
                return "";
	        }
		}

		/// <summary>
		/// The size comparers use this raw value rather than the rounded Size text.
		/// </summary>
		public long SizeBytes //    0 for directories
		{
			get
			{
				if (m_FI == null)
	                return 0;
				return m_FI.Length;
            }
        }

        public string FullName
        {
	        get 
	        { 
					if (m_DI != null && m_DI.FullName != null)
						return m_DI.FullName;
					if (m_FI != null && m_FI.FullName != null)
						return m_FI.FullName;
	                return NetworkDriveName;
	        }
        }
		#endregion

		#region visual properties

		/// <summary>
		/// In the last line m_DI is already known to be null, so the file's path is the one passed
		/// to the converter.
		/// </summary>
		public ImageSource ImageSmall   //  may be null for directories
		{
			get
			{
				if (m_LoadThumbnailWorker != null)
					m_LoadThumbnailWorker.CancelAsync();
				if (m_DI != null ||
                   !string.IsNullOrEmpty(NetworkDriveName))
					return null;
				return m_FileToIconConv.GetImage(m_DI != null ? m_DI.FullName : m_FI.FullName, 16);
			}
		}

		public ImageSource ImageLarge   //  may be null for directories
		{
			get
			{
				if (m_LoadThumbnailWorker != null)
					m_LoadThumbnailWorker.CancelAsync();
				if (m_DI != null ||
                   !string.IsNullOrEmpty(NetworkDriveName))
					return null;
				return m_FileToIconConv.GetImage(m_DI != null ? m_DI.FullName : m_FI.FullName, 48);
            }
		}

        /// <summary>
        /// Stays null until a load produces an image, so the next read retries the load.
        /// </summary>
        private ImageSource m_ImageThumbnail;
		/// <summary>
		/// Callback for the running worker; it is invoked once on success and then cleared.
		/// </summary>
		private GetImageThumbnailCB m_GetImageThumbnail;
		private BackgroundWorker m_LoadThumbnailWorker;
		/// <summary>
		/// True only when the current thumbnail came from pattern overview data; every
		/// LoadThumbnail call resets it to false.
		/// </summary>
		private bool m_boThumbnailFlipped;

		/// <summary>
		/// While a worker is running this returns null; the completion notification makes bindings
		/// read it again.
		/// </summary>
		public ImageSource ImageThumbnail   //  may be null for directories
		{
			get
			{
				if (m_ImageThumbnail == null)
					m_ImageThumbnail = LoadThumbnail(null, ref m_boThumbnailFlipped);
                return m_ImageThumbnail;
			}
		}

		/// <summary>
		/// Returns only the cached image and never starts a load.
		/// </summary>
		public ImageSource ImageThumbnailOnly   //  may be null for files without thumbnails
		{
			get
			{
                return m_ImageThumbnail;
			}
		}

		/// <summary>
		/// When a thumbnail is already cached, it is returned directly and the callback is not
		/// invoked.
		/// </summary>
		public ImageSource GetImageThumbnail(GetImageThumbnailCB u_GetImageThumbnail)  //  may be null for directories
		{
			if (m_ImageThumbnail == null)
				m_ImageThumbnail = LoadThumbnail(u_GetImageThumbnail, ref m_boThumbnailFlipped);
            
			return m_ImageThumbnail;
		}

		/// <summary>
		/// Does the same as StopThumbnailRendering.
		/// </summary>
		public void AbortThumbnailRendering()
		{
			if (m_LoadThumbnailWorker != null)
				m_LoadThumbnailWorker.CancelAsync();
		}

		/// <summary>
		/// Directories and network drives get null. Four listed extensions, and files that
		/// FileSelectionHelpers.SupportedOverviews rejects, get a 200-pixel icon synchronously,
		/// which the caller caches. Any other file starts a worker on its path and returns null.
		/// </summary>
		private ImageSource LoadThumbnail(GetImageThumbnailCB u_GetImageThumbnail, ref bool u_rboFlipped)
		{
            u_rboFlipped = false;
			
            if (m_DI != null ||
               !string.IsNullOrEmpty(NetworkDriveName))
				return null;
            
			if (m_FI != null)
			{
				string strFileName = m_DI != null ? m_DI.FullName : m_FI.FullName;
			
				if (m_FI.Extension.ToLower() == ".cjb" ||
					m_FI.Extension.ToLower() == ".ejb" ||
					m_FI.Extension.ToLower() == ".ejt" ||
					m_FI.Extension.ToLower() == ".i40" ||
					!FileSelectionHelpers.SupportedOverviews(strFileName))
					return m_FileToIconConv.GetImage(strFileName, 200);	
				
				// A load already running for this entry is reused; its result arrives through the
				// change notification.
				if (m_LoadThumbnailWorker != null && m_LoadThumbnailWorker.IsBusy)
				{
					// The callback is replaced only when a non-null one is given, so a plain
					// ImageThumbnail read does not drop a pending callback.
					if (u_GetImageThumbnail != null)
						m_GetImageThumbnail = u_GetImageThumbnail;
					return null;
				}
				// load it asynchronously, since it could take some seconds !!!
				m_GetImageThumbnail = u_GetImageThumbnail;
				// A fresh worker is created for each load; the earlier one, no longer busy, is
				// dropped.
				m_LoadThumbnailWorker = new BackgroundWorker();
				m_LoadThumbnailWorker.WorkerSupportsCancellation = true;
				m_LoadThumbnailWorker.DoWork += new DoWorkEventHandler(LoadThumbnailWorker_DoWork);
				m_LoadThumbnailWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoadThumbnailWorker_Completed);
				m_LoadThumbnailWorker.RunWorkerAsync(strFileName);
			}	
			return null;
		}

		/// <summary>
		/// Runs off the UI thread. Cancellation is checked only before rendering starts. The result
		/// is frozen so it can be used on the UI thread. Any exception is replaced by the
		/// NoValidOverview resource bitmap, and the GDI handle from GetHbitmap is released in
		/// finally.
		/// </summary>
		private void LoadThumbnailWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				if (e.Cancel || m_LoadThumbnailWorker.CancellationPending)
					return;
				e.Result = GetOverviewOfLyrOrImportFile((string)e.Argument, ref m_boThumbnailFlipped);
				if (e.Result != null)
					(e.Result as ImageSource).Freeze();																
			}
			catch (Exception)
			{
				System.Drawing.Bitmap bmp = global::WPFControlLib.Properties.Resources.NoValidOverview;
				IntPtr hBmp = bmp.GetHbitmap();
				try
                {
					e.Result = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBmp, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromWidthAndHeight(bmp.Width, bmp.Height));
                }
                finally
                {
					Gdi32.DeleteObject(hBmp);
                }
                if (e.Result != null)
					(e.Result as ImageSource).Freeze();
            }
		}

		/// <summary>
		/// A cancelled or failed run changes nothing and keeps the stored callback. A successful
		/// run with a null result still raises both notifications, but the cache stays empty.
		/// </summary>
		private void LoadThumbnailWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
		{
			if (!e.Cancelled && e.Error == null)
			{
				if (e.Result != null)
					m_ImageThumbnail = (ImageSource)e.Result;
				OnPropertyChanged("IsThumbnailFlipped");
				OnPropertyChanged("ImageThumbnail");
				if (m_GetImageThumbnail != null)
					m_GetImageThumbnail(this, m_boThumbnailFlipped);
				m_GetImageThumbnail = null;
			}
		}
		/// <summary>
		/// Network drives show the folder glyph just as directories do.
		/// </summary>
		public Visibility IsFolderVisibility
		{
			get
			{
				return m_DI != null || !string.IsNullOrEmpty(NetworkDriveName) ? Visibility.Visible : Visibility.Collapsed;
            }
		}

		public Visibility IsFileVisibility
		{
			get
			{
				return m_FI != null ? Visibility.Visible : Visibility.Collapsed;
			}
        }

		/// <summary>
		/// Parent != null excludes drive roots, so a hidden attribute on a root is not reported.
		/// </summary>
		public bool IsHiddenDir   //  s.a. file selection type
		{
			get
			{
                DirectoryInfo dirInfo = m_DI;
				return (dirInfo != null && dirInfo.Parent != null && (dirInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden);
			}
		}

		public bool IsNodeVisible { get; set; }

		/// <summary>
		/// Asks PatternTools for a width-by-height block of 32-bit pixels. A zero size or null
		/// pointer falls back to reading the file as a picture. The block is copied into a managed
		/// array, freed with FreeCoTaskMem, and the flipped flag is set.
		/// </summary>
		private ImageSource GetOverviewOfLyrOrImportFile(string u_strFileName, ref bool u_rboFlipped)
		{
			try
			{
				using (System.Drawing.Graphics gfx = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero))
				{
					uint uiScreenSizeX, uiScreenSizeY;
					IntPtr pData;
					PatternTools.GetPatternOverview(u_strFileName, out uiScreenSizeX, out uiScreenSizeY, out pData);

					if (uiScreenSizeX == 0 || uiScreenSizeY == 0 || pData == IntPtr.Zero)
						return GetOverviewOfFile(u_strFileName, ref u_rboFlipped);  // try picture file (if parameter was valid)

					// copy image to CLR memory and release HGBLOB
					int[] iBitmap = new int[uiScreenSizeX * uiScreenSizeY];
					System.Runtime.InteropServices.Marshal.Copy(pData, iBitmap, 0, (Int32)(uiScreenSizeX * uiScreenSizeY));
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pData);
					u_rboFlipped = true;

					// In the dark theme each row is scanned from its right end. Pixels equal to
					// the system 3D-face colour are replaced until the first different pixel, so
					// only the trailing background of each row is recoloured.
					if (AppearanceManager.Current.ThemeSource == AppearanceManager.DarkThemeSource)
					{
						int iBKGround = User32.GetSysColor(15/*COLOR_3DFACE*/);
						int iReplace = BitConverter.ToInt32(new byte[] { 66, 66, 66, 0 }, 0);
						for (int iYPos = (Int32)uiScreenSizeY - 1; iYPos >= 0; iYPos--)
							for (int iXPos = (Int32)uiScreenSizeX - 1; iXPos >= 0; iXPos--)
							{
								if (iBitmap[iYPos * uiScreenSizeX + iXPos] != iBKGround)
									break;
								iBitmap[iYPos * uiScreenSizeX + iXPos] = iReplace;
							}
					}

					// The stride is four bytes per Bgr32 pixel, so a 200-pixel-wide overview has
					// rows of 800 bytes. The screen's DPI comes from the desktop Graphics object.
					return BitmapSource.Create((Int32)uiScreenSizeX, (Int32)uiScreenSizeY, gfx.DpiX, gfx.DpiY, System.Windows.Media.PixelFormats.Bgr32, null, iBitmap, (Int32)uiScreenSizeX * 4);
                }
			}
			catch (Exception) // invalid arguments
			{
				// Any exception, including one from the picture fallback path, yields the
				// 200-pixel icon.
				return m_FileToIconConv.GetImage(u_strFileName, 200);
			}
		}

		/// <summary>
		/// Scales by the smaller of the two ratios so the image fits 230 by 215. A 1000 by 500
		/// picture gets factors 0.23 and 0.43, uses 0.23, and becomes 230 by 115. Files that
		/// System.Drawing cannot read fall back to the 200-pixel icon.
		/// </summary>
		private ImageSource GetOverviewOfFile(string u_strFileName, ref bool u_rboFlipped)
		{
			try
			{
				System.Drawing.Image img = System.Drawing.Image.FromFile(u_strFileName);
				int width_Img = img.Width;
				int height_Img = img.Height;

                // scale proportionally, so the image fits into 230 * 215
				int iGivenWidth = 230;
				int iGivenHeight = 215;
				double dbWidthSc = (double)iGivenWidth / (double)width_Img;
				double dbHeightSc = (double)iGivenHeight / (double)height_Img;

                double dbFactor = dbWidthSc <= dbHeightSc ? dbWidthSc : dbHeightSc;

				width_Img = (int)(width_Img * dbFactor);
				height_Img = (int)(height_Img * dbFactor);

				System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(width_Img, height_Img);
				System.Drawing.Graphics gfx = System.Drawing.Graphics.FromImage(bmp);
					gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bicubic;
					gfx.DrawImage(img, 0, 0, width_Img, height_Img);
				gfx.Dispose();
				img.Dispose();

				IntPtr hBmp = bmp.GetHbitmap();
				try
                {
					BitmapSource bmpSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBmp, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromWidthAndHeight(bmp.Width, bmp.Height));
					u_rboFlipped = false;
                    return bmpSource;
                }
                finally
                {
					Gdi32.DeleteObject(hBmp);
                }
            }
			catch (Exception) // invalid arguments
			{
				return m_FileToIconConv.GetImage(u_strFileName, 200);
            }
        }

		/// <summary>
		/// Raised together with ImageThumbnail on completion, so bindings can read it alongside the
		/// new image.
		/// </summary>
		public bool IsThumbnailFlipped
		{
			get
            {
				return m_boThumbnailFlipped;
			}
		}

		#endregion
			
        #region "INotifyPropertyChanged implementation"
			
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The handler is copied to a local so an unsubscription between the null check and the
		/// call cannot cause a null invocation.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			VerifyPropertyName(propertyName);

			var eventHandler = PropertyChanged;
			if (eventHandler != null)
			{
				eventHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Calls are compiled only in DEBUG builds. It throws only when ThrowOnInvalidPropertyName
		/// is true, which a subclass can arrange by overriding it.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		[System.Diagnostics.DebuggerStepThrough]
		public void VerifyPropertyName(string propertyName)
		{
			// Verify that the property name matches a real,  
			// public, instance property on this object.
			if (TypeDescriptor.GetProperties(this)[propertyName] == null)
			{
				string msg = "Invalid property name: " + propertyName;

				if (ThrowOnInvalidPropertyName)
					throw new Exception(msg);
			}
		}

		protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
			
		#endregion //INotifyPropertyChanged implementation

		public void StopThumbnailRendering()
		{
			if (m_LoadThumbnailWorker != null)
				m_LoadThumbnailWorker.CancelAsync();
        }
    
		/// <summary>
		/// Receives the entry whose thumbnail finished and whether that thumbnail came from pattern
		/// overview data.
		/// </summary>
		public delegate void GetImageThumbnailCB(SPAFileInfo u_Info, bool u_boFlipped);
	}
}
