/*
 * Models one node of a folder tree for a file-selection control: a real directory or drive root,
 * the computer root that lists drives, the network root that lists computers, or a computer that
 * lists its shares. Children are loaded in one of two ways. LoadSubTree(null) fills the bound
 * Directories and Files collections directly on the caller's thread. LoadSubTreeBackground runs
 * LoadSubTree on a BackgroundWorker that fills the LoadedDirs and LoadedFiles staging lists, and
 * RunWorkerCompleted then copies them into the bound collections. IsLoaded, IsLoadedBackground and
 * a termination event keep the two paths from overlapping, and every child inherits this node's
 * filter, search string and show flags.
 */
using System;
using System.Windows;
using GALDEVIO.Zaldavex.BasicCLRLib.RegistryWPF;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System.Windows.Media.Animation;
using System.Threading;
using Path = System.IO.Path;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
	/// <summary>
	/// Only the Is… flag properties below raise PropertyChanged, and only when the value actually
	/// changes. The Visibility properties and the collections rely on the collection notifications
	/// or on a rebind.
	/// </summary>
	class DirectoryRecord : INotifyPropertyChanged
	{
		public string DisplayNameWithoutInfo {
			get{ return m_strDisplayNameWithoutInfo;}
			set {m_strDisplayNameWithoutInfo = value;}
		}
		public string DisplayNameFavorites {
			get{ return m_strDisplayNameFavorites;}
			set {m_strDisplayNameFavorites = value;}
		}
		/// <summary>
		/// Reading Info starts a background load of the children when none has completed. The
		/// getter still returns m_Info at once, without waiting. Setting Info clears IsLoaded, so
		/// the next read loads the new directory.
		/// </summary>
		public DirectoryInfo Info
		{
			get
			{ 
				if (!IsLoaded)
					LoadSubTreeBackground();

				return m_Info;
			}
			set
			{
				m_Info = value;
				IsLoaded = false;
			}
		}

		/// <summary>
		/// Picks the first available source: the favorites name, then the directory name, then
		/// DisplayNameWithoutInfo, and otherwise null. A 130-character folder name is cut to its
		/// first 120 characters plus "...", giving 123 characters.
		/// </summary>
		public string DisplayName
		{
			get
			{
				if (!String.IsNullOrEmpty(m_strDisplayNameFavorites))
					return m_strDisplayNameFavorites;

				if(m_Info != null && m_Info.Name != null)
				{
					if (m_Info.Name.Length > 120)
						return m_Info.Name.Substring(0, 120) + "...";
						
					return m_Info.Name;
				}

				if (!String.IsNullOrEmpty(m_strDisplayNameWithoutInfo))
					return m_strDisplayNameWithoutInfo;
				return null;
			}
		}

		/// <summary>
		/// Lets a caller show other text, such as a drive label, while DisplayName keeps the
		/// underlying name. An empty or null value falls back to DisplayName.
		/// </summary>
		public string DisplayNameEx
		{
			get
			{
				if (!String.IsNullOrEmpty(m_strDisplayNameEx))
					return m_strDisplayNameEx;
				else
					return DisplayName;
			}
			set
			{
				m_strDisplayNameEx = value;
			}
		}

		public DriveInfo Drive { get; set; }

		public bool IsLoaded { get; set; }
		public bool IsLoadedBackground { get; set; }
		public bool IsRecentPlace { get; set; }
		public bool IsRecentFile { get; set; }

		public bool IsFavorite { get; set; }

		/// <summary>
		/// Starts as true (see m_boIsReady). LoadSubTree sets it to false for drives that report
		/// not ready.
		/// </summary>
		public bool IsReady{ get{ return m_boIsReady;}
							 set{ 
								if (m_boIsReady!=value)
								{
									m_boIsReady=value;
									OnPropertyChanged("IsReady");
								}
							}}

		public bool IsCDROM{ get{ return m_boIsCDROM;}
							 set{ 
								if (m_boIsCDROM!=value)
								{
									m_boIsCDROM=value;
									OnPropertyChanged("IsCDROM");
								}
							}}

		public bool IsNetworkRoot{ get{ return m_boIsNetworkRoot;}
							 set{ 
								if (m_boIsNetworkRoot!=value)
								{
									m_boIsNetworkRoot=value;
									OnPropertyChanged("IsNetworkRoot");
								}
							}}

		public bool IsThisPCRoot{ get{ return m_boIsThisPCRoot;}
							 set{ 
								if (m_boIsThisPCRoot!=value)
								{
									m_boIsThisPCRoot=value;
									OnPropertyChanged("IsThisPCRoot");
								}
							}}

		public bool IsNodeExpanded { get{ return m_boExpanded;} 
									 set{ 
										if(m_boExpanded!=value)
										{
											m_boExpanded = value;
											OnPropertyChanged("IsNodeExpanded");
										}
									 }}
		public bool IsNodeSelected { get{ return m_boSelected;} 
									 set{ 
										if(m_boSelected!=value)
										{
											m_boSelected = value;
											OnPropertyChanged("IsNodeSelected");
										}
									 }}
		public bool IsNodeVisible { get{ return m_boIsNodeVisible;} 
									 set{ 
										if(m_boIsNodeVisible!=value)
										{
											m_boIsNodeVisible = value;
											OnPropertyChanged("IsNodeVisible");
										}
									 }}
		public ObservableCollectionEx<SPAFileInfo> Files { get{ return m_Files;}}
		public List<SPAFileInfo> LoadedFiles {get{ return m_LoadedFiles;}
											  set{ m_LoadedFiles = value;}}

		public ObservableCollectionEx<DirectoryRecord> Directories { get{ return m_Directories;}}
		public List<DirectoryRecord> LoadedDirs {get{ return m_LoadedDirectories;}
												 set{ m_LoadedDirectories = value;}}



		/// <summary>
		/// The root-node Visibility properties below share one test: no Info, or Info without a
		/// parent (a drive root), and no favorites name. Each then checks its own flag combination,
		/// so at most one of Network, ThisPC, Drive, UnmappedDrive and CDROM is visible for a node.
		/// Each reads Info, and reading Info can start a background load of this node.
		/// </summary>
		public Visibility IsNetworkVisibility {get{if((Info == null || Info.Parent == null) && (string.IsNullOrEmpty(DisplayNameFavorites) && IsNetworkRoot))
														return Visibility.Visible;
													else
														return Visibility.Collapsed;}}

		public Visibility IsThisPCVisibility {get{if((Info == null || Info.Parent == null) && (string.IsNullOrEmpty(DisplayNameFavorites) && IsThisPCRoot))
														return Visibility.Visible;
													else
														return Visibility.Collapsed;}}

		/// <summary>
		/// A drive icon shows only for a ready root that is none of CD-ROM, network, computer or
		/// recent. IsUnmappedDriveVisibility below is the same test for a drive that is not ready.
		/// </summary>
		public Visibility IsDriveVisibility {get{if((Info == null || Info.Parent == null) && (string.IsNullOrEmpty(DisplayNameFavorites) && IsReady && !IsRecentFile && !IsRecentPlace && !IsCDROM && !IsNetworkRoot && !IsThisPCRoot))
														return Visibility.Visible;
													else
														return Visibility.Collapsed;}}

		public Visibility IsUnmappedDriveVisibility {get{if((Info == null || Info.Parent == null) && (string.IsNullOrEmpty(DisplayNameFavorites) && !IsReady && !IsRecentFile && !IsRecentPlace && !IsCDROM && !IsNetworkRoot && !IsThisPCRoot))
														return Visibility.Visible;
													else
														return Visibility.Collapsed;}}

		/// <summary>
		/// Unlike the drive test, this one ignores IsReady, so a CD-ROM root shows this icon
		/// whether or not a disc is present.
		/// </summary>
		public Visibility IsCDROMVisibility {get{if((Info == null || Info.Parent == null) && (string.IsNullOrEmpty(DisplayNameFavorites) && !IsRecentFile && !IsRecentPlace && IsCDROM && !IsNetworkRoot && !IsThisPCRoot))
														return Visibility.Visible;
													else
														return Visibility.Collapsed;}}

		public Visibility IsFavoriteVisibility {get{if(!String.IsNullOrEmpty(DisplayNameFavorites) && IsFavorite)
														return Visibility.Visible;
													else
														return Visibility.Collapsed;}}
		public Visibility IsRecentVisibility {get{if(IsRecentFile)
														return Visibility.Visible;
													else
														return Visibility.Collapsed;}}
		public Visibility IsRecentPlaceVisibility {get{if(!String.IsNullOrEmpty(DisplayNameFavorites) && IsRecentPlace)
															return Visibility.Visible;
														else
															return Visibility.Collapsed;}}
		/// <summary>
		/// True only for a non-root directory, one that has a parent, that is not a recent entry. A
		/// drive root therefore never gets the folder icon.
		/// </summary>
		public Visibility IsFolderVisibility {get{if((Info != null && Info.Parent != null) && !IsRecentFile && !IsRecentPlace)
														return Visibility.Visible;
													else
														return Visibility.Collapsed;}}

		/// <summary>
		/// Roots and favorites count as non-folders, even a favorite that points at an ordinary
		/// directory.
		/// </summary>
		public bool IsFolder {get{if((Info == null || Info.Parent == null) || IsFavorite)
										return false;
									else
										return true;}}
		/// <summary>
		/// Reads Info once into a local, so only one background-load check runs. Roots are never
		/// reported as hidden.
		/// </summary>
		public bool IsHiddenDir {get{
										DirectoryInfo info = Info;
										if(info == null || info.Parent == null)
											return false;
										else
											return (info.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
									}}

		/// <summary>
		/// These show flags are copied into every child record that LoadSubTree creates, so a whole
		/// subtree shares one visibility policy.
		/// </summary>
		public bool ShowHiddenFiles { get; set; }
		public bool ShowSystemFiles { get; set; }
		public bool ShowHiddenDirs { get; set; }
		public bool ShowSystemDirs { get; set; }

		public DirectoryRecord ParentItem { get; set; }


		/// <summary>
		/// m_strSearchString holds '*'-separated name fragments. m_aFilter holds regular-expression
		/// patterns tested against file extensions; null means no extension filter.
		/// </summary>
		FileSelectionControl m_ParentControl;
		string m_strSearchString;
		string[] m_aFilter;

		bool m_boDetailedLOGOptionActive;
		DirectoryInfo m_Info;
		string m_strDisplayNameWithoutInfo = "";
		string m_strDisplayNameFavorites = "";
		string m_strDisplayNameEx;
		bool m_boIsReady=true;
		bool m_boIsCDROM;
		bool m_boIsNetworkRoot;
		bool m_boIsThisPCRoot;
		bool m_boExpanded;
		bool m_boSelected;
		bool m_boIsNodeVisible=true;

		/// <summary>
		/// DoWork sets this event when it finishes, whether it succeeds, is cancelled or throws.
		/// Code that cancels a worker waits on it so the old worker has stopped writing the staging
		/// lists before they are cleared. It is a manual-reset event, so it stays signaled until
		/// the Reset in LoadSubTreeBackground.
		/// </summary>
		ManualResetEvent	m_LoadTreeBgWorkerTerminationEvent = new ManualResetEvent(false);
		BackgroundWorker	m_LoadTreeBgWorker;

		/// <summary>
		/// Files and Directories are the collections the view binds to. LoadedFiles and LoadedDirs
		/// are staging lists that only the background path writes.
		/// </summary>
		ObservableCollectionEx<SPAFileInfo> m_Files = new ObservableCollectionEx<SPAFileInfo>();
		List<SPAFileInfo>					m_LoadedFiles = new List<SPAFileInfo>();
		ObservableCollectionEx<DirectoryRecord> m_Directories = new ObservableCollectionEx<DirectoryRecord>();
		List<DirectoryRecord>					m_LoadedDirectories = new List<DirectoryRecord>();

		/// <summary>
		/// Builds a node without a DirectoryInfo. LoadSubTree uses it for drives that are not ready
		/// and for network computers, with names set through object initializers. The filter array
		/// is copied, so later changes to the caller's array have no effect here.
		/// </summary>
		public DirectoryRecord(FileSelectionControl u_Control,
							   DirectoryRecord u_ParentItem,
							   string u_strSearchString, 
							   bool u_boVisible, 
							   bool u_boDetailedLOGOptionActive,
							   string[] u_aFilter = null,
							   bool u_boShowHiddenDirs = false,  
							   bool u_boShowHiddenFiles = false,  
							   bool u_boShowSysDirs = false,  
							   bool u_boShowSysFiles = false) 
		{
			m_ParentControl = u_Control;
			ParentItem = u_ParentItem;
			m_boDetailedLOGOptionActive = u_boDetailedLOGOptionActive;
			ShowHiddenDirs = u_boShowHiddenDirs;
			ShowHiddenFiles = u_boShowHiddenFiles;
			ShowSystemDirs = u_boShowSysDirs;
			ShowSystemFiles = u_boShowSysFiles;
			m_strSearchString = u_strSearchString;
			m_boIsNodeVisible = u_boVisible;
			if (u_aFilter != null)
			{
				m_aFilter = new string[u_aFilter.Length];
				Array.Copy(u_aFilter, m_aFilter, u_aFilter.Length);
			}
		}

		/// <summary>
		/// Takes the visibility flag before the search string, the reverse of the other
		/// constructor's order.
		/// </summary>
		public DirectoryRecord(FileSelectionControl u_Control,
							   DirectoryRecord u_ParentItem,
							   DirectoryInfo u_Info, 
							   bool u_boVisible,
							   string u_strSearchString, 
							   bool u_boDetailedLOGOptionActive,
							   string[] u_aFilter = null,
							   bool u_boShowHiddenDirs = false,  
							   bool u_boShowHiddenFiles = false,  
							   bool u_boShowSysDirs = false,  
							   bool u_boShowSysFiles = false) 
		{
			m_ParentControl = u_Control;
			ParentItem = u_ParentItem;
			m_boDetailedLOGOptionActive = u_boDetailedLOGOptionActive;
			ShowHiddenDirs = u_boShowHiddenDirs;
			ShowHiddenFiles = u_boShowHiddenFiles;
			ShowSystemDirs = u_boShowSysDirs;
			ShowSystemFiles = u_boShowSysFiles;
			m_strSearchString = u_strSearchString;
			m_boIsNodeVisible = u_boVisible;
			m_Info = u_Info;

			if (u_aFilter != null)
			{
				m_aFilter = new string[u_aFilter.Length];
				Array.Copy(u_aFilter, m_aFilter, u_aFilter.Length);
			}
		}

		/// <summary>
		/// Only stores the value. It takes effect at the next load of this node and of children
		/// created after that.
		/// </summary>
		public void SetSearchString(string u_strSearch)
		{
			m_strSearchString = u_strSearch;
		}
		
		/// <summary>
		/// Replaces the filter and discards all current and staged children, then reloads in the
		/// same mode used before. Background-loaded nodes restart the worker, synchronously loaded
		/// nodes reload at once, and unloaded nodes are only cleared. Both flags are cleared first
		/// because LoadSubTreeBackground and LoadSubTree do nothing once a flag is set. Existing
		/// child records are dropped, not updated, and the reload recreates them with the new
		/// filter.
		/// </summary>
		public void SetFilterString(string[] u_aFilter)
		{
			m_aFilter = null;

			if (u_aFilter != null)
			{
				m_aFilter = new string[u_aFilter.Length];
				Array.Copy(u_aFilter, m_aFilter, u_aFilter.Length);
			}

			if (IsLoadedBackground)
			{
				IsLoaded = false;
				IsLoadedBackground = false;

				LoadedDirs.Clear();
				LoadedFiles.Clear();
				Directories.Clear();
				Files.Clear();

				LoadSubTreeBackground();
			}
			else if (IsLoaded)
			{
				IsLoaded = false;
				IsLoadedBackground = false;

				LoadedDirs.Clear();
				LoadedFiles.Clear();
				Directories.Clear();
				Files.Clear();

				LoadSubTree(null);
			}
			else
			{
				LoadedDirs.Clear();
				LoadedFiles.Clear();
				Directories.Clear();
				Files.Clear();
			}
		}


		/// <summary>
		/// Starts a load only when neither flag is set. IsLoadedBackground is set first so that
		/// repeated reads of Info do not start a second worker.
		/// </summary>
		public void LoadSubTreeBackground()
		{
			if (IsLoaded == false && IsLoadedBackground == false)
			{
				IsLoadedBackground = true;

				// Stop any thread that may still run
                if (m_LoadTreeBgWorker != null) 
                {
                    // CancelAsync only requests a stop. WaitOne blocks until the old DoWork has
                    // returned, and returns at once if the old worker had already finished, since
                    // the event is still set.
                    m_LoadTreeBgWorker.CancelAsync();
					m_LoadTreeBgWorkerTerminationEvent.WaitOne();
                }

				LoadedDirs.Clear();
				LoadedFiles.Clear();

				// The event must be reset before the new worker starts. Otherwise a later WaitOne
				// would return while this worker is still running.
				m_LoadTreeBgWorkerTerminationEvent.Reset();
                m_LoadTreeBgWorker = new BackgroundWorker();
                m_LoadTreeBgWorker.DoWork += LoadTreeBgWorker_DoWork;
				m_LoadTreeBgWorker.RunWorkerCompleted += LoadTreeBgWorker_RunWorkerCompleted;
                m_LoadTreeBgWorker.WorkerSupportsCancellation = true;
				m_LoadTreeBgWorker.RunWorkerAsync(this);
			}
		}

		/// <summary>
		/// A null worker means a synchronous load into the bound collections. A non-null worker
		/// means a load into the staging lists that checks CancellationPending between items. The
		/// method returns false when cancelled or after an unexpected error. It returns true on
		/// success, or when access is denied, in which case the node keeps whatever was added up to
		/// that point.
		/// </summary>
		public bool LoadSubTree(BackgroundWorker u_BGWorker)
		{
			if (IsLoaded == true)
				return true;

			if(u_BGWorker == null)
			{
				// Stop background thread (should not be necessary)
				if (IsLoadedBackground == true)
				{
					m_LoadTreeBgWorker.CancelAsync();
					m_LoadTreeBgWorkerTerminationEvent.WaitOne();
					LoadedDirs.Clear();
					LoadedFiles.Clear();
				}

				// In the synchronous path IsLoaded is set before the listing starts, so a load
				// that fails partway still counts as loaded and keeps its partial children.
				IsLoaded = true;
				Directories.Clear();
				Files.Clear();
			}

			try
			{
				// A node without Info is virtual. Its DisplayNameWithoutInfo selects the computer
				// root, the network root, or, for any other non-empty name, a computer whose
				// shares are listed. An empty name produces no children and returns true.
				if (m_Info == null)
				{
					if(!String.IsNullOrEmpty(m_strDisplayNameWithoutInfo))
					{
						if (m_strDisplayNameWithoutInfo.Equals(FileSelectionControl.m_cstrMyComputer))
						{
							foreach (System.IO.DriveInfo di in System.IO.DriveInfo.GetDrives())
							{
								if (u_BGWorker != null && u_BGWorker.CancellationPending)
								{
									IsLoadedBackground = false;
									return false;
								}

								// A ready drive becomes a child rooted at the drive's root
								// directory that inherits the filter and show flags, and it also
								// gets an entry in the file list. Setting Info in the initializer
								// clears the child's IsLoaded.
								if (di.IsReady == true)
								{
									DirectoryInfo info = new DirectoryInfo(di.Name);
									if(u_BGWorker == null)
									{
										Directories.Add(new DirectoryRecord(m_ParentControl, this, m_strSearchString, true, m_boDetailedLOGOptionActive, m_aFilter, ShowHiddenDirs, ShowHiddenFiles, ShowSystemDirs, ShowSystemFiles)
																{IsReady = true,
																 IsCDROM = (di.DriveType == DriveType.CDRom),
																 Info =  info,
																 DisplayNameEx = RegistryUtil.GetDriveLabel(di)});
										Files.Add(new SPAFileInfo(m_ParentControl, info, true));
									}
									else
									{
										LoadedDirs.Add(new DirectoryRecord(m_ParentControl, this, m_strSearchString, true, m_boDetailedLOGOptionActive, m_aFilter, ShowHiddenDirs, ShowHiddenFiles, ShowSystemDirs, ShowSystemFiles)
																{IsReady = true,
																 IsCDROM = (di.DriveType == DriveType.CDRom),
																 Info =  info,
																 DisplayNameEx = RegistryUtil.GetDriveLabel(di)});
										LoadedFiles.Add(new SPAFileInfo(m_ParentControl, info, true));
									}
								}
								else
								{
									// A drive that is not ready gets a child with no Info, no
									// filter and all show flags false, and no file entry. Its
									// label through DisplayNameEx is the only text it shows, and
									// expanding it lists nothing.
									if(m_boDetailedLOGOptionActive)
										ArionGlobals.LOGFORBASE(String.Format("Info: Drive '{0}' is not ready and can not be displayed!", di.Name));

									if(u_BGWorker == null)
									{
										Directories.Add(new DirectoryRecord(m_ParentControl, this, m_strSearchString, true, m_boDetailedLOGOptionActive, null, false, false, false, false)
																{IsReady = false,
																 IsCDROM = (di.DriveType == DriveType.CDRom),
																 Info =  null,
																 DisplayNameEx = RegistryUtil.GetDriveLabel(di)});
									}
									else
									{
										LoadedDirs.Add(new DirectoryRecord(m_ParentControl, this, m_strSearchString, true, m_boDetailedLOGOptionActive, null, false, false, false, false)
																{IsReady = false,
																 IsCDROM = (di.DriveType == DriveType.CDRom),
																 Info =  null,
																 DisplayNameEx = RegistryUtil.GetDriveLabel(di)});
									}
								}															
							}						
						}
						else if (m_strDisplayNameWithoutInfo.Equals(FileSelectionControl.m_cstrNetwork))
						{
							ListNetworkComputers.ShellNetworkComputers comp = new ListNetworkComputers.ShellNetworkComputers();
							
							Stopwatch LoadTNetworkWatch = null;
							if (m_boDetailedLOGOptionActive)
								LoadTNetworkWatch = Stopwatch.StartNew();
							string[] networkComputers = comp.GetList().ToArray();
							if (m_boDetailedLOGOptionActive)
							{
								LoadTNetworkWatch.Stop();
								ArionGlobals.LOGFORBASE(String.Format("Info: Get network computers: {0} msec", LoadTNetworkWatch.ElapsedMilliseconds));
							}

							foreach(string strNetItem in networkComputers)
							{
								if (u_BGWorker != null && u_BGWorker.CancellationPending)
								{
									IsLoadedBackground = false;
									return false;
								}

								string strCompleteNetName = strNetItem;
								// Adds the leading backslashes when missing, so "PC1" becomes
								// "\\PC1". The prefixed form becomes the child's
								// DisplayNameWithoutInfo, so loading that child lists the
								// computer's shares. DisplayNameEx keeps the name as it was
								// returned.
								if(strCompleteNetName.IndexOf(@"\\", 0) != 0)
									strCompleteNetName = @"\\" + strNetItem;
								if (u_BGWorker == null)
								{
									Directories.Add(new DirectoryRecord(m_ParentControl, this, m_strSearchString, true, m_boDetailedLOGOptionActive, m_aFilter, ShowHiddenDirs, ShowHiddenFiles, ShowSystemDirs, ShowSystemFiles)
													 {DisplayNameWithoutInfo = strCompleteNetName,
													  DisplayNameEx = strNetItem});
									Files.Add(new SPAFileInfo(m_ParentControl, strCompleteNetName));
								}
								else
								{
									LoadedDirs.Add(new DirectoryRecord(m_ParentControl, this, m_strSearchString, true, m_boDetailedLOGOptionActive, m_aFilter, ShowHiddenDirs, ShowHiddenFiles, ShowSystemDirs, ShowSystemFiles)
													 {DisplayNameWithoutInfo = strCompleteNetName,
													  DisplayNameEx = strNetItem});
									LoadedFiles.Add(new SPAFileInfo(m_ParentControl, strCompleteNetName));
								}
							}
						}
						else
						{
							Stopwatch LoadTShareCollectionWatch = null;
							if (m_boDetailedLOGOptionActive)
								LoadTShareCollectionWatch = Stopwatch.StartNew();
							// The timing and log lines run only when detailed logging is on. The
							// stopwatches are created only in that case as well.
							ListNetworkComputers.ShareCollection sharecollection = ListNetworkComputers.ShareCollection.GetShares(m_strDisplayNameWithoutInfo);
							if (m_boDetailedLOGOptionActive)
							{
								LoadTShareCollectionWatch.Stop();
								ArionGlobals.LOGFORBASE(String.Format("Info: Get share collection of '{1}': {0} msec", LoadTShareCollectionWatch.ElapsedMilliseconds, m_strDisplayNameWithoutInfo));                   
							}

							if (sharecollection != null)
							{
								Stopwatch LoadTAllSharesWatch = null;
								if (m_boDetailedLOGOptionActive)
									LoadTAllSharesWatch = Stopwatch.StartNew();
								foreach (ListNetworkComputers.Share share in sharecollection)
								{
									if(u_BGWorker != null && u_BGWorker.CancellationPending)
									{
										IsLoadedBackground = false;
										return false;
									}

									// Keeps only file-system directory shares whose root exists. A
									// name containing '$' anywhere, such as "C$", is skipped, as
									// are hidden or system roots unless the matching show flag is
									// set.
									if (share.IsFileSystem == true)
									{
										if (share.ShareType == ListNetworkComputers.ShareType.FileSystemDirectory)
										{
											try
											{
												DirectoryInfo info = share.Root;
												if (info.Exists == true)
												{
													if (info.Name.LastIndexOf('$', info.Name.Length - 1) == -1)
													{
														if ( ((info.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden || ShowHiddenDirs) &&
															 ((info.Attributes & FileAttributes.System) != FileAttributes.System || ShowSystemDirs))
														{
															if(u_BGWorker == null)
															{
																Directories.Add(new DirectoryRecord(m_ParentControl, this, info, true, m_strSearchString, m_boDetailedLOGOptionActive, m_aFilter, ShowHiddenDirs, ShowHiddenFiles, ShowSystemDirs, ShowSystemFiles));
																Files.Add(new SPAFileInfo(m_ParentControl, info, true));
															}
															else
															{
																LoadedDirs.Add(new DirectoryRecord(m_ParentControl, this, info, true, m_strSearchString, m_boDetailedLOGOptionActive, m_aFilter, ShowHiddenDirs, ShowHiddenFiles, ShowSystemDirs, ShowSystemFiles));
																LoadedFiles.Add(new SPAFileInfo(m_ParentControl, info, true));
															}
														}
													}
												}
											}
											catch (UnauthorizedAccessException ue)
											{
												if(m_boDetailedLOGOptionActive)
													ArionGlobals.LOGFORBASE(String.Format("Error: Unauthorized access during LoadSubTree ( Error: {0} )", ue.Message));
												// Access denied on one share skips that share, and the
												// remaining shares are still listed.
												continue;
											}
											catch (Exception e)
											{
												if(m_boDetailedLOGOptionActive)
													ArionGlobals.LOGFORBASE(String.Format("Error: Exception during LoadSubTree ( Error: {0} )", e.Message));
												return false;
											}
										}
									}
								}
								if (m_boDetailedLOGOptionActive)
								{
									LoadTAllSharesWatch.Stop();
									ArionGlobals.LOGFORBASE(String.Format("Info: Load of all share collections of '{1}': {0} msec", LoadTAllSharesWatch.ElapsedMilliseconds, m_strDisplayNameWithoutInfo));
								}
							}
						}
					}
				}
				else
				{
					// Both listings are taken as snapshots before any filtering. Cancellation is
					// checked right after these calls, which can be slow on large or remote
					// folders.
					List<FileInfo>	 listFiles = new List<FileInfo>();
					List<DirectoryInfo>	 listDirectories = new List<DirectoryInfo>();
					listFiles.AddRange(m_Info.GetFiles());
					listDirectories.AddRange(m_Info.GetDirectories());

					if (u_BGWorker != null && u_BGWorker.CancellationPending)
					{
						IsLoadedBackground = false;
						return false;
					}

					// Insert new directories
					foreach (DirectoryInfo dirInfo in listDirectories)
					{
						if (u_BGWorker != null && u_BGWorker.CancellationPending)
						{
							IsLoadedBackground = false;
							return false;
						}

						// The snapshot can be stale, so each entry is checked again. Names
						// containing '$' are excluded, and hidden or system folders are dropped
						// unless the matching show flag allows them.
						if (dirInfo.Exists == true)
						{
							if (dirInfo.Name.LastIndexOf('$', dirInfo.Name.Length - 1) == -1)
							{
								if( ((dirInfo.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden || ShowHiddenDirs) &&
									((dirInfo.Attributes & FileAttributes.System) != FileAttributes.System || ShowSystemDirs))
								{
									if(u_BGWorker == null)
									{
										// A new DirectoryInfo is built from the full path for the
										// child rather than reusing the listed object.
										Directories.Add(new DirectoryRecord(m_ParentControl, this, new DirectoryInfo(dirInfo.FullName), true, m_strSearchString, m_boDetailedLOGOptionActive, m_aFilter, ShowHiddenDirs, ShowHiddenFiles, ShowSystemDirs, ShowSystemFiles));
									}
									else 
									{
										LoadedDirs.Add(new DirectoryRecord(m_ParentControl, this, new DirectoryInfo(dirInfo.FullName), true, m_strSearchString, m_boDetailedLOGOptionActive, m_aFilter, ShowHiddenDirs, ShowHiddenFiles, ShowSystemDirs, ShowSystemFiles));
									}

									// Every kept folder becomes a tree child, but it enters the
									// file list only if its name contains each non-empty '*'
									// fragment, ignoring case and order. With the search
									// "rep*old", "reports_old" and "oldrep" are included and
									// "reports" is not.
									bool boInclude = true;
									if (m_strSearchString != null)
									{
										foreach (string strFilterItem in m_strSearchString.Split(('*')))
										{
											if (!String.IsNullOrEmpty(strFilterItem))
												boInclude &= dirInfo.Name.ToLower().Contains(strFilterItem.ToLower());
										}
									}

									if (boInclude)
									{
										if(u_BGWorker == null)
										{
											Files.Add(new SPAFileInfo(m_ParentControl, dirInfo, true));
										}
										else
										{
											LoadedFiles.Add(new SPAFileInfo(m_ParentControl, dirInfo, true));
										}
									}											
								}
							}
						}
					}

					if (u_BGWorker != null && u_BGWorker.CancellationPending)
					{
						IsLoadedBackground = false;
						return false;
					}

					// Insert new files
					foreach (FileInfo fileInfo in listFiles)
					{
						if (u_BGWorker != null && u_BGWorker.CancellationPending)
						{
							IsLoadedBackground = false;
							return false;
						}

						if (((fileInfo.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden || ShowHiddenFiles) &&
							((fileInfo.Attributes & FileAttributes.System) != FileAttributes.System || ShowSystemFiles))
						{
							// With no filter every file passes this step. Each filter entry and an
							// appended ".lnk" are compiled as regular expressions and matched
							// anywhere in the lower-cased extension, so ".txt" also matches
							// ".atxt". An empty filter array lets only shortcuts through. A
							// pattern that is not a valid expression throws, and the outer catch
							// ends the load with false.
							bool boInclude = ((m_aFilter == null)?true:false);

							// Check extensions of filter
							if (m_aFilter != null)
							{
								string[] filters = new string[m_aFilter.Length+1];
								m_aFilter.CopyTo(filters, 0);
								filters[m_aFilter.Length] = ".lnk";  // always filter links since this extension would be the extension of a shortcut

								foreach(string strExt in filters)
								{
									System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(strExt.ToLower());
									if (reg.IsMatch(fileInfo.Extension.ToLower()))
									{
										boInclude = true;
										break;
									}
								}
							}
							
							// Check search string to filter files (not search through all the files! This need to be done by the calling user)
							if (boInclude == true && !String.IsNullOrEmpty(m_strSearchString))
							{
								foreach(string strFilterItem in m_strSearchString.Split('*'))
								{
									if(!String.IsNullOrEmpty(strFilterItem))
										boInclude &= fileInfo.Name.ToLower().Contains(strFilterItem.ToLower());
								}
							}
							
							if (boInclude == true)
							{
								bool boListFile = false;
								string strLinkTarget = null;
								// Any name containing ".lnk" is resolved through the Windows
								// Script Host shell object. It is listed only if its target is an
								// existing directory, and that target path is passed along.
								// Shortcuts to files, and shortcuts that fail to resolve, are
								// dropped without a message. Other files are listed with a null
								// link target.
								if (fileInfo.Name.ToLower().Contains(".lnk"))
								{
									// Try to find out if this is a link to a directory
									try
									{
										IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShell();
										IWshRuntimeLibrary.WshShortcut link = (IWshRuntimeLibrary.WshShortcut)shell.CreateShortcut(fileInfo.FullName);
										if ((File.GetAttributes(link.TargetPath) & FileAttributes.Directory) == FileAttributes.Directory)
										{
											if (Directory.Exists(link.TargetPath))
											{
												// Link to a directory found
												strLinkTarget = link.TargetPath;
												boListFile = true;
											}
										}
									}
									catch (Exception) 
									{
									}
								}
								else
									boListFile = true;

								if (boListFile)
								{
									if(u_BGWorker == null)
									{
										Files.Add(new SPAFileInfo(m_ParentControl, fileInfo, strLinkTarget));
									}
									else
									{
										LoadedFiles.Add(new SPAFileInfo(m_ParentControl, fileInfo, strLinkTarget));
									}
								}
							}
						}
					}
				}

				// Checking once more here means a cancel that arrives after the last item still
				// returns false, so the staging lists are not published.
				if (u_BGWorker != null && u_BGWorker.CancellationPending)
					return false;

				return true;
			}
			catch (UnauthorizedAccessException ue)
			{
				if(m_boDetailedLOGOptionActive)
					ArionGlobals.LOGFORBASE(String.Format("Error: Unauthorized access during LoadSubTree ( Error: {0} )", ue.Message));
				return true;
			}
			catch (Exception e)
			{
				if(m_boDetailedLOGOptionActive)
					ArionGlobals.LOGFORBASE(String.Format("Error: Exception during LoadSubTree ( Error: {0} )", e.Message));
				return false;
			}
		}


		/// <summary>
		/// Recurses only through children already in the bound collections. Staged items that were
		/// never published are not reached.
		/// </summary>
		public void StopThumbnailRendering()
		{
			if(m_Directories != null)
			{
				foreach (DirectoryRecord item in m_Directories)
					item.StopThumbnailRendering();
			}
			if(m_Files != null)
			{
				foreach (SPAFileInfo item in m_Files)
					item.StopThumbnailRendering();
			}
		}


		/// <summary>
		/// Runs on a worker thread. A false result from LoadSubTree is turned into e.Cancel, so the
		/// completion handler sees Cancelled and skips publishing. The termination event is set on
		/// both the success and the exception paths, so a thread waiting on it is always released.
		/// BackgroundWorker passes the rethrown exception to RunWorkerCompleted as e.Error.
		/// </summary>
		private void LoadTreeBgWorker_DoWork(object sender, DoWorkEventArgs e)
		{
		    try { 
				BackgroundWorker myBgWorker = sender as BackgroundWorker;
				if(LoadSubTree(myBgWorker))
					e.Result = true;
				else
					e.Cancel=true;
				m_LoadTreeBgWorkerTerminationEvent.Set();
			} 
			catch (Exception oEx) 
			{
				e.Result = false;
				m_LoadTreeBgWorkerTerminationEvent.Set();
				ArionGlobals.LOGFORBASE("Error: LoadTree BgWorker thread terminated unexpected due to an exception.");
				Exception SPAEx = ZaldavexExceptions.ExceptionToSPAException(oEx);	
				ZaldavexExceptions.AddLangIndepStringToException(ref SPAEx, "LoadTree BgWorker thread terminated unexpected due to an exception");
				throw (ZaldavexExceptions.ExceptionToSPAException(SPAEx));
			}
		}

		/// <summary>
		/// Events from a worker that has since been replaced are ignored, so a cancelled old load
		/// cannot overwrite newer results.
		/// </summary>
		private void LoadTreeBgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (sender != m_LoadTreeBgWorker)
				return;

			// Clearing IsLoadedBackground on cancel or error lets a later read of Info start a
			// fresh load.
			if (e.Cancelled)
			{
				IsLoadedBackground = false;
				return;
			}

		   if (e.Error != null) 
		   {
			   IsLoadedBackground = false;
			   ArionGlobals.LOGFORBASE(String.Format("Error: LoadTree BgWorker thread terminated unexpected ({0})!", e.Error.ToString()));
			   ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e.Error));
			   return;	
			} 
			IsLoadedBackground = true;

			// LoadSubTree terminated successful, insert files and subfolders 
			// and change IsLoadedBackGround
			if(!IsLoaded)
			{
				Directories.Clear();
				Files.Clear();

				for(int i=0; i<LoadedDirs.Count; i++)
				{
					Directories.Add(LoadedDirs[i]);
				}
				for(int i=0; i<LoadedFiles.Count; i++)
				{
					Files.Add(LoadedFiles[i]);
				}
				IsLoaded = true;
			}
		}


        public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Copying the handler to a local means a subscriber removed between the null check and the
		/// call cannot cause a null invocation.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Because of the Conditional attribute, calls to this method are removed from builds where
		/// DEBUG is not defined. It throws only when ThrowOnInvalidPropertyName returns true.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		[DebuggerStepThrough]
		public void VerifyPropertyName(string propertyName)
		{
			// Verify that the property name matches a real,  
			// public, instance property on this instance.
			if (TypeDescriptor.GetProperties(this)[propertyName] == null)
			{
				string msg = "Invalid property name: " + propertyName;

				if (this.ThrowOnInvalidPropertyName)
					throw new System.Exception(msg);
			}
		}

		/// <summary>
		/// Defaults to false, since the private setter is never used in this class. A derived class
		/// can override it to make VerifyPropertyName throw.
		/// </summary>
		protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
	}
}
