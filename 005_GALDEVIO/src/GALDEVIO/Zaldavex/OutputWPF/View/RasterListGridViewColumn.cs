/*
 * Holds one row of raster settings for a WPF list, and supplies a grid column type and a converter
 * for showing that list. RasterListItem keeps the settings as properties. Its copy constructor
 * clones a row, and its two equality methods compare rows with or without the priority fields.
 * Only the Mode setter raises change notifications, and these name the four flags derived from
 * Mode: IsFMRaster, IsFormFactorAllowed, IsXMNoiseJitterAllowed and IsSmallDotOptimizationAllowed.
 * RasterListGridViewColumn adds a MemberName string to a GridViewColumn. BoolToWidthConverter
 * turns a bool into a column width, either automatic or zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Apart from Mode, every setting is a plain auto-property that raises no PropertyChanged, so
    /// bound views see other changes only when they rebind or re-read the item.
    /// </summary>
    public class RasterListItem : GALDEVIO.Zaldavex.BasicCLRLib.ViewModelBase
    {
        /// <summary>
        /// IsMetric is fixed here and affects only LinesToDisplay; every other setting starts at
        /// its default: Mode 1, numbers 0, strings null.
        /// </summary>
        public RasterListItem(bool u_boIsMetric)
        {
            IsMetric = u_boIsMetric;
        }

        /// <summary>
        /// Copies the settings one by one from u_Other, which must not be null. IsSelected is not
        /// assigned, so a copy always starts unselected.
        /// </summary>
        public RasterListItem(RasterListItem u_Other)
        {
            IsMetric = u_Other.IsMetric;
            PrintingMethod = u_Other.PrintingMethod;
            PrintingMethodString = u_Other.PrintingMethodString;
            Mesh = u_Other.Mesh;
            IsMeshAllowed = u_Other.IsMeshAllowed;
            Angle = u_Other.Angle;
            Lines = u_Other.Lines;
            HRes = u_Other.HRes;
            VRes = u_Other.VRes;
            FormFactor = u_Other.FormFactor;
            // Assigning Mode on the new item already raises the four derived-flag notifications.
            Mode = u_Other.Mode;
            ModeString = u_Other.ModeString;
            Correction = u_Other.Correction;
            CorrectionString = u_Other.CorrectionString;
            // The UsePointLimit setter writes PointLimit as 3 or 0, and the next line then
            // overwrites it with the source value; swapped, a source limit of 5 would end up as 3.
            UsePointLimit = u_Other.UsePointLimit;
            PointLimit = u_Other.PointLimit;
            UseNoise = u_Other.UseNoise;
            NoiseIntensity = u_Other.NoiseIntensity;
            NoiseMinShading = u_Other.NoiseMinShading;
            NoiseMaxShading = u_Other.NoiseMaxShading;
            FMDotShape = u_Other.FMDotShape;
            FMDotShapeString = u_Other.FMDotShapeString;
            FMDotDrop = u_Other.FMDotDrop;
            FMDotDropString = u_Other.FMDotDropString;
            FMDotFreeSpace = u_Other.FMDotFreeSpace;
            OptimizeSmallDotMode = u_Other.OptimizeSmallDotMode;
            OptimizeSmallDotBelow = u_Other.OptimizeSmallDotBelow;
            UseJitter = u_Other.UseJitter;
            JitterIntensity = u_Other.JitterIntensity;
            JitterFadeOutBegin = u_Other.JitterFadeOutBegin;
            JitterFadeOutEnd = u_Other.JitterFadeOutEnd;
            JitterFadeOutRange = u_Other.JitterFadeOutRange;
            Priority = u_Other.Priority;
            PriorityString = u_Other.PriorityString;
            DeviceName = u_Other.DeviceName;

        }

        /// <summary>
        /// Equal only if EqualsToWithoutPriority holds and Priority and PriorityString also match;
        /// string != compares by value, and null equals null.
        /// </summary>
        public bool EqualsTo(RasterListItem u_Other)
        {
            if (!EqualsToWithoutPriority(u_Other) || (Priority != u_Other.Priority) || PriorityString != u_Other.PriorityString)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// IsMetric, IsMeshAllowed, IsSelected and OptimizeSmallDotModeString take no part here.
        /// Doubles are compared exactly, so an Angle of 15.0 against 15.0000001 counts as
        /// different.
        /// </summary>
        public bool EqualsToWithoutPriority(RasterListItem u_Other)
        {
            if (PrintingMethod != u_Other.PrintingMethod
                || PrintingMethodString != u_Other.PrintingMethodString

                || Mesh != u_Other.Mesh

                || Angle != u_Other.Angle
                || Lines != u_Other.Lines
                || HRes != u_Other.HRes
                || VRes != u_Other.VRes
                || FormFactor != u_Other.FormFactor
                || Mode != u_Other.Mode
                || ModeString != u_Other.ModeString
                || Correction != u_Other.Correction
                || CorrectionString != u_Other.CorrectionString
                || UsePointLimit != u_Other.UsePointLimit
                || PointLimit != u_Other.PointLimit
                || UseNoise != u_Other.UseNoise
                || NoiseIntensity != u_Other.NoiseIntensity
                || NoiseMinShading != u_Other.NoiseMinShading
                || NoiseMaxShading != u_Other.NoiseMaxShading
                || FMDotShape != u_Other.FMDotShape
                || FMDotShapeString != u_Other.FMDotShapeString
                || FMDotDrop != u_Other.FMDotDrop
                || FMDotDropString != u_Other.FMDotDropString
                || FMDotFreeSpace != u_Other.FMDotFreeSpace
                || OptimizeSmallDotMode != u_Other.OptimizeSmallDotMode
                || OptimizeSmallDotBelow != u_Other.OptimizeSmallDotBelow
                || UseJitter != u_Other.UseJitter
                || JitterIntensity != u_Other.JitterIntensity
                || JitterFadeOutBegin != u_Other.JitterFadeOutBegin
                || JitterFadeOutEnd != u_Other.JitterFadeOutEnd
                || JitterFadeOutRange != u_Other.JitterFadeOutRange
                || DeviceName != u_Other.DeviceName)
                return false;

            return true;
        }


        /// <summary>
        /// The private setter means only the constructors decide the unit.
        /// </summary>
        public bool IsMetric
        {
            get;
            private set;
        }

        public int PrintingMethod
        {
            get;
            set;
        }

        public string PrintingMethodString
        {
            get;
            set;
        }

        public bool IsMeshAllowed
        {
            get;
            set;
        }

        public int Mesh
        {
            get;
            set;
        }

        public double Angle
        {
            get;
            set;
        }

        public double Lines
        {
            get;
            set;
        }

        /// <summary>
        /// Lines is held in the metric unit; for imperial display it is multiplied by 2.54, e.g. 60
        /// becomes about 152.4.
        /// </summary>
        public double LinesToDisplay
        {
            get
            {
                if (IsMetric)
                {
                    return Lines;
                }
                else
                {
                    return Lines * 2.54;
                }
            }
        }

        public double HRes
        {
            get;
            set;
        }

        public double VRes
        {
            get;
            set;

        }

        public double FormFactor
        {
            get;
            set;
        }

        /// <summary>
        /// Backing field for Mode; a new item starts at raster index 1.
        /// </summary>
        int m_inRasterMode = 1;
        /// <summary>
        /// Mode is an index that EnumMapUtils.MapIndexToRasterEnum turns into a raster mode. The
        /// setter notifies the four flags computed from it, but raises no notification named Mode.
        /// </summary>
        public int Mode
        {
            get { return m_inRasterMode; }
            set
            {
                m_inRasterMode = value;

                OnPropertyChanged("IsFMRaster");
                OnPropertyChanged("IsFormFactorAllowed");
                OnPropertyChanged("IsXMNoiseJitterAllowed");
                OnPropertyChanged("IsSmallDotOptimizationAllowed");
            }
        }

        public string ModeString
        {
            get;
            set;
        }

        public int Correction
        {
            get;
            set;
        }

        public string CorrectionString
        {
            get;
            set;
        }

        public bool UsePointLimit
        {
            // PointLimit == 0 means don't use Point limit, This value can't be save,
            // because the initial value is 0;
            get { return !(PointLimit == 0); }
            // Assigning true sets PointLimit to 3, which turns the limit on, and false sets it to 0;
            // the getter reads it back from PointLimit being non-zero.
            set { PointLimit = value ? 3 : 0; }
        }

        /// <summary>
        /// Zero means no point limit and any other value means a limit is used, which is what
        /// UsePointLimit reads back.
        /// </summary>
        public double PointLimit
        {
            get;
            set;
        }

        public bool UseNoise
        {
            get;
            set;
        }

        public uint NoiseIntensity
        {
            get;
            set;
        }

        public uint NoiseMinShading
        {
            get;
            set;
        }

        public uint NoiseMaxShading
        {
            get;
            set;
        }
        public int FMDotShape
        {
            get;
            set;
        }

        public string FMDotShapeString
        {
            get;
            set;
        }

        public int FMDotDrop
        {
            get;
            set;
        }

        public string FMDotDropString
        {
            get;
            set;
        }

        public double FMDotFreeSpace
        {
            get;
            set;
        }

        public int OptimizeSmallDotMode
        {
            get;
            set;
        }

        public string OptimizeSmallDotModeString
        {
            get;
            set;
        }

        public double OptimizeSmallDotBelow
        {
            get;
            set;
        }
        public bool UseJitter
        {
            get;
            set;
        }

        public uint JitterIntensity
        {
            get;
            set;
        }

        public uint JitterFadeOutBegin
        {
            get;
            set;
        }

        public uint JitterFadeOutEnd
        {
            get;
            set;
        }

        public uint JitterFadeOutRange
        {
            get;
            set;
        }

        public uint Priority
        {
            get;
            set;
        }

        public string PriorityString
        {
            get;
            set;
        }

        public string DeviceName
        {
            get;
            set;
        }

        public bool IsFMRaster
        {
            get
            {
                // True only when Mode maps to FMRandom, FMOrderedRandom or FMVoidAndCluster; each
                // comparison maps the index again.
                return  GALDEVIO.Zaldavex.BasicCLRLib.EnumMapUtils.MapIndexToRasterEnum(Mode) == CAMInterOpLib._ERasterMode.RasterMode_FMRandom 
                    || GALDEVIO.Zaldavex.BasicCLRLib.EnumMapUtils.MapIndexToRasterEnum(Mode) == CAMInterOpLib._ERasterMode.RasterMode_FMOrderedRandom
                    || GALDEVIO.Zaldavex.BasicCLRLib.EnumMapUtils.MapIndexToRasterEnum(Mode) == CAMInterOpLib._ERasterMode.RasterMode_FMVoidAndCluster;

            }
        }

        public bool IsFormFactorAllowed
        {
            get
            {
                // Only Circle and EqualCircle allow a form factor; every other mode, FM modes
                // included, gives false.
                return GALDEVIO.Zaldavex.BasicCLRLib.EnumMapUtils.MapIndexToRasterEnum(Mode) == CAMInterOpLib._ERasterMode.RasterMode_Circle
                    || GALDEVIO.Zaldavex.BasicCLRLib.EnumMapUtils.MapIndexToRasterEnum(Mode) == CAMInterOpLib._ERasterMode.RasterMode_EqualCircle;
            }
        }

        //NoiseJitterAllowed
        public bool IsXMNoiseJitterAllowed
        {
            // FM raster don't use noise set by JetDoneFactor. because the Diffusion pixels in
            // the 2x2 dot block excess the 2x2 range.
            get
            {
                // False for Hexagon, HexagonRound and EqualLine and for the three FM modes; true
                // for every other mode, Circle and EqualCircle included.
                return GALDEVIO.Zaldavex.BasicCLRLib.EnumMapUtils.MapIndexToRasterEnum(Mode) != CAMInterOpLib._ERasterMode.RasterMode_Hexagon
                    && GALDEVIO.Zaldavex.BasicCLRLib.EnumMapUtils.MapIndexToRasterEnum(Mode) != CAMInterOpLib._ERasterMode.RasterMode_HexagonRound
                    && GALDEVIO.Zaldavex.BasicCLRLib.EnumMapUtils.MapIndexToRasterEnum(Mode) != CAMInterOpLib._ERasterMode.RasterMode_EqualLine
                    && !IsFMRaster;
            }
        }

        //SmallDotOptimizationAllowed
        public bool IsSmallDotOptimizationAllowed
        {
            // SmallDotOptimization don't set optimizetion for the following rasters as following reason:
            // FM rasters - line number = 1
            // 1: Equal Line // resolution independent
            // 2: Equal circle  // resolution independent
            // 3: Hexagon variable // mostly resolution independent, and specify difference dot only 
            // 4: hexagon regular // resolution independent 
            get
            {
                // The same test as IsXMNoiseJitterAllowed, except that EqualCircle is also
                // excluded here.
                return GALDEVIO.Zaldavex.BasicCLRLib.EnumMapUtils.MapIndexToRasterEnum(Mode) != CAMInterOpLib._ERasterMode.RasterMode_Hexagon
                   && GALDEVIO.Zaldavex.BasicCLRLib.EnumMapUtils.MapIndexToRasterEnum(Mode) != CAMInterOpLib._ERasterMode.RasterMode_HexagonRound
                   && GALDEVIO.Zaldavex.BasicCLRLib.EnumMapUtils.MapIndexToRasterEnum(Mode) != CAMInterOpLib._ERasterMode.RasterMode_EqualLine
                   && GALDEVIO.Zaldavex.BasicCLRLib.EnumMapUtils.MapIndexToRasterEnum(Mode) != CAMInterOpLib._ERasterMode.RasterMode_EqualCircle
                   && !IsFMRaster;
            }
        }

        /// <summary>
        /// A plain UI flag that is neither copied by the copy constructor nor compared by the
        /// equality methods.
        /// </summary>
        public bool IsSelected
        {
            get;
            set;
        }

        /// <summary>
        /// The item holds no disposable resources, so both dispose overrides do nothing.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            ;
        }

        protected override void DisposeUnmanagedResources()
        {
            ;
        }


    }


    /// <summary>
    /// A GridViewColumn that carries one extra string, MemberName, which can be set in XAML.
    /// </summary>
    public class RasterListGridViewColumn : GridViewColumn
    {
        /// <summary>
        /// Registered with RegisterAttached and defaulting to an empty string; the MemberName
        /// property below reads and writes it through GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty MemberNameProperty =
            DependencyProperty.RegisterAttached("MemberName", typeof(string), typeof(RasterListGridViewColumn), new FrameworkPropertyMetadata(""));

        public string MemberName
        {
            get { return (string)GetValue(MemberNameProperty); }
            set { SetValue(MemberNameProperty, value); }
        }
    }


    /// <summary>
    /// Binds a bool to a width so a column can be shown or hidden. True gives Double.NaN, which WPF
    /// reads as automatic width, and false gives 0.
    /// </summary>
    public class BoolToWidthConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            try
            {
                // The conditional mixes double and int, so false yields a boxed 0.0 double. A null
                // or non-bool value makes the cast throw, and the catch swallows that.
                return ((bool)value) ? Double.NaN : 0;
            }
            catch { }

            // Reached only when the cast failed, so anything that is not a bool hides the column.
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // One-way only: converting a width back to a bool always throws.
            throw new System.NotImplementedException();
        }
    }

}
