// Stand-in for DevExpress: DevExpress.Xpf.Charts, a plain chart. A ChartControl draws its series
// (bars side by side, or lines) over the arguments of their data, with a value label at each point
// (CustomDrawSeriesPoint may rewrite it) and a legend. A series reads its points from its own
// DataSource or the chart's, through ArgumentDataMember and ValueDataMember. Date arguments are
// labelled in the unit of the chart's ManualDateTimeScaleOptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpf.Charts
{
    public enum DateTimeGridAlignment
    {
        Day,
        Week,
        Month
    }

    public enum DateTimeMeasureUnit
    {
        Day,
        Week,
        Month
    }

    /// <summary>The unit in which date arguments are grouped and labelled.</summary>
    public class ManualDateTimeScaleOptions : DependencyObject
    {
        public static readonly DependencyProperty GridAlignmentProperty = DependencyProperty.Register(
            "GridAlignment", typeof(DateTimeGridAlignment), typeof(ManualDateTimeScaleOptions), new PropertyMetadata(DateTimeGridAlignment.Day));

        public static readonly DependencyProperty MeasureUnitProperty = DependencyProperty.Register(
            "MeasureUnit", typeof(DateTimeMeasureUnit), typeof(ManualDateTimeScaleOptions), new PropertyMetadata(DateTimeMeasureUnit.Day));

        public DateTimeGridAlignment GridAlignment
        {
            get => (DateTimeGridAlignment)GetValue(GridAlignmentProperty);
            set => SetValue(GridAlignmentProperty, value);
        }

        public DateTimeMeasureUnit MeasureUnit
        {
            get => (DateTimeMeasureUnit)GetValue(MeasureUnitProperty);
            set => SetValue(MeasureUnitProperty, value);
        }
    }

    public class SeriesPoint
    {
        internal SeriesPoint(object argument, double value)
        {
            Argument = argument;
            Value = value;
        }

        public object Argument { get; }
        public double Value { get; }
    }

    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        internal CustomDrawSeriesPointEventArgs(SeriesPoint point, string labelText)
        {
            SeriesPoint = point;
            LabelText = labelText;
        }

        public SeriesPoint SeriesPoint { get; }

        /// <summary>The label drawn at the point; a handler may change it.</summary>
        public string LabelText { get; set; }
    }

    public delegate void CustomDrawSeriesPointEventHandler(object sender, CustomDrawSeriesPointEventArgs e);

    public abstract class Series : FrameworkContentElement
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof(object), typeof(Series), new PropertyMetadata(null, Redraw));

        public static readonly DependencyProperty ArgumentDataMemberProperty = DependencyProperty.Register(
            "ArgumentDataMember", typeof(string), typeof(Series), new PropertyMetadata(null, Redraw));

        public static readonly DependencyProperty ValueDataMemberProperty = DependencyProperty.Register(
            "ValueDataMember", typeof(string), typeof(Series), new PropertyMetadata(null, Redraw));

        public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register(
            "DisplayName", typeof(string), typeof(Series), new PropertyMetadata(null, Redraw));

        internal ChartControl Chart { get; set; }

        public object DataSource
        {
            get => GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public string ArgumentDataMember
        {
            get => (string)GetValue(ArgumentDataMemberProperty);
            set => SetValue(ArgumentDataMemberProperty, value);
        }

        public string ValueDataMember
        {
            get => (string)GetValue(ValueDataMemberProperty);
            set => SetValue(ValueDataMemberProperty, value);
        }

        public string DisplayName
        {
            get => (string)GetValue(DisplayNameProperty);
            set => SetValue(DisplayNameProperty, value);
        }

        internal List<SeriesPoint> GetPoints()
        {
            var source = (DataSource ?? Chart?.DataSource) as IEnumerable;
            if (source == null || string.IsNullOrEmpty(ValueDataMember)) return new List<SeriesPoint>();
            return source.Cast<object>().Select(row => new SeriesPoint(
                string.IsNullOrEmpty(ArgumentDataMember) ? row : RowScope.GetValue(row, ArgumentDataMember),
                Convert.ToDouble(RowScope.GetValue(row, ValueDataMember) ?? 0.0, CultureInfo.CurrentCulture))).ToList();
        }

        private static void Redraw(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((Series)d).Chart?.InvalidateVisual();
    }

    /// <summary>Bars, side by side with the other bar series.</summary>
    public class BarSideBySideSeries2D : Series
    {
    }

    /// <summary>A line through the points.</summary>
    public class LineSeries2D : Series
    {
    }

    [ContentProperty("Series")]
    public class ChartControl : Control
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof(object), typeof(ChartControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty DateTimeScaleOptionsProperty = DependencyProperty.Register(
            "DateTimeScaleOptions", typeof(ManualDateTimeScaleOptions), typeof(ChartControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        private static readonly Brush[] Palette = { Brushes.SteelBlue, Brushes.IndianRed, Brushes.SeaGreen, Brushes.DarkOrange, Brushes.MediumPurple, Brushes.Goldenrod };

        public ChartControl()
        {
            Series = new ObservableCollection<Series>();
            Series.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null) foreach (Series series in e.NewItems) { series.Chart = this; AddLogicalChild(series); }
                if (e.OldItems != null) foreach (Series series in e.OldItems) { series.Chart = null; RemoveLogicalChild(series); }
                InvalidateVisual();
            };
            MinHeight = 120;
        }

        public ObservableCollection<Series> Series { get; }

        /// <summary>Rows for the series that have no DataSource of their own.</summary>
        public object DataSource
        {
            get => GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public ManualDateTimeScaleOptions DateTimeScaleOptions
        {
            get => (ManualDateTimeScaleOptions)GetValue(DateTimeScaleOptionsProperty);
            set => SetValue(DateTimeScaleOptionsProperty, value);
        }

        public event CustomDrawSeriesPointEventHandler CustomDrawSeriesPoint;

        /// <summary>Reads the data again and redraws.</summary>
        public void UpdateData() => InvalidateVisual();

        protected override IEnumerator LogicalChildren => Series.GetEnumerator();

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            dc.DrawRectangle(Background ?? Brushes.White, null, new Rect(RenderSize));
            var data = Series.Select((s, i) => (Series: s, Points: s.GetPoints(), Brush: Palette[i % Palette.Length])).ToList();
            var arguments = data.SelectMany(d => d.Points.Select(p => p.Argument)).Distinct().ToList();
            if (arguments.Count == 0) return;
            var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            double fontSize = Math.Max(8, FontSize * 0.85);
            double dpi = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            FormattedText Text(string s, Brush b) => new FormattedText(s ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, fontSize, b, dpi);

            double legendHeight = fontSize + 8, axisHeight = fontSize + 8, left = 50, top = 8 + legendHeight;
            var plot = new Rect(left, top, Math.Max(1, RenderSize.Width - left - 8), Math.Max(1, RenderSize.Height - top - axisHeight));
            var values = data.SelectMany(d => d.Points.Select(p => p.Value)).ToList();
            double min = Math.Min(0, values.Min()), max = Math.Max(0, values.Max());
            if (max - min < 1e-9) max = min + 1;
            double Y(double v) => plot.Bottom - (v - min) / (max - min) * plot.Height;
            var axisPen = new Pen(Brushes.Gray, 1);
            dc.DrawLine(axisPen, new Point(plot.Left, Y(0)), new Point(plot.Right, Y(0)));
            dc.DrawLine(axisPen, new Point(plot.Left, plot.Top), new Point(plot.Left, plot.Bottom));
            dc.DrawText(Text(max.ToString("n0", CultureInfo.CurrentCulture), Brushes.Gray), new Point(2, plot.Top));
            dc.DrawText(Text(min.ToString("n0", CultureInfo.CurrentCulture), Brushes.Gray), new Point(2, plot.Bottom - fontSize));

            double slot = plot.Width / arguments.Count;
            var bars = data.Where(d => !(d.Series is LineSeries2D)).ToList();
            for (int a = 0; a < arguments.Count; a++)
            {
                var label = Text(FormatArgument(arguments[a]), Brushes.Black);
                if (label.Width < slot || a % Math.Max(1, (int)Math.Ceiling(label.Width / slot)) == 0)
                    dc.DrawText(label, new Point(plot.Left + a * slot + (slot - label.Width) / 2, plot.Bottom + 2));
            }
            foreach (var d in data)
            {
                int barIndex = bars.FindIndex(b => ReferenceEquals(b.Series, d.Series));
                Point? previous = null;
                foreach (var point in d.Points)
                {
                    int a = arguments.IndexOf(point.Argument);
                    Point at;
                    if (barIndex >= 0)
                    {
                        double width = slot * 0.8 / bars.Count;
                        double x = plot.Left + a * slot + slot * 0.1 + barIndex * width;
                        dc.DrawRectangle(d.Brush, null, new Rect(new Point(x, Y(point.Value)), new Point(x + width, Y(0))));
                        at = new Point(x + width / 2, Y(point.Value));
                    }
                    else
                    {
                        at = new Point(plot.Left + a * slot + slot / 2, Y(point.Value));
                        if (previous.HasValue) dc.DrawLine(new Pen(d.Brush, 2), previous.Value, at);
                        dc.DrawEllipse(d.Brush, null, at, 3, 3);
                        previous = at;
                    }
                    var e = new CustomDrawSeriesPointEventArgs(point, point.Value.ToString("n2", CultureInfo.CurrentCulture));
                    CustomDrawSeriesPoint?.Invoke(this, e);
                    if (string.IsNullOrEmpty(e.LabelText)) continue;
                    var text = Text(e.LabelText, Brushes.Black);
                    if (text.Width <= slot * 1.5) dc.DrawText(text, new Point(at.X - text.Width / 2, at.Y - fontSize - 2));
                }
            }
            double legendX = plot.Left;
            foreach (var d in data)
            {
                dc.DrawRectangle(d.Brush, null, new Rect(legendX, 8, 10, 10));
                var name = Text(d.Series.DisplayName ?? d.Series.Name, Brushes.Black);
                dc.DrawText(name, new Point(legendX + 14, 8 + (10 - name.Height) / 2));
                legendX += name.Width + 30;
            }
        }

        private string FormatArgument(object argument)
        {
            var unit = DateTimeScaleOptions?.MeasureUnit;
            DateTime date;
            if (argument is DateTime d) date = d;
            else if (unit == null || !DateTime.TryParse(Convert.ToString(argument, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return Convert.ToString(argument, CultureInfo.CurrentCulture);
            if (unit == null) return date.ToString("d", CultureInfo.CurrentCulture);
            switch (unit.Value)
            {
                case DateTimeMeasureUnit.Month: return date.ToString("MM/yyyy", CultureInfo.CurrentCulture);
                case DateTimeMeasureUnit.Week: return "KW " + ISOWeek.GetWeekOfYear(date) + "/" + ISOWeek.GetYear(date);
                default: return date.ToString("d", CultureInfo.CurrentCulture);
            }
        }
    }
}
