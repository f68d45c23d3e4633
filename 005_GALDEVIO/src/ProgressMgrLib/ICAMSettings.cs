using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CAMInterOpLib;


namespace ProgressMgrLib
{

	/// <summary>
	/// Generated from IDL enum "_EProgressStatus"
	/// </summary>
    public enum _EProgressStatus : int
    {
        /// <summary>
        /// Generated from IDL enum item "_EProgressStatus.ProgressStatus_Terminated"
        /// </summary>
        ProgressStatus_Terminated = 0,
        /// <summary>
        /// Generated from IDL enum item "_EProgressStatus.ProgressStatus_Running"
        /// </summary>
        ProgressStatus_Running = 1,
        /// <summary>
        /// Generated from IDL enum item "_EProgressStatus.ProgressStatus_Paused"
        /// </summary>
        ProgressStatus_Paused = 2
    }

}

namespace RegistryModuleLib
{

	/// <summary>
	/// COM interface matched to the native type by the GUID and the IUnknown layout, not by name.
	/// Methods must stay in the native vtable order, so never reorder, insert or remove a member
	/// here; a shift sends calls to the wrong native slot.
	/// </summary>
	[ComImport]
	[Guid("E12A9131-6EC5-43D0-8EE6-E9293D6C349A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICAMSettings
    {
        /// <summary>
        /// InternalCall marks these as runtime-dispatched COM slots with no managed body. Each
        /// method returns void, so a failing native result comes back as a thrown COMException.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetEmulationMode(out _EEmulationMode u_peEmulationMode);

        /// <summary>
        /// Takes the same _EEmulationMode value that GetEmulationMode hands back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetEmulationMode(
            [In]
            _EEmulationMode u_eEmulationMode);

		/// <summary>
		/// Sets the mode to create outputfiles.The output files include tiff files, avs files and s2.tps files.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetCreateTiffOutputFile(   [In] _ECreateTIFFOutput u_eCreateTiffOutputFile);


		/// <summary>
		/// Gets the mode to create outputfiles.The output files include tiff files, avs files and s2.tps files.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetCreateTiffOutputFile(	[In] [Out] ref _ECreateTIFFOutput u_peCreateTiffOutputFile);


		/// <summary>
		/// Sets the path and name of tiff file, which is saved by camrasterisersink.dll.
		/// Each time when the camrasterisersink.dll starts dotofraster, it gets the full path and name of output tiff file by calling Getter method GetTiffOutputFile
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetTiffOutputFile(
            [In]
            [MarshalAs(UnmanagedType.BStr)]
            string u_strTiffOutputFilePath,
            [In]
            [MarshalAs(UnmanagedType.BStr)]
            string u_strTiffOutputFileName);


		/// <summary>
		/// Gets the path and name of tiff file, which is saved by camrasterisersink.dll.
		/// Each time when the camrasterisersink.dll starts dotofraster, it gets the full path and name of output tiff file by calling Getter method GetTiffOutputFile
		/// </summary>
		/// <param name="u_strTiffOutputFilePath">[out] camrasterersink.dll should CoTaskMemFree(u_strTiffOutputFilePath) manually. Calling UserConfigurationMgr::GetTiffOutputFile without knowing, u_strTiffOutputFilePath should NOT NULL, or an pointer indicates valid address, which cannot be released in this situation, can cause Memory Leakage!</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetTiffOutputFile(
            [In]
            [Out]
            [MarshalAs(UnmanagedType.BStr)]
            ref string u_strTiffOutputFilePath,
            [In]
            [Out]
            [MarshalAs(UnmanagedType.BStr)]
            ref string u_strTiffOutputFileName);


		/// <summary>
		/// Marks User account(cam service access) granted or not.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetGrantServiceAccess(
            sbyte u_boServiceAccess);

		#region Engraving Borders
		/// <summary>
		/// Border sizes along x and y are in millimetres, going by the parameter names.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetEngraveBorderX(out double u_pdbBorderMm);

