using UnityEngine;

/// <summary>
/// One chart value read at a point: the series name and colour with the point's x and y.
/// </summary>
public class syvelinGui3dMeshChartData
{
    public string name;
    public Color  color;
    public float  x;
    public float  y;
}
