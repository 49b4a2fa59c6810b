/*
 * Turns chart models into one SVG string. Axes and series are collected through AddChartItem in
 * any order. DrawGraphic sorts them by layer, so the axis drawing (layer 0) goes down before the
 * series polylines (layer 1). It writes every y as 1 - y, because the models count upward from the
 * bottom of the unit square while SVG counts downward.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Assets.ms.Models.Chart.ChartModel
{
    /// <summary>
    /// A point in chart units.
    /// </summary>
    public class PointModel
    {
        public double x;
        public double y;

        public PointModel(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// One data series drawn as a polyline; valueMin and valueMax give the vertical range.
    /// </summary>
    public class ChartLineModel : ChartBaseModel
    {
        /// <summary>
        /// All series share this counter, so their IDs run 1, 2, 3 in creation order, apart from
        /// the axis models' own counter.
        /// </summary>
        static int _lastID;

        public ChartLineModel(List<PointModel> points, double valueMin, double valueMax)
        {
            ID = ++_lastID;
            // The caller's list is kept, not copied, so later changes to it show in the next
            // DrawGraphic.
            Points = points;
            this.valueMin = valueMin;
            this.valueMax = valueMax;
        }

        public List<PointModel> Points { get; private set; }
        public int ID { get; private set; }
        public int layer { get { return 1; } }
        public EChartModelType ChartModelType { get { return EChartModelType.Line; } }
        public double valueMin { get; private set; }
        public double valueMax { get; private set; }
    }

    /// <summary>
    /// A chart: its series and axes, drawn in layer order as one SVG document on a unit square
    /// (y grows upward in the models, downward in SVG).
    /// </summary>
    public class ChartModel
    {
        readonly List<ChartBaseModel> _items = new List<ChartBaseModel>();

        public void AddChartItem(ChartBaseModel item)
        {
            _items.Add(item);
        }

        public string DrawGraphic()
        {
            StringBuilder svg = new StringBuilder("<svg xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 1 1\">");
            foreach (ChartBaseModel item in _items.OrderBy(i => i.layer))
            {
                ChartAxisModel axis = item as ChartAxisModel;
                if (axis != null)
                {
                    foreach (LineModel l in axis.Property.Lines)
                        svg.AppendFormat(CultureInfo.InvariantCulture, "<line x1=\"{0}\" y1=\"{1}\" x2=\"{2}\" y2=\"{3}\" stroke=\"{4}\" stroke-width=\"0.002\"/>",
                            l.Start.x, 1 - l.Start.y, l.End.x, 1 - l.End.y, Hex(l.ColorStart));
                    // TextColor is RRGGBBAA, so the first six characters give the fill and alpha
                    // is dropped; Escape keeps labels holding < or & from breaking the markup.
                    foreach (TextModel t in axis.Property.Texts)
                        svg.AppendFormat(CultureInfo.InvariantCulture, "<text x=\"{0}\" y=\"{1}\" fill=\"#{2}\" font-size=\"0.03\">{3}</text>",
                            t.Transform.Position.x, 1 - t.Transform.Position.y, t.TextColor.Substring(0, 6), System.Security.SecurityElement.Escape(t.TextValue));
                }
                ChartLineModel line = item as ChartLineModel;
                if (line != null && line.Points.Count > 0)
                {
                    // Each series is stretched over the square on its own: x from its smallest to
                    // its largest point, y from valueMin to valueMax. For x 2..6 and values
                    // 10..20, the point (4, 15) lands at x 0.5, y 1 - 0.5 = 0.5.
                    double xMin = line.Points.Min(p => p.x), xMax = line.Points.Max(p => p.x);
                    // An empty range becomes 1 to avoid dividing by zero, so a single point draws
                    // at x 0.
                    double xRange = xMax > xMin ? xMax - xMin : 1, yRange = line.valueMax > line.valueMin ? line.valueMax - line.valueMin : 1;
                    svg.Append("<polyline fill=\"none\" stroke=\"#FFFFFF\" stroke-width=\"0.004\" points=\"");
                    foreach (PointModel p in line.Points)
                        svg.AppendFormat(CultureInfo.InvariantCulture, "{0},{1} ", (p.x - xMin) / xRange, 1 - (p.y - line.valueMin) / yRange);
                    svg.Append("\"/>");
                }
            }
            return svg.Append("</svg>").ToString();
        }

        static string Hex(Color color)
        {
            // Keeps the RRGGBB part of the hex string for the stroke, dropping alpha.
            return "#" + syvelin.Unity.syvelinMathUtility.ColorToHex(color).Substring(0, 6);
        }
    }
}
