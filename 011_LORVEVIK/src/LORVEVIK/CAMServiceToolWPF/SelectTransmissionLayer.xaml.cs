/*
 * Modal picker for the transport used to reach the drive: emulation, USB UMI or Ethernet. Each
 * choice button stores its value in TransmissionLayer, then sets DialogResult to true and closes.
 * A caller should read the property only after the dialog returns true. Cancel returns false and
 * leaves the property at its starting value.
 */
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Controls;
using DeviceCtrlSvrLib;
using LORVEVIK.CAMTypesLib;

namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    /// Interaction logic for SelectTransmissionLayer.xaml
    /// </summary>
    public partial class SelectTransmissionLayer : ModernDialog
    {
        //============================================================================
        public _ETransmissionLayer TransmissionLayer { get; private set; }

        //============================================================================
        public SelectTransmissionLayer(_ETransmissionLayer u_eDefaultLayer)
        //============================================================================
        {
            InitializeComponent();
            // Emulation is what a caller sees after cancel, or if the window is closed without
            // pressing any button.
            TransmissionLayer = _ETransmissionLayer.TransEmulation;
        }

        //============================================================================
        private void Button_ClickEmulation(object sender, RoutedEventArgs e)
        //============================================================================
        {
            // The property is set before DialogResult, so it already holds the choice once the
            // caller sees a true result.
            TransmissionLayer = _ETransmissionLayer.TransEmulation;
            DialogResult = true;  //causes the dialog to close
            Close();
        }

        //============================================================================
        private void Button_ClickUSBUMI(object sender, RoutedEventArgs e)
        //============================================================================
        {
            TransmissionLayer = _ETransmissionLayer.TransSinamicsUMI;
            DialogResult = true;  //causes the dialog to close
            Close();
        }

        //============================================================================
        private void Button_ClickEthernet(object sender, RoutedEventArgs e)
        //============================================================================
        {
            TransmissionLayer = _ETransmissionLayer.TransSinamicsEthernet;
            DialogResult = true;  //causes the dialog to close
            Close();
        }

        //============================================================================
        private void Button_ClickCancel(object sender, RoutedEventArgs e)
        //============================================================================
        {
            // Cancel leaves TransmissionLayer as it was, still emulation. A caller must check the
            // false result, not the property, to tell a cancel apart from a choice of emulation.
            DialogResult = false; //causes the dialog to close
            Close();
        }
    }
}
