// Stand-in for System.Windows.Forms.DataVisualization.Charting.Chart: Mono's throws NotImplementedException as soon as
// a Series or ChartArea is added. A plain Chart with the members Evredex Analytics uses; it draws the points of each
// series as a line, with the first and last X labels (the points' AxisLabel, or the X value in the axis' format)
// and the lowest and highest Y values. It redraws itself when the points of a series are cleared, added or relabelled.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum ChartValueType { Auto, Double, Single, Int32, Int64, UInt32, UInt64, String, DateTime, Date, Time, DateTimeOffset }

    public enum DateTimeIntervalType { Auto, Number, Years, Months, Weeks, Days, Hours, Minutes, Seconds, Milliseconds, NotSet }

    public class DataPoint
    {
        private string _AxisLabel;
        internal DataPointCollection Owner;

        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public object Tag { get; set; }

        public string AxisLabel
        {
            get { return _AxisLabel; }
            set
            {
                _AxisLabel = value;
                if (Owner != null) Owner.Redraw();
            }
        }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        internal Control Chart;

        internal void Redraw()
        {
            if (Chart != null) Chart.Invalidate();
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            base.InsertItem(index, item);
            item.Owner = this;
            Redraw();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Redraw();
        }

        /// <summary>
        /// Adds a point: a date is kept as an OLE date, a number as it is, anything else by its place, named by AxisLabel.
        /// </summary>
        public int AddXY(object xValue, params object[] yValue)
        {
            DataPoint point = new DataPoint();
            if (xValue is DateTime)
                point.XValue = ((DateTime)xValue).ToOADate();
            else if (xValue is IConvertible && !(xValue is string))
                point.XValue = Convert.ToDouble(xValue, CultureInfo.InvariantCulture);
            else
            {
                point.XValue = Count + 1;
                point.AxisLabel = Convert.ToString(xValue);
            }
            point.YValues = yValue.Select(y => Convert.ToDouble(y, CultureInfo.InvariantCulture)).ToArray();
            Add(point);
            return Count - 1;
        }
    }

    public class Series
    {
        private readonly DataPointCollection _Points = new DataPointCollection();

        public Series(string name)
        {
            Name = name;
            // New series start SteelBlue here; in the library a series colour stays empty until
            // the chart's palette gives each series its own.
            Color = Color.SteelBlue;
        }

        public string Name { get; set; }
        public Color Color { get; set; }
        public ChartValueType XValueType { get; set; }

        public DataPointCollection Points
        {
            get { return _Points; }
        }
    }

    public class LabelStyle
    {
        public string Format { get; set; }
        /// <summary>
        /// Angle and IntervalType are only stored: OnPaint never reads them, whereas the library
        /// rotates labels and spaces them by the interval.
        /// </summary>
        public int Angle { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
    }

    public class AxisScaleView
    {
        /// <summary>
        /// Stored only, since this chart has no zooming; the library uses MinSize as the smallest
        /// size a scale view may zoom to.
        /// </summary>
        public double MinSize { get; set; }
    }

    public class Axis
    {
        private readonly LabelStyle _LabelStyle = new LabelStyle();
        private readonly AxisScaleView _ScaleView = new AxisScaleView();

        public LabelStyle LabelStyle
        {
            get { return _LabelStyle; }
        }

        public AxisScaleView ScaleView
        {
            get { return _ScaleView; }
        }
    }

    public class ChartArea
    {
        private readonly Axis _AxisX = new Axis();
        private readonly Axis _AxisY = new Axis();

        public ChartArea(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public Axis AxisX
        {
            get { return _AxisX; }
        }

        public Axis AxisY
        {
            get { return _AxisY; }
        }
    }

    public class SeriesCollection : Collection<Series>
    {
        private readonly Chart _Chart;

        internal SeriesCollection(Chart chart)
        {
            _Chart = chart;
        }

        protected override void InsertItem(int index, Series item)
        {
            base.InsertItem(index, item);
            // Adding a series does not repaint the chart here; it repaints once points are added,
            // cleared or relabelled.
            item.Points.Chart = _Chart;
        }
    }

    public class ChartAreaCollection : Collection<ChartArea>
    {
    }

    public class Chart : Control
    {
        private readonly SeriesCollection _Series;
        private readonly ChartAreaCollection _ChartAreas = new ChartAreaCollection();

        public Chart()
        {
            _Series = new SeriesCollection(this);
            BackColor = Color.White;
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public SeriesCollection Series
        {
            get { return _Series; }
        }

        public ChartAreaCollection ChartAreas
        {
            get { return _ChartAreas; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DataPoint[] all = _Series.SelectMany(s => s.Points).ToArray();
            if (all.Length == 0 || _ChartAreas.Count == 0)
                return;
            // Every series is drawn on the first area's axes over one shared X and Y range, using
            // only YValues[0]; the library places each series in the area its ChartArea property
            // names.
            Axis axisX = _ChartAreas[0].AxisX;
            Axis axisY = _ChartAreas[0].AxisY;
            double minX = all.Min(p => p.XValue), maxX = all.Max(p => p.XValue);
            double minY = all.Min(p => p.YValues[0]), maxY = all.Max(p => p.YValues[0]);
            Rectangle area = new Rectangle(70, 10, Math.Max(1, Width - 90), Math.Max(1, Height - 40));
            Func<DataPoint, PointF> place = p => new PointF(
                area.Left + (float)(maxX == minX ? area.Width / 2.0 : (p.XValue - minX) / (maxX - minX) * area.Width),
                area.Bottom - (float)(maxY == minY ? area.Height / 2.0 : (p.YValues[0] - minY) / (maxY - minY) * area.Height));

            Graphics g = e.Graphics;
            g.DrawLine(Pens.Gray, area.Left, area.Bottom, area.Right, area.Bottom);
            g.DrawLine(Pens.Gray, area.Left, area.Top, area.Left, area.Bottom);
            g.DrawString(maxY.ToString(axisY.LabelStyle.Format), Font, Brushes.Black, 2, area.Top);
            g.DrawString(minY.ToString(axisY.LabelStyle.Format), Font, Brushes.Black, 2, area.Bottom - Font.Height);
            foreach (Series series in _Series.Where(s => s.Points.Count > 0))
            {
                PointF[] points = series.Points.OrderBy(p => p.XValue).Select(place).ToArray();
                using (Pen pen = new Pen(series.Color, 2))
                {
                    if (points.Length > 1) g.DrawLines(pen, points);
                    else g.FillEllipse(Brushes.SteelBlue, points[0].X - 3, points[0].Y - 3, 6, 6);
                }
                DataPoint first = series.Points.OrderBy(p => p.XValue).First(), last = series.Points.OrderBy(p => p.XValue).Last();
                g.DrawString(LabelOf(first, series, axisX), Font, Brushes.Black, area.Left, area.Bottom + 4);
                string lastLabel = LabelOf(last, series, axisX);
                g.DrawString(lastLabel, Font, Brushes.Black, area.Right - g.MeasureString(lastLabel, Font).Width, area.Bottom + 4);
            }
        }

        private static string LabelOf(DataPoint point, Series series, Axis axisX)
        {
            if (!string.IsNullOrEmpty(point.AxisLabel))
                return point.AxisLabel;
            if (series.XValueType == ChartValueType.Date || series.XValueType == ChartValueType.DateTime)
                return DateTime.FromOADate(point.XValue).ToString(axisX.LabelStyle.Format);
            return point.XValue.ToString(axisX.LabelStyle.Format);
        }
    }
}
