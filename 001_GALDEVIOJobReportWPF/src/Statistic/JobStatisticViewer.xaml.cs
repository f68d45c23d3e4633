/*
 * Builds a print preview of the current statistics. StatisticPreview reads the shared view model
 * from the main window, sizes a FixedDocument to the default printer's paper, and splits the
 * statistic series into pages of up to three charts, each holding a fixed number of series chosen
 * by the time granularity. When the last chart runs short, day, week and month charts are filled
 * with empty series whose labels continue the period sequence, so that chart keeps the full axis
 * width. Each page's series, title, number and legend flags go into a StatisticPageHelper that
 * becomes the DataContext of a StatisticPageTemplate. GetPrinterPageInfo supplies the paper size
 * and stops the preview with an error when no default printer is found.
 */
using GALDEVIO.JobReportWPF.JobChartDefines;
using GALDEVIO.JobReportWPF.JobReportsDefines;
using GALDEVIO.JobReportWPF.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.JobReportWPF.Statistic
{
    public partial class JobStatisticViewer : Window
    {
        public JobStatisticViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every label, count and date range comes from the main window's view model, so the
        /// statistics must be loaded there before this runs. The wait cursor set below is cleared
        /// on both ways out: the printer error and the finished document.
        /// </summary>
        public void StatisticPreview()
        {
            MainWindow MainView = System.Windows.Application.Current.MainWindow as MainWindow;
            Mouse.OverrideCursor = Cursors.Wait;

            System.Drawing.Printing.PageSettings Page = new System.Drawing.Printing.PageSettings();
            // An empty name asks for the default printer; a null result means no installed printer
            // is marked as default.
            Page = GetPrinterPageInfo("");

            if (Page == null)
            {
                // The cursor is reset before the dialog so the error is not shown under the wait
                // cursor.
                Mouse.OverrideCursor = null;
                GALDEVIO.ModernUI.Windows.Controls.ModernDialog.ShowErrorMessage(GALDEVIO.JobReportWPF.Properties.Resources.String_Error_LoadPrinterPageSettings, GALDEVIO.JobReportWPF.Properties.Resources.String_Error,
                    System.Windows.MessageBoxButton.OK);
                return;
            }

            JobReportVM JobReporteVM = new JobReportVM();
            JobReporteVM.InitViewModel();
            // From here on, the series, selected period, chart title and date range are those the
            // main window's view model currently holds.
            JobReporteVM = MainView.GetJobReportsVM();

            // The switch below reads the series at inSeriesCount - 1, so every granularity except
            // WeekDay needs at least one series; for WeekDay with none, the while loop is skipped
            // and the document stays empty.
            int    inSeriesCount       = JobReporteVM.StatisticSeries.Count;
            // Number of the last real period; each padding slot increments it to label the next
            // empty series.
            int    _periodNr           = 0;

            DateTime _dtDayStart = new DateTime();

            // Series per chart, set per granularity: 15 days, 7 weekdays, 17 weeks, 12 months, 4
            // quarters or 5 years.
            int    boundMaxItemPerChart =0;
            ETimeGranularity Granularity = JobReporteVM.SelectedJobStatisticPeriode.TimeGranularity;
            switch (Granularity)
            {
                case ETimeGranularity.Day:
                    // For days, the date of the last series is kept so that padding can label the
                    // days that follow it.
                    boundMaxItemPerChart = 15;
                    // The display name holds day, month and year on separate lines. Joined with
                    // slashes, it is parsed in that order, whatever the culture.
                    _dtDayStart = DateTime.ParseExact(JobReporteVM.StatisticSeries[inSeriesCount - 1].SeriesDisplayName.Replace(System.Environment.NewLine, "/"), "d/M/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    break;

                case ETimeGranularity.WeekDay:
                    // The seven weekdays fill one chart; they need no padding.
                    boundMaxItemPerChart = 7;
                    break;

                case ETimeGranularity.Week:
                    boundMaxItemPerChart = 17;
                    // The first two characters of the last label give the week number; a label
                    // starting with "07" gives 7, so padding starts at week 8.
                    _periodNr = Convert.ToInt32(JobReporteVM.StatisticSeries[inSeriesCount - 1].SeriesDisplayName.Substring(0, 2));
                    break;

                case ETimeGranularity.Month:
                    boundMaxItemPerChart = 12;
                    // The first three characters of the last label are taken as the month
                    // abbreviation.
                    string MonthName = JobReporteVM.StatisticSeries[inSeriesCount - 1].SeriesDisplayName.Substring(0, 3);
                    // Matched against the current culture's abbreviations. If no name matches,
                    // IndexOf gives -1, so _periodNr becomes 0 and padding starts at month 1.
                    int MonthNameIndex = System.Array.IndexOf(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames, MonthName);
                    _periodNr = MonthNameIndex + 1;
                    break;

                case ETimeGranularity.Quarter:
                    boundMaxItemPerChart = 4;
                    // Parsed like the week number, though quarter padding adds no series and never
                    // reads _periodNr.
                    _periodNr = Convert.ToInt32(JobReporteVM.StatisticSeries[inSeriesCount - 1].SeriesDisplayName.Substring(0, 2));
                    break;

                case ETimeGranularity.Year:
                    boundMaxItemPerChart = 5;
                    // The whole label must be a number; year padding also adds nothing, so this
                    // value is not read again.
                    _periodNr = Convert.ToInt32(JobReporteVM.StatisticSeries[inSeriesCount - 1].SeriesDisplayName);
                    break;
            }

            // inSerieItemIndex runs across all charts and pages; inPageNumber numbers the pages
            // from 1.
            int inSerieItemIndex = 0;
            int inPageNumber = 0;

            FixedDocument statisticDocument = new FixedDocument();
            // PaperSize is in hundredths of an inch and WPF units are 1/96 inch, hence the 96/100
            // factor: an 850 x 1100 Letter sheet becomes 816 x 1056.
            statisticDocument.DocumentPaginator.PageSize = new Size(Page.PaperSize.Width * 96.0 / 100.0, Page.PaperSize.Height * 96.0 / 100.0);

            // Create new pages with up to three charts per page
            while (inSerieItemIndex < inSeriesCount)
            {
                // Create new statistic page template
                StatisticPageTemplate PageTemplate = new StatisticPageTemplate();
                // A new helper per page gives each page its own three series lists and flags, so
                // pages never share chart data.
                StatisticPageHelper helper = new StatisticPageHelper();
                // One empty values list shared by every padding series on this page; padding
                // series carry a label but no values.
                ObservableCollection<ChartValues> chartValues = new ObservableCollection<ChartValues>();

                // Each page repeats the chart title followed by the statistic date range in short
                // date form.
                helper.StatisticChartTitle = JobReporteVM.StatisticChartTitle + "  " + JobReporteVM.DateStatisticFrom.ToShortDateString() +
                                             " - " + JobReporteVM.DateStatisticTo.ToShortDateString();

                ++inPageNumber;
                helper.PageNumber = inPageNumber;

                // inBoundIndex counts slots in the current chart while inSerieItemIndex walks the
                // series list; both advance on every slot, whether it holds real data or padding.
                int      inBoundIndex = 0;
                // A fresh FixedPage and PageContent per page; the template becomes the page's only
                // child.
                FixedPage fixedPage  = new FixedPage();
                PageContent content  = new PageContent();

                // Add first chart
                if (inSerieItemIndex < inSeriesCount)
                {
                    helper.IsTopVisible = true;
                    // Trace for 30 months: the top chart takes series 0 to 11 and the middle 12 to
                    // 23; the bottom takes 24 to 29, pads six slots, and leaves inSerieItemIndex
                    // at 36, so the while loop stops after one page.
                    for (; inBoundIndex < boundMaxItemPerChart; inBoundIndex++, inSerieItemIndex++)
                    {
                        // Padding only starts once the series list is used up, which can only
                        // happen in the last chart of the document; every earlier chart is full.
                        if (inSerieItemIndex < inSeriesCount)
                        {
                            helper.StatisticSeriesTop.Add(JobReporteVM.StatisticSeries[inSerieItemIndex]);
                        }
                        else
                        {
                            Granularity = JobReporteVM.SelectedJobStatisticPeriode.TimeGranularity;
                            switch (Granularity)
                            {
                                case ETimeGranularity.Quarter:
                                    // Quarters and years add no padding series, but the slot still
                                    // counts, so the last chart just ends with fewer series.
                                    continue;

                                case ETimeGranularity.Year:
                                    continue;

                                case ETimeGranularity.Day:
                                    // Each padding day is the day after the previous one, starting
                                    // from the date of the last real series, and is labelled with
                                    // day, month and year on separate lines.
                                    _dtDayStart = _dtDayStart.AddDays(1);
                                    string _displayNameDay = _dtDayStart.Day + System.Environment.NewLine + _dtDayStart.Month + System.Environment.NewLine + _dtDayStart.Year;
                                    helper.StatisticSeriesTop.Add(new ChartSeries
                                    {
                                        SeriesDisplayName = _displayNameDay,
                                        ChartSeriesItems = chartValues
                                    });
                                    continue;

                                case ETimeGranularity.Week:
                                    ++_periodNr;
                                    // Week numbers wrap from 52 to 1, so the padding after week 52
                                    // is labelled 1.
                                    if (_periodNr == 53)
                                    {
                                        _periodNr = 1;
                                    }
                                    helper.StatisticSeriesTop.Add(new ChartSeries
                                    {
                                        SeriesDisplayName = _periodNr.ToString(),
                                        ChartSeriesItems = chartValues
                                    });
                                    continue;

                                case ETimeGranularity.Month:
                                    // Months wrap from 12 to 1, so after December the next label
                                    // is for month 1; the name comes from a new
                                    // DateTimeFormatInfo, which uses the invariant culture's
                                    // abbreviations.
                                    ++_periodNr;
                                    if (_periodNr == 13)
                                    {
                                        _periodNr = 1;
                                    }
                                    System.Globalization.DateTimeFormatInfo _dtFormatInfo = new System.Globalization.DateTimeFormatInfo();
                                    helper.StatisticSeriesTop.Add(new ChartSeries
                                    {
                                        SeriesDisplayName = _dtFormatInfo.GetAbbreviatedMonthName(_periodNr % 13).ToString(),
                                        ChartSeriesItems = chartValues
                                    });
                                    // break leaves only the switch, so the loop goes on to the
                                    // next slot just as continue does in the other cases.
                                    break;
                            }
                        }
                    }
                }

                // Add second chart
                if (inSerieItemIndex < inSeriesCount)
                {
                    // The middle chart exists only when series remain after the top chart is full;
                    // it uses the same slot counting and padding as the top chart.
                    helper.IsMiddleVisible = true;
                    inBoundIndex = 0;
                    for (; inBoundIndex < boundMaxItemPerChart; inBoundIndex++, inSerieItemIndex++)
                    {
                        if (inSerieItemIndex < inSeriesCount)
                        {
                            helper.StatisticSeriesMiddle.Add(JobReporteVM.StatisticSeries[inSerieItemIndex]);
                        }
                        else
                        {
                            Granularity = JobReporteVM.SelectedJobStatisticPeriode.TimeGranularity;
                            switch (Granularity)
                            {
                                case ETimeGranularity.Quarter:
                                    continue;

                                case ETimeGranularity.Year:
                                    continue;

                                case ETimeGranularity.Day:                                    
                                    _dtDayStart = _dtDayStart.AddDays(1);
                                    string _displayNameDay = _dtDayStart.Day + System.Environment.NewLine + _dtDayStart.Month + System.Environment.NewLine + _dtDayStart.Year;
                                    helper.StatisticSeriesMiddle.Add(new ChartSeries
                                    {
                                        SeriesDisplayName = _displayNameDay,
                                        ChartSeriesItems = chartValues
                                    });
                                    continue;

                                case ETimeGranularity.Week:
                                    ++_periodNr;
                                    if (_periodNr == 53)
                                    {
                                        _periodNr = 1;
                                    }
                                    helper.StatisticSeriesMiddle.Add(new ChartSeries
                                    {
                                        SeriesDisplayName = (_periodNr % 53).ToString(),
                                        ChartSeriesItems = chartValues
                                    });
                                    continue;

                                case ETimeGranularity.Month:
                                    ++_periodNr;                                    
                                    if (_periodNr == 13)
                                    {
                                        _periodNr = 1;
                                    }
                                    System.Globalization.DateTimeFormatInfo _dtFormatInfo = new System.Globalization.DateTimeFormatInfo();
                                    helper.StatisticSeriesMiddle.Add(new ChartSeries
                                    {
                                        SeriesDisplayName = _dtFormatInfo.GetAbbreviatedMonthName(_periodNr % 13).ToString(),
                                        ChartSeriesItems = chartValues
                                    });
                                    break;
                            }
                        }
                    }
                }

                // Add third chart
                if (inSerieItemIndex < inSeriesCount)
                {
                    // The bottom chart is always the lowest one on its page, so its legend is
                    // always shown.
                    helper.IsBottomVisible = true;
                    helper.IsBottomLegendVisible = true;
                    inBoundIndex = 0;
                    for (; inBoundIndex < boundMaxItemPerChart; inBoundIndex++, inSerieItemIndex++)
                    {
                        if (inSerieItemIndex < inSeriesCount)
                        {
                            helper.StatisticSeriesBottom.Add(JobReporteVM.StatisticSeries[inSerieItemIndex]);
                        }
                        else
                        {
                            Granularity = JobReporteVM.SelectedJobStatisticPeriode.TimeGranularity;
                            // Same padding rules as for the top and middle charts, now filling the
                            // bottom chart's list.
                            switch (Granularity)
                            {
                                case ETimeGranularity.Quarter:
                                    continue;

                                case ETimeGranularity.Year:
                                    continue;

                                case ETimeGranularity.Day:
                                    _dtDayStart = _dtDayStart.AddDays(1);
                                    string _displayNameDay = _dtDayStart.Day + System.Environment.NewLine + _dtDayStart.Month + System.Environment.NewLine + _dtDayStart.Year;
                                    helper.StatisticSeriesBottom.Add(new ChartSeries
                                    {
                                        SeriesDisplayName = _displayNameDay,
                                        ChartSeriesItems  = chartValues
                                    });
                                    continue;

                                case ETimeGranularity.Week:
                                    ++_periodNr;
                                    if (_periodNr == 53)
                                    {
                                        _periodNr = 1;
                                    }
                                    helper.StatisticSeriesBottom.Add(new ChartSeries
                                    {
                                        SeriesDisplayName = (_periodNr % 53).ToString(),
                                        ChartSeriesItems = chartValues
                                    });
                                    continue;

                                case ETimeGranularity.Month:
                                    ++_periodNr;
                                    if (_periodNr == 13)
                                    {
                                        _periodNr = 1;
                                    }
                                    helper.StatisticSeriesBottom.Add(new ChartSeries
                                    {
                                        SeriesDisplayName = new System.Globalization.DateTimeFormatInfo().GetAbbreviatedMonthName(_periodNr % 13).ToString(),
                                        ChartSeriesItems = chartValues
                                    });
                                    break;
                            }
                        }
                    }
                }

                // The legend appears only under the lowest visible chart: with two charts the
                // middle one shows it, with one chart the top one does.
                helper.IsMiddleLegendVisible = !helper.IsBottomVisible && helper.IsMiddleVisible;
                helper.IsTopLegendVisible    = !helper.IsMiddleVisible && !helper.IsBottomVisible;

                PageTemplate.DataContext = helper;
                fixedPage.Children.Add(PageTemplate);
                // Thickness takes left, top, right and bottom, in 1/96-inch units.
                fixedPage.Margin         = new Thickness(65, 50, 50, 65);
                content.Child            = fixedPage;
                // Pages are added in the order they were built, so the page numbers stored in the
                // helpers match the document order.
                statisticDocument.Pages.Add(content);
            }

            // The finished document is assigned in one step, so the viewer shows all pages
            // together.
            StatisticViewer.Document = statisticDocument;
            Mouse.OverrideCursor     = null;
        }

        /// <summary>
        /// Gets the page settings of the given printer, or of the default printer if no name is given
        /// </summary>
        /// <param name="printerName">name of printer</param>
        /// <returns>page settings, or null if no default printer was found</returns>
        public static System.Drawing.Printing.PageSettings GetPrinterPageInfo(string printerName)
        {
            // Without a name, each installed printer is probed until the default one is found;
            // with a name, that printer's default page settings are returned directly.
            System.Drawing.Printing.PrinterSettings Settings;

            if (string.IsNullOrEmpty(printerName))
            {
                foreach (object InstalledPrinter in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                {
                    Settings = new System.Drawing.Printing.PrinterSettings();
                    Settings.PrinterName = InstalledPrinter.ToString();
                    // IsDefaultPrinter is true when the printer just assigned to PrinterName is
                    // the system default.
                    if (Settings.IsDefaultPrinter)
                    {
                        return Settings.DefaultPageSettings;
                    }
                }
                // No installed printer is the default, so the caller receives null and shows its
                // error.
                return null;
            }

            Settings = new System.Drawing.Printing.PrinterSettings();
            Settings.PrinterName = printerName;
            return Settings.DefaultPageSettings;
        }
    }
}
