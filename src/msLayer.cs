/// <summary>
/// Depth step between two stacked GUI layers, the same 0.001 the controls use for their own layers.
/// </summary>
public static class msLayer
{
    public const float m_distanceBetweenTwoLayers = 0.001f;
}
