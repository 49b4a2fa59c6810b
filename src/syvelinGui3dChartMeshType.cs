/// <summary>
/// Mesh type of a chart; the value is the stencil the chart controller builds its meshes with.
/// </summary>
public enum syvelinGui3dChartMeshType
{
    UTF8        = 0,
    CharStencil = 1,
}
