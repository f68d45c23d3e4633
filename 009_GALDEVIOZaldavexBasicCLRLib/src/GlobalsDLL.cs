using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using CAMInterOpLib;
using LoggingLib;
using ProgressMgrLib;
using RegistryModuleLib;
using TextMgrLib;
using UnitMgrLib;

// ---------------------------------------------------------------------------------------
namespace GALDEVIO.Zaldavex.BasicCLRLib
{

    /// <summary>
    /// Managed entry points into the native globals library. Every import declares Cdecl, and this
    /// must match how the native exports are built, or the stack is unbalanced on return.
    /// </summary>
    public static class ArionGlobals
    {
        // ---------------------------------------------------------------------------------------
        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllSetUnitMgr(UnitMgrLib.IUnitManager u_ppUnitMgr, bool u_boIgnoreRevokeResult = false);

        /// <summary>
        /// The ref parameter carries the manager interface back from the native side. The flag asks
        /// the library to create the manager when none is registered yet.
        /// </summary>
        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllGetUnitMgr(ref UnitMgrLib.IUnitManager u_ppUnitMgr, bool u_boCreateIfNotExist = false);

        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllReleaseUnitMgr(bool u_boIgnoreResult = false);

        /// <summary>
        /// Same get pattern as the unit manager, for the settings object.
        /// </summary>
        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllGetArionRegistry(ref RegistryModuleLib.IGeneralSettings u_ppArionRegistry,
            bool u_boCreateIfNotExist = false);

        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllReleaseArionRegistry(bool u_boIgnoreResult = false);

        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllGetObserver(ref ObserverModuleLib.IObserver u_ppObserverMgr,
            bool u_boCreateIfNotExist = false);

        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void
            DllGetCalibrator(ref CAMInterOpLib.ICalibrator u_ppCalibrator, bool u_boCreateIfNotExist = false);

        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllSetTextMgr(TextMgrLib.ITextManager u_pTxtMgr, bool u_boIgnoreRevokeResult = false);

        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllGetTextMgr(ref TextMgrLib.ITextManager u_ppTxtMgr,
            bool u_boCreateIfNotExist = false);

        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllReleaseTextMgr(bool u_boIgnoreResult = false);

        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void
            DllGetProgressMgr(ref ProgressMgrLib.IProgress u_ppProgressMgr, bool u_boCreateIfNotExist = false);

        /// <summary>
        /// Unlike the other getters, this one has no create-if-missing flag.
        /// </summary>
        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllGetModuleMgr_InterOp(ref CAMInterOpLib.IModuleMgr_InterOp u_ppModuleMgr);

        /// <summary>
        /// Both strings are marshalled as BSTRs, so the native side receives length-prefixed COM
        /// strings rather than plain wide-char pointers.
        /// </summary>
        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllLogMsg(int u_inModule, [MarshalAs(UnmanagedType.BStr)] string u_bstrFile,
            int u_inLineNr, [MarshalAs(UnmanagedType.BStr)] string u_bstrMsg);

        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllSetLogger(LoggingLib.ILogger u_ppLogger);

        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllGetLogger(ref LoggingLib.ILogger u_ppLogger);

        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllReleaseLogger();

