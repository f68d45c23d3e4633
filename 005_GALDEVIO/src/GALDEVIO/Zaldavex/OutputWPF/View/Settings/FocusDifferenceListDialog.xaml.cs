/*
 * Edits focus-difference settings in a modal dialog. It holds a five-row table that pairs a Res
 * value, a channel width derived from it and a focus difference, plus a growable list of
 * circumference and focus-difference pairs. The constructor chooses which of these to load from
 * the list mode, then binds the dialog to itself. Editing a Res or a width starts a pass that
 * derives the partner value, clears duplicates and rows below Res 0.1, and bubble-sorts the rows
 * into ascending Res, moving each focus difference with its row. All row setters share the
 * m_boInsideSorting flag, so the writes a pass makes do not start another pass.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    /// <summary>
    /// Interaction logic for FocusDifferenceList.xaml
    /// </summary>
    public partial class FocusDifferenceListDialog : ModernDialog, INotifyPropertyChanged
    {
        #region メンバ変数
        /// <summary>
        /// Set true for the whole of OnResXChanged and OnWidthChanged. While it is set, the Res and
        /// channel-width setters still store and notify but skip their own re-sorting. Without it,
        /// every value written during a pass would start a new pass.
        /// </summary>
        private bool m_boInsideSorting;

        private bool m_boInputChannelWidthMode;
        /// <summary>
        /// Three parallel arrays indexed by row 0 to 4. The sorting passes swap the same index in
        /// all three together, so a row's Res, width and focus difference stay paired. A width is
        /// kept as 1.25 / Res × 1000, e.g. Res 10 gives 125, and a 0 in Res or width marks an empty
        /// row.
        /// </summary>
        private double[] m_adbFocusDiffList_ChannelWidth = new double[5];
        private double[] m_adbFocusDiffList_Res = new double[5];
        private double[] m_adbFocusDiffList_FocusDifference = new double[5];

        /// <summary>
        /// These two values are set by the constructor. Unlike the row properties, their setters
        /// only store and notify and start no sorting.
        /// </summary>
        private double m_dbFocusDiffList_FocusDifferenceRes;
        private double m_dbFocusDiffList_FocusDifferenceOffset;
        /// <summary>
        /// Holds a CAMDeviceLib._EFocusDifferenceListMode value as an int. The constructor compares
        /// it with the Resolution, Circumference and ResolutionAndCircumference members to decide
        /// what to load.
        /// </summary>
        private int m_inFocusDifferenceListMode;

        /// <summary>
        /// The constructor and AddCircumferenceToList add to this same instance. The property
        /// setter instead replaces it with a sorted copy.
        /// </summary>
        private ObservableCollection<CircumferenceToFocusDifferenceItem> m_CircumferenceToFocusDifferenceList = new ObservableCollection<CircumferenceToFocusDifferenceItem>();
        /// <summary>
        /// Created on the first read of AddCircumferenceToListCommand and reused on every later
        /// read.
        /// </summary>
        private RelayCommand m_AddCircumferenceToListCommand;

        #endregion


        #region コンストラクタ

        /**
         * <summary>コンストラクタ。</summary>
         */
        public FocusDifferenceListDialog(bool u_boIsServiceAccess, bool u_boEnableDifferentFocusDifferenceForGalvano, int u_inFocusDiffListMode, double[] u_adbRes, double[] u_adbCircumferences, double[] u_adbFocusDifferenceResX, double[] u_adbFocusDifferenceCircumference, double u_dbFocusDifferenceOffset, double u_dbSpindleAscentZ)
        {
            // Must run before any property is set below. The Res and width setters reach the named
            // ResField and FloatField controls through OnResXChanged, and those controls are
            // created here.
            InitializeComponent();

            IsServiceAccess = u_boIsServiceAccess;
            EnableDifferentFocusDifferenceForGalvano = u_boEnableDifferentFocusDifferenceForGalvano;
            // Set before the branches below, which read it back through the property to choose
            // what to load.
            FocusDifferenceListMode = u_inFocusDiffListMode;

            // Stored as the reciprocal of the spindle ascent, e.g. an ascent of 0.5 gives 2.0.
            FocusDiffList_FocusDifferenceRes = 1.0 / u_dbSpindleAscentZ;
            FocusDiffList_FocusDifferenceOffset = u_dbFocusDifferenceOffset;

            // Resolution mode and the combined mode fill the five-row table. Circumference mode
            // skips this block.
            if (FocusDifferenceListMode == (int)CAMDeviceLib._EFocusDifferenceListMode.FocusDifferenceListMode_Resolution || FocusDifferenceListMode == (int)CAMDeviceLib._EFocusDifferenceListMode.FocusDifferenceListMode_ResolutionAndCircumference)
            {
                // Each assignment goes through the Res setter, so OnResXChanged runs for each
                // non-zero value: a duplicate of an earlier row is cleared, values below 0.1 are
                // cleared, and rows stay in ascending order as they load. Entries past the fifth
                // are ignored, and a missing entry leaves its row at 0.0.
                FocusDiffList_Res1 = u_adbRes.Length > 0 ? u_adbRes[0] : 0.0;
                FocusDiffList_Res2 = u_adbRes.Length > 1 ? u_adbRes[1] : 0.0;
                FocusDiffList_Res3 = u_adbRes.Length > 2 ? u_adbRes[2] : 0.0;
                FocusDiffList_Res4 = u_adbRes.Length > 3 ? u_adbRes[3] : 0.0;
                FocusDiffList_Res5 = u_adbRes.Length > 4 ? u_adbRes[4] : 0.0;

                // The focus-difference setters start no sorting, so each value is written to the
                // row with the same index it has in u_adbFocusDifferenceResX.
                FocusDiffList_FocusDifference1 = u_adbFocusDifferenceResX.Length > 0 ? u_adbFocusDifferenceResX[0] : 0.0;
                FocusDiffList_FocusDifference2 = u_adbFocusDifferenceResX.Length > 1 ? u_adbFocusDifferenceResX[1] : 0.0;
                FocusDiffList_FocusDifference3 = u_adbFocusDifferenceResX.Length > 2 ? u_adbFocusDifferenceResX[2] : 0.0;
                FocusDiffList_FocusDifference4 = u_adbFocusDifferenceResX.Length > 3 ? u_adbFocusDifferenceResX[3] : 0.0;
                FocusDiffList_FocusDifference5 = u_adbFocusDifferenceResX.Length > 4 ? u_adbFocusDifferenceResX[4] : 0.0;

                // Res 50 gives 1.25 / 50 * 1000 = 25, and Res 5 gives 250, which is
                // FocusDiffList_ChannelWidthMax. An empty row (Res 0) gets 0 here. OnResXChanged
                // has already stored 1.25 / Res * 1000 for each loaded row, so these assignments
                // change nothing.
                FocusDiffList_ChannelWidth1 = FocusDiffList_Res1 == 0 ? 0.0 : 1.25 / FocusDiffList_Res1 * 1000;
                FocusDiffList_ChannelWidth2 = FocusDiffList_Res2 == 0 ? 0.0 : 1.25 / FocusDiffList_Res2 * 1000;
                FocusDiffList_ChannelWidth3 = FocusDiffList_Res3 == 0 ? 0.0 : 1.25 / FocusDiffList_Res3 * 1000;
                FocusDiffList_ChannelWidth4 = FocusDiffList_Res4 == 0 ? 0.0 : 1.25 / FocusDiffList_Res4 * 1000;
                FocusDiffList_ChannelWidth5 = FocusDiffList_Res5 == 0 ? 0.0 : 1.25 / FocusDiffList_Res5 * 1000;
            }

            // Circumference mode and the combined mode load the pair list. In the combined mode
            // both the table and the list are filled.
            if (FocusDifferenceListMode == (int)CAMDeviceLib._EFocusDifferenceListMode.FocusDifferenceListMode_Circumference || FocusDifferenceListMode == (int)CAMDeviceLib._EFocusDifferenceListMode.FocusDifferenceListMode_ResolutionAndCircumference)
            {
                // The two arrays are read as pairs by index, so the list is loaded only when their
                // lengths match. Otherwise it stays empty; e.g. 3 circumferences with 2 focus
                // differences load nothing.
                if (u_adbCircumferences.Length == u_adbFocusDifferenceCircumference.Length)
                {
                    for (var inI = 0; inI < u_adbCircumferences.Length; inI++)
                    {
                        // Items are added through the getter rather than the sorting setter, so
                        // they keep the order of the incoming arrays.
                        CircumferenceToFocusDifferenceList.Add(new CircumferenceToFocusDifferenceItem(u_adbCircumferences[inI], u_adbFocusDifferenceCircumference[inI]));
                    }
                }

                // コンボボックスがガルバノ用ならRes毎の焦点差リストは初期化する
                if (FocusDifferenceListMode == (int)CAMDeviceLib._EFocusDifferenceListMode.FocusDifferenceListMode_Circumference)
                {
                    // Each setter acts only on a change, so a row that already holds 0 raises no
                    // notification and starts no sort here.
                    FocusDiffList_Res1 = 0.0;
                    FocusDiffList_Res2 = 0.0;
                    FocusDiffList_Res3 = 0.0;
                    FocusDiffList_Res4 = 0.0;
                    FocusDiffList_Res5 = 0.0;
                    FocusDiffList_FocusDifference1 = 0.0;
                    FocusDiffList_FocusDifference2 = 0.0;
                    FocusDiffList_FocusDifference3 = 0.0;
                    FocusDiffList_FocusDifference4 = 0.0;
                    FocusDiffList_FocusDifference5 = 0.0;
                    FocusDiffList_ChannelWidth1 = 0.0;
                    FocusDiffList_ChannelWidth2 = 0.0;
                    FocusDiffList_ChannelWidth3 = 0.0;
                    FocusDiffList_ChannelWidth4 = 0.0;
                    FocusDiffList_ChannelWidth5 = 0.0;
                }
            }

            // Bindings in the dialog's XAML resolve against this dialog's own properties, so the
            // values loaded above appear in the fields.
            DataContext = this;

            // Runs last, after the values are loaded and DataContext is set, so it works on
            // bindings that already point at this dialog.
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }

        #endregion


        #region プロパティ

        #region サービスの操作可能フラグ
        /**
         * <summary>サービスの操作の可否。</summary>
         * 
         * <value>サービスの操作の可否。</value>
         */
        public bool IsServiceAccess { get; set; }
        #endregion

        #region 複数焦点対応フラグ
        /**
         * <summary>複数焦点の有効フラグ。</summary>
         * 
         * <value>複数焦点の有効フラグ。</value>
         */
        public bool EnableDifferentFocusDifferenceForGalvano { get; set; }
        #endregion

        #region チャンネル幅入力フラグ
        /**
         * <summary>チャンネル幅入力フラグ。</summary>
         * 
         * <value>チャンネル幅入力フラグ。</value>
         */
        public bool InputChannelWidthMode
        {
            get
            {
                return m_boInputChannelWidthMode;
            }
            // PropertyChanged is raised only on a real change, so writing the same value again
            // triggers no binding refresh. The other setters below follow the same rule.
            set
            {
                if (m_boInputChannelWidthMode != value)
                {
                    m_boInputChannelWidthMode = value;
                    OnPropertyChanged("InputChannelWidthMode");
                }
            }
        }
        #endregion

        #region FocusDiffList_ChannelWidthMax
        /**
         * <summary>チャンネル幅(相対スポット位置のデータ幅㎛)最大値。</summary>
         * 
         * <value>チャンネル幅(相対スポット位置のデータ幅㎛)最大値。</value>
         */
        public double FocusDiffList_ChannelWidthMax
        {
            // Fixed upper bound for the width fields. A width above it corresponds to a Res below
            // 5.
            get
            {
                // 250 equals 1.25 / 5 * 1000, the width for Res 5.
                return 250.0D;
            }
        }
        #endregion

        #region FocusDiffList_ChannelWidth1
        /**
         * <summary>FocusDiffList_ChannelWidth1(列1)。</summary>
         * 
         * <value>FocusDiffList_ChannelWidth1(列1)。</value>
         */
        public double FocusDiffList_ChannelWidth1
        {
            get
            {
                return m_adbFocusDiffList_ChannelWidth[0];
            }
            set
            {
                // The exact-equality check also keeps a sorting pass from re-notifying a row whose
                // width it rewrites unchanged.
                if (m_adbFocusDiffList_ChannelWidth[0] != value)
                {
                    m_adbFocusDiffList_ChannelWidth[0] = value;

                    // Outside a pass, a user edit first converts and re-sorts all five rows
                    // through OnWidthChanged. The notification below runs after that, so it
                    // reports whatever value row 1 holds once sorting has finished.
                    if (!m_boInsideSorting)
                    {
                        OnWidthChanged(0);
                    }

                    OnPropertyChanged("FocusDiffList_ChannelWidth1");
                }
            }
        }
        #endregion

        #region FocusDiffList_ChannelWidth2
        /**
         * <summary>FocusDiffList_ChannelWidth2(列2)。</summary>
         * 
         * <value>FocusDiffList_ChannelWidth2(列2)。</value>
         */
        public double FocusDiffList_ChannelWidth2
        {
            get
            {
                return m_adbFocusDiffList_ChannelWidth[1];
            }
            set
            {
                if (m_adbFocusDiffList_ChannelWidth[1] != value)
                {
                    m_adbFocusDiffList_ChannelWidth[1] = value;

                    // Same order as row 1, for index 1: store the value, run OnWidthChanged(1)
                    // unless a pass is already running, then notify.
                    if (!m_boInsideSorting)
                    {
                        OnWidthChanged(1);
                    }

                    OnPropertyChanged("FocusDiffList_ChannelWidth2");
                }
            }
        }
        #endregion

        #region FocusDiffList_ChannelWidth3
        /**
         * <summary>FocusDiffList_ChannelWidth3(列3)。</summary>
         * 
         * <value>FocusDiffList_ChannelWidth3(列3)。</value>
         */
        public double FocusDiffList_ChannelWidth3
        {
            get
            {
                return m_adbFocusDiffList_ChannelWidth[2];
            }
            set
            {
                if (m_adbFocusDiffList_ChannelWidth[2] != value)
                {
                    m_adbFocusDiffList_ChannelWidth[2] = value;

                    if (!m_boInsideSorting)
                    {
                        // Index 2 is passed so that OnWidthChanged can track where this row ends
                        // up after sorting.
                        OnWidthChanged(2);
                    }

                    OnPropertyChanged("FocusDiffList_ChannelWidth3");
                }
            }
        }
        #endregion

        #region FocusDiffList_ChannelWidth4
        /**
         * <summary>FocusDiffList_ChannelWidth4(列4)。</summary>
         * 
         * <value>FocusDiffList_ChannelWidth4(列4)。</value>
         */
        public double FocusDiffList_ChannelWidth4
        {
            get
            {
                return m_adbFocusDiffList_ChannelWidth[3];
            }
            set
            {
                if (m_adbFocusDiffList_ChannelWidth[3] != value)
                {
                    m_adbFocusDiffList_ChannelWidth[3] = value;

                    if (!m_boInsideSorting)
                    {
                        // An edit here can move the value up. E.g. widths 125, 100, 50 with 250
                        // typed into row 4 end up as 250, 125, 100, 50, because those are Res 5,
                        // 10, 12.5 and 25.
                        OnWidthChanged(3);
                    }

                    OnPropertyChanged("FocusDiffList_ChannelWidth4");
                }
            }
        }
        #endregion

        #region FocusDiffList_ChannelWidth5
        /**
         * <summary>FocusDiffList_ChannelWidth5(列5)。</summary>
         * 
         * <value>FocusDiffList_ChannelWidth5(列5)。</value>
         */
        public double FocusDiffList_ChannelWidth5
        {
            get
            {
                return m_adbFocusDiffList_ChannelWidth[4];
            }
            set
            {
                if (m_adbFocusDiffList_ChannelWidth[4] != value)
                {
                    m_adbFocusDiffList_ChannelWidth[4] = value;

                    if (!m_boInsideSorting)
                    {
                        // Row 5 is the last slot, so a value typed here can only move up during
                        // the pass.
                        OnWidthChanged(4);
                    }

                    OnPropertyChanged("FocusDiffList_ChannelWidth5");
                }
            }
        }
        #endregion

        #region FocusDiffList_Res1
        /**
         * <summary>FocusDiffList_Res1(列1)。</summary>
         * 
         * <value>FocusDiffList_Res1(列1)。</value>
         */
        public double FocusDiffList_Res1
        {
            get
            {
                return m_adbFocusDiffList_Res[0];
            }
            set
            {
                if (m_adbFocusDiffList_Res[0] != value)
                {
                    m_adbFocusDiffList_Res[0] = value;

                    // A user edit goes through OnResXChanged before the notification below. That
                    // pass re-derives this row's width, clears duplicates and rows below 0.1, and
                    // re-sorts, so the notification reports the value row 1 holds after sorting.
                    if (!m_boInsideSorting)
                    {
                        OnResXChanged(0);
                    }

                    OnPropertyChanged("FocusDiffList_Res1");
                }
            }
        }
        #endregion

        #region FocusDiffList_Res2
        /**
         * <summary>FocusDiffList_Res2(列2)。</summary>
         * 
         * <value>FocusDiffList_Res2(列2)。</value>
         */
        public double FocusDiffList_Res2
        {
            get
            {
                return m_adbFocusDiffList_Res[1];
            }
            set
            {
                if (m_adbFocusDiffList_Res[1] != value)
                {
                    m_adbFocusDiffList_Res[1] = value;

                    // Same path for index 1. At the end, OnResXChanged gives keyboard focus to the
                    // Res field at whatever row this value has moved to.
                    if (!m_boInsideSorting)
                    {
                        OnResXChanged(1);
                    }

                    OnPropertyChanged("FocusDiffList_Res2");
                }
            }
        }
        #endregion

        #region FocusDiffList_Res3
        /**
         * <summary>FocusDiffList_Res3(列3)。</summary>
         * 
         * <value>FocusDiffList_Res3(列3)。</value>
         */
        public double FocusDiffList_Res3
        {
            get
            {
                return m_adbFocusDiffList_Res[2];
            }
            set
            {
                if (m_adbFocusDiffList_Res[2] != value)
                {
                    m_adbFocusDiffList_Res[2] = value;

                    // E.g. rows 10 and 20 with 5 typed into row 3: two passes sort them to 5, 10,
                    // 20, and focus moves to row 1.
                    if (!m_boInsideSorting)
                    {
                        OnResXChanged(2);
                    }

                    OnPropertyChanged("FocusDiffList_Res3");
                }
            }
        }
        #endregion

        #region FocusDiffList_Res4
        /**
         * <summary>FocusDiffList_Res4(列4)。</summary>
         * 
         * <value>FocusDiffList_Res4(列4)。</value>
         */
        public double FocusDiffList_Res4
        {
            get
            {
                return m_adbFocusDiffList_Res[3];
            }
            set
            {
                if (m_adbFocusDiffList_Res[3] != value)
                {
                    m_adbFocusDiffList_Res[3] = value;

                    // E.g. typing 10 here while row 1 already holds 10 clears this row, because a
                    // duplicate is not kept.
                    if (!m_boInsideSorting)
                    {
                        OnResXChanged(3);
                    }

                    OnPropertyChanged("FocusDiffList_Res4");
                }
            }
        }
        #endregion

        #region FocusDiffList_Res5
        /**
         * <summary>FocusDiffList_Res5(列5)。</summary>
         * 
         * <value>FocusDiffList_Res5(列5)。</value>
         */
        public double FocusDiffList_Res5
        {
            get
            {
                return m_adbFocusDiffList_Res[4];
            }
            set
            {
                if (m_adbFocusDiffList_Res[4] != value)
                {
                    m_adbFocusDiffList_Res[4] = value;

                    if (!m_boInsideSorting)
                    {
                        // As for the other Res rows, the edited index starts the pass so its new
                        // position can be tracked.
                        OnResXChanged(4);
                    }

                    OnPropertyChanged("FocusDiffList_Res5");
                }
            }
        }
        #endregion

        #region FocusDiffList_FocusDifference1
        /**
         * <summary>FocusDiffList_FocusDifference1(列1)。</summary>
         * 
         * <value>FocusDiffList_FocusDifference1(列1)。</value>
         */
        public double FocusDiffList_FocusDifference1
        {
            get
            {
                return m_adbFocusDiffList_FocusDifference[0];
            }
            set
            {
                // Unlike Res and width, a focus-difference edit starts no sorting. The value only
                // moves when a sorting pass swaps its row.
                if (m_adbFocusDiffList_FocusDifference[0] != value)
                {
                    m_adbFocusDiffList_FocusDifference[0] = value;

                    OnPropertyChanged("FocusDiffList_FocusDifference1");
                }
            }
        }
        #endregion

        #region FocusDiffList_FocusDifference2
        /**
         * <summary>FocusDiffList_FocusDifference2(列2)。</summary>
         * 
         * <value>FocusDiffList_FocusDifference2(列2)。</value>
         */
        public double FocusDiffList_FocusDifference2
        {
            get
            {
                return m_adbFocusDiffList_FocusDifference[1];
            }
            set
            {
                if (m_adbFocusDiffList_FocusDifference[1] != value)
                {
                    m_adbFocusDiffList_FocusDifference[1] = value;

                    OnPropertyChanged("FocusDiffList_FocusDifference2");
                }
            }
        }
        #endregion

        #region FocusDiffList_FocusDifference3
        /**
         * <summary>FocusDiffList_FocusDifference3(列3)。</summary>
         * 
         * <value>FocusDiffList_FocusDifference3(列3)。</value>
         */
        public double FocusDiffList_FocusDifference3
        {
            get
            {
                return m_adbFocusDiffList_FocusDifference[2];
            }
            set
            {
                if (m_adbFocusDiffList_FocusDifference[2] != value)
                {
                    m_adbFocusDiffList_FocusDifference[2] = value;

                    OnPropertyChanged("FocusDiffList_FocusDifference3");
                }
            }
        }
        #endregion

        #region FocusDiffList_FocusDifference4
        /**
         * <summary>FocusDiffList_FocusDifference4(列4)。</summary>
         * 
         * <value>FocusDiffList_FocusDifference4(列4)。</value>
         */
        public double FocusDiffList_FocusDifference4
        {
            get
            {
                return m_adbFocusDiffList_FocusDifference[3];
            }
            set
            {
                if (m_adbFocusDiffList_FocusDifference[3] != value)
                {
                    m_adbFocusDiffList_FocusDifference[3] = value;

                    OnPropertyChanged("FocusDiffList_FocusDifference4");
                }
            }
        }
        #endregion

        #region FocusDiffList_FocusDifference5
        /**
         * <summary>FocusDiffList_FocusDifference5(列5)。</summary>
         * 
         * <value>FocusDiffList_FocusDifference5(列5)。</value>
         */
        public double FocusDiffList_FocusDifference5
        {
            get
            {
                return m_adbFocusDiffList_FocusDifference[4];
            }
            set
            {
                if (m_adbFocusDiffList_FocusDifference[4] != value)
                {
                    // The same plain store-and-notify as the other focus-difference rows.
                    m_adbFocusDiffList_FocusDifference[4] = value;

                    OnPropertyChanged("FocusDiffList_FocusDifference5");
                }
            }
        }
        #endregion

        #region FocusDiffList_FocusDifferenceRes
        /**
         * <summary>FocusDiffList_FocusDifferenceRes。</summary>
         * 
         * <value>FocusDiffList_FocusDifferenceRes。</value>
         */
        public double FocusDiffList_FocusDifferenceRes
        {
            get
            {
                return m_dbFocusDiffList_FocusDifferenceRes;
            }
            set
            {
                if (m_dbFocusDiffList_FocusDifferenceRes != value)
                {
                    m_dbFocusDiffList_FocusDifferenceRes = value;
                    OnPropertyChanged("FocusDiffList_FocusDifferenceRes");
                }
            }
        }
        #endregion

        #region FocusDiffList_FocusDifferenceOffset
        /**
         * <summary>FocusDiffList_FocusDifferenceOffset。</summary>
         * 
         * <value>FocusDiffList_FocusDifferenceOffset。</value>
         */
        public double FocusDiffList_FocusDifferenceOffset
        {
            get
            {
                return m_dbFocusDiffList_FocusDifferenceOffset;
            }
            set
            {
                if (m_dbFocusDiffList_FocusDifferenceOffset != value)
                {
                    m_dbFocusDiffList_FocusDifferenceOffset = value;
                    OnPropertyChanged("FocusDiffList_FocusDifferenceOffset");
                }
            }
        }
        #endregion

        #region FocusDifferenceListMode
        /**
         * <summary>FocusDifferenceListMode。</summary>
         * 
         * <value>FocusDifferenceListMode。</value>
         */
        public int FocusDifferenceListMode
        {
            get
            {
                return m_inFocusDifferenceListMode;
            }
            set
            {
                // Changing the mode only stores and notifies. It does not reload or clear the
                // table or the list.
                if (m_inFocusDifferenceListMode != value)
                {
                    m_inFocusDifferenceListMode = value;
                    OnPropertyChanged("FocusDifferenceListMode");
                }
            }
        }
        #endregion

        #region CircumferenceToFocusDifferenceList
        /**
         * <summary>CircumferenceToFocusDifferenceList。</summary>
         * 
         * <value>CircumferenceToFocusDifferenceList。</value>
         */
        public ObservableCollection<CircumferenceToFocusDifferenceItem> CircumferenceToFocusDifferenceList
        {
            get
            {
                return m_CircumferenceToFocusDifferenceList;
            }
            set
            {
                // Builds a new collection sorted with the items' CompareTo, that is by
                // circumference and then by focus difference. E.g. (20, 1), (10, 3), (10, 2)
                // become (10, 2), (10, 3), (20, 1). A null value makes OrderBy throw
                // ArgumentNullException.
                m_CircumferenceToFocusDifferenceList = new ObservableCollection<CircumferenceToFocusDifferenceItem>(
                    value.OrderBy((a) =>
                    {
                        return a;
                    }));
            }
        }
        #endregion

        #region AddCircumferenceToList
        /**
         * <summary>CircumferenceToFocusDifferenceListに列の追加。</summary>
         * 
         * <value>CircumferenceToFocusDifferenceListに列の追加。</value>
         */
        public ICommand AddCircumferenceToListCommand
        {
            get
            {
                // Built on first access and cached, so every read returns the same command
                // instance.
                if (m_AddCircumferenceToListCommand == null)
                {
                    m_AddCircumferenceToListCommand = new RelayCommand(AddCircumferenceToList);
                }

                return m_AddCircumferenceToListCommand;
            }
        }
        #endregion

        #region 列追加する
        /**
         * <summary>列追加する。</summary>
         */
        private void AddCircumferenceToList()
        {
            // A blank (0, 0) row is added only when the list is empty or its last row has a
            // non-zero circumference, so repeated clicks leave at most one blank row at the end.
            // E.g. [(10, 2)] gains (0, 0), and a second click does nothing until that row's
            // circumference is filled in.
            if (CircumferenceToFocusDifferenceList.Count > 0)
            {
                if (CircumferenceToFocusDifferenceList[(CircumferenceToFocusDifferenceList.Count - 1)].Circumference != 0)
                {
                    CircumferenceToFocusDifferenceList.Add(new CircumferenceToFocusDifferenceItem(0, 0));
                }
            }
            else
            {
                CircumferenceToFocusDifferenceList.Add(new CircumferenceToFocusDifferenceItem(0, 0));
            }
        }
        #endregion

        #endregion


        #region 列入れ替え

        #region Resを入力した時
        /**
         * <summary>Resを入力した時。</summary>
         * 
         * <param name="u_inRow">行。</param>
         */
        private void OnResXChanged(int u_inRow)
        {
            // 入れ替えが発生したときに、Resを変更したときの処理を行わないようにする
            m_boInsideSorting = true;

            // inResIndex follows the edited row through every swap, so focus can be returned to it
            // at its new position.
            int inResIndex = u_inRow;
            var dbRes = m_adbFocusDiffList_Res[u_inRow];
            // Res 0 gives width 0 instead of dividing by zero. E.g. Res 10 gives 0.125, which is
            // stored below as 125.
            var dbChannelWidth = dbRes == 0 ? 0 : 1.25 / dbRes;

            // Written through ChannelWidth, which updates both the property and the row's width
            // field. The width setter does not start a pass here because the flag is set.
            ChannelWidth(u_inRow, dbChannelWidth * 1000);

            // 既にその値があったら削除する
            if (dbRes >= 0.1)
            {
                for (int i = 0; i < 5; i++)
                {
                    // Compares exactly against the other four rows. On a match the edited row is
                    // emptied, not the older one; e.g. rows 10 and 20 with 10 typed into row 3
                    // leave 10, 20. The emptied row's focus difference is cleared by the next
                    // loop, because its Res is now 0.
                    if (i != u_inRow && m_adbFocusDiffList_Res[i] == dbRes)
                    {
                        Res(u_inRow, 0);
                        ChannelWidth(u_inRow, 0);
                        break;
                    }
                }
            }

            // 0.1未満のものはクリアする
            for (int i = 0; i < 5; i++)
            {
                // Any Res below 0.1, including 0 and negative values, empties the whole row, focus
                // difference included.
                if (m_adbFocusDiffList_Res[i] < 0.1)
                {
                    Res(i, 0);
                    ChannelWidth(i, 0);
                    FocusDifference(i, 0);
                }
            }

            // 入れ替え
            for (int i = 5; (--i >= 0);)
            {
                // Bubble sort over the five rows. i runs from 4 down to 0, and each pass compares
                // neighbours j and j + 1 for j below i. The sort stops early once a pass makes no
                // swap.
                bool boIsChanged = false;

                for (int j = 0; j < i; j++)
                {
                    var dbRow1Res = m_adbFocusDiffList_Res[j];
                    var dbRow2Res = m_adbFocusDiffList_Res[j + 1];

                    // Swap when an empty left row has a filled right neighbour, or when both are
                    // filled and the left is larger. Filled rows end up at the top in ascending
                    // Res and empty rows at the bottom. E.g. 10, 0, 5 becomes 10, 5, 0 after the
                    // first pass and 5, 10, 0 after the second.
                    if ((dbRow1Res < 0.1 && dbRow2Res >= 0.1) || (dbRow2Res >= 0.1 && dbRow1Res > dbRow2Res))
                    {
                        Res(j, dbRow2Res);
                        Res(j + 1, dbRow1Res);
                        // Widths are recomputed from the swapped Res values, which gives the same
                        // numbers as swapping the stored widths.
                        ChannelWidth(j, dbRow2Res == 0 ? 0 : 1.25 / dbRow2Res * 1000);
                        ChannelWidth(j + 1, dbRow1Res == 0 ? 0 : 1.25 / dbRow1Res * 1000);

                        // If the swap involves the tracked row, its index moves with it.
                        if (j == inResIndex)
                        {
                            inResIndex = j + 1;
                        }
                        else if ((j + 1) == inResIndex)
                        {
                            inResIndex = j;
                        }

                        // The left focus difference is saved first, because the next call
                        // overwrites it.
                        var dbRow1FocusDifference = m_adbFocusDiffList_FocusDifference[j];

                        FocusDifference(j, m_adbFocusDiffList_FocusDifference[j + 1]);
                        FocusDifference(j + 1, dbRow1FocusDifference);

                        boIsChanged = true;
                    }
                }

                if (!boIsChanged)
                {
                    break;
                }
            }

            // Runs once after sorting, while the flag is still set.
            SetFocusToRes(inResIndex);

            // Cleared last, so the next user edit starts a pass again.
            m_boInsideSorting = false;
        }
        #endregion

        #region ChannelWidthを入力した時
        /**
         * <summary>ChannelWidthを入力した時。</summary>
         * 
         * <param name="u_inRow">行。</param>
         */
        private void OnWidthChanged(int u_inRow)
        {
            // 入れ替えが発生したときに、ChannelWidthを変更したときの処理を行わないようにする
            m_boInsideSorting = true;

            int inChannelWidthIndex = u_inRow;
            // Stored widths are 1000 × 1.25 / Res, so dividing by 1000 and taking 1.25 over the
            // result recovers Res. E.g. 125 gives 0.125 and then Res 10.
            var dbChannelWidth = m_adbFocusDiffList_ChannelWidth[u_inRow] / 1000;
            var dbRes = dbChannelWidth == 0 ? 0 : 1.25 / dbChannelWidth;

            // Writes the derived Res to the property and to the row's Res field. OnResXChanged
            // does not start because the flag is set.
            Res(u_inRow, dbRes);

            // 既にその値があったら削除する
            if (dbRes >= 0.1)
            {
                for (int i = 0; i < 5; i++)
                {
                    // Duplicates are found by comparing widths, not Res. On a match this row's
                    // width and Res are reset to 0 and the existing row is kept.
                    if (i != u_inRow && m_adbFocusDiffList_ChannelWidth[i] / 1000 == dbChannelWidth)
                    {
                        ChannelWidth(u_inRow, 0);
                        Res(u_inRow, 0);
                        break;
                    }
                }
            }

            // 0.1未満のものはクリアする
            for (int i = 0; i < 5; i++)
            {
                var dbChannelWidth2 = m_adbFocusDiffList_ChannelWidth[i] / 1000;

                // A width of 0, a negative width, or one above 12500 (1.25 / 0.1 × 1000) derives a
                // Res below 0.1 and empties the row. A width of exactly 12500 gives Res 0.1 and is
                // kept.
                if ((dbChannelWidth2 == 0 ? 0 : 1.25 / dbChannelWidth2) < 0.1)
                {
                    Res(i, 0);
                    ChannelWidth(i, 0);
                    FocusDifference(i, 0);
                }
            }

            // 入れ替え
            for (int i = 5; (--i >= 0);)
            {
                // Same bubble sort as in OnResXChanged, keyed on the Res derived from each width.
                // Ascending Res means descending width, so 50, 125 sorts to 125, 50.
                bool boIsChanged = false;

                for (int j = 0; j < i; j++)
                {
                    var dbChannelWidth1 = m_adbFocusDiffList_ChannelWidth[j] / 1000;
                    var dbChannelWidth2 = m_adbFocusDiffList_ChannelWidth[j + 1] / 1000;

                    var dbRes1 = dbChannelWidth1 == 0 ? 0 : 1.25 / dbChannelWidth1;
                    var dbRes2 = dbChannelWidth2 == 0 ? 0 : 1.25 / dbChannelWidth2;

                    if ((dbRes1 < 0.1 && dbRes2 >= 0.1) || (dbRes2 >= 0.1 && dbRes1 > dbRes2))
                    {
                        // Both the widths and the Res values are written for each swapped row, so
                        // the two columns stay consistent.
                        ChannelWidth(j, dbChannelWidth2 * 1000);
                        ChannelWidth(j + 1, dbChannelWidth1 * 1000);
                        Res(j, dbRes2);
                        Res(j + 1, dbRes1);

                        if (j == inChannelWidthIndex)
                        {
                            inChannelWidthIndex = j + 1;
                        }
                        else if ((j + 1) == inChannelWidthIndex)
                        {
                            inChannelWidthIndex = j;
                        }

                        // Unlike OnResXChanged, focus is moved inside the loop after each swap.
                        // When no swap happens, focus stays where it is.
                        SetFocusToChannelWidth(inChannelWidthIndex);

                        var dbRow1FocusDifference = m_adbFocusDiffList_FocusDifference[j];

                        FocusDifference(j, m_adbFocusDiffList_FocusDifference[j + 1]);
                        FocusDifference(j + 1, dbRow1FocusDifference);

                        boIsChanged = true;
                    }
                }

                if (!boIsChanged)
                {
                    break;
                }
            }

            m_boInsideSorting = false;
        }
        #endregion

        #region Res、ChannelWidth、焦点差を設定する
        /**
         * <summary>ChannelWidthを設定する。</summary>
         * 
         * <param name="u_inRow">行。</param>
         * <param name="u_dbValue">値。</param>
         */
        private void ChannelWidth(int u_inRow, double u_dbValue)
        {
            // Rows 0 to 4 map to ChannelWidth1 to ChannelWidth5, and any other row is ignored.
            // Both the property and the field's Value are written.
            switch (u_inRow)
            {
                case 0:
                    FocusDiffList_ChannelWidth1 = u_dbValue;
                    FloatField_ChannelWidth1.Value = u_dbValue;
                    break;
                case 1:
                    FocusDiffList_ChannelWidth2 = u_dbValue;
                    FloatField_ChannelWidth2.Value = u_dbValue;
                    break;
                case 2:
                    FocusDiffList_ChannelWidth3 = u_dbValue;
                    FloatField_ChannelWidth3.Value = u_dbValue;
                    break;
                case 3:
                    FocusDiffList_ChannelWidth4 = u_dbValue;
                    FloatField_ChannelWidth4.Value = u_dbValue;
                    break;
                case 4:
                    FocusDiffList_ChannelWidth5 = u_dbValue;
                    FloatField_ChannelWidth5.Value = u_dbValue;
                    break;
            }
        }

        /**
         * <summary>Resを設定する。</summary>
         * 
         * <param name="u_inRow">行。</param>
         * <param name="u_dbValue">値。</param>
         */
        private void Res(int u_inRow, double u_dbValue)
        {
            // Same row mapping as ChannelWidth, writing both the property and the Res field's
            // ValuePperMM.
            switch (u_inRow)
            {
                case 0:
                    FocusDiffList_Res1 = u_dbValue;
                    ResField_Res1.ValuePperMM = u_dbValue;
                    break;
                case 1:
                    FocusDiffList_Res2 = u_dbValue;
                    ResField_Res2.ValuePperMM = u_dbValue;
                    break;
                case 2:
                    FocusDiffList_Res3 = u_dbValue;
                    ResField_Res3.ValuePperMM = u_dbValue;
                    break;
                case 3:
                    FocusDiffList_Res4 = u_dbValue;
                    ResField_Res4.ValuePperMM = u_dbValue;
                    break;
                case 4:
                    FocusDiffList_Res5 = u_dbValue;
                    ResField_Res5.ValuePperMM = u_dbValue;
                    break;
            }
        }
        
        /**
         * <summary>焦点差を設定する。</summary>
         * 
         * <param name="u_inRow">行。</param>
         * <param name="u_dbValue">値。</param>
         */
        private void FocusDifference(int u_inRow, double u_dbValue)
        {
            // Writes only the property. No field control is touched here, unlike ChannelWidth and
            // Res.
            switch (u_inRow)
            {
                case 0:
                    FocusDiffList_FocusDifference1 = u_dbValue;
                    break;
                case 1:
                    FocusDiffList_FocusDifference2 = u_dbValue;
                    break;
                case 2:
                    FocusDiffList_FocusDifference3 = u_dbValue;
                    break;
                case 3:
                    FocusDiffList_FocusDifference4 = u_dbValue;
                    break;
                case 4:
                    FocusDiffList_FocusDifference5 = u_dbValue;
                    break;
            }
        }
        #endregion

        #region フォーカスを当てる
        /**
         * <summary>Resにフォーカスを当てる。</summary>
         * 
         * <param name="u_inRow">行。</param>
         */
        private void SetFocusToRes(int u_inRow)
        {
            // A row outside 0 to 4 moves no focus.
            switch (u_inRow)
            {
                case 0:
                    ResField_Res1.SetFocusToTextBox(false);
                    break;
                case 1:
                    ResField_Res2.SetFocusToTextBox(false);
                    break;
                case 2:
                    ResField_Res3.SetFocusToTextBox(false);
                    break;
                case 3:
                    ResField_Res4.SetFocusToTextBox(false);
                    break;
                case 4:
                    ResField_Res5.SetFocusToTextBox(false);
                    break;
            }
        }

        /**
         * <summary>ChannelWidthにフォーカスを当てる。</summary>
         * 
         * <param name="u_inRow">行。</param>
         */
        private void SetFocusToChannelWidth(int u_inRow)
        {
            // Called with the tracked row from OnWidthChanged, which differs from the row the user
            // typed into once sorting has moved it.
            switch (u_inRow)
            {
                case 0:
                    FloatField_ChannelWidth1.SetFocusToTextBox(false);
                    break;
                case 1:
                    FloatField_ChannelWidth2.SetFocusToTextBox(false);
                    break;
                case 2:
                    FloatField_ChannelWidth3.SetFocusToTextBox(false);
                    break;
                case 3:
                    FloatField_ChannelWidth4.SetFocusToTextBox(false);
                    break;
                case 4:
                    FloatField_ChannelWidth5.SetFocusToTextBox(false);
                    break;
            }
        }
        #endregion

        #endregion


        #region イベント

        #region ダイアログのOKボタンをクリックしたときの処理
        /**
         * <summary>ダイアログのOKボタンをクリックしたときの処理。</summary>
         * 
         * <param name="sender">イベント発生元。</param>
         * <param name="e">RoutedEventArgs。</param>
         */
        private void OnOK(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal dialog and reports true to the code that
            // showed it. The edited values remain in this dialog's properties.
            DialogResult = true;
        }
        #endregion

        #region ダイアログのCancelボタンをクリックしたときの処理
        /**
         * <summary>ダイアログのCancelボタンをクリックしたときの処理。</summary>
         * 
         * <param name="sender">イベント発生元。</param>
         * <param name="e">RoutedEventArgs。</param>
         */
        private void OnCancel(object sender, RoutedEventArgs e)
        {
            // False reports cancellation. The properties keep whatever was edited before the
            // click.
            DialogResult = false;
        }
        #endregion

        #region ダイアログのCloseイベント
        /**
         * <summary>ダイアログのCloseイベント。</summary>
         * 
         * <param name="e">EventArgs。</param>
         */
        protected override void OnClosed(EventArgs e)
        {
            // Adds no handling of its own beyond the base close.
            base.OnClosed(e);
        }
        #endregion

        #endregion


        #region INotifyPropertyChanged

        /**
         * <summary>プロパティ変更イベント。</summary>
         */
        public event PropertyChangedEventHandler PropertyChanged;

        /**
         * <summary>プロパティ変更を通知する。</summary>
         * 
         * <param name="propertyName">プロパティ名。</param>
         */
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }

        /**
         * <summary>プロパティ名を検証する。</summary>
         * 
         * <param name="propertyName">プロパティ名。</param>
         */
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Calls to this method are dropped from builds without DEBUG defined. It looks the
            // name up among this object's properties via TypeDescriptor, so a name that matches no
            // property can be detected.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // An unknown name throws only when ThrowOnInvalidPropertyName returns true.
                // Otherwise the message is built and discarded.
                if (ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }

        /**
         * <summary>不正なプロパティ名で例外を投げるか。</summary>
         * 
         * <value>不正なプロパティ名で例外を投げるか。</value>
         */
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion
    }

    #region 相対スポット距離対焦点差アイテム
    /**
     * <summary>相対スポット距離対焦点差アイテム。</summary>
     */
    public class CircumferenceToFocusDifferenceItem : IComparable
    {
        #region コンストラクタ

        /**
         * <summary>コンストラクタ。</summary>
         * 
         * <param name="u_dbCircum">相対スポット距離。</param>
         * <param name="u_dbFocusDifference">焦点差。</param>
         */
        public CircumferenceToFocusDifferenceItem(double u_dbCircum, double u_dbFocusDifference)
        {
            Circumference = u_dbCircum;
            FocusDifference = u_dbFocusDifference;
        }

        /**
         * <summary>コンストラクタ。</summary>
         * 
         * <param name="u_other">コピーする相対スポット距離対焦点差アイテム。</param>
         */
        public CircumferenceToFocusDifferenceItem(CircumferenceToFocusDifferenceItem u_other)
        {
            // Copies both values into a new, separate item, so later edits to one item do not
            // change the other.
            Circumference = u_other.Circumference;
            FocusDifference = u_other.FocusDifference;
        }
        #endregion

        #region インターフェイスIComparableの実装
        /**
         * <summary>インターフェイスIComparableの実装。</summary>
         * 
         * <returns>0：等しい、-1：小さい、1：大きい。</returns>
         * 
         * <param name="obj">比較対象の相対スポット距離対焦点差アイテム。</param>
         */
        public int CompareTo(object obj)
        {
            // obj must be a CircumferenceToFocusDifferenceItem, because the as-cast yields null
            // for any other type.
            var other = obj as CircumferenceToFocusDifferenceItem;

            // Orders by circumference, then by focus difference, and returns 1 when this item is
            // the larger. E.g. this (10, 2) against (10, 3) gives -1, so (10, 2) sorts first.
            if (other.Circumference == Circumference)
            {
                if (other.FocusDifference == FocusDifference)
                {
                    return 0;
                }
                else
                {
                    return other.FocusDifference < FocusDifference ? 1 : -1;
                }
            }
            else
            {
                // E.g. this (20, 1) against (10, 3) gives 1, whatever the focus differences are.
                return other.Circumference < Circumference ? 1 : -1;
            }
        }
        #endregion

        #region プロパティ

        #region 相対スポット距離
        /**
         * <summary>相対スポット距離。</summary>
         * 
         * <value>相対スポット距離。</value>
         */
        public double Circumference
        {
            // Plain auto-properties that raise no change notification. The list setter's sort uses
            // whatever values they hold when it runs.
            get;
            set;
        }
        #endregion

        #region 焦点差
        /**
         * <summary>焦点差。</summary>
         * 
         * <value>焦点差。</value>
         */
        public double FocusDifference
        {
            get;
            set;
        }
        #endregion
        #endregion
    }
    #endregion
}
