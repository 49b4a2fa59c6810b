using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.ms.Extension;
using UnityEngine;

namespace Assets.ms.Models.Chart.ChartModel
{
    /// <summary>
    /// A line of the axis drawing, in plot fractions (0..1 on both axes).
    /// </summary>
    public class LineModel
    {
        public PointModel Start;
        public PointModel End;
        public bool IsAxis;
        public Color ColorStart;
        public Color ColorEnd;
    }

    /// <summary>
    /// Placement of a label, in plot fractions.
    /// </summary>
    public class TextTransformModel
    {
        public PointModel Position;
    }

    /// <summary>
    /// A label of the axis drawing. IsYText marks the labels under the vertical grid lines, which
    /// are centred on their x; value labels start at the Y axis. TextColor is RRGGBBAA hex.
    /// </summary>
    public class TextModel
    {
        public string TextValue;
        public TextTransformModel Transform;
        public bool IsYText;
        public string TextColor;
    }

    public class AxisProperty
    {
        public List<LineModel> Lines = new List<LineModel>();
        public List<TextModel> Texts = new List<TextModel>();
    }

    /// <summary>
    /// The axes, grid and labels of a chart. Values run from min to max upward, in four steps. The
    /// visible X window runs from xFrom to xTo in the units of the axis type (hours, week days,
    /// month days, or days of the year labelled by month); one vertical line and label per unit, at
    /// most twelve.
    /// </summary>
    public class ChartAxisModel : ChartBaseModel
    {
        const int ValueSteps = 4;
        const int MaxXLabels = 12;
        static int _lastID;

        public ChartAxisModel(double min, double max, string name, string axisRgba, string gridRgba, string textRgba,
                              EAxisXType axisType, double xFrom, double xTo, float fontSize, DateTime date)
        {
            ID = ++_lastID;
            valueMin = min;
            valueMax = max;
            Property = new AxisProperty();

            Color axisColor = axisRgba.ColorFromHex(), gridColor = gridRgba.ColorFromHex();
            AddLine(0, 0, 1, 0, true, axisColor);
            AddLine(0, 0, 0, 1, true, axisColor);

            for (int k = 0; k <= ValueSteps; k++)
            {
                double y = (double)k / ValueSteps;
                if (k > 0) AddLine(0, y, 1, y, false, gridColor);
                AddText((min + (max - min) * y).ToString("0.##", CultureInfo.InvariantCulture), 0, y, false, textRgba);
            }

            if (xTo <= xFrom) return;
            CultureInfo culture = CultureInfo.CurrentCulture;
            if (axisType == EAxisXType.Annual)
            {
                for (int month = 1; month <= 12; month++)
                {
                    double day = new DateTime(date.Year, month, 1).DayOfYear - 1;
                    if (day >= xFrom && day <= xTo)
                        AddXTick((day - xFrom) / (xTo - xFrom), culture.DateTimeFormat.AbbreviatedMonthNames[month - 1], gridColor, textRgba);
                }
                return;
            }
            int step = Math.Max(1, (int)Math.Ceiling((xTo - xFrom) / MaxXLabels));
            for (int unit = (int)Math.Ceiling(xFrom); unit <= xTo; unit += step)
            {
                string label;
                switch (axisType)
                {
                    case EAxisXType.Weekly: label = culture.DateTimeFormat.AbbreviatedDayNames[(unit + 1) % 7]; break;
                    case EAxisXType.Monthly: label = (unit + 1).ToString(); break;
                    default: label = unit.ToString(); break;
                }
                AddXTick((unit - xFrom) / (xTo - xFrom), label, gridColor, textRgba);
            }
        }

        public AxisProperty Property { get; private set; }
        public int ID { get; private set; }
        public int layer { get { return 0; } }
        public EChartModelType ChartModelType { get { return EChartModelType.Axis; } }
        public double valueMin { get; private set; }
        public double valueMax { get; private set; }

        void AddXTick(double x, string label, Color gridColor, string textRgba)
        {
            if (x > 0) AddLine(x, 0, x, 1, false, gridColor);
            AddText(label, x, 0, true, textRgba);
        }

        void AddLine(double x1, double y1, double x2, double y2, bool isAxis, Color color)
        {
            Property.Lines.Add(new LineModel { Start = new PointModel(x1, y1), End = new PointModel(x2, y2), IsAxis = isAxis, ColorStart = color, ColorEnd = color });
        }

        void AddText(string text, double x, double y, bool isYText, string rgba)
        {
            Property.Texts.Add(new TextModel { TextValue = text, Transform = new TextTransformModel { Position = new PointModel(x, y) }, IsYText = isYText, TextColor = rgba });
        }
    }
}