		/// <summary>
		/// The value crosses as a plain double. Nothing on the managed side checks its range or
		/// sign.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetEngraveBorderX(
            [In]
            double u_dbBorderMm);

		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetEngraveBorderY(out double u_pdbBorderMm);

		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetEngraveBorderY(
            [In]
            double u_dbBorderMm);

		/// <summary>
		/// Border depth is a whole-number percentage, unlike the other border values, which are
		/// doubles.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetEngraveBorderDepth(out int u_pinPercent);

		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetEngraveBorderDepth(
            [In]
            int u_inPercent);

		/// <summary>
		/// Resolution used for the pre-engraved border.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetPreEngraveBorderRes(out double u_pdbRes);

		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetPreEngraveBorderRes(
            [In]
            double u_dbRes);

		/// <summary>
		/// Focus distance used while engraving the border.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetEngraveBorderFocus(out double u_pdbFocusDist);

		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetEngraveBorderFocus(
            [In]
            double u_dbFocusDist);

		/// <summary>
		/// Chooses among the _EEngravingBorderMode values. The depth mode below is a separate
		/// setting.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetEngraveBorderMode(out _EEngravingBorderMode u_peMode);

		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetEngraveBorderMode(
            [In]
            _EEngravingBorderMode u_eMode);

		/// <summary>
		/// Decides how the border depth is applied, as an _EEngravingBorderDepthMode value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetEngraveBorderDepthMode(out _EEngravingBorderDepthMode u_peMode);

		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetEngraveBorderDepthMode(
            [In]
            _EEngravingBorderDepthMode u_eMode);
		#endregion

		#region Cutting Box
		/// <summary>
		/// Gets the distance from the cutting box to the engraving field in x dimension.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetCuttingBoxDistance(out double u_pdbDistMm);

		/// <summary>
		/// Sets the distance from the cutting box to the engraving field in x dimension.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetCuttingBoxDistance(
            [In]
            double u_dbDistMm);

		/// <summary>
		/// Gets the width of the cutting box in x dimension.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetCuttingBoxWidth(out double u_pdbWidthMm);

		/// <summary>
		/// Sets the width of the cutting box in x dimension.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetCuttingBoxWidth(
            [In]
            double u_dbWidthMm);
		#endregion

		#region AutoEngrave
		/// <summary>
		/// Both flags come back as sbyte, a native one-byte boolean; read zero as false and any
		/// other value as true. The second flag only limits automatic engraving to the first
		/// separation.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetAutoEngrave(
            out sbyte u_pboAutoEngrave,
            out sbyte u_boOnlyFirstSep);

		/// <summary>
		/// Directory and extension are returned as two separate BSTRs. Combine them on the managed
		/// side; neither carries the other part.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetAutoEngravePath(
            [MarshalAs(UnmanagedType.BStr)]
            out string u_pbstrFilePath,
            [MarshalAs(UnmanagedType.BStr)]
            out string u_pbstrFileExt);
		#endregion
		#region Device Settings
		/// <summary>
		/// Gets the user interface mode by output device regardless of the pib (rip_mode in DeviceSpec ) of the output device GUI module
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetGUITypeOfOutputDevice(out _EGUIMode u_peGUIMode);

		/// <summary>
		/// Sets the user interface mode by output device regardless of the pib (rip_mode in DeviceSpec ) of the output device GUI module
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetGUITypeOfOutputDevice(
            [In]
            _EGUIMode u_eGUIMode);

		/// <summary>
		/// The font name goes across as a BSTR and the size as an int, in a single call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetDefaultTextFontAndSize(
            [In]
            [MarshalAs(UnmanagedType.BStr)]
            string u_bstrFontName,
            [In]
            int u_inFontSize);

		/// <summary>
		/// Returns the string of all registered output device names, except that
		/// of the currently used device. Names are separated by line separator character "\n".
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetUnusedDevices(
            [MarshalAs(UnmanagedType.BStr)]
            out string u_pbstrSelDeviceNames);
		#endregion


		#region Text Macros
		/// <summary>
		/// The two flags are sbyte booleans and are always set together. GetTextMacroDefaults
		/// returns the same pair in the same order.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void SetTextMacroDefaults(
            [In]
            sbyte u_boUseLineBreak,
            [In]
            sbyte u_boUseLabelDescription);

		/// <summary>
		/// Returns the pair in the same order that SetTextMacroDefaults takes it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
        void GetTextMacroDefaults(
            out sbyte u_pboUseLineBreak,
            out sbyte u_pboUseLabelDescription);
		#endregion
	}

}
