/// <summary>
/// Settings for charts and bar graphs: orientation, chart kind, view time span and bar shape.
/// </summary>
public enum EChartOrientation
{
    Horizontal,
    Vertical
}

public enum EChartType
{
    Column,
    AreaLine,
    Line,
    MixedLine,
    Unknown
}

public enum EmsChartViewType
{
    Day,
    Week,
    Month,
    Year,
    Unknown
}

public enum EBarGraphOrientation
{
    Horizontal,
    Vertical
}

public enum EBarGraphVisual
{
    /// <summary>
    /// Values start at 1, so a default 0 matches no member.
    /// </summary>
    Square = 1,
    SquareIncrease = 2,
    SquareDecrease = 3,
    Circle = 4
}
