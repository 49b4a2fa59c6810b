/*
 * Declares the kinds of chart model and the read-only contract each chart model exposes: an ID, a
 * layer, its kind and a value range.
 */
namespace Assets.ms.Models.Chart.ChartModel
{
    public enum EChartModelType
    {
        Axis,
        Line,
        Bar,
        Area,
        Unknown

    }
    public interface ChartBaseModel
    {
        int ID { get; } 
        int layer { get; }
        EChartModelType ChartModelType { get; }

        double valueMin { get; }
        double valueMax { get; }


    }
}
