/*
 * Shows a progress window whose bound properties are updated through SetProgress. Each call either
 * puts the bar into an indeterminate "Booting..." state or shows the percent, its text and an
 * estimated remaining time. The window is its own DataContext, and its properties are plain
 * auto-properties, so the view only sees a change after an explicit OnPropertyChanged call. The
 * time estimate depends on m_loProgressBegin and m_dbLastProgress, which are kept between
 * non-booting calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Controls;
using System.ComponentModel;

namespace LORVEVIK.CAMServiceToolWPF.Views
{
    /// <summary>
    /// ProgressWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ProgressWindow : ModernWindow, INotifyPropertyChanged
    {
        public ProgressWindow(String u_strTitle)
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this window's own public properties.
            DataContext = this;
            WindowTitle = u_strTitle;
            // WindowTitle raises no event itself, so the title appears only because of this
            // notification.
            OnPropertyChanged("WindowTitle");
        }
        public String WindowTitle { get; set; }
        public Int32 ProgressValue { get; set; }
        public String ProgressValueString { get; set; }
        public String ProgressTimeString { get; set; }
        /// <summary>
        /// Tick count at which timing started; 0 means timing has not started yet.
        /// </summary>
        private Int64 m_loProgressBegin = 0;
        /// <summary>
        /// Stays NaN until the first non-booting update, so that update is never skipped as too
        /// small a change.
        /// </summary>
        private Double m_dbLastProgress = Double.NaN;
        public void SetProgress(Double u_dbProgressPercent, Boolean u_boBooting)
        {
            if (u_boBooting == false)
            {
                // Drops updates that move 0.1 percentage point or less from the last shown value,
                // which limits UI refreshes.
                if (Math.Abs(m_dbLastProgress - u_dbProgressPercent) <= 0.1 && !Double.IsNaN(m_dbLastProgress))
                {
                    return;
                }
                String strTime = null;
                // On the first timed call, or when progress goes backwards, the clock restarts and
                // no time estimate is shown this round.
                if (m_loProgressBegin == 0 || u_dbProgressPercent < m_dbLastProgress)
                {
                    m_loProgressBegin = DateTime.Now.Ticks;
                }
                else
                {
                    Int64 loProgressPassed = (DateTime.Now.Ticks - m_loProgressBegin) / TimeSpan.TicksPerMillisecond;
                    Double dbRemain = 100 - u_dbProgressPercent;
                    // Linear extrapolation from the elapsed milliseconds, e.g. 20 % after 30000 ms
                    // gives 30000 * 80 / 20 = 120000 ms, shown as "2min 0sec".
                    Double dbRemainTime = loProgressPassed * dbRemain / u_dbProgressPercent;
                    // Estimates of 1000 ms or less leave strTime null, so the time text is
                    // cleared.
                    if (dbRemainTime > 60000)
                    {
                        strTime = String.Format("{0}min {1}sec", (Int32)(dbRemainTime / 60000), (Int32)((dbRemainTime % 60000) / 1000));
                    }
                    else if(dbRemainTime > 1000)
                    {
                        strTime = String.Format("{0}sec", (Int32)(dbRemainTime / 1000));
                    }
                }

                Progressbar.IsIndeterminate = false;
                // The percent is scaled by 100 for the bar, e.g. 42.5 becomes 4250.
                ProgressValue = (Int32)(u_dbProgressPercent * 100);
                if (String.IsNullOrEmpty(strTime))
                {
                    ProgressTimeString = "";
                    ProgressValueString = String.Format("{0:0.0} %", u_dbProgressPercent);
                }
                else
                {
                    ProgressValueString = String.Format("{0:0.0} %", u_dbProgressPercent);
                    ProgressTimeString = strTime;
                }

                OnPropertyChanged("ProgressValue");
                OnPropertyChanged("ProgressValueString");
                OnPropertyChanged("ProgressTimeString");
                // Stored only on non-booting calls, so booting calls affect neither the skip check
                // nor restart detection.
                m_dbLastProgress = u_dbProgressPercent;
            }
            else
            {
                // Booting mode leaves the time text and the stored last progress untouched.
                Progressbar.IsIndeterminate = true;
                ProgressValue = (Int32)(u_dbProgressPercent * 100);
                ProgressValueString = "Booting...";
                OnPropertyChanged("ProgressValueString");
                OnPropertyChanged("ProgressValue");
            }
        }
        #region OnModelPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a subscriber removed after the null check cannot
            // cause a null call.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region Debugging Aides
        /// <summary>
        /// Calls are compiled away outside DEBUG builds; a bad name throws only when
        /// ThrowOnInvalidPropertyName is true, otherwise the message is discarded.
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
        protected virtual bool ThrowOnInvalidPropertyName { get; private set;}
        #endregion
    }
}
