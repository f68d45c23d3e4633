/*
 * Declares the managed COM view of a native unit manager and its callback interface. IUnitManager
 * adds and removes IUnitSinkObj objects, sets and reads the unit mode, length, resolution and
 * speed units, returns unit names as strings and converts speed values. The four enums cross the
 * boundary as their integer values.
 */
using System;
using System.Security;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnitMgrLib
{
    #pragma warning disable 0108

    /// <summary>
    /// The Guid is the interface ID the runtime asks the COM object for. Because the interface
    /// derives only from IUnknown, its methods map to vtable slots in declaration order, so
    /// reordering or inserting members breaks every call.
    /// </summary>
    [ComImport, Guid("DC7D4917-56C2-4486-A0BF-DA7453CF5465")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUnitManager
    {
        /// <summary>
        /// PreserveSig keeps its default of false, so a failing HRESULT from the native call is
        /// thrown as an exception and the void signature hides it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddUnitSinkObjToList([In, MarshalAs(UnmanagedType.Interface)] IUnitSinkObj u_pObj);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveUnitSinkObjFromList([In, MarshalAs(UnmanagedType.Interface)] IUnitSinkObj u_pObj);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFractalDigits(out ushort u_pusFractalDigits);

        /// <summary>
        /// Leaving out the sbyte argument passes 0, and the other Set methods share this default.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetUnitMode([In] _EUnitMode u_eMode, [In] sbyte u_boInformAll = (sbyte) 0);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLengthUnit([In] _ELengthUnit u_eUnit, [In] sbyte u_boInformAll = (sbyte) 0);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetResUnit([In] _EResUnit u_eResUnit, [In] sbyte u_boInformAll = (sbyte) 0);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetUnitMode(out _EUnitMode u_peMode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLengthUnit(out _ELengthUnit u_peUnit);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetResUnit(out _EResUnit u_peResUnit);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSpeedUnit(out _ESpeedUnit u_peSpeedUnit);

        /// <summary>
        /// The out string is marshaled as a BSTR that the marshaler copies into a managed string
        /// and frees. Leaving out the sbyte argument passes 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCurrentLengthUnitText(
			[MarshalAs(UnmanagedType.BStr)] out string u_pbstr,
			[In] sbyte u_boTranslated = (sbyte) 1);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCurrentSpeedUnitText(
			[MarshalAs(UnmanagedType.BStr)] out string u_pbstr,
			[In] sbyte u_boTranslated = (sbyte) 1);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLengthUnitText(
			[In] _ELengthUnit u_eUnit,
			[MarshalAs(UnmanagedType.BStr)] out string u_pbstr,
			[In] sbyte u_boTranslated = (sbyte) 1);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetResUnitText(
			[In] _EResUnit u_eResUnit,
			[MarshalAs(UnmanagedType.BStr)] out string u_pbstr,
			[In] sbyte u_boTranslated = (sbyte) 1);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ToggleSpeedUnit();

        /// <summary>
        /// The result comes back through the first out parameter. When omitted, the circumference
        /// is 0 and the trailing sbyte is 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConvertSpeedUnit(
			out double u_pNewValue,
			[In] double u_dbSpeed,
			[In] _ESpeedUnit u_eSpeedUnitSource,
			[In] _EUnitMode u_eUnitModeSource,
			[In] double u_dbCircumferenceMm = 0,
			[In] sbyte u_boToCurrent = (sbyte) 1);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCurrentSpeedUnitAsCMperSecText(
			[MarshalAs(UnmanagedType.BStr)] out string u_pbstr,
			[In] sbyte u_boTranslated = (sbyte) 1);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConvertSpeedUnitAsCMperSec(
			out double u_pNewValue,
			[In] double u_dbSpeed,
			[In] _ESpeedUnit u_eSpeedUnitSource,
			[In] _EUnitMode u_eUnitModeSource,
			[In] double u_dbCircumferenceMm = 0,
			[In] sbyte u_boToCurrent = (sbyte) 1);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLpCMUnitText(
			[In] _EUnitMode u_eUnit,
			[MarshalAs(UnmanagedType.BStr)] out string u_pbstr,
			[In] sbyte u_boTranslated = (sbyte) 1);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveAllUnitSinkObjsFromList();
    }

    /// <summary>
    /// The two callback methods sit in vtable slots in this order, so implementers must keep
    /// UnitChanged before Unbind.
    /// </summary>
    [ComImport, Guid("FFCBE205-E2FB-465D-A9FC-85B27C74FEF0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUnitSinkObj
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UnitChanged();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Unbind();
    }

    /// <summary>
    /// Length unit of the native unit manager library.
    /// </summary>
    public enum _ELengthUnit
    {
        /// <summary>
        /// Values count from 0, so this member is 0 and LengthUnit_unknown is 3. Reordering changes
        /// the integers the native side receives.
        /// </summary>
        LengthUnit_Pixel,
        LengthUnit_mm,
        LengthUnit_inch,
        LengthUnit_unknown,
    }

    public enum _EResUnit
    {
        ResUnit_ppmm,
        ResUnit_dpi,
    }

    public enum _ESpeedUnit
    {
        SpeedUnit_RperSec,
        SpeedUnit_RperMin,
        SpeedUnit_UnitsperSec,
        SpeedUnit_UnitsperMin,
        /// <summary>
        /// SpeedUnit_End has value 4, one past the four members before it.
        /// </summary>
        SpeedUnit_End,
    }

    public enum _EUnitMode
    {
        /// <summary>
        /// UnitMode_Metric crosses the boundary as 0 and UnitMode_Inch as 1.
        /// </summary>
        UnitMode_Metric,
        UnitMode_Inch,
    }
    #pragma warning restore 0108
}