        [DllImport("ArionGlobals.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllReleaseGlobalsUI();

        //---------------------------------------------------------------------
        public static void LOGFORBASE(string text)
        {
            // Skipping one frame makes the logged file and line those of the method that called
            // LOGFORBASE, not of this helper. Both values come from debug symbols. Without a PDB,
            // GetFileName returns null and GetFileLineNumber returns 0, and the message is still
            // sent.
            StackFrame stackFrame = new StackFrame(1, true);
            string fileName = stackFrame.GetFileName();
            int fileLineNumber = stackFrame.GetFileLineNumber();
            // Only the bare file name is passed to the native logger, never the full build path.
            ArionGlobals.DllLogMsg((int)Modules.MODULE_BASE, System.IO.Path.GetFileName(fileName), fileLineNumber, text);
        }

        //---------------------------------------------------------------------
        public static void LOGFORNIOS(string text)
        {
            // Same frame skip as LOGFORBASE, so the caller's file and line are logged under the
            // NIOS module.
            StackFrame stackFrame = new StackFrame(1, true);
            string fileName = stackFrame.GetFileName();
            int fileLineNumber = stackFrame.GetFileLineNumber();
            ArionGlobals.DllLogMsg((int)Modules.MODULE_NIOS, System.IO.Path.GetFileName(fileName), fileLineNumber, text);
        }
    }

    // ---------------------------------------------------------------------------------------
    public static class WIN32ResourceAPI
    {
        /// <summary>
        /// Passed to LoadLibraryEx so a module is mapped only to read its resources, without
        /// running its code.
        /// </summary>
        public const uint LOAD_LIBRARY_AS_DATAFILE = 0x00000002;
        // This part was corrected anew to support resource functions in dlls !
        // See :  http://social.msdn.microsoft.com/Forums/en-AU/b597d64b-d80b-4b2c-a850-0dfdeb1e0be4/c-equivalent-to-visual-basics-loadresstrings-for-satellite-dll-language-resources
        // kernel32 API functions to load application resources from the executable
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hFile, uint dwFlags);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int FreeLibrary(IntPtr hInstance);

        /// <summary>
        /// lpID is an int, so a resource is looked up by numeric ID rather than by name.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = false)]
        public static extern IntPtr FindResource(IntPtr hModule, int lpID, string lpType);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr LoadResource(IntPtr hModule, IntPtr hResInfo);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint SizeofResource(IntPtr hModule,IntPtr hResInfo);

        /// <summary>
        /// Declared Unicode, so the StringBuilder receives UTF-16 text, and nBufferMax counts
        /// characters.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Unicode, SetLastError = false)]
        public static extern int LoadString(IntPtr hInstance, int uID, StringBuilder lpBuffer, int nBufferMax);

        [DllImport("User32.dll", SetLastError = false)]
        public static extern IntPtr LoadImage(IntPtr hInstance, int uID, uint type, int width, int height, int load);

        [DllImport("User32.dll", SetLastError = false)]
        public static extern IntPtr LoadBitmap(IntPtr hInstance, int uID);

        public static string MAKEINTRESOURCE(ushort usID) {
            return "#" + usID.ToString(CultureInfo.InvariantCulture);
        }
    }

    //---------------------------------------------------------------------
    public class AutoReset<T> : IDisposable
    {
        private readonly object m_DisposedLocker = new object();
        private readonly Action<T> m_SetObjectToReset;
        private T m_ResetValueOrRef;
        private bool m_boDisposed;


        /// <summary>
        /// The constructor stores the setter that writes the caller's variable (a ref cannot be
        /// kept in a field), together with the value it assigns on dispose. The reset value
        /// defaults to default(T), which is null for reference types.
        /// </summary>
        public AutoReset(Action<T> u_SetObj, T u_ResetValueOrRef = default) {
            m_SetObjectToReset = u_SetObj;
            m_ResetValueOrRef = u_ResetValueOrRef;
        }

        /// <summary>
        /// The finalizer runs the same reset path when Dispose was never called.
        /// </summary>
        ~AutoReset() {
            DisposeInt();
        }

        public void Dispose() {
            DisposeInt();
            // After an explicit dispose, the finalizer is suppressed so the reset is not attempted
            // a second time.
            GC.SuppressFinalize(this);
        }
    
        //---------------------------------------------------------------------
        protected virtual void DisposeInt() {
            // The lock and the flag make the reset happen at most once, even if Dispose and the
            // finalizer race.
            lock (m_DisposedLocker) {
                if (!m_boDisposed) {
                    m_SetObjectToReset(m_ResetValueOrRef);
                    m_boDisposed = true;
                }
            }
        }
    }

    //---------------------------------------------------------------------
    public class BitStream
    {
        private readonly byte[] m_byBitMem;
        private readonly long m_loCapacity;
        private readonly long m_loByteSize;     

