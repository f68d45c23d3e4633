using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Navigation;
using GALDEVIO.ModernUI.Windows;
using TextMgrLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for CopyParameterDlg.xaml
    /// </summary>
	public partial class CopyParameterDlg : ModernDialog, INotifyPropertyChanged
	{
        /// <summary>
        /// Starts at 0 until the caller sets it.
        /// </summary>
        private Int32 m_inPrintingMethod = 0;

        /// <summary>
        /// All groups start enabled except IsInlayObjEnabled. Replacing inlay objects starts on.
        /// </summary>
        private Boolean m_boInlayParameterEnabled = true;
        private Boolean m_boRelief3DParameterEnabled = true;
       
        private Boolean m_boIsRasterParameterEnabled = true;
        private Boolean m_boIsRelief3DParameterEnabled = true;
        private Boolean m_boIsOutputParameterEnabled = true;
        private Boolean m_boIsInlayObjEnabled = false;

        private Boolean m_boReplaceInlayObjects = true;

		/// <summary>
		/// Contstructor
		/// </summary>
		public CopyParameterDlg()
		{
			InitializeComponent();

			// The dialog is its own binding source, which is why it implements
			// INotifyPropertyChanged.
			this.DataContext = this;
		}

		/// <summary>
		/// Indicating if inlay parameter are allowed to be modified.
		/// </summary>
		public Boolean InlayParameterEnabled
		{
			set
			{
                // Notifies only on a real change; the other setters follow the same rule.
                if (m_boInlayParameterEnabled != value)
                {
                    m_boInlayParameterEnabled = value;
                    OnPropertyChanged("InlayParameterEnabled");
                }
			}

			get { return m_boInlayParameterEnabled; }
		}

		/// <summary>
		/// Indicating if 3d relief parameter are allowed to be modified.
		/// </summary>
		public Boolean Relief3DParameterEnabled
		{
            set
            {
                if (m_boRelief3DParameterEnabled != value)
                {
                    m_boRelief3DParameterEnabled = value;
                    OnPropertyChanged("Relief3DParameterEnabled");
                }
            }

			get { return m_boRelief3DParameterEnabled; }
		}

        /// <summary>
        /// Getter/setter for printing method.
        /// </summary>
        public int PrintingMethod
        {
            get { return m_inPrintingMethod; }
            set
            {
                if (m_inPrintingMethod != value)
                {
                    m_inPrintingMethod = value;
                    OnPropertyChanged("PrintingMethod");
                }
            }
        }

		/// <summary>
		/// Indicating if raster parameter are allowed to be modified.
		/// </summary>
		public Boolean IsRasterParameterEnabled
		{
            set
            {
                if (m_boIsRasterParameterEnabled != value)
                {
                    m_boIsRasterParameterEnabled = value;
                    OnPropertyChanged("IsRasterParameterEnabled");
                }
            }

			get { return m_boIsRasterParameterEnabled; }
		}

		/// <summary>
		/// Indicating if 3d relief parameter are allowed to be modified.
		/// </summary>
		public Boolean IsRelief3DParameterEnabled
		{
            set
            {
                if (m_boIsRelief3DParameterEnabled != value)
                {
                    m_boIsRelief3DParameterEnabled = value;
                    OnPropertyChanged("IsRelief3DParameterEnabled");
                }
            }

			get { return m_boIsRelief3DParameterEnabled; }
		}

		/// <summary>
		/// Indicating if output parameter are allowed to be modified.
		/// </summary>
		public Boolean IsOutputParameterEnabled
		{
            set
            {
                if (m_boIsOutputParameterEnabled != value)
                {
                    m_boIsOutputParameterEnabled = value;
                    OnPropertyChanged("IsOutputParameterEnabled");
                }
            }

			get { return m_boIsOutputParameterEnabled; }
		}

		/// <summary>
		/// Indicating if inlay objects enabled.
		/// </summary>
		public Boolean IsInlayObjEnabled
		{
			set
			{
                if (m_boIsInlayObjEnabled != value)
                {
                    m_boIsInlayObjEnabled = value;
                    OnPropertyChanged("IsInlayObjEnabled");
                }
			}

			get { return m_boIsInlayObjEnabled; }
		}

        /// <summary>
        /// Getter/setter for replace inlay objects flag.
        /// </summary>
        public Boolean ReplaceInlayObjects
        {
            set
            {
                if (m_boReplaceInlayObjects != value)
                {
                    m_boReplaceInlayObjects = value;
                    OnPropertyChanged("ReplaceInlayObjects");
                }
            }

            get { return m_boReplaceInlayObjects; }
        }

		/// <summary>
		/// Called when OK button clicked.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnOK(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes a dialog opened with ShowDialog, which then returns this
			// value. On a window opened with Show it throws InvalidOperationException.
			this.DialogResult = true;
		}

		/// <summary>
		/// Called when Cancel button clicked.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnCancel(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Calls are compiled away unless DEBUG is defined. A name that TypeDescriptor cannot find
        /// throws only when ThrowOnInvalidPropertyName is true; otherwise nothing happens.
        /// </summary>
        [Conditional("DEBUG"), DebuggerStepThrough]
        public void VerifyPropertyName(String propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                var msg = "Invalid property name: " + propertyName;
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Defaults to false, and the private setter keeps it settable only inside this class.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion
        
	}
}
