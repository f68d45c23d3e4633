/*
 * Declares integer constant sets for image list drawing, draw states, system image list sizes and
 * shell icon states, where the Flags sets are combined with bitwise OR.
 */
using System;


namespace vbAccelerator.Components.ImageList
{
	[Flags()]
	public enum ImageListDrawItemConstants : int
	{
		ILD_NORMAL = 0x0,
		ILD_TRANSPARENT = 0x1,
		ILD_BLEND25= 0x2,
		ILD_SELECTED = 0x4,
		ILD_MASK = 0x10,
		ILD_IMAGE = 0x20,
		ILD_ROP = 0x40,
		ILD_PRESERVEALPHA = 0x1000 ,
		ILD_SCALE = 0x2000 ,
		ILD_DPISCALE = 0x4000

	}
	[Flags()]
	public enum ImageListDrawStateConstants : int
	{
		ILS_NORMAL = (0x00000000),
		ILS_GLOW = (0x00000001) ,
		ILS_SHADOW = (0x00000002) ,
		ILS_SATURATE = (0x00000004) ,
		ILS_ALPHA = (0x00000008) 
	}
	/// <summary>
	/// Not marked Flags, since each value selects one size; jumbo is 4, not 3.
	/// </summary>
	public enum SysImageListSize : int
	{
		largeIcons = 0x0 ,
		smallIcons = 0x1 ,
		extraLargeIcons = 0x2,
		jumbo = 0x4
	}
	[Flags()]
	public enum ShellIconStateConstants : int
	{
		ShellIconStateNormal = 0x00000,
		ShellIconStateLinkOverlay = 0x8000,
		ShellIconStateSelected = 0x10000,
		ShellIconStateOpen = 0x00000002 ,
		ShellIconAddOverlays = 32 ,

	}
}