        /// <summary>
        /// With bit capacity, the byte size rounds up. With u_boCapacityAsByte set, the value is a
        /// byte count and the bit capacity is eight times that.
        /// </summary>
        public BitStream(long u_loCapacity, bool u_boCapacityAsByte = false)
        {
            // A capacity of zero or less leaves the buffer null. Only the indexer checks for that
            // case.
            if (u_loCapacity > 0)
            {

                if (u_boCapacityAsByte)
                {
                    // For example, 4 bytes give a capacity of 32 bits.
                    m_loCapacity = u_loCapacity * 8;
                    m_loByteSize = u_loCapacity;
                }
                else
                {
                    m_loCapacity = u_loCapacity;
                    // For example, 13 bits need 13/8 = 1 full byte plus 1 byte for the remaining 5
                    // bits, so 2 bytes.
                    m_loByteSize = u_loCapacity / 8 + (u_loCapacity % 8 > 0 ? 1 : 0);
                }

                // The new array starts zeroed, so every bit is clear.
                m_byBitMem = new byte[m_loByteSize];                
            }

        }

        public bool this[int inIdx] {
            get {
                // Bit i lives in byte i/8 under mask 1 << (i%8). For example, bit 10 is byte 1,
                // mask 0x04. Indexes at or beyond the bit capacity, and an unallocated buffer,
                // read as false rather than throwing.
                return (m_byBitMem != null && inIdx < m_loCapacity) && (m_byBitMem[inIdx / 8] & (1 << (inIdx % 8))) != 0;
            }
        }

        /// <summary>
        /// A size mismatch returns null instead of throwing, so callers must check the result.
        /// </summary>
        public static BitStream operator | (BitStream u_BitStream1, BitStream u_BitStream2) {
            if (u_BitStream1.GetStreamSizeBytes() != u_BitStream2.GetStreamSizeBytes()) {
                return null;
            }

            // The result is built from the byte count, so its bit capacity is bytes*8 even if the
            // operands were created with a smaller bit count.
            BitStream orRes = new BitStream(u_BitStream1.GetStreamSizeBytes(), true);

            for (int inIdx = 0; inIdx < u_BitStream1.GetStreamSizeBytes(); ++inIdx) {
                // The result buffer starts at zero, so OR-ing both operands into it gives their
                // union.
                orRes.GetBuffer()[inIdx] |= u_BitStream1.GetBuffer()[inIdx];
                orRes.GetBuffer()[inIdx] |= u_BitStream2.GetBuffer()[inIdx];
            }

            return orRes;
        }

        public static BitStream operator & (BitStream u_BitStream1, BitStream u_BitStream2) {
            if (u_BitStream1.GetStreamSizeBytes() != u_BitStream2.GetStreamSizeBytes()) {
                return null;
            }

            BitStream andRes = new BitStream(u_BitStream1.GetStreamSizeBytes(), true);

            for (int inIdx = 0; inIdx < u_BitStream1.GetStreamSizeBytes(); ++inIdx) {
                // The first operand is copied in, then masked with the second. Starting from the
                // zeroed buffer and using &= directly would always give zero.
                andRes.GetBuffer()[inIdx] = u_BitStream1.GetBuffer()[inIdx];
                andRes.GetBuffer()[inIdx] &= u_BitStream2.GetBuffer()[inIdx];
            }

            return andRes;
        }

        /// <summary>
        /// The stream is updated in place. When the byte sizes differ, the call silently does
        /// nothing.
        /// </summary>
        public void OR(BitStream u_BitStream) {
            if (m_byBitMem.Length != u_BitStream.GetStreamSizeBytes()) {
                return;
            }

            for (int inIdx = 0; inIdx < m_byBitMem.Length; ++inIdx) {
                m_byBitMem[inIdx] |= u_BitStream.GetBuffer()[inIdx];
            }
        }

