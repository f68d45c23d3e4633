/*
 * A dialog bound to itself that exposes chart data and a maximum depth for a calibrated
 * automatic-measurement graph; OK and Cancel set DialogResult to true or false.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Measurement
{
  public partial class AutoMeasureGraphCalibratedDlg : ModernDialog
  {
    uint    m_uiArraySize = 0;
    ObservableCollection<ChartRequestInfo> m_GraphData;

    public AutoMeasureGraphCalibratedDlg()
      : base(null)
    {
      InitializeComponent();
      // The self-binding lets the XAML reach MaxDepth and GraphData directly.
      DataContext = this;
    }

    protected System.Collections.ObjectModel.ObservableCollection<double> m_adbGraphValues;

    void OnOK(object sender, RoutedEventArgs e)
    {
        this.DialogResult = true;
    }


    void OnCancel(object sender, RoutedEventArgs e)
    {
        this.DialogResult = false;
    }


    protected override void OnClosed(EventArgs e)
    {
      base.OnClosed(e);
    }


    public Double MaxDepth
    {
      get;
      set;
    } // MaxDepth


    /// <summary>
    /// No change notification is raised here, so a collection assigned after the bindings have read
    /// the property is not picked up by them.
    /// </summary>
    public ObservableCollection<ChartRequestInfo> GraphData
    {
      get
      {
        return m_GraphData;
      }
      set
      {
        m_GraphData = value;
      }
    } // GraphData

  } // class AutoMeasureGraphCalibratedDlg
}
