using System.Runtime.InteropServices;
using System;


/// <summary>
/// Interface of the device settings view model
/// </summary>
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComVisible(true)]
[Guid("EF63E328-01F5-458F-9844-172E9C89D8FE")]
public interface IDeviceSettingsVM {
    
    #region void SetCAMOutputModule(ICAMOutputModule,bool)
    /// <summary>
    /// Sets the Output Module to the Device Settings
    /// </summary>
    /// <param name="u_pCAMDevice" type="CAMInterOpLib.ICAMOutputModule">
    ///   <para>Device</para>
    /// </param>
    /// <param name="u_boIsCADStation" type="System.Boolean">
    ///   <para>Determines whether it is a CAD Station or not</para>
    /// </param>
    /// <returns>
    /// <para>void</para>
    /// </returns>
    void SetCAMOutputModule([In] CAMInterOpLib.ICAMOutputModule u_pCAMDevice, [In] bool u_boIsCADStation);
    #endregion SetCAMOutputModule(ICAMOutputModule,bool)
    #region void CheckForLaserState(bool,bool,bool)
    /// <summary>
    /// Checks the laser state
    /// </summary>
    /// <param name="boLaserOn" type="System.Boolean">
    ///   <para>Is the laser on ( only for printing devices )</para>
    /// </param>
    /// <param name="boAutoPowerOnMechanism" type="System.Boolean">
    ///   <para>Does the device has an auto laser on mechanism</para>
    /// </param>
    /// <param name="boLaserOffByKey" type="System.Boolean">
    ///   <para>is the laser off be key</para>
    /// </param>
    /// <returns>
    /// <para>void</para>
    /// </returns>
    void CheckForLaserState([In] bool boLaserOn, [In] bool boAutoPowerOnMechanism, [In] bool boLaserOffByKey);
    #endregion CheckForLaserState(bool,bool,bool)
    #region void GetSinamicsErrorStringFromCode(uint,uint,out string)
    /// <summary>
    /// Gets the error message which corresponds to the given code
    /// </summary>
    /// <param name="u_uiErrorCode" type="System.UInt32">
    ///   <para>Error Code</para>
    /// </param>
    /// <param name="u_uiErrorValue" type="System.UInt32">
    ///   <para>Error Value</para>
    /// </param>
    /// <param name="u_bstrString" type="System.String@">
    ///   <para>String that corresponds to the error code</para>
    /// </param>
    /// <returns>
    /// <para>void</para>
    /// </returns>
    void GetSinamicsErrorStringFromCode([In] [MarshalAs(UnmanagedType.U4)] uint u_uiErrorCode, [In] [MarshalAs(UnmanagedType.U4)] uint u_uiErrorValue, out string u_bstrString);
    #endregion GetSinamicsErrorStringFromCode(uint,uint,out string)
    #region void GetSinamicsWarningStringFromCode(uint,uint,out string)
    /// <summary>
    /// Gets the warning message which corresponds to the given code
    /// </summary>
    /// <param name="u_uiWarningCode" type="System.UInt32">
    ///   <para>Warning Code</para>
    /// </param>
    /// <param name="u_uiWarningValue" type="System.UInt32">
    ///   <para>Warning Value</para>
    /// </param>
    /// <param name="u_bstrString" type="System.String@">
    ///   <para>String that corresponds to the warning code</para>
    /// </param>
    /// <returns>
    /// <para>void</para>
    /// </returns>
    void GetSinamicsWarningStringFromCode([In] [MarshalAs(UnmanagedType.U4)] uint u_uiWarningCode, [In] [MarshalAs(UnmanagedType.U4)] uint u_uiWarningValue, out string u_bstrString);
    #endregion GetSinamicsWarningStringFromCode(uint,uint,out string)
    #region void OnPreDeviceChanged()
    /// <summary>
    /// Performs cleanup operations before the device is changed
    /// </summary>
    /// <returns>
    /// <para>void</para>
    /// </returns>
    void OnPreDeviceChanged();
    #endregion OnPreDeviceChanged()
    #region void OnDeviceChanged()
    /// <summary>
    /// Updates the state of the output module after it was changed
    /// </summary>
    /// <returns>
    /// <para>void</para>
    /// </returns>
    void OnDeviceChanged();
    #endregion OnDeviceChanged()
}
