// Stand-in for the chart controls of "Modern UI (Metro) Charts for WPF" (De.TorstenMandelkow.MetroChart),
// which is not served by any package registry. Only what the JobReportWPF statistics views use:
// ResourceDictionaryCollection (palettes), ChartSeries, and ClusteredColumnChart, which draws the bound
// series plainly as groups of columns (one group per series, one column per item) with a legend.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace De.TorstenMandelkow.MetroChart
{
    /// <summary>A chart palette: each dictionary holds the brushes of one palette.</summary>
    public class ResourceDictionaryCollection : ObservableCollection<ResourceDictionary>
    {
    }

    /// <summary>One series of a chart: its items, and the members that give each item's name and value.</summary>
    public class ChartSeries : FrameworkElement
    {
        public static readonly DependencyProperty SeriesTitleProperty = DependencyProperty.Register("SeriesTitle", typeof(string), typeof(ChartSeries));
        public static readonly DependencyProperty DisplayMemberProperty = DependencyProperty.Register("DisplayMember", typeof(string), typeof(ChartSeries));
        public static readonly DependencyProperty ValueMemberProperty = DependencyProperty.Register("ValueMember", typeof(string), typeof(ChartSeries));
        /// <summary>
        /// These four properties are registered without change callbacks, so in this stub a new
        /// ItemsSource, or changes inside it, do not redraw the chart; only Series, SeriesSource
        /// and ChartBase's own properties invalidate it. The MetroChart series reacts to
        /// ItemsSource changes by refreshing its data points.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ChartSeries));

        public string SeriesTitle { get { return (string)GetValue(SeriesTitleProperty); } set { SetValue(SeriesTitleProperty, value); } }
        public string DisplayMember { get { return (string)GetValue(DisplayMemberProperty); } set { SetValue(DisplayMemberProperty, value); } }
        public string ValueMember { get { return (string)GetValue(ValueMemberProperty); } set { SetValue(ValueMemberProperty, value); } }
        public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }

        internal IEnumerable<KeyValuePair<string, double>> GetPoints()
        {
            if (ItemsSource == null)
                yield break;
            foreach (object item in ItemsSource)
            {
                object name = Member(item, DisplayMember);
                object value = Member(item, ValueMember);
                double dbValue = 0;
                try { dbValue = Convert.ToDouble(value, CultureInfo.InvariantCulture); } catch { }
                yield return new KeyValuePair<string, double>(Convert.ToString(name, CultureInfo.CurrentCulture), dbValue);
            }
        }

        private static object Member(object item, string member)
        {
            if (item == null || string.IsNullOrEmpty(member))
                return item;
            var prop = item.GetType().GetProperty(member);
            return prop == null ? null : prop.GetValue(item);
        }
    }

    /// <summary>Common part of the charts: title, palette, series (set directly or made from SeriesSource
    /// with SeriesTemplate) and legend.</summary>
    public abstract class ChartBase : Control
    {
        public static readonly DependencyProperty ChartTitleProperty = DependencyProperty.Register("ChartTitle", typeof(string), typeof(ChartBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty PaletteProperty = DependencyProperty.Register("Palette", typeof(ResourceDictionaryCollection), typeof(ChartBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty SeriesSourceProperty = DependencyProperty.Register("SeriesSource", typeof(IEnumerable), typeof(ChartBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnSeriesSourceChanged));
        public static readonly DependencyProperty SeriesTemplateProperty = DependencyProperty.Register("SeriesTemplate", typeof(DataTemplate), typeof(ChartBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty ChartLegendVisibilityProperty = DependencyProperty.Register("ChartLegendVisibility", typeof(Visibility), typeof(ChartBase), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty ChartTitleVisibilityProperty = DependencyProperty.Register("ChartTitleVisibility", typeof(Visibility), typeof(ChartBase), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender));

        private readonly ObservableCollection<ChartSeries> m_Series = new ObservableCollection<ChartSeries>();

        protected ChartBase()
        {
            m_Series.CollectionChanged += (s, e) => InvalidateVisual();
        }

        public string ChartTitle { get { return (string)GetValue(ChartTitleProperty); } set { SetValue(ChartTitleProperty, value); } }
        public ResourceDictionaryCollection Palette { get { return (ResourceDictionaryCollection)GetValue(PaletteProperty); } set { SetValue(PaletteProperty, value); } }
        public IEnumerable SeriesSource { get { return (IEnumerable)GetValue(SeriesSourceProperty); } set { SetValue(SeriesSourceProperty, value); } }
        public DataTemplate SeriesTemplate { get { return (DataTemplate)GetValue(SeriesTemplateProperty); } set { SetValue(SeriesTemplateProperty, value); } }
        public Visibility ChartLegendVisibility { get { return (Visibility)GetValue(ChartLegendVisibilityProperty); } set { SetValue(ChartLegendVisibilityProperty, value); } }
        public Visibility ChartTitleVisibility { get { return (Visibility)GetValue(ChartTitleVisibilityProperty); } set { SetValue(ChartTitleVisibilityProperty, value); } }
        public ObservableCollection<ChartSeries> Series { get { return m_Series; } }

        private static void OnSeriesSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ChartBase chart = (ChartBase)d;
            if (e.OldValue is INotifyCollectionChanged oldList)
                oldList.CollectionChanged -= chart.OnSourceCollectionChanged;
            if (e.NewValue is INotifyCollectionChanged newList)
                newList.CollectionChanged += chart.OnSourceCollectionChanged;
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InvalidateVisual();
        }

        /// <summary>The series to draw: those made from SeriesSource, else the Series collection.</summary>
        protected List<ChartSeries> GetSeries()
        {
            if (SeriesSource == null || SeriesTemplate == null)
                return m_Series.ToList();
            List<ChartSeries> result = new List<ChartSeries>();
            foreach (object item in SeriesSource)
            {
                ChartSeries series = SeriesTemplate.LoadContent() as ChartSeries;
                if (series == null)
                    continue;
                series.DataContext = item;
                result.Add(series);
            }
            return result;
        }

        /// <summary>The brushes of the first palette dictionary, in key order; plain colours without one.</summary>
        protected List<Brush> GetBrushes()
        {
            List<Brush> brushes = new List<Brush>();
            if (Palette != null && Palette.Count > 0)
            {
                foreach (object key in Palette[0].Keys.Cast<object>().OrderBy(k => k.ToString()))
                {
                    if (Palette[0][key] is Brush brush)
                        brushes.Add(brush);
                }
            }
            if (brushes.Count == 0)
                brushes.AddRange(new Brush[] { Brushes.SteelBlue, Brushes.IndianRed, Brushes.Goldenrod, Brushes.SeaGreen, Brushes.MediumPurple, Brushes.Gray });
            return brushes;
        }

        protected FormattedText Text(string text, double size)
        {
            return new FormattedText(text ?? "", CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), size, Foreground ?? Brushes.Black, 1.0);
        }
    }

    /// <summary>Column chart: one group of columns per series, one column per item of the series.</summary>
    public class ClusteredColumnChart : ChartBase
    {
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            double width = ActualWidth, height = ActualHeight;
            if (width <= 0 || height <= 0)
                return;
            if (Background != null)
                dc.DrawRectangle(Background, null, new Rect(0, 0, width, height));

            double top = 4;
            if (ChartTitleVisibility == Visibility.Visible && !string.IsNullOrEmpty(ChartTitle))
            {
                FormattedText title = Text(ChartTitle, FontSize * 1.4);
                dc.DrawText(title, new Point(4, top));
                top += title.Height + 4;
            }

            List<ChartSeries> series = GetSeries();
            List<List<KeyValuePair<string, double>>> points = series.Select(s => s.GetPoints().ToList()).ToList();
            List<string> itemNames = points.SelectMany(p => p.Select(kv => kv.Key)).Distinct().ToList();
            List<Brush> brushes = GetBrushes();

            if (ChartLegendVisibility == Visibility.Visible)
            {
                double x = 4;
                for (int i = 0; i < itemNames.Count; i++)
                {
                    FormattedText legend = Text(itemNames[i], FontSize);
                    dc.DrawRectangle(brushes[i % brushes.Count], null, new Rect(x, top + 2, 10, 10));
                    dc.DrawText(legend, new Point(x + 14, top));
                    x += legend.Width + 28;
                }
                top += Text("X", FontSize).Height + 6;
            }

            double labelHeight = Text("X", FontSize).Height * 3 + 4;
            double plotHeight = height - top - labelHeight;
            if (series.Count == 0 || plotHeight <= 0)
                return;

            double max = Math.Max(1, points.SelectMany(p => p.Select(kv => kv.Value)).DefaultIfEmpty(0).Max());
            double groupWidth = width / series.Count;
            double barWidth = groupWidth * 0.8 / Math.Max(1, itemNames.Count);
            Pen axis = new Pen(Foreground ?? Brushes.Black, 1);
            dc.DrawLine(axis, new Point(0, top + plotHeight), new Point(width, top + plotHeight));

            for (int s = 0; s < series.Count; s++)
            {
                double groupLeft = s * groupWidth + groupWidth * 0.1;
                foreach (KeyValuePair<string, double> point in points[s])
                {
                    int index = itemNames.IndexOf(point.Key);
                    double barHeight = plotHeight * point.Value / max;
                    Rect bar = new Rect(groupLeft + index * barWidth, top + plotHeight - barHeight, Math.Max(1, barWidth - 1), barHeight);
                    dc.DrawRectangle(brushes[index % brushes.Count], null, bar);
                    if (point.Value > 0)
                    {
                        FormattedText value = Text(point.Value.ToString(CultureInfo.CurrentCulture), FontSize * 0.8);
                        dc.DrawText(value, new Point(bar.Left, Math.Max(top, bar.Top - value.Height)));
                    }
                }
                FormattedText label = Text(series[s].SeriesTitle, FontSize);
                label.MaxTextWidth = Math.Max(1, groupWidth);
                dc.DrawText(label, new Point(s * groupWidth, top + plotHeight + 2));
            }
        }
    }
}
