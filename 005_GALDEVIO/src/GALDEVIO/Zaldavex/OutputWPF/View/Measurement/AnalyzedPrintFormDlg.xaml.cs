/*
 * Modal dialog whose XAML binds to the PrintformMeasurement3DVM passed in; the caller reads the
 * outcome from DialogResult.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows.Automation;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

using GALDEVIO.Zaldavex.BasicCLRLib;

using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Measurement
{
  public partial class AnalyzedPrintFormDlg : ModernDialog
  {
    public AnalyzedPrintFormDlg( PrintformMeasurement3DVM u_PrintformMeasurement3DVM )
    {
      InitializeComponent();
      // The view model is set only after InitializeComponent, so bindings resolve against this
      // instance.
      DataContext = u_PrintformMeasurement3DVM;
    }

    private void OnOK( object sender , RoutedEventArgs e )
    {
      // Assigning DialogResult ends a dialog shown with ShowDialog and returns true to the caller.
      DialogResult = true;
    }

    private void OnCancel( object sender , RoutedEventArgs e )
    {
      DialogResult = false;
    }

    protected override void OnClosed( EventArgs e )
    {
      base.OnClosed(e);
    }

  }
}
