using System;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.CAMCLRLib.APIHelpers;

/// <summary>
/// These are index values passed to GetDeviceCaps to query the horizontal and vertical logical DPI.
/// </summary>
public enum DeviceCap
{
  LOGPIXELSX = 88,
  LOGPIXELSY = 90,
}

/// <summary>
/// The values are combined with | when calling SetThreadExecutionState.
/// </summary>
[Flags]
public enum EXECUTION_STATE : uint
{
  ES_AWAYMODE_REQUIRED = 0x00000040, //Enables away mode. This value must be specified with ES_CONTINUOUS.
  ES_CONTINUOUS = 0x80000000, //Informs the system that the state being set should remain in effect until the next call that uses ES_CONTINUOUS and one of the other state flags is cleared.
  ES_DISPLAY_REQUIRED = 0x00000002, //Forces the display to be on by resetting the display idle timer.
  ES_SYSTEM_REQUIRED = 0x00000001, //Forces the system to be in the working state by resetting the system idle timer.
}

/// <summary>
/// The field order and sizes mirror the Win32 MSG structure, so it can be passed directly to the
/// message APIs.
/// </summary>
public struct MSG
{
  public nint handle;
  public uint msg;
  public nint wParam;
  public nint lParam;
  public uint time;
  public System.Drawing.Point p; 
}

/// <summary>
/// The NERR_ values are offsets from NERR_BASE. For example, 0x834 is 2100, so DuplicateShare is
/// 2118 and BufTooSmall is 2123.
/// </summary>
public enum NetError : uint
{
  NERR_Success = 0, // from lmerr.h
  ERROR_ACCESS_DENIED = 5,
  NERR_BASE = 0x834, // from lmerr.h
  NERR_UnknownDevDir = (NERR_BASE + 16),
  NERR_RedirectedPath = (NERR_BASE + 17),
  NERR_DuplicateShare = (NERR_BASE + 18),
  NERR_BufTooSmall = (NERR_BASE + 23)
}

/// <summary>
/// CharSet.Unicode matches the wide-character NetShare functions that take level 2 share data.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct SHARE_INFO_2
{
  [MarshalAs(UnmanagedType.LPWStr)]
  public string shi2_netname;
  public uint shi2_type;
  [MarshalAs(UnmanagedType.LPWStr)]
  public string shi2_remark;
  public uint shi2_permissions;
  public uint shi2_max_uses;
  public uint shi2_current_uses;
  [MarshalAs(UnmanagedType.LPWStr)]
  public string shi2_path;
  [MarshalAs(UnmanagedType.LPWStr)]
  public string shi2_passwd;
}

/// <summary>
/// Without a CharSet, the strings are still wide because each one is marked LPWStr. The password
/// and security descriptor stay raw pointers.
/// </summary>
public struct SHARE_INFO_502
{
  [MarshalAs(UnmanagedType.LPWStr)]
  public string shi502_netname;
  public uint shi502_type;
  [MarshalAs(UnmanagedType.LPWStr)]
  public string shi502_remark;
  public int shi502_permissions;
  public int shi502_max_uses;
  public int shi502_current_uses;
  [MarshalAs(UnmanagedType.LPWStr)]
  public string shi502_path;
  public nint shi502_passwd;
  public int shi502_reserved;
  public nint shi502_security_descriptor;
}

/// <summary>
/// Without a CharSet, ByValTStr uses C#'s default Ansi set, so the fixed buffers are sized in
/// single-byte characters. 260 matches MAX_PATH.
/// </summary>
public struct SHFILEINFO
{
  public nint hIcon;                      // out: icon
  public int iIcon;                       // out: icon index
  public uint dwAttributes;               // out: SFGAO_ flags
  [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
  public string szDisplayName; // out: display name (or path)
  [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
  public string szTypeName;        // out: type name
}