        /// <summary>
        /// In-place intersection, with the same silent no-op on a size mismatch as OR.
        /// </summary>
        public void AND(BitStream u_BitStream) {
            if (m_byBitMem.Length != u_BitStream.GetStreamSizeBytes()) {
                return;
            }

            for (int inIdx = 0; inIdx < m_byBitMem.Length; ++inIdx) {
                m_byBitMem[inIdx] &= u_BitStream.GetBuffer()[inIdx];
            }
        }

        public void Negate() {
            for (int inIdx = 0; inIdx < m_byBitMem.Length; ++inIdx) {
                // Every byte is flipped, including the padding bits past the bit capacity. For
                // example, 13 bits negated from zero also sets bits 13 to 15.
                m_byBitMem[inIdx] = (byte)~m_byBitMem[inIdx];
            }
        }

        /// <summary>
        /// Copies this stream into the caller's array. This happens only when both lengths are
        /// equal; otherwise the array is left untouched.
        /// </summary>
        public void Copy(byte[] u_byBitMem) {
            if (m_byBitMem.Length == u_byBitMem.Length) {
                Buffer.BlockCopy(m_byBitMem, 0, u_byBitMem, 0, (int)m_loByteSize);
            }
        }

        public void SetBit(int inIdx) {
            // No bounds check. An index past the last byte throws IndexOutOfRangeException, while
            // an index inside the last byte but past the capacity sets a padding bit.
            m_byBitMem[inIdx / 8] |= (byte)(1 << (inIdx % 8));
        }

        public void SetBits(params int[] values) {
            // Indexes are applied in order. Duplicates are harmless, and an out-of-range entry
            // throws after the earlier ones were already set.
            for(uint ui = 0; ui < values.Length; ++ui) {
                int inIdx = values[ui];
                m_byBitMem[inIdx / 8] |= (byte)(1 << (inIdx % 8));
            }
        }

        public void ClearBit(int inIdx) {
            // Same byte and mask mapping as SetBit, with the mask inverted to clear only that bit.
            m_byBitMem[inIdx / 8] &= (byte)~(1 << (inIdx % 8));
        }

        public void ClearBits(params int[] values) {
            // Same ordering and bounds behavior as SetBits.
            for(uint ui = 0; ui < values.Length; ++ui) {
                int inIdx = values[ui];
                m_byBitMem[inIdx / 8] &= (byte)~(1 << (inIdx % 8));
            }
        }

        public void ClearAllBits() {
            Array.Clear(m_byBitMem, 0, (int)m_loByteSize);
        }

        public ReadOnlyCollection<byte> GetStream() {
            // The wrapper reads the live buffer, so later bit changes show through it.
            return new ReadOnlyCollection<byte>(m_byBitMem);
        }

        public byte[] GetBuffer()
        {
            // This returns the internal array itself, so writes to it change the stream. The
            // operators and OR/AND rely on this.
            return m_byBitMem;
        }

        public int GetStreamSizeBits() {
            // Reports the rounded-up size, not the requested capacity. For example, a 13-bit
            // stream reports 16.
            return (int) (m_loByteSize * 8);
        }

        public int GetStreamSizeBytes() {
            return (int) m_loByteSize;
        }

        public bool BitsAreSet {
            get {
                // Whole bytes are checked, so set padding bits, for example after Negate, also
                // count.
                for (int inIdx = 0; inIdx < m_loByteSize; ++inIdx) {
                    if (m_byBitMem[inIdx] != 0) {
                        return true;
                    }
                }

                return false;
            }
        }
    }
    #region Boolean Converter Classes

    /// <summary>
    /// Converter to convert boolean values to any type to use dependening on the value.
    /// </summary>
    /// <typeparam name="T">The type to convert to.</typeparam>
    public class BooleanConverter<T> : IValueConverter
    {
        #region Constructors

        //---------------------------------------------------------------------------------------
        /// <summary>
        /// Creates a new instance of the <see cref="BooleanConverter{T}"/> class.
        /// </summary>
        /// <param name="trueValue">The value to use when the input is True.</param>
        /// <param name="falseValue">The value to use when the input is False.</param>
        public BooleanConverter(T trueValue, T falseValue) {
            this.True = trueValue;
            this.False = falseValue;
        }

