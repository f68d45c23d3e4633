/*
 * Modal dialog that lets the user choose the side of an object on which a duplicate is placed,
 * offering only the sides the caller enables. The four Pos properties are views of one placement
 * mode field. Setting any of them to true switches the mode and re-notifies all four, which keeps
 * the bound radio-style controls mutually exclusive. The dialog binds to itself, and after OK the
 * caller reads PlacementMode and ShowWindowAgain.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for PlaceObjectDuplicateDlg.xaml
    /// </summary>
    public partial class PlaceObjectDuplicateDlg : ModernDialog, INotifyPropertyChanged
    {
        /// <summary>
        /// Single source of truth for the chosen side; PosLeft, PosRight, PosTop and PosBottom are
        /// all derived from it.
        /// </summary>
        private ViewModel.EPlaceDuplicate m_ePlaceMode = ViewModel.EPlaceDuplicate.PlaceDuplicate_Right;
        private bool m_boLeftEnabled;
        private bool m_boRightEnabled;
        private bool m_boTopEnabled;
        private bool m_boBottomEnabled;

        /// <summary>
        /// Starts true and is exposed through ShowWindowAgain for the caller to read after the
        /// dialog closes.
        /// </summary>
        private bool m_boShowWindowAgain = true;


        public PlaceObjectDuplicateDlg(
            ViewModel.EPlaceDuplicate u_ePlaceMode,
            bool u_boLeftEnabled, bool u_boRightEnabled,
            bool u_boTopEnabled, bool u_boBottomEnabled)
            : base()
        {
            this.m_ePlaceMode = u_ePlaceMode;
            this.m_boLeftEnabled = u_boLeftEnabled;
            this.m_boRightEnabled = u_boRightEnabled;
            this.m_boTopEnabled = u_boTopEnabled;
            this.m_boBottomEnabled = u_boBottomEnabled;

            // mit der vorhergehenden Einstellung anzeigen, wenn möglich
            if (this.m_ePlaceMode == ViewModel.EPlaceDuplicate.PlaceDuplicate_NextFreeTemplatePos)
                this.m_ePlaceMode = ViewModel.EPlaceDuplicate.PlaceDuplicate_Right;

            // Keeps the previous side when it is still enabled; otherwise it falls back to the
            // first enabled side in the order right, left, bottom, top. Example: previous Top with
            // only Left and Bottom enabled gives Left. If no side is enabled, the mode stays as
            // passed in, with NextFreeTemplatePos already turned into Right.
            if (this.m_boRightEnabled && this.m_ePlaceMode == ViewModel.EPlaceDuplicate.PlaceDuplicate_Right)
                this.PosRight = true;
            else if (this.m_boLeftEnabled && this.m_ePlaceMode == ViewModel.EPlaceDuplicate.PlaceDuplicate_Left)
                this.PosLeft = true;
            else if (this.m_boBottomEnabled && this.m_ePlaceMode == ViewModel.EPlaceDuplicate.PlaceDuplicate_Bottom)
                this.PosBottom = true;
            else if (this.m_boTopEnabled && this.m_ePlaceMode == ViewModel.EPlaceDuplicate.PlaceDuplicate_Top)
                this.PosTop = true;
            else if (this.m_boRightEnabled)
                this.PosRight = true;
            else if (this.m_boLeftEnabled)
                this.PosLeft = true;
            else if (this.m_boBottomEnabled)
                this.PosBottom = true;
            else if (this.m_boTopEnabled)
                this.PosTop = true;

            // The Pos setters above run before InitializeComponent and before DataContext is set,
            // so their notifications have no listeners yet. The bindings read the final state once
            // DataContext is assigned.
            InitializeComponent();
            this.DataContext = this;
        }

        public ViewModel.EPlaceDuplicate PlacementMode { get { return this.m_ePlaceMode; } }
        public bool PosLeft
        {
            get { return this.m_ePlaceMode == ViewModel.EPlaceDuplicate.PlaceDuplicate_Left; }
            set
            {
                // Setting false leaves the mode unchanged, but all four properties are still
                // re-notified, so bindings snap back to the current mode.
                if (value)
                    this.m_ePlaceMode = ViewModel.EPlaceDuplicate.PlaceDuplicate_Left;
                OnPropertyChanged("PosLeft");
                OnPropertyChanged("PosRight");
                OnPropertyChanged("PosTop");
                OnPropertyChanged("PosBottom");
            }
        }
        public bool PosRight
        {
            get { return this.m_ePlaceMode == ViewModel.EPlaceDuplicate.PlaceDuplicate_Right; }
            set
            {
                if (value)
                    this.m_ePlaceMode = ViewModel.EPlaceDuplicate.PlaceDuplicate_Right;
                OnPropertyChanged("PosLeft");
                OnPropertyChanged("PosRight");
                OnPropertyChanged("PosTop");
                OnPropertyChanged("PosBottom");
            }
        }
        public bool PosTop
        {
            get { return this.m_ePlaceMode == ViewModel.EPlaceDuplicate.PlaceDuplicate_Top; }
            set
            {
                if (value)
                    this.m_ePlaceMode = ViewModel.EPlaceDuplicate.PlaceDuplicate_Top;
                OnPropertyChanged("PosLeft");
                OnPropertyChanged("PosRight");
                OnPropertyChanged("PosTop");
                OnPropertyChanged("PosBottom");
            }
        }
        public bool PosBottom
        {
            get { return this.m_ePlaceMode == ViewModel.EPlaceDuplicate.PlaceDuplicate_Bottom; }
            set
            {
                if (value)
                    this.m_ePlaceMode = ViewModel.EPlaceDuplicate.PlaceDuplicate_Bottom;
                OnPropertyChanged("PosLeft");
                OnPropertyChanged("PosRight");
                OnPropertyChanged("PosTop");
                OnPropertyChanged("PosBottom");
            }
        }
        public bool LeftEnabled { get { return this.m_boLeftEnabled; } }
        public bool RightEnabled { get { return this.m_boRightEnabled; } }
        public bool TopEnabled { get { return this.m_boTopEnabled; } }
        public bool BottomEnabled { get { return this.m_boBottomEnabled; } }

        /// <summary>
        /// Raises a change only when the value actually differs.
        /// </summary>
        public bool ShowWindowAgain { get { return this.m_boShowWindowAgain; } set { if (value != this.m_boShowWindowAgain) { this.m_boShowWindowAgain = value; OnPropertyChanged("ShowWindowAgain"); } } }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true closes a dialog opened with ShowDialog and makes that
            // call return true.
            this.DialogResult = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Conditional on DEBUG, so calls to this method are removed from builds without that
        /// symbol. It checks the name against the object's properties through TypeDescriptor and
        /// throws only when ThrowOnInvalidPropertyName is true.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
    }
}
