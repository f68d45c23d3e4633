/*
 * Collects a vertical move for all objects: a direction, up or down, and a distance, together with
 * a circumference and an only-file-objects flag supplied by the caller. The constructor stores the
 * inputs and then makes the dialog its own data context. OK and Cancel only set DialogResult, so
 * the chosen values stay readable from the properties after the dialog closes.
 */
using GALDEVIO.ModernUI.Windows.Controls;
using System;
using System.ComponentModel;
using System.Diagnostics;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    public partial class MoveAllVertDlg : ModernDialog, INotifyPropertyChanged
    {
        #region frontend properties

        #region MoveAll

        /// <summary>
        /// Up is the default direction.
        /// </summary>
        EMoveAllTo m_eMoveAllToMode = EMoveAllTo.MoveAllTo_Up;
        public EMoveAllTo MoveAllToMode
        {
            get
            {
                return m_eMoveAllToMode;
            }
        }

        /// <summary>
        /// This and OnlyFileObjectsAvailable are plain auto-properties that raise no change, so the
        /// constructor sets them before the data context is assigned.
        /// </summary>
        public double Circumference
        {
            get;
            set;
        }

        public bool OnlyFileObjectsAvailable
        {
            get;
            set;
        }

        /// <summary>
        /// Both direction setters ignore the assigned value: setting either one, even to false,
        /// selects that direction, which suits a pair of radio buttons. Both names are raised
        /// because both getters read the same field.
        /// </summary>
        public bool MoveUp
        {
            get { return (m_eMoveAllToMode == EMoveAllTo.MoveAllTo_Up); }
            set {
                m_eMoveAllToMode = EMoveAllTo.MoveAllTo_Up;
                OnPropertyChanged("MoveUp");
                OnPropertyChanged("MoveDown");
            }
        }

        public bool MoveDown
        {
            get { return (m_eMoveAllToMode == EMoveAllTo.MoveAllTo_Down); }
            set {
                m_eMoveAllToMode = EMoveAllTo.MoveAllTo_Down;
                OnPropertyChanged("MoveUp");
                OnPropertyChanged("MoveDown");
            }
        }

        #endregion

        #region MoveRelative

        private double m_dbDistance;

        public double Distance
        {
            get { return m_dbDistance; }
            set {
                if (m_dbDistance != value)
                {
                    m_dbDistance = value;
                    OnPropertyChanged("Distance");
                }
            }
        }

        #endregion

        #endregion

        #region constructor / destructor

        public MoveAllVertDlg(double u_dbCircum, bool u_boOnlyFileObjects)
        {
            Circumference = u_dbCircum;
            OnlyFileObjectsAvailable = u_boOnlyFileObjects;
            // m_dbDistance is already 0, so this raises no notification.
            Distance = 0;

            InitializeComponent();

            // set data context
            this.DataContext = this;
        }

        #endregion

        #region button handling

        private void OnOK(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = true;
        }
        private void OnCancel(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;
                if (ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName
        {
            get;
            private set;
        }

        #endregion
    }
}
