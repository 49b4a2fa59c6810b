/// <summary>
/// Two visual styles for the app: a normal one and a dashboard.
/// </summary>
public enum AppVisualStyle
{
    Normal,
    Dashboard
}