        #endregion Constructors

        #region Properties

        //---------------------------------------------------------------------------------------
        /// <summary>
        /// True value
        /// </summary>
        public T True { get; set; }

        //---------------------------------------------------------------------------------------
        /// <summary>
        /// False value
        /// </summary>
        public T False { get; set; }

        //---------------------------------------------------------------------------------------
        /// <summary>
        /// True value as string (is parsed to T)
        /// </summary>
        public string TrueAsString
        {
            // ToString is called on the stored value, so a null reference-type value throws here.
            get => this.True.ToString();
            // Lets XAML assign values as text, parsed by the type's TypeDescriptor converter. Text
            // that cannot be parsed throws from that converter.
            set => this.True = (T) TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(value);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// False value as string (is parsed to T)
        /// </summary>
        public string FalseAsString
        {
            get => this.False.ToString();
            set => this.False = (T) TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(value);
        }

        #endregion Properties

        #region IValueConverter implementation

        //---------------------------------------------------------------------
        /// <summary>
        /// Converts a bool to another type.
        /// </summary>
        /// <param name="value">The boolean value.</param>
        /// <param name="targetType">This parameter is not used.</param>
        /// <param name="parameter">This parameter is not used.</param>
        /// <param name="culture">This parameter is not used.</param>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Null and any non-bool input map to False.
            return value is bool && (bool) value ? this.True : this.False;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Converts another type back to bool.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">This parameter is not used.</param>
        /// <param name="parameter">This parameter is not used.</param>
        /// <param name="culture">This parameter is not used.</param>
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a T equal to True, including null and other types, converts
            // back to false.
            return value is T && EqualityComparer<T>.Default.Equals((T) value, this.True);
        }

        #endregion IValueConverter implementation
    }

    //---------------------------------------------------------------------
    /// <summary>
    /// Converter to convert boolean values to any type to use dependening on the value.
    /// Including null as third value.
    /// </summary>
    /// <typeparam name="T">The type to convert to.</typeparam>
    public class NullableBooleanConverter<T> : IValueConverter
    {
        #region Constructors

        //---------------------------------------------------------------------------------------
        /// <summary>
        /// Creates a new instance of the <see cref="NullableBooleanConverter{T}"/> class.
        /// </summary>
        /// <param name="trueValue">The value to use when the input is True.</param>
        /// <param name="falseValue">The value to use when the input is False.</param>
        /// <param name="nullValue">The value to use when the input is Null.</param>
        public NullableBooleanConverter(T trueValue, T falseValue, T nullValue) {
            // ReSharper disable once RedundantThisQualifier
            this.True = trueValue;
            this.False = falseValue;
            this.Null = nullValue;
        }

        #endregion Constructors

        #region Properties

        //---------------------------------------------------------------------
        /// <summary>
        /// True value
        /// </summary>
        public T True { get; set; }

        //---------------------------------------------------------------------
        /// <summary>
        /// False value
        /// </summary>
        public T False { get; set; }

        //---------------------------------------------------------------------
        /// <summary>
        /// Null value
        /// </summary>
        public T Null { get; set; }

