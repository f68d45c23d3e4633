/*
 * An OK-only dialog that displays a PLCInformationVM. The constructor loads the XAML and then
 * makes the passed view model the DataContext, so inherited bindings read and listen to the view
 * model. The dialog's own PropertyChanged event and DEBUG-only name check are separate from that.
 * Bindings that rely on the inherited DataContext are not driven by this event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Controls;
using System.ComponentModel;

namespace LORVEVIK.CAMServiceToolWPF.Views
{
    /// <summary>
    /// SafetyControllerModuleStatesDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SafetyControllerModuleStatesDialog : ModernDialog, INotifyPropertyChanged
    {
        public SafetyControllerModuleStatesDialog(PLCInformationVM u_DeviceVM) : base(MessageBoxButton.OK)
        {
            InitializeComponent();

            // Set after InitializeComponent, so the bindings created by loading the XAML pick up
            // the view model once it is assigned.
            this.DataContext = u_DeviceVM;
        }
        #region OnModelPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region Debugging Aides
        /// <summary>
        /// Compiled away outside DEBUG builds; a bad property name throws only when
        /// ThrowOnInvalidPropertyName is true.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (System.ComponentModel.TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion
    }
}
