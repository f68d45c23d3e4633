/*
 * User control page whose spinner and take-over buttons change its own input fields through two
 * lazily created commands. Only those three buttons get the page as DataContext, so their command
 * bindings resolve here while the rest of the page keeps its inherited DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using TextMgrLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    /// <summary>
    /// Interaction logic for CalibrateSensorPage.xaml
    /// </summary>
    public partial class CalibrateSensorPage : UserControl
    {
        /// <summary>
        /// Created on first access of its command property and reused afterwards.
        /// </summary>
        private RelayCommand<String> m_AOMCtrlValueCommand;
        private RelayCommand m_AOMSensorValueTakeOverCommand;

        public CalibrateSensorPage()
        {
            InitializeComponent();
            Button_AOMControlValueSpinnerIncrease.DataContext = this;
            Button_AOMControlValueSpinnerDecrease.DataContext = this;
            Button_AOMSensorValueTakeOver.DataContext = this;
        }

        #region Commands
        public System.Windows.Input.ICommand AOMControlValueCommand
        {
            get
            {
                if (m_AOMCtrlValueCommand == null)
                {
                    m_AOMCtrlValueCommand = new RelayCommand<String>(new Action<String>(AOMControlValue));
                }
                return m_AOMCtrlValueCommand;
            }
        }
        /// <summary>
        /// The command parameter is the step as text; text that does not parse leaves inValue at 0,
        /// so the value does not change. The sum is clamped to Min..Max, e.g. value 3 with
        /// parameter "-5" and Min 0 gives 0.
        /// </summary>
        private void AOMControlValue(String u_strValue)
        {
            Int32 inValue = 0;
            Int32.TryParse(u_strValue, out inValue);
            Int_AOMControlValue.Value = Math.Min(Math.Max(Int_AOMControlValue.Value + inValue, Int_AOMControlValue.Min), Int_AOMControlValue.Max);
        }
        public System.Windows.Input.ICommand AOMSensorValueTakeOverCommand
        {
            get
            {
                if (m_AOMSensorValueTakeOverCommand == null)
                {
                    m_AOMSensorValueTakeOverCommand = new RelayCommand(new Action(AOMSensorValueTakeOver));
                }
                return m_AOMSensorValueTakeOverCommand;
            }
        }
        /// <summary>
        /// Copies the current sensor value into the power offset field.
        /// </summary>
        private void AOMSensorValueTakeOver()
        {
            Int_AOMSensorPowerOffset.Value = Int_AOMSensorValue.Value;
        }
        #endregion
    }
}