        //---------------------------------------------------------------------
        /// <summary>
        /// True value as string (is parsed to T)
        /// </summary>
        public string TrueAsString
        {
            // Same text round trip as the two-state converter, applied to all three values.
            get => this.True.ToString();
            set => this.True = (T) TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(value);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// False value as string (is parsed to T)
        /// </summary>
        public string FalseAsString
        {
            get => this.False.ToString();
            set => this.False = (T) TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(value);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Null value as string (is parsed to T)
        /// </summary>
        public string NullAsString
        {
            get => this.Null.ToString();
            set => this.Null = (T) TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(value);
        }
        #endregion Properties

        #region IValueConverter implementation

        //---------------------------------------------------------------------
        /// <summary>
        /// Converts a <see cref="Nullable{bool}"/> to another type.
        /// </summary>
        /// <param name="value">The boolean value.</param>
        /// <param name="targetType">This parameter is not used.</param>
        /// <param name="parameter">This parameter is not used.</param>
        /// <param name="culture">This parameter is not used.</param>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Boxing a bool? without a value gives null, so a missing value arrives here rather
            // than in the branch below.
            if (value == null)
                return this.Null;

            // A boxed bool? is a plain boxed bool, so this matches ordinary bool inputs. HasValue
            // is therefore true in practice.
            if (value is bool?) {
                bool? b = (bool?) value;
                return b.HasValue ? (b.Value ? this.True : this.False) : this.Null;
            }

            // Any input that is neither null nor bool throws instead of falling back to a value.
            throw ZaldavexExceptions.CreateException((int) Errors.ERR_BAD_PARAMETER,
                (int) eAppErrors.ERRCL_BASE, 1);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Converts another type back to bool.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">This parameter is not used.</param>
        /// <param name="parameter">This parameter is not used.</param>
        /// <param name="culture">This parameter is not used.</param>
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only true or false come back, never null. Values equal to False or Null both map to
            // false.
            if (value is T)
                return EqualityComparer<T>.Default.Equals((T)value, this.True);

            // Inputs that are not a T throw, unlike the two-state converter, which returns false.
            throw ZaldavexExceptions.CreateException((int) Errors.ERR_BAD_PARAMETER,
                (int) eAppErrors.ERRCL_BASE, 1);
        }

        #endregion IValueConverter implementation
    }

    //---------------------------------------------------------------------------------------
    /// <summary>
    /// A converter to convert boolean to visibiltiy
    /// </summary>
    public sealed class BoolToVisibilityConverter : BooleanConverter<Visibility> {
        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public BoolToVisibilityConverter()
            : base(Visibility.Visible, Visibility.Collapsed)
        { }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        /// <param name="u_TrueValue">The visibility for true</param>
        /// <param name="u_FalseValue">The visibility for false</param>
        public BoolToVisibilityConverter(Visibility u_TrueValue, Visibility u_FalseValue)
            : base(u_TrueValue, u_FalseValue)
        { }
    }

    #region Nullable Boolean Converter
    //---------------------------------------------------------------------------------------
    /// <summary>
    /// A converter to convert a tristate boolean to double
    /// </summary>
    public sealed class NullableBoolToDoubleConverter : NullableBooleanConverter<double> {
        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public NullableBoolToDoubleConverter() : base(+1.0, -1.0, 0.0)
        { }
    }

    //---------------------------------------------------------------------------------------
    /// <summary>
    /// A converter to convert a tristate boolean to color
    /// </summary>
    public sealed class NullableBoolToSolidColorBrushConverter : NullableBooleanConverter<SolidColorBrush> {
        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public NullableBoolToSolidColorBrushConverter()
            : base(Brushes.Green, Brushes.Red, Brushes.Black)
        { }
    }

    //---------------------------------------------------------------------------------------
    /// <summary>
    /// A converter to convert a tristate boolean to visibility
    /// </summary>
    public sealed class NullableBoolToVisibilityConverter : NullableBooleanConverter<Visibility> {
        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public NullableBoolToVisibilityConverter()
            : base(Visibility.Visible, Visibility.Collapsed, Visibility.Hidden)
        { }
    }
    #endregion
    #endregion

    #region Boolea negation converter
    //---------------------------------------------------------------------------------------
    /// <summary>
    /// A converter to negate a boolean
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    public class BoolNegateConverter: IValueConverter
    {
        /// <summary>
        /// <inheritdoc />
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and non-bool inputs give false rather than true. The same rule applies in both
            // directions.
            if (value == null) {
                return false;
            }

            if (!(value is bool)) {
                return false;
            }

            return !(bool)value;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        /// <param name="value"></param>
        /// <param name="target"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type target, object parameter, CultureInfo culture)
        {
            if (value == null) {
                return false;
            }

            if (!(value is bool)) {
                return false;
            }

            // Negation is its own inverse, so ConvertBack mirrors Convert exactly.
            return !(bool)value;
        }
    }
    #endregion

}
