/*
 * Declares the managed view of one native COM interface, which the program calls to reach an
 * output module implemented outside managed code. The interface derives only from IUnknown, so the
 * runtime binds each method to a vtable slot by its position. Slot numbering starts at 3, after
 * QueryInterface, AddRef and Release, so the declaration order must match the native interface
 * exactly. Casting a COM object wrapper to this type issues QueryInterface with the declared GUID,
 * and throws InvalidCastException if the object does not support it. No method carries
 * PreserveSig, so every method returns void and any failing native HRESULT surfaces as a managed
 * exception. Data crosses as BSTR strings, SAFEARRAYs, one-byte signed flags, enums, structs and
 * callback interface pointers that the native side can invoke during a call.
 */
namespace CAMInterOpLib
{
    /// <summary>
    /// COM interop type. The Guid names the native interface, so the GUID must stay
    /// identical to the native interface's.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("2E8DEF74-3A43-4BBA-A85B-0376275915B1")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICAMOutputModule
    {
        
        /// <summary>
        /// Occupies vtable slot 3, the first after IUnknown. It takes no parameters, so whatever
        /// job it acts on is state held by the native object. A failing HRESULT reaches the caller
        /// as an exception, not as a return code.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StartJob();
        
        /// <summary>
        /// Slot 4. The void signature hides the native HRESULT, so the only way to detect a failed
        /// call is to catch the exception the runtime raises.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PauseJob();
        
        /// <summary>
        /// Slot 5, which is byte offset 40 in the vtable of a 64-bit process. Inserting any method
        /// above this point shifts this slot and every later slot by one, and calls would then
        /// reach a different native function without any compile-time or load-time error.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CancelJob();
        
        /// <summary>
        /// Slot 6. The result is one signed byte, not a bool, so callers convert it themselves. If
        /// the call throws, execution never reaches code that reads the out value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsFocusWizardEngraveableJobAvailable([System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboEngraveable);
        
        /// <summary>
        /// Slot 7. Takes a BSTR name plus a ushort package number and an int page number. Returns a
        /// ushort count and six SAFEARRAYs: five of unsigned ints and one of BSTRs. The count
        /// travels separately, and the marshaller does not tie it to any array's Length. Indexing
        /// the arrays by the count therefore relies on the native side keeping them equal. A null
        /// native SAFEARRAY arrives as a null array.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetSeparationPropertiesOfPattern([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrName, [System.Runtime.InteropServices.InAttribute()] ushort u_usPackageNr, [System.Runtime.InteropServices.InAttribute()] int u_inPDFPageNr, [System.Runtime.InteropServices.OutAttribute()] out ushort u_pusNrOfScreens, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_UINT)] out uint[] u_ppScreenNrs, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_UINT)] out uint[] u_ppNrOfShades, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_UINT)] out uint[] u_ppModelNrs, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_UINT)] out uint[] u_ppPrintSequenceNrs, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_BSTR)] out string[] u_ppScreenNames, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_UINT)] out uint[] u_ppBaseColors);
        
        /// <summary>
        /// Slot 8. The second parameter keeps its generated name and is passed positionally,
        /// between the axis flag and the speed flag. The last two parameters are optional. For
        /// example, ToolMove(1, cmd, 0, 12.5) sends u_dbValue = 0.0 and u_boUseForMillingAxis = 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ToolMove([System.Runtime.InteropServices.InAttribute()] sbyte u_boAxisX, [System.Runtime.InteropServices.InAttribute()] _EToolMoveCmd __MIDL__ICAMOutputModule0000, [System.Runtime.InteropServices.InAttribute()] sbyte u_boFast, [System.Runtime.InteropServices.InAttribute()] double u_dbPosition, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute((double)0)] double u_dbValue, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(((sbyte)(0)))] sbyte u_boUseForMillingAxis);
        
        /// <summary>
        /// Slot 9. The command enum crosses as its underlying integer, followed by a speed double
        /// and two unsigned values. The final flag is a single byte, so a C# bool must be cast, for
        /// example to (sbyte)1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RotationDriveEVRARIATest([System.Runtime.InteropServices.InAttribute()] _ERotationDriveEVRARIACmd u_eCmd, [System.Runtime.InteropServices.InAttribute()] double u_dbDrumSpeedMPS, [System.Runtime.InteropServices.InAttribute()] uint u_uiSetEVRARIAPulses, [System.Runtime.InteropServices.InAttribute()] uint u_uiEncoder0Offset, [System.Runtime.InteropServices.InAttribute()] sbyte u_boDoNotKeepSpeedValue);
        
        /// <summary>
        /// Slot 10. A command enum and a percentage double are the whole input. The managed
        /// declaration enforces no range on the percentage, so an unsuitable value shows up only if
        /// the native call fails and throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SuctionTest([System.Runtime.InteropServices.InAttribute()] _ESuctionCmd u_eCmd, [System.Runtime.InteropServices.InAttribute()] double u_dbValuePercent);
        
        /// <summary>
        /// Slot 11. Nine inputs in a fixed positional order: an axis flag, a command enum, three
        /// length doubles, two byte flags, then delay and cycle counts as uint. Swapping two of the
        /// adjacent doubles compiles without warning because they share a type, so the argument
        /// order must follow this declaration exactly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AxisTest([System.Runtime.InteropServices.InAttribute()] sbyte u_boAxisX, [System.Runtime.InteropServices.InAttribute()] _EAxisTestCmd u_eAxisTestCmd, [System.Runtime.InteropServices.InAttribute()] double u_dbTotalLength, [System.Runtime.InteropServices.InAttribute()] double u_dbInitialAdvance, [System.Runtime.InteropServices.InAttribute()] double u_dbFinalAdvance, [System.Runtime.InteropServices.InAttribute()] sbyte u_boReferenceFirst, [System.Runtime.InteropServices.InAttribute()] sbyte u_boFast, [System.Runtime.InteropServices.InAttribute()] uint u_uiDelay, [System.Runtime.InteropServices.InAttribute()] uint u_uiCycles);
        
        /// <summary>
        /// Slot 12. Takes a uint part number, a selection rectangle as X, Y, W, H doubles, the
        /// bitmap width and height as uint, and a zoom factor. Its parameterless counterpart
        /// AbortOutputPreviewThread sits much later, at slot 92.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StartOutputPreviewThread([System.Runtime.InteropServices.InAttribute()] uint u_uiPartNr, [System.Runtime.InteropServices.InAttribute()] double u_dbSelectedX, [System.Runtime.InteropServices.InAttribute()] double u_dbSelectedY, [System.Runtime.InteropServices.InAttribute()] double u_dbSelectedW, [System.Runtime.InteropServices.InAttribute()] double u_dbSelectedH, [System.Runtime.InteropServices.InAttribute()] uint u_uiBitmapWidth, [System.Runtime.InteropServices.InAttribute()] uint u_uiBitmapHeight, [System.Runtime.InteropServices.InAttribute()] double u_dbZoom);
        
        /// <summary>
        /// Slot 13. Has a single out byte and nothing passed in, so the answer depends only on the
        /// native object's current state.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AreScreenTypesAvailable([System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboAvailable);
        
        /// <summary>
        /// Slot 14. The window value comes back as a 64-bit long in both 32-bit and 64-bit
        /// processes, not as an IntPtr. It must be wrapped, for example with new IntPtr(value),
        /// before it is passed to APIs that take a handle.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetCAMHWND([System.Runtime.InteropServices.OutAttribute()] out long u_phWndCAMPluginUI);
        
        /// <summary>
        /// Slot 15. The call carries no data, so the only thing the caller controls is when it is
        /// made relative to the other calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnPluginDlgClosed();
        
        /// <summary>
        /// Slot 16. Takes and returns nothing. Like every method here, it blocks the calling thread
        /// until the native method returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowDataSetDlg();
        
        /// <summary>
        /// Slot 17. Returns two doubles, width first and then height, both written by the native
        /// side in one call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetCurrentJobSize([System.Runtime.InteropServices.OutAttribute()] out double u_pdbWidth, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbHeight);
        
        /// <summary>
        /// Slot 18. Returns six doubles in pairs: minimum and maximum circumference, minimum and
        /// maximum screen length, then left and right screen offsets. Because all six share a type,
        /// only their position tells them apart.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDeviceProperties([System.Runtime.InteropServices.OutAttribute()] out double u_pdbMinCircumference, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbMaxCircumference, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbMinScreenLength, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbMaxScreenLength, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbLeftScreenOffset, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbRightScreenOffset);
        
        /// <summary>
        /// Slot 19. Circumference and thickness go in, and minimum and maximum speed come out. All
        /// four are doubles, so inputs and outputs are told apart only by the out keyword.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDrumProperties([System.Runtime.InteropServices.InAttribute()] double u_dbCircumference, [System.Runtime.InteropServices.InAttribute()] double u_dbThickness, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbMinSpeed, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbMaxSpeed);
        
        /// <summary>
        /// Slot 20. Two BSTR names, a circumference and an int screen type go in. Four doubles, a
        /// one-byte flag and a uint repeat count come out. A null managed string is sent as a null
        /// BSTR, not as an empty one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDefaultOutputParameterSettingsForDataSet([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrDataSetCustomer, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrDataSetCalibration, [System.Runtime.InteropServices.InAttribute()] double u_dbCircumference, [System.Runtime.InteropServices.InAttribute()] int u_inScreenType, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbSpeedMPS, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbMinSpeedMPS, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbMaxSpeedMPS, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbPower, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboFillingBetweenObjectsAllowed, [System.Runtime.InteropServices.OutAttribute()] out uint u_puiNrOfRepeats);
        
        /// <summary>
        /// Slot 21. The name comes back as a BSTR, which the marshaller copies into a managed
        /// string and then frees. A null BSTR from the native side yields null rather than an empty
        /// string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDeviceName([System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pbstrDeviceName);
        
        /// <summary>
        /// Slot 22. Pairs with CanDoPanelMessageButtonCmd in the next slot, which takes the same
        /// enum and reports a byte flag, so a caller can query first and then issue the command.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DoPanelMessageButtonCmd([System.Runtime.InteropServices.InAttribute()] _EPanelMsgButtonID u_ePanelMsgButtonID);
        
        /// <summary>
        /// Slot 23. Takes the same button enum as the slot before, plus a single out byte. The enum
        /// crosses as its underlying integer, so a value outside the defined members is passed
        /// through unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CanDoPanelMessageButtonCmd([System.Runtime.InteropServices.InAttribute()] _EPanelMsgButtonID u_ePanelMsgButtonID, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboResult);
        
        /// <summary>
        /// Slot 24. A file name BSTR goes in, and three separate one-byte flags come out from one
        /// native call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsJobFileValid([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrFileName, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboValidFileName, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboHasScreens, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboHasAlphaMask);
        
        /// <summary>
        /// Slot 25. Returns a byte flag, three unsigned channel values and a head distance double,
        /// in that order. The three uint outputs are distinguished only by their position.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDeviceHeadInfo([System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboMultibeam, [System.Runtime.InteropServices.OutAttribute()] out uint u_puiSingleBeamChannel, [System.Runtime.InteropServices.OutAttribute()] out uint u_puiAvailableChannels, [System.Runtime.InteropServices.OutAttribute()] out uint u_puiUsedChannels, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbHeadDistMm);
        
        /// <summary>
        /// Slot 26. Eight outputs in a fixed order, mixing byte flags and doubles. The analog
        /// variant at slot 100 returns six doubles and no flags, so the two signatures are not
        /// interchangeable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetChannelAlignmentData([System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboParallelOutput, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbChannelAlignmentDrumSpeedMPS, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboPowerAdjustable, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbChannelAlignmentPowerLimit, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbChannelAlignmentResX, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbChannelAlignmentResY, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbTestFileWidth, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbTestFileHeight);
        
        /// <summary>
        /// Slot 27. The struct is passed by reference, so the native side receives a pointer to it.
        /// With only In applied, a non-blittable struct is copied in, and native changes to it are
        /// not copied back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EngraveTestPattern([System.Runtime.InteropServices.InAttribute()] ref _EEngraveTestPatternInfo u_pInfo);
        
        /// <summary>
        /// Slot 28. A wanted resolution goes in. A byte flag, the resolution the native side
        /// reports as possible, and an overlap info BSTR come out. Comparing the returned double
        /// with the one sent shows whether the value was changed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CheckAndGetPossibleResX([System.Runtime.InteropServices.InAttribute()] double u_dbWantedResX, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboPossible, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbPossibleResX, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pbstrOverlapInfoString);
        
        /// <summary>
        /// Slot 29. Takes a current resolution and a byte direction flag. Returns one next
        /// resolution plus an info string, in the same form as the slot before.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetNextPossibleResX([System.Runtime.InteropServices.InAttribute()] double u_dbCurrentResX, [System.Runtime.InteropServices.InAttribute()] sbyte u_boIncrement, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbNextPossibleResX, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pbstrOverlapInfoString);
        
        /// <summary>
        /// Slot 30. Returns two byte flags: the current setting and whether it is allowed.
        /// SetOptionsTestOutput in the next slot writes only the first of them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetOptionsTestOutput([System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboTestOutput, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboTestOutputAllowed);
        
        /// <summary>
        /// Slot 31. Takes one byte, so a C# bool needs an explicit cast. Only the setting travels;
        /// the allowed flag reported by the getter cannot be written here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetOptionsTestOutput([System.Runtime.InteropServices.InAttribute()] sbyte u_boTestOutput);
        
        /// <summary>
        /// Slot 32. Returns a byte flag and a mode enum. The setter in the next slot accepts only
        /// the flag, so the mode cannot be written through this interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetOptionsInflatePrintform([System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboInflate, [System.Runtime.InteropServices.OutAttribute()] out _EBlowUpMode u_peInflateMode);
        
        /// <summary>
        /// Slot 33. Takes one input byte, the only write counterpart for the two values the getter
        /// above returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetOptionsInflatePrintform([System.Runtime.InteropServices.InAttribute()] sbyte u_boInflate);
        
        /// <summary>
        /// Slot 34. Returns four values in this order: an allowed flag, an int count, a multi-layer
        /// flag and an int start position.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetOptionsNrOfOutputs([System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboOutputPassesAllowed, [System.Runtime.InteropServices.OutAttribute()] out int u_pinNrOfOutputs, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboMultiLayerOutput, [System.Runtime.InteropServices.OutAttribute()] out int u_pinMultiLayerBeginAt);
        
        /// <summary>
        /// Slot 35. Takes three of the four values the getter returns, leaving out the allowed
        /// flag. The count and start position are signed ints, so the managed side lets negative
        /// numbers through unchecked.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetOptionsNrOfOutputs([System.Runtime.InteropServices.InAttribute()] int u_inNrOfOutputs, [System.Runtime.InteropServices.InAttribute()] sbyte u_boMultiLayerOutput, [System.Runtime.InteropServices.InAttribute()] int u_inMultiLayerBeginAt);
        
        /// <summary>
        /// Slot 36. The callback object is marshalled as a COM interface pointer, so the native
        /// side can call into it before this method returns. A managed implementation must
        /// therefore tolerate being invoked while this call is still in progress. The result comes
        /// back as a state enum.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CheckForDataInconsistenciesDuringLoading([System.Runtime.InteropServices.InAttribute()] uint u_uiArrangerIdx, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IArrangerInconsistencyCB u_pArrangerInconsistencyCB, [System.Runtime.InteropServices.OutAttribute()] out _EDataSetState u_peState);
        
        /// <summary>
        /// Slot 37. Takes four layout doubles and the same callback interface type as the slot
        /// before. Unlike that method it returns no state, so results reach the caller only through
        /// the callback or an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CheckForDataInconsistenciesAfterLoading([System.Runtime.InteropServices.InAttribute()] double u_dbJobStartX, [System.Runtime.InteropServices.InAttribute()] double u_dbJobWidthTotal, [System.Runtime.InteropServices.InAttribute()] double u_dbBorderSizeX, [System.Runtime.InteropServices.InAttribute()] double u_dbBorderSizeY, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IArrangerInconsistencyCB u_pArrangerInconsistencyCB);
        
        /// <summary>
        /// Slot 38. A filter mode enum goes in. A filter BSTR and a license mode enum come out, and
        /// a null filter string arrives as null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetFileSelectFilter([System.Runtime.InteropServices.InAttribute()] _EFileSelectFilter u_eFilterMode, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pbstrFilterString, [System.Runtime.InteropServices.OutAttribute()] out _EPDFLicenseMode u_pePDFLicMode);
        
        /// <summary>
        /// Slot 39. Returns the list size as uint and an editable flag. With the read and write
        /// methods in the next two slots, it forms a count-then-index pattern. Whether indices
        /// start at 0 or 1 is not fixed by this declaration.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetOutputCircumListSize([System.Runtime.InteropServices.OutAttribute()] out uint u_puiNrOfCircums, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboIsListEditable);
        
        /// <summary>
        /// Slot 40. Reads one entry by uint index, returning the circumference and an inside-range
        /// byte flag. The managed side checks no bounds, so an index outside the native list is
        /// handled only by the native code.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetOutputCircumByNr([System.Runtime.InteropServices.InAttribute()] uint u_uiNr, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbCircumference, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboInsideRange);
        
        /// <summary>
        /// Slot 41. Writes one entry by uint index. A C# int must be cast, and an unchecked cast
        /// wraps negative values: for example, (uint)-1 becomes 4294967295.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetOutputCircumByNr([System.Runtime.InteropServices.InAttribute()] uint u_uiNr, [System.Runtime.InteropServices.InAttribute()] double u_dbCircumference);
        
        /// <summary>
        /// Slot 42. The length-list counterpart of slot 39, but it returns only the count, with no
        /// editable flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetOutputLengthListSize([System.Runtime.InteropServices.OutAttribute()] out uint u_puiNrOfLengths);
        
        /// <summary>
        /// Slot 43. Mirrors GetOutputCircumByNr: a uint index goes in, and a double and an
        /// inside-range byte come out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetOutputLengthByNr([System.Runtime.InteropServices.InAttribute()] uint u_uiNr, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbLength, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboInsideRange);
        
        /// <summary>
        /// Slot 44. Mirrors SetOutputCircumByNr for lengths. Removing a single entry is a separate
        /// method at slot 118, and resetting the list is at slot 120.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetOutputLengthByNr([System.Runtime.InteropServices.InAttribute()] uint u_uiNr, [System.Runtime.InteropServices.InAttribute()] double u_dbLength);
        
        /// <summary>
        /// Slot 45. Has a single out byte flag and no inputs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsDataPrepareActive([System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboActive);
        
        /// <summary>
        /// Slot 46. Every parameter is ref with both In and Out, so C# requires all four to be
        /// initialised before the call, and the native side may replace each one. The strings cross
        /// as BSTRs in both directions, and the uint is read and written in place.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDefaultJobValues([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string u_pbstrDefaultMaterialName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string u_pbstrDefaultUndercutCurve, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string u_pbstrDefaultInlayTextFontName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref uint u_puiMaxnrOfInlayObjects);
        
        /// <summary>
        /// Slot 47. Passes the callback object as a COM interface pointer. The runtime wraps a
        /// managed implementation in a COM-callable wrapper, and the native side's reference counts
        /// keep that wrapper alive for as long as it holds it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StartSensorTest([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ITestSelfCalibrationSensorCB u_pTestSelfCalibrationSensorCB);
        
        /// <summary>
        /// Slot 48. Parameterless. StartSensorTest, StopSensorTest and SensorTestFinished occupy
        /// consecutive slots, with the status query at slot 50.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StopSensorTest();
        
        /// <summary>
        /// Slot 49. Takes no data, so anything that distinguishes it from StopSensorTest lies
        /// entirely in the native implementation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SensorTestFinished();
        
        /// <summary>
        /// Slot 50. Returns two byte flags, active and excepted. Both come from one native call, so
        /// they describe the same moment rather than two separate reads.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetSensorTestStatus([System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboIsActive, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboHasExcepted);
        
        /// <summary>
        /// Slot 51. Returns two byte flags together, analog support first and digital support
        /// second.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetAnalogDigitalSupports([System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboAnalogSupport, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboDigitalSupport);
        
        /// <summary>
        /// Slot 52. A mode enum and a digital byte flag go in. Eight doubles come out in a fixed
        /// order ending with the test file start Y, so each out argument must line up with its
        /// position in this declaration.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetFocusTestPatternData([System.Runtime.InteropServices.InAttribute()] _EFocusWizardEngravingMode u_eMode, [System.Runtime.InteropServices.InAttribute()] sbyte u_boFocusWizardDigital, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbDrumSpeedMPS, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbPowerLimit, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbThickness, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbTestFileResX, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbTestFileResY, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbTestFileWidth, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbTestFileHeight, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbTestFileStartY);
        
        /// <summary>
        /// Slot 53. Returns one double in millimetres. UpdateFocusDifference in the next slot takes
        /// a new value of the same kind as its last argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetFocusDifference([System.Runtime.InteropServices.OutAttribute()] out double u_pdbFocusDifferenceMM);
        
        /// <summary>
        /// Slot 54. Takes a cancel byte, a uint channel number and two doubles. The cancel flag
        /// comes first, so even a cancelling caller must still supply the remaining three
        /// arguments.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateFocusDifference([System.Runtime.InteropServices.InAttribute()] sbyte u_boCancel, [System.Runtime.InteropServices.InAttribute()] uint u_uiChannelNr, [System.Runtime.InteropServices.InAttribute()] double u_dbLastDistanceMM, [System.Runtime.InteropServices.InAttribute()] double u_dbNewFocusDifferenceMM);
        
        /// <summary>
        /// Slot 55. Returns a 64-bit unsigned flag word. Single bits are tested with masks, for
        /// example (flags &amp; (1UL &lt;&lt; 5)) != 0 for bit 5. Using ulong keeps bit 63 from
        /// acting as a sign bit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetFocusWizardVisibilityFlags([System.Runtime.InteropServices.OutAttribute()] out ulong u_pui64Flags);
        
        /// <summary>
        /// Slot 56. A uint phase number goes in. An int column count, a mode enum and seven doubles
        /// come out. The number of phases is read through the next slot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDefaultFocusTestPatternData([System.Runtime.InteropServices.InAttribute()] uint u_uiPhaseNr, [System.Runtime.InteropServices.OutAttribute()] out int u_pinNrOfColumns, [System.Runtime.InteropServices.OutAttribute()] out _EFocusWizardEngravingMode u_peMode, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbDrumSpeedMPS, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbPowerLimit, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbTestFileResX, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbTestFileResY, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbStepSizeMM, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbThicknessMM);
        
        /// <summary>
        /// Slot 57. Has a single uint out value and no inputs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetNrOfPhasesForFocusTestEngraving([System.Runtime.InteropServices.OutAttribute()] out uint u_uiNrOfPhases);
        
        /// <summary>
        /// Slot 58. Takes only circumference and thickness doubles and returns nothing, so success
        /// is known only from the absence of an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ResetAxisZCalibrationManual([System.Runtime.InteropServices.InAttribute()] double u_dbCircumference, [System.Runtime.InteropServices.InAttribute()] double u_dbThickness);
        
        /// <summary>
        /// Slot 59, the longest signature here. Inputs are an int object number, four geometry
        /// doubles, three byte flags, two border sizes and four more byte flags. Outputs are four
        /// doubles and a placement enum. The geometry goes in as X, Y, W, H and comes back in the
        /// same order, so each new value can be compared with the one sent to see what the native
        /// side changed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void MoveObjectTo([System.Runtime.InteropServices.InAttribute()] int u_inObjNr, [System.Runtime.InteropServices.InAttribute()] double u_dbObjectStartX, [System.Runtime.InteropServices.InAttribute()] double u_dbObjectStartY, [System.Runtime.InteropServices.InAttribute()] double u_dbObjectWidth, [System.Runtime.InteropServices.InAttribute()] double u_dbObjectHeight, [System.Runtime.InteropServices.InAttribute()] sbyte u_boObjectWidthLocked, [System.Runtime.InteropServices.InAttribute()] sbyte u_boObjectHeightLocked, [System.Runtime.InteropServices.InAttribute()] sbyte u_boApprovedEngravingPosition, [System.Runtime.InteropServices.InAttribute()] double u_dbBorderSizeX, [System.Runtime.InteropServices.InAttribute()] double u_dbBorderSizeY, [System.Runtime.InteropServices.InAttribute()] sbyte u_boForcePosition, [System.Runtime.InteropServices.InAttribute()] sbyte u_boAutoDock, [System.Runtime.InteropServices.InAttribute()] sbyte u_boShowWarnings, [System.Runtime.InteropServices.InAttribute()] sbyte u_boCancelAllowed, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbNewObjectStartX, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbNewObjectStartY, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbNewObjectWidth, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbNewObjectHeight, [System.Runtime.InteropServices.OutAttribute()] out _EObjectPlacement u_pePossibleObjectPlacement);
        
        /// <summary>
        /// Slot 60. Takes the same object number, new rectangle and border sizes as
        /// MoveAllOtherObjects in the next slot, with a preview callback interface last. The two
        /// signatures are identical, so calling the wrong one compiles without complaint.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClipRemoveOtherObjects([System.Runtime.InteropServices.InAttribute()] int u_inObjNr, [System.Runtime.InteropServices.InAttribute()] double u_dbObjectNewStartX, [System.Runtime.InteropServices.InAttribute()] double u_dbObjectNewStartY, [System.Runtime.InteropServices.InAttribute()] double u_dbObjectNewWidth, [System.Runtime.InteropServices.InAttribute()] double u_dbObjectNewHeight, [System.Runtime.InteropServices.InAttribute()] double u_dbBorderSizeX, [System.Runtime.InteropServices.InAttribute()] double u_dbBorderSizeY, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IArrangerPreviewCB u_pICallback);
        
        /// <summary>
        /// Slot 61. Its signature is identical to ClipRemoveOtherObjects. Passing a null callback
        /// sends a null interface pointer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void MoveAllOtherObjects([System.Runtime.InteropServices.InAttribute()] int u_inObjNr, [System.Runtime.InteropServices.InAttribute()] double u_dbObjectNewStartX, [System.Runtime.InteropServices.InAttribute()] double u_dbObjectNewStartY, [System.Runtime.InteropServices.InAttribute()] double u_dbObjectNewWidth, [System.Runtime.InteropServices.InAttribute()] double u_dbObjectNewHeight, [System.Runtime.InteropServices.InAttribute()] double u_dbBorderSizeX, [System.Runtime.InteropServices.InAttribute()] double u_dbBorderSizeY, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IArrangerPreviewCB u_pICallback);
        
        /// <summary>
        /// Slot 62. Takes an object number and two border sizes. RemoveObjectFromArea in the next
        /// slot takes exactly the same three arguments.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddObjectToArea([System.Runtime.InteropServices.InAttribute()] int u_inObjNr, [System.Runtime.InteropServices.InAttribute()] double u_dbBorderSizeX, [System.Runtime.InteropServices.InAttribute()] double u_dbBorderSizeY);
        
        /// <summary>
        /// Slot 63. The object number is a signed int, matching the other object methods, whereas
        /// the list methods take uint indices.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveObjectFromArea([System.Runtime.InteropServices.InAttribute()] int u_inObjNr, [System.Runtime.InteropServices.InAttribute()] double u_dbBorderSizeX, [System.Runtime.InteropServices.InAttribute()] double u_dbBorderSizeY);
        
        /// <summary>
        /// Slot 64. The parameterless counterpart of the single-object removal above.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveAllObjectsFromArea();
        
        /// <summary>
        /// Slot 65. Inputs are a selection BSTR, an inverted byte, a rotate enum, an int page, a
        /// VT_I1 SAFEARRAY of byte flags, a flatten-resolution double and a callback pointer. A
        /// byte reporting an abort comes out. The flag array's length travels inside the SAFEARRAY,
        /// so no separate count is passed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OpenSelectedFiles([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrSelectedFiles, [System.Runtime.InteropServices.InAttribute()] sbyte u_boInverted, [System.Runtime.InteropServices.InAttribute()] _ERotateMode u_eRotated, [System.Runtime.InteropServices.InAttribute()] int inPDFPage, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_I1)] sbyte[] u_pboSeparationsToOpen, [System.Runtime.InteropServices.InAttribute()] double u_dbPDFFlattenRes, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IArrangerInconsistencyCB u_pArrangerInconsistencyCB, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_boLoadingAborted);
        
        /// <summary>
        /// Slot 66. Returns the GUI mode enum. The same enum type is an input to
        /// ChangeCAMDevice_Async in the next slot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMachineGUIMode([System.Runtime.InteropServices.OutAttribute()] out _EGUIMode eGUIMode);
        
        /// <summary>
        /// Slot 67. Takes a device name BSTR and two enums and returns nothing. Any result beyond
        /// an immediate exception is not visible through this signature.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ChangeCAMDevice_Async([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrNewCAMDevice, [System.Runtime.InteropServices.InAttribute()] _EGUIMode u_eGUIMode, [System.Runtime.InteropServices.InAttribute()] _EEmulationMode u_eEmulationMode);
        
        /// <summary>
        /// Slot 68. Passes a single 32-bit unsigned event value. Values above int.MaxValue, such as
        /// 0x80000001u, are valid arguments when written as uint literals.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SendCAMLoggingEvent([System.Runtime.InteropServices.InAttribute()] uint u_dwEvent);
        
        /// <summary>
        /// Slot 69. Parameterless, and paired with StopServiceElevated in the next slot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StartServiceElevated();
        
        /// <summary>
        /// Slot 70. Parameterless. Like every method here, a failure inside the native call reaches
        /// the caller only as an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StopServiceElevated();
        
        /// <summary>
        /// Slot 71. A uint arranger index and a ushort screen number go in. Two BSTRs and three
        /// structs come out. Because the screen number is a ushort, values above 65535 cannot be
        /// expressed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetOutputStructOfSeparation([System.Runtime.InteropServices.InAttribute()] uint u_uiArrangerIdx, [System.Runtime.InteropServices.InAttribute()] ushort u_usScreenNr, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pbstrCustomer, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pbstrCalibration, [System.Runtime.InteropServices.OutAttribute()] out _SimpleOutputParameterStruct u_pOutputParam, [System.Runtime.InteropServices.OutAttribute()] out _SimpleRasterParameterStruct u_pRasterParam, [System.Runtime.InteropServices.OutAttribute()] out _SimpleRelief3DParameterStruct u_pRelief3DParam);
        
        /// <summary>
        /// Slot 72. A parameterless toggle: the caller passes no state, so the current mode is
        /// tracked only on the native side.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ToggleDebugMode();
        
        /// <summary>
        /// Slot 73. Returns a count and two parallel SAFEARRAYs: names as BSTRs and enabled flags
        /// as VT_I1 bytes. Index i of one array matches index i of the other only as far as the
        /// native side fills them in step.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMaterialListForDeviceAndChannel([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrDeviceName, [System.Runtime.InteropServices.InAttribute()] uint u_uiNrOfChannels, [System.Runtime.InteropServices.OutAttribute()] out uint u_puiNrOfEntries, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_BSTR)] out string[] u_ppMaterialNames, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_I1)] out sbyte[] u_ppboIsEnabled);
        
        /// <summary>
        /// Slot 74. A name goes in and an info string comes out, both as BSTRs. The out string
        /// arrives as a fresh managed copy.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMaterialInfoForToolTip([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrName, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pstrInfo);
        
        /// <summary>
        /// Slot 75. Inputs are a preprocessing enum, a material BSTR, speed, circumference,
        /// resolution and depth. Outputs are power, calculated and maximum depths, and two byte
        /// flags. GetDepthFromPower in the next slot shares the first five inputs, so feeding the
        /// returned power back into it gives a depth to compare with the one sent.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetPowerFromDepth([System.Runtime.InteropServices.InAttribute()] _EProductionPreProcessing u_eProductionPreprocessing, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrMaterial, [System.Runtime.InteropServices.InAttribute()] double u_dbSpeed, [System.Runtime.InteropServices.InAttribute()] double u_dbCircumference, [System.Runtime.InteropServices.InAttribute()] double u_dbResX, [System.Runtime.InteropServices.InAttribute()] double u_dbDepthMM, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbPower, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbCalculatedDepthMM, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbMaxDepthMM, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboCalibrationExists, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboDisplayWarningDepthNotReached);
        
        /// <summary>
        /// Slot 76. Mirrors the slot before: power replaces depth as the last input, and only a
        /// depth and a calibration flag come back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDepthFromPower([System.Runtime.InteropServices.InAttribute()] _EProductionPreProcessing u_eProductionPreprocessing, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrMaterial, [System.Runtime.InteropServices.InAttribute()] double u_dbSpeed, [System.Runtime.InteropServices.InAttribute()] double u_dbCircumference, [System.Runtime.InteropServices.InAttribute()] double u_dbResX, [System.Runtime.InteropServices.InAttribute()] double u_dbPower, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbCalculatedDepthMM, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboCalibrationExists);
        
        /// <summary>
        /// Slot 77. A material name goes in and one thickness double comes out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDefaultMaterialThickness([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrMaterialName, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbThickness);
        
        /// <summary>
        /// Slot 78. Returns a maximum depth, a uint value count and a VT_UI2 SAFEARRAY of ushort
        /// curve values, so each element lies between 0 and 65535.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetInterpolatedMaterialDepthAndCurve([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrMaterial, [System.Runtime.InteropServices.InAttribute()] double u_dbSpeed, [System.Runtime.InteropServices.InAttribute()] double u_dbCircumference, [System.Runtime.InteropServices.InAttribute()] double u_dbResX, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbMaxDepthMM, [System.Runtime.InteropServices.OutAttribute()] out uint u_puiCurveValues, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_UI2)] out ushort[] u_ppMaterialCurve);
        
        /// <summary>
        /// Slot 79. Returns a count plus a BSTR SAFEARRAY of names. IsUndercutCurveAvailable and
        /// GetUndercutCurveData each take one such name as input.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetUndercutCurveNames([System.Runtime.InteropServices.OutAttribute()] out uint u_puiNrOfEntries, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_BSTR)] out string[] u_ppCurveNames);
        
        /// <summary>
        /// Slot 80. A name goes in and a byte flag comes out. Passing null sends a null BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsUndercutCurveAvailable([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrName, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboIsAvailable);
        
        /// <summary>
        /// Slot 81. Returns three doubles and a byte flag, all as out values, in the order drum
        /// speed, limit, resolution, then the focus flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetStrippingData([System.Runtime.InteropServices.OutAttribute()] out double u_pdbDrumSpeedMPS, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbowerLimit, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbResX, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboUserFocusAdjustable);
        
        /// <summary>
        /// Slot 82. The byte array is marshalled as a plain C-style pointer, not a SAFEARRAY, so no
        /// length travels with it; the attribute declares ten elements. The macro count and two
        /// byte flags are passed alongside it, and the resulting text comes back as one BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetTextForMacros([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, SizeConst=10)] byte[] u_pbyBitStream, [System.Runtime.InteropServices.InAttribute()] uint u_uiNrOfMacros, [System.Runtime.InteropServices.InAttribute()] sbyte u_boIncludeLabel, [System.Runtime.InteropServices.InAttribute()] sbyte u_boLineBreak, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pbstMacroText);
        
        /// <summary>
        /// Slot 83. A file name goes in and a single validity byte comes out. Compare
        /// IsJobFileValid at slot 24, which reports three flags.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsUserDefinedRasterFileValid([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrFileName, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboValidFileName);
        
        /// <summary>
        /// Slot 84. A channel distance mode enum, four doubles and a uint channel count go in. One
        /// VT_UINT SAFEARRAY comes out, and since no separate count is returned, its length is
        /// carried only by the array itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CalcPossibleRowsBetweenOfCurrentDevice([System.Runtime.InteropServices.InAttribute()] _EChannelDistanceMode u_eChannelDistanceMode, [System.Runtime.InteropServices.InAttribute()] double u_dbMinCoverage, [System.Runtime.InteropServices.InAttribute()] double u_dbMaxCoverage, [System.Runtime.InteropServices.InAttribute()] double u_dbChannelWidth, [System.Runtime.InteropServices.InAttribute()] double u_dbChannelDistanceXMM, [System.Runtime.InteropServices.InAttribute()] uint u_uiNumberOfChannels, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_UINT)] out uint[] u_ppuiRowsBetweenChannels);
        
        /// <summary>
        /// Slot 85. Has a single BSTR out value and no inputs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetHelpFileAndDirName([System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pbstrFileName);
        
        /// <summary>
        /// Slot 86. Takes a file name, an entry count, an entry size and a flat VT_R8 SAFEARRAY of
        /// doubles. The array carries its own length, and the marshaller does not compare it with
        /// the two counts. If the native side reads count times size values, then 3 entries of 4
        /// values need a 12-element array.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SaveRegions([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrFileName, [System.Runtime.InteropServices.InAttribute()] uint u_uiNrOfEntries, [System.Runtime.InteropServices.InAttribute()] uint u_uiSizeOfOneEntry, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_R8)] double[] u_pRegions);
        
        /// <summary>
        /// Slot 87. Takes only a file name and returns nothing, so the loaded data stays on the
        /// native side.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LoadRegions([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrFileName);
        
        /// <summary>
        /// Slot 88. Parameterless. Together with AddRegion in the next slot, it lets a caller
        /// rebuild the region set one entry at a time.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveAllRegions();
        
        /// <summary>
        /// Slot 89. A single struct travels per call, passed by reference with only In applied, so
        /// native edits to a non-blittable struct are not copied back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddRegion([System.Runtime.InteropServices.InAttribute()] ref _CCanvasRegion u_pRegions);
        
        /// <summary>
        /// Slot 90. A parameterless notification. The interface does not enforce when it is called
        /// relative to the region methods around it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CanvasAreaChanged();
        
        /// <summary>
        /// Slot 91. Inputs and outputs are interleaved: the object number; then X, width, Y, height
        /// to check; then four outputs in the same X, width, Y, height order; then border sizes, a
        /// byte flag and a callback. MoveObjectTo orders its geometry X, Y, width, height instead,
        /// so arguments cannot simply be copied across between the two calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CheckObjectInsideAreas([System.Runtime.InteropServices.InAttribute()] int u_inObjNr, [System.Runtime.InteropServices.InAttribute()] double u_dbCheckPosX, [System.Runtime.InteropServices.InAttribute()] double u_dbCheckWidth, [System.Runtime.InteropServices.InAttribute()] double u_dbCheckPosY, [System.Runtime.InteropServices.InAttribute()] double u_dbCheckHeight, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbFreePosX, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbAvailableWidth, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbFreePosY, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbAvailableHeight, [System.Runtime.InteropServices.InAttribute()] double u_dbBorderSizeX, [System.Runtime.InteropServices.InAttribute()] double u_dbBorderSizeY, [System.Runtime.InteropServices.InAttribute()] sbyte u_boApprovedEngravingPosition, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IArrangerPreviewCB u_pICallback);
        
        /// <summary>
        /// Slot 92. The parameterless counterpart of StartOutputPreviewThread at slot 12.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AbortOutputPreviewThread();
        
        /// <summary>
        /// Slot 93. An int error identifier and a panel byte go in, and seven BSTRs come out. Any
        /// of them may arrive as null. C# string concatenation treats null as empty, so a missing
        /// part disappears without notice.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDescriptionForError([System.Runtime.InteropServices.InAttribute()] int u_inErrorIDS, [System.Runtime.InteropServices.InAttribute()] sbyte u_boIsPanelMessage, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pbstrErrorMsg, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pbstrAddError, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pbstrAddWarning, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pbstrAddStatus, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pbstrErrorDescription, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_psbtrCustomerDescription, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string u_pbstrServiceDescription);
        
        /// <summary>
        /// Slot 94. Returns five doubles: speed, power limit, resolution, width and height.
        /// GetAutoDepthCalibrationData at slot 104 has the same output shape.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetAutoPowerLimitData([System.Runtime.InteropServices.OutAttribute()] out double u_pdbSpeed, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbPowerLimit, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbResX, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbWidth, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbHeight);
        
        /// <summary>
        /// Slot 95. Takes a file name BSTR, and is paired with ImportEndRingList in the next slot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ExportEndRingList([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrExportFileName);
        
        /// <summary>
        /// Slot 96. A file name goes in and nothing comes out, so any failure appears only as an
        /// exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ImportEndRingList([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrImportFileName);
        
        /// <summary>
        /// Slot 97. Has the same shape as the end ring export; the circumference import follows in
        /// the next slot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ExportCircumferenceList([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrExportFileName);
        
        /// <summary>
        /// Slot 98. A file name goes in and nothing comes out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ImportCircumferenceList([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrImportFileName);
        
        /// <summary>
        /// Slot 99. Parameterless.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetFixingIDForEmulation();
        
        /// <summary>
        /// Slot 100. Returns six doubles, including a thickness that the slot 26 variant does not
        /// return.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetChannelAlignmentDataAnalog([System.Runtime.InteropServices.OutAttribute()] out double u_pdbChannelAlignmentDrumSpeedMPS, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbChannelAlignmentPowerLimit, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbChannelAlignmentResX, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbChannelAlignmentThickness, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbTestFileWidth, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbTestFileHeight);
        
        /// <summary>
        /// Slot 101. Parameterless; the call itself returns no measured value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StartMeasureCircumference();
        
        /// <summary>
        /// Slot 102. Takes two int modes, a uint row count, offset and tolerance doubles, and a
        /// byte flag. The two modes are plain ints, not enums, so no type check stops them from
        /// being swapped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StartMeasurePrintform([System.Runtime.InteropServices.InAttribute()] int u_inAlignmentMode, [System.Runtime.InteropServices.InAttribute()] uint u_uiNrOfRows, [System.Runtime.InteropServices.InAttribute()] double u_dbOffset, [System.Runtime.InteropServices.InAttribute()] double u_dbTolerance, [System.Runtime.InteropServices.InAttribute()] int u_inDisplayMode, [System.Runtime.InteropServices.InAttribute()] sbyte u_boInformSMS);
        
        /// <summary>
        /// Slot 103. Inputs are a 3D data interface pointer, a window value as a long, and width
        /// and height as ints. A bitmap value comes out as a long. Both long values are 64 bits
        /// regardless of process bitness, so converting them to IntPtr is the caller's step.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Get3DPrintformDataBitmap([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ID3DPrintform u_p3DData, [System.Runtime.InteropServices.InAttribute()] long u_hWnd, [System.Runtime.InteropServices.InAttribute()] int u_inWidth, [System.Runtime.InteropServices.InAttribute()] int u_inHeight, [System.Runtime.InteropServices.OutAttribute()] out long u_pBitmap);
        
        /// <summary>
        /// Slot 104. Has the same five-double output shape as slot 94.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetAutoDepthCalibrationData([System.Runtime.InteropServices.OutAttribute()] out double u_pdbSpeed, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbPowerLimit, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbResX, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbWidth, [System.Runtime.InteropServices.OutAttribute()] out double u_pdbHeight);
        
        /// <summary>
        /// Slot 105. Takes four doubles and two byte flags and returns nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StartAutoDepthCalibrationMeasure([System.Runtime.InteropServices.InAttribute()] double u_dbCircumference, [System.Runtime.InteropServices.InAttribute()] double u_dbThickness, [System.Runtime.InteropServices.InAttribute()] double u_dbStartX, [System.Runtime.InteropServices.InAttribute()] double u_dbEngraveWidth, [System.Runtime.InteropServices.InAttribute()] sbyte u_boOnlyForCheck, [System.Runtime.InteropServices.InAttribute()] sbyte u_boSurfaceCompensation);
        
        /// <summary>
        /// Slot 106. Returns a count plus a BSTR SAFEARRAY. Unlike slot 73, it takes no device or
        /// channel input and returns no enabled flags.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMaterialList([System.Runtime.InteropServices.OutAttribute()] out uint u_puiNrOfEntries, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_BSTR)] out string[] u_ppMaterialNames);
        
        /// <summary>
        /// Slot 107. A material name and three doubles go in, and one found byte comes out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsMaterialAvailableForSpeedCircumRes([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrMaterial, [System.Runtime.InteropServices.InAttribute()] double u_dbSpeed, [System.Runtime.InteropServices.InAttribute()] double u_dbCircum, [System.Runtime.InteropServices.InAttribute()] double u_dbRes, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboFound);
        
        /// <summary>
        /// Slot 108. A name goes in and a signed int identifier comes out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMaterialIDFromName([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrMaterial, [System.Runtime.InteropServices.OutAttribute()] out int u_pinMaterialID);
        
        /// <summary>
        /// Slot 109. A name goes in; a uint size and a VT_UI2 SAFEARRAY come out. The add and
        /// modify methods in the next two slots accept the same element type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetUndercutCurveData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrName, [System.Runtime.InteropServices.OutAttribute()] out uint u_pinArraySize, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_UI2)] out ushort[] u_ppusArray);
        
        /// <summary>
        /// Slot 110. The explicit size and the SAFEARRAY's own length are independent values. For a
        /// 5-element array the matching size argument is 5u, and nothing in the marshaller makes
        /// the two agree.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddUndercutCurveData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrName, [System.Runtime.InteropServices.InAttribute()] uint u_inArraySize, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_UI2)] ushort[] u_pusArray);
        
        /// <summary>
        /// Slot 111. Takes old and new names as two separate BSTRs, followed by a size and a ushort
        /// array, the same pairing as the add method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ModifyUndercutCurveData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrOldName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrNewName, [System.Runtime.InteropServices.InAttribute()] uint u_inArraySize, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_UI2)] ushort[] u_pusArray);
        
        /// <summary>
        /// Slot 112. Takes only a name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveUndercutCurveData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrName);
        
        /// <summary>
        /// Slot 113. Takes a file name, and is paired with the export in the next slot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ImportUndercutCurveData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrFileName);
        
        /// <summary>
        /// Slot 114. Takes a file name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ExportUndercutCurveData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrFileName);
        
        /// <summary>
        /// Slot 115. The index here is a signed int, while other arranger methods such as slot 36
        /// take a uint. A value above int.MaxValue therefore cannot reach this method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddArrangerIndexToTempList([System.Runtime.InteropServices.InAttribute()] int u_inArrangerIndex);
        
        /// <summary>
        /// Slot 116. Uses the same signed index type as the add method in the slot before.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveArrangerIndexFromTempList([System.Runtime.InteropServices.InAttribute()] int u_inArrangerIndex);
        
        /// <summary>
        /// Slot 117. Takes only a uint index into the circumference list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveOutputCircumByNr([System.Runtime.InteropServices.InAttribute()] uint u_uiNr);
        
        /// <summary>
        /// Slot 118. The length-list counterpart of the removal above.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveOutputLengthByNr([System.Runtime.InteropServices.InAttribute()] uint u_uiNr);
        
        /// <summary>
        /// Slot 119. Parameterless.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ResetOutputCircum();
        
        /// <summary>
        /// Slot 120. Parameterless.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ResetOutputLength();
        
        /// <summary>
        /// Slot 121. Parameterless.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LogAutoEngraveResult();
        
        /// <summary>
        /// Slot 122. Takes one byte flag, so a C# caller passes (sbyte)1 or (sbyte)0 rather than a
        /// bool.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetModalStateOfMainFrame([System.Runtime.InteropServices.InAttribute()] sbyte u_boSetModal);
        
        /// <summary>
        /// Slot 123. Takes one byte flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GeneratePlaceHolders([System.Runtime.InteropServices.InAttribute()] sbyte u_boAlsoRealPlaceHolderObjects);
        
        /// <summary>
        /// Slot 124. Takes one byte flag and returns nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SaveAllFilesInView([System.Runtime.InteropServices.InAttribute()] sbyte u_boSaveBackupArrangerInfo);
        
        /// <summary>
        /// Slot 125. The max speed is ref with In and Out, so the caller's value is sent in and may
        /// be overwritten. The calibration flag is out only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMaxSpeedForMaterialAtDepth([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrMaterial, [System.Runtime.InteropServices.InAttribute()] double u_dbCircumference, [System.Runtime.InteropServices.InAttribute()] double u_dbResX, [System.Runtime.InteropServices.InAttribute()] double u_dbDepthMM, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref double u_pdbMaxSpeed, [System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboCalibrationExists);
        
        /// <summary>
        /// Slot 126. Returns a single byte, the same shape as slot 6.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsFocusWizardEngraveableJobPossible([System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboPossible);
        
        /// <summary>
        /// Slot 127. Takes a command enum, a percentage double and an int time. Because the int is
        /// signed, its type does not stop a caller from passing a negative time.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UVLampExposeTest([System.Runtime.InteropServices.InAttribute()] _EUVLampCmd u_eCmd, [System.Runtime.InteropServices.InAttribute()] double u_dbDesiredIntensityPercent, [System.Runtime.InteropServices.InAttribute()] int u_inTimeMSec);
        
        /// <summary>
        /// Slot 128, the last. A method added to the native interface after this one can be
        /// declared below it without disturbing any earlier slot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsServiceAccessAvailableForDevice([System.Runtime.InteropServices.OutAttribute()] out sbyte u_pboAvailable);
    }
}
