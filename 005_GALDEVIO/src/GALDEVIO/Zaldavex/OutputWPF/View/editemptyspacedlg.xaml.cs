/*
 * Modal dialog for editing an empty-space value with an upper bound, whose XAML binds to the
 * dialog's own properties. The constructor stores the initial and maximum values, builds the UI,
 * then makes the dialog its own DataContext. OK and Cancel only set DialogResult, and the caller
 * reads EmptySpace afterwards.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

using GALDEVIO.ModernUI.Windows.Controls;

using GALDEVIO.Zaldavex.OutputWPF;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for EditEmptySpaceDlg.xaml
    /// </summary>
    public partial class EditEmptySpaceDlg : ModernDialog, INotifyPropertyChanged
    {
        private EMoveAllTo m_eMoveAllToMode;
        private double m_dbEmptySpace;

        /// <summary>
        /// Both values are stored before the bindings exist. MaxEmptySpace raises no change notice,
        /// so later changes to it do not refresh the bindings.
        /// </summary>
        public EditEmptySpaceDlg( double u_dbEmptySpace,
                                  double u_dbMaxEmptySpace) : 
            base()
        {
            this.EmptySpace    = u_dbEmptySpace;
            this.MaxEmptySpace = u_dbMaxEmptySpace;

            InitializeComponent();

            // Set the DataContext for Bindings to this own Dialog window!!
            this.DataContext = this;
                
        }

        #region Properties
        public EMoveAllTo MoveAllToMode
        {
            get { return this.m_eMoveAllToMode; }
        }

        public double EmptySpace
        {
            get { return this.m_dbEmptySpace; }

            set
            {
                // Assigning an equal value raises no change notice.
                if (this.m_dbEmptySpace != value)
                {
                    this.m_dbEmptySpace = value;
                    this.OnPropertyChanged("EmptySpace");
                }
            }
        }

        public double MaxEmptySpace { get; set; }


        #endregion
        #region ButtonCallbacks

        private void OnOK(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a dialog opened with ShowDialog, and ShowDialog returns
            // this value. WPF throws if the window was not shown modally.
            this.DialogResult = true;

        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;

        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy means a handler removed between the null check and the call cannot be
            // invoked as null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (null != handler)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }

        /// <summary>
        /// Calls to this method are compiled away unless DEBUG is defined. An unknown name throws
        /// only when ThrowOnInvalidPropertyName is true.
        /// </summary>
        [Conditional("DEBUG"), DebuggerStepThrough]
        public void VerifyPropertyName(String propertyName)
        {
            // Verify that the property name matches a real, public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion // INotifyPropertyChanged


    }
}
